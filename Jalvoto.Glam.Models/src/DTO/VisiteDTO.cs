/*
 * Carries a visit's key data: its IDs, classification values, date, status, nature, type,
 * reference and version.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models.DTO
{
   
    public class VisiteDTO
    {


        public Guid VisiteID { get; set; }
        public Guid MeubleID { get; set; }
        public int? VisiClassementDemande { get; set; }
        public int? VisiClassement { get; set; }
        public DateTime? VisiDate { get; set; }
        public eStatutVisite? VisiStatut { get; set; }

        public eNatureVisite? NatureVisite { get; set; }

        public int? VisiClassementNature { get; set; }
        public eTypeVisite? VisiType { get; set; }
        public Guid? VisiteReferenceID { get; set; }
        public int? VisiVersion { get; set; }
        /// <summary>
        /// Returns "V", the version, " - ", the requested classification and "*". For example,
        /// version 2 with a request of 3 gives "V2 - 3*". A missing value is written as "ERREUR".
        /// </summary>
        public string TextVisiteVersion { get
            {
                return "V" 
                + (this.VisiVersion.HasValue ? this.VisiVersion.Value.ToString() : "ERREUR")
                +" - "
                + (this.VisiClassementDemande.HasValue ? this.VisiClassementDemande.Value.ToString() : "ERREUR")
                +"*";
            }
        }
    }
}
