/*
 * Reasons a deletion is refused, numbered from Aucun at 0 to NonTrouvee at 6, followed by alias
 * names.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eErreurSuppression
    {
        Aucun,
        MeubleExtraitPourContact,
        VisiteExtraitePourContact,
        VisiteExtraitePourMeuble,
        VisiteTermineePourContact,
        VisiteTermineePourMeuble,
        NonTrouvee,
        // Names the mobile screens and local managers give to the same reasons.
        erNONE = Aucun,
        ExisteMeublesExtraits = MeubleExtraitPourContact,
        ExisteVisitesExtraites = VisiteExtraitePourContact,
        ExisteVisitesTerminees = VisiteTermineePourContact,
        ExisteVisitesExtraitesMeuble = VisiteExtraitePourMeuble,
        ExisteVisitesTermineesMeuble = VisiteTermineePourMeuble,
        /// <summary>
        /// ExisteExtraite and ExisteTermine share their values with the two Meuble aliases above,
        /// so ToString on such a value may return either name.
        /// </summary>
        ExisteExtraite = VisiteExtraitePourMeuble,
        ExisteTermine = VisiteTermineePourMeuble,
    }
}
