/*
 * Holds contact search criteria and turns them into a SQL filter fragment plus Dapper parameters.
 * GetFiltreSQL appends one clause per filled criterion and registers the values in parameterSQL.
 * Each clause starts with AND, so the fragment must follow an existing condition, and the query
 * must run with the same parameterSQL. Text criteria become case- and accent-insensitive substring
 * matches. GetContTypes, Count and OrderBySQL supply the type codes, the number of active criteria
 * and a checked ORDER BY clause.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Jalvoto.Glam.Models.Enums;
using Dapper;

namespace Jalvoto.Glam.Models.DTO.Recherche
{
    public class CriteresContact
    {
        /// <summary>
        /// A public field, not a property. When it has a value, it restricts results to
        /// UtilisateurId and counts as a criterion.
        /// </summary>
        public Guid? TechnicienId;
        /// <summary>
        /// A SQL Server collation that compares case- and accent-insensitively, so "é" matches "E".
        /// </summary>
        private string CASE_INSESITIVE = " COLLATE Latin1_general_CI_AI ";

        public CriteresContact()
        {
            // parameterSQL must exist before GetFiltreSQL adds to it.
            this.parameterSQL = new DynamicParameters();
        }

        private string ToLikeSQLExpression(string colonne, string nomfiltre, string value)
        {
            this.parameterSQL.Add($"@{nomfiltre}", value, null, null, null, null, null);
            return $" {colonne}  {CASE_INSESITIVE}  like CONCAT('%', @{nomfiltre}, '%')";
        }

        public int StartIndex { get; set; }
        public int PageSize { get; set; }
        public string? OrderBy { get; set; }

        /// <summary>
        /// rechercher par nom:
        /// disjonction:
        /// - contact.ContNom ou contact.ContRaisonSociale
        /// </summary>
        public string? Nom { get; set; }

        public string? NumeroTelephone { get; set; }

        public Guid ContactId { get; set; }
        public bool? ContActif { get; set; }

        public bool EstPrpropietaire { get; set; }
        public bool EstMandataire { get; set; }
        public bool EstResponsable { get; set; }
        public bool EstCentraleReservation { get; set; }
        public bool EstOfficeDeTourisme { get; set; }
        public string? ContRaisonSociale { get; set; }
        public string? ContCodePostal { get; set; }
        public string? ContCommNom { get; set; }
        public bool? EstProspect { get; set; }
        public bool? EstClient { get; set; }
        public bool? EstExtrait { get; set; }
        public Guid? OrganismeID { get; set; }
        public string? ContNomEtablissement { get; set; }
        public int ContType { get; set; }

        /// <summary>
        /// Wraps the column in three nested REPLACE calls that remove dashes, dots and spaces.
        /// Example: a stored "06-12.34 56" is compared as "06123456".
        /// </summary>
        private string NormaliserNumeroTelEnSql(string colonne)
        {
            return "Replace(Replace(REPLACE(" + colonne + ", '-', ''), '.', ''), ' ', '')";
        }

        public string? GetFiltreSQL()
        {
            // Added on every call, even when null. None of the clauses built below use it.
            this.parameterSQL.Add("OrganismeID", this.OrganismeID);
            string? filtre = "";
            var contTypes = GetContTypes();
            if (contTypes.Count > 0)
            {
                // Type codes are inlined as integers. Example: owner and mandataire flags give
                // "AND ContType In(1,2)".
                filtre += " AND ContType In(" + string.Join(",", contTypes) + ")";
            }
            if (!string.IsNullOrEmpty(Nom))
            {
                // Nom matches the company name, last name or first name. All three tests share
                // @Nom, which is added three times with the same value.
                filtre +=
                $" AND ({ToLikeSQLExpression("ContRaisonSociale", "Nom", Nom)} OR " +
                $"{ToLikeSQLExpression("ContNom", "Nom", Nom)} OR " +
                $"{ToLikeSQLExpression("ContPrenom", "Nom", Nom)})";
            }
            // The input has spaces, dashes and dots removed before the search, and the stored column is
            // normalised in SQL. Both tests share @NumeroTelephone.
            if (!string.IsNullOrEmpty(NumeroTelephone))
            {
                // Normaliser les numéros côté SQL en retirant '-', ' ' et '.'
                // afin de matcher peu importe la mise en forme stockée.
                filtre += $" AND ({ToLikeSQLExpression(NormaliserNumeroTelEnSql("ContTelephone"), "NumeroTelephone", NumeroTelephone.Replace(" ", "").Replace("-", "").Replace(".", ""))} OR {ToLikeSQLExpression(NormaliserNumeroTelEnSql("ContPortable"), "NumeroTelephone", NumeroTelephone.Replace(" ", "").Replace("-", "").Replace(".", ""))})";
            }
            if (!string.IsNullOrEmpty(ContRaisonSociale))
            {
                filtre +=
                 $" AND " + ToLikeSQLExpression("ContRaisonSociale", "ContRaisonSociale", ContRaisonSociale) + " ";
            }
            if (!string.IsNullOrEmpty(ContCommNom))
            {
                filtre +=
                 $" AND " + ToLikeSQLExpression("ContCommNom", "ContCommNom", ContCommNom) + " ";
            }
            if (!string.IsNullOrEmpty(ContCodePostal))
            {
                filtre +=
                 $" AND  " + ToLikeSQLExpression("ContCodePostal", "ContCodePostal", ContCodePostal) + " ";
            }
            if (!string.IsNullOrEmpty(ContNomEtablissement))
            {
                filtre +=
                 $" AND  " + ToLikeSQLExpression("ContNomEtablissement", "ContNomEtablissement", ContNomEtablissement) + " ";
            }
            // Only a true value filters. False and null add nothing.
            if (EstProspect.GetValueOrDefault())
            {
                filtre += " AND ContProspect=1";
            }
            if (EstExtrait.GetValueOrDefault())
            {
                filtre += " AND ContExtraction=1";
            }
            // A null Guid? prints as an empty string, so this branch runs only when TechnicienId
            // has a value.
            if (!string.IsNullOrEmpty(TechnicienId.ToString()))
            {
                this.parameterSQL.Add("TechnicienId", TechnicienId);
                filtre += " AND UtilisateurId = @TechnicienId";
            }

            return filtre;
        }

        /// <summary>
        /// Filled by GetFiltreSQL and settable only inside this assembly.
        /// </summary>
        public DynamicParameters parameterSQL { get; internal set; }

        /// <summary>
        /// Maps each set flag to a code: EstPrpropietaire 1, EstMandataire 2, EstOfficeDeTourisme
        /// 4, EstCentraleReservation 8, EstResponsable 16. With no flags set, the list is empty and
        /// no type filter is added.
        /// </summary>
        public List<int> GetContTypes()
        {
            var list = new List<int>();
            if (this.EstPrpropietaire) list.Add(1);
            if (this.EstMandataire) list.Add(2);
            if (this.EstResponsable) list.Add(16);
            if (this.EstCentraleReservation) list.Add(8);
            if (this.EstOfficeDeTourisme) list.Add(4);
            return list;
        }

        /// <summary>
        /// Counts the filled text criteria, a set TechnicienId and EstExtrait. Type flags and
        /// EstProspect are not counted, and EstExtrait counts whenever it has a value, even false.
        /// Example: Nom plus TechnicienId gives 2.
        /// </summary>
        public int Count()
        {
            var count = 0;
            if (!string.IsNullOrEmpty(Nom)) count++;
            if (!string.IsNullOrEmpty(ContRaisonSociale)) count++;
            if (!string.IsNullOrEmpty(ContNomEtablissement)) count++;
            if (!string.IsNullOrEmpty(ContCommNom)) count++;
            if (!string.IsNullOrEmpty(NumeroTelephone)) count++;
            if (!string.IsNullOrEmpty(ContCodePostal)) count++;
            if (!string.IsNullOrEmpty(TechnicienId.ToString())) count++;
            if ((EstExtrait.HasValue)) count++;

            return count;
        }

        public object OrderBySQL()
        {
            // OrderBy is kept only if it consists of word characters, spaces, commas, dots and
            // square brackets. Example: "ContNom DESC, [ContPrenom]" passes, while a value
            // containing a semicolon or quote falls back to ContDateMaj.
            var orderby = string.IsNullOrEmpty(OrderBy) || !Regex.IsMatch(OrderBy, @"^[\w\s,\.\[\]]+$") ? $"ContDateMaj" : OrderBy;
            return $" ORDER BY {orderby}";
        }
    }
}
