/*
 * Contract for managing Meuble records: saving, listing as MeubleListDTO from criteria, deletion
 * reporting an eErreurSuppression code, lookup by id or contact, and extraction and
 * synchronization of a single record.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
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
        /// <summary>
        /// Extract and CancelExtract both take entiteSeule. DoDeleteLocal defaults it to false and
        /// is the only synchronous member.
        /// </summary>
        Task Extract(Guid MeubleId, Guid UtilisateurID,bool entiteSeule);
        Task<Meuble> Synchronize(Meuble oMeuble);
        void DoDeleteLocal(Meuble oMeuble, bool entiteSeule = false);
		Task CancelExtract(Meuble oMeuble, bool entiteSeule);
	}
}
