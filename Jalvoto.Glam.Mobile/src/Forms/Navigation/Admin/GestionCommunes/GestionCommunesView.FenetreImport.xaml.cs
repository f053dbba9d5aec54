/*
 * Builds in code the body of the commune import window. The body holds a department picker, a
 * summary label, a grid of proposed modifications with a checkbox column, and cancel and apply
 * buttons. Each control gets its data, visibility and commands from bindings by property name, so
 * everything depends on the inherited BindingContext exposing those names. The constructor must
 * call InitializeComponent first, because that is what creates colonneActions and fenetreImport
 * before their templates are set. Button styles are looked up in this view's resources first, then
 * in the application's.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.Inputs;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GestionCommunesView : ContentView
{
    public GestionCommunesView()
    {
        InitializeComponent();
        colonneActions.HeaderTemplate = new DataTemplate(LoadAjouterCommuneTemplate);
        // The window body is not built here: CreateImportContent runs each time fenetreImport
        // instantiates its template, so each instance gets its own controls.
        fenetreImport.ContentTemplate = new DataTemplate(CreateImportContent);
    }

    private View CreateImportContent()
    {
        var departementLabel = new CustomLabelEntry { Text = "Département" };

        var departementComboBox = new SfComboBox
        {
            DisplayMemberPath = "Libelle",
            Placeholder = "Choisissez un département",
            IsEditable = true,
            IsFilteringEnabled = true,
            TextSearchMode = ComboBoxTextSearchMode.Contains
        };
        // Path-only bindings are resolved at runtime, so a misspelled property name leaves the
        // control empty instead of failing to compile.
        departementComboBox.SetBinding(SfComboBox.ItemsSourceProperty, "ListeDepartements");
        // TwoWay makes a user's choice write DepartementSelectionne back to the binding context,
        // and each item is shown by its Libelle property.
        departementComboBox.SetBinding(SfComboBox.SelectedItemProperty, new Binding("DepartementSelectionne", BindingMode.TwoWay));

        var departementBorder = new CustomBorderWrappingEntry { Content = departementComboBox };

        var departementPanel = new StackLayout
        {
            WidthRequest = 400,
            HorizontalOptions = LayoutOptions.Start
        };
        departementPanel.Children.Add(departementLabel);
        departementPanel.Children.Add(departementBorder);

        var resumeLabel = new CustomLabelEntry();
        resumeLabel.SetBinding(Label.TextProperty, "ResumeImport");

        // With AutoGenerateColumnsMode.None, only the five columns added below appear, whatever
        // properties the items expose.
        var modificationsGrid = new SfDataGrid
        {
            HeightRequest = 400,
            SortingMode = DataGridSortingMode.None,
            ColumnWidthMode = ColumnWidthMode.Fill,
            HeaderRowHeight = 48,
            RowHeight = 44,
            HeaderGridLinesVisibility = GridLinesVisibility.None,
            AutoGenerateColumnsMode = AutoGenerateColumnsMode.None
        };
        modificationsGrid.SetBinding(SfDataGrid.ItemsSourceProperty, "ListeModifications");
        // Binding IsVisible lets the binding context hide the whole grid, for example while no
        // department is chosen.
        modificationsGrid.SetBinding(VisualElement.IsVisibleProperty, "EstListeModificationsVisible");

        // The MappingName must match the item property the checkbox cell binds to; the header and
        // cell are built by ia.ib.LoadDataTemplate and LoadDataTemplate.
        var selectionColumn = new DataGridTemplateColumn
        {
            MappingName = "EstSelectionne",
            Width = 60,
            AllowSorting = false,
            HeaderTemplate = new DataTemplate(new EnTeteSelection.CaseACocherTemplate().LoadDataTemplate),
            CellTemplate = new DataTemplate(LoadDataTemplate)
        };
        modificationsGrid.Columns.Add(selectionColumn);

        modificationsGrid.Columns.Add(new GridMainTextColumn
        {
            HeaderText = "Modification",
            MappingName = "TypeLibelle",
            Width = 140
        });
        modificationsGrid.Columns.Add(new GridBaseTextColumn
        {
            HeaderText = "Code Insee",
            MappingName = "CommuneID",
            Width = 110
        });
        modificationsGrid.Columns.Add(new GridBaseTextColumn
        {
            HeaderText = "Commune",
            MappingName = "Nom",
            Width = 220
        });
        modificationsGrid.Columns.Add(new GridBaseTextColumn
        {
            HeaderText = "Détail",
            MappingName = "Detail",
            LineBreakMode = LineBreakMode.WordWrap
        });

        // FindResourceStyle can return null, in which case the button keeps its default look.
        var annulerButton = new Button
        {
            Style = FindResourceStyle("BoutonSecondaire"),
            Text = "Annuler"
        };
        annulerButton.SetBinding(Button.CommandProperty, "AnnulerImportCommand");

        var appliquerButton = new Button
        {
            Style = FindResourceStyle("BoutonPrincipal")
        };
        // The apply caption is bound rather than fixed, so the binding context can change its
        // wording.
        appliquerButton.SetBinding(Button.TextProperty, "LibelleAppliquer");
        appliquerButton.SetBinding(Button.CommandProperty, "AppliquerImportCommand");
        appliquerButton.SetBinding(VisualElement.IsEnabledProperty, "PeutAppliquerImport");

        // When PeutAppliquerImport is false the button is disabled, and this trigger drops its
        // opacity to 0.4 so the disabled state is visible.
        var desactiveTrigger = new Trigger(typeof(Button))
        {
            Property = VisualElement.IsEnabledProperty,
            Value = false
        };
        desactiveTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.4 });
        appliquerButton.Triggers.Add(desactiveTrigger);

        var boutonsPanel = new HorizontalStackLayout
        {
            Spacing = 16,
            HorizontalOptions = LayoutOptions.End
        };
        boutonsPanel.Children.Add(annulerButton);
        boutonsPanel.Children.Add(appliquerButton);

        var content = new StackLayout
        {
            Padding = new Thickness(20),
            Spacing = 16
        };
        content.Children.Add(departementPanel);
        content.Children.Add(resumeLabel);
        content.Children.Add(modificationsGrid);
        content.Children.Add(boutonsPanel);

        return content;
    }

    private Style FindResourceStyle(string key)
    {
        // A key found in this view's resources wins over the application's. If that value is not a
        // Style, the method returns null without checking the application resources.
        if (Resources.TryGetValue(key, out var value))
            return value as Style;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value as Style;

        // Reached when neither dictionary has the key, or when Application.Current is null.
        return null;
    }
}
