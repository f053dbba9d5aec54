/*
 * Drives the admin product list screen. It loads the product types and a filtered product list
 * from the API. The filter state is a text field plus two groups of three mutually exclusive flags
 * (Tous/Oui/Non), one for the internet flag and one for the active flag. GetFiltres turns that
 * state into FiltreDTO entries that LoadProduits sends to /api/Produit/ProduitFiltre. The results
 * are sorted by reference and wrapped as ElementListeProduitsViewModel rows. Commands rerun the
 * search, open the detail screen for a new product, or reset the criteria without reloading.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Extension;
using MvvmCross.Commands;
using System.Collections.Generic;
using System;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models.DTO;
using System.Threading.Tasks;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits
{
    [Jalvoto.Glam.Mobile.Core.Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.LesProduitsView")]
    public class LesProduitsViewModel : BaseViewModel<Produit>
    {
        public override async Task Initialize()
        {
            // The base initialization runs before any API call. Types load before products, as
            // they do in RefreshData.
            await base.Initialize();
            // At this point every Tous/Oui/Non flag is still false, so GetFiltres adds no internet
            // or active filter. The first load therefore matches what "Tous" would give, and
            // setting the Tous flags afterwards only updates the selection shown in the UI.
            await LoadTypeProduits();
            await LoadProduits();
            //Initialisation des filtres
            ActifTous = true;
            EstProduitInternetTous = true;
        }

        public async override Task RefreshData()
        {
            // A refresh reloads the data with the filters currently chosen, which are kept.
            await LoadTypeProduits();
            await LoadProduits();
        }
    
        #region Methodes


        /// <summary>
        /// Builds the filter list sent to the API. A group whose Tous flag is set, or whose three
        /// flags are all false, contributes nothing. Example: with ActifOui true and
        /// EstProduitInternetTous true, the result is the helper's filters plus one entry,
        /// ProdActif Egal "true".
        /// </summary>
        public List<FiltreDTO> GetFiltres()
        {
            List<FiltreDTO> filtres = new List<FiltreDTO>();
            // The internet and active filters are added by hand below because those properties
            // carry no Filter attribute, unlike LibelleFiltre.
            filtres = Jalvoto.Glam.Mobile.Core.Attributes.FilterHelper.GetFilters(this);
            // The setters keep Oui and Non from both being true, so each field gets at most one
            // entry. Values are sent as the strings "true" and "false".
            if (EstProduitInternetOui)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdEstProduitInternet",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "true",
                    Specific = false
                });
            }
            if (EstProduitInternetNon)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdEstProduitInternet",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "false",
                    Specific = false
                });
            }
            if (ActifOui)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdActif",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "true",
                    Specific = false
                });
            }
            if (ActifNon)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdActif",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "false",
                    Specific = false
                });
            }

            return filtres;
        }

        /// <summary>
        /// Fetches products matching the current filters, sorts them and replaces ListeProduits
        /// with a new list of rows.
        /// </summary>
        public async Task LoadProduits()
        {
            // The loading dialog is closed in the finally block, even if the request throws.
            UserDialogsExtensions.ShowLoading("Chargement");
            try
            {


            List<FiltreDTO> filtresFinaux = GetFiltres();

            List<Produit> result;

            // The filters travel in the request body to the ProduitFiltre endpoint.
            result = await new ApiServiceImpl<Produit>().ApiGetListWithFilterBody(filtresFinaux, "/api/Produit/ProduitFiltre");

          
            List<ElementListeProduitsViewModel> listUtil = new List<ElementListeProduitsViewModel>();

            // Rows are sorted by ProdReference before wrapping. Each row receives this view model
            // as its parent.
            result.OrderBy(x => x.ProdReference).ToList().ForEach(x => listUtil.Add(new ElementListeProduitsViewModel(this, x)));

            // The whole List is replaced rather than filled in place. A plain List raises no
            // change events, so only assigning a new instance lets the binding see the new rows.
            ListeProduits = listUtil;
            }
            finally
            {
            await UserDialogsExtensions.EndingLoading();
            }

        }

        /// <summary>
        /// Replaces ListeTypeProduit with every product type returned by the API. No loading dialog
        /// is shown and no filter is applied.
        /// </summary>
        public async Task LoadTypeProduits()
        {
            ListeTypeProduit = await new ApiServiceImpl<TypeProduit>().ApiGetList();
        }

        #endregion

        #region Propriétés

        #region Filtres
        private string _LibelleFiltre;
        /// <summary>
        /// The Filter attribute names the ProdLibelle field with a Contient operator. This property
        /// therefore reaches the request through FilterHelper and not through the hand-written
        /// branches in GetFiltres.
        /// </summary>
        [Filter("ProdLibelle", OperateurFilter.Contient, false)]
        public string LibelleFiltre
        {
            get
            {
                return _LibelleFiltre;
            }
            set
            {
                if (_LibelleFiltre != value)
                {
                    SetProperty(ref _LibelleFiltre, value);
                }
            }
        }


        private bool _EstProduitInternetTous;
        public bool EstProduitInternetTous
        {
            get
            {
                return _EstProduitInternetTous;
            }
            // Only a change to true clears the other two flags of the group. Setting a flag to
            // false selects nothing else, so all three can end up false, which GetFiltres treats
            // like Tous.
            set
            {
                if (_EstProduitInternetTous != value)
                {
                    // The sibling setters run before this flag's own SetProperty, so bindings see
                    // the siblings cleared first. Those sibling setters receive false, so the
                    // cascade stops after one level.
                    if (value)
                    {
                        EstProduitInternetNon = false;
                        EstProduitInternetOui = false;
                    }
                    SetProperty(ref _EstProduitInternetTous, value);
                }
            }
        }

        private bool _EstProduitInternetOui;
        public bool EstProduitInternetOui
        {
            get
            {
                return _EstProduitInternetOui;
            }
            set
            {
                // Example: if Non is true and Oui is set to true, Non is set to false and Tous is
                // set to false. Both of those calls take the false path, which only clears the
                // flag.
                if (_EstProduitInternetOui != value)
                {
                    if (value)
                    {
                        EstProduitInternetNon = false;
                        EstProduitInternetTous = false;
                    }
                    SetProperty(ref _EstProduitInternetOui, value);
                }
            }
        }

        private bool _EstProduitInternetNon;
        public bool EstProduitInternetNon
        {
            get
            {
                return _EstProduitInternetNon;
            }
            set
            {
                if (_EstProduitInternetNon != value)
                {
                    if (value)
                    {
                        EstProduitInternetOui = false;
                        EstProduitInternetTous = false;
                    }
                    SetProperty(ref _EstProduitInternetNon, value);
                }
            }
        }

        private bool _ActifTous;
        public bool ActifTous
        {
            get
            {
                return _ActifTous;
            }
            // Mirrors EstProduitInternetTous for the active-status group, which becomes the
            // ProdActif filter.
            set
            {
                if (_ActifTous != value)
                {
                    if (value)
                    {
                        ActifNon = false;
                        ActifOui = false;
                    }
                    SetProperty(ref _ActifTous, value);
                }
            }
        }

        private bool _ActifOui;
        public bool ActifOui
        {
            get
            {
                return _ActifOui;
            }
            set
            {
                // Selecting Oui here makes GetFiltres add ProdActif Egal "true".
                if (_ActifOui != value)
                {
                    if (value)
                    {
                        ActifTous = false;
                        ActifNon = false;
                    }
                    SetProperty(ref _ActifOui, value);
                }
            }
        }

        private bool _ActifNon;
        public bool ActifNon
        {
            get
            {
                return _ActifNon;
            }
            set
            {
                // Selecting Non here makes GetFiltres add ProdActif Egal "false".
                if (_ActifNon != value)
                {
                    if (value)
                    {
                        ActifOui = false;
                        ActifTous = false;
                    }
                    SetProperty(ref _ActifNon, value);
                }
            }
        }

        #endregion

        #region TypeProduit
        private List<TypeProduit> _ListeTypeProduit;

        public List<TypeProduit> ListeTypeProduit
        {
            get
            {
                return _ListeTypeProduit;
            }
            // The equality check skips SetProperty when the same list instance is assigned again.
            set
            {
                if (_ListeTypeProduit != value)
                {
                    SetProperty(ref _ListeTypeProduit, value);
                }
            }
        }
        #endregion

        #region Produits
        private List<ElementListeProduitsViewModel> _ListeProduits;

        public List<ElementListeProduitsViewModel> ListeProduits
        {
            get
            {
                return _ListeProduits;
            }
            set
            {
                if (_ListeProduits != value)
                {
                    SetProperty(ref _ListeProduits, value);
                }
            }
        }
        #endregion


        #endregion


        #region Commandes
        /// <summary>
        /// The getter builds a new MvxCommand each time it is read.
        /// </summary>
        public IMvxCommand ClickSearchButtonCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => ClickSearchButton());
            }
        }
        private void ClickSearchButton()
        {
            // Starts LoadProduits with the current filters without awaiting it, so the command
            // returns while the request is still running.
            LoadProduits();
        }

        public IMvxCommand AjouterProduitCommand
        {
            get
            {
                // The call runs through SafeExecuteAsync, with the command name passed as the
                // label.
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await AjouterProduit(), "AjouterProduitCommand"));
            }
        }
        private async Task AjouterProduit()
        {
            // Opens the detail screen with a new, empty Produit as its navigation parameter.
            await ApplicationViewModel.Instance.Navigate<LesProduitsDetailViewModel, Produit>(new Produit());

        }
        public IMvxCommand ClickViderCriteresCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => ViderCritere());
            }
        }
        /// <summary>
        /// Resets every criterion: the label text is emptied and both groups go back to Tous, which
        /// also clears their Oui and Non flags. The list is not reloaded here; it only changes on
        /// the next search or refresh.
        /// </summary>
        private void ViderCritere()
        {
            LibelleFiltre = "";
            EstProduitInternetTous = true;
            ActifTous = true;
        }

        #endregion
    }
}
