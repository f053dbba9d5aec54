namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Display style of a criterion; the numbers are out of order, so look members up by value, not
    /// by position.
    /// </summary>
    public enum eAttributAffichage
    {
        CritereOuiNonViewModel = 1,
        CritereOuiNonNonApplicable = 2,
        CritereMajeurMineur = 3,
        CritereComposite = 4,
        CritereComposite2 = 5,
        CritereOuiNonInverse = 6,
        CritereComposite2Nc = 8,
        CritereCompositeNc = 9,
        CritereCompositeOuiNonNa = 7,
        // Display types of the grid versions GrilleV2 to V7 (ChapitreViewModel).
        GC_NoteCriteres = 10,
        GC_CritereMajeurMineur = 11,
        // Names the Accueil Vélo result gives to the display types above, and its restaurant-only
        // yes/no/NA criterion.
        NonDivisionnable_OuiNonNA = CritereOuiNonNonApplicable,
        CompositeMineurMajeur = CritereMajeurMineur,
        Divisionnable_OuiNon_ET = CritereComposite,
        Divisionnable_OuiNon_OU = CritereComposite2,
        Divisionnable_OuiNon_ET_NC = CritereCompositeNc,
        Divisionnable_OuiNon_OU_NC = CritereComposite2Nc,
        NonDivisionnable_OuiNonInverse = CritereOuiNonInverse,
        NonDivisionnable_OuiNonRestauration = 12
    }
}
