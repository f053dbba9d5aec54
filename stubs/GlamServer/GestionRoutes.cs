// Stand-in for the product's REST server: the generic /api/{Type} routes (ApiServiceImpl<T>) and
// the administration routes: communes and postal codes, territories, thesaurus, products.
using System.Reflection;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Thesaurus;
using Jalvoto.Glam.Models.Enums;

namespace GlamServer;

public static class GestionRoutes
{
    static readonly Dictionary<string, Type> Generiques = new[]
    {
        typeof(Contact), typeof(Visite), typeof(Utilisateur), typeof(Organisme), typeof(Titre), typeof(Territoire), typeof(Thesaurus),
        typeof(TypeProduit), typeof(Produit), typeof(Reglement), typeof(ModePaiement), typeof(GrilleTarifaire), typeof(LigneGrilleTarifaire),
        typeof(Rapport), typeof(Dictionnaire), typeof(Reclamation), typeof(Commande), typeof(Paiement),
    }.ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase);

    static Type TypeDe(string nom) => Generiques.TryGetValue(nom, out var t) ? t : throw new KeyNotFoundException($"/api/{nom} : route inconnue");

    static object Sortie(Store s, object o) => o switch
    {
        Utilisateur u => AuthRoutes.SansMotDePasse(u),
        Visite v => DossierRoutes.Complet(s, v, false),
        _ => Store.Copie(o),
    };

    static void Avant(Store s, HttpContext ctx, object o, object ancien)
    {
        Tamponner(o, ctx, ancien);
        if (o is Utilisateur u) AuthRoutes.AvantEnregistrement(s, u);
        if (o is Visite v) v.MeubleID = s.Reel(v.MeubleID) ?? v.MeubleID;
    }

    /// <summary>Dates of creation and change, the changing user, and the caller's organisme when none is given.</summary>
    public static void Tamponner(object o, HttpContext ctx, object ancien) => Tamponner(o, ctx, ancien == null, ancien);

    public static void Tamponner(object o, HttpContext ctx, bool nouveau, object ancien = null)
    {
        var cle = Store.Cle(o.GetType());
        foreach (var p in o.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
        {
            bool date = p.PropertyType == typeof(DateTime?) || p.PropertyType == typeof(DateTime);
            if (date && (p.Name.EndsWith("DateMAJ", StringComparison.OrdinalIgnoreCase) || p.Name.EndsWith("MAJDate", StringComparison.OrdinalIgnoreCase)))
                p.SetValue(o, DateTime.Now);
            else if (date && p.Name.EndsWith("DateCreation", StringComparison.OrdinalIgnoreCase) && p.GetValue(o) is null or DateTime { Ticks: 0 })
                p.SetValue(o, nouveau ? DateTime.Now : p.GetValue(ancien ?? o));
            else if (p.PropertyType == typeof(string) && p.Name.EndsWith("MAJUtilisateur", StringComparison.OrdinalIgnoreCase) && ctx.Util() != null)
                p.SetValue(o, ctx.NomUtil());
            else if (p.PropertyType == typeof(Guid?) && p.Name.Equals("OrganismeID", StringComparison.OrdinalIgnoreCase) && p != cle
                     && Store.EstVide(p.GetValue(o)) && ctx.Util()?.OrganismeID != null)
                p.SetValue(o, ctx.Util().OrganismeID);
        }
    }

    public static void Map(WebApplication app, Store s)
    {
        // ---------- generic: ApiCreate/ApiPost, ApiUpdate, ApiGetList (with $filter), ApiGet, ApiDelete ----------
        app.MapGet("/api/{type}", (string type, HttpContext ctx) =>
            Wire.Json(Store.Filtrer(s.Set(TypeDe(type)).Cast<object>(), ctx.Request.Query["$filter"]).Select(o => Sortie(s, o)).ToList()));
        app.MapGet("/api/{type}/{id}", (string type, string id) =>
            Wire.Json(Sortie(s, s.Trouver(TypeDe(type), id) ?? throw new KeyNotFoundException($"{type} {id} inconnu"))));
        app.MapPost("/api/{type}", async (string type, HttpContext ctx) =>
        {
            var t = TypeDe(type);
            var o = await Wire.Lire(ctx, t) ?? throw new ArgumentException("Corps vide");
            var id = Store.Cle(t).GetValue(o);
            Avant(s, ctx, o, Store.EstVide(id) ? null : s.Trouver(t, id));
            return Wire.Json(Sortie(s, s.Enregistrer(o)));
        });
        app.MapPut("/api/{type}", async (string type, HttpContext ctx) =>
        {
            var t = TypeDe(type);
            var o = await Wire.Lire(ctx, t) ?? throw new ArgumentException("Corps vide");
            var id = Store.Cle(t).GetValue(o);
            var ancien = (Store.EstVide(id) ? null : s.Trouver(t, id)) ?? throw new KeyNotFoundException($"{type} {id} inconnu");
            Avant(s, ctx, o, ancien);
            return Wire.Json(Sortie(s, s.Enregistrer(o)));
        });
        app.MapDelete("/api/{type}/{id}", (string type, string id) =>
        {
            // A product type still used by a product stays, as the database's reference keeps it.
            if (TypeDe(type) == typeof(TypeProduit) && s.Liste<Produit>().Any(p => string.Equals(p.TypeProduitID?.ToString(), id, StringComparison.OrdinalIgnoreCase))) return Wire.Json(false);
            var fait = s.Supprimer(TypeDe(type), id);
            // Product types keep their orders 1..n, which the screen's up/down relies on.
            var ordre = 0;
            if (TypeDe(type) == typeof(TypeProduit)) foreach (var t in s.Liste<TypeProduit>().OrderBy(t => t.TypeOrdre)) t.TypeOrdre = ++ordre;
            return Wire.Json(fait);
        });

        // ---------- communes and postal codes ----------
        app.MapPost("/api/Commune/RechercherCommuneCodePostal", async Task<IResult> (HttpContext ctx) => ChercherCommunes(s, await Wire.Lire<CriteresCommune>(ctx)));
        app.MapPost("/api/Commune/RechercherCommune", async Task<IResult> (HttpContext ctx) => ChercherCommunes(s, await Wire.Lire<CriteresCommune>(ctx)));
        app.MapGet("/api/Commune/GetCommune/{id}", (string id) =>
            Wire.Json(CommunesCodes(s).FirstOrDefault(c => c.ID == id) ?? throw new KeyNotFoundException($"Commune {id} inconnue")));
        app.MapPost("/api/Commune/EnregistrerCommune", async Task<IResult> (HttpContext ctx) => Wire.Json(EnregistrerCodePostal(s, await Wire.Lire<CInfoCommune>(ctx), ctx)));
        app.MapGet("/api/Commune/Supprimer/{id}", (string id) =>
        {
            if (!s.Supprimer(typeof(Commune), id)) return Wire.Json((eErreurSuppression)6);
            s.Liste<CodePostal>().RemoveAll(c => c.CommuneID == id);
            return Wire.Json((eErreurSuppression)0);
        });
        app.MapPost("/api/CodePostal/EnregistrerCodePostal", async Task<IResult> (HttpContext ctx) => Wire.Json(EnregistrerCodePostal(s, await Wire.Lire<CInfoCommune>(ctx), ctx)));
        app.MapGet("/api/CodePostal/Supprimer/{communeId}/{codePostal}", (string communeId, string codePostal) =>
            Wire.Json((eErreurSuppression)(s.Liste<CodePostal>().RemoveAll(c => c.CommuneID == communeId && c.CodepostalID == codePostal) > 0 ? 0 : 6)));

        app.MapGet("/api/Commune/Gestion/Rechercher", (string texte) =>
        {
            texte = texte?.Trim() ?? "";
            return Wire.Json(s.Liste<Commune>().Where(c => c.CommuneID.StartsWith(texte) || Store.Contient(c.CommNom, texte)
                    || s.Liste<CodePostal>().Any(k => k.CommuneID == c.CommuneID && k.CodepostalID.StartsWith(texte)))
                .OrderBy(c => c.CommNom).Select(c => Gestion(s, c)).ToList());
        });
        app.MapPost("/api/Commune/Gestion/Creer", async Task<IResult> (HttpContext ctx) =>
        {
            var d = await Wire.Lire<CommuneGestionDTO>(ctx);
            if (d?.CommuneID is not { Length: 5 }) return Wire.Json(ResultatGestionCommuneDTO.Refus("Le code INSEE doit compter 5 caractères."));
            if (s.Trouver<Commune>(d.CommuneID) != null) return Wire.Json(ResultatGestionCommuneDTO.Refus($"La commune {d.CommuneID} existe déjà."));
            if (string.IsNullOrWhiteSpace(d.CommNom)) return Wire.Json(ResultatGestionCommuneDTO.Refus("Le nom est obligatoire."));
            var c = new Commune { CommuneID = d.CommuneID, CommNom = d.CommNom.Trim(), CommDept = Departement(d.CommuneID) };
            Tamponner(c, ctx, true);
            s.Liste<Commune>().Add(c);
            PoserCodes(s, c.CommuneID, d.CodesPostaux);
            return Wire.Json(ResultatGestionCommuneDTO.Ok(Gestion(s, c), "Commune créée."));
        });
        app.MapPost("/api/Commune/Gestion/Enregistrer", async Task<IResult> (HttpContext ctx) =>
        {
            var d = await Wire.Lire<CommuneGestionDTO>(ctx);
            var c = s.Trouver<Commune>(d?.CommuneID);
            if (c == null) return Wire.Json(ResultatGestionCommuneDTO.Refus($"La commune {d?.CommuneID} n'existe pas."));
            if (string.IsNullOrWhiteSpace(d.CommNom)) return Wire.Json(ResultatGestionCommuneDTO.Refus("Le nom est obligatoire."));
            c.CommNom = d.CommNom.Trim();
            Tamponner(c, ctx, false);
            PoserCodes(s, c.CommuneID, d.CodesPostaux);
            return Wire.Json(ResultatGestionCommuneDTO.Ok(Gestion(s, c), "Commune enregistrée."));
        });
        app.MapPost("/api/Commune/Gestion/Fusionner", async Task<IResult> (HttpContext ctx) =>
        {
            var f = await Wire.Lire<FusionCommuneDTO>(ctx);
            var source = s.Trouver<Commune>(f?.CommuneSourceID);
            var cible = s.Trouver<Commune>(f?.CommuneCibleID);
            if (source == null || cible == null || source == cible) return Wire.Json(ResultatGestionCommuneDTO.Refus("Communes source et cible distinctes et existantes attendues."));
            Fusionner(s, source, cible);
            return Wire.Json(ResultatGestionCommuneDTO.Ok(Gestion(s, cible), $"{source.CommNom} fusionnée dans {cible.CommNom}."));
        });
        app.MapPost("/api/Commune/Gestion/Supprimer/{id}", (string id) =>
        {
            var c = s.Trouver<Commune>(id);
            if (c == null) return Wire.Json(ResultatGestionCommuneDTO.Refus($"La commune {id} n'existe pas."));
            var g = Gestion(s, c);
            if (g.EstUtilisee) return Wire.Json(ResultatGestionCommuneDTO.Refus($"{c.CommNom} est utilisée ({g.NbEtablissements} établissement(s), {g.NbPrestataires} prestataire(s), {g.NbOrganismes} organisme(s))."));
            s.Liste<Commune>().Remove(c);
            s.Liste<CodePostal>().RemoveAll(k => k.CommuneID == id);
            return Wire.Json(ResultatGestionCommuneDTO.Ok(g, "Commune supprimée."));
        });
        app.MapGet("/api/Commune/Gestion/Departements", () => Wire.Json(s.Liste<DepartementDTO>().OrderBy(d => d.Code).ToList()));
        // The official list of communes (seed: CommuneGestionDTO) against the stored ones.
        app.MapGet("/api/Commune/Gestion/Import/Analyser/{dept}", (string dept) =>
        {
            var mods = Analyser(s, dept);
            return Wire.Json(new AnalyseImportCommunesDTO { Succes = true, Message = $"{mods.Count} différence(s) pour le département {dept}.", Modifications = mods });
        });
        app.MapPost("/api/Commune/Gestion/Import/Appliquer/{dept}", async (string dept, HttpContext ctx) =>
        {
            var choix = (await Wire.Lire<SelectionImportCommunesDTO>(ctx))?.Cles ?? new List<string>();
            var faites = 0;
            foreach (var m in Analyser(s, dept).Where(m => m.EstApplicable && choix.Contains(m.Cle)))
            {
                var c = s.Trouver<Commune>(m.CommuneID);
                switch (m.Type)
                {
                    case eTypeModificationCommune.Ajout:
                        c = new Commune { CommuneID = m.CommuneID, CommNom = m.Nom, CommDept = Departement(m.CommuneID) };
                        Tamponner(c, ctx, true);
                        s.Liste<Commune>().Add(c);
                        PoserCodes(s, c.CommuneID, m.CodesPostaux);
                        break;
                    case eTypeModificationCommune.MiseAJour:
                        c.CommNom = m.Nom;
                        Tamponner(c, ctx, false);
                        PoserCodes(s, c.CommuneID, m.CodesPostaux);
                        break;
                    case eTypeModificationCommune.Fusion:
                        Fusionner(s, c, s.Trouver<Commune>(m.CommuneCibleID));
                        break;
                    case eTypeModificationCommune.Suppression:
                        s.Liste<Commune>().Remove(c);
                        s.Liste<CodePostal>().RemoveAll(k => k.CommuneID == m.CommuneID);
                        break;
                }
                faites++;
            }
            return Wire.Json(ResultatGestionCommuneDTO.Ok(null, $"{faites} modification(s) appliquée(s)."));
        });

        // ---------- territories, thesaurus ----------
        app.MapPost("/api/Territoire/RechercherTerritoire", async Task<IResult> (HttpContext ctx) =>
        {
            var org = (await Wire.Lire<CriteresTerritoire>(ctx)).OrganismeId;
            return Wire.Json(s.Liste<Territoire>().Where(t => (org == Guid.Empty || t.OrganismeId == org) && t.TerriDateSuppression == null).OrderBy(t => t.TerrLibelle).Select(Store.Copie).ToList());
        });
        app.MapPost("/api/Territoire/Supprimer", async Task<IResult> (HttpContext ctx) =>
        {
            var t = s.Trouver<Territoire>((await Wire.Lire<CriteresTerritoireSuppression>(ctx)).TerritoireId);
            if (t == null) return Wire.Json((eErreurSuppression)6);
            s.Liste<Territoire>().Remove(t);
            foreach (var m in s.Liste<Meuble>().Where(m => m.TerritoireID == t.TerritoireID)) m.TerritoireID = null;
            return Wire.Json((eErreurSuppression)0);
        });
        app.MapPost("/api/Thesaurus/RechercherPays", () =>
            Wire.Json(s.Liste<Thesaurus>().Where(t => t.ThesType == (int)eThesaurus.Pays).OrderBy(t => t.ThesLibelle).Select(Store.Copie).ToList()));

        // ---------- products ----------
        app.MapPost("/api/Produit/ProduitFiltre", async Task<IResult> (HttpContext ctx) =>
        {
            var filtres = await Wire.Lire<List<FiltreDTO>>(ctx) ?? new List<FiltreDTO>();
            return Wire.Json(s.Liste<Produit>().Where(p => p.ProdDateSuppression == null && filtres.All(f =>
            {
                var champ = typeof(Produit).GetProperty(f.NomChamp ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                    ?? throw new ArgumentException($"Produit n'a pas de champ {f.NomChamp}");
                var v = champ.GetValue(p) ?? (Nullable.GetUnderlyingType(champ.PropertyType) == typeof(bool) ? false : null);
                return f.Operateur == OperateurFilter.Contains ? Store.Contient(Store.TexteDe(v), f.ValeurDemandee)
                    : string.Equals(Store.TexteDe(v), f.ValeurDemandee ?? "", StringComparison.OrdinalIgnoreCase);
            })).OrderBy(p => p.ProdLibelle).Select(Store.Copie).ToList());
        });
        app.MapPost("/api/Produit/Supprimer", async Task<IResult> (HttpContext ctx) =>
        {
            var p = s.Trouver<Produit>((await Wire.Lire<CriteresProduitSuppression>(ctx)).ProduitId);
            if (p == null) return Wire.Json((eErreurSuppression)6);
            // A product already invoiced or priced stays, marked deleted.
            if (s.Liste<FactureDTO>().Any(f => f.LigneFactureDTOs?.Any(l => l.ProduitID == p.ProduitID) == true)
                || s.Liste<LigneGrilleTarifaire>().Any(l => l.ProduitID == p.ProduitID))
                (p.ProdDateSuppression, p.ProdActif) = (DateTime.Now, false);
            else s.Liste<Produit>().Remove(p);
            return Wire.Json((eErreurSuppression)0);
        });
    }

    // ---------- communes ----------

    /// <summary>One entry per commune and postal code, as the app's cache holds them.</summary>
    public static IEnumerable<CInfoCommune> CommunesCodes(Store s) => s.Liste<Commune>().SelectMany(c =>
    {
        var codes = s.Liste<CodePostal>().Where(k => k.CommuneID == c.CommuneID).Select(k => k.CodepostalID).ToList();
        return codes.Count == 0 ? new[] { new CInfoCommune { ID = c.CommuneID, Nom = c.CommNom } }
            : codes.Select(k => new CInfoCommune { ID = c.CommuneID, Nom = c.CommNom, CodePostal = k });
    }).OrderBy(c => c.Nom).ThenBy(c => c.CodePostal);

    static IResult ChercherCommunes(Store s, CriteresCommune c) => Wire.Json(CommunesCodes(s)
        .Where(x => (string.IsNullOrEmpty(c?.CodePostal) || (x.CodePostal ?? "").StartsWith(c.CodePostal.Trim())) && Store.Contient(x.Nom, c?.nom)).ToList());

    static CInfoCommune EnregistrerCodePostal(Store s, CInfoCommune c, HttpContext ctx)
    {
        if (string.IsNullOrEmpty(c?.ID)) throw new ArgumentException("Code INSEE absent");
        var commune = s.Trouver<Commune>(c.ID);
        if (commune == null) s.Liste<Commune>().Add(commune = new Commune { CommuneID = c.ID, CommDept = Departement(c.ID) });
        if (!string.IsNullOrWhiteSpace(c.Nom)) commune.CommNom = c.Nom.Trim();
        Tamponner(commune, ctx, commune.CommDateCreation == null);
        if (!string.IsNullOrEmpty(c.CodePostal) && !s.Liste<CodePostal>().Any(k => k.CommuneID == c.ID && k.CodepostalID == c.CodePostal))
            s.Liste<CodePostal>().Add(new CodePostal { CommuneID = c.ID, CodepostalID = c.CodePostal });
        return new CInfoCommune { ID = commune.CommuneID, Nom = commune.CommNom, CodePostal = c.CodePostal };
    }

    static string Departement(string insee) => insee.StartsWith("97") ? insee[..3] : insee[..2];

    static void PoserCodes(Store s, string communeId, List<string> codes)
    {
        s.Liste<CodePostal>().RemoveAll(k => k.CommuneID == communeId);
        foreach (var k in (codes ?? new()).Where(k => !string.IsNullOrWhiteSpace(k)).Select(k => k.Trim()).Distinct())
            s.Liste<CodePostal>().Add(new CodePostal { CommuneID = communeId, CodepostalID = k });
    }

    static CommuneGestionDTO Gestion(Store s, Commune c) => new()
    {
        CommuneID = c.CommuneID, CommNom = c.CommNom,
        CodesPostaux = s.Liste<CodePostal>().Where(k => k.CommuneID == c.CommuneID).Select(k => k.CodepostalID).OrderBy(k => k).ToList(),
        NbEtablissements = s.Liste<Meuble>().Count(m => m.CommuneID == c.CommuneID),
        NbPrestataires = s.Liste<Contact>().Count(x => x.CommuneID == c.CommuneID),
        NbOrganismes = s.Liste<Organisme>().Count(o => o.CommuneID == c.CommuneID),
    };

    static void Fusionner(Store s, Commune source, Commune cible)
    {
        foreach (var m in s.Liste<Meuble>().Where(m => m.CommuneID == source.CommuneID)) m.CommuneID = cible.CommuneID;
        foreach (var c in s.Liste<Contact>().Where(c => c.CommuneID == source.CommuneID)) (c.CommuneID, c.ContCommNom) = (cible.CommuneID, cible.CommNom);
        foreach (var o in s.Liste<Organisme>().Where(o => o.CommuneID == source.CommuneID)) o.CommuneID = cible.CommuneID;
        foreach (var k in s.Liste<CodePostal>().Where(k => k.CommuneID == source.CommuneID).ToList())
        {
            s.Liste<CodePostal>().Remove(k);
            if (!s.Liste<CodePostal>().Any(x => x.CommuneID == cible.CommuneID && x.CodepostalID == k.CodepostalID))
                s.Liste<CodePostal>().Add(new CodePostal { CommuneID = cible.CommuneID, CodepostalID = k.CodepostalID });
        }
        s.Liste<Commune>().Remove(source);
    }

    static List<ModificationCommuneDTO> Analyser(Store s, string dept)
    {
        var officielles = s.Liste<CommuneGestionDTO>().Where(o => Departement(o.CommuneID) == dept).ToList();
        var mods = new List<ModificationCommuneDTO>();
        foreach (var o in officielles)
        {
            var c = s.Trouver<Commune>(o.CommuneID);
            var codes = o.CodesPostaux.OrderBy(k => k).ToList();
            if (c == null)
                mods.Add(new() { Type = eTypeModificationCommune.Ajout, CommuneID = o.CommuneID, Nom = o.CommNom, CodesPostaux = codes, Detail = "Absente de la base" });
            else if (c.CommNom != o.CommNom || !Gestion(s, c).CodesPostaux.SequenceEqual(codes))
                mods.Add(new() { Type = eTypeModificationCommune.MiseAJour, CommuneID = o.CommuneID, Nom = o.CommNom, CodesPostaux = codes,
                    Detail = $"{c.CommNom} ({string.Join(", ", Gestion(s, c).CodesPostaux)}) -> {o.CommNom} ({string.Join(", ", codes)})" });
        }
        foreach (var c in s.Liste<Commune>().Where(c => Departement(c.CommuneID) == dept && officielles.All(o => o.CommuneID != c.CommuneID)))
        {
            var g = Gestion(s, c);
            // Same name in the official list under another code: merged into it.
            var cible = officielles.FirstOrDefault(o => Store.Norme(o.CommNom) == Store.Norme(c.CommNom) && s.Trouver<Commune>(o.CommuneID) != null);
            mods.Add(cible != null
                ? new() { Type = eTypeModificationCommune.Fusion, CommuneID = c.CommuneID, Nom = c.CommNom, CodesPostaux = g.CodesPostaux, CommuneCibleID = cible.CommuneID, Detail = $"Fusion dans {cible.CommuneID}" }
                : g.EstUtilisee
                    ? new() { Type = eTypeModificationCommune.AVerifier, CommuneID = c.CommuneID, Nom = c.CommNom, CodesPostaux = g.CodesPostaux, Detail = "Absente du référentiel mais utilisée" }
                    : new() { Type = eTypeModificationCommune.Suppression, CommuneID = c.CommuneID, Nom = c.CommNom, CodesPostaux = g.CodesPostaux, Detail = "Absente du référentiel" });
        }
        return mods;
    }
}
