// Stand-in for the product's REST server: login, passwords, users, support reports, the
// organisme and the reference data the app caches (InfoCache).
using System.Security.Cryptography;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Organisme;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Models.Helpers;

namespace GlamServer;

public static class AuthRoutes
{
    public static void Map(WebApplication app, Store s)
    {
        app.MapGet("/api/auth/Alive", () => Wire.Json(true));

        app.MapPost("/api/auth/login", async Task<IResult> (HttpContext ctx) =>
        {
            var login = await Wire.Lire<LoginDTO>(ctx) ?? new LoginDTO();
            var u = s.Liste<Utilisateur>().FirstOrDefault(x => string.Equals(x.UtilEmail?.Trim(), login.Email?.Trim(), StringComparison.OrdinalIgnoreCase)
                && x.UtilDateSuppression == null && x.UtilActif != false);
            if (u == null || !MotDePasseValide(u, login.MotDePasse))
                return Wire.Json(Refus("Identifiant ou mot de passe incorrect"));
            u.UtilDateDerniereConnexion = DateTime.Now;
            u.UtilIPDerniereConnexion = ctx.Connection.RemoteIpAddress?.ToString();
            u.VersionApp = login.VersionApp;
            // A temporary password only opens the change-password page: no token until it is changed.
            return Wire.Json(Reponse(s, u, jeton: !AChanger(u)));
        });

        app.MapPost("/api/auth/ChangePass", async Task<IResult> (HttpContext ctx) =>
        {
            var login = await Wire.Lire<LoginDTO>(ctx) ?? new LoginDTO();
            var u = s.Trouver<Utilisateur>(login.UtilisateurId);
            bool autorise = u != null && string.Equals(u.UtilEmail?.Trim(), login.Email?.Trim(), StringComparison.OrdinalIgnoreCase)
                && (AChanger(u) && u.UtilMotDePasseVerificationExpiration > DateTime.Now || ctx.Util()?.UtilisateurID == u.UtilisateurID);
            if (!autorise || string.IsNullOrEmpty(login.MotDePasse))
                return Wire.Json(Refus("Compte introuvable ou mot de passe expiré"));
            u.UtilMotDePasseCrypte = CryptHelper.Hash(login.MotDePasse);
            u.UtilMotDePasseVerificationToken = null;
            u.UtilMotDePasseVerificationExpiration = null;
            u.UtilDateMAJ = DateTime.Now;
            u.UtilDateDerniereConnexion = DateTime.Now;
            return Wire.Json(Reponse(s, u, jeton: true));
        });

        // Forgotten password / new account: a temporary password, valid one day, to be changed at
        // the next login. The stand-in has no mail server: the mail goes to the server's log.
        app.MapPost("/api/Utilisateur/EnvoyerParametresAcces", async Task<IResult> (HttpContext ctx) =>
        {
            var critere = await Wire.Lire<CritereActivationCompte>(ctx);
            var u = s.Liste<Utilisateur>().FirstOrDefault(x => string.Equals(x.UtilEmail?.Trim(), critere?.Email?.Trim(), StringComparison.OrdinalIgnoreCase) && x.UtilDateSuppression == null);
            if (u == null) return Wire.Json(false);
            var provisoire = Convert.ToBase64String(RandomNumberGenerator.GetBytes(6)).Replace('/', 'x').Replace('+', 'y');
            u.UtilMotDePasseCrypte = CryptHelper.Hash(provisoire);
            u.UtilMotDePasseVerificationToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            u.UtilMotDePasseVerificationExpiration = DateTime.Now.AddDays(1);
            app.Logger.LogInformation("Mail à {Email} : vos paramètres d'accès. Mot de passe provisoire : {MotDePasse}", u.UtilEmail, provisoire);
            return Wire.Json(true);
        });

        app.MapGet("/api/Utilisateur", (HttpContext ctx) =>
            Wire.Json(s.Liste<Utilisateur>().Where(u => u.OrganismeID == ctx.Util().OrganismeID).Select(SansMotDePasse).ToList()));
        app.MapGet("/api/Utilisateur/GetAsSuperviseur", () => Wire.Json(s.Liste<Utilisateur>().Select(SansMotDePasse).ToList()));

        app.MapPost("/api/support", async Task<IResult> (HttpContext ctx) =>
        {
            var rapport = await Wire.Lire<SupportDto>(ctx) ?? throw new ArgumentException("Rapport vide");
            rapport.DatePost = DateTime.Now;
            s.Liste<SupportDto>().Add(rapport);
            app.Logger.LogWarning("Support : {Sujet}\n{Contenu}", rapport.ToEmailSubject(), rapport.Contenu);
            return Wire.Json(rapport);
        });

        app.MapPost("/api/Organisme/LireMemo", async Task<IResult> (HttpContext ctx) =>
            Wire.Json(s.Trouver<Organisme>((await Wire.Lire<CriteresMemo>(ctx)).OrganismeId) ?? throw new KeyNotFoundException("Organisme inconnu")));
        app.MapPost("/api/Organisme/EnregistrerMemo", async Task<IResult> (HttpContext ctx) =>
        {
            var critere = await Wire.Lire<CriteresMemo>(ctx);
            var o = s.Trouver<Organisme>(critere.OrganismeId) ?? throw new KeyNotFoundException("Organisme inconnu");
            o.OrgaMemo = critere.Memo;
            o.OrgaDateMAJ = DateTime.Now;
            o.OrgaMAJUtilisateur = ctx.NomUtil();
            return Wire.Json(o);
        });

        app.MapPost("/api/InfoCache/LoadData/{organismeId:guid}", (Guid organismeId, HttpContext ctx) => Wire.Json(Cache(s, organismeId, ctx.Util())));
    }

