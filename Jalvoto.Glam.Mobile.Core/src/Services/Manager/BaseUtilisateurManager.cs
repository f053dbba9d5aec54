/*
 * Adds a session-saving step to BaseManager for the user manager. It loads GlamSettings through
 * the ISettingsProvider resolved from the MvvmCross container, uses a new instance when none is
 * stored, and saves the settings back.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using MvvmCross.Plugin.Json;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using MvvmCross;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public class BaseUtilisateurManager : BaseManager
    {
        /// <summary>
		///     EnregistrerDonneesUtilisateurSession
		/// </summary>
		/// <param name="oUser"></param>
        protected void EnregistrerDonneesUtilisateurSession(Utilisateur oUser)
        {
            GlamSettings oParams = Mvx.IoCProvider.Resolve<ISettingsProvider>().Load<GlamSettings>() ?? new GlamSettings();

            Mvx.IoCProvider.Resolve<ISettingsProvider>().Save(oParams);

            // A second save happens only when the user has both an organisme and logo content.
            if (oUser.OrganismeID != null && oUser.ContenuLogo != null)
            {
                Mvx.IoCProvider.Resolve<ISettingsProvider>().Save(oParams);
            }
        }
    }
}
