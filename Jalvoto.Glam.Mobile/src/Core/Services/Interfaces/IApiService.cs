/*
 * Declares a generic contract of asynchronous calls for one reference type T, each taking a model,
 * an id string or a URL suffix and returning T, a list of T or a bool.
 */
using Jalvoto.Glam.Models.DTO;

namespace Jalvoto.Glam.Mobile.Core.Services.Interfaces
{
    public interface IApiService<T> where T : class
    {
        Task<T> ApiCreate(T model);
        Task<bool> ApiDelete(string id);
        Task<List<T>> ApiGetList(string urlSuffix);
        Task<List<T>> ApiGetListWithFilterBody(List<FiltreDTO> filtre,string urlSuffix);
        Task<T> ApiGet(string id);
        Task<T> ApiUpdate(T model);

        Task<T> ApiGetWithSuffix(string urlSuffix);
        Task<T> ApiPost(T model, string urlSuffix);
    }
}
