/*
 * Builds the item view for LesMeubles: the constructor registers two converters in the view's
 * resources, and a static factory assembles a four-column action row. Each icon's visibility and
 * tap command are bound by path name to the item's own binding context. The extraction checkbox is
 * shown only if a flag on the ancestor LesMeublesViewModel allows it.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LesMeublesView : ContentView
	{
		public LesMeublesView ()
		{
			InitializeComponent ();

            // Both converters are added under string keys and are looked up by those keys.
            Resources.Add(nameof(InvertedBoolConverter), new InvertedBoolConverter());
            Resources.Add("EtatMeubleConverter", new EtatMeubleConverter());
        }

		/// <summary>
		/// Uses `as`, so this is null whenever the binding context is not a LesMeublesViewModel.
		/// </summary>
		LesMeublesViewModel Context => BindingContext as LesMeublesViewModel;

        /// <summary>
        /// Columns are equal star widths: 0 holds the online/offline icons, 1 modify/consult (both
        /// invoke ModifierMeubleCommand), 2 delete/help, 3 the extraction checkbox.
        /// </summary>
        static View CreerActionsMeuble()
        {
            var grille = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            for (int colonne = 0; colonne < 4; colonne++)
                grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Two icons share each column, and each shows or hides on its own flag.
            grille.Children.Add(CreerIcone("\uEB4D", "EstOnlineActif", 0, "Mettre en mode mobile l'établissement", "RecupererOffline"));
            grille.Children.Add(CreerIcone("\uEB5A", "EstOfflineActif", 0, "Remettre la fiche en mode central", "SynchroniserOnline"));
            grille.Children.Add(CreerIcone("\uE98E", "EstModifiable", 1, "Modifier l'établissement", "ModifierMeubleCommand"));
            grille.Children.Add(CreerIcone("\uEBAF", "EstConsultable", 1, "Consulter l'établissement", "ModifierMeubleCommand"));
            grille.Children.Add(CreerIcone("\uE97A", "EstSupprimable", 2, "Supprimer l'établissement", "SupprimerMeubleCommand"));
            grille.Children.Add(CreerIcone("\uE9AC", "EstOffline", 2, "Aide", "VoirInfoExctraction"));

            var extraction = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };
            // FindAncestorBindingContext reads ExtractionVisible from the enclosing
            // LesMeublesViewModel rather than from the item, so one page-level flag controls every
            // row.
            extraction.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtractionVisible",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LesMeublesViewModel))));
            Grid.SetColumn(extraction, 3);

            var selection = new SfCheckBox();
            selection.SetBinding(SfCheckBox.IsCheckedProperty, "SelectionPourExtraction");
            // The checkbox appears only when the item's EstOnlineActif is true and the parent
            // panel's ExtractionVisible is also true.
            selection.SetBinding(VisualElement.IsVisibleProperty, "EstOnlineActif");
            extraction.Children.Add(selection);

            grille.Children.Add(extraction);
            return grille;
        }

        /// <summary>
        /// The column is set as a Grid attached property, so it only takes effect once the icon is
        /// added to a Grid; the binding paths resolve against the inherited item context.
        /// </summary>
        static CustomLabelUniconsFont CreerIcone(string glyphe, string visibilite, int colonne, string infobulle, string commande)
        {
            var icone = new CustomLabelUniconsFont();
            icone.SetBinding(VisualElement.IsVisibleProperty, visibilite);
            icone.Text = glyphe;
            Grid.SetColumn(icone, colonne);
            icone.SetValue(TooltipEffect.TextProperty, infobulle);
            icone.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);

            var appui = new TapGestureRecognizer();
            appui.SetBinding(TapGestureRecognizer.CommandProperty, commande);
            icone.GestureRecognizers.Add(appui);
            return icone;
        }
    }
}
