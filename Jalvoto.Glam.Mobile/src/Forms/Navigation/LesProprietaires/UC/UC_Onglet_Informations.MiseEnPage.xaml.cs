/*
 * Builds the owner information form in code, binding every field by property name to the view's
 * binding context, with edits gated by EstModifiable.
 */
using System;
using Syncfusion.Maui.Buttons;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Inputs.DropDownControls;
using Syncfusion.Maui.DataGrid;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Helpers;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC;

public partial class UC_Onglet_Informations : ContentView
{
#pragma warning disable CA1822
#pragma warning restore CA1822

    /// <summary>
    /// The inverter turns IsRequiredNomSet false into "True", so the red border and "Champ
    /// obligatoire" label appear together.
    /// </summary>
    private void InitializeComponent()
    {
        var stringToBoolConverter = new StringToBoolConverter();
        var boolInverterConverter = new BoolToObjectConverter();
        boolInverterConverter.SetValue(BoolToObjectConverter.TrueObjectProperty, "False");
        boolInverterConverter.SetValue(BoolToObjectConverter.FalseObjectProperty, "True");
        var intToStarConverter = new IntToStarsConverter();

        Resources = new ResourceDictionary();
        Resources.Add("stringToBoolConverter", stringToBoolConverter);
        Resources.Add("boolInverterConverter", boolInverterConverter);
        Resources.Add("intToStarConverter", intToStarConverter);

        var champs = new CustomStackLayoutChampsFormulaire();

        // Type
        var grilleType = new CustomGrid5Columns();
        var stackType = new StackLayout();
        Grid.SetColumnSpan(stackType, 2);
        stackType.Children.Add(new CustomLabelEntry { Text = "Type" });

        var bordureType = new CustomBorderWrappingEntry();
        bordureType.SetBinding(CustomBorderWrappingEntry.HasErrorProperty, new Binding("IsRequiredTypeSet", converter: boolInverterConverter));

        var groupeType = new SfRadioGroup();
        groupeType.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
        groupeType.HorizontalOptions = LayoutOptions.FillAndExpand;

        var radioProprietaire = new SfRadioButton();
        radioProprietaire.SetBinding(SfRadioButton.IsEnabledProperty, new Binding("EstModifiable"));
        radioProprietaire.SetValue(SfRadioButton.TextProperty, "Propriétaire");
        radioProprietaire.SetBinding(SfRadioButton.IsCheckedProperty, new Binding("IsProprietaireChecked", BindingMode.TwoWay));
        radioProprietaire.WidthRequest = 118d;
        groupeType.Children.Add(radioProprietaire);

        var radioMandataire = new SfRadioButton();
        radioMandataire.SetBinding(SfRadioButton.IsEnabledProperty, new Binding("EstModifiable"));
        radioMandataire.SetValue(SfRadioButton.TextProperty, "Mandataire");
        radioMandataire.SetBinding(SfRadioButton.IsCheckedProperty, new Binding("IsMandataireChecked", BindingMode.TwoWay));
        radioMandataire.MinimumWidthRequest = 113d;
        groupeType.Children.Add(radioMandataire);

        var radioResponsable = new SfRadioButton();
        radioResponsable.SetBinding(SfRadioButton.IsEnabledProperty, new Binding("EstModifiable"));
        radioResponsable.SetValue(SfRadioButton.TextProperty, "Responsable");
        radioResponsable.SetBinding(SfRadioButton.IsCheckedProperty, new Binding("isResponsableChecked", BindingMode.TwoWay));
        radioResponsable.MinimumWidthRequest = 122d;
        groupeType.Children.Add(radioResponsable);

        bordureType.Content = groupeType;
        stackType.Children.Add(bordureType);

        var erreurType = new CustomLabelErreurChampFormulaire();
        erreurType.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequiredTypeSet", converter: boolInverterConverter));
        erreurType.Text = "Champ obligatoire";
        stackType.Children.Add(erreurType);

        grilleType.Children.Add(stackType);
        champs.Children.Add(grilleType);

        // Civilité
        var grilleCivilite = new CustomGrid5Columns();
        var stackCivilite = new StackLayout();
        Grid.SetColumnSpan(stackCivilite, 2);
        stackCivilite.Children.Add(new CustomLabelEntry { Text = "Civilité" });

        var bordureCivilite = new CustomBorderWrappingEntry();
        bordureCivilite.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));

        var comboCivilite = new SfComboBox();
        comboCivilite.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding("ListeTitres"));
        comboCivilite.DisplayMemberPath = "Libelle";
        comboCivilite.SetBinding(DropDownListBase.SelectedItemProperty, new Binding("TitresSelectionne"));
        comboCivilite.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));

        bordureCivilite.Content = comboCivilite;
        stackCivilite.Children.Add(bordureCivilite);
        grilleCivilite.Children.Add(stackCivilite);
        champs.Children.Add(grilleCivilite);

        // Nom et prénom
        var grilleNom = new CustomGrid5Columns();
        var stackNom = new StackLayout();
        stackNom.Children.Add(new CustomLabelEntry { Text = "Nom" });

        var bordureNom = new CustomBorderWrappingEntry();
        bordureNom.SetBinding(CustomBorderWrappingEntry.HasErrorProperty, new Binding("IsRequiredNomSet", converter: boolInverterConverter));
        bordureNom.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));

        var saisieNom = new Entry();
        saisieNom.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        saisieNom.SetBinding(Entry.TextProperty, new Binding("Nom"));

        bordureNom.Content = saisieNom;
        stackNom.Children.Add(bordureNom);

        var erreurNom = new CustomLabelErreurChampFormulaire();
        erreurNom.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequiredNomSet", converter: boolInverterConverter));
        erreurNom.Text = "Champ obligatoire";
        stackNom.Children.Add(erreurNom);
        grilleNom.Children.Add(stackNom);

        var champPrenom = new CustomEntryField();
        champPrenom.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        champPrenom.SetValue(CustomEntryField.TextProperty, "Prénom");
        champPrenom.SetBinding(CustomEntryField.EntryTextProperty, new Binding("Prenom"));
        Grid.SetColumn(champPrenom, 1);
        grilleNom.Children.Add(champPrenom);
        champs.Children.Add(grilleNom);

        // Raison sociale
        var grilleRaisonSociale = new CustomGrid5Columns();
        var stackRaisonSociale = new StackLayout();
        stackRaisonSociale.Children.Add(new CustomLabelEntry { Text = "Raison sociale" });

        var bordureRaisonSociale = new CustomBorderWrappingEntry();
        bordureRaisonSociale.SetBinding(CustomBorderWrappingEntry.HasErrorProperty, new Binding("IsRequiredRaisonSocialeSet", converter: boolInverterConverter));
        bordureRaisonSociale.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));

        var saisieRaisonSociale = new Entry();
        saisieRaisonSociale.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        saisieRaisonSociale.SetBinding(Entry.TextProperty, new Binding("RaisonSociale"));

        bordureRaisonSociale.Content = saisieRaisonSociale;
        stackRaisonSociale.Children.Add(bordureRaisonSociale);

        var erreurRaisonSociale = new CustomLabelErreurChampFormulaire();
        erreurRaisonSociale.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequiredRaisonSocialeSet", converter: boolInverterConverter));
        erreurRaisonSociale.Text = "Champ obligatoire";
        stackRaisonSociale.Children.Add(erreurRaisonSociale);
        grilleRaisonSociale.Children.Add(stackRaisonSociale);
        champs.Children.Add(grilleRaisonSociale);

        // Dénomination commerciale
        var grilleDenomination = new CustomGrid5Columns();
        var champDenomination = new CustomEntryField();
        champDenomination.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        Grid.SetColumnSpan(champDenomination, 2);
        champDenomination.SetValue(CustomEntryField.TextProperty, "Dénomination Commerciale");
        champDenomination.SetBinding(CustomEntryField.EntryTextProperty, new Binding("NomEtablissement"));
        grilleDenomination.Children.Add(champDenomination);
        champs.Children.Add(grilleDenomination);

        // Téléphones
        var grilleTelephones = new CustomGrid5Columns();
        var champPortable = new CustomEntryFieldPhone();
        champPortable.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        champPortable.SetValue(CustomEntryFieldPhone.TextProperty, "Téléphone mobile");
        champPortable.SetBinding(CustomEntryFieldPhone.EntryTextProperty, new Binding("Portable"));
        grilleTelephones.Children.Add(champPortable);

        var champTelephone = new CustomEntryFieldPhone();
        champTelephone.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        champTelephone.SetValue(CustomEntryFieldPhone.TextProperty, "Téléphone fixe");
        champTelephone.SetBinding(CustomEntryFieldPhone.EntryTextProperty, new Binding("Telephone"));
        Grid.SetColumn(champTelephone, 1);
        grilleTelephones.Children.Add(champTelephone);
        champs.Children.Add(grilleTelephones);

        // Email
        var grilleEmail = new CustomGrid5Columns();
        var champEmail = new CustomEntryField();
        champEmail.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        Grid.SetColumnSpan(champEmail, 2);
        champEmail.SetValue(CustomEntryField.TextProperty, "Email");
        champEmail.SetBinding(CustomEntryField.EntryTextProperty, new Binding("Email"));
        grilleEmail.Children.Add(champEmail);
        champs.Children.Add(grilleEmail);

        // Adresse
        var titreAdresse = new CustomViewTitreSectionFormulaire();
        titreAdresse.SetValue(CustomViewTitreSectionFormulaire.TextProperty, "Adresse");
        champs.Children.Add(titreAdresse);

        var grilleRue = new CustomGrid5Columns();
        var champRue = new CustomEntryField();
        champRue.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        Grid.SetColumnSpan(champRue, 3);
        champRue.SetValue(CustomEntryField.TextProperty, "Numéro et voie");
        champRue.SetBinding(CustomEntryField.EntryTextProperty, new Binding("Rue"));
        grilleRue.Children.Add(champRue);
        champs.Children.Add(grilleRue);

        var grilleComplement = new CustomGrid5Columns();
        var champComplement = new CustomEntryField();
        champComplement.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        Grid.SetColumnSpan(champComplement, 3);
        champComplement.SetValue(CustomEntryField.TextProperty, "Compléments d'adresse");
        champComplement.SetBinding(CustomEntryField.EntryTextProperty, new Binding("Complement"));
        grilleComplement.Children.Add(champComplement);
        champs.Children.Add(grilleComplement);

        var grilleLocalite = new CustomGrid5Columns();

        var stackPays = new StackLayout();
        stackPays.Children.Add(new CustomLabelEntry { Text = "Pays" });
        var bordurePays = new CustomBorderWrappingEntry();
        bordurePays.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        var comboPays = new SfComboBox();
        comboPays.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding("ListePays"));
        comboPays.DisplayMemberPath = "Libelle";
        comboPays.SetBinding(DropDownListBase.SelectedItemProperty, new Binding("PaysSelectionne"));
        comboPays.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        comboPays.BackgroundColor = Colors.Transparent;
        bordurePays.Content = comboPays;
        stackPays.Children.Add(bordurePays);
        grilleLocalite.Children.Add(stackPays);

        var stackCommuneFrance = new StackLayout();
        stackCommuneFrance.SetBinding(VisualElement.IsVisibleProperty, new Binding("CommuneFranceVisible"));
        Grid.SetColumn(stackCommuneFrance, 1);
        stackCommuneFrance.Children.Add(new CustomLabelEntry { Text = "Commune" });
        var bordureCommuneFrance = new CustomBorderWrappingEntry();
        bordureCommuneFrance.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        var comboCommune = new SfComboBox();
        comboCommune.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding("ListeCommuneFiltrees"));
        comboCommune.SetBinding(DropDownListBase.TextProperty, new Binding("StringRechercheCommune", BindingMode.TwoWay));
        comboCommune.SetBinding(DropDownListBase.SelectedItemProperty, new Binding("CommuneSelectionnee"));
        comboCommune.Placeholder = "Entrez au moins 4 caractères";
        comboCommune.DisplayMemberPath = "Libelle";
        comboCommune.IsFilteringEnabled = true;
        comboCommune.TextSearchMode = ComboBoxTextSearchMode.Contains;
        comboCommune.SelectedValuePath = "Cle";
        comboCommune.IsEditable = true;
        comboCommune.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        bordureCommuneFrance.Content = comboCommune;
        stackCommuneFrance.Children.Add(bordureCommuneFrance);
        var libelleCodeInsee = new CustomLabelEntry();
        libelleCodeInsee.SetBinding(Label.TextProperty, new Binding("CodeInsee"));
        stackCommuneFrance.Children.Add(libelleCodeInsee);
        grilleLocalite.Children.Add(stackCommuneFrance);

        var stackCommuneEtranger = new StackLayout();
        stackCommuneEtranger.SetBinding(VisualElement.IsVisibleProperty, new Binding("CommuneEtrangerVisible"));
        Grid.SetColumn(stackCommuneEtranger, 1);
        stackCommuneEtranger.Children.Add(new CustomLabelEntry { Text = "Commune" });
        var bordureCommuneEtranger = new CustomBorderWrappingEntry();
        bordureCommuneEtranger.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        var saisieCommuneEtranger = new Entry();
        saisieCommuneEtranger.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        saisieCommuneEtranger.SetBinding(Entry.TextProperty, new Binding("CommNom"));
        bordureCommuneEtranger.Content = saisieCommuneEtranger;
        stackCommuneEtranger.Children.Add(bordureCommuneEtranger);
        grilleLocalite.Children.Add(stackCommuneEtranger);

        var champCedex = new CustomEntryField();
        champCedex.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        Grid.SetColumn(champCedex, 2);
        champCedex.SetValue(CustomEntryField.TextProperty, "Cedex");
        champCedex.SetBinding(CustomEntryField.EntryTextProperty, new Binding("Cedex"));
        grilleLocalite.Children.Add(champCedex);
        champs.Children.Add(grilleLocalite);

        // Compléments
        var titreComplements = new CustomViewTitreSectionFormulaire();
        titreComplements.SetValue(CustomViewTitreSectionFormulaire.TextProperty, "Compléments");
        champs.Children.Add(titreComplements);

        var grilleSiteWeb = new CustomGrid5Columns();
        var champSiteWeb = new CustomEntryField();
        champSiteWeb.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        Grid.SetColumnSpan(champSiteWeb, 2);
        champSiteWeb.SetValue(CustomEntryField.TextProperty, "Site Web");
        champSiteWeb.SetBinding(CustomEntryField.EntryTextProperty, new Binding("SiteWeb"));
        grilleSiteWeb.Children.Add(champSiteWeb);
        champs.Children.Add(grilleSiteWeb);

        var grilleTechnicien = new CustomGrid5Columns();
        var stackTechnicien = new StackLayout();
        Grid.SetColumnSpan(stackTechnicien, 2);
        stackTechnicien.Children.Add(new CustomLabelEntry { Text = "Technicien" });
        var bordureTechnicien = new CustomBorderWrappingEntry();
        bordureTechnicien.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        var comboTechnicien = new SfComboBox();
        comboTechnicien.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding("ListeTechniciens"));
        comboTechnicien.DisplayMemberPath = "Libelle";
        comboTechnicien.SetBinding(DropDownListBase.SelectedItemProperty, new Binding("TechnicienSelectionne"));
        comboTechnicien.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        bordureTechnicien.Content = comboTechnicien;
        stackTechnicien.Children.Add(bordureTechnicien);
        grilleTechnicien.Children.Add(stackTechnicien);
        champs.Children.Add(grilleTechnicien);

        var grilleCompta = new CustomGrid5Columns();
        var champCompta = new CustomEntryField();
        champCompta.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        Grid.SetColumnSpan(champCompta, 2);
        champCompta.SetValue(CustomEntryField.TextProperty, "Identifiant Compta");
        champCompta.SetBinding(CustomEntryField.EntryTextProperty, new Binding("IdentifiantCompta"));
        grilleCompta.Children.Add(champCompta);
        champs.Children.Add(grilleCompta);

        var grilleTarifaire = new CustomGrid5Columns();
        grilleTarifaire.SetBinding(VisualElement.IsVisibleProperty, new Binding("AccesFacturation"));
        var stackTarifaire = new StackLayout();
        Grid.SetColumnSpan(stackTarifaire, 2);
        stackTarifaire.Children.Add(new CustomLabelEntry { Text = "Grille Tarifaire" });
        var bordureTarifaire = new CustomBorderWrappingEntry();
        bordureTarifaire.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        var comboTarifaire = new SfComboBox();
        comboTarifaire.SetBinding(DropDownListBase.ItemsSourceProperty, new Binding("ListeGrilleTarifaires"));
        comboTarifaire.DisplayMemberPath = "Libelle";
        comboTarifaire.SetBinding(DropDownListBase.SelectedItemProperty, new Binding("GrilleTarifairesSelectionne"));
        comboTarifaire.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        bordureTarifaire.Content = comboTarifaire;
        stackTarifaire.Children.Add(bordureTarifaire);
        grilleTarifaire.Children.Add(stackTarifaire);
        champs.Children.Add(grilleTarifaire);

        // Compte internet
        var stackCompteInternet = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 16d,
            IsVisible = false
        };
        stackCompteInternet.Children.Add(new CustomLabelEntry
        {
            Text = "Dispose d'un compte internet",
            VerticalOptions = LayoutOptions.Center
        });
        var caseInscrit = new CheckBox();
        caseInscrit.SetBinding(VisualElement.IsEnabledProperty, new Binding("EstModifiable"));
        caseInscrit.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsInscritChecked"));
        caseInscrit.VerticalOptions = LayoutOptions.Center;
        stackCompteInternet.Children.Add(caseInscrit);
        champs.Children.Add(stackCompteInternet);

        // Extraction
        var stackExtraction = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 16d
        };

        var libelleInfosExtraction = new CustomLabelEntry();
        libelleInfosExtraction.SetBinding(Label.TextProperty, new Binding("InfosExtraction"));
        libelleInfosExtraction.VerticalOptions = LayoutOptions.Center;
        libelleInfosExtraction.IsVisible = true;
        stackExtraction.Children.Add(libelleInfosExtraction);

        var boutonAnnulerSeule = new SfButton();
        boutonAnnulerSeule.Style = TrouverStyle("SfBoutonSecondaireStyle");
        boutonAnnulerSeule.CommandParameter = "true";
        boutonAnnulerSeule.Text = "Annuler l'extraction de la donnée seule";
        boutonAnnulerSeule.SetBinding(VisualElement.IsVisibleProperty, new Binding("AnnulerExtractionActif"));
        boutonAnnulerSeule.SetBinding(SfButton.CommandProperty, new Binding("AnnulerExtraction"));
        boutonAnnulerSeule.VerticalOptions = LayoutOptions.End;
        boutonAnnulerSeule.Padding = new Thickness(0d);
        boutonAnnulerSeule.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
        stackExtraction.Children.Add(boutonAnnulerSeule);

        var boutonAnnulerTout = new SfButton();
        boutonAnnulerTout.Style = TrouverStyle("SfBoutonSecondaireStyle");
        boutonAnnulerTout.Text = "Annuler l'extraction de la donnée avec ses établissements et ses visites également extraits";
        boutonAnnulerTout.SetBinding(VisualElement.IsVisibleProperty, new Binding("AnnulerExtractionActif"));
        boutonAnnulerTout.SetBinding(SfButton.CommandProperty, new Binding("AnnulerExtraction"));
        boutonAnnulerTout.VerticalOptions = LayoutOptions.End;
        boutonAnnulerTout.Padding = new Thickness(0d);
        boutonAnnulerTout.SetValue(CursorBehavior.CursorProperty, CursorIcon.Hand);
        stackExtraction.Children.Add(boutonAnnulerTout);

        var libelleDerniereMaj = new CustomLabelEntry();
        libelleDerniereMaj.SetBinding(Label.TextProperty, new Binding("DerniereMaj"));
        libelleDerniereMaj.HorizontalOptions = LayoutOptions.EndAndExpand;
        stackExtraction.Children.Add(libelleDerniereMaj);

        champs.Children.Add(stackExtraction);

        var bloc = new CustomFrameBlocFormulaire();
        bloc.Content = champs;
        Content = bloc;
    }

    private static Style TrouverStyle(string cle)
    {
        // Yields null when there is no application, the key is absent, or the resource is not a
        // Style.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(cle, out var valeur))
            return valeur as Style;
        return null;
    }
}
