using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Models.Helpers;

namespace Jalvoto.Glam.Mobile.Core.Helpers;

public static class FormatageExceptionHelper
{
    /// <summary>
    /// Décrit une exception destinée à l'utilisateur final.
    ///
    /// <paramref name="limitAffichage"/> ≤ 0 → aucun tronquage.
    /// <paramref name="avecDetailTechnique"/> = false → se limite aux messages métier, sans type ni stack,
    /// quel que soit le niveau de cause.
    /// L'exception remonte la chaîne des causes (InnerException) ; le texte global est passé par
    /// <see cref="MasquageSecretsHelper.Masquer"/> pour ne jamais divulguer un jeton ou un mot de passe.
    /// </summary>
    public static string Decrire(Exception ex, int limitAffichage = -1, bool avecDetailTechnique = true)
    {
        // Business messages skip the cause chain entirely, so an inner exception of an
        // ErreurMetierException never reaches the user in this mode.
        if (!avecDetailTechnique && ex is ErreurMetierException)
        {
            // Une ErreurMetierException est un message utilisateur par construction.
            return Tronquer(MasquageSecretsHelper.Masquer(ex.Message), limitAffichage);
        }

        // Each level of the InnerException chain is appended in order, outermost first; masking
        // runs once on the whole text, after the loop.
        var texte = "";
        var exCourant = ex;
        while (exCourant != null)
        {
            if (avecDetailTechnique)
            {
                texte += $"Type : {exCourant.GetType()}\n";
                texte += "Message : " + exCourant.Message + "\n";
                if (exCourant.StackTrace != null)
                    texte += "StackTrace " + exCourant.StackTrace + "\n";
            }
            else if (!texte.Contains(exCourant.Message, StringComparison.Ordinal))
            {
                // The ordinal substring test drops a cause whose message already appears, e.g. a
                // wrapper that repeats its inner message shows it only once.
                texte += texte.Length == 0 ? exCourant.Message : "\nCause : " + exCourant.Message;
            }

            exCourant = exCourant.InnerException;
        }

        return Tronquer(MasquageSecretsHelper.Masquer(texte), limitAffichage);
    }

    /// <summary>
    /// Tronque un texte à la longueur demandée (≤ 0 → texte complet).
    /// </summary>
    public static string Tronquer(string texte, int limitAffichage)
    {
        // The ellipsis is added after the cut, so the result is limitAffichage + 1 characters
        // long: a limit of 10 gives 10 characters plus "…".
        if (limitAffichage <= 0 || string.IsNullOrEmpty(texte) || texte.Length <= limitAffichage)
            return texte;

        return texte.Substring(0, limitAffichage) + "…";
    }
}
