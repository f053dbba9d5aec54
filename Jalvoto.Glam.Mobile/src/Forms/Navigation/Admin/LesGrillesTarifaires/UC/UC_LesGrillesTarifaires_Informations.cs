/*
 * Builds, in code, a form bound to the binding context's grid fields, plus an editable
 * product-price grid whose rows come from the context's list through the pager's PagedSource.
 */
using System.Diagnostics.CodeAnalysis;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.DataGrid;
using DataPager = Jalvoto.Glam.Mobile.Forms.Controls.DataPager;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC;

public partial class UC_LesGrillesTarifaires_Informations : ContentView
{
	/// <summary>
	/// Both attributes tell the compiler that dataGrid and dataPager are assigned by this method,
	/// so they can be used afterwards without null checks.
	/// </summary>
	[MemberNotNull(nameof(dataGrid))]
	[MemberNotNull(nameof(dataPager))]
	private void InitializeComponent()
	{
		var mainStackLayout = new StackLayout();
		var blocCaracteristiques = new CustomFrameBlocFormulaire();
		var champsFormulaire = new CustomStackLayoutChampsFormulaire();
		var ligne1 = new CustomGrid5Columns();
		var grilleLibelle = new CustomEntryField();
		var ligne2 = new CustomGrid5Columns();
		var grilleCode = new CustomEntryField();
		var ligne3 = new CustomGrid5Columns();
		var estActifLabel = new CustomLabelEntry();
		var grilleEstActif = new CheckBox();
		var ligne4 = new CustomGrid5Columns();
		var grilleDefautLabel = new CustomLabelEntry();
		var grilleEstDefaut = new CheckBox();
		var bordureGrille = new CustomBorderWrappingEntry();
		var zoneGrille = new StackLayout();
		var piedDePage = new StackLayout();
		var derniereMajLabel = new CustomLabelEntry();

		dataGrid = new SfDataGrid();
		dataPager = new DataPager();

		blocCaracteristiques.Margin = new Thickness(0, 0, 0, 10);

		grilleLibelle.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
		grilleLibelle.SetValue(CustomEntryField.TextProperty, "Libellé");
		grilleLibelle.SetBinding(CustomEntryField.EntryTextProperty, new Binding("Libelle"));
		ligne1.Children.Add(grilleLibelle);
		champsFormulaire.Children.Add(ligne1);

		grilleCode.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
		grilleCode.SetValue(CustomEntryField.TextProperty, "Code Avantage");
		grilleCode.SetBinding(CustomEntryField.EntryTextProperty, new Binding("CodeAvantage"));
		ligne2.Children.Add(grilleCode);
		champsFormulaire.Children.Add(ligne2);

		estActifLabel.Text = "Actif";
		estActifLabel.VerticalOptions = LayoutOptions.Center;
		ligne3.Children.Add(estActifLabel);
		grilleEstActif.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
		grilleEstActif.SetBinding(CheckBox.IsCheckedProperty, new Binding("Actif"));
		grilleEstActif.VerticalOptions = LayoutOptions.Center;
		Grid.SetColumn(grilleEstActif, 1);
		ligne3.Children.Add(grilleEstActif);
		champsFormulaire.Children.Add(ligne3);

		grilleDefautLabel.Text = "Grille par défaut";
		grilleDefautLabel.VerticalOptions = LayoutOptions.Center;
		ligne4.Children.Add(grilleDefautLabel);
		grilleEstDefaut.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
		grilleEstDefaut.SetBinding(CheckBox.IsCheckedProperty, new Binding("EstDefaut"));
		grilleEstDefaut.VerticalOptions = LayoutOptions.Center;
		Grid.SetColumn(grilleEstDefaut, 1);
		ligne4.Children.Add(grilleEstDefaut);
		champsFormulaire.Children.Add(ligne4);

		zoneGrille.Spacing = 0;

		dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("PagedSource", BindingMode.TwoWay, source: dataPager));
		dataGrid.SortingMode = DataGridSortingMode.None;
		dataGrid.ColumnWidthMode = ColumnWidthMode.Fill;
		dataGrid.HeaderRowHeight = 58;
		dataGrid.AutoGenerateColumnsMode = AutoGenerateColumnsMode.None;
		dataGrid.NavigationMode = DataGridNavigationMode.Cell;
		dataGrid.SelectionMode = DataGridSelectionMode.Single;
		dataGrid.AllowEditing = true;
		dataGrid.EditTapAction = DataGridTapAction.OnTap;
		Grid.SetRow(dataGrid, 0);

