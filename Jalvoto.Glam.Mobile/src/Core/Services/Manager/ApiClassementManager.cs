using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.Extension;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
  internal class ApiClassementManager : BaseManager
  {
    public ApiClassementManager()
    { }


    public async Task<Jalvoto.Glam.Models.Classement> GetClassement(Guid classementID)
    {
      // The id is appended to the GetClassement route, and the reply is read as a Classement.
      return await ApplicationViewModel.Instance.APIClient
                                   .GetAsync<Jalvoto.Glam.Models.Classement>("/api/Classement/GetClassement".UriCombine(classementID.ToString()));
    }
  }
}
