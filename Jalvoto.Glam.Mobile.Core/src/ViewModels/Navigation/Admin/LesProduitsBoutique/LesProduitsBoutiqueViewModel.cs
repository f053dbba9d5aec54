/*
 * Manages the ordered list of shop product types. Each row wraps a TypeProduit and edits its
 * labels, description, ranking flag and position, while the parent view model keeps the rows
 * sorted by TypeOrdre. Moving a row changes its own TypeOrdre by one and then asks the parent to
 * shift the neighbour that now shares that number and to re-sort the collection. Nothing is sent
 * to the API until the save command, which saves every row in turn and then reloads. Adding a row
 * only appends an unsaved TypeProduit at the end, while deleting a row calls the API at once and
 * then reloads.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Acr.UserDialogs;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.Extension;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique
{

    public class ElementListeProduitsBoutiqueViewModel : BaseViewModel
    {
        #region Manager
        /// <summary>
        /// Each row creates its own ApiTypeProduitManager in the constructor and uses it to create,
        /// save and delete its TypeProduit.
        /// </summary>
        ITypeProduitManager TypeProduitManager { get; set; }
        LesProduitsBoutiqueViewModel Parent { get; set; }
        TypeProduit TypeProduit { get; set; }

        #endregion

        #region Properties
        public string TypeProduitTypeLibelle
        {
            get { return TypeProduit.TypeLibelle; }
            set
            {
                if (TypeProduit.TypeLibelle != value)
                {
                    TypeProduit.TypeLibelle = value;
                    HasChanged = true;
                    RaisePropertyChanged(() => TypeProduitTypeLibelle);
                }
            }
        }


        public string Description
        {
            get { return TypeProduit.TypeDescription; }
            set
            {
                if (TypeProduit.TypeDescription != value)
                {
                    TypeProduit.TypeDescription = value;
                    HasChanged = true;
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        public string Libelle
        {
            get { return TypeProduit.TypeLibelleAffiche; }
            set
            {
                if (TypeProduit.TypeLibelleAffiche != value)
                {
                    TypeProduit.TypeLibelleAffiche = value;
                    HasChanged = true;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        public bool? TypeClassement
        {
            get { return TypeProduit.TypeEstClassement; }
            set
            {
                if (TypeProduit.TypeEstClassement != value)
                {
                    TypeProduit.TypeEstClassement = value;
                    HasChanged = true;
                    RaisePropertyChanged(() => TypeClassement);
                }
            }
        }

        public int Ordre
        {
            get { return TypeProduit.TypeOrdre; }
            set
            {
                if (TypeProduit.TypeOrdre != value)
                {
                    TypeProduit.TypeOrdre = value;
                    HasChanged = true;
                    RaisePropertyChanged(() => Ordre);
                }
            }
        }

        /// <summary>
        /// Positions start at 1, so the first row cannot move up. IsUppable and IsDownable are
        /// computed on each read, and they get fresh values when the parent replaces the collection
        /// after a move.
        /// </summary>
        public bool IsUppable
        {
            get
            {
                if(TypeProduit.TypeOrdre == 1)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A row cannot move down when its TypeOrdre is at or beyond the row count, for example 4
        /// in a list of 4 rows.
        /// </summary>
        public bool IsDownable
        {
            get
            {
                if (TypeProduit.TypeOrdre >= Parent.ListeProduitsBoutique.Count())
                {
                    return false;
                }
                return true;
            }
        }

        public bool HasChanged
        {
            get
            {
                return _HasChanged;
            }
            set
            {
                _HasChanged = value;
                RaisePropertyChanged(() => HasChanged);
            }
        }
        private bool _HasChanged;
        #endregion

        #region Constructor
        public ElementListeProduitsBoutiqueViewModel(LesProduitsBoutiqueViewModel parent, TypeProduit typeProduit)
        {
            Parent = parent;

            TypeProduit = typeProduit;

            TypeProduitManager = new ApiTypeProduitManager();
        }
        #endregion

        #region Methods
        /// <summary>
        /// HasChanged is cleared before the API call. A TypeProduitID equal to Guid.Empty marks a
        /// record that was never saved: it gets creation and update dates, is created, and the
        /// returned object replaces the wrapped one so later saves go through Enregistrer. Any
        /// other ID is updated in place.
        /// </summary>
        public async Task SaveTypeProduits()
        {
            HasChanged = false;
            if (TypeProduit.TypeProduitID == Guid.Empty)
            {
                TypeProduit.TypeDateCreation = DateTime.Now;
                TypeProduit.TypeDateMAJ = DateTime.Now;
                TypeProduit = await TypeProduitManager.Creer(TypeProduit);
            }
            else
            {
                await TypeProduitManager.Enregistrer(TypeProduit);
            }
        }
        #endregion

        #region Commands
        public IMvxCommand PlusHautProduitCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => PlusHautProduit());
            }
        }
        /// <summary>
        /// Decrements TypeOrdre only when it is above 1, then lets the parent renumber the
        /// neighbour with "-". Example: moving the row at position 3 up makes it 2, and the parent
        /// then moves the old row 2 to position 3.
        /// </summary>
        private async void PlusHautProduit()
        {
            if(TypeProduit.TypeOrdre > 1)
            {
                TypeProduit.TypeOrdre--;
            }

            HasChanged = true;
            await RaisePropertyChanged(() => Ordre);
            Parent.RefreshProduitsBoutique(TypeProduit,"-");
        }

        public IMvxCommand PlusBasProduitCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => PlusBasProduit());
            }
        }
        /// <summary>
        /// Increments TypeOrdre only while it is below the row count, then lets the parent renumber
        /// with "+". Example with 4 rows: row 2 becomes 3, and the parent moves the old row 3 back
        /// to 2.
        /// </summary>
        private async void PlusBasProduit()
        {
            using (UserDialogs.Instance.Loading("Modification"))
            {
                if (TypeProduit.TypeOrdre < Parent.ListeProduitsBoutique.Count())
                {
                    TypeProduit.TypeOrdre++;
                }

                HasChanged = true;
                await RaisePropertyChanged(() => Ordre);
                Parent.RefreshProduitsBoutique(TypeProduit, "+");
            }
        }

        public IMvxCommand EnregistrerTypeProduitCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(async () => await ModifierProduit());
            }
        }
        /// <summary>
        /// Saving one row saves the whole list through the parent, since a move also changes the
        /// positions of other rows.
        /// </summary>
        private async Task ModifierProduit()
        {            
           await Parent.EnregistrerProduitsBoutique();
        }

        public IMvxCommand SupprimerTypeProduitCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => SupprimerTypeProduit());
            }
        }

        /// <summary>
        /// Deletes only after the user confirms. The whole list is then reloaded from the API, so
        /// the remaining rows take the TypeOrdre values stored on the server.
        /// </summary>
        private async void SupprimerTypeProduit()
        {
            if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la suppression de cet élément?"))
            {

                using (UserDialogs.Instance.Loading("Suppression"))
                {
                    await TypeProduitManager.Supprimer(TypeProduit);

                    await Parent.LoadProduitsBoutique();
                }
            }
        }
        #endregion
    }

    [Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduitsBoutique.LesProduitsBoutiqueView")]
    public class LesProduitsBoutiqueViewModel : BaseViewModel<TypeProduit>
    {
        #region Properties
        public ObservableCollection<ElementListeProduitsBoutiqueViewModel> ListeProduitsBoutique
        {
            get { return _ListeProduitsBoutique; }
            set
            {
                if (_ListeProduitsBoutique != value)
                {
                    SetProperty(ref _ListeProduitsBoutique, value);
                }
            }
        }
        private ObservableCollection<ElementListeProduitsBoutiqueViewModel> _ListeProduitsBoutique;
        #endregion

        #region Methods

        public override async Task Initialize()
        {
            await base.Initialize();

            await LoadProduitsBoutique();
        }

        /// <summary>
        /// Rebuilds the rows from the full TypeProduit list and sorts them by Ordre. Replacing the
        /// collection drops any unsaved edits and any added rows.
        /// </summary>
        public async Task LoadProduitsBoutique()
        {
            using (UserDialogs.Instance.Loading("Chargement"))
            {
                var ApiReponse = await new ApiServiceImpl<TypeProduit>().ApiGetList();

                List<ElementListeProduitsBoutiqueViewModel> listUtil = new List<ElementListeProduitsBoutiqueViewModel>();

                ApiReponse.ForEach(
                        x => listUtil.Add(new ElementListeProduitsBoutiqueViewModel(this, x))
                    );

                ListeProduitsBoutique = new ObservableCollection<ElementListeProduitsBoutiqueViewModel>(listUtil.OrderBy(o => o.Ordre));
            }
        }

        /// <summary>
        /// Expects the moved product to already hold its new TypeOrdre and the collection to still
        /// be in its old sorted order. With "+", the moved row comes first among the rows sharing
        /// that number, so the second one is moved back by one. With "-", the first row sharing the
        /// number is the old neighbour, which is moved forward by one. The collection is then
        /// replaced with a copy sorted by Ordre.
        /// </summary>
        public void RefreshProduitsBoutique(TypeProduit Produit, string s)
        {
           if(s == "+")
            {
                var lignes = ListeProduitsBoutique.Where(x => x.Ordre == Produit.TypeOrdre).ToList();
                if (lignes.Count > 1)
                {
                    // Setting Ordre through the row's property also marks the neighbour as
                    // changed.
                    lignes[1].Ordre = lignes[1].Ordre - 1;
                }
            }
            else if (s == "-")
            {
                ListeProduitsBoutique.Where(x => x.Ordre == Produit.TypeOrdre).ToList()[0].Ordre = ListeProduitsBoutique.Where(x => x.Ordre == Produit.TypeOrdre).ToList()[0].Ordre +1;
            }

            // Copies the rows into a new collection sorted by Ordre instead of moving items within
            // the existing one.
            List<ElementListeProduitsBoutiqueViewModel> listUtil = new List<ElementListeProduitsBoutiqueViewModel>(ListeProduitsBoutique);
            ListeProduitsBoutique = new ObservableCollection<ElementListeProduitsBoutiqueViewModel>(listUtil.OrderBy(o=>o.Ordre));
        }

        /// <summary>
        /// Saves each row one after another, changed or not, so that renumbered positions reach the
        /// server. The reload afterwards picks up server IDs and order.
        /// </summary>
        public async Task EnregistrerProduitsBoutique()
        {
            using (UserDialogs.Instance.Loading("Enregistrement des produits"))
            {
                foreach (var item in ListeProduitsBoutique)
                {
                    await item.SaveTypeProduits();
                }
            }
            await LoadProduitsBoutique();
        }

        #endregion

        #region Commands
        public IMvxCommand AjouterProduitBoutiqueCommand
        {
            get
            {
                return new MvxCommand(() => AjouterProduitBoutique());
            }
        }
        /// <summary>
        /// Places the new type after the last row, for example at TypeOrdre 5 when four rows exist,
        /// with ranking off. It exists only locally until EnregistrerProduitsBoutique saves it.
        /// </summary>
        private void AjouterProduitBoutique()
        {
            TypeProduit typeProduit = new TypeProduit()
            {
                TypeOrdre = ListeProduitsBoutique.Count + 1,
                TypeEstClassement = false
            };

            ElementListeProduitsBoutiqueViewModel element = new ElementListeProduitsBoutiqueViewModel(this, typeProduit);

            ListeProduitsBoutique.Add(element);
        }
        #endregion
    }
}
