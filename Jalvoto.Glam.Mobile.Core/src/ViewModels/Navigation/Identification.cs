using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.Authentification;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    /// <summary>
    /// fenêtre d'authentification
    /// </summary>
    public class Identification
    { }
}
