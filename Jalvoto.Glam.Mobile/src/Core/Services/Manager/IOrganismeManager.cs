/*
 * Declares an internal contract over Organisme entities in which only GetOrganisme is
 * asynchronous; the other members are synchronous, and all of them except GetList return void.
 */
using System;
using Serilog;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Organisme;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal interface IOrganismeManager
    {
        void Enregistrer(Organisme oOrganisme);

        /// <summary>
        /// factureDu and factureAu are nullable DateTime values, so callers may pass null for
        /// either one, while exportNumerosTiers is a long.
        /// </summary>
        void ExporterFactures(Guid organismeID, eTypeExportFacture typeExport, bool nonExporteesSeulement, DateTime? factureDu, DateTime? factureAu, long exportNumerosTiers);

        /// <summary>
        /// Unlike the export call, both dates here are required, non-nullable values.
        /// </summary>
        void GenererStatistiques(Guid organismeID, eTypeStatistiqueGraphePivot typeStat, DateTime dateDebut, DateTime dateFin);

        void GetInfosOrganismes();

        List<Organisme> GetList(string critereNom);

        Task<Organisme> GetOrganisme(Guid organismeID);

        void Supprimer(Organisme oOrga);
    }
}
