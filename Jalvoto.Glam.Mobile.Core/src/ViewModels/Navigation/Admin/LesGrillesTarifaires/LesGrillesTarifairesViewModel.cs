/*
 * Lists every price grid for the admin screen. Each GrilleTarifaire returned by the API is wrapped
 * in an ElementListeGrillesTarifairesViewModel that knows this list as its parent. The list is
 * loaded on Initialize and again on RefreshData. The add command opens the detail screen on a new
 * grid.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires
{
    using Jalvoto.Glam.Models;
    using Jalvoto.Glam.Mobile.Core.Attributes;
    using Jalvoto.Glam.Mobile.Core.Services.Implementations;
    using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
    using MvvmCross.Commands;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.LesGrillesTarifaires")]
    public class LesGrillesTarifairesViewModel : BaseViewModel<GrilleTarifaire>
    {
        #region === Attributs ===
        private List<ElementListeGrillesTarifairesViewModel> _ListeGrillesTarifaires;

        private List<GrilleTarifaire> _ListeGrillesTarifaire;

        private List<ElementListeLigneGrilleTarifaireViewModel> _ListeProduits;

        public List<ElementListeGrillesTarifairesViewModel> ListeGrillesTarifaires
        {
            get => _ListeGrillesTarifaires;
            set
            {
                // Only a new list instance raises a change, which is why LoadGrillesTarifaires
                // always assigns a freshly built list.
                if (_ListeGrillesTarifaires != value)
                    SetProperty(ref _ListeGrillesTarifaires, value);
            }
        }
        #endregion === Attributs ===

        #region === Construction - Initialisation ===
        public override async Task Initialize()
        {
            await base.Initialize();
            await LoadGrillesTarifaires();
        }

        /// <summary>
        /// Reloads the whole list from the API; no earlier result is reused.
        /// </summary>
        public override async Task RefreshData() => await LoadGrillesTarifaires();
        #endregion === Construction - Initialisation === 

        #region === Méthodes ===
        /// <summary>
        /// Fetches the grids without a filter, so every grid the API returns is shown, then
        /// replaces the bound list in one assignment.
        /// </summary>
        public async Task LoadGrillesTarifaires()
        {
            List<GrilleTarifaire> listeGrillesTarifaires = await new ApiServiceImpl<GrilleTarifaire>().ApiGetList();

            List<ElementListeGrillesTarifairesViewModel> liste = new List<ElementListeGrillesTarifairesViewModel>();

            listeGrillesTarifaires.ForEach(x =>
            {
                liste.Add(new ElementListeGrillesTarifairesViewModel(this, x));
            });

            ListeGrillesTarifaires = liste;
        }
        #endregion === Méthodes ===

        #region === Propriétés ===
        public List<GrilleTarifaire> ListeGrillesTarifaire
        {
            get => _ListeGrillesTarifaire;
            set
            {
                if (_ListeGrillesTarifaire != value)
                    SetProperty(ref _ListeGrillesTarifaire, value);
            }
        }

        public List<ElementListeLigneGrilleTarifaireViewModel> ListeProduits
        {
            get => _ListeProduits;
            set
            {
                if (_ListeProduits != value)
                    SetProperty(ref _ListeProduits, value);
            }
        }
        #endregion === Propriétés === 

        #region === Commandes ===
        public IMvxCommand AjouterGrillesTarifaireCommand => new MvxCommand(AjouterGrillesTarifaire);

        async void AjouterGrillesTarifaire()
        {
            // Passes a fresh GrilleTarifaire as the detail's parameter; the detail's save creates
            // the grid rather than updating it when its GrilleTarifaireID is Guid.Empty.
            await ApplicationViewModel.Instance.Navigate<LesGrillesTarifairesDetailViewModel, GrilleTarifaire>(new GrilleTarifaire());
        }
        #endregion === Commandes ===
    }
}
