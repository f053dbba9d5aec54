/*
 * Wraps one Produit as a row of the product admin list, exposing display values read from the
 * product and two commands. Rows share the parent LesProduitsViewModel: its ListeTypeProduit
 * supplies the type labels, and after a delete the row asks the parent to reload the whole list.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits
{
	public class ElementListeProduitsViewModel : BaseViewModel
	{
		private LesProduitsViewModel Parent;

		private Produit Produit;

		private IProduitManager ProduitManager;

		public ElementListeProduitsViewModel(LesProduitsViewModel parent, Produit produit)
		{
			Parent = parent;
			Produit = produit;
			ProduitManager = new ApiProduitManager();
		}

		/// <summary>
		/// Filter maps this property onto the ProdReference field with a Like operator, and Libelle
		/// below onto ProdLibelle.
		/// </summary>
		[Filter("ProdReference", Jalvoto.Glam.Models.DTO.OperateurFilter.Like, false)]
		public string Reference => Produit.ProdReference;

		[Filter("ProdLibelle", Jalvoto.Glam.Models.DTO.OperateurFilter.Like, false)]
		public string Libelle => Produit.ProdLibelle;

		/// <summary>
		/// Returns "" when no type is set, the list is not loaded yet, or the type ID is not in
		/// the list.
		/// </summary>
		public string ProduitBoutique
		{
			get
			{
				if (Parent.ListeTypeProduit != null && Produit.TypeProduitID.HasValue && Produit.TypeProduitID.ToString() != "")
				{
					return Parent.ListeTypeProduit!.Where(x => Produit.TypeProduitID == x.TypeProduitID)!.FirstOrDefault()?.TypeLibelle ?? "";
				}
				return "";
			}
		}

		public string Type
		{
			get
			{
				bool? prodForfait = Produit.ProdForfait;
				// A null ProdForfait counts as a flat rate, so only an explicit false gives the
				// extra-visit label.
				if (!prodForfait.HasValue || prodForfait.Value)
				{
					return "Forfait";
				}
				return "Visite supplémentaire";
			}
		}

		public int? Classement => Produit.ProdNombreClassements;

		public bool ProduitInternet => Produit.ProdEstProduitInternet;

		public bool Actif
		{
			get
			{
				bool? prodActif = Produit.ProdActif;
				// A null ProdActif is shown as inactive.
				if (prodActif.HasValue)
				{
					return prodActif.Value;
				}
				return false;
			}
		}

		public IMvxCommand ModifierProduitCommand
		{
			get
			{
				// Each get builds a new command, and SafeExecuteAsync receives the command name as
				// its second argument.
				return new MvxAsyncCommand(async delegate
				{
					await SafeExecuteAsync(async delegate
					{
						await ModifierProduit();
					}, "ModifierProduitCommand");
				});
			}
		}

		private async Task ModifierProduit()
		{
			// Passes this row's Produit as the navigation parameter of the detail screen.
			await  ApplicationViewModel.Instance.Navigate<LesProduitsDetailViewModel, Produit>(Produit);
		}

		public IMvxCommand SupprimerProduitCommand
		{
			get
			{
				return new MvxAsyncCommand(async delegate
				{
					await SafeExecuteAsync(async delegate
					{
						await SupprimerProduit();
					}, "SupprimerProduitCommand");
				});
			}
		}

		private async Task SupprimerProduit()
		{
			UserDialogsExtensions.ShowLoading("Chargement");
			// The parent reload starts only after the delete call completes, so the list is
			// fetched again after the removal.
			await ProduitManager.Supprimer(Produit);
			await Parent.LoadProduits();
			await UserDialogsExtensions.EndingLoading();
		}
	}
}
