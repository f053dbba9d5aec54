// Stand-in for the product's REST server: the documents the app opens in the browser (invoices,
// visit grids, decisions, certificates, letters, surface surveys, default templates), built as
// plain HTML from the stored records; uploaded files; CSV exports of the stored records.
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.DTO.Stats;
using Jalvoto.Glam.Models.Enums;

namespace GlamServer;

public static class DocumentRoutes
{
    internal static readonly CultureInfo Fr = CultureInfo.GetCultureInfo("fr-FR");

    public static void Map(WebApplication app, Store s)
    {
        // ---------- invoices ----------
        app.MapGet("/api/Document/Facture/{id:guid}", (Guid id) => Facture(s, id, false, false));
        app.MapGet("/api/Document/FactureWord/{id:guid}", (Guid id) => Facture(s, id, false, true));
        app.MapGet("/api/Document/Duplicata/{id:guid}", (Guid id) => Facture(s, id, true, false));

        // ---------- visits ----------
        app.MapGet("/api/Document/GrilleControle/{id:guid}", (Guid id) => Grille(s, id, "Grille de contrôle", null, null, false));
        app.MapGet("/api/Document/GrilleControleFiltree/{id:guid}/{statut}/{reponse}", (Guid id, string statut, string reponse) =>
            Grille(s, id, "Grille de contrôle filtrée", statut, reponse, false));
        app.MapGet("/api/Document/GrilleControleCHR/{id:guid}", (Guid id) => Grille(s, id, "Grille de contrôle CHR", null, null, true));
        app.MapGet("/api/Document/GrilleControleCHRPDF/{id:guid}", (Guid id) => Grille(s, id, "Grille de contrôle CHR", null, null, false));
        app.MapGet("/api/Document/GrilleControleVelo/{id:guid}/{pdf:bool}", (Guid id, bool pdf) => Grille(s, id, "Grille de contrôle Accueil Vélo", null, null, !pdf));
        app.MapGet("/api/Document/GrilleControleVeloFiltree/{id:guid}/{statut}/{reponse}", (Guid id, string statut, string reponse) =>
            Grille(s, id, "Grille de contrôle Accueil Vélo filtrée", statut, reponse, false));
        app.MapGet("/api/Document/Decision/{id:guid}", (Guid id) => Decision(s, id));
        app.MapGet("/api/Document/Attestation/{id:guid}", (Guid id) => Attestation(s, id, "Attestation de visite"));
        app.MapGet("/api/Document/AttestationVelos/{id:guid}", (Guid id) => Attestation(s, id, "Attestation Accueil Vélo"));
        app.MapGet("/api/Document/Courrier/{id:guid}/{format}", (Guid id, string format) => Courrier(s, id, format, "classement"));
        app.MapGet("/api/Document/CourrierVelos/{id:guid}/{format}", (Guid id, string format) => Courrier(s, id, format, "labellisation Accueil Vélo"));
        app.MapGet("/api/Document/ReleveSurface/{id:guid}", (Guid id) => ReleveSurface(s, id));
        app.MapGet("/api/Document/ModeleParDefaut/{type}/{grille}", (string type, string grille) =>
        {
            var t = Enum.Parse<eTypeDocument>(type, true);
            var g = Enum.Parse<eGrilleVisite>(grille, true);
            var champs = new[] { "OrgaNom", "OrgaAdresse1", "OrgaCodePostal", "VisiNumeroDossier", "VisiDate", "VisiClassement", "MeubAdresse1", "MeubCodePostal", "Demandeur", "Technicien" };
            return Html($"Modèle par défaut : {t}", $"<p>Grille : {E(Libelle(g))}</p><p>Champs de fusion :</p><ul>{string.Concat(champs.Select(c => $"<li>«{c}»</li>"))}</ul>", false);
        });

        // ---------- files ----------
        app.MapPost("/api/Fichier/Upload", async Task<IResult> (HttpContext ctx) =>
        {
            var f = await Wire.Lire<FichierDto>(ctx) ?? throw new ArgumentException("Fichier absent");
            if (f.Data == null || f.Data.Length == 0) throw new ArgumentException("Fichier vide");
            s.Liste<FichierDto>().RemoveAll(x => x.TypeDocument == f.TypeDocument && x.ParentId == f.ParentId);
            s.Liste<FichierDto>().Add(f);
            // An organisme's file: its flag, extension and file name follow (OrgaLogoUp, OrgaExtensionLogo, ...).
            if (s.Trouver<Organisme>(f.ParentId) is { } o)
            {
                var nom = f.TypeDocument.ToString();
                foreach (var (prop, valeur) in new (string, object)[] { ($"Orga{nom}", true), ($"Orga{nom}Up", true),
                             ($"OrgaExtension{nom}", Path.GetExtension(f.NomFichier)), ($"OrgaFileName{nom}", f.NomFichier) })
                    if (typeof(Organisme).GetProperty(prop) is { } p && p.PropertyType == valeur?.GetType()) p.SetValue(o, valeur);
            }
            return Wire.Json(new FichierDto { TypeDocument = f.TypeDocument, NomFichier = f.NomFichier, ParentId = f.ParentId });
        });
        app.MapGet("/api/Fichier/{type}/{parentId:guid}", (string type, Guid parentId) =>
        {
            var t = Enum.Parse<eTypeDocument>(type, true);
            var f = s.Liste<FichierDto>().FirstOrDefault(x => x.TypeDocument == t && x.ParentId == parentId)
                ?? throw new KeyNotFoundException($"Aucun fichier {t} pour {parentId}");
            var mime = Path.GetExtension(f.NomFichier ?? "").ToLowerInvariant() switch
            {
                ".pdf" => "application/pdf", ".png" => "image/png", ".jpg" or ".jpeg" => "image/jpeg", ".gif" => "image/gif",
                ".docx" => "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".doc" => "application/msword",
                ".xlsx" => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".txt" => "text/plain", ".html" or ".htm" => "text/html",
                _ => "application/octet-stream",
            };
            return Results.File(f.Data, mime); // shown in the browser, not downloaded
        });

        // ---------- exports ----------
        app.MapGet("/api/Export/ExportPrestataires", (HttpContext ctx) =>
        {
            var (org, du, au) = Periode(ctx);
            return Csv("Prestataires", s.Liste<Contact>().Where(c => c.OrganismeID == org && c.ContDateSuppr == null && Store.Dans(c.ContDateCreation, du, au))
                .OrderBy(c => c.ContNom).Select(c => new ContactDTO
                {
                    ContactID = c.ContactID, ContNom = c.ContNom, ContPrenom = c.ContPrenom, ContRaisonSociale = c.ContRaisonSociale, TitreID = c.TitreID,
                    ContTelephone = c.ContTelephone, ContPortable = c.ContPortable, ContEmail = c.ContEmail, ContCodePostal = c.ContCodePostal,
                    CommNom = c.ContCommNom, ContAdresse1 = c.ContAdresse1, ContAdresse2 = c.ContAdresse2, ContAdresse3 = c.ContAdresse3,
                    CommuneID = c.CommuneID, PaysID = c.PaysID, ContType = c.ContType, ContDateCreation = c.ContDateCreation,
                }));
        });
        app.MapGet("/api/Export/ExportEtablissements", (HttpContext ctx) =>
        {
            var (org, du, au) = Periode(ctx);
            return Csv("Etablissements", s.Liste<Meuble>().Where(m => m.OrganismeID == org && m.MeubDateSuppr == null && Store.Dans(m.MeubDateCreation, du, au))
                .OrderBy(m => m.MeubAdresse1).Select(m => DossierRoutes.Complet(s, m, false)).Select(m => new MeubleListDTO
                {
                    MeubleID = m.MeubleID, DenominationCommerciale = m.MeubAdresse1, Adresse = m.MeubAdresse2 + " " + m.MeubAdresse3, CodePostal = m.MeubCodePostal,
                    Commune = m.Commune?.CommNom, ProprietaireNom = m.Proprietaire?.ContNom, ProprietairePrenom = m.Proprietaire?.ContPrenom,
                    ProprietaireRaisonSociale = m.Proprietaire?.ContRaisonSociale, MandataireRaisonSociale = m.Mandataire?.ContRaisonSociale,
                    ClassementEnCours = m.MeubClassementEnCours, NatureDemandeur = m.MeubNatureDemandeur,
                }));
        });
        app.MapGet("/api/Export/ExportVisites", (HttpContext ctx) =>
        {
            var (org, du, au) = Periode(ctx);
            return Csv("Visites", s.Liste<Visite>().Where(v => v.OrganismeID == org && v.VisiDateSuppr == null && Store.Dans(v.VisiDate, du, au))
                .OrderBy(v => v.VisiDate).Select(v => DossierRoutes.VisiteDto(s, v)));
        });
        app.MapGet("/api/Export/ExportStatistiquesMeublesClasses", (HttpContext ctx) => Stats(s, ctx, eTypeStatistiqueGraphePivot.MeublesClasses, "MeublesClasses"));
        app.MapGet("/api/Export/ExportStatistiquesVisitesTechnicien", (HttpContext ctx) => Stats(s, ctx, eTypeStatistiqueGraphePivot.VisitesParTechnicien, "VisitesTechnicien"));
        app.MapGet("/api/Export/ExportStatistiquesChiffreDaffaire", (HttpContext ctx) => Stats(s, ctx, eTypeStatistiqueGraphePivot.CA, "ChiffreDaffaire"));
        app.MapGet("/api/Export/ExportFactures", (HttpContext ctx) =>
        {
            var (org, du, au) = Periode(ctx);
            var (fdu, fau) = (Date(ctx, "dateFactureDebut") ?? du, Date(ctx, "dateFactureFin") ?? au);
            return Csv("Factures", s.Liste<FactureDTO>().Where(f => f.OrganismeID == org && Store.Dans(f.FactDate, fdu, fau)).OrderBy(f => f.FactNumero).Select(f =>
            {
                var c = s.Trouver<Contact>(f.ClientID);
                return new FacturesExportDto
                {
                    FactDate = f.FactDate, FactAdresse = string.Join(" ", new[] { f.FactAdresse1, f.FactAdresse2, f.FactAdresse3, f.FactCodePostal }.Where(x => !string.IsNullOrEmpty(x))),
                    FactMontantTTC = f.FactMontantTTC, FactNumero = f.FactNumero, FactCivilite = c?.ContCivilite, FactNom = c?.ContNom, FactPrenom = c?.ContPrenom,
                    FactCommentaire = f.FactCommentaires, FactRaisonSociale = c?.ContRaisonSociale, FactEmail = c?.ContEmail,
                };
            }));
        });
        app.MapGet("/api/Export/ExportFacturesVisites", (HttpContext ctx) =>
        {
            var (org, du, au) = Periode(ctx);
            var (fdu, fau) = (Date(ctx, "dateFactureDebut"), Date(ctx, "dateFactureFin"));
            return Csv("FacturesVisites", s.Liste<Visite>().Where(v => v.OrganismeID == org && v.VisiDateSuppr == null && Store.Dans(v.VisiDate, du, au))
                .Select(v => (Visite: v, Facture: s.Liste<FactureDTO>().FirstOrDefault(f => f.FactureID == v.FactureID || f.LigneFactureDTOs?.Any(l => l.VisiteID == v.VisiteID) == true)))
                .Where(x => fdu == null && fau == null || x.Facture != null && Store.Dans(x.Facture.FactDate, fdu, fau))
                .OrderBy(x => x.Visite.VisiDate).Select(x =>
                {
                    var m = DossierRoutes.Complet(s, s.Trouver<Meuble>(x.Visite.MeubleID) ?? new Meuble(), false);
                    var u = s.Trouver<Utilisateur>(x.Visite.UtilisateurID);
                    var lignes = x.Facture?.LigneFactureDTOs?.Where(l => l.VisiteID == x.Visite.VisiteID)
                        .Select(l => FacturationRoutes.LigneProduit(x.Facture, l)).Distinct().ToList();
                    return new FacturesVisitesExportDto
                    {
                        FactCivilite = m.Proprietaire?.ContCivilite, FactNomProp = m.Proprietaire?.NomComplet, FactAdresseProp = Adresse(m.Proprietaire),
                        FactAdresseMand = Adresse(m.Mandataire), FactVilleMeuble = m.Commune?.CommNom, FactTechnitien = u == null ? null : $"{u.UtilNom} {u.UtilPrenom}",
                        FactDateVisite = x.Visite.VisiDate, FactStatus = x.Visite.VisiStatut ?? default, FactVisiteFacture = x.Facture != null ? "Oui" : "Non",
                        FactNumero = x.Facture?.FactNumero, FactDateFacture = x.Facture?.FactDate, FactPaye = x.Facture == null ? null : x.Facture.FactRegle == true ? "Oui" : "Non",
                        FactMontantHT = lignes?.Sum(l => l.LignMontantHT ?? 0), FactMontantTTC = lignes?.Sum(l => l.LignMontantTTC ?? 0),
                        FactMontantRegler = x.Facture?.FactRegle == true ? lignes?.Sum(l => l.LignMontantTTC ?? 0) : 0,
                    };
                }));
        });
    }

