/*
 * Stores contacts on the device, one serialized file per contact named by its provisional ID, and
 * answers lookups from the offline contact list inherited from BaseManager. Enregistrer stamps a
 * contact and writes its file. Supprimer first deletes, through LocalMeubleManager, every offline
 * meuble whose owner or agent provisional ID matches the contact, then removes the contact's file.
 * Results are wrapped in already completed tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Omu.ValueInjecter;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal class LocalContactManager : BaseManager, IContactManager
    {
        public Task<Contact> Enregistrer(Contact oContact)
        {
            // Every save records the time and the session user's name, for new and existing
            // contacts alike.
            oContact.ContDateMAJ = DateTime.Now;
            oContact.ContMAJUtilisateur = ApplicationViewModel.Instance.Session.User.UtilNom;
            // An empty ContactID marks a contact the server has not assigned yet, so it takes the
            // session's organisation.
            if (oContact.ContactID == Guid.Empty)
            {
                oContact.OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID;
            }

            // Only the first local save gets a provisional ID and the extraction stamp. Later
            // saves keep both, so each save overwrites the same file.
            if (!oContact.ContactIDProvisoire.HasValue)
            {
                oContact.ContactIDProvisoire = GuidExtensions.NewGuid();
                oContact.ContExtraction = true;
                oContact.ContExtractionDate = DateTime.Today;
                oContact.ContExtractionUtilisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID;
            }

            OfflineSerialization.Serialize(oContact.ContactIDProvisoire.Value, oContact);
            return Task.FromResult(oContact);
        }

        async public Task Extract(Guid contactID, Guid UtilisateurID, bool entiteSeule)
        {
            throw new NotImplementedException("Extract");
        }

        public Task<Contact> GetInfoContact(Guid ID)
        {
            throw new NotImplementedException("GetInfoContact");
        }

        public Task GetInfosMandataires(string critereNom)
        {
            throw new NotImplementedException("GetInfosMandataires");
        }

        public Task GetInfosProprietaires(string critereNom)
        {
            throw new NotImplementedException("GetInfosProprietaires");
        }

        /// <summary>
        /// The criteria are not read: every offline contact is returned, and the count is the full
        /// list size. InjectFrom copies same-named properties into each ContactDTO.
        /// </summary>
        public Task<Tuple<int, List<ContactDTO>>> GetList(CriteresContact criteres)
        {
            var contacts = GetListeOffLineContact();

            var DTOlist = contacts
                .Select(x => new ContactDTO().InjectFrom(x))
                .Cast<ContactDTO>()
                .ToList();

            return Task.FromResult(new Tuple<int, List<ContactDTO>>(contacts.Count, DTOlist));
        }

        public Task<eErreurSuppression> Supprimer(Contact oContact)
        {
            foreach (var m in GetListeOffLineMeuble())
            {
                if (m.ProprietaireIDProvisoire == oContact.ContactIDProvisoire || m.MandataireIDProvisoire == oContact.ContactIDProvisoire)
                {
                    new LocalMeubleManager().Supprimer(m);
                }
            }
            // Value throws InvalidOperationException for a contact without a provisional ID. The
            // result is erNONE in every case.
            OfflineSerialization.DeleteFile(oContact.ContactIDProvisoire.Value, oContact);

            return Task.FromResult(eErreurSuppression.erNONE);
        }

        Task<Contact> IContactManager.Synchronize(Contact oContact)
        {
            throw new NotImplementedException("LocalContactManager : Synchronize");
        }

        public void DoDeleteLocal(Contact oContact, bool entiteSeule = false)
        {
            throw new NotImplementedException();
        }

        public Task<Contact> GetContact(Guid ContactId)
        {
            // Matches on the server ContactID, not on the provisional ID used as the file name;
            // returns null when none matches.
            return Task.FromResult(this.GetListeOffLineContact().FirstOrDefault(x => x.ContactID == ContactId));
        }

        public Task CancelExtract(Contact oContact, bool entiteSeule)
        {
            throw new NotImplementedException();
        }
    }
}
