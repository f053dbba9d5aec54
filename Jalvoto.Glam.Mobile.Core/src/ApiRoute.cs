/// <summary>
/// Holds the relative server paths the mobile client calls, as string constants grouped by
/// controller: auth, organisme, communes, contacts, exports, meubles, classements, visites,
/// documents, reference data, users, files, billing, territories and thesaurus. Each path starts
/// with a slash. Because these are const, their values are copied into every compiled caller, so a
/// change takes effect only in code that is rebuilt. A few paths end with a slash so that an
/// identifier can be appended directly after them.
/// </summary>
public static class ApiRoute
{
    public const string Support = "/api/support";

    /// <summary>
    /// The casing of the action segments differs between these auth routes (login against
    /// ChangePass and Alive) and is kept exactly as written.
    /// </summary>
    public const string Auth_Login = "/api/auth/login";
    public const string Auth_ChangePass = "/api/auth/ChangePass";
    public const string Auth_Alive = "/api/auth/Alive";

    /// <summary>
    /// Paramétres de l'organisme
    /// </summary>
    public const string Organisme = "/api/Organisme";

    public const string InfoCache = "/api/InfoCache/LoadData";

    /// <summary>
    /// Memo read and save sit under the same /api/Organisme prefix as the Organisme route above.
    /// </summary>
    public const string LireMemo = "/api/Organisme/LireMemo";
    public const string EnregistrerMemo = "/api/Organisme/EnregistrerMemo";

    /// <summary>
    /// RechercherCP and Get are separate actions from the plain search, and Supprimer uses a short
    /// action name, unlike EnregistrerCommune.
    /// </summary>
    public const string Commune_Rechercher = "/api/Commune/RechercherCommune";
    public const string Commune_RechercherCP = "/api/Commune/RechercherCommuneCodePostal";
    public const string Commune_Enregistrer = "/api/Commune/EnregistrerCommune";
    public const string Commune_Supprimer = "/api/Commune/Supprimer";
    public const string Commune_Get = "/api/Commune/GetCommune";

    /// <summary>
    /// Postal codes have their own controller for save and delete, separate from the Commune search
    /// by postal code.
    /// </summary>
    public const string CodePostal_Enregistrer = "/api/CodePostal/EnregistrerCodePostal";
    public const string CodePostal_Supprimer = "/api/CodePostal/Supprimer";

    /// <summary>
    /// Contact, Meuble and Visite each expose Extract, CancelExtract and Synchronize paths, so the
    /// same trio appears in every one of these groups.
    /// </summary>
    public const string Contact_RechercherContact = "/api/Contact/RechercherContact";
    /// <summary>
    /// A search result and its total are fetched through two separate paths, so they take two
    /// requests.
    /// </summary>
    public const string Contact_RechercherContactTotalResult = "/api/Contact/RechercherContactTotalResult";
    public const string Contact_Extract = "/api/Contact/Extract";
    public const string Contact_CancelExtract = "/api/Contact/CancelExtract";
    public const string Contact_Synchronize = "/api/Contact/Synchronize";
    public const string Contact_Supprimer = "/api/Contact/Supprimer";
    public const string Contact_GetContact = "/api/Contact/GetContact";
    public const string Contact_GetOTs = "/api/Contact/GetOfficesDeTourisme";
    public const string Contact_Enregistrer = "/api/Contact/Enregistrer";

    /// <summary>
    /// All nine export routes share the /api/Export prefix and differ only by action.
    /// </summary>
    public const string Export_ExportStatistiques = "/api/Export/ExportStatistiques";
    public const string Export_ExportPrestataires = "/api/Export/ExportPrestataires";
    public const string Export_ExportEtablissements = "/api/Export/ExportEtablissements";
    public const string Export_ExportVisites = "/api/Export/ExportVisites";
    public const string Export_ExportStatistiquesVisitesTechnicien= "/api/Export/ExportStatistiquesVisitesTechnicien";
    public const string Export_ExportStatistiquesChiffreDaffaire= "/api/Export/ExportStatistiquesChiffreDaffaire";
    public const string Export_ExportStatistiquesMeublesClasses= "/api/Export/ExportStatistiquesMeublesClasses";
    public const string Export_ExportFacturesVisites= "/api/Export/ExportFacturesVisites";
    public const string Export_ExportFactures= "/api/Export/ExportFactures";

