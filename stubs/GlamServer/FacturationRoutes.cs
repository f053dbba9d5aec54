// Stand-in for the product's REST server: invoices (search, get, save with numbering, delete) and
// the statistics computed from the stored visits, meublés and invoices.
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Stats;
using Jalvoto.Glam.Models.Enums;

namespace GlamServer;

/// <summary>
/// Map registers invoice and statistics endpoints that all capture the one Store passed in and read
/// or change its objects directly. Saving an invoice fills blanks from its client, organisme and
/// reglement, renumbers lines from 1 and remaps parent links through the old-to-new numbers,
/// computes amounts left null, and may take the next number from the organisme's invoice or
/// credit-note counter before storing it and pointing listed visits at it. Deleting first clears
/// the invoice link from its visits. Get and save return a copy from Complete with the client
/// contact attached. Statistiques yields one StatsDto per invoice product line for CA, otherwise
/// one per undeleted visit in the period, each built by Ligne from the linked meublé, contacts,
/// user and product.
/// </summary>
public static class FacturationRoutes
{
    public static void Map(WebApplication app, Store s)
    {
        app.MapPost("/api/Facturation/GetList", async Task<IResult> (HttpContext ctx) =>
        {
            var c = await Wire.Lire<CriteresFacture>(ctx) ?? new CriteresFacture();
            return Wire.Json(s.Liste<FactureDTO>().Where(f =>
            {
                var client = s.Trouver<Contact>(f.ClientID);
                var visites = VisitesDe(s, f).ToList();
                return (c.OrganismeID == null || f.OrganismeID == c.OrganismeID)
                    && (c.ClientId == null || f.ClientID == c.ClientId)
                    && Store.Contient(f.FactNumero, c.CritereNumero)
                    && (string.IsNullOrEmpty(c.CritereClient) || client != null && (Store.Contient(client.ContRaisonSociale, c.CritereClient) && client.ContRaisonSociale != null
                        || Store.Contient(client.ContNom, c.CritereClient) && client.ContNom != null || Store.Contient(client.ContPrenom, c.CritereClient) && client.ContPrenom != null))
                    && Store.Dans(f.FactDate, c.CritereFactureDu, c.CritereFactureAu)
                    && (c.CritereFactureRegle == null || f.FactRegle.GetValueOrDefault() == c.CritereFactureRegle)
                    && (c.CritereVisiteDu == null && c.CritereVisiteAu == null || visites.Any(v => Store.Dans(v.VisiDate, c.CritereVisiteDu, c.CritereVisiteAu)))
                    && (c.OrganismeIDVisite == null || visites.Count == 0 || visites.Any(v => v.OrganismeID == c.OrganismeIDVisite));
            }).OrderByDescending(f => f.FactDate).Select(f =>
            {
                var client = s.Trouver<Contact>(f.ClientID);
                return new FactureListDTO
                {
                    FactureId = f.FactureID, FactDate = f.FactDate ?? default, FactNumero = f.FactNumero, FactMontantTTC = f.FactMontantTTC ?? 0,
                    FactRegle = f.FactRegle, ContRaisonSociale = client?.ContRaisonSociale, ContCivilite = client?.ContCivilite,
                    ContPrenom = client?.ContPrenom, ContNom = client?.ContNom, CommNom = client?.ContCommNom,
                };
            }).ToList());
        });

        app.MapGet("/api/Facturation/Get/{id:guid}", (Guid id) => Wire.Json(Complete(s, s.Trouver<FactureDTO>(id) ?? throw new KeyNotFoundException("Facture inconnue"))));

        app.MapPost("/api/Facturation/Enregistrer", async Task<IResult> (HttpContext ctx) =>
        {
            var f = await Wire.Lire<FactureDTO>(ctx) ?? throw new ArgumentException("Facture absente");
            var ancienne = s.Trouver<FactureDTO>(f.FactureID);
            f.ClientID ??= f.Contact?.ContactID;
            var client = s.Trouver<Contact>(f.ClientID);
            var organisme = s.Trouver<Organisme>(f.OrganismeID ?? ctx.Util().OrganismeID);
            f.OrganismeID ??= organisme?.OrganismeID;
            f.FactDate ??= DateTime.Today;
            if (client != null && f.FactAdresse1 == null && f.FactCodePostal == null)
                (f.FactAdresse1, f.FactAdresse2, f.FactAdresse3, f.FactCodePostal) = (client.ContAdresse1, client.ContAdresse2, client.ContAdresse3, client.ContCodePostal);
            if (f.FactDateEcheance == null && s.Trouver<Reglement>(f.ReglementID)?.ReglEcheanceNbJours is { } jours)
                f.FactDateEcheance = f.FactDate.Value.AddDays(jours);
            f.FactTxTVA1 ??= organisme?.OrgaTauxNormalTVA;

            // The screen computes the amounts; those it leaves empty are computed here. Lines are
            // renumbered 1..n (parents come before the lines linking a visit to them).
            var numero = 0;
            var numeros = new Dictionary<int, int>();
            foreach (var l in f.LigneFactureDTOs ??= new List<LigneFactureDTO>())
            {
                l.FactureID = f.FactureID;
                numeros[l.LigneFactureID] = l.LigneFactureID = ++numero;
                // A line linking a visit to its product line keeps its link and has no price of its own.
                if (l.LignParenteID is { } parente)
                {
                    l.LignParenteID = numeros.GetValueOrDefault(parente, parente);
                    continue;
                }
                if (s.Trouver<Produit>(l.ProduitID) is { } p)
                {
                    l.ProduitNom ??= p.ProdLibelle;
                    l.LignReference ??= p.ProdReference;
                    l.LignLibelle ??= p.ProdLibelle;
                    l.LignPUHT ??= p.ProdMontantHT;
                    l.LignTauxTVA ??= p.ProdTxTVA;
                }
                l.LignTauxTVA ??= f.FactTxTVA1;
                l.LignMontantHT ??= l.LignPUHT is { } pu ? Math.Round(pu * (decimal)(l.LignQte ?? 1), 2) : null;
                l.LignTVA ??= l.LignMontantHT is { } ht ? Math.Round(ht * (decimal)(l.LignTauxTVA ?? 0) / 100, 2) : null;
                l.LignMontantTTC ??= l.LignMontantHT + l.LignTVA;
            }
            f.FactMontantHT ??= f.LigneFactureDTOs.Sum(l => l.LignMontantHT ?? 0);
            f.FactMontantTVA ??= f.LigneFactureDTOs.Sum(l => l.LignTVA ?? 0);
            f.FactMontantTTC ??= f.LigneFactureDTOs.Sum(l => l.LignMontantTTC ?? 0);

            // Numbering from the organisme's counters: invoices and credit notes apart.
            if (f.GenererNumeroFacture && string.IsNullOrEmpty(f.FactNumero))
            {
                if (organisme == null) throw new InvalidOperationException("Pas d'organisme pour numéroter la facture");
                if (f.FactAvoir == true) f.FactNumero = $"{organisme.OrgaAvoirPrefixe}{organisme.OrgaAvoirNumero = (organisme.OrgaAvoirNumero ?? 0) + 1:D5}";
                else f.FactNumero = $"{organisme.OrgaFacturePrefixe}{organisme.OrgaFactureNumero = (organisme.OrgaFactureNumero ?? 0) + 1:D5}";
            }
            f.GenererNumeroFacture = false;
            f.FactDateMAJ = DateTime.Now;
            f.MeubMAJUtilisateur ??= ctx.NomUtil();
            if (ancienne == null && f.FactureID == Guid.Empty) f.FactureID = Guid.NewGuid();
            foreach (var l in f.LigneFactureDTOs) l.FactureID = f.FactureID;
            s.Enregistrer(f);

            // The visits invoiced point at their invoice.
            foreach (var v in s.Liste<Visite>().Where(v => v.FactureID == f.FactureID)) v.FactureID = null;
            foreach (var l in f.LigneFactureDTOs.Where(l => l.VisiteID != null))
                if (s.Trouver<Visite>(l.VisiteID) is { } v) v.FactureID = f.FactureID;
            return Wire.Json(Complete(s, f));
        });

        app.MapPost("/api/Facturation/Supprimer", async Task<IResult> (HttpContext ctx) =>
        {
            var id = (await Wire.Lire<FactureDTO>(ctx))?.FactureID ?? Guid.Empty;
            foreach (var v in s.Liste<Visite>().Where(v => v.FactureID == id)) v.FactureID = null;
            return Wire.Json(s.Supprimer(typeof(FactureDTO), id));
        });

        app.MapPost("/api/Stats/GenererStatistiques", async Task<IResult> (HttpContext ctx) =>
            Wire.Json(Statistiques(s, await Wire.Lire<CritereStatsDto>(ctx) ?? throw new ArgumentException("Critères absents"))));
    }

