/*
 * Flattens an organisation and its inspector into strings for document templates. These cover the
 * organisation's identity, address and contact details, its accreditation date, the inspector's
 * civility, name and email, and the file names of logo, stamp and signatures.
 */
using System;

namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    public class TechnicienOrganismeDocumentDto
    {
        public string NomOrganisme { get; set; }
        public string SiretOrganisme { get; set; }
        public string AdresseOrganisme { get; set; }
        public string Adresse1Organisme { get; set; }
        public string Adresse2Organisme { get; set; }
        public string CodePostalOrganisme { get; set; }
        public string CommuneOrganisme { get; set; }
        public string TelephoneOrganisme { get; set; }
        public string FaxOrganisme { get; set; }
        public string CourrielOrganisme { get; set; }
        public string SiteInternetOrganisme { get; set; }
        /// <summary>
        /// Formats OrgaDateAccreditation as day/month/year with two-digit day and month. The slash
        /// is the current culture's date separator, and an unset value prints DateTime.MinValue.
        /// </summary>
        public string DateAccreditationOrganisme { get => OrgaDateAccreditation.ToString("dd/MM/yyyy"); }
        public DateTime OrgaDateAccreditation { get; set; }
        public string CiviliteInspecteur { get; set; }
        public string NomInspecteur { get; set; }
        public string PrenomInspecteur { get; set; }
        public string EmailInspecteur { get; set; }
        public string UtilSignature { get; set; }
        public string OrgaFileNameLogo { get; set; }
        public string OrgaFileNameTimbre { get; set; }
        public string OrgaFileNameSignatureOrga { get; set; }
        public string OrgaNomRepresentant { get; set; }
        /// <summary>
        /// Last name first, then first name, separated by one space.
        /// </summary>
        public string NomComplet => NomInspecteur + " " + PrenomInspecteur;
    }
}
