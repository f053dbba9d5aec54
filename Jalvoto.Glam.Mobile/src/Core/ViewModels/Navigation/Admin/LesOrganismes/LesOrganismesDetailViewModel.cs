/*
 * Edit screen for one Organisme held in BaseViewModel's Business object. Almost every property
 * reads and writes a Business field directly, with nothing sent to the server until OnEnregistrer.
 * Initialize builds the tabs (the configuration tab only for a supervisor), wires tab selection to
 * the EstSelectionne flags, restores the chosen commune, and loads payment methods and payment
 * terms from the API. Added or edited payment lines are flagged HasBeenModified and are sent only
 * after the organisme itself is created or updated, since a new organisme gets its id from the
 * server. Each template upload panel's callback marks the template on Business and saves the whole
 * organisme.
 */
using System.Collections.ObjectModel;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
    /// <summary>
    /// Fiche d'un organisme : informations, accréditation et compteurs des meublés, facturation,
    /// conditions de facturation (modes de paiement, règlements), modèles de documents et accès.
    /// </summary>
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.LesOrganismesDetailView")]
    public class LesOrganismesDetailViewModel : BaseViewModel<Organisme>
    {
        #region Initialisation

        /// <summary>
        /// EstSelectionne finds a tab by comparing its Libelle with these same strings, so a tab
        /// whose label differs is never reported as selected.
        /// </summary>
        private const string ONGLET_INFORMATIONS = "Informations";
        private const string ONGLET_MEUBLES = "Meublés";
        private const string ONGLET_FACTURATION = "Facturation";
        private const string ONGLET_CONDITIONS_FACTURATION = "Conditions de facturation";
        private const string ONGLET_CHR = "CHR";
        private const string ONGLET_VELOS = "Vélos";
        private const string ONGLET_CONFIGURATION = "Configuration";

        public override async Task Initialize()
        {
            // The base initialization runs first; the steps below read Business and ListeOnglets.
            await base.Initialize();

            // The configuration tab (accesses, starter mode) is for the supervisor only.
            InitOnglets(new List<string> { ONGLET_INFORMATIONS, ONGLET_MEUBLES, ONGLET_FACTURATION, ONGLET_CONDITIONS_FACTURATION, ONGLET_CHR, ONGLET_VELOS }
                .Concat(isSuperviseur ? new[] { ONGLET_CONFIGURATION } : Array.Empty<string>()).ToList());
            // Any property change on any tab, not only a change of selection, re-raises all seven
            // selection flags.
            foreach (var onglet in ListeOnglets)
                onglet.PropertyChanged += (s, e) => RaiseOnglets();
            // Raised once here so the flags reflect the initial selection before the user touches
            // any tab.
            RaiseOnglets();

            InitCommune();
            // Awaited so that both lists exist before IsMajEnCours is cleared. The add commands
            // call Add on these lists.
            await LoadConditionsFacturation();
            IsMajEnCours = false;
        }

        /// <summary>
        /// Raises all seven flags every time, because selecting one tab also deselects another.
        /// </summary>
        private void RaiseOnglets()
        {
            RaisePropertyChanged(() => EstSelectionneInformations);
            RaisePropertyChanged(() => EstSelectionneMeubles);
            RaisePropertyChanged(() => EstSelectionneFacturation);
            RaisePropertyChanged(() => EstSelectionneConditionFacturation);
            RaisePropertyChanged(() => EstSelectionneCHR);
            RaisePropertyChanged(() => EstSelectionneVelos);
            RaisePropertyChanged(() => EstSelectionneConfig);
        }

        /// <summary>
        /// True only when a tab with this label exists and is selected. A null tab list, or an
        /// absent tab such as Configuration for a non-supervisor, gives false.
        /// </summary>
        private bool EstSelectionne(string onglet) => ListeOnglets?.FirstOrDefault(x => x.Libelle == onglet)?.EstSelectionne == true;

        /// <summary>
        /// Modes de paiement et règlements de l'organisme ; un organisme pas encore enregistré n'en a aucun.
        /// </summary>
        private async Task LoadConditionsFacturation()
        {
            var modes = new List<ModePaiement>();
            var reglements = new List<Reglement>();
            // An unsaved organisme has an empty id and nothing to filter on, so both lists start
            // empty and the API is not called.
            if (Business.OrganismeID != Guid.Empty)
            {
                // Sends a $filter query on OrganismeID with the Guid inserted in its default
                // hyphenated text form, unquoted.
                modes = await new ApiServiceImpl<ModePaiement>().ApiGetList(ExtensionGlam.UriCombine("/api/ModePaiement", "?$filter=OrganismeID eq " + Business.OrganismeID));
                reglements = await new ApiServiceImpl<Reglement>().ApiGetList(ExtensionGlam.UriCombine("/api/Reglement", "?$filter=OrganismeID eq " + Business.OrganismeID));
            }
            // Each row wraps one loaded item and receives this view model as its owner.
            ListeModePaiements = new ObservableCollection<ElementListeModePaiementViewModel>(modes.Select(x => new ElementListeModePaiementViewModel(this, x)));
            ListeReglements = new ObservableCollection<ElementListeReglementViewModel>(reglements.Select(x => new ElementListeReglementViewModel(this, x)));
        }
        #endregion

        #region Onglets
        public bool EstSelectionneInformations => EstSelectionne(ONGLET_INFORMATIONS);
        public bool EstSelectionneMeubles => EstSelectionne(ONGLET_MEUBLES);
        public bool EstSelectionneFacturation => EstSelectionne(ONGLET_FACTURATION);
        public bool EstSelectionneConditionFacturation => EstSelectionne(ONGLET_CONDITIONS_FACTURATION);
        public bool EstSelectionneCHR => EstSelectionne(ONGLET_CHR);
        public bool EstSelectionneVelos => EstSelectionne(ONGLET_VELOS);
        public bool EstSelectionneConfig => EstSelectionne(ONGLET_CONFIGURATION);
        #endregion

        #region Informations
        /// <summary>
        /// Setters write straight into Business and raise a traced notification; nothing is saved
        /// until OnEnregistrer runs.
        /// </summary>
        public string Nom { get => Business.OrgaNom; set { Business.OrgaNom = value; RaisePropertyChangedWithTrace(() => Nom); } }
        public string OrgaNomRepresentant { get => Business.OrgaNomRepresentant; set { Business.OrgaNomRepresentant = value; RaisePropertyChangedWithTrace(() => OrgaNomRepresentant); } }
        public string Adresse1 { get => Business.OrgaAdresse1; set { Business.OrgaAdresse1 = value; RaisePropertyChangedWithTrace(() => Adresse1); } }
        public string Adresse2 { get => Business.OrgaAdresse2; set { Business.OrgaAdresse2 = value; RaisePropertyChangedWithTrace(() => Adresse2); } }
        public string Adresse3 { get => Business.OrgaAdresse3; set { Business.OrgaAdresse3 = value; RaisePropertyChangedWithTrace(() => Adresse3); } }
        public string Cedex { get => Business.OrgaCedex; set { Business.OrgaCedex = value; RaisePropertyChangedWithTrace(() => Cedex); } }
        public string Telephone { get => Business.OrgaTel; set { Business.OrgaTel = value; RaisePropertyChangedWithTrace(() => Telephone); } }
        public string Fax { get => Business.OrgaFax; set { Business.OrgaFax = value; RaisePropertyChangedWithTrace(() => Fax); } }
        public string Email { get => Business.OrgaEmail; set { Business.OrgaEmail = value; RaisePropertyChangedWithTrace(() => Email); } }
        public string SiteWeb { get => Business.OrgaSiteInternet; set { Business.OrgaSiteInternet = value; RaisePropertyChangedWithTrace(() => SiteWeb); } }
        public string Memo { get => Business.OrgaMemo; set { Business.OrgaMemo = value; RaisePropertyChangedWithTrace(() => Memo); } }
        /// <summary>
        /// Read-only; re-raised after a save, once Business has been replaced by the organisme the
        /// API returned.
        /// </summary>
        public DateTime? OrgaDateMAJ => Business.OrgaDateMAJ;
        public string OrgaMAJUtilisateur => Business.OrgaMAJUtilisateur;

        /// <summary>
        /// Read-only view of Business.CommuneID, re-raised each time the commune selection changes.
        /// </summary>
        public string CodeInsee => Business.CommuneID;

        private List<ComboBoxHelper.ElementListeCommune> _ListeCommuneFiltrees;
        /// <summary>
        /// Holds the results of the last 4-character search, or the restored commune after
        /// InitCommune.
        /// </summary>
        public List<ComboBoxHelper.ElementListeCommune> ListeCommuneFiltrees { get => _ListeCommuneFiltrees; set => SetProperty(ref _ListeCommuneFiltrees, value); }

        private ComboBoxHelper.ElementListeCommune _CommuneSelectionnee;
        /// <summary>
        /// A null selection leaves the organisme's commune and postal code unchanged.
        /// </summary>
        public ComboBoxHelper.ElementListeCommune CommuneSelectionnee
        {
            get => _CommuneSelectionnee;
            set
            {
                // Uses reference comparison. Since GetCommunes builds new objects on every call,
                // picking an equal-looking item from a new search still counts as a change.
                if (_CommuneSelectionnee != value)
                {
                    _CommuneSelectionnee = value;
                    // Clearing the selection keeps the previous CommuneID and OrgaCodePostal. Both
                    // are set together from one list item, so they always form a matching pair.
                    if (value != null)
                    {
                        Business.CommuneID = value.CommuneID;
                        Business.OrgaCodePostal = value.CodePostalID;
                    }
                    RaisePropertyChangedWithTrace(() => CommuneSelectionnee);
                    RaisePropertyChanged(() => CodeInsee);
                }
            }
        }

        private string _StringRechercheCommune;
        /// <summary>
        /// Filters at 4 characters, as a case-insensitive substring of the "postal code + name" label.
        /// </summary>
        public string StringRechercheCommune
        {
            get => _StringRechercheCommune;
            set
            {
                if (_StringRechercheCommune != value)
                {
                    SetProperty(ref _StringRechercheCommune, value);
                    // Only a length of exactly 4 runs a search; for example, "7500" matches "75001
                    // Paris". Typing a fifth character, or clearing the text, leaves the previous
                    // results in place.
                    if (value?.Length == 4)
                        ListeCommuneFiltrees = ComboBoxHelper.GetCommunes().Where(x => x.Libelle.ToLower().Contains(value.ToLower())).ToList();
                }
            }
        }

        void InitCommune()
        {
            // Starts empty. When the organisme already has a commune, the entry with the same
            // commune and postal code becomes the only choice shown.
            ListeCommuneFiltrees = new List<ComboBoxHelper.ElementListeCommune>();
            if (!string.IsNullOrEmpty(Business.CommuneID))
            {
                // Writes the backing field rather than the property, so restoring the selection
                // neither writes back to Business nor raises the traced change.
                _CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == Business.CommuneID && x.CodePostalID == Business.OrgaCodePostal);
                if (_CommuneSelectionnee != null)
                    ListeCommuneFiltrees.Add(_CommuneSelectionnee);
            }
        }
        #endregion

        #region Meublés
        public DateTime? DateAccreditation { get => Business.OrgaDateAccreditation; set { Business.OrgaDateAccreditation = value; RaisePropertyChangedWithTrace(() => DateAccreditation); } }
        public int? DelaiPlanificationVisite { get => Business.OrgaDelaiVisite; set { Business.OrgaDelaiVisite = value; RaisePropertyChangedWithTrace(() => DelaiPlanificationVisite); } }
        public int? DelaiEnvoiRapport { get => Business.OrgaDelaiEnvoiRapport; set { Business.OrgaDelaiEnvoiRapport = value; RaisePropertyChangedWithTrace(() => DelaiEnvoiRapport); } }
        public int DelaiValidationProprietaire { get => Business.OrgaDelaiValidation; set { Business.OrgaDelaiValidation = value; RaisePropertyChangedWithTrace(() => DelaiValidationProprietaire); } }
        public string OrgaDossierPrefixe { get => Business.OrgaDossierPrefixe; set { Business.OrgaDossierPrefixe = value; RaisePropertyChangedWithTrace(() => OrgaDossierPrefixe); } }

        /// <summary>
        /// Dossier counters of the current and previous years (OrgaCompteurDossier{année}).
        /// </summary>
        private static int AnneeN => DateTime.Today.Year;
        /// <summary>
        /// The labels are the years themselves, taken from today's date each time they are read.
        /// </summary>
        public string LibelleCompteurN => $"{AnneeN}";
        public string LibelleCompteurNM1 => $"{AnneeN - 1}";
        public int ValeurCompteurN { get => GetCompteur(AnneeN); set { SetCompteur(AnneeN, value); RaisePropertyChangedWithTrace(() => ValeurCompteurN); } }
        public int ValeurCompteurNM1 { get => GetCompteur(AnneeN - 1); set { SetCompteur(AnneeN - 1, value); RaisePropertyChangedWithTrace(() => ValeurCompteurNM1); } }

        /// <summary>
        /// Reads, by reflection, the property named after the year, so for year Y it accesses
        /// OrgaCompteurDossierY. A year with no such property, or a null value, reads as 0, and
        /// SetCompteur then does nothing.
        /// </summary>
        private int GetCompteur(int annee) => (int?)typeof(Organisme).GetProperty($"OrgaCompteurDossier{annee}")?.GetValue(Business) ?? 0;
        private void SetCompteur(int annee, int valeur) => typeof(Organisme).GetProperty($"OrgaCompteurDossier{annee}")?.SetValue(Business, valeur);
        #endregion

        #region Facturation
        public string Siret { get => Business.OrgaSiret; set { Business.OrgaSiret = value; RaisePropertyChangedWithTrace(() => Siret); } }
        public string FacturePrefix { get => Business.OrgaFacturePrefixe; set { Business.OrgaFacturePrefixe = value; RaisePropertyChangedWithTrace(() => FacturePrefix); } }
        public int? FactureNumero { get => Business.OrgaFactureNumero; set { Business.OrgaFactureNumero = value; RaisePropertyChangedWithTrace(() => FactureNumero); } }
        public string AvoirPrefix { get => Business.OrgaAvoirPrefixe; set { Business.OrgaAvoirPrefixe = value; RaisePropertyChangedWithTrace(() => AvoirPrefix); } }
        public int? AvoirNumero { get => Business.OrgaAvoirNumero; set { Business.OrgaAvoirNumero = value; RaisePropertyChangedWithTrace(() => AvoirNumero); } }
        /// <summary>
        /// Example of the date part of a prefix ([MM][AAAA]) for today.
        /// </summary>
        public string Jour => DateTime.Today.ToString("MMyyyy");

        /// <summary>
        /// Three radio-style flags over one OrgaTypeNumerotation value. Setting a flag to true
        /// switches the type; setting one to false is ignored, since choosing another flag already
        /// clears it.
        /// </summary>
        public bool IsManuel { get => Business.OrgaTypeNumerotation == (int)eTypeNumerotation.Manuel; set { if (value) SetTypeNumerotation(eTypeNumerotation.Manuel); } }
        public bool IsIncremental { get => Business.OrgaTypeNumerotation == (int)eTypeNumerotation.Incremental; set { if (value) SetTypeNumerotation(eTypeNumerotation.Incremental); } }
        public bool IsIncrementalParClient { get => Business.OrgaTypeNumerotation == (int)eTypeNumerotation.ParClient; set { if (value) SetTypeNumerotation(eTypeNumerotation.ParClient); } }

        /// <summary>
        /// Raises all three flags because choosing one type changes the other two; only the first
        /// notification is traced.
        /// </summary>
        private void SetTypeNumerotation(eTypeNumerotation type)
        {
            Business.OrgaTypeNumerotation = (int)type;
            RaisePropertyChangedWithTrace(() => IsManuel);
            RaisePropertyChanged(() => IsIncremental);
            RaisePropertyChanged(() => IsIncrementalParClient);
        }

        /// <summary>
        /// A null Business value reads as false; the setter always stores true or false.
        /// </summary>
        public bool IsCompteUniquePourTousLesClients { get => Business.OrgaCompteClientUnique == true; set { Business.OrgaCompteClientUnique = value; RaisePropertyChangedWithTrace(() => IsCompteUniquePourTousLesClients); } }
        public string OrgaCompteClient { get => Business.OrgaCompteClient; set { Business.OrgaCompteClient = value; RaisePropertyChangedWithTrace(() => OrgaCompteClient); } }
        public string OrgaCompteClientPrefixe { get => Business.OrgaCompteClientPrefixe; set { Business.OrgaCompteClientPrefixe = value; RaisePropertyChangedWithTrace(() => OrgaCompteClientPrefixe); } }
        public int? OrgaCompteClientNumeroValue { get => Business.OrgaCompteClientNumero; set { Business.OrgaCompteClientNumero = value; RaisePropertyChangedWithTrace(() => OrgaCompteClientNumeroValue); } }
        public string OrgaCompteBanque { get => Business.OrgaCompteBanque; set { Business.OrgaCompteBanque = value; RaisePropertyChangedWithTrace(() => OrgaCompteBanque); } }
        public string OrgaCompteTVA { get => Business.OrgaCompteTVA; set { Business.OrgaCompteTVA = value; RaisePropertyChangedWithTrace(() => OrgaCompteTVA); } }
        public string OrgaJournalVente { get => Business.OrgaJournalVente; set { Business.OrgaJournalVente = value; RaisePropertyChangedWithTrace(() => OrgaJournalVente); } }
        public string OrgaJournalBanque { get => Business.OrgaJournalBanque; set { Business.OrgaJournalBanque = value; RaisePropertyChangedWithTrace(() => OrgaJournalBanque); } }
        public string OrgaDossierComptable { get => Business.OrgaDossierComptable; set { Business.OrgaDossierComptable = value; RaisePropertyChangedWithTrace(() => OrgaDossierComptable); } }
        public bool OrgaTVA { get => Business.OrgaTVA == true; set { Business.OrgaTVA = value; RaisePropertyChangedWithTrace(() => OrgaTVA); } }
        #endregion

        #region Conditions de facturation
        /// <summary>
        /// Payment methods and terms below are separate API resources, saved line by line after the
        /// organisme.
        /// </summary>
        public double TauxNormalTva { get => Business.OrgaTauxNormalTVA; set { Business.OrgaTauxNormalTVA = value; RaisePropertyChangedWithTrace(() => TauxNormalTva); } }

        private ObservableCollection<ElementListeModePaiementViewModel> _ListeModePaiements;
        public ObservableCollection<ElementListeModePaiementViewModel> ListeModePaiements { get => _ListeModePaiements; set => SetProperty(ref _ListeModePaiements, value); }

        private ObservableCollection<ElementListeReglementViewModel> _ListeReglements;
        public ObservableCollection<ElementListeReglementViewModel> ListeReglements { get => _ListeReglements; set => SetProperty(ref _ListeReglements, value); }

        /// <summary>
        /// A new command object is built each time the property is read. The new line is flagged so
        /// OnEnregistrer creates it; its OrganismeID is empty for an unsaved organisme and is
        /// reassigned on save.
        /// </summary>
        public IMvxCommand AjouterModePaiementCommand => new MvxCommand(() =>
            ListeModePaiements.Add(new ElementListeModePaiementViewModel(this, new ModePaiement { OrganismeID = Business.OrganismeID }) { HasBeenModified = true }));

        /// <summary>
        /// Same behaviour as AjouterModePaiementCommand, applied to payment terms.
        /// </summary>
        public IMvxCommand AjouterReglementCommand => new MvxCommand(() =>
            ListeReglements.Add(new ElementListeReglementViewModel(this, new Reglement { OrganismeID = Business.OrganismeID }) { HasBeenModified = true }));

        /// <summary>
        /// A line already saved is deleted on the server after confirmation; a new one is only taken out of the list.
        /// </summary>
        public async void SupprimerModePaiement(ElementListeModePaiementViewModel ligne) => await SafeExecuteAsync(async () =>
        {
            // Declining the confirmation leaves both the server and the list unchanged.
            if (!await UserDialogsExtensions.ConfirmAsync("Êtes-vous sûr de vouloir supprimer ce mode de paiement ?"))
                return;
            // Only lines the server already knows (those with a non-empty id) are deleted through
            // the API. If that call throws, Remove is not reached and the row stays in the list.
            if (ligne.ModePaiement.ModePaiementID != Guid.Empty)
                await new ApiServiceImpl<ModePaiement>().ApiDelete(ligne.ModePaiement.ModePaiementID.ToString());
            ListeModePaiements.Remove(ligne);
        }, nameof(SupprimerModePaiement));

        /// <summary>
        /// Same flow as SupprimerModePaiement, applied to payment terms.
        /// </summary>
        public async void SupprimerReglement(ElementListeReglementViewModel ligne) => await SafeExecuteAsync(async () =>
        {
            if (!await UserDialogsExtensions.ConfirmAsync("Êtes-vous sûr de vouloir supprimer ce règlement ?"))
                return;
            if (ligne.Reglement.ReglementID != Guid.Empty)
                await new ApiServiceImpl<Reglement>().ApiDelete(ligne.Reglement.ReglementID.ToString());
            ListeReglements.Remove(ligne);
        }, nameof(SupprimerReglement));
        #endregion

        #region Configuration
        /// <summary>
        /// Read from the current session on every access; Initialize also uses it to decide whether
        /// the configuration tab exists.
        /// </summary>
        public bool isSuperviseur => ApplicationViewModel.Instance.Session.IsSuperviseur;
        public bool ModeStarter { get => Business.ModeStarter; set { Business.ModeStarter = value; RaisePropertyChangedWithTrace(() => ModeStarter); } }
        public bool AccesFacturation { get => Business.AccesFacturation; set { Business.AccesFacturation = value; RaisePropertyChangedWithTrace(() => AccesFacturation); } }
        public bool AccesGrilleMeuble { get => Business.AccesGrilleMeuble; set { Business.AccesGrilleMeuble = value; RaisePropertyChangedWithTrace(() => AccesGrilleMeuble); } }
        public bool AccesGrilleCHR { get => Business.AccesGrilleCHR; set { Business.AccesGrilleCHR = value; RaisePropertyChangedWithTrace(() => AccesGrilleCHR); } }
        public bool AccesGrilleVelo { get => Business.AccesGrilleVelo; set { Business.AccesGrilleVelo = value; RaisePropertyChangedWithTrace(() => AccesGrilleVelo); } }
        #endregion

        #region Modèles de documents
        /// <summary>
        /// One upload panel per document type, created on first access and reused on later reads of
        /// the same property.
        /// </summary>
        private readonly Dictionary<eTypeDocument, ElementUploadFileViewModel> _Modeles = new();

        /// <summary>
        /// Upload panel of one template of the organisme; once a file is sent, the organisme records
        /// that it has this template (and its extension) and is saved.
        /// </summary>
        private ElementUploadFileViewModel Modele(eTypeDocument type, bool existe, string nomFichier, Action<string> marquer)
        {
            // Later reads return the cached panel, so the existe and nomFichier values passed on
            // those reads have no effect. Business.OrganismeID is captured once, when the panel is
            // created.
            if (!_Modeles.TryGetValue(type, out var modele))
            {
                modele = new ElementUploadFileViewModel(type, Business.OrganismeID, existe, nomFichier, async fichier =>
                {
                    // Business is marked before saving so the saved organisme records the new
                    // template. OnEnregistrer also saves any flagged payment lines, and returns
                    // without saving when the name is empty.
                    marquer(fichier);
                    await OnEnregistrer();
                });
                _Modeles[type] = modele;
            }
            return modele;
        }

        /// <summary>
        /// For example, "logo.png" gives "png", while a name with no extension gives an empty
        /// string.
        /// </summary>
        private static string Extension(string fichier) => Path.GetExtension(fichier)?.TrimStart('.');

        /// <summary>
        /// Each property passes the current flags, which matter only on first access. The lambda is
        /// what records the template and its file name and extension on Business.
        /// </summary>
        public ElementUploadFileViewModel ModeleLogoFileUpload => Modele(eTypeDocument.Logo, Business.OrgaLogoUp, Business.OrgaFileNameLogo, f => { Business.OrgaLogoUp = true; Business.OrgaFileNameLogo = f; Business.OrgaExtensionLogo = Extension(f); });
        public ElementUploadFileViewModel ModeleTimbreFileUpload => Modele(eTypeDocument.Timbre, Business.OrgaTimbreUp, Business.OrgaFileNameTimbre, f => { Business.OrgaTimbreUp = true; Business.OrgaFileNameTimbre = f; Business.OrgaExtensionTimbre = Extension(f); });
        public ElementUploadFileViewModel ModeleSignatureFileUpload => Modele(eTypeDocument.SignatureOrga, Business.OrgaSignatureUp, Business.OrgaFileNameSignatureOrga, f => { Business.OrgaSignatureUp = true; Business.OrgaFileNameSignatureOrga = f; Business.OrgaExtensionSignature = Extension(f); });
        /// <summary>
        /// Templates with no stored file name pass null as nomFichier.
        /// </summary>
        public ElementUploadFileViewModel ModeleFactureFileUpload => Modele(eTypeDocument.Modele_de_facture, Business.OrgaFacture, null, f => { Business.OrgaFacture = true; Business.OrgaExtensionFacture = Extension(f); });
        /// <summary>
        /// OrgaAnnexe3 is nullable, so a null value counts as no template.
        /// </summary>
        public ElementUploadFileViewModel ModeleAnnexe3FileUpload => Modele(eTypeDocument.Annexe3, Business.OrgaAnnexe3 == true, null, f => { Business.OrgaAnnexe3 = true; Business.OrgaExtensionAnnexe3 = Extension(f); });
        public ElementUploadFileViewModel ModeleAttestationFileUpload => Modele(eTypeDocument.AttestationVisite, Business.OrgaAttestationVisite, null, f => { Business.OrgaAttestationVisite = true; Business.OrgaExtensionAttestationVisite = Extension(f); });
        public ElementUploadFileViewModel ModeleAttestation2022FileUpload => Modele(eTypeDocument.AttestationVisite2022, Business.OrgaAttestationVisite2022, null, f => { Business.OrgaAttestationVisite2022 = true; Business.OrgaExtensionAttestationVisite2022 = Extension(f); });
        public ElementUploadFileViewModel ModeleCourrierAvisFavorableFileUpload => Modele(eTypeDocument.AvisFavorable, Business.OrgaCourrierAccompagnementAvisFavorable, null, f => { Business.OrgaCourrierAccompagnementAvisFavorable = true; Business.OrgaExtensionAvisFavorable = Extension(f); });
        public ElementUploadFileViewModel ModeleCourrierAvisDefavorableFileUpload => Modele(eTypeDocument.AvisDefavorable, Business.OrgaCourrierAccompagnementAvisDefavorable, null, f => { Business.OrgaCourrierAccompagnementAvisDefavorable = true; Business.OrgaExtensionAvisDefavorable = Extension(f); });
        public ElementUploadFileViewModel ModeleGrilleControleFileUpload => Modele(eTypeDocument.GrilleDeControle, Business.OrgaGrilleControle, null, f => { Business.OrgaGrilleControle = true; Business.OrgaExtensionGrilleControle = Extension(f); });
        public ElementUploadFileViewModel ModeleGrilleControle2022FileUpload => Modele(eTypeDocument.GrilleDeControle2022, Business.OrgaGrilleControle2022, null, f => { Business.OrgaGrilleControle2022 = true; Business.OrgaExtensionGrilleControle2022 = Extension(f); });
        public ElementUploadFileViewModel ModeleGrilleVisiteFileUpload => Modele(eTypeDocument.GrilleDeVisite, Business.OrgaGrilleVisite, null, f => { Business.OrgaGrilleVisite = true; Business.OrgaExtensionGrilleVisite = Extension(f); });
        public ElementUploadFileViewModel ModeleGrilleVisite2022FileUpload => Modele(eTypeDocument.GrilleDeVisite2022, Business.OrgaGrilleVisite2022, null, f => { Business.OrgaGrilleVisite2022 = true; Business.OrgaExtensionGrilleVisite2022 = Extension(f); });
        public ElementUploadFileViewModel ModeleGrilleControleCHRFileUpload => Modele(eTypeDocument.GrilleDeControleCHR, Business.OrgaGrilleControleCHR, null, f => { Business.OrgaGrilleControleCHR = true; Business.OrgaExtensionGrilleControleCHR = Extension(f); });
        /// <summary>
        /// For this template only the presence flag is recorded, with no extension and no file
        /// name.
        /// </summary>
        public ElementUploadFileViewModel ModeleGrilleControleVeloFileUpload => Modele(eTypeDocument.GrilleDeControleVelo, Business.OrgaGrilleControleVelo, null, f => Business.OrgaGrilleControleVelo = true);
        #endregion

        #region Enregistrement
        /// <summary>
        /// A new command is built each time the property is read; the save runs inside
        /// SafeExecuteAsync under the command's name.
        /// </summary>
        public IMvxCommand EnregistrerCommand => new MvxAsyncCommand(() => SafeExecuteAsync(OnEnregistrer, nameof(EnregistrerCommand)));

        public override async Task<bool> SaveBusiness()
        {
            // Returns true even when OnEnregistrer stopped because the name was missing.
            await OnEnregistrer();
            return true;
        }

        /// <summary>
        /// A new organisme is created (the server gives its id), an existing one updated; then the new
        /// or changed payment methods and terms are saved under it.
        /// </summary>
        private async Task OnEnregistrer()
        {
            // The name is the only field checked; nothing is sent to the server without it.
            if (string.IsNullOrWhiteSpace(Business.OrgaNom))
            {
                UserDialogsExtensions.Toast("Champ obligatoire non rempli", UserDialogsExtensions.eToastType.Error);
                return;
            }

            // If any API call below throws, the rest of this method, including EndingLoading, is
            // skipped.
            UserDialogsExtensions.ShowLoading("Enregistrement ...");
            // The organisme is saved first because a new one gets its OrganismeID only from the
            // returned object. That object replaces Business, and its id is then copied onto each
            // payment line.
            if (Business.OrganismeID == Guid.Empty)
                Business = await new ApiServiceImpl<Organisme>().ApiCreate(Business);
            else
                Business = await new ApiServiceImpl<Organisme>().ApiUpdate(Business);

            // Only flagged lines are sent. Each is replaced by the server's copy, so a created
            // line receives its id and a later save updates it instead of creating it again.
            foreach (var ligne in ListeModePaiements.Where(x => x.HasBeenModified))
            {
                ligne.ModePaiement.OrganismeID = Business.OrganismeID;
                ligne.ModePaiement = ligne.ModePaiement.ModePaiementID == Guid.Empty
                    ? await new ApiServiceImpl<ModePaiement>().ApiCreate(ligne.ModePaiement)
                    : await new ApiServiceImpl<ModePaiement>().ApiUpdate(ligne.ModePaiement);
                // Cleared only after the call succeeds, so the next save skips this line.
                ligne.HasBeenModified = false;
            }
            // Same steps for payment terms, run after every payment method has been saved.
            foreach (var ligne in ListeReglements.Where(x => x.HasBeenModified))
            {
                ligne.Reglement.OrganismeID = Business.OrganismeID;
                ligne.Reglement = ligne.Reglement.ReglementID == Guid.Empty
                    ? await new ApiServiceImpl<Reglement>().ApiCreate(ligne.Reglement)
                    : await new ApiServiceImpl<Reglement>().ApiUpdate(ligne.Reglement);
                ligne.HasBeenModified = false;
            }

            IsMajEnCours = false;
            // Business now holds the API result, so the displayed update date and user are
            // refreshed from it.
            RaisePropertyChanged(() => OrgaDateMAJ);
            RaisePropertyChanged(() => OrgaMAJUtilisateur);
            await UserDialogsExtensions.EndingLoading();
            UserDialogsExtensions.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);
        }
        #endregion
    }
}
