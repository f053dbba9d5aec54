/*
 * Thesaurus kinds; _Premier and _Dernier mark the first and last members of the contiguous run 0
 * to 12.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eThesaurus
    {
        MeubleDeTourisme,
        _Premier = MeubleDeTourisme,
        Prestations,
        Conforts,
        Equipements,
        Services,
        Prefecture,
        CleVacances,
        TourismeHandicap,
        GitesDeFrance,
        Tarifs,
        Environnement,
        Acces,
        Pays,
        _Dernier = Pays,
        /// <summary>
        /// Starts a second range at 100, outside the _Premier to _Dernier bounds.
        /// </summary>
        AutresLabels = 100,
        // Kinds of a meublé's classement rows (ClassementElementListe).
        Protections = 101,
        Classements = 102,
        Proprietaire = 103,
        SansListe = 104,
        AutorisationTemporaire = 105
    }
}
