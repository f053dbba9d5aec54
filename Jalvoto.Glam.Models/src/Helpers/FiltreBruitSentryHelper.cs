using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;

namespace Jalvoto.Glam.Models.Helpers
{
    /// <summary>
    /// Decide si une exception doit etre envoyee ou non a Sentry.
    ///
    /// A l'oppose de <see cref="MasquageSecretsHelper"/> -- qui s'occupe de la confidentialite --
    /// ce filtre s'occupe du bruit : les incidents dus a l'impossibilite de joindre le serveur
    /// (connexion refusee, nom introuvable, socket en erreur, delai depasse) et les requetes dont
    /// le chemin est malforme.
    ///
    /// La chaine complete des exceptions est inspectee, y compris les causes portees par une
    /// <see cref="AggregateException"/>.
    /// </summary>
    public static class FiltreBruitSentryHelper
    {
        /// <summary>
        /// Profondeur maximale exploree de la chaine d'exceptions.
        /// </summary>
        private const int PROFONDEUR_MAX = 20;

        /// <summary>
        /// Indique si l'exception doit etre consideree comme un bruit et ignoree par Sentry.
        /// </summary>
        public static bool EstBruit(Exception exception)
        {
            if (exception == null)
            {
                return false;
            }

            // On parcourt la chaine *et* les AggregateException de facon iterative, avec une
            // profondeur bornee : un cycle dans la chaine ne peut pas boucler sans fin.
            var aVisiter = new Stack<(Exception Exception, int Profondeur)>();
            // Depth 0 is the exception passed in. With PROFONDEUR_MAX at 20, levels 0 to 20 are
            // examined, 21 in all.
            aVisiter.Push((exception, 0));

            while (aVisiter.Count > 0)
            {
                var (courante, profondeur) = aVisiter.Pop();

                if (courante == null || profondeur > PROFONDEUR_MAX)
                {
                    // A null InnerException is pushed at the end of every chain and dropped here.
                    continue;
                }

                // A match anywhere in the chain returns true, so the order of exploration does not
                // change the result.
                if (EstErreurReseau(courante) || EstRequeteIisMalformee(courante))
                {
                    return true;
                }

                // Une AggregateException porte ses causes dans InnerExceptions.
                // On les explore toutes, pas seulement la premiere.
                if (courante is AggregateException aggregate)
                {
                    foreach (var interne in aggregate.InnerExceptions)
                    {
                        aVisiter.Push((interne, profondeur + 1));
                    }

                    // InnerException is not pushed here because it is also the first of
                    // InnerExceptions and would be visited twice.
                    continue;
                }

                aVisiter.Push((courante.InnerException, profondeur + 1));
            }

            return false;
        }

        /// <summary>
        /// Indique si l'erreur provient de l'impossibilite de joindre le serveur.
        /// </summary>
        private static bool EstErreurReseau(Exception exception)
        {
            // Other HttpRequestError values, such as secure connection failures or bad status
            // codes, are not noise. TaskCanceledException derives from OperationCanceledException,
            // so HttpClient timeouts match, and so does any other cancellation.
            bool estErreurReseau = exception switch
            {
                HttpRequestException httpRequestException =>
                    httpRequestException.HttpRequestError == HttpRequestError.ConnectionError
                    || httpRequestException.HttpRequestError == HttpRequestError.NameResolutionError,

                SocketException => true,

                // Timeout
                OperationCanceledException => true,

                _ => false
            };

            return estErreurReseau;
        }

        /// <summary>
        /// Indique si l'exception est une <see cref="ArgumentException"/> levee par
        /// <c>PathString</c> sur un chemin de requete malforme.
        /// </summary>
        private static bool EstRequeteIisMalformee(Exception exception)
        {
            // StackTrace is null for an exception that was never thrown, so such instances never
            // match. The parameter name and the frame text must both match.
            return exception is ArgumentException argument
                && argument.ParamName == "value"
                && argument.StackTrace != null
                && argument.StackTrace.Contains("Microsoft.AspNetCore.Http.PathString");
        }
    }
}
