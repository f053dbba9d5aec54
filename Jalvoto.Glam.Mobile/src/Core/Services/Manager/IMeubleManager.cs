/*
 * Declares async operations on Meuble entities: save, search by CriteresMeuble, delete returning
 * an eErreurSuppression code, listing by a contact Guid, fetch by Guid, and extract, synchronize
 * and cancel calls.
 */
using System;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public interface IMeubleManager
    {
        Task<Meuble> Enregistrer(Meuble oMeuble);

        Task<List<MeubleListDTO>> GetList(CriteresMeuble criteres);

        Task<eErreurSuppression> Supprimer(Meuble oMeuble);

        Task<List<Meuble>> GetListAvecContact(Guid ContactId);

        Task<Meuble> GetMeuble(Guid meubleID);

        Task Extract(Guid MeubleId, Guid UtilisateurID, Boolean entiteSeule);

        Task<Meuble> Synchronize(Meuble oMeuble);

        /// <summary>
        /// This is the only synchronous member, and entiteSeule is false unless it is passed.
        /// </summary>
        void DoDeleteLocal(Meuble oMeuble, bool entiteSeule = false);

        Task CancelExtract(Meuble oMeuble, Boolean entiteSeule);
    }
}
