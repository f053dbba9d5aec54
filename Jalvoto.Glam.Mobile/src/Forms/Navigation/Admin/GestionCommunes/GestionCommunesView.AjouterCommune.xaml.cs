/*
 * Builds, in code, a tappable icon label with a top margin, glyph text and a top-positioned
 * tooltip, whose tap runs AjouterCommuneCommand on the nearest ancestor binding context of type
 * GestionCommunesViewModel.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes;

public partial class GestionCommunesView : ContentView
{
    /// <summary>
    /// Builds the "add a municipality" icon with its tooltip and tap command.
    /// </summary>
    private object LoadAjouterCommuneTemplate()
    {
        var label = new CustomLabelUniconsFont();
        NameScope.SetNameScope(label, new NameScope());

        label.SetValue(View.MarginProperty, new Thickness(0, 5, 0, 0));
        label.SetValue(Label.TextProperty, "\uE9C1");
        label.SetValue(TooltipEffect.TextProperty, "Ajouter une commune");
        label.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);

        var tapGestureRecognizer = new TapGestureRecognizer();
        // The relative source walks up to the first ancestor whose BindingContext is a
        // GestionCommunesViewModel, so the command resolves even if the label's own context
        // differs.
        tapGestureRecognizer.SetBinding(
            TapGestureRecognizer.CommandProperty,
            new Binding(
                "AjouterCommuneCommand",
                source: new RelativeBindingSource(
                    RelativeBindingSourceMode.FindAncestorBindingContext,
                    typeof(GestionCommunesViewModel))));

        // Taps reach the bound command only once the recognizer is attached to the label.
        label.GestureRecognizers.Add(tapGestureRecognizer);
        return label;
    }
}
