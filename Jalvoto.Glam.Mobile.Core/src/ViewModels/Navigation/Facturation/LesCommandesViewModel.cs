/*
 * Declares a view model over Commande, tied through the Navigation attribute to a Forms view,
 * whose Initialize override does nothing.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
    using Attributes;

    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.LesCommandesView")]
    public class LesCommandesViewModel : BaseViewModel<Commande>
    {
        public override async Task Initialize()
        {
        }
    }
}
