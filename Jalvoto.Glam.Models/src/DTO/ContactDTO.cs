using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Objet de transfert d'un contact.
    /// </summary>
    public class ContactDTO
    {
        /// <summary>
        /// Transfer shape of a contact exchanged with the mobile app.
        /// </summary>
        public Guid ContactID { get; set; }
        public string ContNom { get; set; }
        public string ContPrenom { get; set; }
        public string ContRaisonSociale { get; set; }
        /// <summary>
        /// Id des titres est dans Meuble.cs [HideInInterface]. Df4_Civilite
        /// </summary>
        public int? TitreID { get; set; } // 1_Mr, 2_Mme, 3_Mlle, 4_Office, 5_Hotel
        public string ContTelephone { get; set; }
        public string ContPortable { get; set; }
        public string ContEmail { get; set; }
        public string ContCodePostal { get; set; }
        public string CommNom { get; set; }
        public string ContAdresse1 { get; set; }
        public string ContAdresse2 { get; set; }
        public string ContAdresse3 { get; set; }

        /// <summary>
        /// Id unique de la commune.
        /// </summary>
        public string CommuneID { get; set; }

        /// <summary>
        /// Id unique du pays.
        /// </summary>
        public string PaysID { get; set; }

        /// <summary>
        /// [OBSOLETE] utiliser CommNom
        /// </summary>
        public string ContCommNom { get; set; }

        /// <summary>
        /// Nullable; holds the id given to the contact before it receives its final ContactID.
        /// </summary>
        public Guid? ContactIDProvisoire { get; set; }

        public bool? ContExtraction { get; set; }

        /// <summary>
        /// Indique si le contact existe localement sur le device de l'utilisateur.
        /// </summary>
        public bool ExisteOffline { get; set; }

        /// <summary>
        /// ContType, creation and extraction fields are all nullable and may be missing.
        /// </summary>
        public eTypeContact? ContType { get; set; }
        public DateTime? ContDateCreation { get; set; }
        public DateTime? ContExtractionDate { get; set; }
        public Guid? ContExtractionUtilisateurID { get; set; }
    }
}
