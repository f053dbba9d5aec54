/*
 * An Entity Framework entity for an application user: identity, credentials, profile and access
 * flags, audit and last-login data, plus links to an organisme, a titre, visits and furniture
 * assignments.
 */
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class Utilisateur
    {

        public Utilisateur()
        {
            // Both collections start empty so a new user can take visits and furniture links
            // before it is saved.
            this.UtilisateurMeuble = new HashSet<UtilisateurMeuble>();
            this.Visite = new HashSet<Visite>();
        }
        /// <summary>
        /// The Guid key is generated by the database on insert.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key()]
        public System.Guid UtilisateurID { get; set; }
        [StringLength(50)]
        public string UtilNom { get; set; }
        [StringLength(50)]
        public string UtilPrenom { get; set; }
        [StringLength(100)]
        public string UtilEmail { get; set; }
        /// <summary>
        /// This plain field is separate from the hashed one below and has a lower limit of 100
        /// characters.
        /// </summary>
        [StringLength(100)]
        public string UtilMotDePasse { get; set; }
        [StringLength(250)]
        public string UtilSignature { get; set; }
        /// <summary>
        /// Nullable, so a user row may exist with no profile assigned; any code that reads it must
        /// handle null.
        /// </summary>
        public Nullable<Models.Enums.eProfilUtilisateur> Profil { get; set; }
        public Nullable<bool> UtilActif { get; set; }
        public Nullable<bool> UtilAccesRestreint { get; set; }
        public Nullable<System.DateTime> UtilDateMAJ { get; set; }
        [StringLength(50)]
        public string UtilMAJUtilisateur { get; set; }
        public Nullable<System.DateTime> UtilDateCreation { get; set; }
        /// <summary>
        /// Holds the "iterations:salt:hash" string from CryptHelper.Hash. With 100000 iterations that
        /// string is 76 characters, well within the 500 allowed here.
        /// </summary>
        [StringLength(500)]
        public string UtilMotDePasseCrypte { get; set; }
        /// <summary>
        /// The reset token and its expiry are separate nullable columns, so a token can be stored
        /// without an expiry and code that checks it must handle both being null.
        /// </summary>
        [StringLength(255)]
        public string UtilMotDePasseVerificationToken { get; set; }
        public Nullable<DateTime> UtilMotDePasseVerificationExpiration { get; set; }


        /// <summary>
        /// ForeignKey on the scalar names the navigation property it backs; OrganismeID and
        /// Organisme must stay paired, as must TitreID and Titre.
        /// </summary>
        [ForeignKey("Organisme")]
        public Nullable<System.Guid> OrganismeID { get; set; }
        /// <summary>
        /// Unlike the Guid keys, this foreign key is an int, so the Titre it refers to is keyed by
        /// an int.
        /// </summary>
        [ForeignKey("Titre")]
        public Nullable<int> TitreID { get; set; }
        public Nullable<DateTime> UtilDateDerniereConnexion { get; set; }
        public Nullable<DateTime> UtilDateSuppression { get; set; }
        [StringLength(50)]
        public string UtilIPDerniereConnexion { get; set; }
        public virtual Organisme Organisme { get; set; }
        public virtual Titre Titre { get; set; }

        public virtual ICollection<UtilisateurMeuble> UtilisateurMeuble { get; set; }
        public virtual ICollection<Visite> Visite { get; set; }

        /// <summary>
        /// The logo is held as raw bytes on the entity itself, so loading a user loads the image
        /// with it.
        /// </summary>
        public virtual byte[] ContenuLogo { get; set; }

        [StringLength(50)]
        public string VersionApp { get; set; }
    }
}
