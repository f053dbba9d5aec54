/*
 * Holds one visit row for extraction, with the address, commune, contact and territory. Read-only
 * properties turn the status, type and grid enums into their display names.
 */
using System;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Helpers;

namespace Jalvoto.Glam.Models.DTO
{

    public class VisiteExtractionDTO
    {
        public Guid VisiteID { get; set; }
        public int? VisiClassementDemande { get; set; }
        public int? VisiClassement { get; set; }
        public DateTime? VisiDate { get; set; }
        public eStatutVisite? VisiStatut { get; set; }
        public int? VisiClassementNature { get; set; }
        public eTypeVisite? VisiType { get; set; }
        public eGrilleVisite? VisiGrille { get; set; }

        public int? VisiVersion { get; set; }
        public int? VisiCapaciteDemandee { get; set; }

        public string VisiNumeroDossier { get; set; }
        /// <summary>
        /// Returns the Name of the enum member's DisplayAttribute through EnumHelper. It returns
        /// null when the status is unset, or when the lookup gives no attribute.
        /// </summary>
        public string VisiStatutString => VisiStatut.HasValue ? EnumHelper.GetAttributeOfType<System.ComponentModel.DataAnnotations.DisplayAttribute>(VisiStatut.Value)?.Name : null;
        /// <summary>
        /// Same lookup applied to the visit type.
        /// </summary>
        public string VisiTypeString => VisiType.HasValue ? EnumHelper.GetAttributeOfType<System.ComponentModel.DataAnnotations.DisplayAttribute>(VisiType.Value)?.Name : null;
        /// <summary>
        /// Same lookup applied to the grid.
        /// </summary>
        public string VisiGrilleString => VisiGrille.HasValue ? EnumHelper.GetAttributeOfType<System.ComponentModel.DataAnnotations.DisplayAttribute>(VisiGrille.Value)?.Name : null;
        public string MeubAdresse1 { get; set; }
        public string MeubAdresse2 { get; set; }
        public string MeubAdresse3 { get; set; }
        public string MeubCodePostal { get; set; }
        public string CommNom { get; set; }

        public string ContNom { get; set; }
        public string ContPrenom { get; set; }
        public string TerrLibelle { get; set; }
    }
}
