/*
 * Presents one product as a row of the admin product list: read-only properties turn the wrapped
 * Produit into display text and flags, and two commands act on it. The row keeps a reference to
 * the list view model that created it. It reads that parent's loaded product types to label the
 * row, and calls the parent's LoadProduits after a delete.
 */
using Jalvoto.Glam.Models;
using System;
using System.Linq;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.Attributes;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits
{
    public class ElementListeProduitsViewModel : BaseViewModel
    {
        LesProduitsViewModel Parent;
        Produit Produit;
        IProduitManager ProduitManager;

        /// <summary>
        /// The manager is created here rather than passed in, so each row has its own
        /// ApiProduitManager instance.
        /// </summary>
        public ElementListeProduitsViewModel(LesProduitsViewModel parent, Produit produit)
        {
            Parent = parent;
            Produit = produit;
            ProduitManager = new ApiProduitManager();
        }
        [Filter("ProdReference")]
        public string Reference
        {
            get
            {
                return Produit.ProdReference;
            }
        }

        [Filter("ProdLibelle")]
        public string Libelle
        {
            get
            {
                return Produit.ProdLibelle;
            }
        }

        public string ProduitBoutique
        {
            get
            {
                // An empty label is returned when the parent has not loaded its types yet or the
                // product has no type ID, so the view shows a blank cell rather than failing.
                if (Parent.ListeTypeProduit == null
                    || Produit.TypeProduitID == null
                    || Produit.TypeProduitID.ToString() == ""
                    )
                    return "";
                // FirstOrDefault returns null when TypeProduitID matches no loaded type, and
                // an empty string is returned then.
                return Parent.ListeTypeProduit.Where(x => Produit.TypeProduitID == x.TypeProduitID).FirstOrDefault()?.TypeLibelle ?? "";
            }
        }

        public string Type
        {
            get
            {
                // A null ProdForfait counts as a package, as EstForfait does in the detail view
                // model, so only an explicit false shows "Visite supplémentaire".
                if (Produit.ProdForfait == null || Produit.ProdForfait == true)
                {
                    return "Forfait";
                }

                return "Visite supplémentaire";
            }
        }

        public int? Classement
        {
            get
            {
                return Produit.ProdNombreClassements;
            }
        }

        public bool ProduitInternet
        {
            get
            {
                return Produit.ProdEstProduitInternet;
            }
        }

        public bool Actif
        {
            get
            {
                // A null ProdActif is shown as inactive.
                if (Produit.ProdActif.HasValue)
                    return Produit.ProdActif.Value;
                return false;
            }
        }

        public IMvxCommand ModifierProduitCommand
        {
            // Each read builds a new MvxCommand around the same handler; the command holds no
            // state of its own.
            get { return new MvxCommand(ModifierProduit); }
        }

        private async void ModifierProduit()
        {
            await ApplicationViewModel.Instance.Navigate<LesProduitsDetailViewModel, Produit>(Produit);
        }

        public IMvxCommand SupprimerProduitCommand
        {
            get { return new MvxCommand(SupprimerProduit); }
        }

        private async void SupprimerProduit()
        {
            // The loading dialog stays up until both the server delete and the parent's reload
            // have finished, because it is hidden only when the using block disposes it.
            using (UserDialogs.Instance.Loading("Suppression"))
            {
                await ProduitManager.Supprimer(Produit);

                // The parent reloads its product list after the delete; this row does not remove
                // itself from the list.
                await Parent.LoadProduits();
            }
        }
    }
}
