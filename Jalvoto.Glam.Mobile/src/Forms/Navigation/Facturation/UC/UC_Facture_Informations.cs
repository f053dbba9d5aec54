/*
 * Builds a horizontal row in code that shows a visit's denomination next to a tappable delete
 * icon. The icon is shown or hidden from the enclosing FactureViewModel's EstModifiableHorsReglee,
 * while its tap runs SupprimerVisite resolved against the row's own binding context.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC {
    using global::Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
    using global::Jalvoto.Glam.Mobile.Forms.Controls;
    using global::Microsoft.Maui.Controls;

    public partial class UC_Facture_Informations : global::Microsoft.Maui.Controls.ContentView {

        private sealed class FactureTemplates {

            internal sealed class VisiteTemplate {

                /// <summary>
                /// Each call builds and returns a new, separate layout tree, so rows never share
                /// controls.
                /// </summary>
                internal object LoadDataTemplate() {
                    var layout = new StackLayout {
                        Orientation = StackOrientation.Horizontal
                    };

                    var denomination = new CustomLabelEntry {
                        HorizontalOptions = LayoutOptions.Start
                    };
                    // The path is resolved relative to the row's inherited BindingContext.
                    denomination.SetBinding(Label.TextProperty, new Binding("VisiteSelectionnee.Denomination"));
                    layout.Children.Add(denomination);

                    var supprimer = new CustomLabelUniconsFont {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.End
                    };
                    // The ancestor search walks up to the nearest element whose BindingContext is
                    // a FactureViewModel, so visibility follows the invoice rather than the row
                    // item.
                    supprimer.SetBinding(VisualElement.IsVisibleProperty,
                        new Binding("EstModifiableHorsReglee",
                            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FactureViewModel))));
                    supprimer.Text = "\uE989";
                    Grid.SetRow(supprimer, 1);
                    Grid.SetColumn(supprimer, 2);

                    var tap = new TapGestureRecognizer();
                    // With no explicit source, this command path is looked up on the row's binding
                    // context.
                    tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SupprimerVisite"));
                    supprimer.GestureRecognizers.Add(tap);
                    layout.Children.Add(supprimer);

                    return layout;
                }
            }
        }
    }
}