    public const string Meuble_RechercherMeuble = "/api/Meuble/RechercherMeuble";
    public const string Meuble_Extract = "/api/Meuble/Extract";
    public const string Meuble_GetListAvecContact = "/api/Meuble/GetListAvecContact";
    public const string Meuble_GetMeuble = "/api/Meuble/GetMeuble";
    public const string Meuble_Supprimer = "/api/Meuble/Supprimer";
    public const string Meuble_Synchronize = "/api/Meuble/Synchronize";
    public const string Meuble_CancelExtract = "/api/Meuble/CancelExtract";
    public const string Meuble_Enregistrer = "/api/Meuble/Enregistrer";
    public const string Meuble_GetListAvecVisitesPourContact = "/api/Meuble/GetListAvecVisitesPourContact";

    public const string Classement_GetListAvecMeuble = "/api/Classement/GetListAvecMeuble";
    public const string Classement_GetClassement = "/api/Classement/GetClassement";
    public const string Classement_Enregistrer = "/api/Classement/Enregistrer";
    

    /// <summary>
    /// Within the Visite group, some routes act on /api/Visite and others, the Document ones, on a
    /// different controller.
    /// </summary>
    public const string Visite_Supprimer = "/api/Visite/Supprimer";
    public const string Visite_Extract = "/api/Visite/Extract";
    public const string Visite_GetListVisiteAvecMeuble = "/api/Visite/GetListVisiteAvecMeuble";
    public const string Visite_GetListVisiteMandataireOuProprietaire = "/api/Visite/GetListVisiteMandataireOuProprietaire";
    /// <summary>
    /// Visite_Version further down holds this same path, so either constant reaches the GetVersions
    /// action.
    /// </summary>
    public const string Visite_GetListVersions = "/api/Visite/GetVersions";
    public const string Visite_Rechercher = "/api/Visite/Rechercher";
    /// <summary>
    /// Although these are named Visite_Document_*, they target the /api/Document controller, not
    /// /api/Visite. The CHR, CHRPDF and Filtree variants are separate actions.
    /// </summary>
    public const string Visite_Document_GrilleControle = "/api/Document/GrilleControle";
    public const string Visite_Document_GrilleControleCHR = "/api/Document/GrilleControleCHR";
    public const string Visite_Document_GrilleControleCHRPDF = "/api/Document/GrilleControleCHRPDF";
    public const string Visite_Document_GrilleControleFiltree = "/api/Document/GrilleControleFiltree";
    public const string Visite_Document_Attestation = "/api/Document/Attestation";
    public const string Visite_Document_Decision = "/api/Document/Decision";
    public const string Visite_Document_Courrier = "/api/Document/Courrier";
    public const string Visite_Document_ReleveSurface = "/api/Document/ReleveSurface";
    public const string Visite_Synchronize = "/api/Visite/Synchronize";
    public const string Visite_CancelExtract = "/api/Visite/CancelExtract";
    /// <summary>
    /// Génére un numéro de dossier provisoire
    /// </summary>
    public const string Visite_GenererNumeroDossier = "/api/Visite/GenererNumeroDossier";
    /// <summary>
    /// Pour passer en version finale
    /// </summary>
    public const string Visite_PasserVersionFinale = "/api/Visite/PasserVersionFinale";
    /// <summary>
    /// Pour annuler la version finale
    /// </summary>
    public const string Visite_AnnulerVersionFinale = "/api/Visite/AnnulerVersionFinale";
    public const string Visite_Reclasser = "/api/Visite/Reclasser";
    public const string Visite_Dupliquer = "/api/Visite/Dupliquer";



