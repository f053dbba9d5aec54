using System;
using System.Collections.Generic;
using System.Globalization;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Inputs.DropDownControls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.UC
{
    [Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Navigation\\Admin\\LesRapports\\UC\\UC_LesRapports_Informations.xaml")]
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_LesRapports_Informations : global::Microsoft.Maui.Controls.ContentView
    {
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponent()
        {
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.White });

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 150d });

            var boolInverterConverter = new BoolToObjectConverter();
            boolInverterConverter.SetValue(BoolToObjectConverter.TrueObjectProperty, "False");
            boolInverterConverter.SetValue(BoolToObjectConverter.FalseObjectProperty, "True");

            var resources = new ResourceDictionary();
            resources.Add(labelStyle);
            resources.Add(entryStyle);
            resources.Add("boolInverterConverter", boolInverterConverter);
            Resources = resources;

            var root = new StackLayout
            {
                Margin = new Thickness(20),
                BackgroundColor = Colors.DeepPink
            };

            // Libellé
            var libelleLabelLayout = new StackLayout { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(libelleLabelLayout, 0);
            Grid.SetColumn(libelleLabelLayout, 0);
            libelleLabelLayout.Add(new Label
            {
                Text = "Libellé",
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Colors.Black,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            });
            root.Add(libelleLabelLayout);

            var libelleEntry = new Entry();
            libelleEntry.SetBinding(Entry.TextProperty, new Binding("Libelle"));
            var libelleEntryLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(libelleEntryLayout, 0);
            Grid.SetColumn(libelleEntryLayout, 1);
            libelleEntryLayout.Add(new CustomBorderWrappingEntry { Content = libelleEntry });
            root.Add(libelleEntryLayout);

            // Type de données
            var typeLabelLayout = new StackLayout { HorizontalOptions = LayoutOptions.Start };
            Grid.SetRow(typeLabelLayout, 1);
            Grid.SetColumn(typeLabelLayout, 0);
            typeLabelLayout.Add(new Label
            {
                Text = "Type de données",
                HorizontalOptions = LayoutOptions.End,
                TextColor = Colors.Black,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            });
            root.Add(typeLabelLayout);

            var typeGrid = new Grid();
            Grid.SetRow(typeGrid, 1);
            Grid.SetColumn(typeGrid, 1);
            Grid.SetColumnSpan(typeGrid, 3);
            for (int column = 0; column < 4; column++)
            {
                typeGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(200)));
            }

            var proprietairesRadioButton = CreateRadioButton("Propriétaires", "IsProprietairesChecked", null, Colors.Black);
            Grid.SetColumn(proprietairesRadioButton, 0);
            typeGrid.Add(proprietairesRadioButton);

            var meublesRadioButton = CreateRadioButton("Meublés", "IsMeublésChecked", null, Colors.Black);
            Grid.SetColumn(meublesRadioButton, 1);
            typeGrid.Add(meublesRadioButton);

            var visitesRadioButton = CreateRadioButton("Visites", "IsVisitesChecked", null, Colors.Black);
            Grid.SetColumn(visitesRadioButton, 2);
            typeGrid.Add(visitesRadioButton);

            root.Add(typeGrid);

            // Critères
            var criteriaFrame = new Frame
            {
                CornerRadius = 20f,
                Padding = new Thickness(10)
            };
            criteriaFrame.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("CriterePrincipalNonSelectionColor"));

            var criteriaGrid = new Grid();
            for (int column = 0; column < 4; column++)
            {
                criteriaGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(200)));
            }
            for (int row = 0; row < 5; row++)
            {
                criteriaGrid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            }

            var criteriaTitle = new Label();
            Grid.SetRow(criteriaTitle, 0);
            criteriaTitle.SetValue(VisualElement.StyleProperty, FindStaticResource("LabelRecherche"));
            criteriaGrid.Add(criteriaTitle);

            var firstCriteriaRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            Grid.SetRow(firstCriteriaRow, 1);
            firstCriteriaRow.Add(CreateEntryField("Propriétaire", "Proprietaire"));
            firstCriteriaRow.Add(CreateEntryField("Mandataire", "Mandataire"));
            firstCriteriaRow.Add(CreateEntryField("Code Postal", "CodePostal"));
            firstCriteriaRow.Add(CreateEntryField("Commune", "Commune"));

            var territoireField = CreateComboField("Territoire", "ListeTerritoire", "TerritoireSelectionne");
            territoireField.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisit"));
            firstCriteriaRow.Add(territoireField);

            firstCriteriaRow.Add(CreateClassementField());
            firstCriteriaRow.Add(CreateComboField("Capacité", "ListeCapacite", "CapaciteSelectionne"));
            firstCriteriaRow.Add(CreateDateField("Visite du", Calendar_Clicked));
            firstCriteriaRow.Add(CreateDateField("au", null));
            criteriaGrid.Add(firstCriteriaRow);

            var secondCriteriaRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            Grid.SetRow(secondCriteriaRow, 2);
            secondCriteriaRow.Add(CreateEntryField("Numéro de décision de classement", "Proprietaire"));
            criteriaGrid.Add(secondCriteriaRow);

            var wildcardHintLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Margin = new Thickness(0, 20, 0, 0)
            };
            Grid.SetRow(wildcardHintLayout, 2);
            Grid.SetColumn(wildcardHintLayout, 1);
            wildcardHintLayout.Add(new Label { Text = "('_' remplace un caractère quelconque)" });
            criteriaGrid.Add(wildcardHintLayout);

            var clearButtonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            Grid.SetRow(clearButtonLayout, 3);
            var clearButton = new Button();
            clearButton.SetValue(VisualElement.StyleProperty, FindStaticResource("BoutonSecondaireStyle"));
            clearButton.Text = "Vider les critères";
            clearButton.WidthRequest = 120;
            clearButton.SetBinding(Button.CommandProperty, new Binding("ViderLesCriteresCommand"));
            clearButton.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
            clearButtonLayout.Add(clearButton);
            criteriaGrid.Add(clearButtonLayout);

            var lastCriteriaRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10
            };
            Grid.SetRow(lastCriteriaRow, 4);
            lastCriteriaRow.Add(CreateComboField("Etat", "ListeTerritoires", "TerritoireSelectionne"));
            lastCriteriaRow.Add(CreateComboField("Nature", "ListeTerritoires", "TerritoireSelectionne"));
            lastCriteriaRow.Add(CreateComboField("Type", "ListeTerritoires", "TerritoireSelectionne"));
            lastCriteriaRow.Add(CreateComboField("Dossier", "ListeTerritoires", "TerritoireSelectionne"));
            lastCriteriaRow.Add(CreateComboField("Technicien", "ListeTerritoires", "TerritoireSelectionne"));

            var reponseOptions = new StackLayout { Orientation = StackOrientation.Horizontal };
            reponseOptions.SetValue(RadioButtonGroup.GroupNameProperty, "SectionReponse");
            reponseOptions.Add(CreateRadioButton("Toutes", "ReponseProprietaireTous", 75));
            reponseOptions.Add(CreateRadioButton("Oui", "ReponseProprietaireOui"));
            reponseOptions.Add(CreateRadioButton("Non", "ReponseProprietaireNon"));
            reponseOptions.Add(CreateRadioButton("Non renseignée", "ReponseProprietaireNonRenseignee", 120));
            var reponseField = new StackLayout();
            reponseField.Add(new Label { Text = "Réponse propriétaire" });
            reponseField.Add(reponseOptions);
            lastCriteriaRow.Add(reponseField);

            var extraitOptions = new StackLayout { Orientation = StackOrientation.Horizontal };
            extraitOptions.SetValue(RadioButtonGroup.GroupNameProperty, "SectionExtrait");
            extraitOptions.Add(CreateRadioButton("Toutes", "ExtraitTous", 75));
            extraitOptions.Add(CreateRadioButton("Oui", "ExtraitOui"));
            extraitOptions.Add(CreateRadioButton("Non", "ExtraitNon"));
            var extraitField = new StackLayout();
            extraitField.Add(new Label { Text = "Extrait" });
            extraitField.Add(extraitOptions);
            lastCriteriaRow.Add(extraitField);

            criteriaGrid.Add(lastCriteriaRow);

            criteriaFrame.Content = criteriaGrid;
            root.Add(criteriaFrame);

            // Format de sortie
            var formatOptions = new StackLayout { Orientation = StackOrientation.Horizontal };
            formatOptions.Add(CreateRadioButton("Excel", "ReponseProprietaireTous", 75, Colors.Black));
            formatOptions.Add(CreateRadioButton("TIF", "ReponseProprietaireOui", null, Colors.Black));
            formatOptions.Add(CreateRadioButton("HTML", "ReponseProprietaireNon", null, Colors.Black));
            var formatSection = new StackLayout();
            formatSection.Add(new Label { Text = "Format de sortie", TextColor = Colors.Black });
            formatSection.Add(formatOptions);
            root.Add(formatSection);

            // Données de sortie
            var donneesOptions = new StackLayout { Orientation = StackOrientation.Horizontal };
            donneesOptions.Add(CreateRadioButton("Simplifiées", "ReponseProprietaireTous", 100, Colors.Black));
            donneesOptions.Add(CreateRadioButton("Complètes", "ReponseProprietaireOui", null, Colors.Black));
            var donneesSection = new StackLayout();
            donneesSection.Add(new Label { Text = "Données de sortie", TextColor = Colors.Black });
            donneesSection.Add(donneesOptions);
            root.Add(donneesSection);

            // Accès
            var accessGrid = new Grid { ColumnSpacing = 50 };
            accessGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(20)));
            accessGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(250)));

            var urlAccessCheckBox = new CheckBox();
            Grid.SetColumn(urlAccessCheckBox, 0);
            accessGrid.Add(urlAccessCheckBox);

            var urlAccessLabel = new Label
            {
                Text = "Autoriser l'accès via URL",
                TextColor = Colors.Black,
                Margin = new Thickness(-30, 5, 0, 0)
            };
            Grid.SetColumn(urlAccessLabel, 1);
            accessGrid.Add(urlAccessLabel);

            var accessSection = new StackLayout();
            accessSection.Add(new Label { Text = "Accès", TextColor = Colors.Black });
            accessSection.Add(accessGrid);
            root.Add(accessSection);

            Content = root;
        }

        private object FindStaticResource(string key)
        {
            // Looks in this control's own Resources first, so a key defined here shadows the
            // application-wide one of the same name.
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Application.Current can be null, for example when the control is built outside a
            // running app, so the app dictionary is only consulted when it exists.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Unlike a XAML StaticResource miss, this throws during InitializeComponent, so every
            // key asked for below must exist in one of the two dictionaries.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        /// <summary>
        /// Width and text colour are only applied when given, so the platform defaults stay in
        /// place otherwise; the IsChecked binding is two-way by default for RadioButton.
        /// </summary>
        private static RadioButton CreateRadioButton(string content, string isCheckedPath, double? widthRequest = null, Color textColor = null)
        {
            var radioButton = new RadioButton { Content = content };
            if (widthRequest.HasValue)
            {
                radioButton.WidthRequest = widthRequest.Value;
            }
            radioButton.SetBinding(RadioButton.IsCheckedProperty, new Binding(isCheckedPath));
            if (textColor != null)
            {
                radioButton.TextColor = textColor;
            }
            return radioButton;
        }

        private static StackLayout CreateEntryField(string caption, string textPath)
        {
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, new Binding(textPath));

            var field = new StackLayout();
            field.Add(new Label { Text = caption });
            field.Add(new CustomBorderWrappingEntry { Content = entry });
            return field;
        }

        private StackLayout CreateComboField(string caption, string itemsSourcePath, string selectedItemPath)
        {
            var comboBox = new Syncfusion.Maui.Inputs.SfComboBox();
            comboBox.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding(itemsSourcePath));
            comboBox.SetValue(DropDownListBase.DisplayMemberPathProperty, "Libelle");
            comboBox.SetBinding(DropDownListBase.SelectedItemProperty, new Binding(selectedItemPath));

            var frame = new Frame();
            frame.SetValue(VisualElement.StyleProperty, FindStaticResource("ComboboxWrappingFrameStyle"));
            frame.Content = comboBox;

            var field = new StackLayout();
            field.Add(new Label { Text = caption });
            field.Add(frame);
            return field;
        }

        /// <summary>
        /// Builds one "Tous" box followed by boxes 1 to 5, bound to IsClassementTous and
        /// IsClassement1 through IsClassement5 on the binding context.
        /// </summary>
        private static StackLayout CreateClassementField()
        {
            var options = new StackLayout { Orientation = StackOrientation.Horizontal };
            AddClassementOption(options, "Tous", "IsClassementTous", 65);
            for (int rank = 1; rank <= 5; rank++)
            {
                // Invariant culture keeps the path names as plain digits, since a binding path
                // must match the property name exactly.
                string rankText = rank.ToString(CultureInfo.InvariantCulture);
                AddClassementOption(options, rankText, "IsClassement" + rankText, 40);
            }

            var field = new StackLayout();
            field.Add(new Label { Text = "Classement demandé" });
            field.Add(options);
            return field;
        }

        private static void AddClassementOption(StackLayout options, string caption, string isCheckedPath, double widthRequest)
        {
            var checkBox = new CheckBox { WidthRequest = widthRequest };
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(isCheckedPath));
            options.Add(checkBox);
            options.Add(new Label { Text = caption });
        }

        private StackLayout CreateDateField(string caption, EventHandler calendarClicked)
        {
            // The entry ignores input (InputTransparent), so the date can only be set through the
            // calendar button; the mask takes two digits, two digits and four digits.
            var dateEntry = new Syncfusion.Maui.Inputs.SfMaskedEntry
            {
                Mask = "00/00/0000",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = true
            };

            var calendarButton = new Button
            {
                Text = "\uF073",
                TextColor = Colors.Black,
                BorderWidth = 0
            };
            // A null handler leaves the button with no click action, as for the "au" field.
            if (calendarClicked != null)
            {
                calendarButton.Clicked += calendarClicked;
            }
            // The button text is an icon glyph, so it only renders with the fontAwesome5Regular
            // family resource.
            calendarButton.SetValue(Button.FontFamilyProperty, FindStaticResource("fontAwesome5Regular"));
            calendarButton.BackgroundColor = Colors.Transparent;
            calendarButton.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);

            var inputLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            inputLayout.Add(dateEntry);
            inputLayout.Add(calendarButton);

            var field = new StackLayout();
            field.Add(new Label { Text = caption });
            field.Add(new CustomBorderWrappingEntry
            {
                VerticalOptions = LayoutOptions.Start,
                Content = inputLayout
            });
            return field;
        }
    }
}
