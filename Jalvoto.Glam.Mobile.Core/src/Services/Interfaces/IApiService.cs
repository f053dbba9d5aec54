/*
 * Generic REST contract for one model type T: create, get, update and delete by string id, plus
 * list, get and post variants that take a caller-given URL suffix, one of them with a FiltreDTO
 * body.
 */
using Jalvoto.Glam.Models.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Interfaces
{
    public interface IApiService<T> where T : class
    {
        Task<T> ApiCreate(T model);

        Task<bool> ApiDelete(string id);

        Task<T> ApiGet(string id);

        Task<List<T>> ApiGetList(string urlSuffix);

        Task<List<T>> ApiGetListWithFilterBody(List<FiltreDTO> filtre, string urlSuffix);

        Task<T> ApiGetWithSuffix(string urlSuffix);

        Task<T> ApiPost(T model, string urlSuffix);

        Task<T> ApiUpdate(T model);
    }
}
