/*
 * Row view model for one contact in the owners list, built on a ContactDTO: it formats the
 * contact's name, phone and extraction details, and exposes commands to edit, delete, extract to
 * the mobile store and synchronise back. Commands wrap their handlers in SafeExecuteAsync, confirm
 * through UserDialogsExtensions.ConfirmAsync, call ContactManager or
 * ReparationVisiteOrphelineHelper, then call Parent.LoadProprietaires so the list reloads. The
 * action flags combine ApplicationViewModel.Instance.IsLocal and EstRedacteur with the DTO's
 * ExisteOffline and ContExtraction markers, following the same rules as the meublé rows.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using Serilog;
using System.Linq;
using static Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    public class ElementListeProprietairesViewModel : BaseViewModel
    {
        private LesProprietairesViewModel Parent;
        private ContactDTO ContactDTO;
        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;
        /// <summary>
        /// Keeps the parent list for reloading after delete, extract and synchronise, plus the
        /// contact manager used by those commands.
        /// </summary>
        public ElementListeProprietairesViewModel(LesProprietairesViewModel parent, ContactDTO contactDTO
            , IContactManager contactmanager, IMeubleManager meublemanager) : base()
        {
            Parent = parent;
            ContactManager = contactmanager;
            MeubleManager = meublemanager;
            ContactDTO = contactDTO;
        }

        public Guid Id => ContactDTO.ContactID;

        /// <summary>
        /// Last name is uppercased when present, then joined to the first name. Example: "dupont"
        /// and "Jean" give "DUPONT Jean"; a null last name gives " Jean".
        /// </summary>
        public string ContNom => ContactDTO.ContNom?.ToUpper() + " " + ContactDTO.ContPrenom;
        public string ContRaisonSociale => ContactDTO.ContRaisonSociale;
        /// <summary>
        /// The mobile number is preferred and the landline is used only when the mobile is null or
        /// empty; both go through ToPhoneNumber.
        /// </summary>
        public string Telephone
        {
            get
            {
                if (string.IsNullOrEmpty(ContactDTO.ContPortable))
                    return ContactDTO.ContTelephone.ToPhoneNumber();
                else
                    return ContactDTO.ContPortable.ToPhoneNumber();
            }
        }
        public string ContEmail => ContactDTO.ContEmail;
        public string ContCommNom => ContactDTO.ContCommNom?.ToUpper();
        public bool ContExtraction => ContactDTO.ContExtraction.GetValueOrDefault();
        
        /// <summary>
        /// When extracted, always returns the text; if the extracting user is not cached, the
        /// interpolated name is empty, giving "... par " with no name.
        /// </summary>
        public string ContExtractionDate
        {
            get
            {
                if (ContactDTO.ContExtraction.GetValueOrDefault())
                {
                    var infoUtilisateur = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == ContactDTO.ContExtractionUtilisateurID);
                    return $"Extrait le {ContactDTO.ContExtractionDate.Value.ToString("dd/MM/yyy")} par {infoUtilisateur?.NomPrenom}";
                }
                else
                {
                    return "";
                }
            }
        }
        public DateTime? DateCreation => ContactDTO.ContDateCreation;
        public string ContType => ContactDTO.ContType.ToDisplayNameString();

        public IMvxCommand ModifierContactCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(async () =>
                    {
                        await ModifierContact();
                    }, "ModifierContactCommand");
                });
            }
        }

        /// <summary>
        /// Loads the server contact, swaps in the local copy when an active offline copy exists and
        /// the local manager finds it, then opens the detail screen with the chosen contact.
        /// </summary>
        private async Task ModifierContact()
        {
            Contact contact = await ContactManager.GetContact(ContactDTO.ContactID);
            if (EstOfflineActif)
            {
                LocalContactManager LocalContactmanager = new LocalContactManager();
                var localContact = await LocalContactmanager.GetContact(ContactDTO.ContactID);
                if (localContact != null)
                    contact = localContact;
            }
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(contact);
        }

        public IMvxCommand SupprimerContactCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(async () =>
                    {
                        await SupprimerContact();
                    }, "SupprimerContactCommand");
                });
            }
        }
        
        /// <summary>
        /// Deletion only proceeds when the user confirms.
        /// </summary>
        public async Task SupprimerContact()
        {
            var result = await UserDialogsExtensions.ConfirmAsync(  "Confirmez-vous la suppression de ce contact et de tous ses meublés éventuels ?"
                                                                   + Environment.NewLine
                                                                   + "Si des factures ont été créées pour ce contact, la suppression ne sera pas possible.");
            if (result)
                await OnSupprimerSuite();
        }
        /// <summary>
        /// Unlike the meublé rows, there is no local-visit pre-check; the manager's
        /// eErreurSuppression result alone decides.
        /// </summary>
        private async Task OnSupprimerSuite()
        {
            var contact = await ContactManager.GetContact(ContactDTO.ContactID);
            ApplicationViewModel.Instance.BusyContent = "Suppression du contact...";
            var erreur = await ContactManager.Supprimer(contact);
            ApplicationViewModel.Instance.BusyContent = null;
            string message = string.Empty;
            switch (erreur)
            {
                case eErreurSuppression.ExisteMeublesExtraits:
                    message = "il existe des meublés extraits pour ce contact";
                    break;
                case eErreurSuppression.ExisteVisitesExtraites:
                    message = "il existe des visites extraites pour ce contact";
                    break;
                case eErreurSuppression.ExisteVisitesTerminees:
                    message = "il existe des visites terminées pour ce contact";
                    break;
                default:
                    break;
            }
            // Refusals are shown in a confirmation dialog whose answer is ignored; any result
            // other than the three listed reloads the list.
            if (!string.IsNullOrEmpty(message))
            {
                await UserDialogsExtensions.ConfirmAsync("Suppression impossible : " + message);
            }
            else
            {
                Parent.LoadProprietaires();
            }
        }

        /// <summary>
        /// The command is built from the method group; OnRecupererOfflineAsync applies
        /// SafeExecuteAsync itself.
        /// </summary>
        public IMvxCommand  RecupererOffline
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
                var result = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la récupération en mode mobile de ce contact");
                // false asks for the contact together with its meublés, as the busy text in
                // ExtractFromBaseAsync shows.
                if (result)
                    await ExtractFromBaseAsync(false);
            }, "OnRecupererOfflineAsync");
        }


        /// <summary>
        /// entiteSeule picks the busy text and is forwarded unchanged to ContactManager.Extract;
        /// the list reloads afterwards.
        /// </summary>
        public async Task ExtractFromBaseAsync(bool entiteSeule = false)
        {
            if (entiteSeule)
                ApplicationViewModel.Instance.BusyContent = $"Extraction du contact...";
            else
                ApplicationViewModel.Instance.BusyContent = $"Extraction du contact et de ses meublés...";

            await ContactManager.Extract(ContactDTO.ContactID, ApplicationViewModel.Instance.Session.User.UtilisateurID, entiteSeule);

            ApplicationViewModel.Instance.BusyContent = null;
            Parent.LoadProprietaires();
        }

        public IMvxCommand SynchroniserOnline
        {
            get
            {
                return new MvxAsyncCommand(OnSynchroniserOnlineAsync);
            }
        }

        /// <summary>
        /// Unlike the meublé rows, there is no precondition check here: confirmation alone triggers
        /// synchronisation.
        /// </summary>
        public Task OnSynchroniserOnlineAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                var result = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la mise à jour de glam pour ce contact");
                if (result)                
                    await SynchronizeIntoBaseAsync();
            }, "OnSynchroniserOnlineAsync");

        }

        /// <summary>
        /// Returns true only for a non-empty GUID whose bytes from index 4 onward are all zero;
        /// Guid.Empty returns false.
        /// </summary>
        public bool EstProvisoire(Guid? guid)
        {
            if (!guid.HasValue || guid.Value == Guid.Empty)
                return false;

            // Les octets strictement après l'offset donné
            return !guid.Value.ToByteArray().Skip(4).Any(b => b != 0);
        }

        /// <summary>
        /// Shows a busy text around the repair helper, keyed on the contact's provisional ID, then
        /// reloads the list.
        /// </summary>
        public async Task SynchronizeIntoBaseAsync()
        {
            ApplicationViewModel.Instance.BusyContent = $"Mise à jour de glam...";
            await ReparationVisiteOrphelineHelper.SynchroniserAvecReparation(eTypeSynchro.synchroContact, ContactDTO.ContactIDProvisoire.Value);
            ApplicationViewModel.Instance.BusyContent = null;
            Parent.LoadProprietaires();
        }
        public bool EstConsultable => !EstModifiable;

        /// <summary>
        /// Reads as (IsLocal ^ !EstOffline) &amp;&amp; EstRedacteur: editable in local mode when
        /// the contact is offline, or in online mode when it is not.
        /// </summary>
        public bool EstModifiable
        {
            get
            {
                return ApplicationViewModel.Instance.IsLocal ^ (!EstOffline) && ApplicationViewModel.Instance.EstRedacteur;
            }
        }
        /// <summary>
        /// Online mode gives true whenever EstModifiable holds; in local mode it reduces to
        /// ContactID == Guid.Empty.
        /// </summary>
        public bool EstSupprimable
        {
            get
            {
                if (EstModifiable)
                    return ApplicationViewModel.Instance.IsLocal ^ (ContactDTO.ContactID != Guid.Empty || !EstOffline);
                else
                    return false;
            }
        }

        /// <summary>
        /// An offline copy always counts as offline; otherwise ContExtraction decides, with null
        /// treated as false.
        /// </summary>
        public bool EstOffline
        {
            get
            {
                if (!ContactDTO.ExisteOffline)
                    return ContactDTO.ContExtraction.GetValueOrDefault();
                else
                    return true;
            }
        }
        public bool EstOnlineActif
        {
            get
            {
                return !EstOffline && EstModifiable;
            }
        }
        /// <summary>
        /// Online mode with an offline copy present, for a redacteur; ModifierContact uses this to
        /// choose the local copy.
        /// </summary>
        public bool EstOfflineActif
        {
            get
            {
                return !ApplicationViewModel.Instance.IsLocal
                    && EstOffline
                    && ContactDTO.ExisteOffline
                    && ApplicationViewModel.Instance.EstRedacteur;
            }
        }
        /// <summary>
        /// Offered only to administrators, in local mode, on an offline contact.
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
        public IMvxCommand VoirInfoExctraction
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(OnVoirInfoExctraction, "VoirInfoExctraction");
                });
            }
        }
        /// <summary>
        /// Shows ContExtractionDate as an information toast; the method contains no await and
        /// completes synchronously.
        /// </summary>
        public async Task OnVoirInfoExctraction()
        {
            ContExtractionDate.Toast(eToastType.Information);
        }




    }
}