		var colonneLibelle = new DataGridTemplateColumn();
		colonneLibelle.HeaderText = "Produit";
		colonneLibelle.MappingName = "Libelle";
		colonneLibelle.AllowSorting = false;
		colonneLibelle.CellTemplate = new DataTemplate(LoadLibelleCell);
		colonneLibelle.EditTemplate = new DataTemplate(LoadLibelleEdit);
		dataGrid.Columns.Add(colonneLibelle);

		var colonneProdHT = new DataGridTemplateColumn();
		colonneProdHT.HeaderText = "HT";
		colonneProdHT.MappingName = "ProdHT";
		colonneProdHT.Width = 150;
		colonneProdHT.AllowSorting = false;
		colonneProdHT.CellTemplate = new DataTemplate(LoadProdHTCell);
		colonneProdHT.EditTemplate = new DataTemplate(LoadProdHTEdit);
		dataGrid.Columns.Add(colonneProdHT);

		var colonneProdTVA = new DataGridTemplateColumn();
		colonneProdTVA.HeaderText = "TVA";
		colonneProdTVA.MappingName = "ProdTVA";
		colonneProdTVA.Width = 150;
		colonneProdTVA.AllowSorting = false;
		colonneProdTVA.AllowEditing = false;
		colonneProdTVA.CellTemplate = new DataTemplate(LoadProdTVACell);
		dataGrid.Columns.Add(colonneProdTVA);

		var colonneProdTTC = new DataGridTemplateColumn();
		colonneProdTTC.HeaderText = "TTC";
		colonneProdTTC.MappingName = "ProdTTC";
		colonneProdTTC.Width = 150;
		colonneProdTTC.AllowSorting = false;
		colonneProdTTC.CellTemplate = new DataTemplate(LoadProdTTCCell);
		colonneProdTTC.EditTemplate = new DataTemplate(LoadProdTTCEdit);
		dataGrid.Columns.Add(colonneProdTTC);

		var colonneId = new DataGridTemplateColumn();
		colonneId.MappingName = "Id";
		colonneId.Width = 50;
		colonneId.AllowSorting = false;
		colonneId.HeaderTemplate = new DataTemplate(LoadIdHeader);
		colonneId.CellTemplate = new DataTemplate(LoadIdCell);
		dataGrid.Columns.Add(colonneId);

		zoneGrille.Children.Add(dataGrid);

		dataPager.SetBinding(DataPager.SourceProperty, new Binding("ListeLigneGrilleTarifaire"));
		dataPager.BackgroundColor = Colors.White;
		zoneGrille.Children.Add(dataPager);

		bordureGrille.Content = zoneGrille;
		champsFormulaire.Children.Add(bordureGrille);
		blocCaracteristiques.Content = champsFormulaire;
		mainStackLayout.Children.Add(blocCaracteristiques);

		piedDePage.Orientation = StackOrientation.Horizontal;
		piedDePage.Spacing = 16;
		derniereMajLabel.SetBinding(Label.TextProperty, new Binding("DerniereMaj"));
		derniereMajLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
		piedDePage.Children.Add(derniereMajLabel);
		mainStackLayout.Children.Add(piedDePage);

		Content = mainStackLayout;

