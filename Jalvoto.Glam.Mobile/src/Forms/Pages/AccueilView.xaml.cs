/*
 * Builds the home view entirely in code. A top block shows a paged grid of extracted visits with a
 * sync button, and a bottom two-column grid holds in-progress visits next to a shared memo editor.
 * Each SfDataGrid gets its rows from its DataPager's PagedSource, and each pager is bound to a
 * list on the inherited BindingContext. The Version and Actions template columns draw each row's
 * ListeVisites with DataTemplates stored in this view's Resources.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Helpers;
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.DataGrid;

using System.ComponentModel;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AccueilView : ContentView
{
   private CustomStackLayoutBlocsFiche MarginPage;
   private SfDataGrid dataExtraitesGrid;
   private GridMainTextColumn CellPro;
   private GridBaseTextColumn CellDeno;
   private GridBaseTextColumn CellAdr;
   private GridBaseTextColumn CellComm;
   private GridBaseTextColumn CellDate;
   private GridBaseTextColumn CellEtat;
   private GridBaseTemplateColumn CellVers;
   private GridBaseTemplateColumn CellAction;
   private DataPager dataExtraitesPager;
   private SfDataGrid dataGrid;
   private DataPager dataPager;
   private Button AnnulerMemo;
   private Button bRechercher;

   public AccueilView()
   {
      InitializeComponent();
   }

   /// <summary>
   /// Registers each named element in the view's name scope, then adds the three templates to
   /// Resources before any column that reads them at cell creation.
   /// </summary>
   private void InitializeComponent()
   {
      INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
      NameScope.SetNameScope(this, nameScope);

      MarginPage = new CustomStackLayoutBlocsFiche { StyleId = "MarginPage" };
      dataExtraitesGrid = new SfDataGrid { StyleId = "dataExtraitesGrid" };
      CellPro = new GridMainTextColumn();
      CellDeno = new GridBaseTextColumn();
      CellAdr = new GridBaseTextColumn();
      CellComm = new GridBaseTextColumn();
      CellDate = new GridBaseTextColumn();
      CellEtat = new GridBaseTextColumn();
      CellVers = new GridBaseTemplateColumn();
      CellAction = new GridBaseTemplateColumn();
      dataExtraitesPager = new DataPager { StyleId = "dataExtraitesPager" };
      dataGrid = new SfDataGrid { StyleId = "dataGrid" };
      dataPager = new DataPager { StyleId = "dataPager" };
      AnnulerMemo = new Button { StyleId = "AnnulerMemo" };
      bRechercher = new Button { StyleId = "bRechercher" };

      nameScope.RegisterName("MarginPage", MarginPage);
      nameScope.RegisterName("dataExtraitesGrid", dataExtraitesGrid);
      nameScope.RegisterName("CellPro", CellPro);
      nameScope.RegisterName("CellDeno", CellDeno);
      nameScope.RegisterName("CellAdr", CellAdr);
      nameScope.RegisterName("CellComm", CellComm);
      nameScope.RegisterName("CellDate", CellDate);
      nameScope.RegisterName("CellEtat", CellEtat);
      nameScope.RegisterName("CellVers", CellVers);
      nameScope.RegisterName("CellAction", CellAction);
      nameScope.RegisterName("dataExtraitesPager", dataExtraitesPager);
      nameScope.RegisterName("dataGrid", dataGrid);
      nameScope.RegisterName("dataPager", dataPager);
      nameScope.RegisterName("AnnulerMemo", AnnulerMemo);
      nameScope.RegisterName("bRechercher", bRechercher);

      Resources.Add("CustomElementVersion", new DataTemplate(LoadCustomElementVersion));
      Resources.Add("CustomElementID", new DataTemplate(LoadCustomElementID));
      Resources.Add("CustomElementEnCoursID", new DataTemplate(LoadCustomElementEnCoursID));

      MarginPage.HorizontalOptions = LayoutOptions.FillAndExpand;
      MarginPage.Margin = new Thickness(0, 0, 0, 0);
      MarginPage.Padding = new Thickness(100, 8);

      // Visits taken out for mobile mode
      var syncButton = new Button
      {
         Style = FindStyle("BoutonPrincipal"),
         Text = "Synchronisation mode central"
      };
      syncButton.SetBinding(Button.CommandProperty, "SynchroniserTout");
      syncButton.SetBinding(VisualElement.IsVisibleProperty, "EstModifiable");
      syncButton.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);

      var syntheseHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
      syntheseHeader.Children.Add(new CustomLabelTitreSectionAccueil { Text = "Synthèse du mode mobile" });
      syntheseHeader.Children.Add(syncButton);

      dataExtraitesGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("PagedSource", BindingMode.TwoWay, source: dataExtraitesPager));
      dataExtraitesGrid.SortingMode = DataGridSortingMode.None;
      dataExtraitesGrid.HeaderRowHeight = 58;
      dataExtraitesGrid.AutoGenerateColumnsMode = AutoGenerateColumnsMode.None;
      dataExtraitesGrid.ColumnWidthMode = ColumnWidthMode.Fill;
      dataExtraitesGrid.HeaderGridLinesVisibility = GridLinesVisibility.Both;

      CellPro.HeaderText = "Propriétaire / Mandataire";
      CellPro.MappingName = "Nom";
      CellPro.MinimumWidth = 120;
      dataExtraitesGrid.Columns.Add(CellPro);

      CellDeno.HeaderText = "Dénomination";
      CellDeno.MappingName = "DenominationCommerciale";
      CellDeno.MinimumWidth = 120;
      dataExtraitesGrid.Columns.Add(CellDeno);

      CellAdr.HeaderText = "Adresse";
      CellAdr.MappingName = "Adresse";
      CellAdr.MinimumWidth = 120;
      dataExtraitesGrid.Columns.Add(CellAdr);

      CellComm.MappingName = "Commune";
      CellComm.MinimumWidth = 120;
      dataExtraitesGrid.Columns.Add(CellComm);

      CellDate.MappingName = "Date";
      CellDate.Width = 120;
      dataExtraitesGrid.Columns.Add(CellDate);

      CellEtat.MappingName = "Etat";
      CellEtat.MinimumWidth = 120;
      dataExtraitesGrid.Columns.Add(CellEtat);

      CellVers.MappingName = "Date";
      CellVers.HeaderText = "Version";
      CellVers.Width = 120;
      CellVers.AllowSorting = false;
      CellVers.CellTemplate = new DataTemplate(LoadCellVersionExtraite);
      dataExtraitesGrid.Columns.Add(CellVers);

      CellAction.MappingName = "Date";
      CellAction.Width = 120;
      CellAction.HeaderText = "Actions";
      CellAction.AllowSorting = false;
      CellAction.CellTemplate = new DataTemplate(LoadCellActionExtraite);
      dataExtraitesGrid.Columns.Add(CellAction);

      dataExtraitesPager.SetBinding(DataPager.SourceProperty, "ListeVisitesExtraites");
      dataExtraitesPager.HeightRequest = 35;

      var extraitesContent = new StackLayout();
      extraitesContent.Children.Add(dataExtraitesGrid);
      extraitesContent.Children.Add(dataExtraitesPager);

      var extraitesScroll = new ScrollView
      {
         Orientation = ScrollOrientation.Horizontal,
         Content = extraitesContent
      };

      var extraitesStack = new StackLayout();
      extraitesStack.Children.Add(extraitesScroll);

      var syntheseFields = new CustomStackLayoutChampsFormulaire();
      syntheseFields.Children.Add(syntheseHeader);
      syntheseFields.Children.Add(extraitesStack);

      var syntheseBloc = new CustomFrameBlocFormulaire { Content = syntheseFields };
      MarginPage.Children.Add(syntheseBloc);

      // Visits in progress
      dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("PagedSource", BindingMode.TwoWay, source: dataPager));
      dataGrid.SortingMode = DataGridSortingMode.None;
      dataGrid.HeaderRowHeight = 50;
      dataGrid.AutoGenerateColumnsMode = AutoGenerateColumnsMode.None;
      dataGrid.ColumnWidthMode = ColumnWidthMode.Fill;
      dataGrid.HeaderGridLinesVisibility = GridLinesVisibility.Both;

      dataGrid.Columns.Add(new GridMainTextColumn
      {
         HeaderText = "Propriétaire / Mandataire",
         MappingName = "Nom",
         MinimumWidth = 120
      });
      dataGrid.Columns.Add(new GridBaseTextColumn
      {
         HeaderText = "Dénomination",
         MappingName = "DenominationCommerciale",
         MinimumWidth = 140
      });
      dataGrid.Columns.Add(new GridBaseTextColumn
      {
         MappingName = "Date",
         MinimumWidth = 115
      });
      dataGrid.Columns.Add(new GridBaseTemplateColumn
      {
         MinimumWidth = 90,
         MappingName = "Date",
         HeaderText = "Version",
         AllowSorting = false,
         CellTemplate = new DataTemplate(LoadCellVersionEnCours)
      });
      dataGrid.Columns.Add(new GridBaseTemplateColumn
      {
         MinimumWidth = 90,
         MappingName = "Date",
         HeaderText = "Actions",
         AllowSorting = false,
         CellTemplate = new DataTemplate(LoadCellActionEnCours)
      });

      dataPager.SetBinding(DataPager.SourceProperty, "ListeVisitesEnCours");

      var enCoursContent = new StackLayout();
      enCoursContent.Children.Add(dataGrid);
      enCoursContent.Children.Add(dataPager);

      var enCoursScroll = new ScrollView
      {
         Orientation = ScrollOrientation.Horizontal,
         Content = enCoursContent
      };

      var enCoursFields = new CustomStackLayoutChampsFormulaire();
      enCoursFields.Children.Add(new CustomLabelTitreSectionAccueil { Text = "Visites en cours" });
      enCoursFields.Children.Add(enCoursScroll);

      var enCoursBloc = new CustomFrameBlocFormulaire { Content = enCoursFields };

      // Shared memo
      var memoEditor = new Editor
      {
         HeightRequest = 150,
         Keyboard = Keyboard.Plain,
         MaxLength = 500
      };
      memoEditor.SetBinding(VisualElement.IsEnabledProperty, "EstModifiable");
      memoEditor.SetBinding(Editor.TextProperty, "Memo");

      var memoBorder = new CustomBorderWrappingEntry { Content = memoEditor };

      AnnulerMemo.SetBinding(VisualElement.IsVisibleProperty, "EstModifie");
      AnnulerMemo.Style = FindStyle("BoutonSecondaire");
      AnnulerMemo.Text = "Annuler";
      AnnulerMemo.SetBinding(Button.CommandProperty, "AnnulerMemo");
      AnnulerMemo.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);

      bRechercher.SetBinding(VisualElement.IsVisibleProperty, "EstModifiable");
      bRechercher.Style = FindStyle("BoutonPrincipal");
      bRechercher.Text = "Enregistrer";
      bRechercher.SetBinding(Button.CommandProperty, "MemoEnregistrer");
      bRechercher.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);

      var memoButtons = new StackLayout
      {
         Orientation = StackOrientation.Horizontal,
         HorizontalOptions = LayoutOptions.End,
         Spacing = 24
      };
      memoButtons.Children.Add(AnnulerMemo);
      memoButtons.Children.Add(bRechercher);

      var memoFields = new CustomStackLayoutChampsFormulaire();
      memoFields.Children.Add(new CustomLabelTitreSectionAccueil
      {
         Text = "Mémo partagé",
         Margin = new Thickness(1, 0, 0, 0)
      });
      memoFields.Children.Add(memoBorder);
      memoFields.Children.Add(memoButtons);

      var memoBloc = new CustomBorderBlocFormulaire
      {
         Padding = new Thickness(20),
         Content = memoFields
      };
      Grid.SetColumn(memoBloc, 1);
      memoBloc.SetBinding(VisualElement.IsVisibleProperty, "IsNotLocal");

      var bottomGrid = new CustomGrid2Columns { ColumnSpacing = 16 };
      bottomGrid.Children.Add(enCoursBloc);
      bottomGrid.Children.Add(memoBloc);

      MarginPage.Children.Add(bottomGrid);

      Content = new ScrollView { Content = MarginPage };
   }

   private Style FindStyle(string key)
   {
      // Checks this view's Resources first, then the application's. The view only holds the three
      // templates, so keys like "BoutonPrincipal" resolve from the application. The result is null
      // if the key is missing or is not a Style.
      if (Resources.TryGetValue(key, out var value) || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
         return value as Style;
      return null;
   }

   private object LoadCustomElementVersion()
   {
      var label = new CustomLabelCustomGridTemplate();
      label.SetBinding(Label.TextProperty, "Version");
      return new ViewCell { View = label };
   }

   private object LoadCustomElementID()
   {
      var grid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
      grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
      grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

      // The icon is shown only when the visit's visibility flag is true, and tapping it runs that
      // visit's sync command.
      var synchroniser = new CustomLabelUniconsFont { Text = "\uEB5A" };
      synchroniser.SetBinding(VisualElement.IsVisibleProperty, "SynchroniserOnlineVisiteCommmandVisible");
      var tap = new TapGestureRecognizer();
      tap.SetBinding(TapGestureRecognizer.CommandProperty, "SynchroniserOnlineVisiteCommmand");
      synchroniser.GestureRecognizers.Add(tap);
      grid.Children.Add(synchroniser);

      var naviguer = CreerIconeNaviguerVisite();
      // Column 1 places the navigate icon to the right of the sync icon.
      Grid.SetColumn(naviguer, 1);
      grid.Children.Add(naviguer);
      return new ViewCell { View = grid };
   }

   private object LoadCustomElementEnCoursID()
   {
      var grid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
      grid.Children.Add(CreerIconeNaviguerVisite());
      return new ViewCell { View = grid };
   }

   /// <summary>
   /// Edit icon for a visit the user may change, view icon otherwise; both open the visit.
   /// </summary>
   private static CustomLabelUniconsFont CreerIconeNaviguerVisite()
   {
      var label = new CustomLabelUniconsFont();
      // The converter key must exist in the application resources, because the indexer throws if
      // it is absent.
      label.SetBinding(Label.TextProperty, new Binding("EstModifiable", converter: Application.Current.Resources["boolToIconeNaviguerVisite"] as IValueConverter));
      var tap = new TapGestureRecognizer();
      tap.SetBinding(TapGestureRecognizer.CommandProperty, "ModifierVisiteCommand");
      label.GestureRecognizers.Add(tap);
      return label;
   }

   /// <summary>
   /// Both grids share the Version template. Action cells differ: extracted rows get sync plus
   /// navigate, in-progress rows only navigate.
   /// </summary>
   private object LoadCellVersionExtraite() => CreerListeVisites(16, "CustomElementVersion");

   private object LoadCellActionExtraite() => CreerListeVisites(12, "CustomElementID");

   private object LoadCellVersionEnCours() => CreerListeVisites(16, "CustomElementVersion");

   private object LoadCellActionEnCours() => CreerListeVisites(12, "CustomElementEnCoursID");

   /// <summary>
   /// One line per visit of the row (ListeVisites), drawn with the named template of this view
   /// (ItemsControl takes the View of the ViewCell each template makes).
   /// </summary>
   private object CreerListeVisites(double spacing, string modele)
   {
      // Throws if modele is not one of the three keys added in InitializeComponent.
      var liste = new ItemsControl
      {
         Spacing = spacing,
         HorizontalOptions = LayoutOptions.Center,
         VerticalOptions = LayoutOptions.Center,
         ItemTemplate = (DataTemplate)Resources[modele]
      };
      // The path resolves against the row's item, so each row lists its own visits.
      liste.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ListeVisites", BindingMode.OneWay));
      var grid = new Grid();
      grid.Children.Add(liste);
      return grid;
   }
}