    static bool AChanger(Utilisateur u) => u.UtilMotDePasseVerificationToken != null;

    static bool MotDePasseValide(Utilisateur u, string motDePasse) =>
        !string.IsNullOrEmpty(motDePasse) && CryptHelper.Verify(motDePasse, u.UtilMotDePasseCrypte)
        && (!AChanger(u) || u.UtilMotDePasseVerificationExpiration > DateTime.Now);

    static AuthResponseDto Refus(string message) =>
        new() { StatusCode = 401, ErrorMessage = message, Version = "NON_RENSEIGNEE" };

    static AuthResponseDto Reponse(Store s, Utilisateur u, bool jeton)
    {
        var organisme = s.Trouver<Organisme>(u.OrganismeID);
        string token = null;
        if (jeton)
        {
            token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            s.Jetons[token] = u.UtilisateurID;
        }
        return new AuthResponseDto
        {
            UtilisateurID = u.UtilisateurID, OrganismeID = u.OrganismeID, OrganismeNom = organisme?.OrgaNom, Email = u.UtilEmail,
            Nom = u.UtilNom, Prenom = u.UtilPrenom, Token = token, StatusCode = 200, Roles = (int)(u.Profil ?? 0),
            Version = "NON_RENSEIGNEE", Profil = u.Profil, ModeStarter = organisme?.ModeStarter ?? false, IsChangePassword = AChanger(u),
        };
    }

    /// <summary>Users as the admin screens get them: no password, plain or hashed.</summary>
    public static Utilisateur SansMotDePasse(Utilisateur u)
    {
        var c = Store.Copie(u);
        c.UtilMotDePasse = c.UtilMotDePasseCrypte = c.UtilMotDePasseVerificationToken = null;
        return c;
    }

    /// <summary>Before a user is stored: a password typed in the admin screen is hashed; none keeps the stored one.</summary>
    public static void AvantEnregistrement(Store s, Utilisateur u)
    {
        var ancien = s.Trouver<Utilisateur>(u.UtilisateurID);
        if (!string.IsNullOrEmpty(u.UtilMotDePasse)) u.UtilMotDePasseCrypte = CryptHelper.Hash(u.UtilMotDePasse);
        else u.UtilMotDePasseCrypte = ancien?.UtilMotDePasseCrypte;
        u.UtilMotDePasse = null;
        u.UtilMotDePasseVerificationToken = ancien?.UtilMotDePasseVerificationToken;
        u.UtilMotDePasseVerificationExpiration = ancien?.UtilMotDePasseVerificationExpiration;
    }

