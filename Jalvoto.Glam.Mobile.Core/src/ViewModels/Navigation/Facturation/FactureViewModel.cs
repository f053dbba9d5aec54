/*
 * Edits one invoice or credit note on mobile. The data is loaded from the API into a single
 * FactureDTO, which every bound property reads from and writes to, usually as a display string.
 * Initialize must run first, because its steps fill the DTO, the organisation settings, the
 * payment lists, products, lines and candidate visits that the getters rely on. Invoice lines live
 * in LesLignesFactures as LigneFactureViewModel objects that call back into this class for totals,
 * removal and visit lists. Saving flattens those lines back into the DTO and replaces it with the
 * server's answer. Printing opens server document endpoints in the browser.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
    using Jalvoto.Glam.Models;
    using Jalvoto.Glam.Models.DTO;
    using Jalvoto.Glam.Models.DTO.Recherche;
    using Jalvoto.Glam.Models.Enums;
    using Jalvoto.Glam.Models.Extensions;
    using Jalvoto.Glam.Mobile.Core.Attributes;
    using Jalvoto.Glam.Mobile.Core.Extension;
    using Jalvoto.Glam.Mobile.Core.Services.Implementations;
    using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
    using Jalvoto.Glam.Mobile.Core.Services.Manager;
    using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
    using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Mandataires;
    using Acr.UserDialogs;
    using MvvmCross.Commands;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.FactureView")]
    public class FactureViewModel : ViewModels.Base.BaseViewModel<FactureDTO>
    {
        /// <summary>
        /// Source of IDs for lines added in the view. ChargerLigneFacture sets it to the highest
        /// loaded line ID, and OnAjoutLigneFacture increments it before use. With existing IDs 3
        /// and 7, the next new line gets 8. With a loaded but empty list it is set to 1, so the
        /// first new line gets 2.
        /// </summary>
        public int IndiceNouvelleLigneForfait { get; set; }
        private bool _IsBusyNumero = false;
        /// <summary>
        /// Every field is editable on an invoice not yet saved, whatever the user's role. A saved
        /// invoice is editable only by an editor, and only while the selected status entry is not
        /// the one whose flag is true.
        /// </summary>
        public bool EstModifiableHorsReglee
        {
            get
            {
                if (_FactureDTO.FactureID == Guid.Empty)
                    return true;
                return (FactRegle.Item2 != true && ApplicationViewModel.Instance.EstRedacteur);
            }
        }

        /// <summary>
        /// Needs InitOrganisme to have run, because it reads _Organisme. It is true when the
        /// invoice is editable and either the organisation's numbering type is 1 or no number has
        /// been given yet.
        /// </summary>
        public bool NonFacture
        {
            get
            {
                return (EstModifiableHorsReglee && (_Organisme.OrgaTypeNumerotation == 1 || string.IsNullOrEmpty(this.FactNumero)));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<FactureViewModel> LesFactures { get; set; }

        public bool EstModifiable
        {
            get { return ApplicationViewModel.Instance.EstRedacteur; }
        }

        public bool FactureExiste
        {
            get { return _FactureDTO.FactureID != Guid.Empty; }
        }

        /// <summary>
        /// Reports whether the DTO carries an update date at all; DateMAJ formats that same value.
        /// </summary>
        public bool AMiseAJour
        {
            get { return _FactureDTO.FactDateMAJ != null; }
        }


        /// <summary>
        /// The getter gives the update date as a short date in the current culture, or null. The
        /// setter stores nothing: any assignment only raises notifications so the view re-reads
        /// AMiseAJour and DateMAJ.
        /// </summary>
        public string DateMAJ
        {
            get { return _FactureDTO.FactDateMAJ == null ? null : _FactureDTO.FactDateMAJ.Value.ToShortDateString(); }
            set
            {
                RaisePropertyChangedWithTrace(() => this.AMiseAJour);
                RaisePropertyChangedWithTrace(() => this.DateMAJ);
            }
        }

        public Guid? OrganismeID
        {
            get { return _FactureDTO.OrganismeID; }
            set
            {
                _FactureDTO.OrganismeID = value;
            }
        }

        /// <summary>
        /// Null when the DTO has no Contact loaded, for example a new invoice opened without a
        /// client.
        /// </summary>
        public string FactClient
        {
            get { return _FactureDTO.Contact?.NomPrenomCommune; }
        }

        /// <summary>
        /// PeutGenererNumeroFacture requires an empty number, so a change here also re-raises
        /// PeutFacturer and PeutEnregistrer.
        /// </summary>
        public string FactNumero
        {
            get { return _FactureDTO.FactNumero; }
            set
            {
                if (this.FactNumero != value)
                {
                    _FactureDTO.FactNumero = value;
                    this.RaisePropertyChangedWithTrace(() => FactNumero); ;
                    this.RaisePropertyChangedWithTrace(() => this.PeutFacturer);
                    this.RaisePropertyChangedWithTrace(() => this.PeutEnregistrer);
                }
            }
        }
        /// <summary>
        /// Pairs of label and paid flag shared through ApplicationViewModel. FactRegle matches the
        /// DTO's FactRegle against the second item of each pair.
        /// </summary>
        public List<Tuple<string, bool?>> LesStatuts
        {
            get
            {
                return ApplicationViewModel.Instance.LesStatutsFacture;                
            }
        }
        /// <summary>
        /// The getter returns the entry whose flag equals the stored value, or the first entry when
        /// nothing is stored. On a new invoice the setter only stores the flag. On a saved invoice
        /// it hands off to VerifierStatutReglee, which may ask for confirmation and saves at once.
        /// That task is not awaited, so the setter returns before the save ends, and a null value
        /// is ignored.
        /// </summary>
        public Tuple<string, bool?> FactRegle
        {
            get
            {
                if (_FactureDTO.FactRegle.HasValue)
                    return ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault(x => x.Item2 == _FactureDTO.FactRegle);
                else
                    return ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault();
            }
            set
            {
                if (FactRegle != value)
                {
                    if (_FactureDTO.FactureID == Guid.Empty)
                    {
                        _FactureDTO.FactRegle = value?.Item2;
                        RaisePropertyChangedWithTrace(() => FactRegle);
                    }
                    else
                    {
                        if (value != null)
                            VerifierStatutReglee(value.Item2);
                    }
                }
            }
        }

        /// <summary>
        /// Shown rounded to two decimals, or as an empty string when no amount is stored.
        /// </summary>
        public string FactMontantRemise
        {
            get
            {
                return _FactureDTO.FactMontantRemise == null ? "" : Math.Round(_FactureDTO.FactMontantRemise.Value, 2).ToString();
            }
            set
            {
                if (this.FactMontantRemise != value)
                {
                    // Clearing the text stores null. The parse below then fails on the empty
                    // string, so no notification and no status change follow.
                    if (string.IsNullOrEmpty(value))
                        _FactureDTO.FactMontantRemise = null;

                    decimal montant;
                    // Dots and commas are both read as the current culture's decimal separator,
                    // so "12.5" and "12,5" give the same amount. Text that
                    // still fails to parse leaves the stored amount unchanged.
                    if (value != null && decimal.TryParse(value.Replace(",", ".").Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out montant))
                    {
                        // Kept at two decimals. With a dot as the culture's separator, "12,347"
                        // becomes 12.347 and is stored as 12.35.
                        _FactureDTO.FactMontantRemise = Math.Round(montant, 2);
                        RaisePropertyChangedWithTrace(() => FactMontantRemise);
                            // A parsed amount selects the status whose flag is true. On a saved
                            // invoice this goes through FactRegle's setter and so may trigger
                            // VerifierStatutReglee and a save.
                            FactRegle = ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault(x => x.Item2 == true);
                    }
                }
            }
        }

        /// <summary>
        /// Shown as day/month/year. The setter converts with ToFrenchDate and recomputes the due
        /// date before raising notifications. PeutFacturer and PeutEnregistrer are raised too,
        /// because a date is one of the conditions for generating a number.
        /// </summary>
        public string FactDate
        {
            get
            {
                if (_FactureDTO.FactDate == null)
                {
                    return "";
                }
                else
                {
                    return _FactureDTO.FactDate.Value.ToString("dd/MM/yyyy");
                }
            }
            set
            {
                if (_FactureDTO.FactDate != value.ToFrenchDate())
                {
                    _FactureDTO.FactDate = value.ToFrenchDate();
                    CalculerDateEcheance();
                    this.RaisePropertyChangedWithTrace(() => FactDate);
                    this.RaisePropertyChangedWithTrace(() => this.PeutFacturer);
                    this.RaisePropertyChangedWithTrace(() => this.PeutEnregistrer);
                }
            }
        }

        /// <summary>
        /// A number can be generated only when the invoice has a date, an invoice-or-credit flag
        /// and a client, and has no number yet. For an editor exactly one of PeutFacturer and
        /// PeutEnregistrer is true; for anyone else both are false.
        /// </summary>
        public bool PeutGenererNumeroFacture
        {
            get
            {
                return !string.IsNullOrEmpty(this.FactDate) && _FactureDTO.FactAvoir != null && _FactureDTO.ClientID != null && string.IsNullOrEmpty(this.FactNumero);
            }
        }
        public bool PeutFacturer
        {
            get { return ApplicationViewModel.Instance.EstRedacteur && this.PeutGenererNumeroFacture; }
        }
        public bool PeutEnregistrer
        {
            get { return ApplicationViewModel.Instance.EstRedacteur && !this.PeutGenererNumeroFacture; }
        }
        public bool IsBusyNumero
        {
            get { return _IsBusyNumero; }
            set
            {
                if (_IsBusyNumero != value)
                {
                    _IsBusyNumero = value;
                    RaisePropertyChangedWithTrace(() => this.IsBusyNumero);
                }
            }
        }

        /// <summary>
        /// CalculerDateEcheance writes through this setter using the same day/month/year text,
        /// which ToFrenchDate reads back.
        /// </summary>
        public string FactDateEcheance
        {
            get
            {
                if (_FactureDTO.FactDateEcheance == null)
                {
                    return "";
                }
                else
                {
                    return _FactureDTO.FactDateEcheance.Value.ToString("dd/MM/yyyy");
                }
            }
            set
            {
                if (_FactureDTO.FactDateEcheance != value.ToFrenchDate())
                {
                    _FactureDTO.FactDateEcheance = value.ToFrenchDate();
                    this.RaisePropertyChangedWithTrace(() => FactDateEcheance);
                }
            }
        }

        /// <summary>
        /// A null stored flag reads as false. For that reason, assigning false while the flag is
        /// null leaves it null, because the getter already returns false.
        /// </summary>
        public bool FactExporte
        {
            get { return (bool)(_FactureDTO.FactExporte == null ? false : _FactureDTO.FactExporte); }
            set
            {
                if (this.FactExporte != value)
                {
                    _FactureDTO.FactExporte = value;
                    this.RaisePropertyChangedWithTrace(() => FactExporte);
                }
            }
        }

        public string FactRemarques
        {
            get { return _FactureDTO.FactCommentaires; }
            set
            {
                _FactureDTO.FactCommentaires = value;
                this.RaisePropertyChangedWithTrace(() => FactRemarques);
            }
        }

        public string FactAdresse1
        {
            get { return _FactureDTO.FactAdresse1; }
            set
            {
                _FactureDTO.FactAdresse1 = value;
                this.RaisePropertyChangedWithTrace(() => FactAdresse1);
            }
        }

        public string FactAdresse2
        {
            get { return _FactureDTO.FactAdresse2; }
            set
            {
                _FactureDTO.FactAdresse2 = value;
                this.RaisePropertyChangedWithTrace(() => FactAdresse2);
            }
        }

        /// <summary>
        /// Built from the loaded Contact, not from the DTO's own postal code. With no contact it
        /// yields a single space.
        /// </summary>
        public string CodePostalCommune
        {
            get { return _FactureDTO?.Contact?.ContCodePostal + " " + _FactureDTO?.Contact?.ContCommNom; }
        }


        /// <summary>
        /// Displayed as currency in the current culture. The setter parses the raw text in the
        /// current culture. Text that does not parse keeps the old amount, but the notification is
        /// still raised. CalculerTotaux is the main writer here.
        /// </summary>
        public string FactMontantHT
        {
            get { return _FactureDTO?.FactMontantHT?.ToString("c"); }
            set
            {
                if (this.FactMontantHT != value)
                {
                    if (decimal.TryParse(value, out decimal montant))
                        _FactureDTO.FactMontantHT = montant;

                    this.RaisePropertyChangedWithTrace(() => FactMontantHT);
                }
            }
        }

        public string FactMontantTVA
        {
            get { return _FactureDTO.FactMontantTVA?.ToString("c"); }
            set
            {
                if (this.FactMontantTVA != value)
                {
                    if (decimal.TryParse(value, out decimal montant))
                        _FactureDTO.FactMontantTVA = montant;

                    this.RaisePropertyChangedWithTrace(() => FactMontantTVA);
                }
            }
        }

        public string FactMontantTTC
        {
            get { return _FactureDTO.FactMontantTTC?.ToString("c"); }
            set
            {
                if (this.FactMontantTTC != value)
                {
                    if (decimal.TryParse(value, out decimal montant))
                        _FactureDTO.FactMontantTTC = montant;

                    this.RaisePropertyChangedWithTrace(() => FactMontantTTC);
                }
            }
        }

        /// <summary>
        /// Changing the kind of document first lets MettreAJourNumeroFactureManuel swap an existing
        /// manual number between the invoice and credit-note prefixes. After that it raises the
        /// radio-style pair and the action flags.
        /// </summary>
        public bool? FactAvoir
        {
            get { return _FactureDTO.FactAvoir; }
            set
            {
                if (_FactureDTO.FactAvoir != value)
                {
                    _FactureDTO.FactAvoir = value;

                    this.MettreAJourNumeroFactureManuel();

                    this.RaisePropertyChangedWithTrace(() => AvoirOui);
                    this.RaisePropertyChangedWithTrace(() => AvoirNon);
                    this.RaisePropertyChangedWithTrace(() => this.PeutFacturer);
                    this.RaisePropertyChangedWithTrace(() => this.PeutEnregistrer);
                    this.RaisePropertyChangedWithTrace(() => this.FactAvoir);
                }
            }
        }

        /// <summary>
        /// AvoirOui and AvoirNon behave like a pair of radio buttons: both read false while the
        /// flag is null. Any assignment that differs from the current reading sets the flag to this
        /// button's side, even an assignment of false, so unchecking one side never clears the
        /// flag.
        /// </summary>
        public bool? AvoirOui
        {
            get { return !this.FactAvoir.HasValue ? false : (bool?)this.FactAvoir.Value; }
            set
            {
                if (this.AvoirOui != value)
                    FactAvoir = true;
            }
        }
        public bool? AvoirNon
        {
            get { return !this.FactAvoir.HasValue ? false : (bool?)!this.FactAvoir.Value; }
            set
            {
                if (this.AvoirNon != value)
                    FactAvoir = false;
            }
        }

        /// <summary>
        /// Filled by InitConditionsReglement; Reglement searches this list, so it must be loaded
        /// before Reglement is read.
        /// </summary>
        public IEnumerable<Reglement> LesConditionsReglement
        {
            get
            {
                return _LesConditionsReglement;
            }
            set
            {
                if (_LesConditionsReglement != value)
                {
                    _LesConditionsReglement = value;
                    RaisePropertyChanged(() => LesConditionsReglement);
                }
            }
        }

        private IEnumerable<Reglement> _LesConditionsReglement;
        /// <summary>
        /// Looks up the stored ReglementID in the loaded list. Selecting null or an entry with an
        /// empty ID clears the stored ID. Either way the due date is recomputed from the new terms.
        /// </summary>
        public Reglement Reglement
        {
            get { return LesConditionsReglement.FirstOrDefault(c => c.ReglementID == _FactureDTO.ReglementID); }
            set
            {
                if (this.Reglement != value)
                {
                    if (value != null && value.ReglementID != Guid.Empty)
                    {
                        _FactureDTO.ReglementID = value.ReglementID;
                    }
                    else
                    {
                        _FactureDTO.ReglementID = null;
                    }
                    CalculerDateEcheance();
                    this.RaisePropertyChangedWithTrace(() => Reglement);
                }
            }
        }

        /// <summary>
        /// Payment date, shown and parsed in the same day/month/year form as the other dates.
        /// </summary>
        public string FactReglementDate
        {
            get
            {
                if (_FactureDTO.FactReglementDate == null)
                {
                    return "";
                }
                else
                {
                    return _FactureDTO.FactReglementDate.Value.ToString("dd/MM/yyyy");
                }
            }
            set
            {
                if (_FactureDTO.FactReglementDate != value.ToFrenchDate())
                {
                    _FactureDTO.FactReglementDate = value.ToFrenchDate();
                    this.RaisePropertyChangedWithTrace(() => FactReglementDate);
                }
            }
        }

        public string FactReglementRef
        {
            get
            {
                return _FactureDTO.FactReglementRef;
            }
            set
            {
                if (_FactureDTO.FactReglementRef != value)
                {
                    _FactureDTO.FactReglementRef = value;
                    this.RaisePropertyChangedWithTrace(() => FactReglementRef);
                }
            }
        }

        /// <summary>
        /// Filled by InitModePaiements and searched by Paiement.
        /// </summary>
        public IEnumerable<ModePaiement> LesModesPaiement
        {
            get { return _LesModesPaiement; }
            set
            {
                if (_LesModesPaiement != value)
                {
                    _LesModesPaiement = value;
                    RaisePropertyChanged(() => LesModesPaiement);
                }
            }
        }

        public IEnumerable<ModePaiement> _LesModesPaiement;
        /// <summary>
        /// A null stored ID is compared as Guid.Empty, and selecting an entry with an empty ID
        /// stores null. Such an entry therefore reads back as selected.
        /// </summary>
        public ModePaiement Paiement
        {
            get { return LesModesPaiement.FirstOrDefault(c => c.ModePaiementID == _FactureDTO.ModePaiementID.GetValueOrDefault()); }
            set
            {
                if (this.Paiement != value)
                {
                    if (value != null && value.ModePaiementID != Guid.Empty)
                    {
                        _FactureDTO.ModePaiementID = value.ModePaiementID;
                    }
                    else
                    {
                        _FactureDTO.ModePaiementID = null;
                    }
                    this.RaisePropertyChangedWithTrace(() => Paiement);
                }
            }
        }

        public Uri URLImprimer { get { return new Uri(""); } }

        public Uri URLDuplicata { get { return new Uri(""); } }

        /// <summary>
        /// Filtered copy of LesVisites, rebuilt by MettreAJourLesVisitesAAfficher whenever the
        /// source list or either filter changes.
        /// </summary>
        public ObservableCollection<FactureVisiteDto> LesVisitesAAfficher { get; set; } = new ObservableCollection<FactureVisiteDto>();

        public ObservableCollection<FactureVisiteDto> LesVisites { get; set; } = new ObservableCollection<FactureVisiteDto>();

        /// <summary>
        /// Both visit filters start on, so by default already-invoiced visits and those more than
        /// about three months from today are hidden.
        /// </summary>
        private bool _MasquerVisitesFacturees = true;

        public bool MasquerVisitesFacturees
        {
            get { return _MasquerVisitesFacturees; }
            set
            {
                if (_MasquerVisitesFacturees != value)
                {
                    _MasquerVisitesFacturees = value;
                    MettreAJourLesVisitesAAfficher();                    
                    this.RaisePropertyChangedWithTrace(() => MasquerVisitesFacturees);
                }
            }
        }

        private bool _MasquerVisitesSup3Mois = true;

        public bool MasquerVisitesSup3Mois
        {
            get { return _MasquerVisitesSup3Mois; }
            set
            {
                if (_MasquerVisitesSup3Mois != value)
                {
                    _MasquerVisitesSup3Mois = value;
                    MettreAJourLesVisitesAAfficher();                    
                    this.RaisePropertyChangedWithTrace(() => MasquerVisitesSup3Mois);
                }
            }
        }

        /// <summary>
        /// When the list is empty and an owner is selected, the getter adds that owner. This keeps
        /// the current choice available in the picker before any search is run.
        /// </summary>
        public List<ElementListeProprietaires> ListeProprietaires
        {
            get
            {
                if (!_ListeProprietaires.Any() && this.ProprietaireSelectionne != null)
                    _ListeProprietaires.Add(this.ProprietaireSelectionne);

                return this._ListeProprietaires;
            }
            set
            {
                if (_ListeProprietaires != value)
                {
                    this.SetProperty(ref this._ListeProprietaires, value);
                }
            }
        }

        public List<FactureMeubleDto> ListMeuble
        {
            get
            {
                return this._ListMeuble;
            }
            set
            {
                if (_ListMeuble != value)
                {
                    this.SetProperty(ref this._ListMeuble, value);
                }
            }
        }

        List<ElementListeProprietaires> _ListeProprietaires;
        List<FactureMeubleDto> _ListMeuble;
        ElementListeProprietaires _ProprietaireSelectionne;


        #region FerreurScroll
        string _StringRechercheProprietaire;

        /// <summary>
        /// True once an owner is selected; OnVoirFicheMandataire needs that selection.
        /// </summary>
        public bool isMandataireSet
        {
            get
            {
                if (ProprietaireSelectionne == null)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// ClientID is written before anything else, because MajAdresse and RechercherVisites both
        /// read it. Neither task is awaited, so the address and visit lists are filled in later.
        /// Clearing the selection to null clears ClientID; RechercherVisites then finds no client
        /// and leaves the visit lists as they are.
        /// </summary>
        public ElementListeProprietaires ProprietaireSelectionne
        {
            get
            {
                return _ProprietaireSelectionne;
            }
            set
            {
                if (_ProprietaireSelectionne != value)
                {
                    _FactureDTO.ClientID = value?.ContID;
                    SetProperty(ref this._ProprietaireSelectionne, value);

                    if (this._FactureDTO.ClientID != null)
                        MajAdresse();

                    RechercherVisites();
                    this.RaisePropertyChangedWithTrace(() => this.PeutFacturer);
                    this.RaisePropertyChangedWithTrace(() => this.PeutEnregistrer);
                    this.RaisePropertyChangedWithTrace(() => this.isMandataireSet);
                }
            }
        }

        /// <summary>
        /// Overwrites the invoice address with the chosen contact's current address and attaches
        /// the contact. CodePostalCommune reads from that attached contact, so it is refreshed too.
        /// </summary>
        private async Task MajAdresse()
        {
            Contact contact = await _ContactManager.GetContact(this._FactureDTO.ClientID.Value);
            this._FactureDTO.FactAdresse1 = contact.ContAdresse1;
            this._FactureDTO.FactAdresse2 = contact.ContAdresse2;
            this._FactureDTO.FactAdresse3 = contact.ContAdresse3;
            this._FactureDTO.FactCodePostal = contact.ContCodePostal;
            this._FactureDTO.Contact = contact;
            this.RaisePropertyChanged(() => this.FactAdresse1);
            this.RaisePropertyChanged(() => this.FactAdresse2);
            this.RaisePropertyChanged(() => this.CodePostalCommune);
        }

        /// <summary>
        /// Three or more characters start a server search, which is not awaited. Shorter text
        /// empties the owner list unless it is already empty.
        /// </summary>
        public string StringRechercheProprietaire
        {
            get
            {
                return this._StringRechercheProprietaire;
            }

            set
            {
                if (this._StringRechercheProprietaire != value)
                {
                    this._StringRechercheProprietaire = value;

                    SetProperty(ref this._StringRechercheProprietaire, value);
                    if (value.Length >= 3)
                    {
                        RefreshListeProprietaires(value);
                    }
                    else if (value.Length < 3)
                    {
                        if (this.ListeProprietaires?.Count != 0)
                        {
                            this.ListeProprietaires = new List<ElementListeProprietaires>();
                            this.RaisePropertyChangedWithTrace(() => ListeProprietaires);
                        }
                    }
                }
            }
        }
        #endregion
        public ObservableCollection<LigneFactureViewModel> LesLignesFactures { get; set; } = new ObservableCollection<LigneFactureViewModel>();

        public List<Produit> LesProduits { get; set; } = new List<Produit>();

        /// <summary>
        /// Interface-typed manager used only to load the full contact in OnVoirFicheMandataire; the
        /// other lookups go through _ContactManager.
        /// </summary>
        private readonly IContactManager ContactManager;

        /// <summary>
        /// Each API manager is created here directly, one instance per view model.
        /// </summary>
        public FactureViewModel()
        {
            ContactManager = new ApiContactManager();
            _ApiFacturationManager = new ApiFacturationManager();
            _ContactManager = new ApiContactManager();
            _ApiMeubleManager = new ApiMeubleManager();
        }

        /// <summary>
        /// The order matters. InitFacture must come first, since nearly every later step reads
        /// _FactureDTO, and InitOrganisme provides the numbering settings.
        /// LesProduitsLibelleAndOrderBy reworks the list InitProduits just loaded. For a new
        /// invoice, InitProprietaire assigns the owner through the property, which starts a second
        /// visit search for that client.
        /// </summary>
        public override async Task Initialize()
        {
            this.ConstruireOnglet();
            await this.InitFacture();
            await this.InitOrganisme();
            await this.InitConditionsReglement();
            await this.InitModePaiements();
            await this.RechercherVisites();
            await this.InitProduits();
            LesProduitsLibelleAndOrderBy();
            this.ChargerLigneFacture();
            this.InitProprietaire();
            await base.Initialize();
        }

        /// <summary>
        /// Prefixes every product label with its reference and re-sorts, so the list ends up
        /// ordered by reference. Reference "A12" with label "Visite" becomes "A12 Visite". It
        /// changes the Produit objects themselves, so it runs once after InitProduits; a second
        /// call would add the reference again.
        /// </summary>
        private void LesProduitsLibelleAndOrderBy()
        {
            for (int i = 0; i < LesProduits.Count; i++)
            {
                LesProduits[i].ProdLibelle = LesProduits[i].ProdReference + " " + LesProduits[i].ProdLibelle;
            }

            LesProduits = LesProduits.OrderBy(Produit => Produit.ProdLibelle).ToList();
        }

        /// <summary>
        /// The page has a single tab.
        /// </summary>
        private void ConstruireOnglet()
        {
            this.InitOnglets(new List<string>()
            {
                "Informations"
            });
        }

        private readonly ApiContactManager _ContactManager;
        private readonly ApiMeubleManager
            _ApiMeubleManager;
        /// <summary>
        /// Builds the picker entry as "NAME Firstname - Town" from the invoice's loaded contact. On
        /// a new invoice it goes through ProprietaireSelectionne, which fills the address and
        /// searches visits. On a saved invoice only the backing field is set, so the stored address
        /// is not replaced by the contact's current one. With no contact the list stays empty.
        /// </summary>
        private void InitProprietaire()
        {
            ListeProprietaires = new List<ElementListeProprietaires>();
            if (_FactureDTO.Contact != null)
            {
                ElementListeProprietaires elementListeProprietaires = new ElementListeProprietaires();
                elementListeProprietaires.ContID = _FactureDTO.Contact.ContactID;
                elementListeProprietaires.Libelle = _FactureDTO.Contact.ContNom?.ToUpper() + " " + _FactureDTO.Contact.ContPrenom + " - " + _FactureDTO.Contact.ContCommNom; ;
                if (_FactureDTO.FactureID == Guid.Empty)
                    ProprietaireSelectionne = elementListeProprietaires;
                else
                    SetProperty(ref this._ProprietaireSelectionne, elementListeProprietaires);
                ListeProprietaires.Add(ProprietaireSelectionne);
            }
        }

        private ApiFacturationManager _ApiFacturationManager;

        FactureDTO _FactureDTO;

        /// <summary>
        /// The defaults come from the navigation parameter Business: today's date, an invoice
        /// rather than a credit note, and the current organisation. When Business carries an
        /// existing FactureID, the whole object is replaced by the copy fetched from the server.
        /// </summary>
        private async Task InitFacture()
        {
            this._FactureDTO = new FactureDTO()
            {
                FactAvoir = false,
                FactDate = DateTime.Now,
                Contact = this.Business.Contact,
                ClientID = this.Business.ClientID,
                OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID
            };

            if (this.Business.FactureID != Guid.Empty)
            {
                _FactureDTO = await _ApiFacturationManager.Get(this.Business.FactureID);
            }
        }

        private Organisme _Organisme;
        /// <summary>
        /// Loads the organisation of the logged-in user, not the one stored on the invoice.
        /// Prefixes and numbering type are read from it.
        /// </summary>
        private async Task InitOrganisme()
        {
            ApiServiceImpl<Organisme> organismervice = new ApiServiceImpl<Organisme>();
            var organisme = await organismervice.ApiGet(ApplicationViewModel.Instance.Session.User.OrganismeID.ToString());
            _Organisme = organisme;
        }

        /// <summary>
        /// Payment terms are limited to the user's organisation through an OData-style filter
        /// query.
        /// </summary>
        private async Task InitConditionsReglement()
        {
            var reglements = await new ApiServiceImpl<Reglement>().ApiGetList("/api/Reglement".UriCombine("?$filter=OrganismeID eq " + ApplicationViewModel.Instance.Session.User.OrganismeID.ToString()));

            LesConditionsReglement = reglements;
        }

        /// <summary>
        /// Payment modes use the same filter on the user's organisation.
        /// </summary>
        private async Task InitModePaiements()
        {
            var modesPaiement = await new ApiServiceImpl<ModePaiement>().ApiGetList("/api/ModePaiement".UriCombine("?$filter=OrganismeID eq " + ApplicationViewModel.Instance.Session.User.OrganismeID.ToString()));

            LesModesPaiement = modesPaiement;
        }

        /// <summary>
        /// Only active products of the user's organisation are requested, sorted by label here and
        /// again after LesProduitsLibelleAndOrderBy adds the references.
        /// </summary>
        private async Task InitProduits()
        {
            var produits = await new ApiServiceImpl<Produit>().ApiGetList("/api/Produit".UriCombine("?$filter=ProdActif eq true and OrganismeID eq " + ApplicationViewModel.Instance.Session.User.OrganismeID.ToString()));

            this.LesProduits = produits.OrderBy(x => x.ProdLibelle).ToList();
        }

        /// <summary>
        /// Saves directly when the status is unchanged or the current status is not the paid one.
        /// Moving away from paid needs confirmation first. If the user cancels, FactRegle is raised
        /// again so the picker returns to the stored status.
        /// </summary>
        private async Task VerifierStatutReglee(bool? value)
        {
            if (this.FactRegle.Item2 == value || this.FactRegle.Item2 != true)
                await this.ModifierStatut(value);
            else if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Confirmez-vous l'annulation du statut Reglée ?", "Modification statut", "Continuer", "Annuler"))
                await this.ModifierStatut(value);
            else
                await this.RaisePropertyChangedWithTrace(() => FactRegle);
        }

        /// <summary>
        /// Saves the whole DTO right away. The server's answer is not read back, unlike
        /// OnEnregistrerSuiteAsync, which replaces _FactureDTO.
        /// </summary>
        private async Task ModifierStatut(bool? value)
        {
            bool etatActuel = value.GetValueOrDefault();
            // Storing the flag first means that, when value is true, the FactRegle assignment
            // inside the FactMontantRemise setter finds the status unchanged. It then does nothing
            // instead of starting another save.
            _FactureDTO.FactRegle = value;

            // When marking as paid with no amount entered, the amount is prefilled from the TTC
            // total. That total is a currency-formatted string, and the FactMontantRemise setter
            // parses it reading "." and "," as the decimal separator. If the parse fails, the amount stays empty.
            if (etatActuel && string.IsNullOrEmpty(this.FactMontantRemise))
                this.FactMontantRemise = this.FactMontantTTC.ToString();

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            await _ApiFacturationManager.Enregistrer(this._FactureDTO);
            ApplicationViewModel.Instance.BusyContent = null;
            await this.UpdateIsMaj(false);

            this.NotifierChangementStatutRegle();
        }

        /// <summary>
        /// Status decides what is editable, so the invoice's own editability and action flags are
        /// raised again, together with the line-related property names for each line.
        /// </summary>
        private void NotifierChangementStatutRegle()
        {
            this.RaisePropertyChangedWithTrace(() => FactRegle);
            this.RaisePropertyChangedWithTrace(() => EstModifiableHorsReglee);
            this.RaisePropertyChangedWithTrace(() => NonFacture);
            this.RaisePropertyChangedWithTrace(() => this.PeutFacturer);
            this.RaisePropertyChangedWithTrace(() => this.PeutEnregistrer);

            foreach (var _ligne in LesLignesFactures)
            {
                this.RaisePropertyChangedWithTrace(() => _ligne.EstModifiableHorsReglee);
                this.RaisePropertyChangedWithTrace(() => _ligne.PeutAjouterVisite);
                this.RaisePropertyChangedWithTrace(() => _ligne.AfficherBlocAjouter);
                this.RaisePropertyChangedWithTrace(() => _ligne.EstSupprimable);
            }
        }

        /// <summary>
        /// The due date is the invoice date plus the payment term's days, so a 30-day term gives a
        /// date 30 days later. A term with no day count adds 0. Without a date or a term, the due
        /// date copies the invoice date, which may be empty.
        /// </summary>
        private void CalculerDateEcheance()
        {
            if (!string.IsNullOrEmpty(this.FactDate) && this.Reglement != null)
            {
                DateTime date = FactDate.ToFrenchDate().Value;
                date = date.AddDays(this.Reglement.ReglEcheanceNbJours.GetValueOrDefault());
                this.FactDateEcheance = date.ToString("dd/MM/yyyy");
            }
            else
                this.FactDateEcheance = this.FactDate;

            this.RaisePropertyChanged(() => FactDateEcheance);
        }

        /// <summary>
        /// Acts only under manual numbering, with the invoice-or-credit flag set and an existing
        /// number. It swaps the leading prefix between the invoice and credit-note prefixes after
        /// expanding their date tokens. With prefixes "FA" and "AV", "FA0012" becomes "AV0012" when
        /// switching to a credit note. A number whose prefix no longer matches today's expansion is
        /// left as is.
        /// </summary>
        private void MettreAJourNumeroFactureManuel()
        {
            if (this._Organisme.OrgaTypeNumerotation != (int)eTypeNumerotation.Manuel || !this.FactAvoir.HasValue || string.IsNullOrEmpty(this.FactNumero))
                return;

            if (!this.FactAvoir.Value)
            {
                string prefixeAvoir = this.TraiterNumeroFacture(this._Organisme.OrgaAvoirPrefixe);
                if (this.FactNumero.StartsWith(prefixeAvoir))
                {
                    this.FactNumero = this.TraiterNumeroFacture(this._Organisme.OrgaFacturePrefixe)
                        + this.FactNumero.Substring(prefixeAvoir.Length);
                }
            }
            else
            {
                string prefixeFacture = this.TraiterNumeroFacture(this._Organisme.OrgaFacturePrefixe);
                if (this.FactNumero.StartsWith(prefixeFacture))
                {
                    this.FactNumero = this.TraiterNumeroFacture(this._Organisme.OrgaAvoirPrefixe)
                        + this.FactNumero.Substring(prefixeFacture.Length);
                }
            }
        }

        /// <summary>
        /// Expands the prefix's date tokens, appends the client identifier when given, then the
        /// value padded to four digits. Prefix "F[aa]-" with value 12 and identifier "C7" gives
        /// "F", the two-digit year, "-C70012". Values above 9999 keep all their digits.
        /// </summary>
        public string TraiterNumeroFacture(string prefixe, long? valeur = null, string identifiantClient = null)
        {
            this.TraiterPrefixe(ref prefixe);

            if (!string.IsNullOrEmpty(identifiantClient))
                prefixe += identifiantClient;

            if (valeur != null)
                return prefixe + valeur.Value.ToString("0000");
            else
                return prefixe;
        }

        /// <summary>
        /// Replaces [mm], [aa] and [aaaa] with today's month, two-digit year and four-digit year,
        /// ignoring case. The [aa] pattern does not match inside [aaaa], so both can appear. The
        /// prefix must not be null, because Regex.Replace rejects a null input.
        /// </summary>
        private void TraiterPrefixe(ref string prefixe)
        {
            prefixe = Regex.Replace(prefixe, @"\[mm\]", DateTime.Today.ToString("MM"), RegexOptions.IgnoreCase);
            prefixe = Regex.Replace(prefixe, @"\[aa\]", DateTime.Today.ToString("yy"), RegexOptions.IgnoreCase);
            prefixe = Regex.Replace(prefixe, @"\[aaaa\]", DateTime.Today.ToString("yyyy"), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Rebuilds the shown list from LesVisites with the two filters. The three-month test is 90
        /// days on either side of today. A visit with no date counts as DateTime.MinValue, so it is
        /// hidden while that filter is on. Each line is then told to refresh its visit choices.
        /// </summary>
        public void MettreAJourLesVisitesAAfficher()
        {
            this.LesVisitesAAfficher.Clear();
            foreach (FactureVisiteDto visite in this.LesVisites)
            {
                if (this.MasquerVisitesFacturees)
                    if (visite.FactureID != null)
                        continue;

                if (this.MasquerVisitesSup3Mois)
                    if (Math.Abs((visite.VisiDate.GetValueOrDefault() - DateTime.Today).TotalDays) > 3 * 30)
                        continue;

                this.LesVisitesAAfficher.Add(visite);
            }

            foreach (var ligneFactureVM in this.LesLignesFactures)
            {
                ligneFactureVM.NotifierVisite();
            }
        }

        /// <summary>
        /// Sums the lines' formatted amounts after removing " €" and parsing in the current
        /// culture. A line whose text does not parse adds nothing. With two lines of "100,00 €"
        /// under a comma-decimal culture, the HT total is 200. The totals go back through the
        /// string setters, which parse them again.
        /// </summary>
        public void CalculerTotaux()
        {
            decimal totalHT = 0;
            decimal totalTVA = 0;
            decimal totalTTC = 0;
            foreach (var ligne in this.LesLignesFactures)
            {
                if (decimal.TryParse(ligne.LignMontantHT?.Replace(" €", ""), out decimal HT))
                    totalHT += HT;
                if (decimal.TryParse(ligne.LignTVA?.Replace(" €", ""), out decimal TVA))
                    totalTVA += TVA;
                if (decimal.TryParse(ligne.LignMontantTTC?.Replace(" €", ""), out decimal TTC))
                    totalTTC += TTC;
            }

            this.FactMontantHT = totalHT.ToString();
            this.FactMontantTVA = totalTVA.ToString();
            this.FactMontantTTC = totalTTC.ToString();

            this.RaisePropertyChanged(() => FactMontantHT);
            this.RaisePropertyChanged(() => FactMontantTVA);
            this.RaisePropertyChanged(() => FactMontantTTC);
        }

        /// <summary>
        /// Called from a line view model when it is deleted; totals are recomputed without that
        /// line.
        /// </summary>
        public void OnSupprimerLigneFacture(LigneFactureViewModel LigneFactureVM)
        {
            this.LesLignesFactures.Remove(LigneFactureVM);
            this.CalculerTotaux();
        }

        /// <summary>
        /// A new command object is built on every read, and it only adds a line.
        /// </summary>
        public IMvxCommand AjouterLigne
        {
            get
            {
                return new MvxCommand(() =>
                {
                    this.OnAjoutLigneFacture();
                });
            }
        }

        /// <summary>
        /// The new line takes the next counter value as its ID, starts with quantity 1, and is
        /// counted in the totals at once.
        /// </summary>
        private void OnAjoutLigneFacture()
        {

            this.IndiceNouvelleLigneForfait += 1;
            LigneFactureDTO ligneFactureDto = new LigneFactureDTO() { LigneFactureID = IndiceNouvelleLigneForfait, };
            this.LesLignesFactures.Add(new LigneFactureViewModel(ligneFactureDto, this) { LignQte = 1 });
            this.CalculerTotaux();
        }

        /// <summary>
        /// Asks the view to re-read the whole line collection after a line changes.
        /// </summary>
        public void MajLigneFacture()
        {
            this.RaisePropertyChanged(() => this.LesLignesFactures);
        }

        /// <summary>
        /// Asks for at most ten owner-type contacts matching the lowercased text. They are sorted
        /// by last name and turned into picker entries, and the result replaces the owner list.
        /// </summary>
        public async Task RefreshListeProprietaires(string nom)
        {

            List<ElementListeProprietaires> listProprietaires = new List<ElementListeProprietaires>();
            var lesProprietaires = await _ContactManager.GetList(new CriteresContact()
            {
                PageSize = 10,
                StartIndex = 0,
                Nom = nom.ToLower(),
                ContType = (int)ContactType.Proprietaire
            });

            lesProprietaires.Item2.OrderBy(x => x.ContNom).ToList<ContactDTO>().ForEach(x => listProprietaires.Add(this.RempListProprietaireString(x, nom)));

            ListeProprietaires = listProprietaires;
        }

        /// <summary>
        /// When the company name contains the search text, ignoring case, the entry reads "COMPANY
        /// - NAME Firstname"; otherwise "NAME Firstname". A search for "abc" therefore shows the
        /// company only for companies like "Xabcx".
        /// </summary>
        private ElementListeProprietaires RempListProprietaireString(ContactDTO x, string nom)
        {

            if (x.ContRaisonSociale != null && x.ContRaisonSociale.ToLower().IndexOf(nom.ToLower()) != -1)
            {
                ElementListeProprietaires elementListeProprietaires = new ElementListeProprietaires();
                elementListeProprietaires.ContID = x.ContactID;
                elementListeProprietaires.Libelle = x.ContRaisonSociale?.ToUpper() + " - " + x.ContNom?.ToUpper() + " " + x.ContPrenom;
                return elementListeProprietaires;
            }
            return new ElementListeProprietaires() { ContID = x.ContactID, Libelle = x.ContNom?.ToUpper() + " " + x.ContPrenom };
        }

        /// <summary>
        /// Does nothing until a DTO and a client exist. The client ID is passed as both the owner
        /// and the agent argument of the lookup. RechercherVisitesCompleted clears the busy message
        /// set here.
        /// </summary>
        private async Task RechercherVisites()
        {
            if (this._FactureDTO != null)
            {
                if (this._FactureDTO.ClientID != null)
                {
                    ApplicationViewModel.Instance.BusyContent = "Recherche des visites du contact...";
                    Guid currentIdProprietaire = (Guid)(this._FactureDTO.ClientID != null ? this._FactureDTO.ClientID.Value : Guid.Empty);
                    Guid currentIdMandataire = (Guid)(this._FactureDTO.ClientID != null ? this._FactureDTO.ClientID.Value : Guid.Empty);
                    List<FactureMeubleDto> Liste = await this._ApiMeubleManager.GetListAvecVisitesPourContact(currentIdProprietaire, currentIdMandataire);
                    ListMeuble = Liste;
                    this.RechercherVisitesCompleted();
                }
            }
        }

        /// <summary>
        /// Rebuilds LesVisites for each item, keeping one version of each visit. A revision, which
        /// has a VisiteReferenceID, is kept only if it is the final version. An original is kept
        /// unless one of its revisions is final. With original V1 and revisions V2 (final) and V3
        /// (not final), only V2 stays.
        /// </summary>
        private void RechercherVisitesCompleted()
        {
            ApplicationViewModel.Instance.BusyContent = null;
            this.LesVisites.Clear();
            foreach (var meuble in this.ListMeuble)
            {
                foreach (var oVisite in meuble.Visites)
                {
                    oVisite.Denomination = this.GetInfosVisite(oVisite, meuble);
                    if (oVisite.VisiteReferenceID != null)
                    {
                        if (oVisite.VisiVersionFinale == true)
                            this.LesVisites.Add(oVisite);
                    }
                    else if (!meuble.Visites.Any(v => v.VisiteReferenceID.GetValueOrDefault() == oVisite.VisiteID && v.VisiVersionFinale == true))
                        this.LesVisites.Add(oVisite);
                }
            }
            this.MettreAJourLesVisitesAAfficher();
        }

        /// <summary>
        /// Builds a label of the form "owner agent - town - address - date - file number". Owner
        /// and agent are appended with no separator between them. The town is appended even when
        /// empty. The first address line wins over the second, and empty parts add no separator.
        /// </summary>
        public string GetInfosVisite(FactureVisiteDto factureVisiteDto, FactureMeubleDto factureMeubleDto)
        {
            StringBuilder sb = new StringBuilder();
            if (factureMeubleDto.Proprietaire != null)
                sb.Append(GetInfosContact(factureMeubleDto.Proprietaire));

            if (factureMeubleDto.Mandataire != null)
                sb.Append(GetInfosContact(factureMeubleDto.Mandataire));

            if (sb.Length > 0)
                sb.Append(" - ");
            sb.Append(factureVisiteDto.CommNom);

            if (!string.IsNullOrEmpty(factureVisiteDto.MeubAdresse1))
            {
                if (sb.Length > 0)
                    sb.Append(" - ");
                sb.Append(factureVisiteDto.MeubAdresse1);
            }
            else if (!string.IsNullOrEmpty(factureVisiteDto.MeubAdresse2))
            {
                if (sb.Length > 0)
                    sb.Append(" - ");
                sb.Append(factureVisiteDto.MeubAdresse2);
            }
            if (factureVisiteDto.VisiDate != null)
            {
                if (sb.Length > 0)
                    sb.Append(" - ");
                sb.Append(factureVisiteDto.VisiDate.Value.ToShortDateString());
            }
            if (!string.IsNullOrEmpty(factureVisiteDto.VisiNumeroDossier))
            {
                if (sb.Length > 0)
                    sb.Append(" - ");
                sb.Append(factureVisiteDto.VisiNumeroDossier);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A company name, when present, stands alone. Otherwise civility, first name and last name
        /// are joined by single spaces, skipping empty parts.
        /// </summary>
        public string GetInfosContact(Contact contact)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(contact.ContRaisonSociale))
                sb.Append(contact.ContRaisonSociale);
            else
            {
                if (!string.IsNullOrEmpty(contact.ContCivilite))
                    sb.Append(contact.ContCivilite);
                if (!string.IsNullOrEmpty(contact.ContPrenom))
                {
                    if (sb.Length > 0)
                        sb.Append(" ");
                    sb.Append(contact.ContPrenom);
                }
                if (!string.IsNullOrEmpty(contact.ContNom))
                {
                    if (sb.Length > 0)
                        sb.Append(" ");
                    sb.Append(contact.ContNom);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds the tree of line view models from the flat DTO list. Lines without a parent
        /// become top-level lines.
        /// </summary>
        protected void ChargerLigneFacture()
        {
            if (this._FactureDTO.LigneFactureDTOs != null)
            {
                // Sets the counter to the highest loaded ID; an empty list sets 1.
                IndiceNouvelleLigneForfait = _FactureDTO.LigneFactureDTOs.Any() ? _FactureDTO.LigneFactureDTOs.Max(x => x.LigneFactureID) : 1;

                foreach (var LigneFactureDTO in _FactureDTO.LigneFactureDTOs.Where(x => x.LignParenteID == null).ToList())
                {
                    LigneFactureViewModel LigneFactureProduitViewModel = new LigneFactureViewModel(LigneFactureDTO, this);
                    // Children are the lines pointing to this one as parent, plus this line itself
                    // when it carries a visit. Such a line therefore also shows up in its own
                    // visit list.
                    var rr = _FactureDTO.LigneFactureDTOs.Where(x => (x.LignParenteID == LigneFactureDTO.LigneFactureID) || (x.LigneFactureID == LigneFactureDTO.LigneFactureID && x.VisiteID != null)).Select(li => new LigneFactureViewModel(li, this, LigneFactureProduitViewModel));
                    LigneFactureProduitViewModel.LesVisites = new ObservableCollection<LigneFactureViewModel>(rr);
                    this.LesLignesFactures.Add(LigneFactureProduitViewModel);
                }
            }
        }

        public IMvxCommand FacturerCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Facturer();
                });
            }
        }

        /// <summary>
        /// Same path as Enregistrer, except the DTO asks the server to generate the number. The
        /// replaced DTO then holds that number, so FactNumero and the action flags are raised
        /// afterwards.
        /// </summary>
        private async Task Facturer()
        {
            bool valider = this.OnVerifierInfos();
            if (valider)
            {
                this._FactureDTO.GenererNumeroFacture = true;
                await this.OnEnregistrerSuiteAsync();
                "Facturé avec succès".Toast(UserDialogsExtensions.eToastType.Ok);

                this.RaisePropertyChanged(() => FactNumero);
                this.RaisePropertyChanged(() => PeutFacturer);
                this.RaisePropertyChanged(() => NonFacture);
                this.RaisePropertyChanged(() => PeutEnregistrer);
            }
        }

        /// <summary>
        /// Waits for the save to finish, and returns false when validation fails.
        /// </summary>
        public override async Task<bool> SaveBusiness()
        {
            // Validation failure stops the save before anything is sent.
            if (!this.OnVerifierInfos())
                return false;
            await this.Enregistrer();
            return true;
        }

        public IMvxCommand EnregistrerCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Enregistrer();
                });
            }
        }

        /// <summary>
        /// The confirmation toast is shown only when validation passes and the save completes.
        /// </summary>
        private async Task Enregistrer()
        {
            // GenererNumeroFacture is reset to false, so a plain save never asks for a number,
            // even after an earlier invoicing.
            bool valider = this.OnVerifierInfos();
            if (valider)
            {
                this._FactureDTO.GenererNumeroFacture = false;
                await this.OnEnregistrerSuiteAsync();
                "Enregistrement effectué".Toast(UserDialogsExtensions.eToastType.Ok);
            }
        }

        /// <summary>
        /// Stamps the current normal VAT rate and flattens the line tree into the DTO. The DTO is
        /// then replaced with the server's returned copy, so later reads show server values such as
        /// the new ID or number.
        /// </summary>
        private async Task OnEnregistrerSuiteAsync()
        {
            this._FactureDTO.FactTxTVA1 = ApplicationViewModel.Instance.TauxNormalTVA;
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            List<LigneFactureDTO> LigneFactureDTOs = new List<LigneFactureDTO>();
            // The list is filled depth-first, so each line is followed directly by its children.
            this.ConstruireListeLigneFactureDto(ref LigneFactureDTOs, this.LesLignesFactures.ToList());
            _FactureDTO.LigneFactureDTOs = LigneFactureDTOs;
            this._FactureDTO = await this._ApiFacturationManager.Enregistrer(this._FactureDTO);
            ApplicationViewModel.Instance.BusyContent = null;

            await this.RaisePropertyChanged(() => FactureExiste);
            await this.RaisePropertyChanged(() => URLImprimer);
            await this.RaisePropertyChanged(() => URLDuplicata);
            await this.UpdateIsMaj(false);
        }

        public IMvxCommand DuplicataCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await onDuplicata();
                });
            }
        }

        /// <summary>
        /// Opens the duplicate document for the current invoice ID in the system browser. An
        /// unsaved invoice sends Guid.Empty.
        /// </summary>
        private async Task onDuplicata()
        {
            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Duplicata")
                .UriCombine(_FactureDTO.FactureID.ToString()));
        }

        public IMvxCommand ImprimerCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await onImprimer();
                });
            }
        }

        /// <summary>
        /// Opens the invoice document endpoint for the current ID in the browser.
        /// </summary>
        private async Task onImprimer()
        {


            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Facture")
                .UriCombine(_FactureDTO.FactureID.ToString()));
        }

        public IMvxCommand ImprimerCommandWord
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await onImprimerWord();
                });
            }
        }

        /// <summary>
        /// Opens the word-processing version of the invoice in the browser.
        /// </summary>
        private async Task onImprimerWord()
        {

            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/FactureWord")
                .UriCombine(_FactureDTO.FactureID.ToString()));
        }

        /// <summary>
        /// Recursive and depth-first: line A with visits A1 and A2, followed by line B, gives A,
        /// A1, A2, B. An empty list ends the recursion.
        /// </summary>
        private void ConstruireListeLigneFactureDto(ref List<LigneFactureDTO> LigneFactureDTOs, List<LigneFactureViewModel> lesLignesFactures)
        {
            if (lesLignesFactures.Any())
            {
                foreach (LigneFactureViewModel LigneFactureVM in lesLignesFactures)
                {
                    LigneFactureDTOs.Add(LigneFactureVM.LigneFactureDto);
                    this.ConstruireListeLigneFactureDto(ref LigneFactureDTOs, LigneFactureVM.LesVisites.ToList());
                }
            }
        }

        /// <summary>
        /// Checks only top-level lines, in order, and stops at the first fault with a toast:
        /// quantity not zero, then product chosen, then label filled. An invoice with no lines
        /// passes.
        /// </summary>
        private bool OnVerifierInfos()
        {
            foreach (var ligneFacture in this.LesLignesFactures)
            {
                if (ligneFacture.LignQte == 0)
                {
                    UserDialogs.Instance.Toast("Ligne de facture : la quantité est obligatoire");
                    return false;
                }
                if (ligneFacture.Produit == null)
                {
                    UserDialogs.Instance.Toast("Ligne de facture : la référence est obligatoire");
                    return false;
                }
                if (string.IsNullOrEmpty(ligneFacture.LignLibelle))
                {
                    UserDialogs.Instance.Toast("Ligne de facture : le libellé est obligatoire");
                    return false;
                }
            }
            return true;
        }

        public IMvxCommand VoirFicheMandataire
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await OnVoirFicheMandataire();
                });
            }
        }
        /// <summary>
        /// Needs a selected owner. It loads that contact in full, then navigates to the owner
        /// detail page with it.
        /// </summary>
        private async Task OnVoirFicheMandataire()
        {
            var contact = await this.ContactManager.GetContact(ProprietaireSelectionne.ContID);
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(contact);
        }
    }
}
