/*
 * Drives the home screen: it lists the signed-in user's visits in two grouped lists and edits a
 * memo shared by the user's organisation. The constructor picks the data sources, then starts two
 * loads without awaiting them: the visit lists and the memo. The in-progress search goes to the
 * API, or to device storage when the app runs locally. The "extracted" search always reads device
 * storage. Memo edits set IsMajEnCours, which EstModifie exposes; refreshing, saving or cancelling
 * clears it. ElementListeVisiteAccueilViewModel wraps one VisiteListDTO as a row and derives
 * display text and offline/editing flags from it and from app-wide state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Sentry;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Organisme;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    /// <summary>
    /// Empty type used only as the type argument of BaseViewModel for the view models in this file.
    /// </summary>
    public class Accueil
    {
    }
    [Navigation("Jalvoto.Glam.Mobile.Forms.Pages.AccueilView")]
    public class AccueilViewModel : BaseViewModel<Accueil>
    {
        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;
        private readonly IVisiteManager VisiteManager;
        /// <summary>
        /// Backed by the API in connected mode and replaced by local storage when IsLocal is true,
        /// so the in-progress list follows the app's mode.
        /// </summary>
        private readonly IVisiteManager VisiteEnCoursManager;

        private readonly ApiOrganismeManager ApiOrganismeManager;

        public AccueilViewModel() : base()
        {
            ApiOrganismeManager = new ApiOrganismeManager();
            ContactManager = new LocalContactManager();
            MeubleManager = new LocalMeubleManager();

            VisiteManager = new LocalVisiteManager();
            VisiteEnCoursManager = new ApiVisiteManager();
            if (ApplicationViewModel.Instance.IsLocal)
                VisiteEnCoursManager = new LocalVisiteManager();

            // Neither call is awaited: the constructor returns before the visits or the memo are
            // loaded, and the two loads may overlap.
            SafeExecuteAsync(async () =>
            {
                await LoadVisites();
            });

            SafeExecuteAsync(async () =>
            {
                await OnRafraichirMemo();
            });
        }

        /// <summary>
        /// Both searches use the same criteria. Local results feed ListeVisitesExtraites. Remote
        /// results are filtered again on UtilisateurID and feed ListeVisitesEnCours. Each list is
        /// grouped by ListeVisiteHelper.RegrouperVisites and assigned as a new collection, so a
        /// binding sees one property change instead of many item changes.
        /// </summary>
        public async Task LoadVisites()
        {
            var ListeVisiteEnCoursDto = new List<VisiteListDTO>(); //notre réponse DTO
            var ListeVisiteTerminerDto = new List<VisiteListDTO>(); //notre résponse sans filtre
            UserDialogsExtensions.ShowLoading("Chargement des visites ...");        // Message de chargement
            
            // Restricts both searches to in-progress visits on the new grids, in the current
            // organisation, with the signed-in user's ID as the technician.
            var critere = new CriteresVisite()
            {
                NouvellesGrilles = true,
                CritereEtat = (long)eStatutVisite.EnCours,
                CritereTechnicien = ApplicationViewModel.Instance.Session.User.UtilisateurID.ToString(),
                OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID
            };


            // Ramène les visites MonGlam
            ListeVisiteTerminerDto = await VisiteManager.Rechercher(critere);
            // Ramène toutes les visites glam Pro
            var visites = await VisiteEnCoursManager.Rechercher(critere);

            // Extrait les visites de l'utilisateur connecté
            ListeVisiteEnCoursDto = visites
                .Where(x => x.UtilisateurID == ApplicationViewModel.Instance.Session.User.UtilisateurID)
                .ToList();

            // Message de mise au viewmodel
            UserDialogsExtensions.ShowLoading("Mise en ViewModel des visites ...");
            // Bind des VisiteEnCours
            ListeVisitesEnCours = new ObservableCollection<ElementListeGroupementVisitesViewModel>(
                ListeVisiteHelper.RegrouperVisites(this, ListeVisiteEnCoursDto, MeubleManager, VisiteManager)
            );

            // Bind des VisiteExtraite
            ListeVisitesExtraites = new ObservableCollection<ElementListeGroupementVisitesViewModel>(
                ListeVisiteHelper.RegrouperVisites(this, ListeVisiteTerminerDto, MeubleManager, VisiteManager)
            );

            await UserDialogsExtensions.EndingLoading();
        }

        /// <summary>
        /// Rebuilds both lists whenever visits change; the reload is started and not awaited.
        /// </summary>
        public override void OnVisitesChanged()
        {
            SafeExecuteAsync(async () =>
            {
                await LoadVisites();
            });
        }

        public override Task<bool> SaveBusiness()
        {
            return base.SaveBusiness();
        }

        private ObservableCollection<ElementListeGroupementVisitesViewModel> _ListeVisitesEnCours;
        public ObservableCollection<ElementListeGroupementVisitesViewModel> ListeVisitesEnCours
        {
            get { return _ListeVisitesEnCours; }
            set
            {
                // Compares references, so a new collection with the same items still replaces the
                // old one and notifies the view.
                if (_ListeVisitesEnCours != value)
                {
                    SetProperty(ref _ListeVisitesEnCours, value, nameof(ListeVisitesEnCours));
                }
            }
        }

        private ObservableCollection<ElementListeGroupementVisitesViewModel> _ListeVisitesExtraites;
        public ObservableCollection<ElementListeGroupementVisitesViewModel> ListeVisitesExtraites
        {
            get { return _ListeVisitesExtraites; }
            set
            {
                if (_ListeVisitesExtraites != value)
                {
                    SetProperty(ref _ListeVisitesExtraites, value, nameof(ListeVisitesExtraites));
                }
            }
        }

        #region Memo

        public bool IsNotLocal => !ApplicationViewModel.Instance.IsLocal;
        /// <summary>
        /// Has no setter of its own, so each place that changes IsMajEnCours raises EstModifie by
        /// hand to refresh the view.
        /// </summary>
        public bool EstModifie => IsMajEnCours;

        private string _Memo = string.Empty;
        public string Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                // Carriage returns become line feeds before comparing, so "a\r\nb" is stored as
                // "a\nb". A value that differs only by the kind of line break does not mark the
                // memo as modified.
                if (_Memo != value?.Replace("\r\n", "\n").Replace("\r", "\n"))
                {
                    _Memo = value?.Replace("\r\n", "\n").Replace("\r", "\n");
                    IsMajEnCours = true;
                    RaisePropertyChanged(() => Memo);
                    RaisePropertyChanged(() => EstModifie);
                }
            }
        }
        public string MemoBase { get; set; }

        public IMvxCommand RafraichirMemo { get; set; }
        /// <summary>
        /// Runs only when the session has an organisation and the app is not local. It writes _Memo
        /// directly instead of Memo so the setter does not mark the memo as modified. MemoBase
        /// keeps the server text unchanged, line breaks included, as the value that cancelling
        /// restores. Any exception is sent to Sentry and swallowed, so the memo keeps its previous
        /// text.
        /// </summary>
        private async Task OnRafraichirMemo()
        {
            try
            {
                if (CheckOrganisme() && IsNotLocal)
                {
                    var criteres = new CriteresMemo()
                    {
                        OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.Value
                    };

                    // A null response leaves both MemoBase and the memo null.
                    var orga = await ApiOrganismeManager.LireMemo(criteres);

                    IsMajEnCours = false;
                    MemoBase = orga?.OrgaMemo;
                    _Memo = orga?.OrgaMemo?.Replace("\r\n", "\n").Replace("\r", "\n");

                    await RaisePropertyChanged(() => Memo);
                    await RaisePropertyChanged(() => EstModifie);
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Each read of this property builds a new command around the save.
        /// </summary>
        public IMvxCommand MemoEnregistrer
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await OnEnregistrerMemo();
                }));
            }
        }

        /// <summary>
        /// Sends the current, normalized memo text. MemoBase and the flag change only after
        /// EcrireMemo returns, so a failed write leaves the memo marked as modified and Cancel
        /// still returns to the last text loaded or saved.
        /// </summary>
        private async Task OnEnregistrerMemo()
        {
            if (!CheckOrganisme())
            {
                return;
            }

            var criteres = new CriteresMemo()
            {
                OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.Value,
                Memo = Memo
            };

            await ApiOrganismeManager.EcrireMemo(criteres);

            MemoBase = Memo;
            IsMajEnCours = false;
            "Mémo enregistré avec succès.".Toast(UserDialogsExtensions.eToastType.Information);

            await RaisePropertyChanged(() => EstModifie);
        }

        public IMvxCommand AnnulerMemo
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(OnAnnulerMemo));
            }
        }

        /// <summary>
        /// Assigning Memo goes through its setter, which sets IsMajEnCours again when the text
        /// differs. For example, the memo is "a", the user types "ab", and Cancel assigns "a": the
        /// setter flags a change, so the next line must clear it.
        /// </summary>
        private async Task OnAnnulerMemo()
        {
            Memo = MemoBase;
            IsMajEnCours = false;
            await RaisePropertyChanged(() => EstModifie);
        }

        /// <summary>
        /// Editing is allowed only for an editor in connected mode.
        /// </summary>
        public bool EstModifiable
        {
            get => ApplicationViewModel.Instance.EstRedacteur && !ApplicationViewModel.Instance.IsLocal;
        }

        /// <summary>
        /// Shows a toast and returns false when the session has no organisation. Callers run this
        /// check before reading OrganismeID.Value.
        /// </summary>
        private bool CheckOrganisme()
        {
            if (!ApplicationViewModel.Instance.Session.OrganismeID.HasValue)
            {
                ($"L'utilisateur '{ApplicationViewModel.Instance.Session.User.UtilNom}' n'est pas rattaché à un organisme").Toast(UserDialogsExtensions.eToastType.Information);
                return false;
            }

            return true;
        }

        #endregion

        #region Synchronisations

        public IMvxCommand SynchroniserTout
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await OnSynchroniserTout();
                }));
            }
        }

        /// <summary>
        /// After confirmation, it reads every local visit with empty criteria. Each visit whose
        /// reference ID is null or Guid.Empty is synchronized with repair, one at a time, using its
        /// provisional ID. The lists are then reloaded and the busy text cleared.
        /// </summary>
        public async Task OnSynchroniserTout()
        {
            if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la mise à jour de glam pour toutes les visites"))
            {
                ApplicationViewModel.Instance.BusyContent = "Synchronisation";

                var ListeVisitesEnCours = (await VisiteManager.Rechercher(new CriteresVisite()));

                var ListeerreurElement = ListeVisitesEnCours.Where(x => x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty);

                foreach (var element in ListeerreurElement)
                {
                    await ReparationVisiteOrphelineHelper.SynchroniserAvecReparation(eTypeSynchro.synchroVisite, element.VisiteIDProvisoire);
                }

                await SafeExecuteAsync(async () =>
                {
                    await LoadVisites();
                });

                ApplicationViewModel.Instance.BusyContent = null;
            }
        }

        #endregion
    }

    /// <summary>
    /// Row model for one visit. It holds the DTO, the parent home view model and a visit manager;
    /// every property reads the current DTO.
    /// </summary>
    public class ElementListeVisiteAccueilViewModel : BaseViewModel<Accueil>
    {
        private AccueilViewModel _Parent;
        private VisiteListDTO dto;

        private readonly IVisiteManager VisiteManager;

        public VisiteListDTO _dto
        {
            get
            {
                return dto;
            }
            set
            {
                if (dto != value)
                {
                    dto = value;
                }
            }
        }

        public ElementListeVisiteAccueilViewModel(AccueilViewModel parent, VisiteListDTO visiteListDTO, IVisiteManager visiteManager) : base()
        {
            _Parent = parent;
            _dto = visiteListDTO;
            VisiteManager = visiteManager;
        }

        public Guid VisiteId => _dto.VisiteID;

        public Guid MeubleId => _dto.MeubleID;

        /// <summary>
        /// For example, Proprietaire "DUPONT Jean" and Mandataire "ACME" give "DUPONT Jean / ACME";
        /// with no Mandataire only the owner is shown.
        /// </summary>
        public string Nom { get { if (!string.IsNullOrEmpty(Mandataire)) return $"{Proprietaire} / {Mandataire}"; return Proprietaire; } }
        /// <summary>
        /// The last name is upper-cased. Trim removes only outer spaces, so a missing first name
        /// leaves two spaces between the name and the company name.
        /// </summary>
        public string Proprietaire => $"{_dto.ProprietaireNom?.ToUpper()} {_dto.ProprietairePrenom} {_dto.ProprietaireRaisonSociale}".Trim();
        public string Mandataire => (_dto.MandataireRaisonSociale ?? "").Trim();

        public string Adresse => _dto.Adresse;

        public string Commune => _dto.Commune?.ToUpper() ?? "";

        /// <summary>
        /// In .NET the "/" in the format is replaced by the current culture's date separator; a
        /// missing date gives an empty string.
        /// </summary>
        public string DateVisite
        {
            get
            {
                if (!_dto.VisiDate.HasValue)
                    return "";

                return _dto.VisiDate.Value.ToString("dd/MM/yyyy");
            }
        }

        public string DateEdition
        {
            get
            {
                if (!_dto.VisiDateEdition.HasValue)
                    return "";

                return _dto.VisiDateEdition.Value.ToString("dd/MM/yyyy");
            }
        }

        public eStatutVisite? VisiStatut => _dto.VisiStatut;

        /// <summary>
        /// A requested rating of 3 shows as "3*"; no rating gives an empty string.
        /// </summary>
        public string ClassementDemande
        {
            get
            {
                if (!_dto.VisiClassementDemande.HasValue)
                    return "";

                return _dto.VisiClassementDemande.Value.ToString() + "*";
            }
        }

        public string ClassementObtenu
        {
            get
            {
                if (!_dto.VisiClassement.HasValue)
                    return "";

                return _dto.VisiClassement + "*";
            }
        }

        public string Etat => _dto.VisiStatut?.ToDisplayNameString();

        public IMvxCommand NavigateVisiteCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(NavigateVisite));
            }
        }

        public string DenominationCommerciale
        {
            get
            {
                if (_dto.DenominationCommerciale != null)
                {
                    return (string)_dto.DenominationCommerciale;
                }
                return "";
            }
        }



        /// <summary>
        /// Opens the visit through a new LesVisitesViewModel, passing the provisional ID and
        /// whether the offline copy should be used.
        /// </summary>
        private async Task NavigateVisite()
        {
            var LesVisitesViewModel = new LesVisitesViewModel();

            await LesVisitesViewModel.NavigateVisite(_dto.VisiteIDProvisoire, EstOfflineActif);
        }


        /// <summary>
        /// True when an offline copy exists or the visit is flagged as extracted; a null extraction
        /// flag counts as false. Otherwise the row counts as offline only when it is both the main
        /// version and the main offline version.
        /// </summary>
        public bool EstOffline
        {
            get
            {
                if (!_dto.ExisteOffline) {

                    if (!_dto.VisiExtraction.GetValueOrDefault())
                    {
                        return _dto.isVersionPrincipale && _dto.isVersionPrincipaleOffline;
                    }                   
                }            
                return true;
                }
        }

        /// <summary>
        /// ExisteOffline already makes EstOffline true. The row also needs connected mode and the
        /// editor role.
        /// </summary>
        public bool EstOfflineActif => !ApplicationViewModel.Instance.IsLocal && EstOffline && _dto.ExisteOffline && ApplicationViewModel.Instance.EstRedacteur;

        public bool EstModifiable
        {
            get
            {
                // Also rules out rows whose main version is offline.
                return EstModifiableHorsTermine && !_dto.isVersionPrincipaleOffline;
            }
        }

        public bool EstConsultable => !EstModifiable;

        /// <summary>
        /// Here &amp;&amp; binds more loosely than ^, so this reads (IsLocal XOR !EstOffline)
        /// &amp;&amp; EstRedacteur. In connected mode a row that is not offline gives false ^ true
        /// = true. An offline row gives false. In local mode the result flips: offline rows are
        /// editable and the others are not. In every case the user must be an editor.
        /// </summary>
        public bool EstModifiableHorsTermine => ApplicationViewModel.Instance.IsLocal ^ !EstOffline && (ApplicationViewModel.Instance.EstRedacteur);
    }


}
