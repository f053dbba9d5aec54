/*
 * Builds the partial view's item template for a visit row: a label bound to the visit's name and a
 * tappable icon that fires a delete command. Visibility of that icon follows the enclosing invoice
 * view model, while the text and command bind to each item's own context.
 */
using Jalvoto.Glam.Moteur.Mobile.Forms.Api.Fonctions.Kernel;
using Jalvoto.Glam.Moteur.Mobile.Forms.CQRS;
using Jalvoto.Glam.Moteur.Mobile.Forms.Enumerations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Forms.Base;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Facture_Informations : ContentView
    {
        private DataTemplate CreerModeleVisite()
        {
            // The factory runs once per created item, so each row gets fresh controls; a view can
            // have only one parent.
            return new DataTemplate(() =>
            {
                var denomination = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                // The path resolves against each row's own binding context.
                denomination.SetBinding(Label.TextProperty, "VisiteSelectionnee.Denomination");

                var suppression = new CustomLabelUniconsFont
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End,
                    Text = "\uE989"
                };
                // Visibility comes from the nearest ancestor whose binding context is a
                // FactureViewModel, not from the row item.
                suppression.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("EstModifiableHorsReglee",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FactureViewModel))));
                Grid.SetRow(suppression, 1);
                Grid.SetColumn(suppression, 2);

                var appuiSuppression = new TapGestureRecognizer();
                // The gesture recognizer inherits the icon's binding context, so the command is
                // looked up on the row item.
                appuiSuppression.SetBinding(TapGestureRecognizer.CommandProperty, "SupprimerVisite");
                suppression.GestureRecognizers.Add(appuiSuppression);

                var conteneur = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // Insertion order sets left-to-right order: name first, then the icon.
                conteneur.Children.Add(denomination);
                conteneur.Children.Add(suppression);
                return conteneur;
            });
        }
    }
}
