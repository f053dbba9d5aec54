/*
 * Represents one editable row of the product-type list, where TypeOrdre is a 1-based position.
 * Edits write straight into the wrapped TypeProduit and set HasChanged. The up and down commands
 * change this row's TypeOrdre, then ask the parent to shift the neighbour that now shares the same
 * number and to re-sort. Saving goes through the parent, which saves every row. Deleting asks for
 * confirmation, calls the manager and reloads the parent list.
 */
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Extension;
using System.Linq;
using System;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique
{
    public class ElementListeProduitsBoutiqueViewModel : BaseViewModel
    {
        #region Constructeur
        /// <summary>
        /// The parent is needed for the row count in IsDownable and for the reorder, save and
        /// reload callbacks.
        /// </summary>
        public ElementListeProduitsBoutiqueViewModel(LesProduitsBoutiqueViewModel parent, TypeProduit typeProduit)
        {
            Parent = parent;
            TypeProduit = typeProduit;
            TypeProduitManager = new ApiTypeProduitManager();
        }
        #endregion

        #region Variables
        ITypeProduitManager TypeProduitManager;
        private LesProduitsBoutiqueViewModel Parent;
        private TypeProduit TypeProduit;
        private bool _HasChanged;
        /// <summary>
        /// Each setter below acts only when the value differs. It then writes into TypeProduit and
        /// sets HasChanged before notifying.
        /// </summary>
        public string TypeProduitTypeLibelle
        {
            get
            {
                return TypeProduit.TypeLibelle;
            }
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
            get
            {
                return TypeProduit.TypeDescription;
            }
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
            get
            {
                return TypeProduit.TypeLibelleAffiche;
            }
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
            get
            {
                return TypeProduit.TypeEstClassement;
            }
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

        /// <summary>
        /// When the parent shifts a neighbour's order, the change comes through this setter, so the
        /// neighbour is marked as changed as well.
        /// </summary>
        public int Ordre
        {
            get
            {
                return TypeProduit.TypeOrdre;
            }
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
        /// Only the first position (TypeOrdre 1) cannot move up. The value is computed on each
        /// read.
        /// </summary>
        public bool IsUppable
        {
            get
            {

                if (TypeProduit.TypeOrdre == 1)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsDownable
        {
            get
            {

                // Example: with 5 rows, a row at order 5 or higher reports false.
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
        #endregion


        #region Méthodes

        /// <summary>
        /// Creates or updates the wrapped type. HasChanged is cleared before the API call, so it
        /// stays false even if the call throws.
        /// </summary>
        public async Task SaveTypeProduits()
        {
            HasChanged = false;
            // An empty ID means the type has never been saved, for example a row added by the
            // parent's add command. Both dates are stamped on creation, and the object returned by
            // Creer replaces the local one. The update branch leaves TypeDateMAJ untouched.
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

        #region Commandes

        public IMvxCommand PlusHautProduitCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await PlusHautProduit(), "PlusHautProduitCommand"));
            }
        }
        private async Task PlusHautProduit()
        {
            // TypeOrdre is changed directly, bypassing the Ordre setter, so the notification is
            // raised by hand below.
            if (TypeProduit.TypeOrdre > 1)
            {
                TypeProduit.TypeOrdre--;
            }
            HasChanged = true;
            await RaisePropertyChanged(() => Ordre);
            // Example: moving the row at order 3 up gives it order 2. In the parent's sorted list
            // the old order-2 row comes before it, so the "-" branch takes the first match and
            // raises that row to 3.
            Parent.RefreshProduitsBoutique(TypeProduit, "-");
        }

        public IMvxCommand PlusBasProduitCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await PlusBasProduit(), "PlusBasProduitCommand"));
            }
        }
        private async Task PlusBasProduit()
        {
            UserDialogsExtensions.ShowLoading("Modification");

            // The row can only move down while its order is below the row count.
            if (TypeProduit.TypeOrdre < Parent.ListeProduitsBoutique.Count())
            {
                TypeProduit.TypeOrdre++;
            }
            HasChanged = true;
            await RaisePropertyChanged(() => Ordre);
            // Example: moving the row at order 2 down gives it order 3. In the sorted list this
            // row now precedes the old order-3 row, so the "+" branch takes the second match and
            // lowers it to 2.
            Parent.RefreshProduitsBoutique(TypeProduit, "+");
            await UserDialogsExtensions.EndingLoading();

        }

        public IMvxCommand EnregistrerTypeProduitCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await ModifierProduit(), "EnregistrerTypeProduitCommand"));
            }
        }
        private async Task ModifierProduit()
        {
            // Saves every row of the parent list, not just this one, and then reloads it.
            await Parent.EnregistrerProduitsBoutique();

        }

        public IMvxCommand SupprimerTypeProduitCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await SupprimerTypeProduit(), "SupprimerTypeProduitCommand"));
            }
        }
        private async Task SupprimerTypeProduit()
        {

            if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la suppression de cet élément?"))
            {
                UserDialogsExtensions.ShowLoading("Suppression");
                try
                {
                    // Any exception from Supprimer is caught and dropped, so the list is reloaded
                    // from the API whether or not the deletion succeeded.
                    await TypeProduitManager.Supprimer(TypeProduit);
                }
                catch
                {
                }
                await Parent.LoadProduitsBoutique();
                await UserDialogsExtensions.EndingLoading();
            }

        }

        #endregion

    }
}