    /// <summary>
    /// ModePaiement, Reglement and Produit name a controller root with no action. CommuneCP adds an
    /// action and spells its prefix /Api with a capital A.
    /// </summary>
    public const string Referentiel_ModePaiement = "/api/ModePaiement";
    public const string Referentiel_CommuneCP = "/Api/Commune/CommuneCodePostalDTO";
    public const string Referentiel_Reglement = "/api/Reglement";
    public const string Referentiel_Produit = "/api/Produit";

    public const string Utilisateur_EnvoyerParametresAcces = "/api/Utilisateur/EnvoyerParametresAcces";
    public const string Utilisateur_GetAsSuperviseur = "/api/Utilisateur/GetAsSuperviseur";
    /// <summary>
    /// Ends with a slash so that a user identifier can be appended directly.
    /// </summary>
    public const string Utilisateur_Get = "/api/Utilisateur/";

    /// <summary>
    /// Lists users through the ListUtilisateur action of the Utilisateur controller.
    /// </summary>
    public const string UtilisateurSupport = "/api/Utilisateur/ListUtilisateur";
    /// <summary>
    /// Same value as Visite_GetListVersions.
    /// </summary>
    public const string Visite_Version = "/api/Visite/GetVersions";
    /// <summary>
    /// The Fichier root and its Upload action are separate paths.
    /// </summary>
    public const string Fichier = "/api/Fichier";
    public const string Fichier_Upload = "/api/Fichier/Upload";

    /// <summary>
    /// Also under /api/Document, alongside the visite and invoice document routes.
    /// </summary>
    public const string ModeleParDefaut = "/api/Document/ModeleParDefaut";

    /// <summary>
    /// Product deletion uses an action path, while Referentiel_Produit is the bare controller root.
    /// </summary>
    public const string Produit_Supprimer = "/api/Produit/Supprimer";

    public const string Stats_GenererStatistiques = "/api/Stats/GenererStatistiques";

    public const string Territoire_RechercherTerritoire = "/api/Territoire/RechercherTerritoire";

    /// <summary>
    /// Billing list, get, save and delete use /api/Facturation, while printing, Word output and
    /// duplicates go through /api/Document.
    /// </summary>
    public const string Facturation_GetList = "/api/Facturation/GetList";
    public const string Facturation_Get = "/api/Facturation/Get";
    public const string Facturation_Enregistrer = "/api/Facturation/Enregistrer";
    public const string Facture_Document_Imprimer = "/api/Document/Facture";
    public const string Facture_Document_ImprimerWord = "/api/Document/FactureWord";
    public const string Facture_Document_Duplicata = "/api/Document/Duplicata";
    /// <summary>
    /// The trailing slash expects the identifier appended directly, unlike the other Supprimer
    /// paths in this class, which end without a slash.
    /// </summary>
    public const string Facturation_Delete = "/api/Facturation/Supprimer/"; // Delete(Guid id)

    /// <summary>
    /// Territoire search and delete share the /api/Territoire prefix.
    /// </summary>
    public const string Territoire_Supprimer = "/api/Territoire/Supprimer";

    public const string Thesaurus_Enregistrer = "/api/Thesaurus/Enregistrer"; 
    public const string Thesaurus_RechercherPays = "/api/Thesaurus/RechercherPays";

    /// <summary>
    /// Velo variants of the courrier, grille and attestation document paths above, under the same
    /// /api/Document controller.
    /// </summary>
    public const string Visite_Document_CourrierVelos = "/api/Document/CourrierVelos";
    public const string Visite_Document_GrilleControleVelo  = "/api/Document/GrilleControleVelo";
    public const string Visite_Document_GrilleControleVeloFiltree = "/api/Document/GrilleControleVeloFiltree";
    public const string Visite_Document_AttestationVelos = "/api/Document/AttestationVelos";
}
