/*
 * Contract for Visite operations: listing as VisiteListDTO, loading one visit or its versions,
 * deletion with an eErreurSuppression result, extraction and synchronization, and workflow steps
 * that return the updated Visite.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public interface IVisiteManager
    {
        Task<List<VisiteListDTO>> GetListVisiteProprietaireOuMandataire(Guid ProprietaireID, Guid MandataireId);
        Task<List<VisiteListDTO>> GetListVisiteAvecMeuble(Guid MeubleID);
        Task<Visite> GetVisite(Guid VisiteId);
        /// <summary>
        /// Versions are looked up from a Meuble object plus a reference visit id rather than from a
        /// single key.
        /// </summary>
        Task<List<Visite>> GetVersions(Meuble oMeuble, Guid visiteReferenceID);
        Task<eErreurSuppression> Supprimer(Visite oVisite);
        Task Extract(Guid VisiteId, Guid UtilisateurID);
        /// <summary>
        /// Unlike the Meuble equivalents, Extract and CancelExtract take no entiteSeule flag here,
        /// while DoDeleteLocal still does.
        /// </summary>
        Task CancelExtract(Visite Visite);
        void DoDeleteLocal(Visite oVisite, bool entiteSeule = false);

        Task<Visite> Synchronize(Visite oVisite);
        Task<Visite> Enregistrer(Visite oVisite);
        Task<Visite> GenererNumeroDossier(Guid visiteId);
        /// <summary>
        /// These steps take only an id and hand back the resulting Visite.
        /// </summary>
        Task<Visite> PasserVersionFinale(Guid visiteId);
        Task<Visite> AnnulerVersionFinale(Guid visiteId);
        Task<List<VisiteListDTO>> Rechercher(CriteresVisite critere);
        Task<Visite> Reclasser(Guid visiteId, eGrilleVisite grilleVisite);
        Task<Visite> Dupliquer(Guid visiteId, Guid meubleId);
    }
}
