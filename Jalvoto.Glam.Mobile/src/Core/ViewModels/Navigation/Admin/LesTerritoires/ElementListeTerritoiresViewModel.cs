/*
 * Row view model for one territory in the territories list, showing its label and offering edit
 * and delete. Edit navigates to the detail screen with this territory. Delete asks the server to
 * remove it, drops the matching cache entry and has the parent reload its list, which rebuilds
 * every row including this one.
 */
using MvvmCross.Commands;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using System.Collections.Generic;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.Extension;
using System.Linq;
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires
{
    public class ElementListeTerritoiresViewModel : BaseViewModel
    {
        private LesTerritoiresViewModel Parent;
        private Territoire Territoire;
        private ITerritoireManager TerritoireManager;
        public ElementListeTerritoiresViewModel(LesTerritoiresViewModel parent,Territoire territoire)
        {
            Parent = parent;
            Territoire = territoire;
            // Each row creates its own manager instance, used only for the delete call.
            TerritoireManager = new ApiTerritoireManager();
        }
        public string Libelle
        {
            get => Territoire.TerrLibelle;
        }
        public IMvxCommand ModifierTerritoireCommand
        {
            get
            {
                // A new command is built on every read of the property, and SafeExecuteAsync
                // receives the command name along with the action.
                return new MvxAsyncCommand(()=> SafeExecuteAsync(
                    async ()=> await ModifierTerritoire(),"ModifierTerritoireCommand"
                    ));
               
            }
        }
        private async Task ModifierTerritoire()
        {

            await ApplicationViewModel.Instance.Navigate<LesTerritoiresDetailViewModel, Territoire>(this.Territoire);
        }
        public IMvxCommand SupprimerTerritoireCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await SupprimerTerritoire(), "SupprimerTerritoireCommand"));
            }
        }
        private async Task SupprimerTerritoire()
        {
            UserDialogsExtensions.ShowLoading("Suppression");
            // The server delete comes first, then the cache entry whose ID equals TerritoireID is
            // removed, and only then is the parent list reloaded through the manager.
            await TerritoireManager.Supprimer(Territoire);
            CacheManager.Cache.LesTerritoires.Remove(CacheManager.Cache.LesTerritoires.FirstOrDefault(x => x.ID == Territoire.TerritoireID));
            await Parent.LoadTerritoires();
            await UserDialogsExtensions.EndingLoading();
        }
    }
}
