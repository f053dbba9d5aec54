/*
 * Plain breadcrumb entry with a label, a click command and an IsLast flag; it raises no change
 * notification.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
   public  class ElementFilAriane
    {
        public IMvxCommand ClickCommand { get; set; }
        public bool IsLast { get; set; }
        public string Libelle { get; set; }
    }


}
