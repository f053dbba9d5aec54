/*
 * Backs one row of the price-grid list by wrapping a single GrilleTarifaire and exposing its
 * label, advantage code and active flag read-only. It offers two commands. Editing navigates to
 * the detail screen with the same grid object. Deleting removes the grid through the API and then
 * has the owning list reload itself.
 */
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires
{
    public class ElementListeGrillesTarifairesViewModel : BaseViewModel
    {
        #region Variables privées

        private GrilleTarifaire GrillesTarifaire;
        /// <summary>
        /// Owning list view model, used only to reload the list after a delete.
        /// </summary>
        private LesGrillesTarifairesViewModel Parent;

        #endregion Variables privées

        #region Constructeurs

        public ElementListeGrillesTarifairesViewModel(LesGrillesTarifairesViewModel parent, GrilleTarifaire grillesTarifaire)
        {
            Parent = parent;
            GrillesTarifaire = grillesTarifaire;
        }

        #endregion Constructeur

        #region Propriétés

        public string Libelle {
            get { return GrillesTarifaire.GriLibelle; }
        }

        public string CodeAvantage
        {
            get { return GrillesTarifaire.GriCodeAvantage; }
        }

        /// <summary>
        /// Nullable as stored on the grid; null is passed to the view unchanged.
        /// </summary>
        public bool? Actif
        {
            get { return GrillesTarifaire.GriEstActif; }
        }

        #endregion Propriétés

        #region Commandes

        /// <summary>
        /// Each read of this property builds a fresh command instance.
        /// </summary>
        public IMvxCommand ModifierGrillesTarifaireCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(ModifierGrillesTarifaire);
            }
        }
        
        private async void ModifierGrillesTarifaire()
        {
            await ApplicationViewModel.Instance.Navigate<LesGrillesTarifairesDetailViewModel, GrilleTarifaire>(GrillesTarifaire);
        }

        public IMvxCommand SupprimerGrillesTarifaireCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(SupprimerGrillesTarifaire);
            }
        }

        private async void SupprimerGrillesTarifaire()
        {
            // The grid is deleted by its identifier as text, and the reload runs inside the using
            // block, so the loading dialog stays up until the refreshed list has been fetched.
            using (var loading = UserDialogs.Instance.Loading("Supprimer"))
            {
                var api = new ApiServiceImpl<GrilleTarifaire>();
                await api.ApiDelete(GrillesTarifaire.GrilleTarifaireID.ToString());
                await Parent.LoadGrillesTarifaires();
            }
        }

        #endregion Commandes
    }
}
