/*
 * Builds the invoice form in code, binding each field, combo box and the line list by property
 * name to the view's binding context.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Facture_Informations : ContentView
    {
        public UC_Facture_Informations()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The line template loader is handed its own DataTemplate after that template exists,
        /// because the template is built from the loader's method.
        /// </summary>
        private void InitializeComponent()
        {
            var inverseurBool = new BoolToObjectConverter();
            inverseurBool.SetValue(BoolToObjectConverter.TrueObjectProperty, "False");
            inverseurBool.SetValue(BoolToObjectConverter.FalseObjectProperty, "True");
            Resources = new ResourceDictionary
            {
                { "stringToBoolConverter", new StringToBoolConverter() },
                { "boolInverterConverter", inverseurBool },
                { "intToStarConverter", new IntToStarsConverter() }
            };

            var bloc = new CustomFrameBlocFormulaire();
            var champs = new CustomStackLayoutChampsFormulaire();

            // Date, contact et fiche du mandataire
            var ligneContact = new CustomGrid5Columns();

            var dateFacture = new CustomEntryFieldCalendar();
            dateFacture.SetValue(CustomEntryFieldCalendar.TextProperty, "Date");
            dateFacture.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, "FactDate");
            dateFacture.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            ligneContact.Children.Add(dateFacture);

            var contact = new StackLayout();
            Grid.SetColumn(contact, 1);
            contact.Children.Add(new CustomLabelEntry { Text = "Contact" });
            var contactWrap = new CustomFrameWrappingEntry();
            contactWrap.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            var proprietaires = new SfComboBox
            {
                DisplayMemberPath = "Libelle",
                NoResultsFoundText = "Aucun résultat",
                Watermark = "Entrez au moins 4 caractères",
                AllowFiltering = true,
                SuggestionMode = SuggestionMode.Contains,
                IsEditableMode = true
            };
            proprietaires.SetBinding(SfComboBox.DataSourceProperty, "ListeProprietaires");
            proprietaires.SetBinding(VisualElement.IsEnabledProperty, "NonFacture");
            proprietaires.SetBinding(SfComboBox.SelectedItemProperty, "ProprietaireSelectionne");
            proprietaires.SetBinding(SfComboBox.TextProperty, "StringRechercheProprietaire");
            contactWrap.Content = proprietaires;
            contact.Children.Add(contactWrap);
            ligneContact.Children.Add(contact);

            var voirFiche = new SfButton();
            Grid.SetColumn(voirFiche, 2);
            voirFiche.Style = (Style)Application.Current.Resources["BoutonSecondaireStyle"];
            voirFiche.Text = "Voir la fiche";
            voirFiche.SetBinding(VisualElement.IsVisibleProperty, "isMandataireSet");
            voirFiche.SetBinding(SfButton.CommandProperty, "VoirFicheMandataire");
            voirFiche.VerticalOptions = LayoutOptions.End;
            ligneContact.Children.Add(voirFiche);
            champs.Children.Add(ligneContact);

            // Avoir et adresse
            var ligneAvoir = new CustomGrid5Columns();

            var avoir = new StackLayout();
            avoir.Children.Add(new CustomLabelEntry { Text = "Avoir" });
            var avoirChoix = new SfRadioGroup { Orientation = StackOrientation.Horizontal };
            var avoirOui = new SfRadioButton();
            avoirOui.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            avoirOui.SetValue(ToggleButton.TextProperty, "Oui");
            avoirOui.SetBinding(ToggleButton.IsCheckedProperty, "AvoirOui", BindingMode.TwoWay);
            avoirChoix.Children.Add(avoirOui);
            var avoirNon = new SfRadioButton();
            avoirNon.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            avoirNon.SetValue(ToggleButton.TextProperty, "Non");
            avoirNon.SetBinding(ToggleButton.IsCheckedProperty, "AvoirNon", BindingMode.TwoWay);
            avoirChoix.Children.Add(avoirNon);
            avoir.Children.Add(avoirChoix);
            ligneAvoir.Children.Add(avoir);

            var adresse = new StackLayout();
            Grid.SetColumn(adresse, 1);
            adresse.Children.Add(new CustomLabelEntry { Text = "Adresse" });
            var adresseLignes = new StackLayout { Margin = new Thickness(10, 0) };
            Grid.SetRow(adresseLignes, 1);
            Grid.SetColumn(adresseLignes, 3);
            Grid.SetRowSpan(adresseLignes, 3);
            Grid.SetColumnSpan(adresseLignes, 3);
            var adresse1 = new Label { HorizontalOptions = LayoutOptions.Start };
            adresse1.SetBinding(Label.TextProperty, "FactAdresse1");
            adresseLignes.Children.Add(adresse1);
            var adresse2 = new Label { HorizontalOptions = LayoutOptions.Start };
            adresse2.SetBinding(Label.TextProperty, "FactAdresse2");
            adresseLignes.Children.Add(adresse2);
            var codePostalCommune = new Label { HorizontalOptions = LayoutOptions.Start };
            codePostalCommune.SetBinding(Label.TextProperty, "CodePostalCommune");
            adresseLignes.Children.Add(codePostalCommune);
            adresse.Children.Add(adresseLignes);
            ligneAvoir.Children.Add(adresse);
            champs.Children.Add(ligneAvoir);

            // Numéro et statut
            var ligneNumero = new CustomGrid5Columns();

            var numero = new CustomEntryField();
            numero.SetBinding(VisualElement.IsEnabledProperty, "NonFacture");
            numero.SetValue(CustomEntryField.TextProperty, "Numéro");
            numero.SetBinding(CustomEntryField.EntryTextProperty, "FactNumero");
            ligneNumero.Children.Add(numero);

            var statut = new StackLayout();
            Grid.SetColumn(statut, 1);
            statut.Children.Add(new CustomLabelEntry { Text = "Statut" });
            var statutWrap = new CustomFrameWrappingEntry();
            statutWrap.SetBinding(VisualElement.IsEnabledProperty, "EstModifiable");
            var statuts = new SfComboBox { DisplayMemberPath = "Item1" };
            statuts.SetBinding(SfComboBox.DataSourceProperty, "LesStatuts");
            statuts.SetBinding(SfComboBox.SelectedItemProperty, "FactRegle");
            statutWrap.Content = statuts;
            statut.Children.Add(statutWrap);
            ligneNumero.Children.Add(statut);
            champs.Children.Add(ligneNumero);

            // Date et montant du règlement
            var ligneReglement = new CustomGrid5Columns();

            var dateReglement = new CustomEntryFieldCalendar();
            dateReglement.SetValue(CustomEntryFieldCalendar.TextProperty, "Date de règlement");
            dateReglement.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, "FactReglementDate");
            dateReglement.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            ligneReglement.Children.Add(dateReglement);

            var montantReglement = new StackLayout();
            Grid.SetColumn(montantReglement, 1);
            montantReglement.Children.Add(new CustomLabelEntry { Text = "Montant du règlement" });
            var montantWrap = new CustomFrameWrappingEntry { StyleId = "Wrap" };
            Wrap = montantWrap;
            var montant = new SfNumericTextBox { AllowNull = true };
            montant.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            montant.SetBinding(SfNumericTextBox.ValueProperty, "FactMontantRemise");
            montant.BorderColor = Color.Transparent;
            montantWrap.Content = montant;
            montantReglement.Children.Add(montantWrap);
            ligneReglement.Children.Add(montantReglement);
            champs.Children.Add(ligneReglement);

            // Mode de paiement et numéro de pièce
            var lignePaiement = new CustomGrid5Columns();

            var modePaiement = new StackLayout();
            modePaiement.Children.Add(new CustomLabelEntry { Text = "Mode de paiement" });
            var modePaiementWrap = new CustomFrameWrappingEntry();
            modePaiementWrap.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            var modesPaiement = new SfComboBox { DisplayMemberPath = "ModePaieLibelle" };
            modesPaiement.SetBinding(SfComboBox.DataSourceProperty, "LesModesPaiement");
            modesPaiement.SetBinding(SfComboBox.SelectedItemProperty, "Paiement");
            modePaiementWrap.Content = modesPaiement;
            modePaiement.Children.Add(modePaiementWrap);
            lignePaiement.Children.Add(modePaiement);

            var numeroPiece = new CustomEntryField();
            numeroPiece.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            numeroPiece.SetValue(CustomEntryField.TextProperty, "Numéro de pièce");
            numeroPiece.SetBinding(CustomEntryField.EntryTextProperty, "FactReglementRef");
            Grid.SetColumn(numeroPiece, 1);
            lignePaiement.Children.Add(numeroPiece);
            champs.Children.Add(lignePaiement);

            // Filtres des visites
            var filtres = new StackLayout { Orientation = StackOrientation.Horizontal };

            var filtreFacturees = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16 };
            filtreFacturees.Children.Add(new CustomLabelEntry { Text = "Masquer les visites facturées", VerticalOptions = LayoutOptions.Center });
            var masquerFacturees = new SfCheckBox();
            masquerFacturees.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            masquerFacturees.SetBinding(ToggleButton.IsCheckedProperty, "MasquerVisitesFacturees");
            masquerFacturees.VerticalOptions = LayoutOptions.Center;
            filtreFacturees.Children.Add(masquerFacturees);
            filtres.Children.Add(filtreFacturees);

            var filtreAnciennes = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16 };
            filtreAnciennes.Children.Add(new CustomLabelEntry { Text = "Masquer les visites de plus de 3 mois", VerticalOptions = LayoutOptions.Center });
            var masquerAnciennes = new SfCheckBox();
            masquerAnciennes.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            masquerAnciennes.SetBinding(ToggleButton.IsCheckedProperty, "MasquerVisitesSup3Mois");
            masquerAnciennes.VerticalOptions = LayoutOptions.Center;
            filtreAnciennes.Children.Add(masquerAnciennes);
            filtres.Children.Add(filtreAnciennes);
            champs.Children.Add(filtres);

            // En-tête des lignes de facture
            var enteteLignes = new Grid { BackgroundColor = Color.FromRgb(249, 250, 251), HeightRequest = 50 };
            enteteLignes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            enteteLignes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            enteteLignes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            enteteLignes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            enteteLignes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            enteteLignes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            var couleurEntete = Color.FromRgb(150, 157, 171);
            enteteLignes.Children.Add(new Label { TextColor = couleurEntete, Text = "Réf Produit" });
            enteteLignes.Children.Add(new Label { TextColor = couleurEntete, Text = "Libellé" }, 1, 0);
            enteteLignes.Children.Add(new Label { TextColor = couleurEntete, Text = "Qté" }, 2, 0);
            enteteLignes.Children.Add(new Label { TextColor = couleurEntete, Text = "PU HT" }, 3, 0);
            enteteLignes.Children.Add(new Label { TextColor = couleurEntete, Text = "Total TTC" }, 4, 0);

            var ajouterLigne = new CustomLabelUniconsFont();
            ajouterLigne.SetValue(TooltipEffect.TextProperty, "Ajouter un ligne de facture");
            ajouterLigne.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Bottom);
            ajouterLigne.SetBinding(VisualElement.IsVisibleProperty, "EstModifiableHorsReglee");
            ajouterLigne.Text = "\uE9C1";
            Grid.SetColumn(ajouterLigne, 5);
            var ajouterLigneTap = new TapGestureRecognizer();
            ajouterLigneTap.SetBinding(TapGestureRecognizer.CommandProperty, "AjouterLigne");
            ajouterLigne.GestureRecognizers.Add(ajouterLigneTap);
            enteteLignes.Children.Add(ajouterLigne);
            champs.Children.Add(enteteLignes);

            // Lignes de facture
            var lignesFactures = new StackLayout();
            lignesFactures.SetBinding(BindableLayout.ItemsSourceProperty, "LesLignesFactures");
            var ligneTemplateLoader = new LigneFactureTemplate { root = this };
            var ligneTemplate = new DataTemplate(ligneTemplateLoader.LoadDataTemplate);
            ligneTemplateLoader.parentValues = new object[] { ligneTemplate, lignesFactures, champs, bloc, this };
            BindableLayout.SetItemTemplate(lignesFactures, ligneTemplate);
            champs.Children.Add(lignesFactures);

            // Totaux
            var totaux = new Grid();
            totaux.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            totaux.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            totaux.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            totaux.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            totaux.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            totaux.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            totaux.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totaux.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totaux.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totaux.Children.Add(new Label { Text = "Total HT" }, 3, 0);
            var totalHT = new Label();
            totalHT.SetBinding(Label.TextProperty, "FactMontantHT");
            totaux.Children.Add(totalHT, 4, 0);
            totaux.Children.Add(new Label { Text = "Montant TVA" }, 3, 1);
            var totalTVA = new Label();
            totalTVA.SetBinding(Label.TextProperty, "FactMontantTVA");
            totaux.Children.Add(totalTVA, 4, 1);
            totaux.Children.Add(new Label { Text = "Montant TTC" }, 3, 2);
            var totalTTC = new Label();
            totalTTC.SetBinding(Label.TextProperty, "FactMontantTTC");
            totaux.Children.Add(totalTTC, 4, 2);
            champs.Children.Add(totaux);

            // Conditions de règlement et échéance
            var ligneConditions = new CustomGrid5Columns();

            var conditions = new StackLayout();
            conditions.Children.Add(new CustomLabelEntry { Text = "Cond. réglt" });
            var conditionsWrap = new CustomFrameWrappingEntry();
            conditionsWrap.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            var conditionsReglement = new SfComboBox { DisplayMemberPath = "ReglLibelle" };
            conditionsReglement.SetBinding(SfComboBox.DataSourceProperty, "LesConditionsReglement");
            conditionsReglement.SetBinding(SfComboBox.SelectedItemProperty, "Reglement");
            conditionsWrap.Content = conditionsReglement;
            conditions.Children.Add(conditionsWrap);
            ligneConditions.Children.Add(conditions);

            var dateEcheance = new CustomEntryFieldCalendar { IsEnabled = false };
            Grid.SetColumn(dateEcheance, 1);
            dateEcheance.SetValue(CustomEntryFieldCalendar.TextProperty, "Date échéance");
            dateEcheance.SetBinding(CustomEntryFieldCalendar.EntryTextProperty, "FactDateEcheance");
            ligneConditions.Children.Add(dateEcheance);
            champs.Children.Add(ligneConditions);

            // Complément
            var ligneComplement = new CustomGrid5Columns();

            var complement = new StackLayout();
            complement.Children.Add(new CustomLabelEntry { Text = "Complément" });
            var complementWrap = new CustomFrameWrappingEntry();
            var remarques = new CustomEditorCorners();
            remarques.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            remarques.HeightRequest = 150;
            remarques.SetBinding(Editor.TextProperty, "FactRemarques");
            remarques.Keyboard = Keyboard.Plain;
            remarques.MaxLength = 500;
            complementWrap.Content = remarques;
            complement.Children.Add(complementWrap);
            ligneComplement.Children.Add(complement);
            champs.Children.Add(ligneComplement);

            // Export comptable
            var exportCompta = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16 };
            exportCompta.Children.Add(new CustomLabelEntry { Text = "Export Compta", VerticalOptions = LayoutOptions.Center });
            var exporte = new SfCheckBox();
            exporte.SetBinding(VisualElement.IsEnabledProperty, "EstModifiableHorsReglee");
            exporte.SetBinding(ToggleButton.IsCheckedProperty, "FactExporte");
            exporte.VerticalOptions = LayoutOptions.Center;
            exportCompta.Children.Add(exporte);
            champs.Children.Add(exportCompta);

            bloc.Content = champs;
            Content = bloc;
        }
    }
}
