/*
 * Builds this view in code: a filter row with status and response combo boxes and two buttons sits
 * above a sortable criteria data grid, all bound by name to the binding context.
 */
#pragma warning disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.DataGrid;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Helpers;
using SfComboBox = Syncfusion.Maui.Inputs.SfComboBox;
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControle : ContentView
{
	private SfButton Excel;
	private SfDataGrid GrilleControle;

	/// <summary>
	/// The filter row stays in row 0 by default, row 1 is an empty 16-unit gap, and the framed grid
	/// fills row 2.
	/// </summary>
	private void InitializeComponent() {
		Excel = new SfButton();
		GrilleControle = new SfDataGrid();

		var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("Excel", Excel);
		Excel.StyleId ??= "Excel";
		nameScope.RegisterName("GrilleControle", GrilleControle);
		GrilleControle.StyleId ??= "GrilleControle";

		this.Resources = new ResourceDictionary {
			{ "eStatutCritereToStringConverter", new eStatutCritereToStringConverter() },
		};

		Grid grille = new Grid {
			BackgroundColor = Colors.Transparent,
		};
		grille.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });
		grille.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16d) });
		grille.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
		grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

		StackLayout filtres = new StackLayout {
			Orientation = StackOrientation.Horizontal,
			Spacing = 24d,
			HorizontalOptions = LayoutOptions.Fill,
		};

		CustomEmptyLabel statutLabel = new CustomEmptyLabel {
			Text = "Statut :",
			VerticalTextAlignment = TextAlignment.Center,
			FontSize = 16d,
			FontAttributes = FontAttributes.Bold,
		};
		filtres.Children.Add(statutLabel);

		SfComboBox statutComboBox = new SfComboBox();
		statutComboBox.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("GrilleDeControle_LesStatuts"));
		statutComboBox.SetBinding(SfComboBox.SelectedItemProperty, new Binding("GrilleDeControle_StatutSelectionne"));
		statutComboBox.DisplayMemberPath = "Libelle";
		statutComboBox.WidthRequest = 270d;
		CustomBorderWrappingEntry statutBordure = new CustomBorderWrappingEntry {
			Content = statutComboBox,
		};
		filtres.Children.Add(statutBordure);

		CustomEmptyLabel reponseLabel = new CustomEmptyLabel {
			Text = "Réponse :",
			VerticalOptions = LayoutOptions.Center,
			FontSize = 16d,
			FontAttributes = FontAttributes.Bold,
		};
		filtres.Children.Add(reponseLabel);

		SfComboBox reponseComboBox = new SfComboBox();
		reponseComboBox.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("GrilleDeControle_LesReponses"));
		reponseComboBox.SetBinding(SfComboBox.SelectedItemProperty, new Binding("GrilleDeControle_ReponseSelectionnee"));
		reponseComboBox.WidthRequest = 270d;
		reponseComboBox.DisplayMemberPath = "Libelle";
		CustomBorderWrappingEntry reponseBordure = new CustomBorderWrappingEntry {
			Content = reponseComboBox,
		};
		filtres.Children.Add(reponseBordure);

		StackLayout boutons = new StackLayout {
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.EndAndExpand,
			Spacing = 30d,
		};

		Excel.Style = (Style)Application.Current.Resources["SfBoutonSecondaireStyle"];
		Excel.HorizontalOptions = LayoutOptions.EndAndExpand;
		Excel.Text = "Export PDF";
		Excel.SetBinding(VisualElement.IsVisibleProperty, new Binding("EstOffline", converter: new BoolInverterConverter()));
		Excel.SetBinding(SfButton.CommandProperty, new Binding("EditerAnnexeGrilleControleCommand"));
		Excel.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
		boutons.Children.Add(Excel);

		SfButton sauvegarder = new SfButton();
		sauvegarder.Style = (Style)Application.Current.Resources["SfBoutonPrincipalStyle"];
		sauvegarder.HorizontalOptions = LayoutOptions.EndAndExpand;
		sauvegarder.Text = "Sauvegarder";
		sauvegarder.SetBinding(SfButton.CommandProperty, new Binding("EnregistrerCommand"));
		sauvegarder.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
		boutons.Children.Add(sauvegarder);

		filtres.Children.Add(boutons);
		grille.Children.Add(filtres);

		Frame bloc = new Frame();
		bloc.Style = (Style)Application.Current.Resources["BlocStyle"];
		Grid.SetRow(bloc, 2);

		GrilleControle.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("GrilleDeControle_LesCriteres", BindingMode.OneWay));
		GrilleControle.SortingMode = DataGridSortingMode.Multiple;
		GrilleControle.ColumnWidthMode = ColumnWidthMode.LastColumnFill;
		GrilleControle.HeaderRowHeight = 58d;
		GrilleControle.NavigationMode = DataGridNavigationMode.Row;
		GrilleControle.SelectionMode = DataGridSelectionMode.Extended;
		GrilleControle.AutoGenerateColumnsMode = AutoGenerateColumnsMode.None;
		GrilleControle.SetValue(SfDataGrid.AllowKeyboardNavigationProperty, false);

		GridBaseTemplateColumn numeroColonne = new GridBaseTemplateColumn {
			MappingName = "Numero",
			Width = 150d,
			HeaderText = "Numéro",
		};
		numeroColonne.SetBinding(GridBaseTemplateColumn.HeaderClickCommandProperty, new Binding("HeaderNumeroClicCommand"));
		numeroColonne.SetBinding(GridBaseTemplateColumn.SortDirectionProperty, new Binding("NumeroSortDirection"));
		numeroColonne.CellTemplate = new DataTemplate(new NumeroCritereTemplate().LoadDataTemplate);
		GrilleControle.Columns.Add(numeroColonne);

		GridBaseTextColumn intituleColonne = new GridBaseTextColumn {
			HeaderText = "Intitulé",
			MappingName = "Critere.Libelle",
			MinimumWidth = 200d,
		};
		intituleColonne.SetBinding(GridBaseTextColumn.HeaderClickCommandProperty, new Binding("HeaderIntituleClicCommand"));
		intituleColonne.SetBinding(GridBaseTextColumn.SortDirectionProperty, new Binding("IntituleSortDirection"));
		GrilleControle.Columns.Add(intituleColonne);

		GridBaseTemplateColumn statutColonne = new GridBaseTemplateColumn {
			MappingName = "Statut",
			Width = 125d,
			HeaderText = "Statut",
		};
		statutColonne.SetBinding(GridBaseTemplateColumn.HeaderClickCommandProperty, new Binding("HeaderStatutClicCommand"));
		statutColonne.SetBinding(GridBaseTemplateColumn.SortDirectionProperty, new Binding("StatutSortDirection"));
		statutColonne.CellTemplate = CreateStatutCritereTemplate();
		GrilleControle.Columns.Add(statutColonne);

		GridBaseNumericColumn pointsCriteresColonne = new GridBaseNumericColumn {
			HeaderText = "Points                                                          critères",
			MappingName = "NbPoints",
			MinimumWidth = 70d,
			MaximumWidth = 100d,
			Format = "N0",
		};
		pointsCriteresColonne.SetBinding(GridBaseNumericColumn.HeaderClickCommandProperty, new Binding("HeaderPointsCriteresClicCommand"));
		pointsCriteresColonne.SetBinding(GridBaseNumericColumn.SortDirectionProperty, new Binding("PointsCriteresSortDirection"));
		GrilleControle.Columns.Add(pointsCriteresColonne);

		GridBaseNumericColumn pointsAcquisColonne = new GridBaseNumericColumn {
			HeaderText = "Points                                                          acquis",
			MappingName = "PointsObtenus",
			MinimumWidth = 50d,
			MaximumWidth = 100d,
			Format = "N0",
		};
		pointsAcquisColonne.SetBinding(GridBaseNumericColumn.HeaderClickCommandProperty, new Binding("HeaderPointsAcquisClicCommand"));
		pointsAcquisColonne.SetBinding(GridBaseNumericColumn.SortDirectionProperty, new Binding("PointsAcquisSortDirection"));
		GrilleControle.Columns.Add(pointsAcquisColonne);

		GridBaseSwitchColumn validationColonne = new GridBaseSwitchColumn {
			MappingName = "Resultat",
			HeaderText = "Validation",
			CellTextAlignment = TextAlignment.Center,
			CellPadding = new Thickness(25d, 0d),
			Width = 100d,
		};
		validationColonne.SetBinding(GridBaseSwitchColumn.HeaderClickCommandProperty, new Binding("HeaderValidationClicCommand"));
		validationColonne.SetBinding(GridBaseSwitchColumn.SortDirectionProperty, new Binding("ValidationSortDirection"));
		GrilleControle.Columns.Add(validationColonne);

		GridBaseTemplateColumn commentaireColonne = new GridBaseTemplateColumn {
			MappingName = "Commentaire",
			HeaderText = "Commentaire",
			Width = 350d,
		};
		commentaireColonne.SetBinding(GridBaseTemplateColumn.HeaderClickCommandProperty, new Binding("HeaderCommentaireClicCommand"));
		commentaireColonne.SetBinding(GridBaseTemplateColumn.SortDirectionProperty, new Binding("CommentaireSortDirection"));
		commentaireColonne.CellTemplate = CreateCommentaireTemplate();
		GrilleControle.Columns.Add(commentaireColonne);

		GridBaseTemplateColumn autresObservationsColonne = new GridBaseTemplateColumn {
			MappingName = "AutresObservations",
			HeaderText = "Autres observations",
			MinimumWidth = 129d,
		};
		autresObservationsColonne.SetBinding(GridBaseTemplateColumn.HeaderClickCommandProperty, new Binding("HeaderAutresObservationsClicCommand"));
		autresObservationsColonne.SetBinding(GridBaseTemplateColumn.SortDirectionProperty, new Binding("AutresObservationsSortDirection"));
		autresObservationsColonne.CellTemplate = new DataTemplate(new AutresObservationsTemplate().LoadDataTemplate);
		GrilleControle.Columns.Add(autresObservationsColonne);

		bloc.Content = GrilleControle;
		grille.Children.Add(bloc);

		this.Content = grille;
	}
}
