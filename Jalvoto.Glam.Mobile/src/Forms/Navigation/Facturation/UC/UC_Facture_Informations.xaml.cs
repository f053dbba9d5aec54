/*
 * Builds an invoice form in code. Its controls bind by name to the binding context's properties:
 * dates, contact, credit note, payment, lines, totals, remarks and export flag. Most inputs are
 * enabled by EstModifiableHorsReglee, while the owner search and number follow NonFacture and the
 * status follows EstModifiable.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Jalvoto.Glam.Mobile.Helpers;
using KellermanSoftware.CompareNetObjects;
using MvvmCross.ViewModels;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.Inputs;
using Microsoft.Maui.Controls.Xaml;
using System.Windows.Input;
using System.ComponentModel;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC;

public partial class UC_Facture_Informations : ContentView
{
    /// <summary>
    /// Border around the payment-amount entry, assigned in InitializeComponent.
    /// </summary>
    private CustomBorderWrappingEntry Wrap;

    public UC_Facture_Informations()
    {
        InitializeComponent();

    }

    /// <summary>
    /// DateTime.Now is read once, when the static field initializes, so every instance shares that
    /// moment as its default.
    /// </summary>
    public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(
       nameof(SelectedDate),
   typeof(DateTime),
   typeof(UC_Facture_Informations),
   DateTime.Now,
   BindingMode.TwoWay,
   propertyChanged: (b, o, n) =>
   {
       (b as UC_Facture_Informations).OnPropertyChanged(nameof(SelectedDate));
   });

    public DateTime SelectedDate
    {
        get => (DateTime)GetValue(SelectedDateProperty);
        set => SetValue(SelectedDateProperty, value);
    }

    /// <summary>
    /// The "boolInverterConverter" resource maps true to the string "False" and false to "True".
    /// </summary>
    private void InitializeComponent()
    {
        var boolInverterConverter = new BoolToObjectConverter();
        boolInverterConverter.SetValue(BoolToObjectConverter.TrueObjectProperty, "False");
        boolInverterConverter.SetValue(BoolToObjectConverter.FalseObjectProperty, "True");
        Resources = new ResourceDictionary
        {
            { "stringToBoolConverter", new StringToBoolConverter() },
            { "boolInverterConverter", boolInverterConverter },
            { "intToStarConverter", new IntToStarsConverter() },
        };

        var form = new CustomStackLayoutChampsFormulaire();

        // Date, contact and owner sheet
        var dateField = new CustomEntryFieldCalendar();
        dateField.SetValue(CustomEntryFieldCalendar.TextProperty, "Date");
        dateField.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, new Binding("FactDate"));
        dateField.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));

        var proprietaireCombo = new SfComboBox
        {
            TextMemberPath = "Libelle",
            DisplayMemberPath = "Libelle",
            Placeholder = "Entrez au moins 4 caractères",
            IsFilteringEnabled = true,
            TextSearchMode = ComboBoxTextSearchMode.Contains,
            IsEditable = true,
        };
        proprietaireCombo.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("ListeProprietaires"));
        proprietaireCombo.SetBinding(SfComboBox.TextProperty, new Binding("StringRechercheProprietaire", BindingMode.TwoWay));
        proprietaireCombo.SetBinding(VisualElement.IsEnabledProperty, new Binding("NonFacture"));
        proprietaireCombo.SetBinding(SfComboBox.SelectedItemProperty, new Binding("ProprietaireSelectionne", BindingMode.TwoWay));

        var proprietaireBorder = new CustomBorderWrappingEntry { Content = proprietaireCombo };
        proprietaireBorder.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));

        var contactStack = new StackLayout();
        Grid.SetColumn(contactStack, 1);
        contactStack.Children.Add(new CustomLabelEntry { Text = "Contact" });
        contactStack.Children.Add(proprietaireBorder);

        var voirFicheButton = new SfButton { Text = "Voir la fiche", VerticalOptions = LayoutOptions.End };
        Grid.SetColumn(voirFicheButton, 2);
        voirFicheButton.SetDynamicResource(VisualElement.StyleProperty, "SfBoutonSecondaireStyle");
        voirFicheButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("isMandataireSet"));
        voirFicheButton.SetBinding(SfButton.CommandProperty, new Binding("VoirFicheMandataire"));
        voirFicheButton.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);

        var dateContactGrid = new CustomGrid5Columns();
        dateContactGrid.Children.Add(dateField);
        dateContactGrid.Children.Add(contactStack);
        dateContactGrid.Children.Add(voirFicheButton);
        form.Children.Add(dateContactGrid);

        // Credit note and address
        var avoirOui = new SfRadioButton { Text = "Oui", MinimumWidthRequest = 62 };
        avoirOui.SetBinding(ToggleButton.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        avoirOui.SetBinding(SfRadioButton.IsCheckedProperty, new Binding("AvoirOui", BindingMode.TwoWay));

        var avoirNon = new SfRadioButton { Text = "Non" };
        avoirNon.SetBinding(ToggleButton.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        avoirNon.SetBinding(SfRadioButton.IsCheckedProperty, new Binding("AvoirNon", BindingMode.TwoWay));

        var avoirGroup = new SfRadioGroup { Orientation = StackOrientation.Horizontal };
        avoirGroup.Children.Add(avoirOui);
        avoirGroup.Children.Add(avoirNon);

        var avoirStack = new StackLayout();
        avoirStack.Children.Add(new CustomLabelEntry { Text = "Avoir" });
        avoirStack.Children.Add(avoirGroup);

        var adresse1 = new CustomLabelEntry { HorizontalOptions = LayoutOptions.Start };
        adresse1.SetBinding(Label.TextProperty, new Binding("FactAdresse1"));
        var adresse2 = new CustomLabelEntry { HorizontalOptions = LayoutOptions.Start };
        adresse2.SetBinding(Label.TextProperty, new Binding("FactAdresse2"));
        var codePostalCommune = new CustomLabelEntry { HorizontalOptions = LayoutOptions.Start };
        codePostalCommune.SetBinding(Label.TextProperty, new Binding("CodePostalCommune"));

        var adresseDetailStack = new StackLayout { Margin = new Thickness(10, 0) };
        Grid.SetRow(adresseDetailStack, 1);
        Grid.SetColumn(adresseDetailStack, 3);
        Grid.SetRowSpan(adresseDetailStack, 3);
        Grid.SetColumnSpan(adresseDetailStack, 3);
        adresseDetailStack.Children.Add(adresse1);
        adresseDetailStack.Children.Add(adresse2);
        adresseDetailStack.Children.Add(codePostalCommune);

        var adresseStack = new StackLayout();
        Grid.SetColumn(adresseStack, 1);
        adresseStack.Children.Add(new CustomLabelEntry { Text = "Adresse" });
        adresseStack.Children.Add(adresseDetailStack);

        var avoirAdresseGrid = new CustomGrid5Columns();
        avoirAdresseGrid.Children.Add(avoirStack);
        avoirAdresseGrid.Children.Add(adresseStack);
        form.Children.Add(avoirAdresseGrid);

        // Number and status
        var numeroField = new CustomEntryField();
        numeroField.SetBinding(VisualElement.IsEnabledProperty, new Binding("NonFacture"));
        numeroField.SetValue(CustomEntryField.TextProperty, "Numéro");
        numeroField.SetBinding(CustomEntryField.EntryTextProperty, new Binding("FactNumero"));

        var statutCombo = new SfComboBox { DisplayMemberPath = "Item1" };
        statutCombo.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("LesStatuts"));
        statutCombo.SetBinding(SfComboBox.SelectedItemProperty, new Binding("FactRegle"));
        statutCombo.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));

        var statutBorder = new CustomBorderWrappingEntry { Content = statutCombo };
        statutBorder.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));

        var statutStack = new StackLayout();
        Grid.SetColumn(statutStack, 1);
        statutStack.Children.Add(new CustomLabelEntry { Text = "Statut" });
        statutStack.Children.Add(statutBorder);

        var numeroStatutGrid = new CustomGrid5Columns();
        numeroStatutGrid.Children.Add(numeroField);
        numeroStatutGrid.Children.Add(statutStack);
        form.Children.Add(numeroStatutGrid);

        // Payment date and amount
        var dateReglementField = new CustomEntryFieldCalendar();
        dateReglementField.SetValue(CustomEntryFieldCalendar.TextProperty, "Date de règlement");
        dateReglementField.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, new Binding("FactReglementDate"));
        dateReglementField.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));

        var montantReglementEntry = new Entry { Keyboard = Keyboard.Numeric };
        montantReglementEntry.SetValue(UnfocusTextBehavior.UnfocusProperty, true);
        montantReglementEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        montantReglementEntry.SetBinding(UnfocusTextBehavior.TextProperty, new Binding("FactMontantRemise", BindingMode.TwoWay));
        montantReglementEntry.Behaviors.Add(new NumericOnlyBehavior { AllowDecimal = true });

        Wrap = new CustomBorderWrappingEntry { Content = montantReglementEntry };

        var montantReglementStack = new StackLayout();
        Grid.SetColumn(montantReglementStack, 1);
        montantReglementStack.Children.Add(new CustomLabelEntry { Text = "Montant du règlement" });
        montantReglementStack.Children.Add(Wrap);

        var reglementGrid = new CustomGrid5Columns();
        reglementGrid.Children.Add(dateReglementField);
        reglementGrid.Children.Add(montantReglementStack);
        form.Children.Add(reglementGrid);

        // Payment mode and reference
        var modePaiementCombo = new SfComboBox { DisplayMemberPath = "ModePaieLibelle" };
        modePaiementCombo.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("LesModesPaiement"));
        modePaiementCombo.SetBinding(SfComboBox.SelectedItemProperty, new Binding("Paiement"));
        modePaiementCombo.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));

        var modePaiementBorder = new CustomBorderWrappingEntry { Content = modePaiementCombo };
        modePaiementBorder.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));

        var modePaiementStack = new StackLayout();
        modePaiementStack.Children.Add(new CustomLabelEntry { Text = "Mode de paiement" });
        modePaiementStack.Children.Add(modePaiementBorder);

        var numeroPieceField = new CustomEntryField();
        numeroPieceField.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        numeroPieceField.SetValue(CustomEntryField.TextProperty, "Numéro de pièce");
        numeroPieceField.SetBinding(CustomEntryField.EntryTextProperty, new Binding("FactReglementRef"));
        Grid.SetColumn(numeroPieceField, 1);

        var modePaiementGrid = new CustomGrid5Columns();
        modePaiementGrid.Children.Add(modePaiementStack);
        modePaiementGrid.Children.Add(numeroPieceField);
        form.Children.Add(modePaiementGrid);

        // Visit filters
        var masquerFactureesCheckBox = new SfCheckBox { VerticalOptions = LayoutOptions.Center };
        masquerFactureesCheckBox.SetBinding(ToggleButton.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        masquerFactureesCheckBox.SetBinding(SfCheckBox.IsCheckedProperty, new Binding("MasquerVisitesFacturees"));

        var masquerFactureesStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16 };
        masquerFactureesStack.Children.Add(new CustomLabelEntry { Text = "Masquer les visites facturées", VerticalOptions = LayoutOptions.Center });
        masquerFactureesStack.Children.Add(masquerFactureesCheckBox);

        var masquerSup3MoisCheckBox = new SfCheckBox { VerticalOptions = LayoutOptions.Center };
        masquerSup3MoisCheckBox.SetBinding(ToggleButton.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        masquerSup3MoisCheckBox.SetBinding(SfCheckBox.IsCheckedProperty, new Binding("MasquerVisitesSup3Mois"));

        var masquerSup3MoisStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16 };
        masquerSup3MoisStack.Children.Add(new CustomLabelEntry { Text = "Masquer les visites de plus de 3 mois", VerticalOptions = LayoutOptions.Center });
        masquerSup3MoisStack.Children.Add(masquerSup3MoisCheckBox);

        var filtresStack = new StackLayout { Orientation = StackOrientation.Horizontal };
        filtresStack.Children.Add(masquerFactureesStack);
        filtresStack.Children.Add(masquerSup3MoisStack);
        form.Children.Add(filtresStack);

        // Invoice lines header
        ColumnDefinitionCollection CreateLignesColumns() => new ColumnDefinitionCollection(
            new ColumnDefinition(new GridLength(100)),
            new ColumnDefinition(GridLength.Star),
            new ColumnDefinition(new GridLength(100)),
            new ColumnDefinition(new GridLength(100)),
            new ColumnDefinition(new GridLength(100)),
            new ColumnDefinition(new GridLength(150)));

        CustomLabelEntry CreateHeaderLabel(string text, int column)
        {
            var label = new CustomLabelEntry { TextColor = Color.FromRgb(150, 157, 171), Text = text };
            label.SetDynamicResource(VisualElement.StyleProperty, "CustomLabelEntryDatagridHeader");
            Grid.SetColumn(label, column);
            return label;
        }

        var enteteGrid = new Grid
        {
            BackgroundColor = Color.FromRgb(249, 250, 251),
            HeightRequest = 50,
            Padding = new Thickness(5),
            ColumnDefinitions = CreateLignesColumns(),
        };
        enteteGrid.Children.Add(CreateHeaderLabel("Réf Produit", 0));
        enteteGrid.Children.Add(CreateHeaderLabel("Libellé", 1));
        enteteGrid.Children.Add(CreateHeaderLabel("Qté", 2));
        enteteGrid.Children.Add(CreateHeaderLabel("PU HT", 3));
        enteteGrid.Children.Add(CreateHeaderLabel("Total TTC", 4));

        var ajouterLigneIcon = new CustomLabelUniconsFont { Text = "\uE9C1" };
        ajouterLigneIcon.SetValue(TooltipEffect.TextProperty, "Ajouter un ligne de facture");
        ajouterLigneIcon.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Bottom);
        ajouterLigneIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("EstModifiableHorsReglee"));
        Grid.SetColumn(ajouterLigneIcon, 5);
        var ajouterLigneTap = new TapGestureRecognizer();
        ajouterLigneTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AjouterLigne"));
        ajouterLigneIcon.GestureRecognizers.Add(ajouterLigneTap);
        enteteGrid.Children.Add(ajouterLigneIcon);
        form.Children.Add(enteteGrid);

        // Invoice lines
        var lignesStack = new StackLayout();
        lignesStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("LesLignesFactures"));
        BindableLayout.SetItemTemplate(lignesStack, new DataTemplate(new LigneFactureTemplate().LoadDataTemplate));
        form.Children.Add(lignesStack);

        // Totals
        var totauxGrid = new Grid
        {
            ColumnDefinitions = CreateLignesColumns(),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
        };

        var totalHtLabel = new CustomLabelEntry { Text = "Total HT" };
        Grid.SetColumn(totalHtLabel, 3);
        totauxGrid.Children.Add(totalHtLabel);

        var totalHtValue = new CustomLabelEntry();
        totalHtValue.SetBinding(Label.TextProperty, new Binding("FactMontantHT"));
        Grid.SetColumn(totalHtValue, 4);
        totauxGrid.Children.Add(totalHtValue);

        var montantTvaLabel = new CustomLabelEntry { Text = "Montant TVA" };
        Grid.SetColumn(montantTvaLabel, 3);
        Grid.SetRow(montantTvaLabel, 1);
        totauxGrid.Children.Add(montantTvaLabel);

        var montantTvaValue = new CustomLabelEntry();
        montantTvaValue.SetBinding(Label.TextProperty, new Binding("FactMontantTVA"));
        Grid.SetColumn(montantTvaValue, 4);
        Grid.SetRow(montantTvaValue, 1);
        totauxGrid.Children.Add(montantTvaValue);

        var montantTtcLabel = new CustomLabelEntry { Text = "Montant TTC" };
        Grid.SetColumn(montantTtcLabel, 3);
        Grid.SetRow(montantTtcLabel, 2);
        totauxGrid.Children.Add(montantTtcLabel);

        var montantTtcValue = new CustomLabelEntry();
        montantTtcValue.SetBinding(Label.TextProperty, new Binding("FactMontantTTC"));
        Grid.SetColumn(montantTtcValue, 4);
        Grid.SetRow(montantTtcValue, 2);
        totauxGrid.Children.Add(montantTtcValue);
        form.Children.Add(totauxGrid);

        // Payment terms and due date
        var conditionReglementCombo = new SfComboBox { DisplayMemberPath = "ReglLibelle" };
        conditionReglementCombo.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("LesConditionsReglement"));
        conditionReglementCombo.SetBinding(SfComboBox.SelectedItemProperty, new Binding("Reglement"));

        var conditionReglementInnerStack = new StackLayout();
        conditionReglementInnerStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        conditionReglementInnerStack.Children.Add(conditionReglementCombo);

        var conditionReglementBorder = new CustomBorderWrappingEntry { Content = conditionReglementInnerStack };
        conditionReglementBorder.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));

        var conditionReglementStack = new StackLayout();
        conditionReglementStack.Children.Add(new CustomLabelEntry { Text = "Cond. réglt" });
        conditionReglementStack.Children.Add(conditionReglementBorder);

        var dateEcheanceField = new CustomEntryFieldCalendar { IsEnabled = false };
        Grid.SetColumn(dateEcheanceField, 1);
        dateEcheanceField.SetValue(CustomEntryFieldCalendar.TextProperty, "Date échéance");
        dateEcheanceField.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, new Binding("FactDateEcheance"));

        var conditionReglementGrid = new CustomGrid5Columns();
        conditionReglementGrid.Children.Add(conditionReglementStack);
        conditionReglementGrid.Children.Add(dateEcheanceField);
        form.Children.Add(conditionReglementGrid);

        // Remarks
        var remarquesEditor = new CustomEditorCorners
        {
            HeightRequest = 150,
            Keyboard = Keyboard.Plain,
            MaxLength = 500,
        };
        remarquesEditor.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        remarquesEditor.SetBinding(Editor.TextProperty, new Binding("FactRemarques"));

        var remarquesStack = new StackLayout();
        remarquesStack.Children.Add(new CustomLabelEntry { Text = "Complément" });
        remarquesStack.Children.Add(new CustomBorderWrappingEntry { Content = remarquesEditor });

        var remarquesGrid = new CustomGrid5Columns();
        remarquesGrid.Children.Add(remarquesStack);
        form.Children.Add(remarquesGrid);

        // Accounting export
        var exportComptaCheckBox = new CheckBox { VerticalOptions = LayoutOptions.Center };
        exportComptaCheckBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiableHorsReglee"));
        exportComptaCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("FactExporte"));

        var exportComptaStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16 };
        exportComptaStack.Children.Add(new CustomLabelEntry { Text = "Export Compta", VerticalOptions = LayoutOptions.Center });
        exportComptaStack.Children.Add(exportComptaCheckBox);
        form.Children.Add(exportComptaStack);

        Content = new CustomFrameBlocFormulaire { Content = form };
    }
}
