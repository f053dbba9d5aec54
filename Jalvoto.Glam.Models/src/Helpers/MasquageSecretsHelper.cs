using System;
using System.Text.RegularExpressions;

namespace Jalvoto.Glam.Models.Helpers
{
    /// <summary>
    /// Masque les secrets eventuellement presents dans un texte.
    ///
    /// Destine au filtre d'envoi de Sentry : les valeurs des en-tetes sensibles
    /// (<c>Authorization</c>, cookies, cles d'API), les jetons suivant un schema
    /// <c>Bearer</c> ou <c>Basic</c> et les jetons JWT sont remplaces par
    /// <see cref="VALEUR_MASQUEE"/>.
    /// </summary>
    public static class MasquageSecretsHelper
    {
        /// <summary>
        /// Contains '[', which the Bearer/Basic and JWT token patterns exclude, so a masked token
        /// is not matched again by them.
        /// </summary>
        public const string VALEUR_MASQUEE = "[Filtré]";

        /// <summary>
        /// Noms des en-tetes dont la valeur ne doit jamais sortir.
        /// Comparaison insensible a la casse.
        /// </summary>
        private static readonly string[] EN_TETES_SENSIBLES =
        {
            "Authorization",
            "Proxy-Authorization",
            "Cookie",
            "Set-Cookie",
            "X-Api-Key",
            "Api-Key",
        };

        // Capture le nom d'un en-tete sensible, son separateur (`:` ou `=`, entoure ou non de
        // guillemets) et la valeur qui suit, jusqu'a un guillemet, un separateur ou une fin de ligne.
        // Pour les cookies, le point-virgule ne termine pas la valeur.
        private static readonly Regex RegexEnTete = new Regex(
            @"(?<nom>authorization|proxy-authorization|(?<cookie>cookie|set-cookie)|x-api-key|api-key)" +
            @"(?<separateur>""?\s*[:=]\s*""?)" +
            @"(?<valeur>(?(cookie)[^\r\n""',}\]]+|[^\r\n""',;}\]]+))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        // Le schema qui precede le jeton (Bearer ou Basic) et le jeton lui-meme,
        // forme de caracteres base64 eventuellement suivis d'un remplissage.
        private static readonly Regex RegexSchema = new Regex(
            @"\b(?<schema>Bearer|Basic)\s+(?<jeton>[A-Za-z0-9\-._~+/]+=*)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        // Forme d'un jeton JWT : trois segments base64url separes par des points, le premier
        // commencant par <c>eyJ</c>.
        private static readonly Regex RegexJwt = new Regex(
            @"\beyJ[A-Za-z0-9_\-]{8,}\.[A-Za-z0-9_\-]{8,}\.[A-Za-z0-9_\-]*",
            RegexOptions.Compiled);

        /// <summary>
        /// Indique si le nom d'un en-tete designe une information sensible dont la valeur
        /// doit etre masquee avant envoi a Sentry.
        /// </summary>
        /// <param name="nomEnTete">Nom de l'en-tete HTTP, sans sa valeur.</param>
        public static bool EstEnTeteSensible(string nomEnTete)
        {
            if (string.IsNullOrWhiteSpace(nomEnTete))
            {
                return false;
            }

            foreach (var nom in EN_TETES_SENSIBLES)
            {
                // The whole name must match, ignoring case only; a name with surrounding spaces is
                // not treated as sensitive.
                if (string.Equals(nomEnTete, nom, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Masque les valeurs d'en-tetes sensibles et les jetons d'un texte.
        ///
        /// Le texte est inspecte en chaine, jamais deserialise.
        /// </summary>
        /// <param name="texte">Texte a assainir avant envoi a Sentry.</param>
        public static string Masquer(string texte)
        {
            // Null and empty text are returned unchanged, as is text the prefilter rules out.
            if (string.IsNullOrEmpty(texte) || !PeutContenirUnSecret(texte))
            {
                return texte;
            }

            // Headers go first. Their value runs up to a quote, comma, semicolon (not for cookies), brace, bracket
            // or line end, so "Authorization: Bearer abc" becomes "Authorization: [Filtré]" and
            // the scheme pattern finds nothing left to mask.
            var masque = RegexEnTete.Replace(texte, "${nom}${separateur}" + VALEUR_MASQUEE);
            // Keeps the scheme word as written: a standalone "Bearer abc123" becomes "Bearer
            // [Filtré]".
            masque = RegexSchema.Replace(masque, "${schema} " + VALEUR_MASQUEE);
            // Runs last to catch JWTs that stand alone, with no header name or scheme before them.
            masque = RegexJwt.Replace(masque, VALEUR_MASQUEE);
            return masque;
        }

        /// <summary>
        /// Test prealable de peu de cout : indique si un mot-cle d'en-tete ou une amorce de
        /// jeton se trouve dans le texte.
        /// </summary>
        private static bool PeutContenirUnSecret(string texte)
        {
            // Every keyword the three patterns can match must be covered here, otherwise Masquer
            // returns the text untouched. "cookie" also covers Set-Cookie, "authorization" covers
            // Proxy-Authorization and "api-key" covers X-Api-Key.
            return texte.IndexOf("authorization", StringComparison.OrdinalIgnoreCase) >= 0
                || texte.IndexOf("cookie", StringComparison.OrdinalIgnoreCase) >= 0
                || texte.IndexOf("api-key", StringComparison.OrdinalIgnoreCase) >= 0
                || texte.IndexOf("bearer", StringComparison.OrdinalIgnoreCase) >= 0
                || texte.IndexOf("basic ", StringComparison.OrdinalIgnoreCase) >= 0
                || texte.IndexOf("eyJ", StringComparison.Ordinal) >= 0;
        }
    }
}
