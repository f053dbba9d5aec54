/*
 * Connects the contact screens to the REST services and keeps contacts extracted for offline use
 * in step with server results. Searches merge the server results with offline copies from
 * GetListeOffLineContact, paired on ContactIDProvisoire. Extract is a cascade: it stores the
 * contact offline, then extracts each linked meuble through ApiMeubleManager, which in turn
 * extracts that meuble's visits. CancelExtract runs the reverse path: it cancels on the server
 * first, then releases the locally stored meubles, and finally deletes the contact's offline file.
 */
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    /// <summary>
    /// Gestion des contacts via l'API REST
    /// </summary>
    internal class ApiContactManager : BaseManager, IContactManager
    {
        /// <summary>
        /// Retourne la liste des contacts correspondants aux crieres
        /// </summary>
        /// <param name="criteres">Les critéres des contacts</param>
        /// <returns>Liste de contacts</returns>
        public async Task<Tuple<int,List<ContactDTO>>> GetList(CriteresContact criteres)
        {
            // Only a missing organism is filled from the session, and a caller-supplied
            // OrganismeID is kept. The criteria object itself is modified.
            if (!criteres.OrganismeID.HasValue)
                criteres.OrganismeID = Mobile.Core.ViewModels.ApplicationViewModel.Instance.Session.OrganismeID;

            // Two requests are sent with the same criteria: one returns the result list and one
            // returns the server-side total that comes back alongside it.
            var liste = await new ApiContactService().RechercherContact(criteres);
            var count = await new ApiContactService().RechercherContactTotalResult(criteres);

            // The merge can replace, drop or append entries. Each offline-only contact it appends
            // raises count by one, so the total includes it.
            liste = IdentifierEtConserverDonneesExtraite(liste,criteres.EstExtrait,ref count);

            return new Tuple<int,List<ContactDTO>>(count,liste);
        }

        /// <summary>
        /// Permet d'identifier les contacts offline et de les ajouter à la liste
        /// </summary>
        /// <param name="ListContact">La liste contenant les résultats, elle sera modifiée</param>
        /// <param name="critereExtraction">Le critére d'extraction de la recherche afin de savoir si il faut retourné en fonction</param>
        private List<ContactDTO> IdentifierEtConserverDonneesExtraite(List<ContactDTO> ListContact, bool? critereExtraction, ref int Count)
        {
            // A null criterion counts as extracted: null or true gives extrait = true, and false
            // gives false. With false, extracted server entries are removed without replacement
            // and offline-only contacts are not added.
            bool extrait = !critereExtraction.HasValue || critereExtraction.Value == true;


            //Identification des données
            var listOff = GetListeOffLineContact();

            foreach (var coff in listOff)
            {
                ContactDTO coffDto = new ContactDTO();
                // InjectFrom copies matching properties from the stored offline contact into a
                // fresh ContactDTO, so the list receives a DTO rather than the stored object.
                coffDto = (ContactDTO)coffDto.InjectFrom(coff);
                coff.ExisteOffline = true;

                // Offline and server records are paired by provisional ID. Enregistrer sets that
                // ID equal to ContactID for saved contacts.
                var c = ListContact.FirstOrDefault(_c => _c.ContactIDProvisoire == coffDto.ContactIDProvisoire);

                if (c != null)
                {
                    // Only a server entry flagged ContExtraction is replaced by the offline copy.
                    // A match without that flag stays as returned, and the offline copy is
                    // skipped.
                    if (c.ContExtraction.GetValueOrDefault())
                    {
                        //Remplacement de la donnée à l'identique
                        int index = ListContact.IndexOf(c);
                        ListContact.Remove(c);
                        if (extrait)
                        {
                            // The test runs after the removal, so Count is already one smaller.
                            // With three items and the match at index 0, Count becomes 2 and 0 <
                            // 1, so the copy is inserted at index 0. With the match at index 1, 1
                            // < 1 fails and the copy is appended at the end.
                            if (index < ListContact.Count - 1)
                                ListContact.Insert(index, coffDto);
                            else
                                ListContact.Add(coffDto);
                        }
                    }
                }
                else if (extrait)
                {
                    // A contact present only offline is appended at the end and counted in the
                    // total.
                    Count++;
                    ListContact.Add(coffDto);
                }
            }

            return ListContact;
        }

        /// <summary>Enregistre un contact</summary>
        /// <param name="oContactTmp">Contact à modifier</param>
        /// <returns>Contact modifié</returns>
        public async Task<Contact> Enregistrer(Contact oContactTmp)
        {
            // Audit fields are stamped on the caller's object before sending: the local time and
            // the session user's name. An empty ContactID marks a creation, and only then is the
            // session organism assigned.
            oContactTmp.ContDateMAJ = DateTime.Now;
            oContactTmp.ContMAJUtilisateur = Mobile.Core.ViewModels.ApplicationViewModel.Instance.Session.User.UtilNom;
            if (oContactTmp.ContactID == Guid.Empty) //création
                oContactTmp.OrganismeID = Mobile.Core.ViewModels.ApplicationViewModel.Instance.Session.OrganismeID;

            var Contact = await new ApiContactService().Enregistrer(oContactTmp);

            // For contacts saved online the provisional ID mirrors the server ID, which is how
            // GetList pairs them with offline copies.
            Contact.ContactIDProvisoire = Contact.ContactID;
            return Contact;
        }

        /// <summary>
        /// Supprime un contact
        /// </summary>
        /// <param name="oContact">Le contact à supprimer</param>
        /// <returns>Le constat ne peut pas être supprimé si un meuble lui est lié</returns>
        public async Task<eErreurSuppression> Supprimer(Contact oContact)
        {
            var crit = new CriteresContactSuppression()
            {
                ContactId = oContact.ContactID
            };
            return await new ApiContactService().Supprimer(crit);
        }

        /// <summary>
        /// Demmande l'extraction des données concernant un contact.
        /// </summary>
        /// <param name="contactID">ID du contact a extraire.</param>
        /// <param name="UtilisateurID">ID de l'utilisateur qui extrait les données.</param>
        /// <param name="entiteSeule"></param>
        public async Task Extract(Guid contactID, Guid UtilisateurID, bool entiteSeule)
        {
            CriteresContactExtraction criteres = new CriteresContactExtraction()
            {
                ContactId = contactID,
                UtilisateurID = UtilisateurID,
                entiteSeule = entiteSeule,
            };

            var contact = await new ApiContactService().Extract(criteres);

            // The offline file is keyed by ContactIDProvisoire, and .Value throws if the returned
            // contact has none. The file is written before any linked meuble is extracted.
            OfflineSerialization.Serialize(contact.ContactIDProvisoire.Value, contact);

            if (contact.MeubleProprietaire != null)
            {
                // ToList takes a snapshot, and each meuble extraction is awaited in turn: first
                // the MeubleProprietaire entries, then those in MeubleMandataire.
                foreach (var meuble in contact.MeubleProprietaire.ToList())
                {
                    await new ApiMeubleManager().Extract(meuble.MeubleID, UtilisateurID, entiteSeule);
                }
            }

            if (contact.MeubleMandataire != null)
            {
                foreach (var meuble in contact.MeubleMandataire.ToList())
                {
                    await new ApiMeubleManager().Extract(meuble.MeubleID, UtilisateurID, entiteSeule);
                }
            }
        }

        public async Task<Contact> Synchronize(Contact oContact)
        {
            // The server receives the contact together with the session user's ID as the
            // extracting user.
            CriteresContactSynchro criteres = new CriteresContactSynchro()
            {
                Contact = oContact,
                extractionUtisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID,
            };

            return await new ApiContactService().Synchronize(criteres);
        }

        public async Task CancelExtract(Contact oContact, bool entiteSeule)
        {
            CriteresContactExtraction criteres = new CriteresContactExtraction()
            {
                ContactId = oContact.ContactID,
                entiteSeule = entiteSeule,
            };

            // The server cancellation is awaited before any local data is touched, so if the
            // request throws, the offline copies stay in place.
            await new ApiContactService().CancelExtract(criteres);

            var contact = oContact;
            // The linked properties are reloaded from local storage so that DeleteLocalAsync can
            // release the ones stored on the device.
            contact.MeubleProprietaire = await new LocalMeubleManager().GetListAvecContact(oContact.ContactIDProvisoire.Value);

            await DeleteLocalAsync(oContact, entiteSeule);
        }

        private async Task DeleteLocalAsync(Contact oContact, bool entiteSeule)
        {
            // When entiteSeule is false, each owned meuble goes through
            // ApiMeubleManager.CancelExtract, which cancels it on the server, releases its visits
            // and deletes its file. The contact's own file is deleted only after that.
            if (!entiteSeule)
                foreach (var m in oContact.MeubleProprietaire)
                    await new ApiMeubleManager().CancelExtract(m, entiteSeule);

            OfflineSerialization.DeleteFile(oContact.ContactIDProvisoire.Value, oContact);
        }

        /// <summary>
        /// Synchronous counterpart of DeleteLocalAsync: it uses MeubleProprietaire as currently set
        /// on the contact instead of reloading it from local storage.
        /// </summary>
        public void DoDeleteLocal(Contact oContact, bool entiteSeule = false)
        {
            //Suppression des meubles liés
            if (!entiteSeule)
            {
                foreach (var m in oContact.MeubleProprietaire)
                {
                    new ApiMeubleManager().CancelExtract(m, entiteSeule);
                }
            }

            OfflineSerialization.DeleteFile(oContact.ContactIDProvisoire.Value, oContact);
        }

        public async Task<Contact> GetContact(Guid ContactId)
        {
            return await new ApiContactService().GetContact(ContactId);
        }

        public async Task<List<Contact>> GetOTs()
        {
            return await new ApiContactService().GetOTs();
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

    }
}
