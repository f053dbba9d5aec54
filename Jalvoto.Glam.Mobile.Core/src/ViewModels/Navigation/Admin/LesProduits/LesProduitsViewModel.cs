/*
 * Drives the admin product list: it loads product types and a filtered product list from the API
 * and lets the user narrow that list by label, internet status and active status. Each status
 * choice is a set of three mutually exclusive flags (all, yes, no), and each flag's setter
 * switches the other two off. GetFiltres turns the current choices into FiltreDTO entries that are
 * posted to the server. Initialize loads types, then products, then selects "all" for both
 * choices. The search command reloads with the current filters, the clear command resets them, and
 * the add command opens the detail screen for a new product.
 */
using System;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using System.Linq;
using Jalvoto.Glam.Models.DTO;
using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.Produits;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.LesProduitsView")]
    public class LesProduitsViewModel : Base.BaseViewModel<Produit>
    {
        #region Properties
        /// <summary>
        /// The Filter attribute names the server field ProdLibelle for this text.
        /// </summary>
        [Filter("ProdLibelle")]
        public string LibelleFiltre
        {
            get { return _LibelleFiltre; }
            set
            {
                if (_LibelleFiltre != value)
                {
                    SetProperty(ref _LibelleFiltre, value);
                }
            }
        }
        private string _LibelleFiltre;

        /// <summary>
        /// Tous, Oui and Non act as one three-way choice: setting any of them to true first sets
        /// the other two to false and then stores the new value. Setting one to false does not turn
        /// another on, so all three can be false at once, and GetFiltres treats that like Tous.
        /// </summary>
        public bool EstProduitInternetTous
        {
            get { return _EstProduitInternetTous; }
            set
            {
                if (_EstProduitInternetTous != value)
                {
                    // The sibling setters run before this value is stored. Because they are given
                    // false, their own true branch is skipped, so they never call back into this
                    // setter.
                    if (value == true)
                    {
                        EstProduitInternetNon = false;
                        EstProduitInternetOui = false;
                    }
                    SetProperty(ref _EstProduitInternetTous, value);
                }
            }
        }
        private bool _EstProduitInternetTous;

        public bool EstProduitInternetOui
        {
            get { return _EstProduitInternetOui; }
            set
            {
                if (_EstProduitInternetOui != value)
                {
                    if (value == true)
                    {
                        EstProduitInternetNon = false;
                        EstProduitInternetTous = false;
                    }
                    SetProperty(ref _EstProduitInternetOui, value);
                }
            }
        }
        private bool _EstProduitInternetOui;

        public bool EstProduitInternetNon
        {
            get { return _EstProduitInternetNon; }
            set
            {
                if (_EstProduitInternetNon != value)
                {
                    if (value == true)
                    {
                        EstProduitInternetOui = false;
                        EstProduitInternetTous = false;
                    }
                    SetProperty(ref _EstProduitInternetNon, value);
                }
            }
        }
        private bool _EstProduitInternetNon;

        /// <summary>
        /// Follows the same three-way rule as the internet flags, applied to the active status.
        /// </summary>
        public bool ActifTous
        {
            get { return _ActifTous; }
            set
            {
                if(_ActifTous != value)
                {
                    if(value == true)
                    {
                        ActifNon = false;
                        ActifOui = false;
                    }
                    SetProperty(ref _ActifTous, value);
                }
            }
        }
        private bool _ActifTous;

        public bool ActifOui
        {
            get { return _ActifOui; }
            set
            {
                if (_ActifOui != value)
                {
                    if (value == true)
                    {
                        ActifTous = false;
                        ActifNon = false;
                    }
                    SetProperty(ref _ActifOui, value);
                }
            }
        }
        private bool _ActifOui;


        public bool ActifNon
        {
            get { return _ActifNon; }
            set
            {
                if (_ActifNon != value)
                {
                    if (value == true)
                    {
                        ActifOui = false;
                        ActifTous = false;
                    }
                    SetProperty(ref _ActifNon, value);
                }
            }
        }
        private bool _ActifNon;

        public List<TypeProduit> ListeTypeProduit
        {
            get { return _ListeTypeProduit; }
            set
            {
                if (_ListeTypeProduit != value)
                {
                    SetProperty(ref _ListeTypeProduit, value);
                }
            }
        }
        private List<TypeProduit> _ListeTypeProduit;

        public List<ElementListeProduitsViewModel> ListeProduits
        {
            get { return _ListeProduits; }
            set
            {
                if (_ListeProduits != value)
                {
                    SetProperty(ref _ListeProduits, value);
                }
            }
        }
        private List<ElementListeProduitsViewModel> _ListeProduits;

        #endregion
        #region Methods
        /// <summary>
        /// Products are loaded before ActifTous and EstProduitInternetTous are set, so the first
        /// request goes out with all six flags false. GetFiltres adds no status filter in that
        /// state, which gives the same result as choosing Tous.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            await LoadTypeProduits();

            await LoadProduits();

            ActifTous = true;

            EstProduitInternetTous = true;

        }

        /// <summary>
        /// Refreshing fetches the product types and the products again with the filters currently
        /// chosen, which are kept.
        /// </summary>
        public override async Task RefreshData()
        {
            await LoadTypeProduits();
            await LoadProduits();
        }

        /// <summary>
        /// Builds the list from FilterHelper.GetFilters(this) and then appends at most one
        /// ProdEstProduitInternet entry and at most one ProdActif entry. Each entry is an equality
        /// test with the value given as the string "true" or "false", and Tous adds nothing.
        /// Example: with ActifNon true and EstProduitInternetTous true, exactly one entry is added,
        /// ProdActif = "false".
        /// </summary>
        public List<FiltreDTO> GetFiltres()
        {
            List<FiltreDTO> filtres = new List<FiltreDTO>();

            filtres = FilterHelper.GetFilters(this);

            if(EstProduitInternetOui == true)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdEstProduitInternet",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "true",
                    Specific = false
                }
                );
            }
            if(EstProduitInternetNon == true)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdEstProduitInternet",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "false",
                    Specific = false
                }
                );
            }
            if(ActifOui == true)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdActif",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "true",
                    Specific = false
                }
                );
            }
            if (ActifNon == true)
            {
                filtres.Add(new FiltreDTO()
                {
                    NomChamp = "ProdActif",
                    Operateur = OperateurFilter.Egal,
                    ValeurDemandee = "false",
                    Specific = false
                }
                );
            }

            return filtres;
        }
       
        /// <summary>
        /// Posts the filters to /api/Produit/ProduitFiltre while a loading dialog shows and sorts
        /// the reply by ProdReference. Each product is wrapped in an ElementListeProduitsViewModel
        /// that keeps this view model as parent. ListeProduits is replaced in one assignment, so
        /// the view receives a single change notification.
        /// </summary>
        public async Task LoadProduits()
        {
            List<ElementListeProduitsViewModel> listUtil;

            List<Produit> ApiReponse = new List<Produit>();

            using (UserDialogs.Instance.Loading("Chargement"))
            {
                var filtres = GetFiltres();

                ApiReponse = await new ApiServiceImpl<Produit>().ApiGetListWithFilterBody(filtres, "/api/Produit/ProduitFiltre");

                listUtil = new List<ElementListeProduitsViewModel>();

                ApiReponse.OrderBy(x => x.ProdReference).ToList().ForEach(x =>
                {
                    listUtil.Add(new ElementListeProduitsViewModel(this, x));
                });

                ListeProduits = listUtil;
            }
        }

        /// <summary>
        /// Fetches every product type with no filter and replaces ListeTypeProduit.
        /// </summary>
        public async Task LoadTypeProduits()
        {
            ListeTypeProduit = await new ApiServiceImpl<TypeProduit>().ApiGetList();
        }
        #endregion

        #region Commands
        public IMvxCommand ClickSearchButtonCommand
        {
            get
            {
                return new MvxCommand(() => ClickSearchButton());
            }
        }
        /// <summary>
        /// Starts LoadProduits with the filter values current at the moment of the tap.
        /// </summary>
        private void ClickSearchButton()
        {
            LoadProduits();
        }

        public IMvxCommand AjouterProduitCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => AjouterProduit());
            }
        }
        /// <summary>
        /// Opens the detail screen and passes it a fresh, empty Produit.
        /// </summary>
        private async void AjouterProduit()
        {
            await ApplicationViewModel.Instance.Navigate<Produits.LesProduitsDetailViewModel, Produit>(new Produit());
        }

        public IMvxCommand ClickViderCriteresCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => ViderCritere());
            }
        }
        /// <summary>
        /// Resets the label to empty and both choices to Tous. The list itself is reloaded only by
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
