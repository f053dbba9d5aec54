/*
 * Builds a filter form and a paged results grid in code, with a new view model as binding context.
 * The grid reads its rows from the pager's PagedSource, and the pager reads ListeMeubles from the
 * view model.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles
{
    public partial class LesMeublesView : global::Microsoft.Maui.Controls.ContentView
    {
        /// <summary>
        /// dataGrid and dataPager are set to new instances before anything binds to them, so they
        /// are non-null when this method returns.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("dataGrid")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("dataPager")]
        void InitializeComponent()
        {
            var viewModel = new LesMeublesViewModel();

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = global::Microsoft.Maui.Graphics.Colors.White });

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });

            var boolInverterConverter = new BoolToObjectConverter();
            boolInverterConverter.SetValue(BoolToObjectConverter.TrueObjectProperty, "False");
            boolInverterConverter.SetValue(BoolToObjectConverter.FalseObjectProperty, "True");

            var resources = new ResourceDictionary();
            resources.Add(labelStyle);
            resources.Add(entryStyle);
            resources.Add("boolInverterConverter", boolInverterConverter);
            Resources = resources;
            BindingContext = viewModel;

            dataGrid = new global::Syncfusion.Maui.DataGrid.SfDataGrid();
            dataPager = new DataPager();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("dataGrid", dataGrid);
            if (dataGrid.StyleId == null)
            {
                dataGrid.StyleId = "dataGrid";
            }
            nameScope.RegisterName("dataPager", dataPager);
            if (dataPager.StyleId == null)
            {
                dataPager.StyleId = "dataPager";
            }

            StackLayout CreateEntryField(string label, string path)
            {
                var entry = new Entry();
                entry.SetBinding(Entry.ReturnCommandProperty, new Binding("ClickSearchButtonCommand"));
                entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
                var field = new StackLayout();
                field.Children.Add(new CustomLabelEntry { Text = label });
                field.Children.Add(new CustomBorderWrappingEntry { Content = entry });
                return field;
            }

            StackLayout CreateComboField(string label, string itemsPath, string selectedPath)
            {
                var comboBox = new global::Syncfusion.Maui.Inputs.SfComboBox();
                comboBox.SetBinding(global::Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.ItemsSourceProperty, new Binding(itemsPath));
                comboBox.DisplayMemberPath = "Libelle";
                comboBox.SetBinding(global::Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase.SelectedItemProperty, new Binding(selectedPath));
                var field = new StackLayout();
                field.Children.Add(new CustomLabelEntry { Text = label });
                field.Children.Add(new CustomBorderWrappingEntry { Content = comboBox });
                return field;
            }

            CustomEntryFieldCalendar CreateCalendarField(string text, string path, int column)
            {
                var calendar = new CustomEntryFieldCalendar();
                Grid.SetRow(calendar, 1);
                Grid.SetColumn(calendar, column);
                calendar.SetValue(CustomEntryFieldCalendar.TextProperty, text);
                calendar.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, new Binding(path));
                return calendar;
            }

            global::Syncfusion.Maui.Buttons.SfCheckBox CreateCheckBox(string text, string path)
            {
                var checkBox = new global::Syncfusion.Maui.Buttons.SfCheckBox { Text = text };
                checkBox.SetBinding(global::Syncfusion.Maui.Buttons.SfCheckBox.IsCheckedProperty, new Binding(path, BindingMode.TwoWay));
                return checkBox;
            }

            global::Syncfusion.Maui.Buttons.SfRadioButton CreateRadioButton(string text, string path)
            {
                var radioButton = new global::Syncfusion.Maui.Buttons.SfRadioButton { Text = text };
                radioButton.SetBinding(global::Syncfusion.Maui.Buttons.SfRadioButton.IsCheckedProperty, new Binding(path, BindingMode.TwoWay));
                return radioButton;
            }

            // Filters block
            var filtersStack = new StackLayout { Spacing = 0d };
            filtersStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNotLocal"));

            var filtersGrid = new Grid { RowSpacing = 16d };
            filtersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filtersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Main filters
            var mainFilters = new Grid { ColumnSpacing = 20d };
            mainFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var prestataireField = CreateEntryField("Prestataire", "Prestataire");
            Grid.SetColumn(prestataireField, 0);
            prestataireField.Margin = new Thickness(1d, 0d, 0d, 0d);
            mainFilters.Children.Add(prestataireField);

            var denominationField = CreateEntryField("Dénomination", "Denomination");
            Grid.SetColumn(denominationField, 1);
            mainFilters.Children.Add(denominationField);

            var codePostalField = CreateEntryField("Code postal", "CodePostal");
            Grid.SetColumn(codePostalField, 2);
            mainFilters.Children.Add(codePostalField);

            var classementField = new StackLayout();
            Grid.SetColumn(classementField, 3);
            Grid.SetColumnSpan(classementField, 2);
            classementField.Children.Add(new CustomLabelEntry { Text = "Classement" });
            var classementChoices = new StackLayout { Orientation = StackOrientation.Horizontal };
            classementChoices.Children.Add(CreateCheckBox("Tous", "isClassementTous"));
            classementChoices.Children.Add(CreateCheckBox("NC", "isClassementNC"));
            classementChoices.Children.Add(CreateCheckBox("1", "isClassement1"));
            classementChoices.Children.Add(CreateCheckBox("2", "isClassement2"));
            classementChoices.Children.Add(CreateCheckBox("3", "isClassement3"));
            classementChoices.Children.Add(CreateCheckBox("4", "isClassement4"));
            classementChoices.Children.Add(CreateCheckBox("5", "isClassement5"));
            classementField.Children.Add(classementChoices);
            mainFilters.Children.Add(classementField);

            filtersGrid.Children.Add(mainFilters);

            // Advanced filters
            var advancedFilters = new Grid { ColumnSpacing = 20d, RowSpacing = 16d };
            Grid.SetRow(advancedFilters, 1);
            advancedFilters.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRechercheAvanceeExpanded"));
            advancedFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            advancedFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            advancedFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            advancedFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            advancedFilters.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            advancedFilters.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            advancedFilters.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            advancedFilters.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var identifiantField = CreateEntryField("Identifiant", "Identifiant");
            Grid.SetColumn(identifiantField, 0);
            advancedFilters.Children.Add(identifiantField);

            var territoireField = CreateComboField("Territoire", "ListeTerritoires", "TerritoireSelectionne");
            Grid.SetColumn(territoireField, 1);
            advancedFilters.Children.Add(territoireField);

            var technicienField = CreateComboField("Technicien", "ListeTechniciens", "TechnicienSelectionne");
            Grid.SetColumn(technicienField, 2);
            advancedFilters.Children.Add(technicienField);

            var officeField = CreateComboField("Office de tourisme", "ListeOffices", "OfficeSelectionne");
            Grid.SetColumn(officeField, 3);
            advancedFilters.Children.Add(officeField);

            var capaciteField = CreateComboField("Capacite", "ListeCapacites", "CapaciteSelectionne");
            Grid.SetColumn(capaciteField, 4);
            advancedFilters.Children.Add(capaciteField);

            advancedFilters.Children.Add(CreateCalendarField("Visite du", "VisiteDu", 0));
            advancedFilters.Children.Add(CreateCalendarField("au", "VisiteAu", 1));
            advancedFilters.Children.Add(CreateCalendarField("Classement du", "ClassementDu", 2));
            advancedFilters.Children.Add(CreateCalendarField("Au", "ClassementAu", 3));

            var communeField = CreateEntryField("Commune", "Commune");
            Grid.SetRow(communeField, 1);
            Grid.SetColumn(communeField, 4);
            advancedFilters.Children.Add(communeField);

            var adherentField = new StackLayout();
            Grid.SetRow(adherentField, 2);
            Grid.SetColumnSpan(adherentField, 2);
            adherentField.Children.Add(new CustomLabelEntry { Text = "Adhérent" });
            var adherentGroup = new global::Syncfusion.Maui.Buttons.SfRadioGroup { Orientation = StackOrientation.Horizontal };
            adherentGroup.Children.Add(CreateRadioButton("Tous", "isAdherentTous"));
            var adherentOui = CreateRadioButton("Oui", "isAdherentOui");
            adherentOui.MinimumWidthRequest = 62d;
            adherentGroup.Children.Add(adherentOui);
            adherentGroup.Children.Add(CreateRadioButton("Non", "isAdherentNon"));
            adherentField.Children.Add(adherentGroup);
            advancedFilters.Children.Add(adherentField);

            var extraitField = new StackLayout();
            Grid.SetRow(extraitField, 2);
            Grid.SetColumn(extraitField, 2);
            Grid.SetColumnSpan(extraitField, 2);
            extraitField.Children.Add(new CustomLabelEntry { Text = "Extrait" });
            var extraitGroup = new global::Syncfusion.Maui.Buttons.SfRadioGroup { Orientation = StackOrientation.Horizontal };
            extraitGroup.Children.Add(CreateRadioButton("Tous", "isExtraitTous"));
            var extraitOui = CreateRadioButton("Oui", "isExtraitOui");
            extraitOui.MinimumWidthRequest = 62d;
            extraitGroup.Children.Add(extraitOui);
            extraitGroup.Children.Add(CreateRadioButton("Non", "isExtraitNon"));
            extraitField.Children.Add(extraitGroup);
            advancedFilters.Children.Add(extraitField);

            filtersGrid.Children.Add(advancedFilters);

            var filtersBorder = new CustomBorderBlocFiltrePrincipal { Padding = new Thickness(20d), Content = filtersGrid };
            filtersStack.Children.Add(filtersBorder);
            filtersStack.Children.Add(new CustomSousFiltre());

            var vueListe = new CustomGridVueListe();
            vueListe.Children.Add(filtersStack);

            // Results block
            var resultsFrame = new Frame();
            resultsFrame.Style = (Style)Application.Current.Resources["BlocStyle"];
            resultsFrame.VerticalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRow(resultsFrame, 1);

            dataGrid.SetBinding(global::Syncfusion.Maui.DataGrid.SfDataGrid.ItemsSourceProperty, new Binding("PagedSource", BindingMode.TwoWay, source: dataPager));
            dataGrid.SortingMode = global::Syncfusion.Maui.DataGrid.DataGridSortingMode.None;
            dataGrid.ColumnWidthMode = global::Syncfusion.Maui.DataGrid.ColumnWidthMode.Auto;
            dataGrid.HeaderRowHeight = 58d;
            dataGrid.AutoGenerateColumnsMode = global::Syncfusion.Maui.DataGrid.AutoGenerateColumnsMode.None;

            dataGrid.Columns.Add(new GridMainTextColumn { HeaderText = "Propriétaire", MappingName = "Proprietaire" });
            dataGrid.Columns.Add(new GridMainTextColumn { HeaderText = "Mandataire", MappingName = "Mandataire" });
            dataGrid.Columns.Add(new GridMainTextColumn { HeaderText = "Dénomination", MappingName = "DenominationCommerciale" });
            dataGrid.Columns.Add(new GridBaseTextColumn { HeaderText = "Adresse", MappingName = "Adresse" });
            dataGrid.Columns.Add(new GridBaseTextColumn { MappingName = "Commune" });
            dataGrid.Columns.Add(new GridBaseTextColumn { HeaderText = "Classement", MappingName = "ClassementEnCours", Width = 150d });

            var idColumn = new global::Syncfusion.Maui.DataGrid.DataGridTemplateColumn
            {
                MappingName = "Id",
                Width = 200d,
                AllowSorting = false
            };
            idColumn.HeaderTemplate = new DataTemplate(() =>
            {
                var headerLabel = new Label();
                headerLabel.Text = "Id";
                return headerLabel;
            });
            idColumn.CellTemplate = new DataTemplate(() =>
            {
                var cellLabel = new Label();
                cellLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                cellLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                cellLabel.HorizontalTextAlignment = TextAlignment.Center;
                cellLabel.VerticalTextAlignment = TextAlignment.Center;
                cellLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                return cellLabel;
            });
            dataGrid.Columns.Add(idColumn);
            // Actions column: the add/selection bar as header (BarreActionsTemplate), the row icons as cells (LoadDataTemplate).
            dataGrid.Columns.Add(new global::Syncfusion.Maui.DataGrid.DataGridTemplateColumn { MappingName = "Id", Width = 200d, AllowSorting = false,
                HeaderTemplate = new DataTemplate(new BarreActionsTemplate().LoadDataTemplate), CellTemplate = new DataTemplate(LoadDataTemplate) });

            var dataGridVueListe = new CustomGridDataGridVueListe();
            dataGridVueListe.Children.Add(dataGrid);

            dataPager.SetBinding(DataPager.SourceProperty, new Binding("ListeMeubles"));
            Grid.SetRow(dataPager, 1);
            dataGridVueListe.Children.Add(dataPager);

            resultsFrame.Content = dataGridVueListe;
            vueListe.Children.Add(resultsFrame);

            Content = vueListe;
        }
    }
}
