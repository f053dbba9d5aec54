/*
 * Declares async operations on Contact entities: save, fetch by Guid, search by CriteresContact,
 * delete returning an eErreurSuppression code, and extract, cancel and synchronize calls.
 */
using System;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public interface IContactManager
    {
        Task<Contact> Enregistrer(Contact oContact);

        Task<Contact> GetInfoContact(Guid ID);

        Task GetInfosMandataires(string critereNom);

        Task GetInfosProprietaires(string critereNom);

        /// <summary>
        /// The result pairs an int with a ContactDTO list, which callers read through Item1 and
        /// Item2.
        /// </summary>
        Task<Tuple<int, List<ContactDTO>>> GetList(CriteresContact criteres);
        Task<eErreurSuppression> Supprimer(Contact oContact);

        Task Extract(Guid contactID, Guid UtilisateurID, Boolean entiteSeule);

        Task CancelExtract(Contact oContact, Boolean entiteSeule);

        Task<Contact> Synchronize(Contact oContact);

        /// <summary>
        /// This is the only synchronous member, and entiteSeule is false when the caller omits it.
        /// </summary>
        void DoDeleteLocal(Contact oContact, bool entiteSeule = false);

        Task<Contact> GetContact(Guid ContactId);
    }
}
