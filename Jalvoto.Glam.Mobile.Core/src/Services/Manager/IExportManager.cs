/*
 * Declares asynchronous exports. Each one takes the same CriteresExport filter object and returns
 * a bare Task, so callers get no result value and await completion only to know the export
 * finished.
 */
using Jalvoto.Glam.Models.DTO;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public interface IExportManager
    {
        Task ExportPrestataires(CriteresExport criteres);
        Task ExportEtablissement(CriteresExport criteres);
        Task ExportVisites(CriteresExport criteres);
        Task ExportStatistiquesVisitesTechnicien(CriteresExport criteres);
        Task ExportStatistiquesMeublesClasses(CriteresExport criteres);
        Task ExportStatistiquesChiffreDaffaire(CriteresExport criteres);
        Task ExportFacturesVisites(CriteresExport criteres);
        Task ExportFactures(CriteresExport criteres);
    }
}