    public static FactureDTO Complete(Store s, FactureDTO f)
    {
        var r = Store.Copie(f);
        r.Contact = Store.Copie(s.Trouver<Contact>(f.ClientID));
        return r;
    }

    public static IEnumerable<Visite> VisitesDe(Store s, FactureDTO f) =>
        s.Liste<Visite>().Where(v => v.FactureID == f.FactureID || f.LigneFactureDTOs?.Any(l => l.VisiteID == v.VisiteID) == true);

    /// <summary>A line linking a visit to its product line (LignParenteID, no price) counts as that product line.</summary>
    internal static LigneFactureDTO LigneProduit(FactureDTO f, LigneFactureDTO l) =>
        l?.LignParenteID is { } parente ? f.LigneFactureDTOs.FirstOrDefault(p => p.LigneFactureID == parente) ?? l : l;

    /// <summary>
    /// One row per visit of the period (classified ones for MeublesClasses) with the product line of
    /// its first invoice line, or per product line of the period for CA with the visit linked to it.
    /// </summary>
    public static List<StatsDto> Statistiques(Store s, CritereStatsDto c)
    {
        var lignes = s.Liste<FactureDTO>().Where(f => f.OrganismeID == c.organismeID)
            .SelectMany(f => (f.LigneFactureDTOs ?? new()).Select(l => (Facture: f, Ligne: l))).ToList();
        if (c.typeStat == eTypeStatistiqueGraphePivot.CA)
            return lignes.Where(x => x.Ligne.LignParenteID == null && Store.Dans(x.Facture.FactDate, c.dateDebut, c.dateFin))
                .Select(x => Ligne(s, s.Trouver<Visite>(x.Facture.LigneFactureDTOs.FirstOrDefault(l => l.VisiteID != null && LigneProduit(x.Facture, l) == x.Ligne)?.VisiteID), x.Facture, x.Ligne)).ToList();
        return s.Liste<Visite>()
            .Where(v => v.OrganismeID == c.organismeID && v.VisiDateSuppr == null && Store.Dans(v.VisiDate, c.dateDebut, c.dateFin)
                && (c.typeStat != eTypeStatistiqueGraphePivot.MeublesClasses || v.VisiClassement != null))
            .Select(v =>
            {
                var sienne = lignes.FirstOrDefault(x => x.Ligne.VisiteID == v.VisiteID);
                return Ligne(s, v, sienne.Facture, LigneProduit(sienne.Facture, sienne.Ligne));
            }).ToList();
    }

