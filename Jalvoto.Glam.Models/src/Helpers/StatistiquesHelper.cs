/*
 * Builds per-month statistics rows from a flat list of StatsDto. It makes two side lists first:
 * one grouped by product type and one by technician name. It then groups the rows by month and
 * year of MEUB_DateClassement. Every input row is sorted by that date before grouping, so LINQ's
 * GroupBy emits groups in order of each key's first, earliest-dated row. Each month element
 * receives the same technician list and a product-type list sorted by Type_product, both built
 * from all rows rather than from that month alone.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Stats;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Models.Helpers
{
    /// <summary>
    /// Service des StatistiquesService
    /// </summary>
    public static class StatistiquesHelper
    {
        public static List<ElementListeStatistiques> StatistiqueGroupe(List<StatsDto> stats)
        {
            var statsTechnicien = new List<ElementListeTechnicienStatistiques>();
            var statsChiffreAffaire = new List<ElementListeStatistiquesChiffreDaffaire>();
            statsChiffreAffaire = stats
                .OrderBy(x => x.MEUB_DateClassement)
                .GroupBy(stat => stat.PROD_Type)
                .Select((Func<IGrouping<string, StatsDto>, ElementListeStatistiquesChiffreDaffaire>)(stat =>
                    new ElementListeStatistiquesChiffreDaffaire(stat)))
                .ToList();

            statsTechnicien = stats
                .OrderBy(x => x.MEUB_DateClassement)
                .GroupBy(stat => stat.VISI_NomPrenomTechnicien)
                .Select((Func<IGrouping<string, StatsDto>, ElementListeTechnicienStatistiques>)(stat =>
                    new ElementListeTechnicienStatistiques(stat)))
                .ToList();
            // The key is the month and year of MEUB_DateClassement, so rows from the same month of
            // the same year share a group. Rows with no date share one null key; because null
            // sorts before any value in OrderBy, that group comes first.
            return stats.OrderBy(x => x.MEUB_DateClassement)
                .GroupBy(stat => stat.MEUB_DateClassement.HasValue ? stat.MEUB_DateClassement.Value.ToString("MM/yyyy") : null)
                .Select(stat => new ElementListeStatistiques(stat, statsTechnicien, statsChiffreAffaire
                .OrderBy((ElementListeStatistiquesChiffreDaffaire x) => x.Type_product).ToList()))
                .ToList();
        }
    }
}
