/*
 * Adds a private nested type to the partial MAUI application class; the using directives bring the
 * app's service, navigation and logging namespaces into scope for this part.
 */
using Jalvoto.Application;
using Jalvoto.Application.Service;
using Jalvoto.EventAggregator;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.ViewModels;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Service;
using Jalvoto.Glam.Mobile.ServicePlateforme;
using Jalvoto.Glam.Mobile.Forms.Navigation;
using Jalvoto.Glam.Mobile.UI.UserControles;
using Jalvoto.Infrastructure;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.ViewModels;
using Serilog;
using Syncfusion.Licensing;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_LaVisite_Generalites.Vue;


namespace Jalvoto.Glam.Mobile;

public partial class App : Microsoft.Maui.Controls.Application
{
    /// <summary>
    /// Being private and sealed, it can only be used inside App and cannot be subclassed; it holds
    /// no state.
    /// </summary>
    private sealed class Marker
    {
        /// <summary>
        /// Creating a Marker runs no code and touches no App state.
        /// </summary>
        public Marker()
        {
        }
    }
}
