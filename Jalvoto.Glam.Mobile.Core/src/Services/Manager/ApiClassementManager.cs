using Jalvoto.Glam.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.WebServices;
using Jalvoto.Glam.Mobile.Core.Extension;


namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    /// <summary>
    /// Reads a classement by ID from the Classement route through the shared API client.
    /// </summary>
    internal class ApiClassementManager : BaseManager
    {
        public ApiClassementManager():base()
        {           
        }

        public async Task<Classement> GetClassement(Guid classementID)
        {
            // UriCombine appends the ID as a path segment after GetClassement.
            var meuble = await ApplicationViewModel.Instance.APIClient.GetAsync<Classement>("/api/Classement/GetClassement".UriCombine(classementID.ToString()));
            return meuble;
        }
    }
}