    static StatsDto Ligne(Store s, Visite v, FactureDTO f, LigneFactureDTO l)
    {
        var m = s.Trouver<Meuble>(v?.MeubleID);
        var p = s.Trouver<Contact>(m?.ProprietaireID) ?? (v == null ? s.Trouver<Contact>(f?.ClientID) : null);
        var a = s.Trouver<Contact>(m?.MandataireID);
        var u = s.Trouver<Utilisateur>(v?.UtilisateurID);
        var produit = s.Trouver<Produit>(l?.ProduitID);
        return new StatsDto
        {
            PROP_Titre = s.Trouver<Titre>(p?.TitreID)?.TitrLibelle ?? p?.ContCivilite, PROP_Nom = p?.ContNom, PROP_Prenom = p?.ContPrenom,
            PROP_RaisonSociale = p?.ContRaisonSociale, MAND_RaisonSociale = a?.ContRaisonSociale, MAND_Nom = a?.ContNom,
            MEUB_Adresse1 = m?.MeubAdresse1, MEUB_Adresse2 = m?.MeubAdresse2, MEUB_Adresse3 = m?.MeubAdresse3, MEUB_CodePostal = m?.MeubCodePostal,
            MEUB_Commune = s.Trouver<Commune>(m?.CommuneID)?.CommNom, MEUB_ClassementEnCours = v?.VisiClassement ?? m?.MeubClassementEnCours,
            MEUB_DateClassement = v?.VisiDate ?? f?.FactDate, MEUB_NumeroClassement = v?.VisiNumeroDossier, MEUB_NombrePersonnes = m?.MeubNbPersonnes ?? 0,
            MEUB_Type = m?.MeubTypeMeuble?.ToString(), MEUB_NombrePieces = m?.MeubNbPieces?.ToString(), MEUB_Surface = m?.MeubSurface?.ToString(DocumentRoutes.Fr),
            MEUB_Territoire = s.Trouver<Territoire>(m?.TerritoireID)?.TerrLibelle, MEUB_OfficeTourisme = s.Trouver<Contact>(m?.OfficeTourismeID)?.NomComplet,
            MEUB_AdherentOT = m == null ? null : m.MeubAdherentOT == true ? "Oui" : "Non",
            VISI_NomPrenomTechnicien = u == null ? null : $"{u.UtilNom} {u.UtilPrenom}".Trim(),
            PROD_Type = s.Trouver<TypeProduit>(produit?.TypeProduitID)?.TypeLibelle ?? produit?.ProdLibelle ?? l?.LignLibelle,
            PROD_EstFacturee = f != null ? "Oui" : "Non", PROD_DateFacture = f?.FactDate, PROD_NumeroFacture = f?.FactNumero,
            PROD_FactureMontantHT = l?.LignMontantHT?.ToString("0.00", DocumentRoutes.Fr), PROD_FactureMontantTTC = l?.LignMontantTTC?.ToString("0.00", DocumentRoutes.Fr),
            PROD_EstInternet = produit == null ? null : produit.ProdEstProduitInternet ? "Oui" : "Non",
            PROD_StatutReglement = f == null ? null : f.FactRegle == true ? "Réglée" : "Non réglée",
            PROD_MontantRegle = f?.FactRegle == true ? (int)Math.Round(l?.LignMontantTTC ?? 0) : 0,
            PROD_ModePaiement = s.Trouver<ModePaiement>(f?.ModePaiementID)?.ModePaieLibelle, PROD_NumeroPiece = f?.FactReglementRef,
        };
    }
}
