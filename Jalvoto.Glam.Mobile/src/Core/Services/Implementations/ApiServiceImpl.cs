using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

/// <summary>
/// Class ApiServiceImpl.
/// Implements the <see cref="IApiService{T}" />
/// </summary>
/// <typeparam name="T"></typeparam>
/// <seealso cref="IApiService{T}" />
public class ApiServiceImpl<T> : IApiService<T> where T : class
{
  /// <summary>
  /// Gets the API URI.
  /// </summary>
  /// <value>The API URI.</value>
  protected string ApiUri => ApplicationViewModel.Instance.Dns.UriCombine("Api");

  /// <summary>
  /// Posts the specified model.
  /// </summary>
  /// <typeparam name="T1"></typeparam>
  /// <typeparam name="T2"></typeparam>
  /// <param name="urlSuffix">The URL suffix.</param>
  /// <param name="model">The model.</param>
  /// <returns>Task&lt;T&gt;.</returns>
  public async Task<T2> Post<T1, T2>(string urlSuffix, T1 model)
      where T1 : class, new()
  {
    // Every call goes through the shared ApplicationViewModel.Instance.APIClient, so base address
    // and headers are whatever that client holds at the time of the call.
    return await ApplicationViewModel.Instance.APIClient.PostAsync<T1, T2>(urlSuffix, model);
  }

  /// <summary>
  /// Gets the specified URL suffix.
  /// </summary>
  /// <typeparam name="T0"></typeparam>
  /// <param name="urlSuffix">The URL suffix.</param>
  /// <returns>T.</returns>
  public async Task<T0> Get<T0>(string urlSuffix)
  {
    // T0 is independent of the class type parameter T, so one service can read types other than
    // its own entity.
    return await ApplicationViewModel.Instance.APIClient.GetAsync<T0>(urlSuffix);
  }


  /// <summary>
  /// Creates the specified model.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <returns>Task&lt;T&gt;.</returns>
  public async Task<T> ApiCreate(T model)
  {
    // The route is built from the short CLR type name, so renaming the model class changes the
    // URL.
    return await ApplicationViewModel.Instance.APIClient.PostAsync<T, T>($"/api/{typeof(T).Name}", model);
  }

  /// <summary>
  /// Deletes the specified identifier.
  /// </summary>
  /// <param name="id">The identifier.</param>
  /// <returns>Task&lt;System.Boolean&gt;.</returns>
  public async Task<bool> ApiDelete(string id)
  {
    // The id goes to DeleteAsync as a separate argument, not inside the path.
    return await ApplicationViewModel.Instance.APIClient
        .DeleteAsync<bool, string>($"/api/{typeof(T).Name}", id);
  }

  /// <summary>
  /// Gets the specified identifier.
  /// </summary>
  /// <param name="id">The identifier.</param>
  /// <returns>Task&lt;T&gt;.</returns>
  public async Task<T> ApiGet(string id)
  {
    // Unlike ApiDelete, ApiGet joins the id into the path with UriCombine.
    return await ApplicationViewModel.Instance.APIClient
        .GetAsync<T>($"/api/{typeof(T).Name}".UriCombine(id));
  }

  /// <summary>
  /// Gets the list.
  /// </summary>
  /// <returns>Task&lt;List&lt;T&gt;&gt;.</returns>
  public async Task<List<T>> ApiGetList()
  {
    // This overload takes no suffix and always targets the route named after T.
    return await ApplicationViewModel.Instance.APIClient.GetAsync<List<T>>($"/api/{typeof(T).Name}");
  }

  /// <summary>
  /// Gets the list.
  /// </summary>
  /// <returns>Task&lt;List&lt;T&gt;&gt;.</returns>
  public async Task<List<T>> ApiGetList(string urlSuffix)
  {
    // The suffix is passed unchanged, so the caller supplies the full route.
    return await ApplicationViewModel.Instance.APIClient.GetAsync<List<T>>(urlSuffix);
  }

  /// <summary>
  /// Gets the list with filter body.
  /// </summary>
  /// <param name="filtre">The filtre.</param>
  /// <param name="urlSuffix">The URL suffix.</param>
  /// <returns>List&lt;T&gt;.</returns>
  public async Task<List<T>> ApiGetListWithFilterBody(List<FiltreDTO> filtre, string urlSuffix)
  {
    // The filter list is sent as a POST body because a GET here carries no body.
    return await ApplicationViewModel.Instance.APIClient.PostAsync<List<FiltreDTO>, List<T>>(urlSuffix, filtre);
  }

  /// <summary>
  /// Gets the specified URL suffix.
  /// </summary>
  /// <param name="urlSuffix">The URL suffix.</param>
  /// <returns>T.</returns>
  public async Task<T> ApiGetWithSuffix(string urlSuffix)
  {
    // Same as Get<T>, but the result type is fixed to the class's own T.
    return await ApplicationViewModel.Instance.APIClient.GetAsync<T>(urlSuffix);
  }

  /// <summary>
  /// Posts the specified model.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <param name="urlSuffix">The URL suffix.</param>
  /// <returns>Task&lt;T&gt;.</returns>
  public async Task<T> ApiPost(T model, string urlSuffix)
  {
    return await ApplicationViewModel.Instance.APIClient.PostAsync<T, T>(urlSuffix, model);
  }

  /// <summary>
  /// Updates the specified model.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <returns>Task&lt;T&gt;.</returns>
  public async Task<T> ApiUpdate(T model)
  {
    // PutAsync is given no separate id, so the server has to find the record from the model
    // itself.
    return await ApplicationViewModel.Instance.APIClient.PutAsync<T>($"/api/{typeof(T).Name}", model);
  }

}
