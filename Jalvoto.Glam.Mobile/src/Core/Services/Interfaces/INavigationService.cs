/*
 * Declares async navigation to a given view model, and a generic view-model getter limited to
 * types with a parameterless constructor.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.Services.Interfaces
{
    public interface INavigationService
    {
        Task NavigateToAsync(IBaseViewModel vm);

        T GetPageViewModel<T>() where T : new();
    }
}
