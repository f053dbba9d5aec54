/*
 * Generic base for the API services. Every call goes through the one APIClient held by
 * ApplicationViewModel.Instance. Post and Get let subclasses call any route with any request and
 * result types. The Api* methods build REST routes from T's type name and return T or lists of T.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net;
using System.Threading.Tasks;
using static Jalvoto.Glam.Mobile.Core.Extension.ExtensionGlam;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
    /// <summary>
    /// T is the entity whose type name forms the default route, so T = Contact gives /api/Contact.
    /// </summary>
    public class ApiServiceImpl<T> : IApiService<T>
        where T : class
    {
        /// <summary>
        /// T1 must be a class with a parameterless constructor; T2 is the type the response is read
        /// into.
        /// </summary>
        public async Task<T2> Post<T1, T2>(string urlSuffix, T1 model) where T1 : class, new()
        {
            return await ApplicationViewModel.Instance.APIClient.PostAsync<T1, T2>(urlSuffix, model);
        }

        public async Task<T0> Get<T0>(string urlSuffix)
        {
            return await ApplicationViewModel.Instance.APIClient.GetAsync<T0>(urlSuffix);
        }

        /// <summary>
        /// Absolute address of the API root, made by combining the configured server address with
        /// "Api".
        /// </summary>
        protected string ApiUri => ApplicationViewModel.Instance.Dns.UriCombine("Api");

        public async Task<T> ApiCreate(T model)
        {
            return await ApplicationViewModel.Instance.APIClient.PostAsync<T, T>($"/api/{typeof(T).Name}", model);
        }

        /// <summary>
        /// The id is passed to the client's DeleteAsync separately from the route, which is the
        /// bare /api/{type name}.
        /// </summary>
        public async Task<bool> ApiDelete(string id)
        {
            return await ApplicationViewModel.Instance.APIClient.DeleteAsync<bool, string>($"/api/{typeof(T).Name}", id);
        }

        /// <summary>
        /// The id is joined to the route with the UriCombine extension, for example /api/Meuble
        /// combined with an id.
        /// </summary>
        public async Task<T> ApiGet(string id)
        {
            return await ApplicationViewModel.Instance.APIClient.GetAsync<T>($"/api/{typeof(T).Name}".UriCombine(id));

        }


        public async Task<List<T>> ApiGetList()
        {
            return await ApplicationViewModel.Instance.APIClient.GetAsync<List<T>>($"/api/{typeof(T).Name}");
        }

        /// <summary>
        /// Uses the caller's route as is; only the result type is tied to T.
        /// </summary>
        public async Task<List<T>> ApiGetList(string urlSuffix)
        {
		  
            return await ApplicationViewModel.Instance.APIClient.GetAsync<List<T>>(urlSuffix );
        }

        /// <summary>
        /// L'URL doit être du style /api/Contact/GetListSuggestion
        /// </summary>
        /// <param name="urlSuffix"></param>
        /// <returns></returns>
        public async Task<List<T>> ApiGetListWithFilterBody(List<FiltreDTO> filtre, string urlSuffix)
        {
            var urlToCall = urlSuffix;
            // The filter list is sent as the POST body instead of as query parameters.
            return await ApplicationViewModel.Instance.APIClient.PostAsync<List<FiltreDTO>, List<T>>(urlToCall, filtre);
        }


        
        /// <summary>
        /// L'URL doit être du style /api/Meuble/GetListAvecVisitesPourContact/C27B331F-CC11-464F-B001-DBE192B1CAA8/08C15E8F-E69E-4984-9A7D-46509EE2217E
        /// </summary>
        /// <param name="urlSuffix"></param>
        /// <returns></returns>
        public async Task<T> ApiGetWithSuffix(string urlSuffix)
        {

            return await ApplicationViewModel.Instance.APIClient.GetAsync<T>($"{urlSuffix}");

        }

        public async Task<T> ApiPost(T model, string urlSuffix)
        {
            return await ApplicationViewModel.Instance.APIClient.PostAsync<T, T>(urlSuffix, model);
        }

        public async Task<T> ApiUpdate(T model)
        {
            // Sends the whole model as a PUT to the bare type route, so the server has to identify
            // the record from the body.
            return await ApplicationViewModel.Instance.APIClient.PutAsync<T>($"/api/{typeof(T).Name}", model);
        }
    }
}
