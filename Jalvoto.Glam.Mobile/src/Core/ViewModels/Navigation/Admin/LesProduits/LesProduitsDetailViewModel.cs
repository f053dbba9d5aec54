/*
 * Edits one Produit held in Business: each property reads or writes one of its fields and raises
 * change notifications so that linked fields refresh. Initialize loads the product-type choices
 * first, then fills defaults when ProduitID is Guid.Empty, which marks a product not yet saved.
 * The three amounts are kept consistent: editing the pre-tax amount or switching the VAT rate
 * recomputes VAT and the tax-inclusive amount, and editing the tax-inclusive amount recomputes the
 * other two. Saving creates or updates through ApiServiceImpl, chosen by the same empty-ID test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits
{
	/// <summary>
	/// One choice in the product-type picker; a null Value stands for no type.
	/// </summary>
	public class ElementComboBoxTypeProduit
	{
		public string Libelle { get; set; }

		public Guid? Value { get; set; }
	}

	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.LesProduitsDetailView")]
	public class LesProduitsDetailViewModel : BaseViewModel<Produit>
	{
		private List<ElementComboBoxTypeProduit> _ListeTypeProduit;

		private bool _IsInformationsSelected;

		public override async Task Initialize()
		{
			await base.Initialize();
			// Types load first, so the picker list exists when TypeProduitSelectionne and
			// IsProduitInternetChecked are read or set.
			await LoadTypeProduit();
			if (base.Business.ProduitID == Guid.Empty)
			{
				// Defaults for a new product: active, zero amounts, no VAT, and the signed-in
				// user's organism. Setting MontantHT to "0" runs the HT recompute, which treats a
				// null rate as 0, so TVA and TTC also come out 0.
				IsActifChecked = true;
				MontantHT = "0";
				MontantTVA = "0";
				MontantTTC = "0";
				IsAucuneTVA = true;
				base.Business.OrganismeID = ApplicationViewModel.Instance.Session.User.OrganismeID;
			}
			IsInformationsSelected = true;
			InitOnglets(new List<string>
			{
				"Informations"
			});
			IsMajEnCours = false;
		}

		private void UpdateMontantsFromMontantHT()
		{
			// Recomputes from HT, using ProdTxTVA as a percentage and counting a null rate as 0.
			// For HT 100 and rate 20: TVA = 100 × 0.20 = 20, and TTC = 120. Nothing changes when
			// MontantHT does not parse. Only TVA and TTC are notified, since HT is the field being
			// edited.
			if (double.TryParse(MontantHT, out var montantHTValue))
			{
				double num = montantHTValue * ((base.Business.ProdTxTVA ?? 0.0) / 100.0);
				double num2 = montantHTValue + num;
				base.Business.ProdMontantHT = (decimal)montantHTValue;
				base.Business.ProdMontantTVA = (decimal)num;
				base.Business.ProdMontantTTC = (decimal)num2;
				RaisePropertyChanged(() => MontantTVA);
				RaisePropertyChanged(() => MontantTTC);
			}
		}

		private void UpdateMontantsFromMontantTTC()
		{
			// Reverse calculation: HT = TTC / (1 + rate/100) and TVA = TTC − HT. For TTC 120 and
			// rate 20: HT = 120 / 1.2 = 100, and TVA = 20. Unlike the HT path, a null rate is not
			// defaulted, so HT and TVA become null.
			if (double.TryParse(MontantTTC, out var montantTTCValue))
			{
				double? tauxTVA = base.Business.ProdTxTVA / 100.0;
				double? montantHT = montantTTCValue / (1.0 + tauxTVA);
				double? montantTVA = montantTTCValue - montantHT;
				base.Business.ProdMontantTTC = (decimal)montantTTCValue;
				base.Business.ProdMontantTVA = (decimal?)montantTVA;
				base.Business.ProdMontantHT = (decimal?)montantHT;
				RaisePropertyChanged(() => MontantHT);
				RaisePropertyChanged(() => MontantTVA);
			}
		}

		public string Reference
		{
			get
			{
				return base.Business.ProdReference;
			}
			set
			{
				if (base.Business.ProdReference != value)
				{
					base.Business.ProdReference = value;
					RaisePropertyChanged(() => Reference);
				}
			}
		}

		public string Libelle
		{
			get
			{
				return base.Business.ProdLibelle;
			}
			set
			{
				if (base.Business.ProdLibelle != value)
				{
					base.Business.ProdLibelle = value;
					RaisePropertyChanged(() => Libelle);
				}
			}
		}

		public string LibellePluriel
		{
			get
			{
				return base.Business.ProdLibellePluriel;
			}
			set
			{
				if (base.Business.ProdLibellePluriel != value)
				{
					base.Business.ProdLibellePluriel = value;
					RaisePropertyChanged(() => LibellePluriel);
				}
			}
		}

		public string? MontantHT
		{
			get
			{
				decimal? prodMontantHT = base.Business?.ProdMontantHT;
				if (!prodMontantHT.HasValue)
				{
					return null;
				}
				// Formatted with two decimals and the current culture's decimal separator, e.g.
				// 12.5 becomes "12.50".
				return prodMontantHT.GetValueOrDefault().ToString("0.00");
			}
			set
			{
				// The comparison is against the formatted getter value, so retyping the same
				// two-decimal text does nothing. An unparsable value leaves ProdMontantHT
				// unchanged, and the recompute then re-reads the stored HT through the getter, so
				// it only reapplies the current rate.
				if (MontantHT != value)
				{
					if (decimal.TryParse(value, out var result))
					{
						base.Business.ProdMontantHT = result;
					}
					UpdateMontantsFromMontantHT();
				}
			}
		}

		public string? MontantTVA
		{
			get
			{
				decimal? prodMontantTVA = base.Business?.ProdMontantTVA;
				if (!prodMontantTVA.HasValue)
				{
					return null;
				}
				return prodMontantTVA.GetValueOrDefault().ToString("0.00");
			}
			set
			{
				// Editing VAT directly stores it without touching HT or TTC.
				if (MontantTVA != value)
				{
					if (decimal.TryParse(value, out var result))
					{
						base.Business.ProdMontantTVA = result;
					}
					RaisePropertyChanged(() => MontantTVA);
				}
			}
		}

		public string? MontantTTC
		{
			get
			{
				decimal? prodMontantTTC = base.Business?.ProdMontantTTC;
				if (!prodMontantTTC.HasValue)
				{
					return null;
				}
				return prodMontantTTC.GetValueOrDefault().ToString("0.00");
			}
			set
			{
				// Same pattern as MontantHT, but the recompute derives HT and TVA from the stored
				// TTC.
				if (MontantTTC != value)
				{
					if (decimal.TryParse(value, out var result))
					{
						base.Business.ProdMontantTTC = result;
					}
					UpdateMontantsFromMontantTTC();
				}
			}
		}

		public string ComptaCompte
		{
			get
			{
				return base.Business.ProdComptaCompte;
			}
			set
			{
				if (base.Business.ProdComptaCompte != value)
				{
					base.Business.ProdComptaCompte = value;
					RaisePropertyChanged(() => ComptaCompte);
				}
			}
		}

		public string ComptaCompteAnalytique
		{
			get
			{
				return base.Business.ProduitComptaCompteAnalytique;
			}
			set
			{
				if (base.Business.ProduitComptaCompteAnalytique != value)
				{
					base.Business.ProduitComptaCompteAnalytique = value;
					RaisePropertyChanged(() => ComptaCompteAnalytique);
				}
			}
		}

		public bool IsAucuneTVA
		{
			get
			{
				// True only when a rate is set and equals 0. A null rate is not no-VAT, and it
				// counts as the normal rate only when TauxNormalTVA is also null.
				double? prodTxTVA = base.Business!.ProdTxTVA;
				double num = 0.0;
				if (prodTxTVA.GetValueOrDefault() == num && prodTxTVA.HasValue)
				{
					return true;
				}
				return false;
			}
			set
			{
				// Setting false is ignored: this flag and IsTauxNormal act as a radio pair, so
				// only selecting an option changes the rate. Amounts are rebuilt from HT, which
				// stays fixed.
				if (value)
				{
					base.Business.ProdTxTVA = 0.0;
					UpdateMontantsFromMontantHT();
					RaisePropertyChanged(() => IsAucuneTVA);
					RaisePropertyChanged(() => IsTauxNormal);
				}
			}
		}

		public bool IsTauxNormal
		{
			get
			{
				double? prodTxTVA = base.Business!.ProdTxTVA;
				double? tauxNormalTVA = ApplicationViewModel.Instance.TauxNormalTVA;
				if (prodTxTVA.GetValueOrDefault() == tauxNormalTVA.GetValueOrDefault() && prodTxTVA.HasValue == tauxNormalTVA.HasValue)
				{
					return true;
				}
				return false;
			}
			set
			{
				if (!value)
				{
					return;
				}
				// Applies the application-wide normal rate only when it differs, then rebuilds TVA
				// and TTC from HT and refreshes both radio flags.
				double? prodTxTVA = base.Business!.ProdTxTVA;
				double? tauxNormalTVA = ApplicationViewModel.Instance.TauxNormalTVA;
				if (prodTxTVA.GetValueOrDefault() != tauxNormalTVA.GetValueOrDefault() || prodTxTVA.HasValue != tauxNormalTVA.HasValue)
				{
					base.Business.ProdTxTVA = ApplicationViewModel.Instance.TauxNormalTVA;
					UpdateMontantsFromMontantHT();
					RaisePropertyChanged(() => IsAucuneTVA);
					RaisePropertyChanged(() => IsTauxNormal);
				}
			}
		}

		public bool? IsActifChecked
		{
			get
			{
				return base.Business.ProdActif;
			}
			set
			{
				bool? prodActif = base.Business.ProdActif;
				bool? x = value;
				// Stores only an actual change, and unlike most setters here it raises no
				// notification.
				if (!(prodActif.GetValueOrDefault() == x.GetValueOrDefault() && prodActif.HasValue == x.HasValue))
				{
					base.Business.ProdActif = value;
				}
			}
		}

		public bool? IsProduitInternetChecked
		{
			get
			{
				return base.Business.ProdEstProduitInternet;
			}
			set
			{
				// A null from the checkbox is ignored because ProdEstProduitInternet is a plain
				// bool.
				if (!value.HasValue)
				{
					return;
				}
				bool? isProduitInternetChecked = value;
				bool prodEstProduitInternet = base.Business.ProdEstProduitInternet;
				if (!(isProduitInternetChecked.GetValueOrDefault() == prodEstProduitInternet && isProduitInternetChecked.HasValue))
				{
					base.Business.ProdEstProduitInternet = value.Value;
					// Changing the internet flag resets the type to the first picker entry.
					// LoadTypeProduit always makes that entry the blank one, so TypeProduitID
					// becomes null. ListeTypeProduit must already be loaded.
					TypeProduitSelectionne = ListeTypeProduit!.First();
					RaisePropertyChanged(() => IsProduitInternetChecked);
				}
			}
		}

		public int ProdNombreClassements
		{
			get
			{
				// A null count is shown as 0.
				int? prodNombreClassements = base.Business!.ProdNombreClassements;
				if (!prodNombreClassements.HasValue)
				{
					return 0;
				}
				return prodNombreClassements.GetValueOrDefault();
			}
			set
			{
				int? prodNombreClassements = base.Business.ProdNombreClassements;
				int num = value;
				if (!(prodNombreClassements.GetValueOrDefault() == num && prodNombreClassements.HasValue))
				{
					base.Business.ProdNombreClassements = value;
					RaisePropertyChanged(() => ProdNombreClassements);
				}
			}
		}

		public bool EstForfait
		{
			get
			{
				bool? prodForfait = base.Business!.ProdForfait;
				// A null ProdForfait is shown as a flat rate, matching EstNonForfait.
				if (!prodForfait.HasValue)
				{
					return true;
				}
				return prodForfait.GetValueOrDefault();
			}
			set
			{
				// As with the VAT pair, only the option being selected writes ProdForfait, and
				// both flags are then notified.
				if (value)
				{
					base.Business!.ProdForfait = true;
					RaisePropertyChanged(() => EstForfait);
					RaisePropertyChanged(() => EstNonForfait);
				}
			}
		}

		/// <summary>
		/// Treats a null ProdForfait as flat-rate, like EstForfait, so it is false then.
		/// </summary>
		public bool EstNonForfait
		{
			get
			{
				return !(base.Business!.ProdForfait ?? true);
			}
			set
			{
				if (value)
				{
					base.Business!.ProdForfait = false;
					RaisePropertyChanged(() => EstForfait);
					RaisePropertyChanged(() => EstNonForfait);
				}
			}
		}

		public List<ElementComboBoxTypeProduit> ListeTypeProduit
        {
			get
			{
				return _ListeTypeProduit;
			}
			set
			{
				if (_ListeTypeProduit != value)
				{
					SetProperty(ref _ListeTypeProduit, value, "ListeTypeProduit");
				}
			}
		}

		public ElementComboBoxTypeProduit? TypeProduitSelectionne
		{
			get
			{
                var list = ListeTypeProduit;
                if (list is null)
                {
                    return null;
                }
                // Picks the entry whose Value equals TypeProduitID, with null matching null, so an
                // unset type selects the blank entry. Returns null when the list is not loaded or
                // no entry matches.
                return list.FirstOrDefault(x =>
                {
                    var value = x.Value;
                    var selectedValue = base.Business.TypeProduitID;

                    if (value.HasValue != selectedValue.HasValue)
                    {
                        return false;
                    }

                    if (!value.HasValue)
                    {
                        return true;
                    }

                    return value.Value == selectedValue.Value;
                });
            }
			set
			{
				// A null selection clears TypeProduitID; any other selection is written only when
				// it differs.
				if (value == null || base.Business.TypeProduitID != value.Value)
				{
					base.Business.TypeProduitID = value?.Value;
					RaisePropertyChanged(() => TypeProduitSelectionne);
				}
			}
		}

		public bool IsInformationsSelected
        {
			get
			{
				return true;
			}
			set
			{
				if (_IsInformationsSelected != value)
				{
					SetProperty(ref _IsInformationsSelected, value, "IsInformationsSelected");
				}
			}
		}

		public async Task SaveProduit()
		{
			// Audit fields are stamped with local time and the current user's name before either
			// API call.
			base.Business.ProdDateMAJ = DateTime.Now;
			base.Business.ProdMAJUtilisateur = ApplicationViewModel.Instance.Session.User.UtilNom;
			// An empty ID means the product was never saved; Business is then replaced with the
			// object ApiCreate returns.
			if (base.Business.ProduitID == Guid.Empty)
			{
				base.Business = await new ApiServiceImpl<Produit>().ApiCreate(base.Business);
			}
			else
			{
				base.Business.Organisme = null;
				await new ApiServiceImpl<Produit>().ApiUpdate(base.Business);
			}
			UserDialogsExtensions.Toast("Produit enregistré", UserDialogsExtensions.eToastType.Ok);
		}

		public async Task LoadTypeProduit()
		{
			UserDialogsExtensions.ShowLoading("Chargement");
			// The blank entry goes first, so index 0 always means no type;
			// IsProduitInternetChecked relies on this.
			List<ElementComboBoxTypeProduit> listTypeProduit = new List<ElementComboBoxTypeProduit>();
			listTypeProduit.Add(new ElementComboBoxTypeProduit
			{
				Libelle = "",
				Value = null
			});
			List<TypeProduit> list = await new ApiServiceImpl<TypeProduit>().ApiGetList();
			list.ForEach(delegate(TypeProduit x)
			{
				listTypeProduit.Add(new ElementComboBoxTypeProduit
				{
					Libelle = x.TypeLibelle,
					Value = x.TypeProduitID
				});
			});
			// The list is assigned once it is fully built, so bindings see a single change.
			ListeTypeProduit = listTypeProduit;
			await UserDialogsExtensions.EndingLoading();
		}

		public IMvxCommand EnregistrerCommand
		{
			get
			{
				return new MvxAsyncCommand(async delegate
				{
					await SafeExecuteAsync(async delegate
					{
						await OnEnregistrer();
					}, "EnregistrerCommand");
				});
			}
		}

		private async Task OnEnregistrer()
		{
			// The loading indicator wraps the save, and the toast raised inside SaveProduit
			// appears before the indicator is dismissed.
			UserDialogsExtensions.ShowLoading("Chargement");
			await SaveProduit();
			await UserDialogsExtensions.EndingLoading();
		}

		public string ProdDateMAJ
		{
			get
			{
				// Formatted as day/month/year; empty when the product has never been stamped.
				if (base.Business.ProdDateMAJ.HasValue)
				{
					return base.Business.ProdDateMAJ.Value.ToString("dd/MM/yyyy");
				}
				return "";
			}
		}

		public string ProdMAJUtilisateur => base.Business.ProdMAJUtilisateur;
    }
}
