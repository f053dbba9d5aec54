/*
 * Builds the header cell of a selection column: a centred Syncfusion checkbox that shows the
 * ToutSelectionner state of the nearest ancestor GestionCommunesViewModel, with a tooltip placed
 * above it.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Buttons;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes;

public partial class GestionCommunesView : ContentView
{
    private sealed partial class EnTeteSelection
    {
        internal sealed partial class CaseACocherTemplate
        {
            /// <summary>
            /// Each call creates a new checkbox, so every place the template is used gets its own
            /// control.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var checkBox = new SfCheckBox
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // Gives each checkbox its own name scope, separate from the enclosing view's.
                NameScope.SetNameScope(checkBox, new NameScope());

                // The one-way binding only displays the view model's value, so a tap does not
                // write back to ToutSelectionner through this binding.
                checkBox.SetBinding(
                    SfCheckBox.IsCheckedProperty,
                    new Binding(
                        "ToutSelectionner",
                        BindingMode.OneWay,
                        source: new RelativeBindingSource(
                            RelativeBindingSourceMode.FindAncestorBindingContext,
                            typeof(GestionCommunesViewModel))));

                // The tooltip is attached through TooltipEffect attached properties.
                checkBox.SetValue(TooltipEffect.TextProperty, "Tout sélectionner");
                checkBox.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);

                return checkBox;
            }
        }
    }
}
