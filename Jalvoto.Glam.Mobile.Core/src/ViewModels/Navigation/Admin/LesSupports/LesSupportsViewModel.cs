/*
 * Support is an empty type used only as the navigation parameter type of LesSupportsViewModel. Its
 * initialization runs nothing beyond the base initialization.
 */
using System;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesSupports
{
    public class Support
    {
        
    }
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesSupports.LesSupportsView")]
    public class LesSupportsViewModel : BaseViewModel<Support>
    {
        public async override Task Initialize()
        {
            await base.Initialize();
            
        }
    }
}
