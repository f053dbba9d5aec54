using MvvmCross.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    /// <summary>
    /// Classe de base apportant l'ouverture de menu, utilisé par les viewmodels qui n'utilisent pas d'objets
    /// </summary>
    public class BaseViewModel : MvxViewModel
    {
        /// <summary>
        /// Untyped base used by the tab and button elements. It adds nothing to MvxViewModel.
        /// </summary>
        public BaseViewModel ()
        {
        }
    }
}
