/*
 * Wraps one HttpClient to send JSON requests to a REST API and turns responses into objects with
 * Newtonsoft.Json. Every request method first calls the virtual hooks SetBearerToken and
 * SetLanguage, which change nothing in this class, so a derived client can adjust headers before
 * each call. The typed GET, POST, PUT and DELETE methods deserialize the body into the requested
 * type. The list methods append a fixed suffix to the URI and return the raw body string. The
 * write methods raise ApiException for statuses outside their accepted set when there is content,
 * and GetAsync and PostAsync also wrap any exception in one.
 */
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Net
{
    public class ApiClient
    {
        /// <summary>
        /// Kept in seconds so that SetBaseUrl can give a recreated client the same timeout.
        /// </summary>
        private int TimeOut { get; set; }

        /// <summary>
        /// The timeout is in seconds, so the default 120 becomes a two-minute TimeSpan. A null or
        /// empty baseUrl leaves BaseAddress unset, so later calls then need absolute URLs.
        /// </summary>
        public ApiClient(string baseUrl, int timeOut = 120)
        {
            Client = new HttpClient();
            TimeOut = timeOut;
            if (!String.IsNullOrEmpty(baseUrl))
                Client.BaseAddress = new Uri(baseUrl);
            Client.Timeout = new TimeSpan(0, 0, timeOut);
        }

        /// <summary>
        /// Builds a new HttpClient instead of changing BaseAddress, because HttpClient refuses a
        /// BaseAddress change once it has sent a request. The new client starts without the old
        /// default headers, so a bearer token set earlier must be set again. Null or empty input
        /// keeps the current client.
        /// </summary>
        public virtual void SetBaseUrl(string baseUrl)
        {
            if (!String.IsNullOrEmpty(baseUrl))
            {
                Client.Dispose();
                Client = new HttpClient();
                Client.BaseAddress = new Uri(baseUrl);
                Client.Timeout = new TimeSpan(0, 0, TimeOut);
            }
               
        }

        /// <summary>
        /// Empty hook called before every request; overrides can adjust the client before each
        /// call.
        /// </summary>
        public virtual void SetLanguage()
        {
        }
        /// <summary>
        /// The default null and an empty token both leave the headers as they are, so the
        /// parameterless calls in the request methods only take effect through overrides. A
        /// non-empty token becomes the Bearer Authorization header for all later requests on this
        /// client.
        /// </summary>
        public virtual void SetBearerToken(string token = null)
        {
            if (!String.IsNullOrEmpty(token))
                Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        /// <summary>
        /// SetBaseUrl replaces this object, so derived classes should read it on each use rather
        /// than keep a reference.
        /// </summary>
        protected HttpClient Client { get; private set; }

        /// <summary>
        /// Not wrapped in try/catch: HttpClient.GetStringAsync throws HttpRequestException on a
        /// non-success status, and that exception reaches the caller unchanged.
        /// </summary>
        public async Task<string> GetStringAsync(string url)
        {
            SetBearerToken();
            SetLanguage();
            return await Client.GetStringAsync(url);
        }

        /// <summary>
        /// The status code is not checked, so an error response body also goes to the deserializer.
        /// Any failure, including a JSON mismatch, comes back as an ApiException that carries the
        /// URL and the inner exception.
        /// </summary>
        public async Task<T> GetAsync<T>(string url)
        {
            try
            {
                SetBearerToken();
                SetLanguage();
                var response = await Client.GetAsync(url);
                if (response.Content != null)
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                else
                    return default(T);
            }
            catch (Exception e)
            {
                throw new ApiException($"Exception sur GetAsync {url} " , e, url);
            }
        }

        /// <summary>
        /// Accepts 200, 202, 204 and also 401 as non-errors and deserializes their body into
        /// TModelResult.
        /// </summary>
        public async Task<TModelResult> PostAsync<TModel, TModelResult>(string uri, TModel model)
        {
            try
            {
                SetBearerToken();
                SetLanguage();
                var httpContent = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
                var httpResponse = await Client.PostAsync(uri, httpContent);
                // Any other status with content throws ApiException with the status and the
                // request text. Because that throw is inside the try, the catch wraps it once
                // more, so callers see it as the inner exception.
                if (httpResponse.StatusCode != HttpStatusCode.OK && 
                    httpResponse.StatusCode != HttpStatusCode.Accepted && 
                    httpResponse.StatusCode != HttpStatusCode.NoContent && 
                    httpResponse.StatusCode != HttpStatusCode.Unauthorized && 
                    httpResponse.Content != null)
                {
                    var result = await httpResponse.Content.ReadAsStringAsync();
                    throw new ApiException($"{httpResponse.StatusCode} - {httpResponse.RequestMessage.ToString()}");
                }
                else
                {
                    if (httpResponse.Content != null)
                        return JsonConvert.DeserializeObject<TModelResult>(await httpResponse.Content.ReadAsStringAsync());
                    else
                        return default(TModelResult);
                }

            }
            catch (Exception e)
            {
                throw new ApiException($"Exception sur PostAsync {uri} " , e,uri);
            }
        }

        /*==================================== Methode POST dispatchée sur plusieurs entités ====================================*/

        public async Task<string> PostDataList<TModel>(string uri, List<TModel> model)
        {
            // Posts the whole list in one request to uri + "/PostList", so "api/items" becomes
            // "api/items/PostList". It returns the raw response text without deserializing it.
            SetBearerToken();
            SetLanguage();           
            var httpContent = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            var httpResponse = await Client.PostAsync(uri+ "/PostList", httpContent);
            // Only 200, 202 and 204 pass. For any other status the response body becomes the
            // ApiException message, and exceptions from sending are not wrapped here.
            if (httpResponse.StatusCode != HttpStatusCode.OK && httpResponse.StatusCode != HttpStatusCode.Accepted && httpResponse.StatusCode != HttpStatusCode.NoContent && httpResponse.Content != null)
            {
                var result = await httpResponse.Content.ReadAsStringAsync();
                throw new ApiException(result, uri);
            }
            else
            {
                if (httpResponse.Content != null)
                {
                    return await httpResponse.Content.ReadAsStringAsync();
                }
                else
                    return null;
            }
        }

        /*==================================== Methode PUT ====================================*/

        public async Task<TModel> PutAsync<TModel>(string uri, TModel model)
        {
            // The response is read back as the same type TModel that was sent.
            SetBearerToken();
            SetLanguage();
            var httpContent = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            var httpResponse = await Client.PutAsync(uri, httpContent);
            if (httpResponse.StatusCode != HttpStatusCode.OK && httpResponse.StatusCode != HttpStatusCode.Accepted && httpResponse.StatusCode != HttpStatusCode.NoContent && httpResponse.Content != null)
            {
                var result = await httpResponse.Content.ReadAsStringAsync();
                throw new ApiException(result, uri);
            }
            else
            {
                if (httpResponse.Content != null)
                    return JsonConvert.DeserializeObject<TModel>(await httpResponse.Content.ReadAsStringAsync());
                else
                    return default(TModel);
            }
        }


        /*==================================== Methode PUT dispatchée sur plusieurs entités ====================================*/

        public async Task<string> PutDataList<TModel>(string uri, List<TModel> model)
        {
            SetBearerToken();
            SetLanguage();
            var httpContent = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            // Sends the list as one PUT to uri + "/PutList" and returns the raw body.
            var httpResponse = await Client.PutAsync(uri+ "/PutList", httpContent);
            if (httpResponse.StatusCode != HttpStatusCode.OK && httpResponse.StatusCode != HttpStatusCode.Accepted && httpResponse.StatusCode != HttpStatusCode.NoContent && httpResponse.Content != null)
            {
                var result = await httpResponse.Content.ReadAsStringAsync();
                throw new ApiException(result,uri);
            }
            else
            {
                if (httpResponse.Content != null)
                {
                    return await httpResponse.Content.ReadAsStringAsync();
                }
                else
                    return null;
            }
        }


        /*==================================== Methode DELETE ====================================*/

        public async Task<T> DeleteAsync<T, TKey>(string uri, TKey id)
        {
            SetBearerToken();
            SetLanguage();
            // The key is appended as a path segment through ToString, so uri "api/items" and id 42
            // give "api/items/42". A null reference-type id throws before anything is sent.
            var httpResponse = await Client.DeleteAsync(uri + "/" + id.ToString());
            if (httpResponse.StatusCode != HttpStatusCode.OK && httpResponse.StatusCode != HttpStatusCode.Accepted && httpResponse.StatusCode != HttpStatusCode.NoContent && httpResponse.Content != null)
            {
                var result = await httpResponse.Content.ReadAsStringAsync();
                throw new ApiException(result,uri);
            }
            else
            {
                if (httpResponse.Content != null)
                    return JsonConvert.DeserializeObject<T>(await httpResponse.Content.ReadAsStringAsync());
                else
                    return default(T);
            }
        }

        /*==================================== Methode DELETE dispatchée sur plusieurs entités ====================================*/

        public async Task<string> DeleteListAsync<TKey>(string uri, List<TKey> model)
        {
            SetBearerToken();
            SetLanguage();
            var httpContent = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
            // Deletes many keys with a POST, not a DELETE, that carries the JSON array of keys to
            // uri + "/DeleteList".
            var httpResponse = await Client.PostAsync(uri + "/DeleteList", httpContent);
            if (httpResponse.StatusCode != HttpStatusCode.OK && httpResponse.StatusCode != HttpStatusCode.Accepted && httpResponse.StatusCode != HttpStatusCode.NoContent && httpResponse.Content != null)
            {
                var result = await httpResponse.Content.ReadAsStringAsync();
                throw new ApiException(result, uri);
            }
            else
            {
                if (httpResponse.Content != null)
                {
                    return await httpResponse.Content.ReadAsStringAsync();
                }
                else
                    return null;
            }
        }





    }
}
