/*
 * Builds the view in code: filter fields bound to view-model properties sit above a sorted data
 * grid, which is fed by the pager's PagedSource.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles
{
    public partial class LesMeublesView : ContentView
    {
        /// <summary>
        /// Local helpers pair each label with a bound control, and the advanced filters show only
        /// while IsRechercheAvanceeExpanded is true.
        /// </summary>
        private void InitializeComponent()
        {
            StackLayout EntryField(string libelle, string path)
            {
                var entry = new Entry();
                entry.SetBinding(Entry.ReturnCommandProperty, "ClickSearchButtonCommand");
                entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
                return new StackLayout
                {
                    Children =
                    {
                        new CustomLabelEntry { Text = libelle },
                        new CustomFrameWrappingEntry { Content = entry }
                    }
                };
            }

            StackLayout ComboField(string libelle, string source, string selection)
            {
                var combo = new SfComboBox { DisplayMemberPath = "Libelle" };
                combo.SetBinding(SfComboBox.DataSourceProperty, source);
                combo.SetBinding(SfComboBox.SelectedItemProperty, selection);
                return new StackLayout
                {
                    Children =
                    {
                        new CustomLabelEntry { Text = libelle },
                        new CustomFrameWrappingEntry { Content = combo }
                    }
                };
            }

            CustomEntryFieldCalendar CalendarField(string libelle, string path)
            {
                var calendar = new CustomEntryFieldCalendar();
                calendar.SetValue(CustomEntryFieldCalendar.TextProperty, libelle);
                calendar.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, path);
                return calendar;
            }

            T Option<T>(string text, string path) where T : ToggleButton, new()
            {
                var option = new T { Text = text };
                option.SetBinding(ToggleButton.IsCheckedProperty, path, BindingMode.TwoWay);
                return option;
            }

            StackLayout OptionGroup(string libelle, params View[] options)
            {
                var ligne = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var option in options)
                {
                    ligne.Children.Add(option);
                }
                return new StackLayout
                {
                    Children =
                    {
                        new CustomLabelEntry { Text = libelle },
                        ligne
                    }
                };
            }

            Resources =
                new ResourceDictionary
                {
                    new Style(typeof(Label)) {
                        Setters = {
                            new Setter { Property = Label.FontSizeProperty, Value = 12d },
                            new Setter { Property = Label.TextColorProperty, Value = Color.White }
                        }
                    },
                    new Style(typeof(Entry)) {
                        Setters = {
                            new Setter { Property = VisualElement.WidthRequestProperty, Value = 150d }
                        }
                    },
                    { "boolInverterConverter", new Converters.BoolToObjectConverter { TrueObject = "False", FalseObject = "True" } }
                };

            var filtrePrincipal = new Grid
            {
                ColumnSpacing = 20,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                }
            };
            filtrePrincipal.Children.Add(EntryField("Prestataire", "Prestataire"), 0, 0);
            filtrePrincipal.Children.Add(EntryField("Dénomination", "Denomination"), 1, 0);
            filtrePrincipal.Children.Add(EntryField("Code postal", "CodePostal"), 2, 0);
            filtrePrincipal.Children.Add(OptionGroup("Classement",
                Option<SfCheckBox>("Tous", "isClassementTous"),
                Option<SfCheckBox>("NC", "isClassementNC"),
                Option<SfCheckBox>("1", "isClassement1"),
                Option<SfCheckBox>("2", "isClassement2"),
                Option<SfCheckBox>("3", "isClassement3"),
                Option<SfCheckBox>("4", "isClassement4"),
                Option<SfCheckBox>("5", "isClassement5")), 3, 5, 0, 1);

            var rechercheAvancee = new Grid
            {
                ColumnSpacing = 20,
                RowSpacing = 16,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                }
            };
            rechercheAvancee.SetBinding(IsVisibleProperty, "IsRechercheAvanceeExpanded");
            rechercheAvancee.Children.Add(EntryField("Identifiant", "Identifiant"), 0, 0);
            rechercheAvancee.Children.Add(ComboField("Territoire", "ListeTerritoires", "TerritoireSelectionne"), 1, 0);
            rechercheAvancee.Children.Add(ComboField("Technicien", "ListeTechniciens", "TechnicienSelectionne"), 2, 0);
            rechercheAvancee.Children.Add(ComboField("Office de tourisme", "ListeOffices", "OfficeSelectionne"), 3, 0);
            rechercheAvancee.Children.Add(ComboField("Capacite", "ListeCapacites", "CapaciteSelectionne"), 4, 0);
            rechercheAvancee.Children.Add(CalendarField("Visite du", "VisiteDu"), 0, 1);
            rechercheAvancee.Children.Add(CalendarField("au", "VisiteAu"), 1, 1);
            rechercheAvancee.Children.Add(CalendarField("Classement du", "ClassementDu"), 2, 1);
            rechercheAvancee.Children.Add(CalendarField("Au", "ClassementAu"), 3, 1);
            rechercheAvancee.Children.Add(EntryField("Commune", "Commune"), 4, 1);
            rechercheAvancee.Children.Add(OptionGroup("Adhérent",
                Option<SfRadioButton>("Tous", "isAdherentTous"),
                Option<SfRadioButton>("Oui", "isAdherentOui"),
                Option<SfRadioButton>("Non", "isAdherentNon")), 0, 2, 2, 3);
            rechercheAvancee.Children.Add(OptionGroup("Extrait",
                Option<SfRadioButton>("Tous", "isExtraitTous"),
                Option<SfRadioButton>("Oui", "isExtraitOui"),
                Option<SfRadioButton>("Non", "isExtraitNon")), 2, 4, 2, 3);

            var blocFiltres = new Grid
            {
                RowSpacing = 16,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                }
            };
            blocFiltres.Children.Add(filtrePrincipal, 0, 0);
            blocFiltres.Children.Add(rechercheAvancee, 0, 1);

            var filtres = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new CustomFrameBlocFiltrePrincipal { Content = blocFiltres },
                    new CustomSousFiltre()
                }
            };
            filtres.SetBinding(IsVisibleProperty, "IsNotLocal");

            var vueListe = new CustomGridVueListe();
            var blocListe = new Frame
            {
                Style = (Style)Application.Current.Resources["BlocStyle"],
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(blocListe, 1);
            var grilleListe = new CustomGridDataGridVueListe();

            dataPager = new SfDataPager
            {
                AppearanceManager = (AppearanceManager)Application.Current.Resources["customDataPagerAppearance"]
            };
            dataPager.SetBinding(SfDataPager.SourceProperty, "ListeMeubles");
            Grid.SetRow(dataPager, 1);

            dataGrid = new SfDataGrid
            {
                AllowSorting = true,
                ColumnSizer = ColumnSizer.Star,
                HeaderRowHeight = 58,
                AutoGenerateColumns = false,
                SortColumnDescriptions =
                {
                    new SortColumnDescription { ColumnName = "Proprietaire", SortDirection = Syncfusion.Data.ListSortDirection.Ascending },
                },
                Columns =
                {
                    new GridMainTextColumn { HeaderText = "Propriétaire", MappingName = "Proprietaire" },
                    new GridMainTextColumn { HeaderText = "Mandataire", MappingName = "Mandataire" },
                    new GridMainTextColumn { HeaderText = "Dénomination", MappingName = "DenominationCommerciale" },
                    new GridBaseTextColumn { HeaderText = "Adresse", MappingName = "Adresse" },
                    new GridBaseTextColumn { MappingName = "Commune" },
                    new GridBaseTextColumn { HeaderText = "Classement", MappingName = "ClassementEnCours", Width = 150 },
                }
            };
            dataGrid.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("PagedSource", source: dataPager));

            var colonneId = new GridTemplateColumn
            {
                MappingName = "Id",
                Width = 200,
                AllowSorting = false
            };

            var enteteId = new DataTemplate();
            ((IDataTemplate)enteteId).LoadTemplate = new dh
            {
                parentValues = new object[] { enteteId, colonneId, dataGrid, grilleListe, blocListe, vueListe, this },
                root = this
            }.LoadDataTemplate;
            colonneId.HeaderTemplate = enteteId;

            var celluleId = new DataTemplate();
            ((IDataTemplate)celluleId).LoadTemplate = new di
            {
                parentValues = new object[] { celluleId, colonneId, dataGrid, grilleListe, blocListe, vueListe, this },
                root = this
            }.LoadDataTemplate;
            colonneId.CellTemplate = celluleId;

            dataGrid.Columns.Add(colonneId);

            grilleListe.Children.Add(dataGrid);
            grilleListe.Children.Add(dataPager);
            blocListe.Content = grilleListe;

            vueListe.Children.Add(filtres);
            vueListe.Children.Add(blocListe);

            Content = vueListe;
        }
    }
}
