using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Models.Helpers;
using Newtonsoft.Json;
using Sentry;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Net
{
    /// <summary>
    /// Wraps an HttpClient with JSON (de)serialisation; failures surface as ApiException with
    /// secrets masked.
    /// </summary>
    public class ApiClient
    {
        #region Diagnostic des erreurs
        /// <summary>
        /// Longueur maximale du détail technique conservé dans le message remonté à l'utilisateur.
        /// Le message complet reste disponible dans la réponse HTTP côté serveur.
        /// </summary>
        private const int LONGUEUR_MAX_DETAIL = 300;
        /// <summary>
        /// Enlève les balises de type &lt;b&gt; ou &lt;table&gt; des pages d'erreur HTML renvoyées par Apache ou IIS.
        /// </summary>
        private static readonly Regex RegexBaliseHtml = new Regex("<[^>]+>", RegexOptions.Compiled);
        /// <summary>
        /// Compacte les espaces et sauts de ligne pour obtenir un message sur une seule ligne.
        /// </summary>
        private static readonly Regex RegexEspaces = new Regex(@"\s+", RegexOptions.Compiled);
        /// <summary>
        /// Noms de champ à examiner, dans l'ordre, quand le corps de l'erreur est un JSON structuré
        /// (RFC 7807 ProblemDetails, réponses ASP.NET de type { Message: ... }, erreurs OAuth...).
        /// </summary>
        private static readonly string[] CHAMPS_MESSAGE_ERREUR = { "detail", "ExceptionMessage", "message", "error_description", "title", "error" };
        #endregion

        private int TimeOut { get; set; }
        #region constructeur
        /// <summary>
        /// The timeout is in seconds, e.g. 120 gives a two-minute limit; an empty base URL leaves
        /// requests to need absolute URLs.
        /// </summary>
        public ApiClient(string baseUrl, int timeOut = 120)
        {
            this.Client = new HttpClient();
            TimeOut = timeOut;
            if (!string.IsNullOrEmpty(baseUrl))
                Client.BaseAddress = new Uri(baseUrl);

            Client.Timeout = new TimeSpan(0, 0, timeOut);
        }

        /// <summary>
        /// HttpClient's base address cannot be changed after the first request, so the client is
        /// recreated with the stored timeout; the old client and its headers, including the bearer
        /// token, are discarded.
        /// </summary>
        public virtual void SetBaseUrl(string baseUrl)
        {
            if (!string.IsNullOrEmpty(baseUrl))
            {
                this.Client.Dispose();
                this.Client = new HttpClient();
                Client.BaseAddress = new Uri(baseUrl);
                Client.Timeout = new TimeSpan(0, 0, TimeOut);
            }
        }

        public virtual void SetLanguage()
        {
        }

        /// <summary>
        /// Called without a token before every request, so it keeps the header already set; only a
        /// non-empty token replaces it.
        /// </summary>
        public virtual void SetBearerToken(string token = null)
        {
            //If the token is not null or empty, add to headers
            if (!string.IsNullOrEmpty(token))
                Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        #endregion
        protected HttpClient Client { get; private set; }
        public async Task<string> GetStringAsync(string url)
        {
            SetBearerToken();
            SetLanguage();
            return await Client.GetStringAsync(url);
        }

        /// <summary>
        /// Méthode pour gérer la requete en GET sur l'ApiServe
        /// </summary>
        /// <param name="url">url du service souhaité</param>
        /// <typeparam name="T">type de l'objet attendu en retour</typeparam>
        /// <returns>objet désérialisé, ou valeur par défaut si la réponse est vide</returns>
        public async Task<T> GetAsync<T>(string url)
        {
            try
            {
                SetBearerToken();
                SetLanguage();
                // Only 200, 202 and 204 count as success; other 2xx codes are treated as errors.
                HttpResponseMessage response = await Client.GetAsync(url);

                if (response.StatusCode != HttpStatusCode.OK
                    && response.StatusCode != HttpStatusCode.Accepted
                    && response.StatusCode != HttpStatusCode.NoContent)
                {
                    var messageErreur = await ConstruireMessageErreurHttpAsync(response, "GET", url);
                    throw new ApiException(messageErreur, null, url);
                }

                // Gestion des NoContent ou body vide
                if (response.StatusCode == HttpStatusCode.NoContent || response.Content == null)
                    return default(T);

                string content = await response.Content.ReadAsStringAsync();
                if (string.IsNullOrWhiteSpace(content))
                    return default(T);

                return JsonConvert.DeserializeObject<T>(content);
            }
            catch (HttpRequestException ex)
            {
                // The host is added so a network error tells which server was unreachable.
                var hote = Client.BaseAddress?.Host ?? "host-inconnu";
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Erreur réseau sur GET {url}. Host={hote}. Message={ex.Message}"),
                    ex,
                    url);
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports its own timeout as TaskCanceledException, so this catch
                // covers both timeout and cancellation.
                var hote = Client.BaseAddress?.Host ?? "host-inconnu";
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Timeout ou annulation sur GET {url}. Host={hote}. Message={ex.Message}"),
                    ex,
                    url);
            }
            catch (JsonException ex)
            {
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Erreur de désérialisation JSON sur GET {url}. Message={ex.Message}"),
                    ex,
                    url);
            }
            catch (ApiException)
            {
                // On ne réempaquette pas les erreurs déjà typées
                throw;
            }
            catch (Exception ex)
            {
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Erreur inattendue sur GET {url}. Message={ex.Message}"),
                    ex,
                    url);
            }
        }

        /// <summary>
        /// Méthode pour gérer la requete en POST sur l'ApiServe
        /// </summary>
        /// <param name="uri">url du service souhaité</param>
        /// <typeparam name="TModelResult">type de l'objet attendu en retour</typeparam>
        /// <returns>objet désérialisé, ou valeur par défaut si la réponse est vide</returns>
        public async Task<TModelResult> PostAsync<TModel, TModelResult>(string uri, TModel model)
        {
            try
            {
                SetBearerToken();
                SetLanguage();
                // Serialisation happens inside the try so its errors are turned into ApiException
                // too.
                var json = JsonConvert.SerializeObject(model);

                using (var httpContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    HttpResponseMessage responseMessage = await Client.PostAsync(uri, httpContent);

                    // Gestion explicite des cas particuliers
                    if (responseMessage.StatusCode == HttpStatusCode.NoContent)
                    {
                        // 204 No Content -> pas d'objet à renvoyer
                        return default(TModelResult);
                    }

                    if (responseMessage.StatusCode != HttpStatusCode.OK
                        && responseMessage.StatusCode != HttpStatusCode.Accepted)
                    {
                        var messageErreur = await ConstruireMessageErreurHttpAsync(responseMessage, "POST", uri);
                        throw new ApiException(messageErreur, null, uri);
                    }

                    // Corps vide -> on retourne null si nécessaire
                    if (responseMessage.Content == null)
                        return default(TModelResult);

                    string content = await responseMessage.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(content))
                        return default(TModelResult);

                    TModelResult res = JsonConvert.DeserializeObject<TModelResult>(content);
                    return res;
                }
            }
            catch (HttpRequestException ex)
            {
                var hote = Client.BaseAddress?.Host ?? "host-inconnu";
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Erreur réseau sur POST {uri}. Host={hote}. Message={ex.Message}"),
                    ex,
                    uri);
            }
            catch (TaskCanceledException ex)
            {
                var hote = Client.BaseAddress?.Host ?? "host-inconnu";
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Timeout ou annulation sur POST {uri}. Host={hote}. Message={ex.Message}"),
                    ex,
                    uri);
            }
            catch (JsonException ex)
            {
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Erreur de désérialisation JSON sur POST {uri}. Message={ex.Message}"),
                    ex,
                    uri);
            }
            catch (ArgumentException ex) // ex: si JSON invalide ou valeur null non gérée
            {
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Erreur de sérialisation JSON du modèle sur POST {uri}. Message={ex.Message}"),
                    ex,
                    uri);
            }
            catch (ApiException)
            {
                // on relance telles quelles, déjà enrichies
                throw;
            }
            catch (Exception ex)
            {
                throw new ApiException(
                    MasquageSecretsHelper.Masquer($"Erreur inattendue sur POST {uri}. Message={ex.Message}"),
                    ex,
                    uri);
            }
        }

        /// <summary>
        /// Methode pour envoyer une liste d'objet à ajouter dans le serveur Api
        /// </summary>
        /// <param name="uri">action à exécuter</param>
        /// <param name="model">liste d'objet à poster</param>
        /// <typeparam name="TModel">Object model à poster</typeparam>
        /// <returns>Object</returns>
        public async Task<string> PostDataList<TModel>(string uri, List<TModel> model)
        {
            SetBearerToken();
            SetLanguage();
            var jsonRequest = JsonConvert.SerializeObject(model);
            var httpContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            // "/PostList" is appended to the given URI; the error message names the full URI.
            HttpResponseMessage responseMessage = await Client.PostAsync(uri + "/PostList", httpContent);
            if (!EstStatutValide(responseMessage.StatusCode))
            {
                var messageErreur = await ConstruireMessageErreurHttpAsync(responseMessage, "POST", uri + "/PostList");
                // Unlike GET and POST, network, timeout and JSON errors are not wrapped here and
                // reach the caller as thrown.
                throw new ApiException(messageErreur, uri);
            }
            if (responseMessage.Content != null)
                return await responseMessage.Content.ReadAsStringAsync();
            return null;
        }

        /// <summary>
        /// Méthode pour gérer la requete en PUT sur l'ApiServe
        /// </summary>
        /// <param name="uri">url du service souhaité</param>
        /// <typeparam name="TModel">type du modèle envoyé et renvoyé</typeparam>
        /// <returns>Objet construit en retour de la webapi, optionnel</returns>
        public async Task<TModel> PutAsync<TModel>(string uri, TModel model)
        {
            SetBearerToken();
            SetLanguage();
            var jsonRequest = JsonConvert.SerializeObject(model);
            var httpContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            HttpResponseMessage responseMessage = await Client.PutAsync(uri, httpContent);
            if (!EstStatutValide(responseMessage.StatusCode))
            {
                var messageErreur = await ConstruireMessageErreurHttpAsync(responseMessage, "PUT", uri);
                throw new ApiException(messageErreur, uri);
            }
            if (responseMessage.Content != null)
                return JsonConvert.DeserializeObject<TModel>(await responseMessage.Content.ReadAsStringAsync()); ;
            return default(TModel);
        }

        public async Task<string> PutDataList<TModel>(string uri, List<TModel> model)
        {
            SetBearerToken();
            SetLanguage();
            var jsonRequest = JsonConvert.SerializeObject(model);
            var httpContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            HttpResponseMessage responseMessage = await Client.PutAsync(uri + "/PutList", httpContent);
            if (!EstStatutValide(responseMessage.StatusCode))
            {
                var messageErreur = await ConstruireMessageErreurHttpAsync(responseMessage, "PUT", uri + "/PutList");
                throw new ApiException(messageErreur, uri);
            }
            if (responseMessage.Content != null)
                return await responseMessage.Content.ReadAsStringAsync();
            return null;
        }

        public async Task<T> DeleteAsync<T, TKey>(string uri, TKey id)
        {
            SetBearerToken();
            SetLanguage();
            // The id is appended with ToString, so its text form must be valid in a URL.
            HttpResponseMessage responseMessage = await Client.DeleteAsync(uri + "/" + id.ToString());
            if (!EstStatutValide(responseMessage.StatusCode))
            {
                var messageErreur = await ConstruireMessageErreurHttpAsync(responseMessage, "DELETE", $"{uri}/{id}");
                throw new ApiException(messageErreur, uri);
            }
            if (responseMessage.Content != null)
                return JsonConvert.DeserializeObject<T>(await responseMessage.Content.ReadAsStringAsync());
            return default(T);
        }

        /// <summary>
        /// Methode pour envoyer une liste d'identifiants à supprimer dans le serveur Api
        /// </summary>
        /// <param name="uri">action à exécuter</param>
        /// <param name="model">liste d'identifiants à supprimer</param>
        /// <typeparam name="TKey">type de l'identifiant</typeparam>
        /// <returns>Object</returns>
        public async Task<string> DeleteListAsync<TKey>(string uri, List<TKey> model)
        {
            SetBearerToken();
            SetLanguage();
            var jsonRequest = JsonConvert.SerializeObject(model);
            var httpContent = new StringContent(jsonRequest, Encoding.UTF8, "application/json");
            // Deleting a list is sent as a POST to "/DeleteList" because it carries a JSON body.
            HttpResponseMessage responseMessage = await Client.PostAsync(uri + "/DeleteList", httpContent);
            if (!EstStatutValide(responseMessage.StatusCode))
            {
                var messageErreur = await ConstruireMessageErreurHttpAsync(responseMessage, "POST", uri + "/DeleteList");
                throw new ApiException(messageErreur, uri);
            }
            if (responseMessage.Content != null)
                return await responseMessage.Content.ReadAsStringAsync();
            return null;
        }

        /// <summary>
        /// Indique si le serveur a renvoyé une réponse de succès (2xx).
        /// </summary>
        private static bool EstStatutValide(HttpStatusCode statut)
        {
            switch (statut)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.Accepted:
                case HttpStatusCode.NoContent:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Construit un message d'erreur explicite à partir d'une réponse HTTP en échec.
        /// Le corps de la réponse est ajouté au message, car il contient souvent le détail utile
        /// (pages d'erreur HTML d'Apache/IIS, corps JSON en erreur de WebAPI ou ASP.NET Identity...).
        /// </summary>
        private static async Task<string> ConstruireMessageErreurHttpAsync(HttpResponseMessage reponse, string verbe, string uri)
        {
            // Example: "Erreur HTTP 404 (NotFound) sur GET api/x. La donnée demandée est
            // introuvable sur le serveur."
            var message = $"Erreur HTTP {(int)reponse.StatusCode} ({reponse.StatusCode}) sur {verbe} {uri}. {DecrireStatut(reponse.StatusCode)}";

            var contenuReponse = ExtraireDetailErreur(await LireContenuErreurAsync(reponse));
            if (!string.IsNullOrWhiteSpace(contenuReponse))
                message += " Détail : " + contenuReponse;

            // Garde-fou : ne jamais laisser fuiter un token ou un mot de passe dans le message remonté.
            return MasquageSecretsHelper.Masquer(message);
        }

        /// <summary>
        /// Lit le corps d'une réponse en échec. Échoue sans bruit : une erreur de lecture ne doit
        /// pas masquer l'erreur HTTP d'origine.
        /// </summary>
        private static async Task<string> LireContenuErreurAsync(HttpResponseMessage reponse)
        {
            try
            {
                return reponse.Content == null ? string.Empty : await reponse.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                // Returns a text instead of throwing so the HTTP error still gets reported.
                return $"(corps de la réponse illisible : {ex.Message})";
            }
        }

        /// <summary>
        /// Explication courte et stable d'un code HTTP, en français, à destination de l'utilisateur.
        /// </summary>
        private static string DecrireStatut(HttpStatusCode statut)
        {
            switch (statut)
            {
                case HttpStatusCode.Unauthorized:
                    return "Session expirée ou identifiants refusés : reconnectez-vous.";
                case HttpStatusCode.Forbidden:
                    return "Vous n'avez pas les droits nécessaires pour cette opération.";
                case HttpStatusCode.NotFound:
                    return "La donnée demandée est introuvable sur le serveur.";
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.GatewayTimeout:
                    return "Le serveur n'a pas répondu dans le temps imparti.";
                case HttpStatusCode.BadRequest:
                    return "Le serveur a refusé la donnée envoyée.";
                case HttpStatusCode.Conflict:
                    return "La donnée a été modifiée entre-temps sur le serveur.";
                case HttpStatusCode.InternalServerError:
                    return "Le serveur a rencontré une erreur interne : prévenez le support.";
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                    return "Le serveur est momentanément indisponible : réessayez plus tard.";
                default:
                    return "Le serveur a refusé la demande.";
            }
        }

        /// <summary>
        /// Extrait un message lisible du corps d'une réponse en échec, sous forme d'une seule ligne courte.
        /// Gère le JSON structuré (.NET ProblemDetails, erreurs ASP.NET, OAuth...), les pages HTML
        /// d'erreur des serveurs Apache/IIS/IIS Express et les textes bruts ; le texte est tronqué
        /// pour ne pas polluer les notifications affichées à l'utilisateur.
        /// </summary>
        private static string ExtraireDetailErreur(string contenu)
        {
            // Returns null for an empty body, so no "Détail" part is added.
            if (string.IsNullOrWhiteSpace(contenu))
                return null;

            string detail = contenu.Trim();

            // JSON is tried first; if no known field is found, the raw JSON text is kept.
            if (detail.StartsWith("{") || detail.StartsWith("["))
                // Corps JSON structuré : on cherche un champ de message connu (RFC 7807, ASP.NET...)
                detail = ExtraireDetailJson(detail) ?? detail;
            else if (detail.IndexOf('<') >= 0)
                // Corps HTML (pages d'erreur Apache/IIS Express) : balises retirées pour ne garder que le texte
                detail = RegexBaliseHtml.Replace(detail, " ");

            // Whitespace is collapsed after tag removal, since each tag became a space.
            detail = RegexEspaces.Replace(detail, " ").Trim();
            if (string.IsNullOrEmpty(detail))
                return null;

            // Example: a 450-character detail keeps its first 300 characters and gets "…" added.
            return detail.Length <= LONGUEUR_MAX_DETAIL
                ? detail
                : detail.Substring(0, LONGUEUR_MAX_DETAIL) + "…";
        }

        /// <summary>
        /// Extrait le message d'un corps JSON d'erreur, ou <c>null</c> s'il n'y a pas de champ reconnu.
        /// </summary>
        private static string ExtraireDetailJson(string contenu)
        {
            try
            {
                // Only a JSON object is searched; an array or value returns null.
                if (!(JsonConvert.DeserializeObject(contenu) is Newtonsoft.Json.Linq.JObject objet))
                    return null;

                // The field order sets priority: "detail" wins over "message" when both exist;
                // matching ignores case and only non-blank strings count.
                foreach (var champ in CHAMPS_MESSAGE_ERREUR)
                {
                    if (objet.Property(champ, StringComparison.OrdinalIgnoreCase)?.Value is Newtonsoft.Json.Linq.JValue valeur
                        && valeur.Value is string texte
                        && !string.IsNullOrWhiteSpace(texte))
                        return texte;
                }
            }
            catch (JsonException)
            {
                // Corps présenté comme du JSON mais invalide : on retombera sur les autres stratégies
            }

            return null;
        }

    }
}
