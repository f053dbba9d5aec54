/*
 * Internal contract for Organisme operations. Only GetOrganisme is asynchronous, and GetList is
 * the only other member returning a value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    interface IOrganismeManager
    {
        void Enregistrer(Organisme oOrganisme);
        /// <summary>
        /// The invoice date bounds are nullable, so either one may be passed as null.
        /// </summary>
        void ExporterFactures(Guid organismeID, eTypeExportFacture typeExport, bool nonExporteesSeulement, DateTime? factureDu, DateTime? factureAu, Int64 exportNumerosTiers);
        /// <summary>
        /// The statistics take non-nullable start and end dates.
        /// </summary>
        void GenererStatistiques(Guid organismeID, eTypeStatistiqueGraphePivot typeStat, DateTime dateDebut, DateTime dateFin);
        void GetInfosOrganismes();
        List<Organisme> GetList(string critereNom);
        Task<Organisme> GetOrganisme(Guid organismeID);
        void Supprimer(Organisme oOrga);
    }
}
