/*
 * Contract for popup view models, requiring only a synchronous Refresh method.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    public interface IPopupViewModel
    {
        void Refresh();
    }
}