		object LoadLibelleCell()
		{
			var textLabelLibelle = new CustomLabelGrid();
			textLabelLibelle.SetBinding(Label.TextProperty, new Binding("Libelle"));
			return textLabelLibelle;
		}
		object LoadLibelleEdit()
		{
			var entryLibelle = new Entry();
			entryLibelle.SetBinding(Entry.TextProperty, new Binding("Libelle", BindingMode.TwoWay));
			entryLibelle.Placeholder = "libellé";
			entryLibelle.ClearButtonVisibility = ClearButtonVisibility.Never;
			entryLibelle.Focused += LibellEntry_Focused;
			Grid.SetColumnSpan(entryLibelle, 3);
			return entryLibelle;
		}
		object LoadProdHTCell()
		{
			var entryProdHT = new Entry();
			entryProdHT.SetBinding(Entry.TextProperty, new Binding("ProdHT", BindingMode.TwoWay, stringFormat: "{0:0.00}"));
			entryProdHT.Keyboard = Keyboard.Numeric;
			entryProdHT.ClearButtonVisibility = ClearButtonVisibility.Never;
			entryProdHT.TextChanged += EntryIdNumerique_TextChanged;
			entryProdHT.Focused += ProdHTEntry_Focused;
			entryProdHT.Unfocused += ProdHTEntry_Unfocused;
			Grid.SetColumnSpan(entryProdHT, 3);
			return entryProdHT;
		}
		object LoadProdHTEdit()
		{
			var entryProdHT = new Entry();
			entryProdHT.SetBinding(Entry.TextProperty, new Binding("ProdHT", BindingMode.TwoWay, stringFormat: "{0:0.00}"));
			entryProdHT.Keyboard = Keyboard.Numeric;
			entryProdHT.ClearButtonVisibility = ClearButtonVisibility.Never;
			entryProdHT.TextChanged += EntryIdNumerique_TextChanged;
			entryProdHT.Focused += ProdHTEntry_Focused;
			entryProdHT.Unfocused += ProdHTEntry_Unfocused;
			Grid.SetColumnSpan(entryProdHT, 3);
			return entryProdHT;
		}
		object LoadProdTVACell()
		{
			var textLabelProdTVA = new CustomLabelGrid();
			textLabelProdTVA.SetBinding(Label.TextProperty, new Binding("ProdTVA"));
			return textLabelProdTVA;
		}
		object LoadProdTTCCell()
		{
			var textLabelProdTTC = new CustomLabelGrid();
			textLabelProdTTC.SetBinding(Label.TextProperty, new Binding("ProdTTC"));
			return textLabelProdTTC;
		}
		object LoadProdTTCEdit()
		{
			var entryProdTTC = new Entry();
			entryProdTTC.SetBinding(Entry.TextProperty, new Binding("ProdTTC", BindingMode.TwoWay, stringFormat: "{0:0.00}"));
			entryProdTTC.Keyboard = Keyboard.Numeric;
			entryProdTTC.ClearButtonVisibility = ClearButtonVisibility.Never;
			entryProdTTC.TextChanged += EntryIdNumerique_TextChanged;
			entryProdTTC.Focused += ProdHTEntry_Focused;
			entryProdTTC.Unfocused += ProdHTEntry_Unfocused;
			Grid.SetColumnSpan(entryProdTTC, 3);
			return entryProdTTC;
		}
		object LoadIdHeader()
		{
			var imageHeaderId = new Image();
			imageHeaderId.Source = "id.png";
			imageHeaderId.Aspect = Aspect.AspectFit;
			imageHeaderId.Background = Constants.RecupererCouleurAppWPF("BleuMF");
			return imageHeaderId;
		}
		object LoadIdCell()
		{
			var textLabelId = new Label();
			textLabelId.SetBinding(Label.TextProperty, new Binding("Id"));
			textLabelId.Padding = new Thickness(2.5);
			textLabelId.HorizontalOptions = LayoutOptions.Center;
			textLabelId.PropertyChanged += GridRow_PropertyChanged;
			return textLabelId;
		}
	}
}
