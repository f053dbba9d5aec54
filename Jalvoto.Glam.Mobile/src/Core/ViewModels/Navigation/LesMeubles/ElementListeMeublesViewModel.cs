/*
 * Row view model for one meublé in a list: it turns a MeubleListDTO into display strings, exposes
 * flags that decide which actions the row offers, and provides commands to edit, delete, extract
 * to the mobile store and synchronise back. Each command wraps its handler in SafeExecuteAsync,
 * usually asks for confirmation through UserDialogsExtensions.ConfirmAsync, calls the managers or
 * ReparationVisiteOrphelineHelper, then calls Parent.LoadMeubles so the list reloads. The flags
 * combine ApplicationViewModel.Instance.IsLocal and EstRedacteur with the DTO's ExisteOffline and
 * MeubExtraction markers, and EstOffline feeds most of the others.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques;
using MvvmCross.Commands;
using System.Collections.ObjectModel;
using System.Linq;
using static Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    public class ElementListeMeublesViewModel : BaseViewModel
    {
        /// <summary>
        /// Row of a commune picker; CodeInsee below reads CommuneID from whichever row is selected.
        /// </summary>
        public class ElementListeCommune
        {
            public string CodePostalID { get; set; }
            public string CommuneID { get; set; }
            public string Libelle { get; set; }

        }
        private ElementListeCommune _CommuneSelectionnee;
        /// <summary>
        /// Assigning the same instance again raises neither notification, because of the inequality
        /// check.
        /// </summary>
        public ElementListeCommune CommuneSelectionnee
        {
            get => _CommuneSelectionnee;
            set
            {
                if (_CommuneSelectionnee != value)
                {
                    SetProperty(ref _CommuneSelectionnee, value);
                    RaisePropertyChanged(() => CodeInsee); // pour que Insee puisse se mettre à jour
                }
            }
        }

        private ObservableCollection<ElementListeCommune> _ListeCommuneFiltrees;
        public ObservableCollection<ElementListeCommune> ListeCommuneFiltrees
        {
            get => _ListeCommuneFiltrees;
            set
            {
                if (_ListeCommuneFiltrees != value)
                {
                    SetProperty(ref _ListeCommuneFiltrees, value);
                }
            }
        }

        /// <summary>
        /// Null when no commune is selected, thanks to the null-conditional access.
        /// </summary>
        public string CodeInsee => CommuneSelectionnee?.CommuneID;

        /// <summary>
        /// DTO that every display property and flag below reads; it is assigned by the constructor
        /// that takes LesMeublesViewModel.
        /// </summary>
        private MeubleListDTO Meuble;
        /// <summary>
        /// List view model whose LoadMeubles is called after a deletion, an extraction or a
        /// synchronisation.
        /// </summary>
        private LesMeublesViewModel Parent;
        private readonly IMeubleManager MeubleManager;
        private readonly IContactManager ContactManager;
        private LesStatistiquesViewModel lesStatistiquesViewModel;
        private MeubleListDTO meubleListe;



        /// <summary>
        /// Constructor for rows of the meublé list: keeps the parent list, the DTO and the two
        /// managers used by the edit, delete and extraction commands.
        /// </summary>
        public ElementListeMeublesViewModel(LesMeublesViewModel parent, MeubleListDTO meuble
                        , IMeubleManager meubleManager, IContactManager contactManager) : base()
        {
            Parent = parent;
            Meuble = meuble;
            MeubleManager = meubleManager;
            ContactManager = contactManager;
        }

        public ElementListeMeublesViewModel(LesStatistiquesViewModel lesStatistiquesViewModel, MeubleListDTO x, IMeubleManager meubleManager)
        {
            this.lesStatistiquesViewModel = lesStatistiquesViewModel;
            meubleListe = x;
            MeubleManager = meubleManager;
        }


        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public Guid Id => Meuble.MeubleID;
        /// <summary>
        /// Name and first name are always joined, and the raison sociale is appended only when
        /// non-empty. Example: Nom "A", Prenom "B", RaisonSociale "C" gives "A B C"; without a
        /// raison sociale it gives "A B". A null part concatenates as an empty string.
        /// </summary>
        public string Proprietaire
        {
            get
            {

                if (!string.IsNullOrEmpty(Meuble.ProprietaireRaisonSociale))
                    return Meuble.ProprietaireNom + " " + Meuble.ProprietairePrenom + " " + Meuble.ProprietaireRaisonSociale;
                else
                    return Meuble.ProprietaireNom + " " + Meuble.ProprietairePrenom;
            }
        }
        /// <summary>
        /// Empty string rather than null when no mandataire raison sociale is set.
        /// </summary>
        public string Mandataire => Meuble.MandataireRaisonSociale ?? "";

        public Guid? ProprietaireId => Meuble.ProprietaireID;
        public Guid? MandataireId => Meuble.MandataireID;
        public string DenominationCommerciale => Meuble.DenominationCommerciale;
        /// <summary>
        /// A null extraction flag counts as false.
        /// </summary>
        public bool MeubExtraction => Meuble.MeubExtraction.GetValueOrDefault() ;
        /// <summary>
        /// Text shown by VoirInfoExctraction: date and extracting user on two lines, or an empty
        /// string when the meublé is not extracted.
        /// </summary>
        public string MeubExtractionDate
        {
            get
            {
                if (Meuble.MeubExtraction.GetValueOrDefault() == true)
                {
                    // Looks up the extracting user in the cached user list; if no user matches,
                    // the text falls through to an empty string even though the meublé is
                    // extracted.
                    var infoUtilisateur = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == Meuble.MeubExtractionUtilisateurID);
                    if (infoUtilisateur != null)
                    {
                        return $"Extrait le {Meuble.MeubExtractionDate.Value.ToString("dd/MM/yyy")}\r\npar {infoUtilisateur.NomPrenom}";
                    }
                }
                return "";   
            }
        }
        public string Adresse => Meuble.Adresse;
        public string Commune => Meuble.Commune;
        public int? ClassementEnCours => Meuble.ClassementEnCours;




        /// <summary>
        /// Each read of the getter builds a new command; the string is the name handed to
        /// SafeExecuteAsync along with the handler.
        /// </summary>
        public IMvxCommand ModifierMeubleCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(async () =>
                    {
                        await ModifierMeuble();
                    }, "ModifierMeubleCommand");
                });
            }
        }

        /// <summary>
        /// Opens the detail screen, preferring the locally stored copy over the server copy when
        /// the row has an active offline version.
        /// </summary>
        private async Task ModifierMeuble()
        {
            // The server copy is loaded first, keyed on MeubleIDProvisoire rather than MeubleID,
            // whether or not a local copy is used afterwards.
            Meuble meuble = await MeubleManager.GetMeuble(Meuble.MeubleIDProvisoire.Value);
            // The local copy replaces the loaded one only when the local manager finds it;
            // otherwise the server copy is shown.
            if (EstOfflineActif)
            {
                LocalMeubleManager localMeublemanager = new LocalMeubleManager();
                var meubleLocal = await localMeublemanager.GetMeuble(Meuble.MeubleIDProvisoire.Value);
                if (meubleLocal != null)
                    meuble = meubleLocal;
            }
            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(meuble);
        }
        public IMvxCommand SupprimerMeubleCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(async () =>
                    {
                        await OnSupprimer();
                        ;
                    }, nameof(SupprimerMeubleCommand));
                });

            }
        }
        /// <summary>
        /// Deletion only proceeds when the user confirms; declining leaves everything untouched.
        /// </summary>
        public async Task OnSupprimer(Action actionFin = null)
        {
            var result = await UserDialogsExtensions.ConfirmAsync(  "Confirmez-vous la suppression de ce meublé et de toutes ses visites éventuelles ?" 
                                                                    + Environment.NewLine 
                                                                    + "Si des factures ont été créées pour ce meublé, la suppression ne sera pas possible.");
            if (result)
            {
                await OnSupprimerSuite();
            }
        }

        public IMvxCommand VoirInfoExctraction
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(OnVoirInfoExctraction, nameof(VoirInfoExctraction));
                });
            }
        }
        /// <summary>
        /// Shows MeubExtractionDate as an information toast, so its text is empty when the meublé
        /// is not extracted or its extracting user is not cached. The method contains no await and
        /// completes synchronously.
        /// </summary>
        public async Task OnVoirInfoExctraction()
        {
            MeubExtractionDate.Toast(eToastType.Information);
        }
        /// <summary>
        /// Deletion is refused early when local visits point at this meublé; otherwise the manager
        /// decides, and the list is reloaded only when no refusal message was produced.
        /// </summary>
        private async Task OnSupprimerSuite()
        {
            Meuble oMeuble = await MeubleManager.GetMeuble(Meuble.MeubleIDProvisoire.Value);
            var locallVisiteManager = new Mobile.Core.Services.Manager.LocalVisiteManager();
            // Local visits are matched on MeubleIDProvisoire of the freshly loaded meublé; a null
            // or empty result lets deletion continue.
            var visites = await locallVisiteManager.GetListVisiteAvecMeuble(oMeuble.MeubleIDProvisoire);
            if (visites != null && visites.Any())
            {
                "Suppression impossible : il existe des visites rattachées à ce meublé en mode mobile".Toast(eToastType.Warning);
            }
            else
            {
                ApplicationViewModel.Instance.BusyContent = "Suppression du meublé...";
                // The outcome comes back as an eErreurSuppression value, and only the two cases
                // below turn it into a message.
                var erreur = await MeubleManager.Supprimer(oMeuble);
                ApplicationViewModel.Instance.BusyContent = null;
                string message = string.Empty;
                switch (erreur)
                {
                    case eErreurSuppression.ExisteVisitesExtraitesMeuble:
                        message = "il existe des visites extraites pour ce meublé";
                        break;
                    case eErreurSuppression.ExisteVisitesTermineesMeuble:
                        message = "il existe des visites terminées pour ce meublé";
                        break;
                    default:
                        break;
                }
                // Any other returned value leaves the message empty and is treated as a completed
                // deletion, so the list reloads.
                if (!string.IsNullOrEmpty(message))
                {
                    $"Suppression impossible : {message}".Toast(eToastType.Warning);
                }
                else
                {
                    Parent.LoadMeubles();
                }
            }
        }


        /// <summary>
        /// True when either the owner ID or the mandataire ID is set and not Guid.Empty. Example:
        /// ProprietaireID = Guid.Empty with a non-empty MandataireID gives true; both null gives
        /// false.
        /// </summary>
        public bool EstSynchronisable
        {
            get
            {
                if (Meuble.ProprietaireID.HasValue && Meuble.ProprietaireID.Value != Guid.Empty)
                    return true;
                else if (Meuble.MandataireID.HasValue)
                    return Meuble.MandataireID.Value != Guid.Empty;
                else
                    return false;
            }
        }
        public bool EstSynchronisableEnLigne
        {
            get
            {
                // EstOfflineActif also requires not local mode, and a copy in the offline
                // store to push.
                return EstSynchronisable
                    && !ApplicationViewModel.Instance.IsLocal
                    && EstOfflineActif;
            }
        }

        public IMvxCommand RecupererOffline
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(async () =>
                    {
                        await onRecupererOffline();
                    }, nameof(RecupererOffline));
                });
            }
        }

        /// <summary>
        /// Extraction runs only after the user confirms.
        /// </summary>
        private async Task onRecupererOffline()
        {
                var result = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la récupération en mode mobile de cet établissement");
                if (result)                
                    await ExtractFromBaseAsync();                
        }
        public bool SelectionPourExtraction
        {
            get => _SelectionPourExtraction;
            set
            {
                SetProperty(ref _SelectionPourExtraction, value);
            }
        }

        private bool _SelectionPourExtraction;
        /// <summary>
        /// Extracts the meublé for the session user, then its owner or mandataire contact, then
        /// reloads the parent list.
        /// </summary>
        public async Task ExtractFromBaseAsync()
        {

            ApplicationViewModel.Instance.BusyContent = $"Extraction du meublé...";


            await MeubleManager.Extract(Meuble.MeubleID, ApplicationViewModel.Instance.Session.User.UtilisateurID, false);


            // extraire le propriétaire, à défaut le mandataire
            var contactid = (Meuble.ProprietaireID != null && Meuble.ProprietaireID != Guid.Empty) ? Meuble.ProprietaireID : Meuble.MandataireID;
            // contactid is null when the owner is null or Guid.Empty and MandataireID is null, and
            // then no contact is extracted. A Guid.Empty mandataire still passes this check.
            if (contactid != null)
            {
                // true is the value the contact list passes as entiteSeule when it extracts a
                // contact on its own.
                await ContactManager.Extract(contactid.Value, ApplicationViewModel.Instance.Session.User.UtilisateurID, true);
            }

            ApplicationViewModel.Instance.BusyContent = null;
            Parent.LoadMeubles();
        }

        public IMvxCommand SynchroniserOnline
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(async () =>
                    {
                        await OnSynchroniserOnline();
                        ;
                    }, nameof(SynchroniserOnline));
                });
            }
        }

        /// <summary>
        /// Refuses with an information dialog when neither owner nor mandataire is set; otherwise
        /// synchronises after confirmation.
        /// </summary>
        public async Task OnSynchroniserOnline()
        {
            if (!EstSynchronisable)
            {
                // The dialog only informs: its result is ignored and the method returns without
                // synchronising.
                await UserDialogsExtensions.ConfirmAsync("Vous devez effectuer la synchronisation au niveau du propriétaire et/ou du mandataire");
                return;
            }
            else
            {
                var result = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la mise à jour de glam pour ce meublé");
                if (result)                
                    await SynchronizeIntoBaseAsync();
            }
        }

        /// <summary>
        /// Returns true only for a non-empty GUID whose bytes from index 4 onward are all zero.
        /// Example: a byte array starting 01 00 00 00 followed by twelve zero bytes gives true; any
        /// non-zero byte at index 4 or later gives false, and Guid.Empty gives false.
        /// </summary>
        public bool EstProvisoire(Guid? guid)
        {
            if (!guid.HasValue || guid.Value == Guid.Empty)
                return false;

            // Les octets strictement après l'offset donné
            return !guid.Value.ToByteArray().Skip(4).Any(b => b != 0);
        }

        /// <summary>
        /// Synchronises this meublé by its provisional ID through the repair helper, then reloads
        /// the list.
        /// </summary>
        public async Task SynchronizeIntoBaseAsync()
        {
            await ReparationVisiteOrphelineHelper.SynchroniserAvecReparation(eTypeSynchro.synchroMeuble, Meuble.MeubleIDProvisoire.Value);
            Parent.LoadMeubles();
        }


        /// <summary>
        /// ^ binds tighter than &amp;&amp;, so this reads (IsLocal ^ !EstOffline) &amp;&amp;
        /// EstRedacteur: editable in local mode when the meublé is offline, or in online mode when
        /// it is not, and only for a redacteur.
        /// </summary>
        public bool EstModifiable
        {
            get
            {
                return ApplicationViewModel.Instance.IsLocal ^ (!EstOffline) && ApplicationViewModel.Instance.EstRedacteur;
            }
        }
        public bool EstConsultable => !EstModifiable;

        /// <summary>
        /// Within EstModifiable, online mode implies !EstOffline, so the parenthesis is true and
        /// the result is true. Local mode implies EstOffline, so the result becomes MeubleID ==
        /// Guid.Empty: in local mode only meublés with an empty MeubleID can be deleted.
        /// </summary>
        public bool EstSupprimable
        {
            get
            {
                if (EstModifiable)
                    return ApplicationViewModel.Instance.IsLocal ^ (Meuble.MeubleID != Guid.Empty || !EstOffline);
                else
                    return false;
            }
        }

        /// <summary>
        /// An offline copy always counts as offline; otherwise the extraction flag decides, with
        /// null treated as false.
        /// </summary>
        public bool EstOffline
        {
            get
            {
                if (!Meuble.ExisteOffline)
                    return Meuble.MeubExtraction.GetValueOrDefault();
                else
                    return true;
            }
        }
        /// <summary>
        /// True only when the row is editable online, i.e. not offline and EstModifiable.
        /// </summary>
        public bool EstOnlineActif
        {
            get
            {
                return !EstOffline && EstModifiable;
            }
        }
        /// <summary>
        /// Online mode with an offline copy present, for a redacteur; this is what routes
        /// ModifierMeuble to the local copy.
        /// </summary>
        public bool EstOfflineActif
        {
            get
            {
                return !ApplicationViewModel.Instance.IsLocal
                    && EstOffline && Meuble.ExisteOffline
                    && ApplicationViewModel.Instance.EstRedacteur;
            }
        }
        /// <summary>
        /// Offered only to administrators, in local mode, on an offline meublé.
        /// </summary>
        public bool AnnulerExtractionActif
        {
            get
            {
                return ApplicationViewModel.Instance.Session.User.Profil.Value == eProfilUtilisateur.Administrateur
                    && EstOffline
                    && ApplicationViewModel.Instance.IsLocal;
            }
        }
    }

}
