/*
 * Builds the search page in code: a filter panel whose fields bind two-way to Search properties
 * and run ClickSearchButtonCommand on return, above a data grid that shows ListeProprietaires one
 * page at a time.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires;

public partial class LesProprietairesView
{
    private Entry Nom, ContRaisonSociale, ContNomEtablissement, ContCodePostal, NumeroTelephone, ContCommNom;
    private Syncfusion.Maui.DataGrid.SfDataGrid dataGrid;
    /// <summary>
    /// The grid takes its rows from this pager's PagedSource, not from the view model directly.
    /// </summary>
    private DataPager dataPager;

    public LesProprietairesView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Each listed field must be assigned before this method returns.
    /// </summary>
    [MemberNotNull(nameof(Nom), nameof(ContRaisonSociale), nameof(ContNomEtablissement), nameof(ContCodePostal), nameof(NumeroTelephone), nameof(ContCommNom), nameof(dataGrid), nameof(dataPager))]
    private void InitializeComponent()
    {
        var customGridVueListe = new CustomGridVueListe();
        var stackLayout = new StackLayout();
        var BlocFiltreDetailsHisto = new CustomBorderBlocFiltrePrincipal();
        var grid1 = new Grid();
        var grid = new Grid();

        var CL_StackLayout = new StackLayout();
        var CL_CustomLabelEntry = new CustomLabelEntry();
        var LabBorder = new CustomBorderWrappingEntry();
        var cle0 = new Entry();

        var CL_StackLayout1 = new StackLayout();
        var CL_CustomLabelEntry1 = new CustomLabelEntry();
        var LabBorder1 = new CustomBorderWrappingEntry();
        var cle1 = new Entry();

        var CL_StackLayout2 = new StackLayout();
        var CL_CustomLabelEntry2 = new CustomLabelEntry();
        var LabBorder2 = new CustomBorderWrappingEntry();
        var cle2 = new Entry();

        var CL_StackLayout3 = new StackLayout();
        var CL_CustomLabelEntry3 = new CustomLabelEntry();
        var LabBorder3 = new CustomBorderWrappingEntry();
        var cle3 = new Entry();

        var CL_StackLayout4 = new StackLayout();
        var CL_CustomLabelEntry4 = new CustomLabelEntry();
        var LabBorder4 = new CustomBorderWrappingEntry();
        var cle4 = new Entry();

        var CL_StackLayout5 = new StackLayout();
        var CL_CustomLabelEntry5 = new CustomLabelEntry();
        var cb0 = new Syncfusion.Maui.Buttons.SfCheckBox();

        var CL_StackLayout6 = new StackLayout();
        var CL_CustomLabelEntry6 = new CustomLabelEntry();
        var sfcb0 = new Syncfusion.Maui.Buttons.SfCheckBox();

        var CL_StackLayout7 = new StackLayout();
        var CL_CustomLabelEntry7 = new CustomLabelEntry();
        var sfcb1 = new Syncfusion.Maui.Buttons.SfCheckBox();

        var grid2 = new Grid();

        var CL_StackLayout8 = new StackLayout();
        var CL_CustomLabelEntry8 = new CustomLabelEntry();
        var LabBorder8 = new CustomBorderWrappingEntry();
        var e0 = new Entry();

        var CL_StackLayout9 = new StackLayout();
        var CL_CustomLabelEntry9 = new CustomLabelEntry();
        var LabBorder9 = new CustomBorderWrappingEntry();
        var cb1 = new Syncfusion.Maui.Inputs.SfComboBox();

        var stackLayout1 = new StackLayout();
        var label9 = new CustomLabelEntry();
        var sfRadioGroup = new Syncfusion.Maui.Buttons.SfRadioGroup();
        var radioButton = new Syncfusion.Maui.Buttons.SfRadioButton();
        var radioButton1 = new Syncfusion.Maui.Buttons.SfRadioButton();
        var radioButton2 = new Syncfusion.Maui.Buttons.SfRadioButton();

        var CL_SousFiltre = new CustomSousFiltre();

        var frame = new Frame();
        var customGridDataGridVueListe = new CustomGridDataGridVueListe();
        var dataGrid = new Syncfusion.Maui.DataGrid.SfDataGrid();
        var dataPager = new DataPager();

        var textColumn = new GridMainTextColumn();
        var textColumn1 = new GridBaseTextColumn();
        var textColumn2 = new GridBaseTextColumn();
        var textColumn3 = new GridBaseTextColumn();
        var textColumn4 = new GridBaseTextColumn();
        var textColumn5 = new GridBaseTextColumn();
        var dmcolumn = new Syncfusion.Maui.DataGrid.DataGridTemplateColumn();

        global::Microsoft.Maui.Controls.Internals.INameScope __namescope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new global::Microsoft.Maui.Controls.Internals.NameScope();
        global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, __namescope);
        __namescope.RegisterName("Nom", cle0);
        if (cle0.StyleId == null)
            cle0.StyleId = "Nom";
        __namescope.RegisterName("ContRaisonSociale", cle1);
        if (cle1.StyleId == null)
            cle1.StyleId = "ContRaisonSociale";
        __namescope.RegisterName("ContNomEtablissement", cle2);
        if (cle2.StyleId == null)
            cle2.StyleId = "ContNomEtablissement";
        __namescope.RegisterName("ContCodePostal", cle3);
        if (cle3.StyleId == null)
            cle3.StyleId = "ContCodePostal";
        __namescope.RegisterName("NumeroTelephone", cle4);
        if (cle4.StyleId == null)
            cle4.StyleId = "NumeroTelephone";
        __namescope.RegisterName("ContCommNom", e0);
        if (e0.StyleId == null)
            e0.StyleId = "ContCommNom";
        __namescope.RegisterName("dataGrid", dataGrid);
        if (dataGrid.StyleId == null)
            dataGrid.StyleId = "dataGrid";
        __namescope.RegisterName("dataPager", dataPager);
        if (dataPager.StyleId == null)
            dataPager.StyleId = "dataPager";

        Nom = cle0;
        ContRaisonSociale = cle1;
        ContNomEtablissement = cle2;
        ContCodePostal = cle3;
        NumeroTelephone = cle4;
        ContCommNom = e0;
        this.dataGrid = dataGrid;
        this.dataPager = dataPager;

        customGridVueListe.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
        stackLayout.SetValue(StackBase.SpacingProperty, 0.0);
        stackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotLocal"));
        BlocFiltreDetailsHisto.SetValue(Border.PaddingProperty, new Thickness(20.0));
        grid1.SetValue(Grid.RowSpacingProperty, 16.0);
        grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        grid.SetValue(Grid.RowProperty, 0);
        grid.SetValue(Grid.ColumnSpacingProperty, 20.0);
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });

        CL_StackLayout.SetValue(Grid.ColumnProperty, 0);
        CL_StackLayout.SetValue(View.MarginProperty, new Thickness(1, 0, 0, 0));
        CL_CustomLabelEntry.SetValue(Label.TextProperty, "Prestataire");
        CL_StackLayout.Children.Add(CL_CustomLabelEntry);
        cle0.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
        cle0.SetBinding(Entry.TextProperty, new Binding("Search.Nom", BindingMode.TwoWay));
        LabBorder.SetValue(Border.ContentProperty, cle0);
        CL_StackLayout.Children.Add(LabBorder);
        grid.Children.Add(CL_StackLayout);

        CL_StackLayout1.SetValue(Grid.ColumnProperty, 1);
        CL_CustomLabelEntry1.SetValue(Label.TextProperty, "Raison sociale");
        CL_StackLayout1.Children.Add(CL_CustomLabelEntry1);
        cle1.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
        cle1.SetBinding(Entry.TextProperty, new Binding("Search.ContRaisonSociale", BindingMode.TwoWay));
        LabBorder1.SetValue(Border.ContentProperty, cle1);
        CL_StackLayout1.Children.Add(LabBorder1);
        grid.Children.Add(CL_StackLayout1);

        CL_StackLayout2.SetValue(Grid.ColumnProperty, 2);
        CL_CustomLabelEntry2.SetValue(Label.TextProperty, "Dénomination");
        CL_StackLayout2.Children.Add(CL_CustomLabelEntry2);
        cle2.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
        cle2.SetBinding(Entry.TextProperty, new Binding("Search.ContNomEtablissement", BindingMode.TwoWay));
        LabBorder2.SetValue(Border.ContentProperty, cle2);
        CL_StackLayout2.Children.Add(LabBorder2);
        grid.Children.Add(CL_StackLayout2);

        CL_StackLayout3.SetValue(Grid.ColumnProperty, 3);
        CL_CustomLabelEntry3.SetValue(Label.TextProperty, "Code postal");
        CL_StackLayout3.Children.Add(CL_CustomLabelEntry3);
        cle3.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
        cle3.SetBinding(Entry.TextProperty, new Binding("Search.ContCodePostal", BindingMode.TwoWay));
        LabBorder3.SetValue(Border.ContentProperty, cle3);
        CL_StackLayout3.Children.Add(LabBorder3);
        grid.Children.Add(CL_StackLayout3);

        CL_StackLayout4.SetValue(Grid.ColumnProperty, 4);
        CL_CustomLabelEntry4.SetValue(Label.TextProperty, "Téléphone");
        CL_StackLayout4.Children.Add(CL_CustomLabelEntry4);
        cle4.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
        cle4.SetBinding(Entry.TextProperty, new Binding("Search.NumeroTelephone", BindingMode.TwoWay));
        LabBorder4.SetValue(Border.ContentProperty, cle4);
        CL_StackLayout4.Children.Add(LabBorder4);
        grid.Children.Add(CL_StackLayout4);

        CL_StackLayout5.SetValue(Grid.ColumnProperty, 5);
        CL_CustomLabelEntry5.SetValue(Label.TextProperty, "Propriétaire");
        CL_StackLayout5.Children.Add(CL_CustomLabelEntry5);
        cb0.SetBinding(Syncfusion.Maui.Buttons.SfCheckBox.IsCheckedProperty, new Binding("Search.EstProprietaire", BindingMode.TwoWay));
        CL_StackLayout5.Children.Add(cb0);
        grid.Children.Add(CL_StackLayout5);

        CL_StackLayout6.SetValue(Grid.ColumnProperty, 6);
        CL_CustomLabelEntry6.SetValue(Label.TextProperty, "Mandataire");
        CL_StackLayout6.Children.Add(CL_CustomLabelEntry6);
        sfcb0.SetBinding(Syncfusion.Maui.Buttons.SfCheckBox.IsCheckedProperty, new Binding("Search.EstMandataire", BindingMode.TwoWay));
        CL_StackLayout6.Children.Add(sfcb0);
        grid.Children.Add(CL_StackLayout6);

        CL_StackLayout7.SetValue(Grid.ColumnProperty, 7);
        CL_CustomLabelEntry7.SetValue(Label.TextProperty, "Responsable");
        CL_StackLayout7.Children.Add(CL_CustomLabelEntry7);
        sfcb1.SetBinding(Syncfusion.Maui.Buttons.SfCheckBox.IsCheckedProperty, new Binding("Search.EstResponsable", BindingMode.TwoWay));
        CL_StackLayout7.Children.Add(sfcb1);
        grid.Children.Add(CL_StackLayout7);
        grid1.Children.Add(grid);

        grid2.SetValue(Grid.RowProperty, 1);
        grid2.SetValue(Grid.ColumnSpacingProperty, 20.0);
        grid2.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRechercheAvanceeExpanded"));
        grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
        grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
        grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

        CL_StackLayout8.SetValue(Grid.ColumnProperty, 0);
        CL_StackLayout8.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(1));
        CL_CustomLabelEntry8.SetValue(Label.TextProperty, "Commune");
        CL_StackLayout8.Children.Add(CL_CustomLabelEntry8);
        e0.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
        e0.SetBinding(Entry.TextProperty, new Binding("Search.ContCommNom", BindingMode.TwoWay));
        LabBorder8.SetValue(Border.ContentProperty, e0);
        CL_StackLayout8.Children.Add(LabBorder8);
        grid2.Children.Add(CL_StackLayout8);

        CL_StackLayout9.SetValue(Grid.ColumnProperty, 1);
        CL_CustomLabelEntry9.SetValue(Label.TextProperty, "Technicien");
        CL_StackLayout9.Children.Add(CL_CustomLabelEntry9);
        cb1.SetBinding(Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.ItemsSourceProperty, new Binding("Search.ListeTechniciens"));
        cb1.SetValue(Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.DisplayMemberPathProperty, "Libelle");
        cb1.SetBinding(Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.SelectedItemProperty, new Binding("Search.TechnicienSelectionne"));
        LabBorder9.SetValue(Border.ContentProperty, cb1);
        CL_StackLayout9.Children.Add(LabBorder9);
        grid2.Children.Add(CL_StackLayout9);

        stackLayout1.SetValue(Grid.ColumnProperty, 2);
        label9.SetValue(Label.TextProperty, "Extrait");
        stackLayout1.Children.Add(label9);
        sfRadioGroup.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
        sfRadioGroup.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

        radioButton.SetValue(Syncfusion.Maui.Buttons.ToggleButton.TextProperty, "Tous");
        radioButton.SetBinding(Syncfusion.Maui.Buttons.SfRadioButton.IsCheckedProperty, new Binding("Search.EstExtraitTous", BindingMode.TwoWay));
        radioButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotLocal"));
        sfRadioGroup.Children.Add(radioButton);

        radioButton1.SetValue(Syncfusion.Maui.Buttons.ToggleButton.TextProperty, "Oui");
        radioButton1.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
        radioButton1.SetBinding(Syncfusion.Maui.Buttons.SfRadioButton.IsCheckedProperty, new Binding("Search.EstExtrait", BindingMode.TwoWay));
        radioButton1.SetValue(Syncfusion.Maui.Buttons.ToggleButton.HorizontalTextAlignmentProperty, TextAlignment.Center);
        radioButton1.SetValue(VisualElement.WidthRequestProperty, 75.0);
        radioButton1.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotLocal"));
        sfRadioGroup.Children.Add(radioButton1);

        radioButton2.SetValue(Syncfusion.Maui.Buttons.ToggleButton.TextProperty, "Non");
        radioButton2.SetBinding(Syncfusion.Maui.Buttons.SfRadioButton.IsCheckedProperty, new Binding("Search.EstNonExtrait", BindingMode.TwoWay));
        radioButton2.SetValue(VisualElement.WidthRequestProperty, 75.0);
        radioButton2.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNotLocal"));
        sfRadioGroup.Children.Add(radioButton2);

        stackLayout1.Children.Add(sfRadioGroup);
        grid2.Children.Add(stackLayout1);
        grid1.Children.Add(grid2);

        BlocFiltreDetailsHisto.SetValue(Border.ContentProperty, grid1);
        stackLayout.Children.Add(BlocFiltreDetailsHisto);
        stackLayout.Children.Add(CL_SousFiltre);
        customGridVueListe.Children.Add(stackLayout);

        frame.SetValue(Grid.RowProperty, 1);
        if (Resources.TryGetValue("BlocStyle", out var blocStyle)
            || Application.Current?.Resources.TryGetValue("BlocStyle", out blocStyle) == true)
        {
            frame.SetValue(VisualElement.StyleProperty, blocStyle);
        }
        frame.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

        dataGrid.SetBinding(Syncfusion.Maui.DataGrid.SfDataGrid.ItemsSourceProperty, new Binding("PagedSource", BindingMode.TwoWay, source: dataPager));
        dataGrid.SetValue(Syncfusion.Maui.DataGrid.SfDataGrid.SortingModeProperty, Syncfusion.Maui.DataGrid.DataGridSortingMode.None);
        dataGrid.SetValue(Syncfusion.Maui.DataGrid.SfDataGrid.ColumnWidthModeProperty, Syncfusion.Maui.DataGrid.ColumnWidthMode.Auto);
        dataGrid.SetValue(Syncfusion.Maui.DataGrid.SfDataGrid.HeaderRowHeightProperty, 58.0);
        dataGrid.SetValue(Syncfusion.Maui.DataGrid.SfDataGrid.HeaderGridLinesVisibilityProperty, Syncfusion.Maui.DataGrid.GridLinesVisibility.None);
        dataGrid.SetValue(Syncfusion.Maui.DataGrid.SfDataGrid.AutoGenerateColumnsModeProperty, Syncfusion.Maui.DataGrid.AutoGenerateColumnsMode.None);

        textColumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTextProperty, "Nom");
        textColumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTextAlignmentProperty, TextAlignment.Start);
        textColumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.MappingNameProperty, "ContNom");
        textColumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.LineBreakModeProperty, LineBreakMode.WordWrap);
        dataGrid.Columns.Add(textColumn);

        textColumn1.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTextProperty, "Raison sociale");
        textColumn1.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.MappingNameProperty, "ContRaisonSociale");
        dataGrid.Columns.Add(textColumn1);

        textColumn2.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTextProperty, "Type");
        textColumn2.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.MappingNameProperty, "ContType");
        dataGrid.Columns.Add(textColumn2);

        textColumn3.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTextProperty, "Téléphone");
        textColumn3.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.WidthProperty, 150.0);
        textColumn3.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.MappingNameProperty, "Telephone");
        dataGrid.Columns.Add(textColumn3);

        textColumn4.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTextProperty, "Email");
        textColumn4.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.MappingNameProperty, "ContEmail");
        dataGrid.Columns.Add(textColumn4);

        textColumn5.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTextProperty, "Commune");
        textColumn5.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.MappingNameProperty, "ContCommNom");
        dataGrid.Columns.Add(textColumn5);

        dmcolumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.MappingNameProperty, "Id");
        dmcolumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.WidthProperty, 150.0);
        dmcolumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.AllowSortingProperty, false);
        var headerTemplate_dataGrid_Columns6 = new DataTemplate(new AjouterPrestataireTemplate().LoadDataTemplate);
        dmcolumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.HeaderTemplateProperty, headerTemplate_dataGrid_Columns6);
        var __dataTemplate_dataGrid_Columns6 = new DataTemplate(new ActionsPrestataireTemplate().LoadDataTemplate);
        dmcolumn.SetValue(Syncfusion.Maui.DataGrid.DataGridColumn.CellTemplateProperty, __dataTemplate_dataGrid_Columns6);
        dataGrid.Columns.Add(dmcolumn);

        customGridDataGridVueListe.Children.Add(dataGrid);

        dataPager.SetBinding(DataPager.SourceProperty, new Binding("ListeProprietaires"));
        dataPager.SetValue(Grid.RowProperty, 1);
        customGridDataGridVueListe.Children.Add(dataPager);

        frame.Content = customGridDataGridVueListe;
        customGridVueListe.Children.Add(frame);

        this.Content = customGridVueListe;
    }
}
