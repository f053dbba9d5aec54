// Stand-in for the product's REST server: contacts (prestataires), meublés and visits: search,
// get, save, delete, and the offline work (extract, cancel, synchronise).
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;

namespace GlamServer;

public static class DossierRoutes
{
    // eErreurSuppression on the wire.
    const int Aucun = 0, MeubleExtraitPourContact = 1, VisiteExtraitePourContact = 2, VisiteExtraitePourMeuble = 3,
        VisiteTermineePourContact = 4, VisiteTermineePourMeuble = 5, NonTrouvee = 6;

    static IResult Suppression(int code) => Wire.Json((eErreurSuppression)code);

    public static void Map(WebApplication app, Store s)
    {
        // ---------- contacts ----------
        app.MapPost("/api/Contact/RechercherContact", async Task<IResult> (HttpContext ctx) =>
        {
            var c = await Wire.Lire<CriteresContact>(ctx);
            var trouves = ChercherContacts(s, c);
            if (c.PageSize > 0) trouves = trouves.Skip(c.StartIndex).Take(c.PageSize);
            return Wire.Json(trouves.Select(ContactDto).ToList());
        });
        app.MapPost("/api/Contact/RechercherContactTotalResult", async Task<IResult> (HttpContext ctx) =>
            Wire.Json(ChercherContacts(s, await Wire.Lire<CriteresContact>(ctx)).Count()));
        app.MapGet("/api/Contact/GetContact/{id:guid}", (Guid id) =>
            Wire.Json(Complet(s, s.Trouver<Contact>(id) ?? throw new KeyNotFoundException("Contact inconnu"))));
        app.MapGet("/api/Contact/GetOfficesDeTourisme", (HttpContext ctx) => Wire.Json(s.Liste<Contact>()
            .Where(c => ((int)(c.ContType ?? 0) & 4) != 0 && c.ContDateSuppr == null && (ctx.Util().OrganismeID == null || c.OrganismeID == ctx.Util().OrganismeID))
            .Select(Store.Copie).ToList()));
        app.MapPost("/api/Contact/Enregistrer", async Task<IResult> (HttpContext ctx) =>
        {
            var c = await Wire.Lire<Contact>(ctx);
            GestionRoutes.Tamponner(c, ctx, s.Trouver<Contact>(c.ContactID));
            return Wire.Json(Complet(s, s.Enregistrer(c)));
        });
        app.MapPost("/api/Contact/Supprimer", async Task<IResult> (HttpContext ctx) =>
        {
            var c = s.Trouver<Contact>((await Wire.Lire<CriteresContactSuppression>(ctx)).ContactId);
            if (c == null) return Suppression(NonTrouvee);
            var meubles = s.Liste<Meuble>().Where(m => m.ProprietaireID == c.ContactID || m.MandataireID == c.ContactID).ToList();
            var visites = meubles.SelectMany(m => Visites(s, m.MeubleID)).ToList();
            if (meubles.Any(m => m.MeubExtraction == true)) return Suppression(MeubleExtraitPourContact);
            if (visites.Any(v => v.VisiExtraction == true)) return Suppression(VisiteExtraitePourContact);
            if (visites.Any(v => v.VisiStatut == eStatutVisite.Termine)) return Suppression(VisiteTermineePourContact);
            foreach (var m in meubles.Where(m => m.ProprietaireID == c.ContactID)) SupprimerMeuble(s, m);
            foreach (var m in meubles.Where(m => m.MandataireID == c.ContactID)) m.MandataireID = null;
            s.Liste<Contact>().Remove(c);
            return Suppression(Aucun);
        });
        app.MapPost("/api/Contact/Extract", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresContactExtraction>(ctx);
            var c = s.Trouver<Contact>(cr.ContactId) ?? throw new KeyNotFoundException("Contact inconnu");
            var user = cr.UtilisateurID ?? ctx.Util().UtilisateurID;
            DejaPris(s, c.ContExtraction, c.ContExtractionUtilisateurID, user);
            (c.ContExtraction, c.ContExtractionDate, c.ContExtractionUtilisateurID) = (true, DateTime.Now, user);
            if (!cr.entiteSeule)
                foreach (var m in s.Liste<Meuble>().Where(m => m.ProprietaireID == c.ContactID || m.MandataireID == c.ContactID)) Prendre(s, m, user);
            // The client extracts each meublé listed in the answer: the contact taken alone lists none.
            var r = Complet(s, c);
            if (cr.entiteSeule) (r.MeubleProprietaire, r.MeubleMandataire) = (null, null);
            return Wire.Json(r);
        });
        app.MapPost("/api/Contact/CancelExtract", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresContactExtraction>(ctx);
            var c = s.Trouver<Contact>(cr.ContactId) ?? throw new KeyNotFoundException("Contact inconnu");
            (c.ContExtraction, c.ContExtractionDate, c.ContExtractionUtilisateurID) = (false, null, null);
            if (!cr.entiteSeule)
                foreach (var m in s.Liste<Meuble>().Where(m => m.ProprietaireID == c.ContactID || m.MandataireID == c.ContactID)) Rendre(s, m);
            return Wire.Json(Complet(s, c));
        });
        app.MapPost("/api/Contact/Synchronize", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresContactSynchro>(ctx);
            var c = cr.Contact ?? throw new ArgumentException("Contact absent");
            c.ContactID = s.IdReel(c.ContactID, c.ContactIDProvisoire ?? Guid.Empty);
            c.ContactIDProvisoire = c.ContactID;
            (c.ContExtraction, c.ContExtractionDate, c.ContExtractionUtilisateurID) = (false, null, null);
            GestionRoutes.Tamponner(c, ctx, s.Trouver<Contact>(c.ContactID));
            return Wire.Json(Complet(s, s.Enregistrer(c)));
        });

        // ---------- meublés ----------
        app.MapPost("/api/Meuble/RechercherMeuble", async Task<IResult> (HttpContext ctx) =>
            Wire.Json(ChercherMeubles(s, await Wire.Lire<CriteresMeuble>(ctx)).Select(m => MeubleDto(s, m)).ToList()));
        app.MapGet("/api/Meuble/GetMeuble/{id:guid}", (Guid id) =>
            Wire.Json(Complet(s, s.Trouver<Meuble>(id) ?? throw new KeyNotFoundException("Meublé inconnu"), true)));
        app.MapGet("/api/Meuble/GetListAvecContact/{id:guid}", (Guid id) => Wire.Json(s.Liste<Meuble>()
            .Where(m => (m.ProprietaireID == id || m.MandataireID == id) && m.MeubDateSuppr == null).Select(m => Complet(s, m, false)).ToList()));
        app.MapGet("/api/Meuble/GetListAvecVisitesPourContact/{proprietaireId:guid}/{mandataireId:guid}", (Guid proprietaireId, Guid mandataireId) =>
            Wire.Json(s.Liste<Meuble>()
                .Where(m => m.MeubDateSuppr == null && (proprietaireId != Guid.Empty && m.ProprietaireID == proprietaireId || mandataireId != Guid.Empty && m.MandataireID == mandataireId))
                .Select(m => new FactureMeubleDto
                {
                    MeubleId = m.MeubleID,
                    Proprietaire = Store.Copie(s.Trouver<Contact>(m.ProprietaireID)),
                    Mandataire = Store.Copie(s.Trouver<Contact>(m.MandataireID)),
                    Visites = Visites(s, m.MeubleID).Select(v => new FactureVisiteDto
                    {
                        VisiteID = v.VisiteID, Denomination = m.MeubAdresse1, VisiteReferenceID = v.VisiteReferenceID, VisiVersionFinale = v.VisiVersionFinale,
                        FactureID = v.FactureID, CommNom = s.Trouver<Commune>(m.CommuneID)?.CommNom, MeubAdresse1 = m.MeubAdresse1, MeubAdresse2 = m.MeubAdresse2,
                        VisiNumeroDossier = v.VisiNumeroDossier, VisiDate = v.VisiDate,
                    }).ToList(),
                }).ToList()));
        app.MapPost("/api/Meuble/Enregistrer", async Task<IResult> (HttpContext ctx) =>
        {
            var m = await Wire.Lire<Meuble>(ctx);
            m.ProprietaireID = s.Reel(m.ProprietaireID);
            m.MandataireID = s.Reel(m.MandataireID);
            GestionRoutes.Tamponner(m, ctx, s.Trouver<Meuble>(m.MeubleID));
            return Wire.Json(Complet(s, s.Enregistrer(m), true));
        });
        app.MapPost("/api/Meuble/Supprimer", async Task<IResult> (HttpContext ctx) =>
        {
            var m = s.Trouver<Meuble>((await Wire.Lire<CriteresMeubleSuppression>(ctx)).MeubleId);
            if (m == null) return Suppression(NonTrouvee);
            var visites = Visites(s, m.MeubleID).ToList();
            if (visites.Any(v => v.VisiExtraction == true)) return Suppression(VisiteExtraitePourMeuble);
            if (visites.Any(v => v.VisiStatut == eStatutVisite.Termine)) return Suppression(VisiteTermineePourMeuble);
            SupprimerMeuble(s, m);
            return Suppression(Aucun);
        });
        app.MapPost("/api/Meuble/Extract", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresMeubleExtraction>(ctx);
            var m = s.Trouver<Meuble>(cr.MeubleId) ?? throw new KeyNotFoundException("Meublé inconnu");
            var user = cr.UtilisateurID ?? ctx.Util().UtilisateurID;
            DejaPris(s, m.MeubExtraction, m.MeubExtractionUtilisateurID, user);
            if (cr.entiteSeule) (m.MeubExtraction, m.MeubExtractionDate, m.MeubExtractionUtilisateurID) = (true, DateTime.Now, user);
            else Prendre(s, m, user);
            // Likewise its visits: the meublé taken alone lists none.
            return Wire.Json(Complet(s, m, !cr.entiteSeule));
        });
        app.MapPost("/api/Meuble/CancelExtract", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresMeubleExtraction>(ctx);
            var m = s.Trouver<Meuble>(cr.MeubleId) ?? throw new KeyNotFoundException("Meublé inconnu");
            if (cr.entiteSeule) (m.MeubExtraction, m.MeubExtractionDate, m.MeubExtractionUtilisateurID) = (false, null, null);
            else Rendre(s, m);
            return Wire.Json(Complet(s, m, true));
        });
        app.MapPost("/api/Meuble/Synchronize", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresMeubleSynchro>(ctx);
            var m = cr.Meuble ?? throw new ArgumentException("Meublé absent");
            m.MeubleID = s.IdReel(m.MeubleID, m.MeubleIDProvisoire);
            m.MeubleIDProvisoire = m.MeubleID;
            m.ProprietaireID = s.Reel(m.ProprietaireID is { } p && p != Guid.Empty ? p : m.ProprietaireIDProvisoire);
            m.MandataireID = s.Reel(m.MandataireID is { } a && a != Guid.Empty ? a : m.MandataireIDProvisoire);
            (m.MeubExtraction, m.MeubExtractionDate, m.MeubExtractionUtilisateurID) = (false, null, null);
            GestionRoutes.Tamponner(m, ctx, s.Trouver<Meuble>(m.MeubleID));
            return Wire.Json(Complet(s, s.Enregistrer(m), true));
        });

        // ---------- visites ----------
        app.MapPost("/api/Visite/Rechercher", async Task<IResult> (HttpContext ctx) =>
            Wire.Json(ChercherVisites(s, await Wire.Lire<CriteresVisite>(ctx)).Select(v => VisiteDto(s, v)).ToList()));
        app.MapPost("/api/Visite/GetListVisiteAvecMeuble", async Task<IResult> (HttpContext ctx) =>
        {
            var id = (await Wire.Lire<CriteresVisiteAvecMeuble>(ctx)).MeubleId;
            return Wire.Json(Visites(s, id).Select(v => VisiteDto(s, v)).ToList());
        });
        app.MapPost("/api/Visite/GetListVisiteMandataireOuProprietaire", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CritereVisiteProprietaireMandataire>(ctx);
            return Wire.Json(s.Liste<Meuble>()
                .Where(m => cr.ProprietaireID != Guid.Empty && m.ProprietaireID == cr.ProprietaireID || cr.MandataireID != Guid.Empty && m.MandataireID == cr.MandataireID)
                .SelectMany(m => Visites(s, m.MeubleID)).Select(v => VisiteDto(s, v)).ToList());
        });
        app.MapPost("/api/Visite/GetVersions", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresVisiteVersion>(ctx);
            var reference = s.Reel(cr.visiteReferenceID);
            return Wire.Json(s.Liste<Visite>()
                .Where(v => (v.VisiteID == reference || v.VisiteReferenceID == reference) && (cr.meubleID == Guid.Empty || v.MeubleID == s.Reel(cr.meubleID)))
                .OrderBy(v => v.VisiVersion).Select(v => Complet(s, v, false)).ToList());
        });
        app.MapPost("/api/Visite/Supprimer", async Task<IResult> (HttpContext ctx) =>
        {
            var v = s.Trouver<Visite>((await Wire.Lire<CriteresVisiteSuppression>(ctx)).VisiteId);
            if (v == null) return Suppression(NonTrouvee);
            var groupe = s.Liste<Visite>().Where(x => x == v || v.VisiteReferenceID == null && x.VisiteReferenceID == v.VisiteID).ToList();
            if (groupe.Any(x => x.VisiExtraction == true)) return Suppression(VisiteExtraitePourMeuble);
            if (groupe.Any(x => x.VisiStatut == eStatutVisite.Termine)) return Suppression(VisiteTermineePourMeuble);
            foreach (var x in groupe) s.Liste<Visite>().Remove(x);
            return Suppression(Aucun);
        });
        app.MapPost("/api/Visite/Extract", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresVisiteExtraction>(ctx);
            var v = s.Trouver<Visite>(cr.VisiteId) ?? throw new KeyNotFoundException("Visite inconnue");
            var user = cr.UtilisateurID != Guid.Empty ? cr.UtilisateurID : ctx.Util().UtilisateurID;
            DejaPris(s, v.VisiExtraction, v.VisiExtractionUtilisateurID, user);
            foreach (var x in Groupe(s, v)) (x.VisiExtraction, x.VisiExtractionDate, x.VisiExtractionUtilisateurID) = (true, DateTime.Now, user);
            return Wire.Json(Complet(s, v, true));
        });
        app.MapPost("/api/Visite/CancelExtract", async Task<IResult> (HttpContext ctx) =>
        {
            var v = s.Trouver<Visite>((await Wire.Lire<CriteresVisiteExtraction>(ctx)).VisiteId) ?? throw new KeyNotFoundException("Visite inconnue");
            foreach (var x in Groupe(s, v)) (x.VisiExtraction, x.VisiExtractionDate, x.VisiExtractionUtilisateurID) = (false, null, null);
            return Wire.Json(Complet(s, v, true));
        });
        app.MapPost("/api/Visite/Synchronize", async Task<IResult> (HttpContext ctx) =>
        {
            var cr = await Wire.Lire<CriteresVisiteSynchro>(ctx);
            var v = cr.Visite ?? throw new ArgumentException("Visite absente");
            var versions = v.Versions ?? new List<Visite>();
            var racine = Synchroniser(s, ctx, v, null);
            foreach (var version in versions) Synchroniser(s, ctx, version, racine);
            return Wire.Json(Complet(s, s.Trouver<Visite>(racine), true));
        });
        app.MapGet("/api/Visite/GenererNumeroDossier/{id:guid}", (Guid id) =>
        {
            var v = s.Trouver<Visite>(id) ?? throw new KeyNotFoundException("Visite inconnue");
            if (string.IsNullOrEmpty(v.VisiNumeroDossier))
            {
                var o = s.Trouver<Organisme>(v.OrganismeID) ?? throw new InvalidOperationException("La visite n'a pas d'organisme");
                var annee = (v.VisiDate ?? DateTime.Now).Year;
                var compteur = typeof(Organisme).GetProperty($"OrgaCompteurDossier{annee}") ?? throw new InvalidOperationException($"Pas de compteur de dossiers pour {annee}");
                var numero = (int)compteur.GetValue(o) + 1;
                compteur.SetValue(o, numero);
                v.VisiNumeroDossier = $"{o.OrgaDossierPrefixe}{annee}-{numero:D4}";
            }
            return Wire.Json(Complet(s, v, false));
        });
        app.MapGet("/api/Visite/PasserVersionFinale/{id:guid}", (Guid id) => VersionFinale(s, id, true));
        app.MapGet("/api/Visite/AnnulerVersionFinale/{id:guid}", (Guid id) => VersionFinale(s, id, false));
        app.MapGet("/api/Visite/Reclasser/{id:guid}/{grille:int}", (Guid id, int grille, HttpContext ctx) =>
        {
            var v = s.Trouver<Visite>(id) ?? throw new KeyNotFoundException("Visite inconnue");
            var n = new Visite
            {
                MeubleID = v.MeubleID, OrganismeID = v.OrganismeID, UtilisateurID = ctx.Util().UtilisateurID, VisiGrille = (eGrilleVisite)grille,
                VisiType = v.VisiType, VisiClassementDemande = v.VisiClassementDemande, VisiCapaciteDemandee = v.VisiCapaciteDemandee,
                VisiClassementNature = v.VisiClassementNature, VisiDate = DateTime.Now, VisiStatut = eStatutVisite.AFaire, VisiVersion = 1,
            };
            // The new grid starts with no answers; the rooms and the general questions (capacity, type...) are kept.
            var donnees = System.Xml.Linq.XDocument.Parse(string.IsNullOrWhiteSpace(v.VisiDonnees) ? "<VisiteDonnee />" : v.VisiDonnees).Root;
            donnees.Element("Criteres")?.Remove();
            donnees.AddFirst(new System.Xml.Linq.XElement("Criteres"));
            foreach (var liste in new[] { "Questions", "Pieces" })
                if (donnees.Element(liste) == null) donnees.Add(new System.Xml.Linq.XElement(liste));
            n.VisiDonnees = donnees.ToString();
            GestionRoutes.Tamponner(n, ctx, true);
            return Wire.Json(Complet(s, s.Enregistrer(n), false));
        });
        app.MapGet("/api/Visite/Dupliquer/{id:guid}/{meubleId:guid}", (Guid id, Guid meubleId, HttpContext ctx) =>
        {
            var v = Store.Copie(s.Trouver<Visite>(id) ?? throw new KeyNotFoundException("Visite inconnue"));
            if (s.Trouver<Meuble>(meubleId) == null) throw new KeyNotFoundException("Meublé inconnu");
            v.VisiteID = Guid.Empty;
            v.MeubleID = meubleId;
            (v.VisiteReferenceID, v.VisiVersion, v.VisiVersionFinale, v.FactureID, v.VisiNumeroDossier) = (null, 1, null, null, null);
            (v.VisiExtraction, v.VisiExtractionDate, v.VisiExtractionUtilisateurID, v.VisiDateCreation) = (false, null, null, null);
            // The copy starts as a new visit: no status, result or documents of the original.
            (v.VisiStatut, v.VisiStatutDossier, v.VisiClassement, v.VisiDateEmissionDoc) = (eStatutVisite.AFaire, null, null, null);
            GestionRoutes.Tamponner(v, ctx, true);
            return Wire.Json(Complet(s, s.Enregistrer(v), false));
        });
    }

    // ---------- searches ----------

    static IEnumerable<Contact> ChercherContacts(Store s, CriteresContact c)
    {
        var types = c.GetContTypes();
        var tel = c.NumeroTelephone?.Replace(" ", "").Replace("-", "").Replace(".", "");
        static string Chiffres(string t) => t?.Replace("-", "").Replace(".", "").Replace(" ", "");
        var res = s.Liste<Contact>().Where(x => x.ContDateSuppr == null
            && (c.OrganismeID == null || x.OrganismeID == c.OrganismeID)
            && (types.Count == 0 || types.Contains((int)(x.ContType ?? 0)))
            && (string.IsNullOrEmpty(c.Nom) || Store.Contient(x.ContRaisonSociale, c.Nom) && !string.IsNullOrEmpty(x.ContRaisonSociale)
                || Store.Contient(x.ContNom, c.Nom) && !string.IsNullOrEmpty(x.ContNom) || Store.Contient(x.ContPrenom, c.Nom) && !string.IsNullOrEmpty(x.ContPrenom))
            && (string.IsNullOrEmpty(tel) || Store.Contient(Chiffres(x.ContTelephone), tel) || Store.Contient(Chiffres(x.ContPortable), tel))
            && Store.Contient(x.ContRaisonSociale, c.ContRaisonSociale) && Store.Contient(x.ContCommNom, c.ContCommNom)
            && Store.Contient(x.ContCodePostal, c.ContCodePostal) && Store.Contient(x.ContNomEtablissement, c.ContNomEtablissement)
            && (!c.EstProspect.GetValueOrDefault() || x.ContProspect == true)
            && (!c.EstExtrait.GetValueOrDefault() || x.ContExtraction == true)
            && (c.TechnicienId == null || x.UtilisateurID == c.TechnicienId));
        var ordre = (c.OrderBy ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var champ = typeof(Contact).GetProperty(ordre.FirstOrDefault() ?? "ContDateMAJ", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase)
            ?? typeof(Contact).GetProperty("ContDateMAJ");
        return ordre.Skip(1).Any(o => o.Equals("DESC", StringComparison.OrdinalIgnoreCase))
            ? res.OrderByDescending(x => champ.GetValue(x)) : res.OrderBy(x => champ.GetValue(x));
    }

    static IEnumerable<Meuble> ChercherMeubles(Store s, CriteresMeuble c)
    {
        var classes = new List<int?>();
        if (c.CritereClassementNC) classes.AddRange(new int?[] { null, 0 });
        for (int i = 1; i <= 5; i++)
            if ((bool)typeof(CriteresMeuble).GetProperty($"CritereClassement{i}").GetValue(c)) classes.Add(i);
        return s.Liste<Meuble>().Where(m =>
        {
            if (m.MeubDateSuppr != null || c.OrganismeID != null && m.OrganismeID != c.OrganismeID) return false;
            var p = s.Trouver<Contact>(m.ProprietaireID);
            var a = s.Trouver<Contact>(m.MandataireID);
            var visites = Visites(s, m.MeubleID).ToList();
            return (string.IsNullOrEmpty(c.CriterePrestataire) || new[] { p, a }.Any(x => x != null && (Store.Contient(x.ContNom, c.CriterePrestataire) && x.ContNom != null
                    || Store.Contient(x.ContPrenom, c.CriterePrestataire) && x.ContPrenom != null || Store.Contient(x.ContRaisonSociale, c.CriterePrestataire) && x.ContRaisonSociale != null)))
                && Store.Contient(m.MeubAdresse1, c.CritereDenomination)
                && (string.IsNullOrEmpty(c.CritereCodePostal) || (m.MeubCodePostal ?? "").StartsWith(c.CritereCodePostal.Trim()))
                && Store.Contient(s.Trouver<Commune>(m.CommuneID)?.CommNom, c.CritereCommune)
                && (c.CritereCapacite == null || m.MeubNbPersonnes == c.CritereCapacite)
                && (string.IsNullOrEmpty(c.CritereIdentifiant) || Store.Contient(m.MeubNumeroMeuble, c.CritereIdentifiant) && m.MeubNumeroMeuble != null
                    || Store.Contient(m.MeubIdExterne, c.CritereIdentifiant) && m.MeubIdExterne != null)
                && (c.CritereTerritoire == null || m.TerritoireID == c.CritereTerritoire)
                && (c.CritereOfficeTourisme == null || m.OfficeTourismeID == c.CritereOfficeTourisme)
                && (c.CritereAdherent == null || m.MeubAdherentOT.GetValueOrDefault() == c.CritereAdherent)
                && (classes.Count == 0 || classes.Contains(m.MeubClassementEnCours))
                && (c.CritereClassement == null || m.MeubClassementEnCours == c.CritereClassement)
                && (c.CritereVisiteDu == null && c.CritereVisiteAu == null || visites.Any(v => Store.Dans(v.VisiDate, c.CritereVisiteDu, c.CritereVisiteAu)))
                && (c.CritereClassementDu == null && c.CritereClassementAu == null
                    || visites.Any(v => v.VisiClassement != null && Store.Dans(v.VisiDate, c.CritereClassementDu, c.CritereClassementAu)))
                && (c.CritereExtrait == null || m.MeubExtraction.GetValueOrDefault() == c.CritereExtrait)
                && (c.CritereTechnicien == null || visites.Any(v => v.UtilisateurID == c.CritereTechnicien));
        }).OrderBy(m => m.MeubAdresse1);
    }

    static IEnumerable<Visite> ChercherVisites(Store s, CriteresVisite c)
    {
        var classes = Enumerable.Range(1, 5).Where(i => (bool)typeof(CriteresVisite).GetProperty($"CritereClassement{i}").GetValue(c)).ToList();
        bool? reponse = c.CritereReponseProprietaire switch { eCritereReponse.Oui => true, eCritereReponse.Non => false, _ => null };
        return s.Liste<Visite>().Where(v =>
        {
            var m = s.Trouver<Meuble>(v.MeubleID);
            var p = s.Trouver<Contact>(m?.ProprietaireID);
            var a = s.Trouver<Contact>(m?.MandataireID);
            return v.VisiDateSuppr == null && (c.OrganismeID == null || v.OrganismeID == c.OrganismeID)
                && (c.NouvellesGrilles != true || v.VisiGrille != eGrilleVisite.Classement2011)
                && (string.IsNullOrEmpty(c.CritereIdentifiant) || m != null && (Store.Contient(m.MeubNumeroMeuble, c.CritereIdentifiant) && m.MeubNumeroMeuble != null
                    || Store.Contient(m.MeubIdExterne, c.CritereIdentifiant) && m.MeubIdExterne != null))
                && (string.IsNullOrEmpty(c.CriterePrestataire) || new[] { p, a }.Any(x => x != null && (Store.Contient(x.ContNom, c.CriterePrestataire) && x.ContNom != null
                    || Store.Contient(x.ContPrenom, c.CriterePrestataire) && x.ContPrenom != null || Store.Contient(x.ContRaisonSociale, c.CriterePrestataire) && x.ContRaisonSociale != null)))
                && Store.Contient(m?.MeubAdresse1, c.CritereDenomination)
                && (string.IsNullOrEmpty(c.CritereCodePostal) || (m?.MeubCodePostal ?? "").StartsWith(c.CritereCodePostal.Trim()))
                && Store.Contient(s.Trouver<Commune>(m?.CommuneID)?.CommNom, c.CritereCommune)
                && (string.IsNullOrEmpty(c.CritereTerritoire) || m?.TerritoireID?.ToString() == c.CritereTerritoire)
                && (c.CritereCapacite == null || m?.MeubNbPersonnes == c.CritereCapacite)
                && (c.CritereVisiteGrille == null || (long?)v.VisiGrille == c.CritereVisiteGrille)
                && (classes.Count == 0 || v.VisiClassement is { } k && classes.Contains(k))
                && (c.CritereClassement == null || v.VisiClassement == c.CritereClassement)
                && Store.Dans(v.VisiDate, c.CritereDateDebut, c.CritereDateFin)
                && (c.CritereReponseProprietaire == null || v.VisiReponseProprietaire == reponse)
                && (c.CritereEtat == null || (long?)v.VisiStatut == c.CritereEtat)
                && (c.CritereNature == null || v.VisiClassementNature == c.CritereNature)
                && (c.CritereType == null || (long?)v.VisiType == c.CritereType)
                && (c.CritereDossier == null || (long?)v.VisiStatutDossier == c.CritereDossier)
                && Store.Contient(v.VisiNumeroDossier, c.CritereNumeroDossier)
                && (string.IsNullOrEmpty(c.CritereTechnicien) || v.UtilisateurID?.ToString() == c.CritereTechnicien.Trim().ToLowerInvariant())
                && (c.CritereExtrait == null || v.VisiExtraction.GetValueOrDefault() == c.CritereExtrait);
        }).OrderByDescending(v => v.VisiDate);
    }

    // ---------- shapes on the wire ----------

    static ContactDTO ContactDto(Contact c) => new()
    {
        ContactID = c.ContactID, ContNom = c.ContNom, ContPrenom = c.ContPrenom, ContRaisonSociale = c.ContRaisonSociale, TitreID = c.TitreID,
        ContTelephone = c.ContTelephone, ContPortable = c.ContPortable, ContEmail = c.ContEmail, ContCodePostal = c.ContCodePostal,
        CommNom = c.ContCommNom, ContCommNom = c.ContCommNom, ContAdresse1 = c.ContAdresse1, ContAdresse2 = c.ContAdresse2, ContAdresse3 = c.ContAdresse3,
        CommuneID = c.CommuneID, PaysID = c.PaysID, ContactIDProvisoire = c.ContactID, ContExtraction = c.ContExtraction, ContType = c.ContType,
        ContDateCreation = c.ContDateCreation, ContExtractionDate = c.ContExtractionDate, ContExtractionUtilisateurID = c.ContExtractionUtilisateurID,
    };

    static MeubleListDTO MeubleDto(Store s, Meuble m)
    {
        var p = s.Trouver<Contact>(m.ProprietaireID);
        return new MeubleListDTO
        {
            MeubleID = m.MeubleID, ProprietaireID = m.ProprietaireID, MandataireID = m.MandataireID, DenominationCommerciale = m.MeubAdresse1,
            Adresse = m.MeubAdresse2 + " " + m.MeubAdresse3, CodePostal = m.MeubCodePostal, Commune = s.Trouver<Commune>(m.CommuneID)?.CommNom,
            MandataireRaisonSociale = s.Trouver<Contact>(m.MandataireID)?.ContRaisonSociale, ProprietaireRaisonSociale = p?.ContRaisonSociale,
            ProprietaireNom = p?.ContNom, ProprietairePrenom = p?.ContPrenom, TerritoireID = m.TerritoireID, ClassementEnCours = m.MeubClassementEnCours,
            NatureDemandeur = m.MeubNatureDemandeur, MeubleIDProvisoire = m.MeubleID, MeubExtraction = m.MeubExtraction,
            MeubExtractionDate = m.MeubExtractionDate, MeubExtractionUtilisateurID = m.MeubExtractionUtilisateurID,
        };
    }

    public static VisiteListDTO VisiteDto(Store s, Visite v)
    {
        var m = Complet(s, s.Trouver<Meuble>(v.MeubleID) ?? new Meuble(), false);
        return new VisiteListDTO
        {
            VisiteID = v.VisiteID, MeubleID = v.MeubleID, ProprietaireID = m.ProprietaireID, MandataireID = m.MandataireID, UtilisateurID = v.UtilisateurID,
            Demandeur = m.Demandeur, Adresse = m.MeubAdresse2 + " " + m.MeubAdresse3, Commune = m.Commune?.CommNom, VisiClassement = v.VisiClassement,
            VisiClassementDemande = v.VisiClassementDemande, VisiDate = v.VisiDate, VisiStatut = v.VisiStatut, VisiGrille = v.VisiGrille,
            VisiteReferenceID = v.VisiteReferenceID, VisiteReferenceIDProvisoire = v.VisiteReferenceID, VisiVersion = v.VisiVersion,
            VisiVersionFinale = v.VisiVersionFinale, MandataireRaisonSociale = m.Mandataire?.ContRaisonSociale,
            ProprietaireRaisonSociale = m.Proprietaire?.ContRaisonSociale, ProprietaireNom = m.Proprietaire?.ContNom, ProprietairePrenom = m.Proprietaire?.ContPrenom,
            CodePostal = m.MeubCodePostal, DenominationCommerciale = m.MeubAdresse1, ClassementEnCours = m.MeubClassementEnCours,
            VisiDateEdition = v.VisiDateEmissionDoc, VisiExtraction = v.VisiExtraction, VisiExtractionDate = v.VisiExtractionDate,
            VisiExtractionUtilisateurID = v.VisiExtractionUtilisateurID, VisiteIDProvisoire = v.VisiteID,
        };
    }

    /// <summary>The contact with its meublés (which do not point back at it).</summary>
    public static Contact Complet(Store s, Contact c)
    {
        var r = Store.Copie(c);
        r.ContactIDProvisoire = r.ContactID;
        r.Titre = Store.Copie(s.Trouver<Titre>(c.TitreID));
        r.MeubleProprietaire = s.Liste<Meuble>().Where(m => m.ProprietaireID == c.ContactID && m.MeubDateSuppr == null).Select(m => Ids(Store.Copie(m))).ToList();
        r.MeubleMandataire = s.Liste<Meuble>().Where(m => m.MandataireID == c.ContactID && m.MeubDateSuppr == null).Select(m => Ids(Store.Copie(m))).ToList();
        return r;
    }

    static Meuble Ids(Meuble m)
    {
        m.MeubleIDProvisoire = m.MeubleID;
        m.ProprietaireIDProvisoire = m.ProprietaireID ?? Guid.Empty;
        m.MandataireIDProvisoire = m.MandataireID ?? Guid.Empty;
        return m;
    }

    /// <summary>The meublé with its contacts, territory, commune and (when asked) its visits.</summary>
    public static Meuble Complet(Store s, Meuble m, bool visites)
    {
        var r = Ids(Store.Copie(m));
        r.Proprietaire = Store.Copie(s.Trouver<Contact>(m.ProprietaireID));
        r.Mandataire = Store.Copie(s.Trouver<Contact>(m.MandataireID));
        r.OfficeTourisme = Store.Copie(s.Trouver<Contact>(m.OfficeTourismeID));
        r.CentraleResa = Store.Copie(s.Trouver<Contact>(m.CentraleResaID));
        r.Territoire = Store.Copie(s.Trouver<Territoire>(m.TerritoireID));
        r.Commune = Store.Copie(s.Trouver<Commune>(m.CommuneID));
        r.ExisteVisites = Visites(s, m.MeubleID).Any();
        if (visites) r.Visite = Visites(s, m.MeubleID).Select(v => IdsVisite(Store.Copie(v))).ToList();
        return r;
    }

    static Visite IdsVisite(Visite v)
    {
        v.VisiteIDProvisoire = v.VisiteID;
        v.MeubleIDProvisoire = v.MeubleID;
        v.VisiteReferenceIDProvisoire = v.VisiteReferenceID;
        return v;
    }

    /// <summary>The visit with its meublé and (when asked) its versions.</summary>
    public static Visite Complet(Store s, Visite v, bool versions)
    {
        var r = IdsVisite(Store.Copie(v));
        if (s.Trouver<Meuble>(v.MeubleID) is { } m) r.Meuble = Complet(s, m, false);
        if (versions)
            r.Versions = s.Liste<Visite>().Where(x => x.VisiteReferenceID == v.VisiteID).OrderBy(x => x.VisiVersion).Select(x => Complet(s, x, false)).ToList();
        return r;
    }

    public static IEnumerable<Visite> Visites(Store s, Guid meubleId) => s.Liste<Visite>().Where(v => v.MeubleID == meubleId && v.VisiDateSuppr == null);

    static IEnumerable<Visite> Groupe(Store s, Visite v) =>
        s.Liste<Visite>().Where(x => x == v || x.VisiteReferenceID == v.VisiteID).ToList();

    // ---------- offline work ----------

    static void DejaPris(Store s, bool? pris, Guid? par, Guid user)
    {
        if (pris == true && par != null && par != user)
        {
            var u = s.Trouver<Utilisateur>(par);
            throw new InvalidOperationException($"Déjà extrait par {u?.UtilPrenom} {u?.UtilNom}".Trim());
        }
    }

    static void Prendre(Store s, Meuble m, Guid user)
    {
        (m.MeubExtraction, m.MeubExtractionDate, m.MeubExtractionUtilisateurID) = (true, DateTime.Now, user);
        foreach (var v in Visites(s, m.MeubleID)) (v.VisiExtraction, v.VisiExtractionDate, v.VisiExtractionUtilisateurID) = (true, DateTime.Now, user);
    }

    static void Rendre(Store s, Meuble m)
    {
        (m.MeubExtraction, m.MeubExtractionDate, m.MeubExtractionUtilisateurID) = (false, null, null);
        foreach (var v in Visites(s, m.MeubleID)) (v.VisiExtraction, v.VisiExtractionDate, v.VisiExtractionUtilisateurID) = (false, null, null);
    }

    static void SupprimerMeuble(Store s, Meuble m)
    {
        s.Liste<Visite>().RemoveAll(v => v.MeubleID == m.MeubleID);
        s.Liste<Meuble>().Remove(m);
    }

    /// <summary>Upserts a visit sent back from the device: real ids for provisional ones, lock released.</summary>
    static Guid Synchroniser(Store s, HttpContext ctx, Visite v, Guid? racine)
    {
        v.VisiteID = s.IdReel(v.VisiteID, v.VisiteIDProvisoire);
        v.VisiteIDProvisoire = v.VisiteID;
        var meuble = v.MeubleID != Guid.Empty ? v.MeubleID : v.MeubleIDProvisoire != Guid.Empty ? v.MeubleIDProvisoire : v.Meuble?.MeubleID ?? Guid.Empty;
        v.MeubleID = v.MeubleIDProvisoire = s.Reel(meuble) ?? throw new ArgumentException("La visite n'a pas de meublé");
        if (racine != null) v.VisiteReferenceID = v.VisiteReferenceIDProvisoire = racine;
        else v.VisiteReferenceID = v.VisiteReferenceIDProvisoire = null;
        (v.VisiExtraction, v.VisiExtractionDate, v.VisiExtractionUtilisateurID) = (false, null, null);
        v.Versions = null;
        GestionRoutes.Tamponner(v, ctx, s.Trouver<Visite>(v.VisiteID));
        return s.Enregistrer(v).VisiteID;
    }

    static IResult VersionFinale(Store s, Guid id, bool finale)
    {
        var v = s.Trouver<Visite>(id) ?? throw new KeyNotFoundException("Visite inconnue");
        if (finale)
        {
            var reference = v.VisiteReferenceID ?? v.VisiteID;
            foreach (var x in s.Liste<Visite>().Where(x => x.VisiteID == reference || x.VisiteReferenceID == reference)) x.VisiVersionFinale = false;
        }
        v.VisiVersionFinale = finale;
        // A final version is a finished visit; cancelling it makes the visit editable again.
        v.VisiStatut = finale ? eStatutVisite.Termine : eStatutVisite.EnCours;
        return Wire.Json(Complet(s, v, false));
    }
}
