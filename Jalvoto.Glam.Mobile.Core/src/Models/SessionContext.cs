/*
 * Holds the logged-in session state: the current user, the organism, and the search criteria for
 * visits, furniture and contacts. The constructor fills the user and all three criteria so they
 * start non-null, while Organisme starts null. The role flags are worked out from the user's email
 * on every read.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Mobile.Core.Models
{
    public class SessionContext
    {
        const string EMAIL_SUPERVISEUR = "superviseur@support.example";

        public SessionContext()
        {
            User = new Utilisateur();
            RechercheVisite = new CriteresVisite();
            RechercheMeuble = new CriteresMeuble();
            RecherchePrestatataire = new CriteresContact();
        }

        public bool IsSuperviseur
        {
            // Lower-cases the email before comparing, so differences in casing still match; a null
            // user or email gives false.
            get => User?.UtilEmail?.ToLower() == EMAIL_SUPERVISEUR;
        }

        public bool isStarter { get; set; }

        public bool isStarterActive
        {
            get => isStarter && !IsSuperviseur;
        }

        public Utilisateur User { get; set; }

        public Organisme Organisme { get; set; }

        internal CriteresVisite RechercheVisite { get; set; }
        internal CriteresMeuble RechercheMeuble { get; set; }
        internal CriteresContact RecherchePrestatataire { get; set; }

        /// <summary>
        /// GetValueOrDefault turns a missing organism id into Guid.Empty, so this yields a value
        /// rather than null; User must be set.
        /// </summary>
        public Guid? OrganismeID { get => User.OrganismeID.GetValueOrDefault(); }

        /// <summary>
        /// With a null User this gives a single space.
        /// </summary>
        public string UtilisateurNom => User?.UtilPrenom + " " + User?.UtilNom;

    }
}
