/*
 * Builds the template for an action bar: a grid with four equal-width columns holding add,
 * multi-select, select-all and extract controls. Each control's visibility, check state and tap
 * command bind to a LesMeublesViewModel that is found up the visual tree, so the view model drives
 * the whole bar.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles { 
	public partial class LesMeublesView : ContentView {

        private SfDataGrid dataGrid;
        private Syncfusion.SfDataGrid.XForms.DataPager.SfDataPager dataPager;

        /// <summary>
        /// Each call returns a new source that searches ancestors for a binding context of type
        /// LesMeublesViewModel, so these bindings reach the view model instead of the template's
        /// own binding context.
        /// </summary>
        private static RelativeBindingSource SourceVueModele() {
            return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LesMeublesViewModel));
        }

        private DataTemplate CreerModeleActions() {
            // The factory runs once per instantiation, so each use of the template gets its own
            // grid, controls and tap recognizers.
            return new DataTemplate(() => {
                var grille = new Grid { Margin = new Thickness(0, 5, 0, 0) };
                // Four Star columns split the width evenly, one per control, in column order 0 to
                // 3.
                grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var ajouter = new CustomLabelUniconsFont();
                Grid.SetColumn(ajouter, 0);
                // The add icon shows only while the view model's IsNotLocal is true.
                ajouter.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotLocal", source: SourceVueModele()));
                ajouter.Text = "\uE9C1";
                ajouter.SetValue(TooltipEffect.TextProperty, "Ajouter un établissement");
                ajouter.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);
                var tapAjouter = new TapGestureRecognizer();
                tapAjouter.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AjouterMeubleCommand", source: SourceVueModele()));
                ajouter.GestureRecognizers.Add(tapAjouter);
                grille.Children.Add(ajouter);

                // The multi-select icon has no visibility binding, so it stays visible and its tap
                // runs ActiverExtraction.
                var selection = new CustomLabelUniconsFont();
                Grid.SetColumn(selection, 1);
                selection.Text = "\uE9B4";
                selection.SetValue(TooltipEffect.TextProperty, "Sélectionner plusieurs établissements");
                selection.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);
                var tapSelection = new TapGestureRecognizer();
                tapSelection.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ActiverExtraction", source: SourceVueModele()));
                selection.GestureRecognizers.Add(tapSelection);
                grille.Children.Add(selection);

                // The select-all checkbox reflects ExtractionTous and shares ExtractionVisible
                // with the extract icon, so both appear and disappear together.
                var tous = new SfCheckBox();
                Grid.SetColumn(tous, 2);
                tous.HorizontalOptions = LayoutOptions.Center;
                // Zero padding keeps the checkbox centred within its quarter-width column.
                tous.SetValue(ToggleButton.PaddingProperty, new Thickness(0, 0, 0, 0));
                tous.VerticalOptions = LayoutOptions.Center;
                tous.SetBinding(ToggleButton.IsCheckedProperty, new Binding("ExtractionTous", source: SourceVueModele()));
                tous.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtractionVisible", source: SourceVueModele()));
                grille.Children.Add(tous);

                var extraire = new CustomLabelUniconsFont();
                Grid.SetColumn(extraire, 3);
                extraire.Text = "\uEB4D";
                extraire.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtractionVisible", source: SourceVueModele()));
                var tapExtraire = new TapGestureRecognizer();
                // Tapping the extract icon runs the view model's Extraire command.
                tapExtraire.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Extraire", source: SourceVueModele()));
                extraire.GestureRecognizers.Add(tapExtraire);
                grille.Children.Add(extraire);

                return grille;
            });
        }
    }
}
