/*
 * Builds the communes list screen in code: a search field, action buttons bound to view-model
 * commands, a data grid paged by a pager over ListeCommunes, and an import popup opened through
 * EstImportVisible.
 */
#pragma warning disable
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.Popup;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes
{
    public partial class GestionCommunesView : global::Microsoft.Maui.Controls.ContentView
    {
        /// <summary>
        /// The grid and pager are created and registered by name before any binding, because the
        /// grid's items come from the pager's PagedSource.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("dataGrid")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("dataPager")]
        private void InitializeComponent()
        {
            var libelleRecherche = new CustomLabelEntry();
            var saisieRecherche = new Entry();
            var bordureSaisie = new CustomBorderWrappingEntry();
            var pileRecherche = new StackLayout();
            var grilleFiltres = new Grid();
            var blocFiltrePrincipal = new CustomBorderBlocFiltrePrincipal();
            var boutonImporter = new Button();
            var boutonViderCriteres = new Button();
            var boutonRechercher = new Button();
            var pileBoutons = new HorizontalStackLayout();
            var blocFiltreSecondaire = new CustomFrameBlocFiltreSecondaire();
            var pileFiltres = new StackLayout();
            var colonneNom = new GridMainTextColumn();
            var colonneCodeInsee = new GridBaseTextColumn();
            var colonneCodesPostaux = new GridBaseTextColumn();
            var colonneEtablissements = new GridBaseTextColumn();
            var colonnePrestataires = new GridBaseTextColumn();
            var enTeteActions = new DataTemplate();
            var celluleActions = new DataTemplate();
            var colonneActions = new DataGridTemplateColumn();
            var grilleListe = new CustomGridDataGridVueListe();
            var blocListe = new Frame();
            var styleFenetreImport = new PopupStyle();
            var contenuImport = new DataTemplate();
            var fenetreImport = new SfPopup();
            var grillePrincipale = new CustomGridVueListe();

            dataGrid = new SfDataGrid();
            dataPager = new DataPager();

            var nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new global::Microsoft.Maui.Controls.Internals.NameScope();
            global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("dataGrid", dataGrid);
            dataGrid.StyleId ??= "dataGrid";
            nameScope.RegisterName("dataPager", dataPager);
            dataPager.StyleId ??= "dataPager";

            grillePrincipale.HorizontalOptions = LayoutOptions.FillAndExpand;

            // Bloc de recherche
            pileFiltres.Spacing = 0d;
            blocFiltrePrincipal.Padding = new Thickness(20d);
            grilleFiltres.ColumnSpacing = 20d;
            grilleFiltres.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(2d, GridUnitType.Star)));
            grilleFiltres.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3d, GridUnitType.Star)));
            pileRecherche.Margin = new Thickness(1d, 0d, 0d, 0d);
            libelleRecherche.Text = "Commune (nom, code postal ou code Insee)";
            pileRecherche.Children.Add(libelleRecherche);
            saisieRecherche.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
            saisieRecherche.SetBinding(Entry.TextProperty, new Binding("TexteRecherche", BindingMode.TwoWay));
            bordureSaisie.Content = saisieRecherche;
            pileRecherche.Children.Add(bordureSaisie);
            grilleFiltres.Children.Add(pileRecherche);
            blocFiltrePrincipal.Content = grilleFiltres;
            pileFiltres.Children.Add(blocFiltrePrincipal);

            // Boutons d'action
            blocFiltreSecondaire.MinimumHeightRequest = 50d;
            pileBoutons.Spacing = 8d;
            pileBoutons.HorizontalOptions = LayoutOptions.End;

            boutonImporter.SetValue(VisualElement.StyleProperty, LireRessourceStatique("BoutonSecondaire"));
            boutonImporter.Text = "Importer";
            boutonImporter.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
            boutonImporter.SetBinding(Button.CommandProperty, new Binding("OuvrirImportCommand"));
            boutonImporter.SetValue(TooltipEffect.TextProperty, "Mettre à jour les communes d'un département depuis le référentiel officiel");
            boutonImporter.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Bottom);
            pileBoutons.Children.Add(boutonImporter);

            boutonViderCriteres.SetValue(VisualElement.StyleProperty, LireRessourceStatique("BoutonSecondaire"));
            boutonViderCriteres.Text = "Vider les critères";
            boutonViderCriteres.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
            boutonViderCriteres.SetBinding(Button.CommandProperty, new Binding("ClickViderCriteresCommand"));
            pileBoutons.Children.Add(boutonViderCriteres);

            boutonRechercher.SetValue(VisualElement.StyleProperty, LireRessourceStatique("BoutonPrincipal"));
            boutonRechercher.Text = "Rechercher";
            boutonRechercher.Margin = new Thickness(8d, 0d, 0d, 0d);
            boutonRechercher.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
            boutonRechercher.SetBinding(Button.CommandProperty, new Binding("ClickSearchButtonCommand"));
            pileBoutons.Children.Add(boutonRechercher);

            blocFiltreSecondaire.Content = pileBoutons;
            pileFiltres.Children.Add(blocFiltreSecondaire);
            grillePrincipale.Children.Add(pileFiltres);

            // Liste des communes
            Grid.SetRow(blocListe, 1);
            blocListe.SetValue(VisualElement.StyleProperty, LireRessourceStatique("BlocStyle"));
            blocListe.VerticalOptions = LayoutOptions.FillAndExpand;

            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("PagedSource", BindingMode.TwoWay, source: dataPager));
            dataGrid.SortingMode = DataGridSortingMode.None;
            dataGrid.ColumnWidthMode = ColumnWidthMode.Fill;
            dataGrid.HeaderRowHeight = 58d;
            dataGrid.HeaderGridLinesVisibility = GridLinesVisibility.None;
            dataGrid.AutoGenerateColumnsMode = AutoGenerateColumnsMode.None;

            colonneNom.HeaderText = "Nom";
            colonneNom.HeaderTextAlignment = TextAlignment.Start;
            colonneNom.MappingName = "Nom";
            dataGrid.Columns.Add(colonneNom);

            colonneCodeInsee.HeaderText = "Code Insee";
            colonneCodeInsee.MappingName = "CodeInsee";
            colonneCodeInsee.Width = 130d;
            dataGrid.Columns.Add(colonneCodeInsee);

            colonneCodesPostaux.HeaderText = "Codes postaux";
            colonneCodesPostaux.MappingName = "CodesPostaux";
            dataGrid.Columns.Add(colonneCodesPostaux);

            colonneEtablissements.HeaderText = "Établissements";
            colonneEtablissements.MappingName = "NbEtablissements";
            colonneEtablissements.Width = 150d;
            dataGrid.Columns.Add(colonneEtablissements);

            colonnePrestataires.HeaderText = "Prestataires";
            colonnePrestataires.MappingName = "NbPrestataires";
            colonnePrestataires.Width = 150d;
            dataGrid.Columns.Add(colonnePrestataires);

            colonneActions.MappingName = "CodeInsee";
            colonneActions.Width = 100d;
            colonneActions.AllowSorting = false;
            enTeteActions.LoadTemplate = new ActionsHeaderTemplate
            {
                root = this,
                parentValues = new object[] { enTeteActions, colonneActions, dataGrid, grilleListe, blocListe, grillePrincipale, this },
            }.LoadDataTemplate;
            colonneActions.HeaderTemplate = enTeteActions;
            celluleActions.LoadTemplate = new ActionsCellTemplate
            {
                root = this,
                parentValues = new object[] { celluleActions, colonneActions, dataGrid, grilleListe, blocListe, grillePrincipale, this },
            }.LoadDataTemplate;
            colonneActions.CellTemplate = celluleActions;
            dataGrid.Columns.Add(colonneActions);
            grilleListe.Children.Add(dataGrid);

            dataPager.SetBinding(DataPager.SourceProperty, new Binding("ListeCommunes"));
            Grid.SetRow(dataPager, 1);
            grilleListe.Children.Add(dataPager);
            blocListe.Content = grilleListe;
            grillePrincipale.Children.Add(blocListe);

            // Fenêtre d'import
            Grid.SetRowSpan(fenetreImport, 2);
            fenetreImport.HeaderTitle = "Importer les communes d'un département";
            fenetreImport.ShowFooter = false;
            fenetreImport.AutoSizeMode = PopupAutoSizeMode.Height;
            fenetreImport.WidthRequest = 1100d;
            fenetreImport.SetBinding(SfPopup.IsOpenProperty, new Binding("EstImportVisible", BindingMode.TwoWay));

            styleFenetreImport.SetValue(PopupStyle.StrokeProperty, LireRessourceStatique("CouleurBordureBloc"));
            styleFenetreImport.StrokeThickness = 1;
            styleFenetreImport.CornerRadius = new CornerRadius(10d);
            styleFenetreImport.HeaderFontSize = 16d;
            styleFenetreImport.HeaderFontFamily = "Inter-Bold";
            styleFenetreImport.SetValue(PopupStyle.HeaderTextColorProperty, LireRessourceStatique("CouleurTextePrimaire"));
            styleFenetreImport.SetValue(PopupStyle.HeaderBackgroundProperty, LireRessourceStatique("CouleurFondBloc"));
            styleFenetreImport.SetValue(PopupStyle.PopupBackgroundProperty, LireRessourceStatique("CouleurFondBloc"));
            fenetreImport.PopupStyle = styleFenetreImport;

            contenuImport.LoadTemplate = new ImportContentTemplate
            {
                root = this,
                parentValues = new object[] { contenuImport, fenetreImport, grillePrincipale, this },
            }.LoadDataTemplate;
            fenetreImport.ContentTemplate = contenuImport;
            grillePrincipale.Children.Add(fenetreImport);

            this.Content = grillePrincipale;
        }

        private static object LireRessourceStatique(string cle)
        {
            // Reads from the application-wide resources, so Application.Current must exist when
            // this view is built.
            return global::Microsoft.Maui.Controls.Application.Current.Resources[cle];
        }
    }
}