    // ---------- helpers ----------

    static string E(object v) => WebUtility.HtmlEncode(v switch
    {
        null => "",
        DateTime d => d.ToString("dd/MM/yyyy", Fr),
        decimal m => m.ToString("N2", Fr) + " €",
        _ => Convert.ToString(v, Fr),
    });

    static IResult Html(string titre, string corps, bool word, string nomFichier = null)
    {
        var page = $"<!DOCTYPE html><html lang=\"fr\"><head><meta charset=\"utf-8\"><title>{E(titre)}</title>"
            + "<style>body{font-family:sans-serif}table{border-collapse:collapse}td,th{border:1px solid #999;padding:2px 6px}</style></head>"
            + $"<body><h1>{E(titre)}</h1>{corps}</body></html>";
        return word
            ? Results.File(Encoding.UTF8.GetBytes(page), "application/msword", (nomFichier ?? titre) + ".doc")
            : Results.Content(page, "text/html; charset=utf-8", Encoding.UTF8);
    }

    static string Table(IEnumerable<string> entetes, IEnumerable<IEnumerable<object>> lignes) =>
        $"<table><tr>{string.Concat(entetes.Select(e => $"<th>{E(e)}</th>"))}</tr>"
        + string.Concat(lignes.Select(l => $"<tr>{string.Concat(l.Select(c => $"<td>{E(c)}</td>"))}</tr>")) + "</table>";

