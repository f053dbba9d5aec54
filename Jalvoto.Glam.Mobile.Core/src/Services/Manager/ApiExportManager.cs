/*
 * Pass-through from the export callers to ApiExportService. Each method creates a new service
 * instance, forwards the CriteresExport unchanged and awaits the call, so any failure reaches the
 * caller. No state is kept between calls, and they need no particular order.
 */
using System;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Models.DTO;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal class ApiExportManager : IExportManager
    {
        /// <summary>
        /// The singular ExportEtablissement forwards to the plural ExportEtablissements service
        /// method.
        /// </summary>
        public async Task ExportEtablissement(CriteresExport criteres)
        {
           await new ApiExportService().ExportEtablissements(criteres);
            
        }
        public async Task ExportPrestataires(CriteresExport criteres)
        {
           await new ApiExportService().ExportPrestataires(criteres);
        }
        public async Task ExportVisites(CriteresExport criteres)
        {
            await new ApiExportService().ExportVisites(criteres);
        }
        

        
        public async Task ExportStatistiquesVisitesTechnicien(CriteresExport criteres)
        {
           await new ApiExportService().ExportStatistiquesVisitesTechnicien(criteres);
            
        }
        public async Task ExportStatistiquesMeublesClasses(CriteresExport criteres)
        {
            await new ApiExportService().ExportStatistiquesMeublesClasses(criteres);
           
        }
        public async Task ExportStatistiquesChiffreDaffaire(CriteresExport criteres)
        {
            await new ApiExportService().ExportStatistiquesChiffreDaffaire(criteres);
        }

        /// <summary>
        /// ExportFacturesVisites and ExportFactures reach two distinct service methods with the
        /// same criteria type.
        /// </summary>
        public async Task ExportFacturesVisites(CriteresExport criteres)
        {
            await new ApiExportService().ExportFacturesVisites(criteres);
            
        }
        public async Task ExportFactures(CriteresExport criteres)
        {
            await new ApiExportService().ExportFactures(criteres);
            
        }
    }
}
