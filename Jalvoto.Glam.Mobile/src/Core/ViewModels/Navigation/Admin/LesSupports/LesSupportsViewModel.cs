/*
 * Admin supports screen bound to the view named in the Navigation attribute; Support declares no
 * members and Initialize only runs the base initialization.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesSupports
{
    public class Support
    {
    }
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesSupports.LesSupportsView")]
    public class LesSupportsViewModel : BaseViewModel<Support>
    {
        public override async Task Initialize()
        {

            await base.Initialize();
            

        }
        
    }
}
