/*
 * Export filters: creation or visit date bounds, invoice date bounds and an organisation, with
 * parameterSQL collecting Dapper parameters.
 */
using System;
using Dapper;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresExport
    {
        public CriteresExport()
        {
            this.parameterSQL = new DynamicParameters();
        }

        public DynamicParameters parameterSQL { get; internal set; }

        public DateTime? DateDebut { get; set; }

        public DateTime? DateFin { get; set; }

        public DateTime? DateFactureDebut { get; set; }

        public DateTime? DateFactureFin { get; set; }

        public Guid? OrganismeID { get; set; }

        /// <summary>
        /// Returns AND clauses on {baseNomChamps}DateCreation, or on {baseNomChamps}Date when
        /// isVisite is set; e.g. prefix "v.", isVisite and only DateFin set give one clause
        /// comparing v.Date with DateFin as yyyyMMdd, and no dates give "".
        /// </summary>
        public string GetFiltreSQL(string baseNomChamps, bool isVisite = false)
        {
            string sNomDate = "DateCreation";
            if (isVisite)
                sNomDate = "Date";
            string sRetour = "";
            parameterSQL.Add("OrganismeID", OrganismeID);// 0. Organisme
            if (DateDebut != null)
                sRetour += $" AND {baseNomChamps}{sNomDate} >= '{DateDebut.Value.ToString("yyyyMMdd")}' ";
            if (DateFin != null)
                sRetour += $" AND {baseNomChamps}{sNomDate}  <= '{DateFin.Value.ToString("yyyyMMdd")}' ";
            return sRetour;
        }
    }
}
