/*
 * Configures the MvvmCross application at startup, registering services in the IoC container
 * before initializing the shared application view model.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Jalvoto.Glam.Mobile.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            Mvx.IoCProvider.RegisterType<Services.Interfaces.ISettingsProvider, Services.Implementations.SettingsProviderImpl>();
            Mvx.IoCProvider.RegisterType<MvvmCross.Base.IMvxJsonConverter, MvvmCross.Plugin.Json.MvxJsonConverter>();
            ApplicationViewModel.Instance.Initialize();
            // BaseNavigationViewModel is the first view model shown when the app launches.
            RegisterAppStart<BaseNavigationViewModel>();
        }
    }
}
