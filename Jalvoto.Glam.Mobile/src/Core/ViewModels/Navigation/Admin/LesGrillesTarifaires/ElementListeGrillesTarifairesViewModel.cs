/*
 * Wraps one tariff grid as a row in the list shown by LesGrillesTarifairesViewModel, exposing its
 * label, advantage code and active flag straight from the model. The edit command navigates to
 * LesGrillesTarifairesDetailViewModel with the same grid object. The delete command removes the
 * grid through the API and then has the parent reload its list. Both commands run inside
 * SafeExecuteAsync under their own name.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires
{
    public class ElementListeGrillesTarifairesViewModel : BaseViewModel
    {
        private GrilleTarifaire GrillesTarifaire;
        private LesGrillesTarifairesViewModel Parent;

        public ElementListeGrillesTarifairesViewModel(LesGrillesTarifairesViewModel parent, GrilleTarifaire grillesTarifaire)
        {
            Parent = parent;
            GrillesTarifaire = grillesTarifaire;
        }

        public string Libelle => GrillesTarifaire.GriLibelle;
        public string CodeAvantage => GrillesTarifaire.GriCodeAvantage;
        /// <summary>
        /// Stays nullable, so a grid whose active flag is unset reads as null rather than false.
        /// </summary>
        public bool? Actif => GrillesTarifaire.GriEstActif;

        public IMvxCommand ModifierGrillesTarifaireCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            await ModifierGrillesTarifaire();
        }, nameof(ModifierGrillesTarifaireCommand)));
        private async Task ModifierGrillesTarifaire()
        {
            await ApplicationViewModel.Instance.Navigate<LesGrillesTarifairesDetailViewModel, GrilleTarifaire>(GrillesTarifaire);
        }

        public IMvxCommand SupprimerGrillesTarifaireCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            await SupprimerGrillesTarifaire();
        }, nameof(SupprimerGrillesTarifaireCommand)));
        private async Task SupprimerGrillesTarifaire()
        {
            UserDialogsExtensions.ShowLoading("Suppression");
            var apiGirlleTarifaire = new ApiServiceImpl<GrilleTarifaire>();
            // The API identifies the grid by its ID as a string; the parent list is reloaded only
            // after the delete completes, so the removed row no longer appears.
            await apiGirlleTarifaire.ApiDelete(GrillesTarifaire.GrilleTarifaireID.ToString());
            await Parent.LoadGrillesTarifaires();
            await UserDialogsExtensions.EndingLoading();
        }
    }
}
