/*
 * Declares eight async export operations, each taking one CriteresExport argument and returning a
 * plain Task with no result value.
 */
using Jalvoto.Glam.Models.DTO;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager;

public interface IExportManager
{
    Task ExportPrestataires(CriteresExport criteres);
    Task ExportEtablissement(CriteresExport criteres);
    Task ExportVisites(CriteresExport criteres);
    Task ExportStatistiquesVisitesTechnicien(CriteresExport criteres);
    Task ExportStatistiquesMeublesClasses(CriteresExport criteres);
    /// <summary>
    /// This declaration spans two lines but is an ordinary Task-returning method like its
    /// neighbours.
    /// </summary>
    Task
    ExportStatistiquesChiffreDaffaire(CriteresExport criteres);
    Task ExportFacturesVisites(CriteresExport criteres);
    Task ExportFactures(CriteresExport criteres);
}
