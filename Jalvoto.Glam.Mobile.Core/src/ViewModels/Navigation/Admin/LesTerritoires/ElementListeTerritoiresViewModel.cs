/*
 * Backs one row of the admin territory list. It shows the territory label, opens the territory
 * detail screen for editing, and deletes the territory. Deletion calls the API manager, drops the
 * matching entry from the shared cache, and then asks the parent list view model to reload, so the
 * list is rebuilt once the cache no longer holds the territory.
 */
using System;
using System.Collections.Generic;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using MvvmCross;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires
{
    public class ElementListeTerritoiresViewModel : BaseViewModel
    {
        /// <summary>
        /// Owning list view model; deletion calls its LoadTerritoires to refresh the whole list.
        /// </summary>
        private LesTerritoiresViewModel Parent;
        private Models.Territoire Territoire;

        private ITerritoireManager TerritoireManager;

        public ElementListeTerritoiresViewModel(LesTerritoiresViewModel parent, Models.Territoire  territoire)
        {
            Parent = parent;
            Territoire = territoire;
            TerritoireManager = new ApiTerritoireManager();
        }

        public String Libelle
        {
            get { return Territoire.TerrLibelle; }
        }

        public IMvxCommand ModifierTerritoireCommand
        {
            get
            {
                return new MvxCommand(ModifierTerritoire);
            }
        }

        private async void ModifierTerritoire()
        {
            await ApplicationViewModel.Instance.Navigate<LesTerritoiresDetailViewModel, Models.Territoire>(Territoire);
        }

        public IMvxCommand SupprimerTerritoireCommand
        {
            get
            {
                return new MvxCommand(SupprimerTerritoire);
            }
        }

        private async void SupprimerTerritoire()
        {
            // The loading dialog stays up until the parent reload finishes, because it is disposed
            // only at the end of this block.
            using (var loading = UserDialogs.Instance.Loading("Suppression"))
            {
                await TerritoireManager.Supprimer(Territoire);
                // The cache entry to remove is the one whose ID equals this territory's
                // TerritoireID.
                CacheManager.Cache.LesTerritoires.Remove(CacheManager.Cache.LesTerritoires.Where(x=>x.ID==Territoire.TerritoireID).FirstOrDefault());
                await Parent.LoadTerritoires();
            }
        }
    }
}
