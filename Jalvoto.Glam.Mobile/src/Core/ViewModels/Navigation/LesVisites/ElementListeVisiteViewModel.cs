/*
 * Builds one row of the visit list from a `VisiteListDTO`: it formats the owner, dates and
 * ratings, and it derives action flags by combining the DTO's offline markers with the
 * application's local mode, editor role and profile. Commands send navigation and deletion to the
 * parent `LesVisitesViewModel`. Extraction goes through the visit, meuble and contact managers,
 * and synchronization goes through a repair helper. After an extraction or a synchronization, the
 * parent list is reloaded.
 */
using MvvmCross.Commands;
using System;
using System.Linq; 
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class ElementListeVisiteViewModel : BaseViewModel
    {
        #region Members

        /// <summary>
        /// The owning list, used for navigation, for deletion and for reloading after an extraction
        /// or a synchronization.
        /// </summary>
        private readonly LesVisitesViewModel Parent;
        /// <summary>
        /// The only data source for the row; properties read it on each get and raise no change
        /// notifications.
        /// </summary>
        private readonly VisiteListDTO _dto;
        private readonly IVisiteManager VisiteManager;
        private readonly IMeubleManager MeubleManager;
        private readonly IContactManager ContactManager;

        #endregion

        #region k-Lifecycle

        public ElementListeVisiteViewModel(LesVisitesViewModel parent, VisiteListDTO visiteListDTO, IVisiteManager visiteManager,IMeubleManager meubleManager, IContactManager contactManager)
        {
            Parent = parent;
            _dto = visiteListDTO;
            VisiteManager = visiteManager;
            MeubleManager = meubleManager;
            ContactManager = contactManager;
        }

        #endregion

        #region Properties
        public Guid VisiteId
        {
            get { return _dto.VisiteID; }
        }

        public Guid MeubleId
        {
            get { return _dto.MeubleID; }
        }

        /// <summary>
        /// Returns the owner alone, or "owner / agent" when the agent text is not empty, for
        /// example "NOM Prenom / Agence".
        /// </summary>
        public string Nom
        {
            get
            {
                if(string.IsNullOrEmpty(Mandataire) == false)
                {
                    return $"{Proprietaire} / {Mandataire}";
                }
                return Proprietaire;
            }
        }
        public string Proprietaire
        {
            get
            {
                // Only the last name is upper-cased, and null parts become empty strings. `Trim`
                // removes only the outer spaces, so a last name "A" with no first name and company
                // name "B" gives "A  B", with two inner spaces.
                return $"{(_dto.ProprietaireNom ?? string.Empty).ToUpper()} {_dto.ProprietairePrenom ?? string.Empty} {_dto.ProprietaireRaisonSociale ?? string.Empty}".Trim();
            }
        }
        public string Mandataire
        {
            get
            {
                return $"{_dto.MandataireRaisonSociale ?? string.Empty}".Trim();
            }
        }
        public string Adresse
        {
            get { return _dto.Adresse; }
        }
        public string Commune
        {
            get { return (_dto.Commune ?? string.Empty).ToUpper(); }
        }
        public string DateVisite
        {
            get
            {
                if (_dto.VisiDate == null)
                {
                    return string.Empty;
                }
                return _dto.VisiDate.Value.ToString("dd/MM/yyyy");
            }
        }
        public string DateEdition
        {
            get
            {
                return _dto.VisiDateEdition == null ? "" : _dto.VisiDateEdition.Value.ToString("dd/MM/yyyy");
            }
          
        }
        public eStatutVisite? VisiStatut
        {
            get
            {
                return _dto.VisiStatut;
            }
        }
        public string ClassementDemande
        {
            get
            {
                if(_dto.VisiClassementDemande == null)
                    return "";
                // Appends a star to the rating, so 3 gives "3*"; a null rating gives an empty
                // string.
                return _dto.VisiClassementDemande.Value + "*";
            }
        }

        public string ClassementObtenu
        {
            get
            {
                if (_dto.VisiClassement == null)
                    return "";
                return _dto.VisiClassement + "*";
            }
        }
        public string Etat
        {
            get { return _dto.VisiStatut?.ToDisplayNameString(); }
        }

        public IMvxCommand NavigateVisiteCommand
        {
            get
            {
                // Each read of the property creates a new command object.
                return new MvxAsyncCommand(() => SafeExecuteAsync(NavigateVisite, "NavigateVisiteCommand"));
            }
        }
        public string DenominationCommerciale
        {
            get
            {
                return _dto.DenominationCommerciale as string;
            }
        }

        public string Type
        {
            get
            {
                // Picks one of three glyph strings: one for `Villages` and `TourismeRural`, one
                // for `Hotel`, `Residence` and the RME grids, and a third for any other grid,
                // including null.
                switch (_dto.VisiGrille)
                {
                    case eGrilleVisite.Villages:
                    case eGrilleVisite.TourismeRural:
                        return "\uF236";
                    case eGrilleVisite.Hotel:
                    case eGrilleVisite.Residence:
                    case eGrilleVisite.RMEMEUBLE:
                    case eGrilleVisite.RMECARACTERE:
                    case eGrilleVisite.RMEUR:
                    case eGrilleVisite.RMELIC:
                    case eGrilleVisite.RMEPLEIN_AIR:
                    case eGrilleVisite.RMEMEUBLE1980:
                    case eGrilleVisite.RMEHor_Classement:
                    case eGrilleVisite.RMEMeublesOuHorClassement:
                    case eGrilleVisite.RMEPlusCommission:
                    case eGrilleVisite.RMECaractereSansRel:
                        return "\uF206";
                    default:
                        return "\uF4B8";
                }
            }
        }

        private async Task NavigateVisite()
        {
            // Navigates by the provisional ID, not `VisiteId`, and passes whether the offline copy
            // is active.
            await Parent.NavigateVisite(_dto.VisiteIDProvisoire, EstOfflineActif);            
        }


        public IMvxCommand RecupererOffline
        {
            get
            {                 
                return new MvxAsyncCommand(OnRecupererOfflineAsync);
            }
        }

        private Task OnRecupererOfflineAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ExtractFromBaseAsync();
            }, "OnRecupererOfflineAsync");
        }

        public IMvxCommand SupprimerVisiteCommand
        {
            get
            {
                return new MvxAsyncCommand(SupprimerVisiteAsync);
            }
        }

        private Task SupprimerVisiteAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                // The parent deletes the visit only after the user confirms.
                if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la supression de cette visite?"))
                {
                    await Parent.SupprimerVisiteAsync(VisiteId);
                }
            }, "SupprimerVisiteAsync");
        }

        /// <summary>
        /// Extracts the visit, its meuble and then one contact, all for the current user, showing
        /// busy text during the work and reloading the parent list at the end.
        /// </summary>
        public async Task ExtractFromBaseAsync()
        {
            ApplicationViewModel.Instance.BusyContent = "Extraction de la visite...";

            await VisiteManager.Extract(_dto.VisiteID, ApplicationViewModel.Instance.Session.User.UtilisateurID);
            await MeubleManager.Extract(_dto.MeubleID, ApplicationViewModel.Instance.Session.User.UtilisateurID, true);

            // Prefers the owner, unless its ID is null or `Guid.Empty`; otherwise uses the agent.
            // When both are missing, no contact is extracted.
            var contactId = (_dto.ProprietaireID != null && _dto.ProprietaireID != Guid.Empty) ? _dto.ProprietaireID : _dto.MandataireID;
            if (contactId != null)
            {
                await ContactManager.Extract(contactId.Value, ApplicationViewModel.Instance.Session.User.UtilisateurID, true);
            }

            ApplicationViewModel.Instance.BusyContent = null; 
            Parent.LoadVisites();
        }

        public bool EstSupprimable
        {
            get
            {
                // A visit that is finished, or one held offline, cannot be
                // deleted. A null status compares false, so it is not deletable either.
                return VisiStatut < eStatutVisite.Termine && EstOffline == false;
            }
        }

        public bool EstOffline
        {
            // Any one of three DTO signals marks the visit as offline: a local copy, an extraction
            // flag, or a principal version that is itself offline.
            get { return _dto.ExisteOffline || _dto.VisiExtraction == true || (_dto.isVersionPrincipale == true && _dto.isVersionPrincipaleOffline == true); }
        }

        public bool EstOffLineNonSupprimable
        {
            // `EstSupprimable` is false whenever `EstOffline` is true, so this yields the same
            // value as `EstOffline`.
            get { return this.EstOffline && !EstSupprimable; }
        }

        public bool EstOnlineActif
        {
            get { return !EstOffline && ApplicationViewModel.Instance.EstRedacteur; }
        }

        public bool EstOnlineActifAndExtractable
        {
            // Also requires a grid that is set and is not `Chambre`.
            get { return !EstOffline && ApplicationViewModel.Instance.EstRedacteur && _dto.VisiGrille != null && _dto.VisiGrille != eGrilleVisite.Chambre; }
        }

        public bool EstOfflineActif
        {
            // Requires `ExisteOffline` itself, so the extraction flag alone is not enough, and it
            // applies only outside local mode and for editors.
            get { return !ApplicationViewModel.Instance.IsLocal && EstOffline && _dto.ExisteOffline && ApplicationViewModel.Instance.EstRedacteur; }
        }

        public bool AnnulerExtractionActif
        {
            // Limited to administrators working outside local mode on a visit that is offline.
            get { return ApplicationViewModel.Instance.Session.User.Profil.Value == eProfilUtilisateur.Administrateur && EstOffline == true && !ApplicationViewModel.Instance.IsLocal; }
        }

        public bool EstModifiable
        {
            // Narrows `EstModifiableHorsTermine` by excluding visits whose principal version is
            // offline.
            get { return EstModifiableHorsTermine && !_dto.isVersionPrincipaleOffline; }
        }

        public bool EstConsultable
        {
            get { return !EstModifiable; }
        }

        public bool EstModifiableHorsTermine
        {
            // The XOR is true when the local mode matches the offline state: local mode with an
            // offline visit, or online mode with an online visit. The two mixed cases give false.
            get { return (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur; }
        }

        public IMvxCommand VoirInfoExctraction
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(OnVoirInfoExctraction, "VoirInfoExctraction"));
            }
        }

        public bool EstSynchronisable
        {
            get
            { 
                // A visit with an empty `MeubleID` cannot be synchronized.
                return _dto.MeubleID != Guid.Empty;
            }
        }

        public bool EstSynchronisableEnLigne
        {
            get
            {
                // Requires a principal version, a meuble ID, online mode and the
                // administrator-on-offline-visit condition from `AnnulerExtractionActif`.
                return _dto.isVersionPrincipale && EstSynchronisable && !ApplicationViewModel.Instance.IsLocal && AnnulerExtractionActif;
            }
        }
        
        public async Task OnVoirInfoExctraction()
        {
            // Shows the extraction text as an information toast; nothing inside the method is
            // awaited.
            VisiExtractionDate.Toast(UserDialogsExtensions.eToastType.Information);
        }

        public bool VisiExtraction
        {
            get
            {
                return _dto.VisiExtraction ?? false;
            }
        }

        public string VisiExtractionDate
        {
            get
            {
                if (_dto.VisiExtraction ?? false)
                {
                    // Looks up the name of the extracting user in the cached user list by
                    // `VisiExtractionUtilisateurID`.
                    var utilisateur = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == _dto.VisiExtractionUtilisateurID);

                    return "Extrait le " + _dto.VisiExtractionDate.Value.ToString("dd/MM/yyy") + "\r\npar " + utilisateur.NomPrenom;
                }

                // A visit that is not extracted shows no extraction text.
                return "";
            }
        }

        public IMvxCommand SynchroniserOnline
        {
            get
            {
                return new MvxAsyncCommand(OnSynchroniserOnlineAsync);
            }
        }

        public Task OnSynchroniserOnlineAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                // Synchronization runs only after the user confirms.
                if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la mise à jour de glam pour cette visite"))
                {
                    await SynchronizeIntoBaseAsync();
                }
            }, "OnSynchroniserOnlineAsync");
        }

        public async Task SynchronizeIntoBaseAsync()
        {
            // Synchronizes by the provisional ID using the visit synchronization type, with the
            // helper's repair handling, and then reloads the list.
            await ReparationVisiteOrphelineHelper.SynchroniserAvecReparation(eTypeSynchro.synchroVisite, _dto.VisiteIDProvisoire);

            Parent.LoadVisites();
        }
        #endregion
    }
}
