/*
 * Presents one contact row in the owners list, with display text and commands to open, delete,
 * extract to mobile mode or push a contact back. Each row wraps a ContactDTO and uses the contact
 * and rental managers handed in by its parent list. Each action that changes data ends by calling
 * the parent's LoadProprietaires, so all rows are rebuilt from fresh data. Delete, extract and
 * sync first ask for confirmation, and the dialog callback does the work while
 * ApplicationViewModel.Instance.BusyContent shows progress. The Est* flags combine the app's local
 * mode, the contact's offline state and the editor right to decide which actions the view enables.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Acr.UserDialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using System.Collections.Generic;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    public class ElementListeProprietairesViewModel: BaseViewModel
    {
        /// <summary>
        /// The owning list; after a delete, extract or sync its LoadProprietaires is called so this
        /// row and its siblings are replaced by freshly loaded ones.
        /// </summary>
        private LesProprietairesViewModel Parent;
        private ContactDTO ContactDTO;

        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;
        /// <summary>
        /// The managers come from the parent, so a row uses the same API or local implementations
        /// that the list chose for its mode.
        /// </summary>
        public ElementListeProprietairesViewModel(LesProprietairesViewModel parent, ContactDTO contactDTO, IContactManager contactmanager, IMeubleManager meublemanager)
        {
            Parent = parent;

            ContactManager = contactmanager;
            MeubleManager = meublemanager;
            ContactDTO = contactDTO;
        }

        public Guid Id => ContactDTO.ContactID;

        /// <summary>
        /// Upper-cased last name, a space, then first name; a null last name leaves a leading space
        /// because string concatenation treats null as empty.
        /// </summary>
        public string ContNom => ContactDTO.ContNom?.ToUpper() + " " + ContactDTO.ContPrenom;
        public string ContRaisonSociale => ContactDTO.ContRaisonSociale;
        /// <summary>
        /// Prefers the mobile number and falls back to the landline only when the mobile is null or
        /// empty.
        /// </summary>
        public string Telephone => String.IsNullOrEmpty(ContactDTO.ContPortable) ? ContactDTO.ContTelephone.ToPhoneNumber() : ContactDTO.ContPortable.ToPhoneNumber();
        public string ContEmail => ContactDTO.ContEmail;
        public string ContCommNom => ContactDTO.ContCommNom?.ToUpper();

        public bool ContExtraction => ContactDTO.ContExtraction.GetValueOrDefault();
        public string ContExtractionDate
        {
            get
            {
                // When the flag is set, ContExtractionDate must hold a value, because .Value on an
                // empty nullable throws.
                if (ContactDTO.ContExtraction.GetValueOrDefault())
                {
                   // Looks up who extracted the contact in the cached user list; if no user
                   // matches, the text simply ends with "par ".
                   var user = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == ContactDTO.ContExtractionUtilisateurID);

                    return "Extrait le " + ContactDTO.ContExtractionDate.Value.ToString("dd/MM/yyy")+" par " + user?.NomPrenom;
                }

                // A contact that is not extracted gives an empty string, so the extraction toast
                // shows no text.
                return "";
            }
        }

        public DateTime? DateCreation => ContactDTO.ContDateCreation;
        public String ContType => ContactDTO.ContType.ToDisplayNameString();

        public IMvxCommand ModifierContactCommand
        {
            // A new command object is built on every read of the property.
            get { return new MvxCommand(async () => await ModifierContact()); }
        }
        /// <summary>
        /// Loads the full contact through the current manager and, when the offline copy is the
        /// active one, replaces it with the locally stored version if one exists before opening the
        /// detail page.
        /// </summary>
        private async Task ModifierContact()
        {
            var contact = await ContactManager.GetContact(ContactDTO.ContactID);

            // Only in online mode with an extracted contact stored on the device does the local
            // copy win, so edits start from the mobile data.
            if (EstOfflineActif)
            {
                var local = new LocalContactManager();
                var contactOffline = await local.GetContact(ContactDTO.ContactID);
                
                if (contactOffline!=null)
                {
                    contact = contactOffline;
                }
            }

            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(contact);
        }

        public IMvxCommand SupprimerContactCommand
        {
            get { return new MvxCommand(async () => await SupprimerContact()); }
        }
        /// <summary>
        /// Shows the dialog and returns at once without waiting for the answer; the deletion runs
        /// later in the callback, and only on confirmation.
        /// </summary>
        public async Task SupprimerContact()
        {
            UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Message = "Confirmez-vous la suppression de ce contact et de tous ses meublés éventuels ?" + Environment.NewLine + "Si des factures ont été créées pour ce contact, la suppression ne sera pas possible.",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await OnSupprimerSuite();
                    }
                }
            });
        }

        private async Task OnSupprimerSuite()
        {
            // Fetches the full contact again, because Supprimer takes a Contact and not the list
            // DTO.
            var contactASupprimer = await ContactManager.GetContact(ContactDTO.ContactID);

            ApplicationViewModel.Instance.BusyContent = "Suppression du contact...";

            var erreur = await ContactManager.Supprimer(contactASupprimer);

            ApplicationViewModel.Instance.BusyContent = null;

            string message = string.Empty;

            // Only these three error codes become a message; any other value, including success,
            // leaves the message empty and leads to the list reload below.
            switch (erreur)
            {
                case eErreurSuppression.MeublePresent:
                    message = "il existe des meublés extraits pour ce contact";
                    break;
                case eErreurSuppression.VisitePresente:
                    message = "il existe des visites extraites pour ce contact";
                    break;
                case eErreurSuppression.VisiteCloturee:
                    message = "il existe des visites terminées pour ce contact";
                    break;
            }

            // On a blocking error the user is alerted and the list is not reloaded, so the row
            // stays visible.
            if (!string.IsNullOrEmpty(message))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(new AlertConfig { Message = "Suppression impossible : " + message });
                return;
            }

            Parent.LoadProprietaires();
        }

        /* offline */

        public IMvxCommand RecupererOffline => new MvxCommand(onRecupererOffline);

        private void onRecupererOffline()
        {
            Acr.UserDialogs.UserDialogs.Instance.Confirm(new Acr.UserDialogs.ConfirmConfig
            {
                Message = "Confirmez-vous la récupération en mode mobile de ce contact",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await ExtractFromBaseAsync();
                    }
                }
            });
        }

        /// <summary>
        /// Copies the contact, and its rentals unless entiteSeule is true, into mobile mode on
        /// behalf of the session user; entiteSeule only changes the busy text and the flag passed
        /// to Extract.
        /// </summary>
        public async Task ExtractFromBaseAsync(bool entiteSeule = false)
        {
            if( entiteSeule)
            {
                ApplicationViewModel.Instance.BusyContent = "Extraction du contact...";
            }
            else
            {
                ApplicationViewModel.Instance.BusyContent = "Extraction du contact et de ses meublés...";
            }
            

            await ContactManager.Extract(ContactDTO.ContactID, ApplicationViewModel.Instance.Session.User.UtilisateurID, entiteSeule);

            ApplicationViewModel.Instance.BusyContent = null;

            // Reloading lets the rebuilt rows pick up the new extraction state, which drives the
            // Est* flags.
            Parent.LoadProprietaires();
        }

        public IMvxCommand SynchroniserOnline => new MvxCommand(OnSynchroniserOnline);

        public void OnSynchroniserOnline()
        {
            Acr.UserDialogs.UserDialogs.Instance.Confirm(new Acr.UserDialogs.ConfirmConfig
            {
                Message = "Confirmez-vous la mise à jour de glam pour ce contact",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await SynchronizeIntoBaseAsync();
                    }
                }
            });
        }

        /// <summary>
        /// True only for a non-empty Guid whose bytes after the first four are all zero.
        /// </summary>
        public bool EstProvisoire(Guid? guid)
        {
            if (!guid.HasValue || guid.Value.Equals(Guid.Empty))
            {
                return false;
            }

            // For 00000001-0000-0000-0000-000000000000, ToByteArray gives 01 00 00 00 followed by
            // twelve zero bytes, so the skipped tail holds no non-zero byte and the result is
            // true.
            return !guid.Value.ToByteArray().Skip(sizeof(int)).Any(b => b != 0);
        }

        public async Task SynchronizeIntoBaseAsync()
        {
            ApplicationViewModel.Instance.BusyContent = "Mise à jour de glam...";
            // ContactIDProvisoire must have a value here; .Value on a null Guid? throws.
            await SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.Extraction, ContactDTO.ContactIDProvisoire.Value);
            ApplicationViewModel.Instance.BusyContent = null;
            Parent.LoadProprietaires();
        }

        public bool EstConsultable => !EstModifiable;

        /// <summary>
        /// Editable only when the row's side matches the app mode: local app with offline contact
        /// gives true ^ false, online app with online contact gives false ^ true, and mixed cases
        /// give false; the user must also be an editor.
        /// </summary>
        public bool EstModifiable => (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur;

        /// <summary>
        /// In online mode an editable contact is deletable, since !EstOffline is true and false ^
        /// true is true. In local mode with an offline contact it gives true ^ (ContactID !=
        /// Empty), so only contacts without a server id can be deleted.
        /// </summary>
        public bool EstSupprimable => EstModifiable ? ApplicationViewModel.Instance.IsLocal ^ (ContactDTO.ContactID != Guid.Empty || !EstOffline) : false;

        /// <summary>
        /// A contact stored on the device counts as offline; otherwise its extraction flag decides,
        /// with null read as false.
        /// </summary>
        public bool EstOffline => !ContactDTO.ExisteOffline ? ContactDTO.ContExtraction.GetValueOrDefault() : true;

        public bool EstOnlineActif => !EstOffline && EstModifiable;

        /// <summary>
        /// Enables the offline-specific action only in online mode for a contact that exists on the
        /// device, for editors.
        /// </summary>
        public bool EstOfflineActif => !ApplicationViewModel.Instance.IsLocal && EstOffline && ContactDTO.ExisteOffline && ApplicationViewModel.Instance.EstRedacteur;

        /// <summary>
        /// Profil must have a value, since .Value throws on null; only administrators in local mode
        /// see this for offline contacts.
        /// </summary>
        public bool AnnulerExtractionActif => ApplicationViewModel.Instance.Session.User.Profil.Value == eProfilUtilisateur.Administrateur && EstOffline && ApplicationViewModel.Instance.IsLocal;

        public IMvxCommand VoirInfoExctraction => new MvxCommand(() => OnVoirInfoExctraction());

        public void OnVoirInfoExctraction()
        {
            UserDialogs.Instance.Toast(new ToastConfig(ContExtractionDate));
        }
    }
}
