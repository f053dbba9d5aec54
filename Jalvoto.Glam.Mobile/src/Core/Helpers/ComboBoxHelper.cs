/*
 * Turns the reference data cached at login into items for drop-down lists. Each Get method reads
 * CacheManager at call time and projects every source entry into a small item class that holds a
 * Libelle to display and the value to keep. Each call builds new item objects, so an item from one
 * call is never reference-equal to an item from another call. The commune, title and tariff-grid
 * lists fall back to an empty list when their source is null. The floor list is one static
 * instance, built once.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Services.Manager;

namespace Jalvoto.Glam.Mobile.Core.Helpers;

/// <summary>
/// Listes des listes déroulantes (communes, techniciens, titres, pays, grilles tarifaires, étages, exports),
/// construites à partir du cache chargé à la connexion. Chaque élément affiche son Libelle.
/// </summary>
public static class ComboBoxHelper
{
    #region Listes

    /// <summary>
    /// Une entrée par couple commune / code postal, libellée "code postal + nom".
    /// </summary>
    public static List<ElementListeCommune> GetCommunes()
    {
        // Each cache entry yields exactly one item. For example, CodePostal "75001" with Nom
        // "Paris" gives Libelle "75001 Paris" and LibelleCommune "Paris". A commune listed under
        // two postal codes yields two items that share the same CommuneID.
        return (CacheManager.Cache?.LesCommunes ?? new List<Jalvoto.Glam.Models.CInfoCommune>())
            .Select(x => new ElementListeCommune
            {
                CommuneID = x.ID,
                CodePostalID = x.CodePostal,
                Libelle = x.CodePostal + " " + x.Nom,
                LibelleCommune = x.Nom
            }).ToList();
    }

    /// <summary>
    /// Techniciens de l'organisme, libellés "nom prénom".
    /// </summary>
    public static List<ElementListeTechnicien> GetTechniciens(Guid organismeId)
    {
        // No null fallback is applied here. The list is whatever CacheManager.GetListTechnicien
        // returns for this organisme, and each label is the technician's NomPrenom.
        return CacheManager.GetListTechnicien(organismeId)
            .Select(x => new ElementListeTechnicien { TechnicienId = x.ID, Libelle = x.NomPrenom })
            .ToList();
    }

    public static List<ElementListeTitre> GetTitres()
    {
        // An empty list replaces a null result, so a bound picker shows no titles instead of
        // failing.
        return (CacheManager.GetListTitre() ?? new List<Jalvoto.Glam.Models.Titre>())
            .Select(x => new ElementListeTitre { TitreId = x.TitreID, Libelle = x.TitrLibelle })
            .ToList();
    }

    /// <summary>
    /// Pays du thésaurus ; PaysId est le code du pays ("FR").
    /// </summary>
    public static List<ElementListePays> GetPays()
    {
        // Unlike most lists here, the value kept is a string code (ThesCode), not a numeric or
        // Guid id.
        return CacheManager.GetListePays()
            .Select(x => new ElementListePays { PaysId = x.ThesCode, Libelle = x.ThesLibelle })
            .ToList();
    }

    public static List<ElementListeGrilleTarifaire> GetGrillesTarifaire()
    {
        // Empty when the cache is not loaded. The value kept is GrilleTarifaireID and the label is
        // GriLibelle.
        return (CacheManager.Cache?.LesGrillesTarficaires ?? new List<Jalvoto.Glam.Models.CInfoGrilleTarifaire>())
            .Select(x => new ElementListeGrilleTarifaire { GrilleTarifaireId = x.GrilleTarifaireID, Libelle = x.GriLibelle })
            .ToList();
    }

    public static List<ElementListeExport> GetExports()
    {
        // Yields one item per eTypeExport member, in ascending order of the enum values (the order
        // Enum.GetValues returns). Each label comes from ToDisplayNameString.
        return Enum.GetValues<eTypeExport>()
            .Select(x => new ElementListeExport { TypeExport = x, Libelle = x.ToDisplayNameString() })
            .ToList();
    }

    /// <summary>
    /// Étages proposés pour un meublé, du rez-de-chaussée au 10ème, précédés d'une entrée vide.
    /// </summary>
    public static List<ElementListEtage> LesEtages { get; } = new List<ElementListEtage>
    {
        new ElementListEtage { Libelle = " ", Value = null },
        new ElementListEtage { Libelle = "Rez-de-chaussée", Value = 0 },
        new ElementListEtage { Libelle = "1er", Value = 1 },
        new ElementListEtage { Libelle = "2ème", Value = 2 },
        new ElementListEtage { Libelle = "3ème", Value = 3 },
        new ElementListEtage { Libelle = "4ème", Value = 4 },
        new ElementListEtage { Libelle = "5ème", Value = 5 },
        new ElementListEtage { Libelle = "6ème", Value = 6 },
        new ElementListEtage { Libelle = "7ème", Value = 7 },
        new ElementListEtage { Libelle = "8ème", Value = 8 },
        new ElementListEtage { Libelle = "9ème", Value = 9 },
        new ElementListEtage { Libelle = "10ème", Value = 10 }
    };

    #endregion

    #region Eléments

    /// <summary>
    /// Libelle is the searchable "postal code + name" text and LibelleCommune the bare name. Only
    /// CommuneID and CodePostalID together identify a single entry.
    /// </summary>
    public class ElementListeCommune
    {
        public string Libelle { get; set; }
        public string LibelleCommune { get; set; }
        public string CommuneID { get; set; }
        public string CodePostalID { get; set; }
    }

    public class ElementListeTechnicien
    {
        public string Libelle { get; set; }
        public Guid? TechnicienId { get; set; }
    }

    public class ElementListeTitre
    {
        public string Libelle { get; set; }
        public int TitreId { get; set; }
    }

    public class ElementListePays
    {
        public string Libelle { get; set; }
        public string PaysId { get; set; }
    }

    public class ElementListeGrilleTarifaire
    {
        public string Libelle { get; set; }
        public Guid GrilleTarifaireId { get; set; }
    }

    /// <summary>
    /// Holds the enum member itself, so a selection needs no lookup back to eTypeExport.
    /// </summary>
    public class ElementListeExport
    {
        public string Libelle { get; set; }
        public eTypeExport TypeExport { get; set; }
    }

    /// <summary>
    /// Value is null for the blank first entry; otherwise it is the floor number, with 0 meaning
    /// the ground floor.
    /// </summary>
    public class ElementListEtage
    {
        public string Libelle { get; set; }
        public int? Value { get; set; }
    }

    public class ElementListeStatistique
    {
        public string Libelle { get; set; }
        public eTypeStatistiqueGraphePivot Value { get; set; }
    }

    #endregion
}