    static CInfoCache Cache(Store s, Guid organismeId, Utilisateur appelant)
    {
        var contacts = s.Liste<Contact>().Where(c => c.OrganismeID == organismeId && c.ContDateSuppr == null).ToList();
        CInfoContact Info(Contact c) => new()
        {
            ID = c.ContactID, Nom = c.ContNom, Prenom = c.ContPrenom, RaisonSociale = c.ContRaisonSociale, Civilite = c.ContCivilite,
            ContCodePostal = c.ContCodePostal, CommNom = c.ContCommNom, ContAdresse1 = c.ContAdresse1, ContAdresse2 = c.ContAdresse2,
            ContAdresse3 = c.ContAdresse3, ContCedex = c.ContCedex, ContTelephone = c.ContTelephone, CommuneID = c.CommuneID,
            PaysID = c.PaysID, OrganismeId = c.OrganismeID ?? Guid.Empty,
        };
        return new CInfoCache
        {
            LesTitres = s.Liste<Titre>().Select(Store.Copie).ToList(),
            LesUtilisateurs = s.Liste<Utilisateur>().Where(u => u.OrganismeID == organismeId || u.UtilisateurID == appelant.UtilisateurID).Select(u =>
            {
                var signature = s.Liste<FichierDto>().FirstOrDefault(f => f.ParentId == u.UtilisateurID && f.TypeDocument == Jalvoto.Glam.Models.Enums.eTypeDocument.Signature);
                return new CInfoUtilisateur
                {
                    ID = u.UtilisateurID, Nom = u.UtilNom, Prenom = u.UtilPrenom, TitreID = u.TitreID, Profil = (long)(u.Profil ?? 0), Email = u.UtilEmail,
                    MotDePasseCrypte = u.UtilMotDePasseCrypte, DateMAJ = u.UtilDateMAJ, OrganismeID = u.OrganismeID,
                    Civilite = s.Trouver<Titre>(u.TitreID)?.TitrLibelle, UtilDateSuppression = u.UtilDateSuppression,
                    NomSignature = signature?.NomFichier, ContenuSignature = signature?.Data, ContenuLogo = u.ContenuLogo,
                };
            }).ToList(),
            LesOTs = contacts.Where(c => ((int)(c.ContType ?? 0) & 4) != 0).Select(Info).ToList(),
            LesCentralesReservations = contacts.Where(c => ((int)(c.ContType ?? 0) & 8) != 0).Select(Info).ToList(),
            LesTerritoires = s.Liste<Territoire>().Where(t => t.OrganismeId == organismeId && t.TerriDateSuppression == null)
                .Select(t => new CInfoTerritoire { ID = t.TerritoireID, Nom = t.TerrLibelle, OrganismeId = organismeId }).ToList(),
            LesThesaurus = s.Liste<Thesaurus>().Select(t => new CInfoThesaurus { ThesaurusID = t.ThesaurusID, ThesCode = t.ThesCode, ThesLibelle = t.ThesLibelle, ThesType = t.ThesType }).ToList(),
            LesPeriodes = s.Liste<Periode>().Select(p => Store.Copie(p)).Select(p => new CInfoPeriode
            {
                PeriodeID = p.PeriodeID, PeriLibelleFr = p.PeriLibelleFr, PeriActive = p.PeriActive, PeriDateFin = p.PeriDateFin, PeriDateDate = p.PeriDateDate,
            }).ToList(),
            LesCommunes = GestionRoutes.CommunesCodes(s).ToList(),
            LesGrillesTarficaires = s.Liste<GrilleTarifaire>().Where(g => g.GriDateSuppression == null)
                .Select(g => new CInfoGrilleTarifaire { GrilleTarifaireID = g.GrilleTarifaireID, GriLibelle = g.GriLibelle }).ToList(),
        };
    }
}