    static string Adresse(Contact c) => c == null ? null
        : string.Join(" ", new[] { c.ContAdresse1, c.ContAdresse2, c.ContAdresse3, c.ContCodePostal, c.ContCommNom }.Where(x => !string.IsNullOrEmpty(x)));

    static string EnTete(Organisme o) => o == null ? "" :
        $"<p><b>{E(o.OrgaNom)}</b><br>{E(o.OrgaAdresse1)} {E(o.OrgaAdresse2)}<br>{E(o.OrgaCodePostal)}<br>{E(o.OrgaTel)} {E(o.OrgaEmail)}<br>SIRET {E(o.OrgaSiret)}</p>";

    static string Libelle(Enum e) =>
        e.GetType().GetField(e.ToString())?.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false)
            .Cast<System.ComponentModel.DataAnnotations.DisplayAttribute>().FirstOrDefault()?.Name ?? e.ToString();

    static (Visite, Meuble, Organisme) Dossier(Store s, Guid id)
    {
        var v = s.Trouver<Visite>(id) ?? throw new KeyNotFoundException("Visite inconnue");
        var m = DossierRoutes.Complet(s, s.Trouver<Meuble>(v.MeubleID) ?? new Meuble(), false);
        return (v, m, s.Trouver<Organisme>(v.OrganismeID));
    }

    static string BlocVisite(Store s, Visite v, Meuble m)
    {
        var u = s.Trouver<Utilisateur>(v.UtilisateurID);
        return Table(new[] { "Dossier", "Date de visite", "Grille", "Technicien", "Établissement", "Capacité", "Demandeur" }, new[] { new object[]
        {
            v.VisiNumeroDossier, v.VisiDate, v.VisiGrille is { } g ? Libelle(g) : null, u == null ? null : $"{u.UtilPrenom} {u.UtilNom}",
            m.InfoMeuble, m.MeubNbPersonnes, m.Demandeur ?? m.Proprietaire?.NomComplet,
        } });
    }

    static IResult Facture(Store s, Guid id, bool duplicata, bool word)
    {
        var f = FacturationRoutes.Complete(s, s.Trouver<FactureDTO>(id) ?? throw new KeyNotFoundException("Facture inconnue"));
        var o = s.Trouver<Organisme>(f.OrganismeID);
        var titre = $"{(f.FactAvoir == true ? "Avoir" : "Facture")} {f.FactNumero}{(duplicata ? " (DUPLICATA)" : "")}";
        var corps = EnTete(o)
            + $"<p>{E(f.Contact?.NomComplet)}<br>{E(f.FactAdresse1)} {E(f.FactAdresse2)} {E(f.FactAdresse3)}<br>{E(f.FactCodePostal)} {E(f.Contact?.ContCommNom)}</p>"
            + $"<p>Date : {E(f.FactDate)} — Échéance : {E(f.FactDateEcheance)} — Règlement : {E(s.Trouver<Reglement>(f.ReglementID)?.ReglLibelle)}</p>"
            + Table(new[] { "Référence", "Libellé", "Quantité", "PU HT", "TVA %", "HT", "TVA", "TTC" },
                (f.LigneFactureDTOs ?? new()).Select(l => new object[] { l.LignReference, l.LignLibelle + (string.IsNullOrEmpty(l.LignLibelleDetail) ? "" : " — " + l.LignLibelleDetail),
                    l.LignQte, l.LignPUHT, l.LignTauxTVA, l.LignMontantHT, l.LignTVA, l.LignMontantTTC }))
            + $"<p>Total HT : {E(f.FactMontantHT)}<br>TVA : {E(f.FactMontantTVA)}<br><b>Total TTC : {E(f.FactMontantTTC)}</b></p>"
            + (f.FactRegle == true ? $"<p>Réglée le {E(f.FactReglementDate)} par {E(s.Trouver<ModePaiement>(f.ModePaiementID)?.ModePaieLibelle)} {E(f.FactReglementRef)}</p>" : "")
            + $"<p>{E(f.FactCommentaires)}</p><footer>{E(o?.OrgaFacturationPiedDePage)}</footer>";
        return Html(titre, corps, word, $"Facture {f.FactNumero}");
    }

    /// <summary>The answers of the grid (VisiDonnees), filtered on the criterion status and the answer state when asked.</summary>
    static IResult Grille(Store s, Guid id, string titre, string statut, string reponse, bool word)
    {
        var (v, m, o) = Dossier(s, id);
        int? filtreStatut = statut is null || Enum.Parse<eStatutCritere>(statut, true) == eStatutCritere.Tous ? null : (int)Enum.Parse<eStatutCritere>(statut, true);
        var filtreEtat = reponse == null ? eEtatReponse.Tous : Enum.Parse<eEtatReponse>(reponse, true);
        var criteres = string.IsNullOrWhiteSpace(v.VisiDonnees) ? Enumerable.Empty<XElement>()
            : XDocument.Parse(v.VisiDonnees).Descendants("Critere");
        var lignes = criteres.Select(c =>
        {
            bool repondu = (bool?)c.Attribute("ResultatHasValue") ?? false;
            bool acquis = (bool?)c.Attribute("Resultat") ?? false;
            var etat = !repondu ? eEtatReponse.NonRepondu : acquis ? eEtatReponse.Acquis : eEtatReponse.NonAcquis;
            var st = Enum.TryParse<eStatutCritere>((string)c.Attribute("Statut"), true, out var x) ? x : eStatutCritere.Aucun;
            return (Id: (string)c.Attribute("Id"), Statut: st, Etat: etat, Valeur: (string)c.Attribute("Valeur"), Commentaire: (string)c.Element("Commentaire"));
        }).Where(c => (filtreStatut == null || (int)c.Statut == filtreStatut) && (filtreEtat == eEtatReponse.Tous || c.Etat == filtreEtat)).ToList();
        var corps = EnTete(o) + BlocVisite(s, v, m)
            + $"<p>{lignes.Count(l => l.Etat == eEtatReponse.Acquis)} critère(s) acquis, {lignes.Count(l => l.Etat == eEtatReponse.NonAcquis)} non acquis, {lignes.Count(l => l.Etat == eEtatReponse.NonRepondu)} sans réponse.</p>"
            + Table(new[] { "Critère", "Statut", "Réponse", "Valeur", "Commentaire" },
                lignes.Select(l => new object[] { l.Id, l.Statut, Libelle(l.Etat), l.Valeur, l.Commentaire }));
        return Html(titre, corps, word, $"{titre} {v.VisiNumeroDossier}");
    }

    static IResult Decision(Store s, Guid id)
    {
        var (v, m, o) = Dossier(s, id);
        var avis = v.VisiStatutDossier is { } sd ? Libelle(sd) : "En cours";
        return Html("Décision de classement", EnTete(o) + BlocVisite(s, v, m)
            + $"<p>Classement demandé : {E(v.VisiClassementDemande)} — Classement obtenu : <b>{E(v.VisiClassement)}</b></p>"
            + $"<p>Avis : <b>{E(avis)}</b>{(string.IsNullOrEmpty(v.VisiMotifs) ? "" : $" — Motifs : {E(v.VisiMotifs)}")}</p>"
            + $"<p>Fait le {E(v.VisiDateEmissionDoc ?? DateTime.Today)}, {E(o?.OrgaNomRepresentant)}</p>", false);
    }

    static IResult Attestation(Store s, Guid id, string titre)
    {
        var (v, m, o) = Dossier(s, id);
        var u = s.Trouver<Utilisateur>(v.UtilisateurID);
        return Html(titre, EnTete(o)
            + $"<p>{E(o?.OrgaNom)} atteste que la visite de l'établissement {E(m.InfoMeuble)}, demandée par {E(m.Demandeur ?? m.Proprietaire?.NomComplet)}, "
            + $"a eu lieu le {E(v.VisiDate)} en présence de {E(u == null ? null : $"{u.UtilPrenom} {u.UtilNom}")} (dossier {E(v.VisiNumeroDossier)}).</p>", false);
    }

    static IResult Courrier(Store s, Guid id, string format, string objet)
    {
        var (v, m, o) = Dossier(s, id);
        var dest = m.InfoDemandeur ?? m.Proprietaire;
        var favorable = v.VisiStatutDossier == eStatutDossier.Favorable;
        var corps = EnTete(o) + $"<p>{E(dest?.NomComplet)}<br>{E(Adresse(dest))}</p>"
            + $"<p>Objet : {objet} de l'établissement {E(m.InfoMeuble)} — dossier {E(v.VisiNumeroDossier)}</p>"
            + $"<p>Madame, Monsieur,</p><p>Suite à la visite du {E(v.VisiDate)}, nous avons le plaisir de vous transmettre "
            + (favorable ? $"un avis favorable{(v.VisiClassement is { } k ? $" pour un classement en catégorie {k} étoile(s)" : "")}."
                         : $"un avis défavorable.{(string.IsNullOrEmpty(v.VisiMotifs) ? "" : $" Motifs : {E(v.VisiMotifs)}")}")
            + $"</p><p>{E(o?.OrgaNomRepresentant)}</p>";
        return Html($"Courrier — {objet}", corps, format.Equals("docx", StringComparison.OrdinalIgnoreCase), $"Courrier {v.VisiNumeroDossier}");
    }

    static IResult ReleveSurface(Store s, Guid id)
    {
        var (v, m, o) = Dossier(s, id);
        var pieces = string.IsNullOrWhiteSpace(v.VisiDonnees) ? new List<XElement>() : XDocument.Parse(v.VisiDonnees).Descendants("Piece").ToList();
        double Surface(XElement p) => double.TryParse((string)p.Attribute("Surface"), NumberStyles.Float, CultureInfo.InvariantCulture, out var x) ? x : 0;
        return Html("Relevé de surfaces", EnTete(o) + BlocVisite(s, v, m)
            + Table(new[] { "Pièce", "Type", "Surface (m²)", "Habitable", "Couchages" },
                pieces.Select(p => new object[] { (string)p.Attribute("Nom"), (string)p.Attribute("Type"), Surface(p), (string)p.Attribute("Habitable") == "true" ? "Oui" : "Non", (string)p.Attribute("NbCouchages") }))
            + $"<p>Surface habitable relevée : {E(pieces.Where(p => (string)p.Attribute("Habitable") == "true").Sum(Surface))} m² — surface déclarée : {E(m.MeubSurface)} m²</p>", false);
    }

    static DateTime? Date(HttpContext ctx, string nom) =>
        DateTime.TryParseExact(ctx.Request.Query[nom].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

    static (Guid, DateTime?, DateTime?) Periode(HttpContext ctx) =>
        (Guid.TryParse(ctx.Request.Query["OrganismeId"], out var org) ? org : throw new ArgumentException("OrganismeId attendu"), Date(ctx, "DateDebut"), Date(ctx, "DateFin"));

    static IResult Stats(Store s, HttpContext ctx, eTypeStatistiqueGraphePivot type, string nom)
    {
        var (org, du, au) = Periode(ctx);
        return Csv($"Statistiques{nom}", FacturationRoutes.Statistiques(s, new CritereStatsDto { organismeID = org, typeStat = type, dateDebut = du, dateFin = au }));
    }

    /// <summary>CSV as a spreadsheet opens it: ';' separated, UTF-8 with BOM, one column per property.</summary>
    static IResult Csv<T>(string nom, IEnumerable<T> lignes)
    {
        var props = typeof(T).GetProperties().Where(p => p.GetIndexParameters().Length == 0
            && (p.PropertyType.IsValueType || p.PropertyType == typeof(string) || p.PropertyType == typeof(object))).ToArray();
        static string Cellule(object v)
        {
            var t = v switch
            {
                null => "", DateTime d => d.ToString("dd/MM/yyyy", Fr), decimal m => m.ToString("0.00", Fr), double x => x.ToString(Fr),
                bool b => b ? "Oui" : "Non", _ => Convert.ToString(v, Fr),
            };
            return t.IndexOfAny(new[] { ';', '"', '\n', '\r' }) >= 0 ? "\"" + t.Replace("\"", "\"\"") + "\"" : t;
        }
        var sb = new StringBuilder().AppendLine(string.Join(";", props.Select(p => p.Name)));
        foreach (var l in lignes) sb.AppendLine(string.Join(";", props.Select(p => Cellule(p.GetValue(l)))));
        return Results.File(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(sb.ToString())).ToArray(), "text/csv; charset=utf-8", $"{nom}.csv");
    }
}
