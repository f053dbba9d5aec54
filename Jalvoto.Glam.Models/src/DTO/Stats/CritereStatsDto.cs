/*
 * Holds the criteria for a statistics query: organism, optional type and optional date range.
 */
using Jalvoto.Glam.Models.Enums;
using System;


namespace Jalvoto.Glam.Models.DTO.Stats
{
    public class CritereStatsDto
    {
        public Guid organismeID { get; set; }
        /// <summary>
        /// Nullable, like both dates, so any of these criteria can be left unset.
        /// </summary>
        public eTypeStatistiqueGraphePivot? typeStat { get; set; }
        public DateTime? dateDebut { get; set; }
        public DateTime? dateFin { get; set; }
    }
}
