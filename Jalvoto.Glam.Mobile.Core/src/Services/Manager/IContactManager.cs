/*
 * Contract for contact operations: save, fetch, search with a count, and delete with an error
 * code. It also covers the extract, cancel-extract, synchronize and local-delete steps, where
 * entiteSeule selects whether only the contact itself is affected.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public interface IContactManager
    {
        Task<Contact> Enregistrer(Contact oContact);
        Task<Contact> GetInfoContact(Guid ID);
        Task GetInfosMandataires(string critereNom);
        Task GetInfosProprietaires(string critereNom);
        /// <summary>
        /// The tuple pairs an int with the matching ContactDTO list, read as Item1 and Item2.
        /// </summary>
        Task<Tuple<int, List<ContactDTO>>> GetList(CriteresContact criteres);
        Task<eErreurSuppression> Supprimer(Contact oContact);
        Task Extract(Guid contactID, Guid UtilisateurID, bool entiteSeule);
        Task CancelExtract(Contact oContact, bool entiteSeule);
        Task<Contact> Synchronize(Contact oContact);
        void DoDeleteLocal(Contact oContact, bool entiteSeule = false);
        Task<Contact> GetContact(Guid ContactId);
    }
}
