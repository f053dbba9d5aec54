using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Mobile.Core.Models;

/// <summary>
/// Holds the signed-in user, their organisation and the last search criteria for visits, furnished
/// rentals and providers, so searches survive navigation.
/// </summary>
public class SessionContext
{
    /// <summary>
    /// Compared against the lower-cased user email, so this constant must stay all lower case or no
    /// one will match.
    /// </summary>
    private const string EMAIL_SUPERVISEUR = "superviseur@editeur.example";

    public SessionContext()
    {
        User = new Utilisateur();


        // Criteria start as empty objects rather than null so screens can read them before any
        // search.
        RechercheVisite = new Jalvoto.Glam.Models.DTO.CriteresVisite();
        RechercheMeuble = new Jalvoto.Glam.Models.DTO.CriteresMeuble();
        RecherchePrestatataire = new Jalvoto.Glam.Models.DTO.Recherche.CriteresContact();
    }

    /// <summary>
    /// Indique si l'utilisateur est le superviseur (lecture seule)
    /// </summary>
    public bool IsSuperviseur => User?.UtilEmail?.ToLower() == EMAIL_SUPERVISEUR;

    /// <summary>
    /// Indique si l'organisme est en mode Starter
    /// </summary>
    public bool isStarter { get; set; }

    /// <summary>
    /// True si l'organisme est Starter ET que l'utilisateur n'est pas superviseur
    /// </summary>
    public bool isStarterActive => isStarter && !IsSuperviseur;

    /// <summary>
    /// Set to a fresh instance by the constructor; Organisme has no default and stays null until
    /// assigned.
    /// </summary>
    public Utilisateur User { get; set; }
    public Organisme Organisme { get; set; }
    internal CriteresVisite RechercheVisite { get; set; }
    internal CriteresMeuble RechercheMeuble { get; set; }
    internal Jalvoto.Glam.Models.DTO.Recherche.CriteresContact RecherchePrestatataire { get; set; }


    /// <summary>
    /// Estrait OrganismeId to simplify the code in the application
    /// </summary>
    public Guid? OrganismeID => User.OrganismeID.GetValueOrDefault();

    /// <summary>
    /// With null first and last names this yields a single space, not an empty string.
    /// </summary>
    public string UtilisateurNom => User?.UtilPrenom + " " + User?.UtilNom;
}
