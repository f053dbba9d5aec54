/*
 * Manages the ordered list of product types. It loads every type from the API and wraps each one
 * as a row sorted by its Ordre. Rows call back into this class to swap positions, to save all rows
 * in sequence and to reload. The add command appends a new, unsaved type at the end, and it is
 * only persisted by the next save.
 */
using System.Threading.Tasks;
using System;
using Jalvoto.Glam.Mobile.Core.Attributes;
using MvvmCross.Commands;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Extension;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services;
using MvvmCross.Navigation;
using System.Collections.ObjectModel;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique
{
    [Jalvoto.Glam.Mobile.Core.Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduitsBoutique.LesProduitsBoutiqueView")]
    public class LesProduitsBoutiqueViewModel : BaseViewModel<TypeProduit>
    {
        #region methode
        public override async Task Initialize()
        {
            await base.Initialize();
            await LoadProduitsBoutique();


        }
        #endregion

        #region methodSpecifique
        public async Task LoadProduitsBoutique()
        {
            UserDialogsExtensions.ShowLoading("Chargement");
            // Every type is fetched with no filter, and rows are sorted by Ordre once they are
            // wrapped.
            List<TypeProduit> ProduitBoutique = await new ApiServiceImpl<TypeProduit>().ApiGetList();

            List<ElementListeProduitsBoutiqueViewModel> listUtil = new List<ElementListeProduitsBoutiqueViewModel>();

            ProduitBoutique.ForEach(x => listUtil.Add(new ElementListeProduitsBoutiqueViewModel(this, x)));

            ListeProduitsBoutique = new ObservableCollection<ElementListeProduitsBoutiqueViewModel>(listUtil.OrderBy(o => o.Ordre));



            await UserDialogsExtensions.EndingLoading();

        }

        /// <summary>
        /// Called by a row after it changes its own TypeOrdre. The string s is "+" for a move down
        /// and "-" for a move up; any other value only re-sorts. In the sorted list the moved row
        /// precedes the neighbour with the same order after a move down, and follows it after a
        /// move up. That is why "+" adjusts the second match and "-" adjusts the first.
        /// </summary>
        public void RefreshProduitsBoutique(TypeProduit Produit, string s)
        {
            if (s == "+")
            {
                var lignes = ListeProduitsBoutique.Where(x => x.Ordre == Produit.TypeOrdre).ToList();
                if (lignes.Count > 1)
                    lignes[1].Ordre--;
            }
            else if (s == "-")
            {
                (ListeProduitsBoutique.Where(x => x.Ordre == Produit.TypeOrdre).ToList())[0].Ordre++;
            }

            // A new collection is built in the new order and assigned to the property, replacing
            // the previous one.
            ListeProduitsBoutique = new ObservableCollection<ElementListeProduitsBoutiqueViewModel>(ListeProduitsBoutique.OrderBy(o => o.Ordre));
        }

        /// <summary>
        /// Saves rows one at a time in list order, each one creating or updating its type. It then
        /// reloads from the API, which replaces every row object with a fresh one.
        /// </summary>
        public async Task EnregistrerProduitsBoutique()
        {
            UserDialogsExtensions.ShowLoading("Chargement");
            foreach (ElementListeProduitsBoutiqueViewModel Prod in ListeProduitsBoutique)
            {
                await Prod.SaveTypeProduits();
            }

            await LoadProduitsBoutique();
            await UserDialogsExtensions.EndingLoading();
        }
        #endregion



        #region propriétesSpecifique


        private ObservableCollection<ElementListeProduitsBoutiqueViewModel> _ListeProduitsBoutique;
        public ObservableCollection<ElementListeProduitsBoutiqueViewModel> ListeProduitsBoutique
        {
            get
            {
                return _ListeProduitsBoutique;
            }
            set
            {
                if (_ListeProduitsBoutique != value)
                {
                    SetProperty(ref _ListeProduitsBoutique, value);
                    RaisePropertyChanged(() => ListeProduitsBoutique);
                }
            }
        }
        #endregion

        #region Commandes

        public IMvxCommand AjouterProduitBoutiqueCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => AjouterProduitBoutique());
            }
        }
        /// <summary>
        /// The new type takes the position after the last row, for example 5 when 4 rows exist. No
        /// ID is set here, and SaveTypeProduits creates a type when its ID is Guid.Empty.
        /// </summary>
        private void AjouterProduitBoutique()
        {

            TypeProduit produit = new TypeProduit()
            {
                TypeOrdre = ListeProduitsBoutique.Count() + 1,
                TypeEstClassement = false

            };
            ElementListeProduitsBoutiqueViewModel produitBoutique = new ElementListeProduitsBoutiqueViewModel(this, produit);
            // Added to the existing ObservableCollection, so the UI sees the new row without the
            // list being replaced.
            ListeProduitsBoutique.Add(produitBoutique);

        }

        #endregion

    }
}
