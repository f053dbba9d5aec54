namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Reason a deletion was refused; Aucun (0) means no error.
    /// </summary>
    public enum eErreurSuppression
    {
        Aucun,
        MeubleExtraitPourContact,
        VisiteExtraitePourContact,
        VisiteExtraitePourMeuble,
        VisiteTermineePourContact,
        VisiteTermineePourMeuble,
        NonTrouvee,
    }
}
