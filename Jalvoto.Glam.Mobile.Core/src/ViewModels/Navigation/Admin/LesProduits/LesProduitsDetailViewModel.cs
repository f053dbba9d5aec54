/*
 * Drives the screen that creates or edits one product, held in Business: each bound property reads
 * or writes a field of that Produit and raises change notifications for the values that depend on
 * it. Initialize loads the product types first, because both the type picker and the internet
 * toggle read that list. It then fills in defaults when ProduitID is the empty Guid, which marks a
 * product not yet saved. The three amounts are kept in step through the VAT rate: editing HT or
 * TTC recomputes the others, and changing the rate recomputes from HT. Saving sends a create or an
 * update, decided by the same empty-Guid test.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions;
using Jalvoto.Glam.Mobile.Core.Attributes;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits
{
    /// <summary>
    /// One picker entry: the label shown and the type ID it stands for, with a null Value for the
    /// blank "no type" entry.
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

            await LoadTypeProduit();
            // New product defaults are active, all amounts zero, no VAT, and the signed-in user's
            // organisme. MontantHT is set before IsAucuneTVA, so the recompute triggered by the
            // rate change starts from a zero HT.
            if (Business.ProduitID == Guid.Empty)
            {
                IsActifChecked = true;
                MontantHT = "0";
                MontantTVA = "0";
                MontantTTC = "0";
                IsAucuneTVA = true;
                Business.OrganismeID = ApplicationViewModel.Instance.Session.User.OrganismeID;
            }
            IsInformationsSelected = true;
            List<string> ls = new List<string>() { "Informations" };
            InitOnglets(ls);

            IsMajEnCours = false;
        }

        /// <summary>
        /// Rebuilds TVA and TTC from the HT text, with the rate as a percentage: HT 100 at rate 20
        /// gives TVA 20 and TTC 120. A null rate counts as zero. Because it parses the "0.00" text
        /// from the MontantHT getter, the HT written back is rounded to two decimals. Text that
        /// does not parse leaves every amount unchanged.
        /// </summary>
        private void UpdateMontantsFromMontantHT()
        {
            if (double.TryParse(MontantHT, out double newMontantHT))
            {
                var newMontantTVA = newMontantHT * ((Business.ProdTxTVA ?? 0) / 100);
                var newMontantTTC = newMontantHT + newMontantTVA;

                Business.ProdMontantHT = (decimal?)newMontantHT;
                Business.ProdMontantTVA = (decimal?)newMontantTVA;
                Business.ProdMontantTTC = (decimal?)newMontantTTC;

                // MontantHT is not raised again, because this only runs after HT was edited or the
                // rate changed, and neither alters HT's formatted text.
                RaisePropertyChanged(() => MontantTVA);
                RaisePropertyChanged(() => MontantTTC);
            }
        }

        /// <summary>
        /// Reverses the HT path: TTC 120 at rate 20 gives HT 120 / 1.2 = 100, and TVA is then taken
        /// as the difference, 20. As a result, HT plus TVA matches the TTC entered.
        /// </summary>
        private void UpdateMontantsFromMontantTTC()
        {
            if (double.TryParse(MontantTTC, out double newMontantTTC))
            {
                var newMontantHT = newMontantTTC/ (1 + Business.ProdTxTVA / 100);
                var newMontantTVA = newMontantTTC - newMontantHT;

                Business.ProdMontantTTC = (decimal?)newMontantTTC;
                Business.ProdMontantTVA = (decimal?)newMontantTVA;
                Business.ProdMontantHT = (decimal?)newMontantHT;

                RaisePropertyChanged(() => MontantHT);
                RaisePropertyChanged(() => MontantTVA);
            }
        }

        public string Reference
        {
            get { return Business.ProdReference; }

            set
            {
                if (Business.ProdReference != value)
                {
                    Business.ProdReference = value;
                    RaisePropertyChanged(() => Reference);
                }
            }
        }

        public string Libelle
        {
            get { return Business.ProdLibelle; }

            set
            {
                if (Business.ProdLibelle != value)
                {
                    Business.ProdLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        public string LibellePluriel
        {
            get { return Business.ProdLibellePluriel; }

            set
            {
                if (Business.ProdLibellePluriel != value)
                {
                    Business.ProdLibellePluriel = value;
                    RaisePropertyChanged(() => LibellePluriel);
                }
            }
        }

        /// <summary>
        /// Each amount is exposed as text with two decimals, and each setter compares against that
        /// formatted text, so typing "10" over "10.00" still counts as a change.
        /// </summary>
        public string MontantHT
        {
            get { return Business?.ProdMontantHT?.ToString("0.00"); }

            set
            {
                if (MontantHT != value)
                {
                    // If the text is not a number, the stored HT stays as it was, and the
                    // recompute below then works from that old value.
                    if (decimal.TryParse(value, out var idob))
                    {
                        Business.ProdMontantHT = idob;
                    }
                    UpdateMontantsFromMontantHT();
                }
            }
        }

        public string MontantTVA
        {
            get { return Business?.ProdMontantTVA?.ToString("0.00"); }

            set
            {
                // Editing TVA directly stores it without touching HT or TTC, so the three amounts
                // can disagree until HT or TTC is edited again.
                if (MontantTVA != value)
                {
                    if (decimal.TryParse(value, out var idob))
                    {
                        Business.ProdMontantTVA = idob;
                    }
                    RaisePropertyChanged(() => MontantTVA);
                }
            }
        }
        public string MontantTTC
        {
            get { return Business?.ProdMontantTTC?.ToString("0.00"); }

            set
            {
                if (MontantTTC != value)
                {
                    if (decimal.TryParse(value, out var idob))
                    {
                        Business.ProdMontantTTC = idob;
                    }
                    // Recomputes HT and TVA from the stored TTC, which goes through the same
                    // two-decimal text round trip as the HT path.
                    UpdateMontantsFromMontantTTC();                  
                }
            }
        }

        public string ComptaCompte
        {
            get { return Business.ProdComptaCompte; }

            set
            {
                if (Business.ProdComptaCompte != value)
                {
                    Business.ProdComptaCompte = value;
                    RaisePropertyChanged(() => ComptaCompte);
                }
            }
        }

        public string ComptaCompteAnalytique
        {
            get { return Business.ProduitComptaCompteAnalytique; }

            set
            {
                if (Business.ProduitComptaCompteAnalytique != value)
                {
                    Business.ProduitComptaCompteAnalytique = value;
                    RaisePropertyChanged(() => ComptaCompteAnalytique);
                }
            }
        }

        /// <summary>
        /// IsAucuneTVA and IsTauxNormal act as a pair of radio options: each setter acts only on
        /// true, and both raise both properties so the other option unchecks. A rate that is
        /// neither zero nor the normal rate leaves both options false.
        /// </summary>
        public bool IsAucuneTVA
        {
            get { return Business.ProdTxTVA == 0; }

            set
            {
                if (value)
                {
                    Business.ProdTxTVA = 0;
                    // Amounts are recomputed from HT, so HT stays fixed while TVA and TTC follow
                    // the new rate.
                    UpdateMontantsFromMontantHT();
                    RaisePropertyChanged(() => IsAucuneTVA);
                    RaisePropertyChanged(() => IsTauxNormal);
                }
            }
        }

        public bool IsTauxNormal
        {
            get { return Business.ProdTxTVA == ApplicationViewModel.Instance.TauxNormalTVA; }

            set
            {
                // Unlike IsAucuneTVA, this setter skips the recompute when the rate is already the
                // normal one.
                if (value && Business.ProdTxTVA != ApplicationViewModel.Instance.TauxNormalTVA)
                {
                    Business.ProdTxTVA = ApplicationViewModel.Instance.TauxNormalTVA;
                    UpdateMontantsFromMontantHT();
                    RaisePropertyChanged(() => IsAucuneTVA);
                    RaisePropertyChanged(() => IsTauxNormal);
                }
            }
        }

        /// <summary>
        /// No change notification is raised here, and no other property in this view model reads
        /// ProdActif.
        /// </summary>
        public bool? IsActifChecked
        {
            get { return Business.ProdActif; }

            set
            {
                if (Business.ProdActif != value)
                {
                    Business.ProdActif = value;
                }
            }
        }

        public bool? IsProduitInternetChecked
        {
            get { return Business.ProdEstProduitInternet; }

            set
            {
                // A null from the view is ignored. Changing the flag resets the type to the first
                // list entry, which LoadTypeProduit always makes the blank one, so TypeProduitID
                // becomes null. The list must be loaded first, because First throws on a null or
                // empty list.
                if (value != null && value != Business.ProdEstProduitInternet)
                {
                    Business.ProdEstProduitInternet = value.Value;
                    TypeProduitSelectionne = ListeTypeProduit.First();
                    RaisePropertyChanged(() => IsProduitInternetChecked);
                }
            }
        }

		public int ProdNombreClassements
		{
			get { return Business.ProdNombreClassements ?? 0; }

			set
			{
				if (Business.ProdNombreClassements != value)
                {
                    Business.ProdNombreClassements = value;
                    RaisePropertyChanged(() => ProdNombreClassements);
                }
            }
        }

        public bool EstForfait
        {
            // A null ProdForfait counts as a package, so a new product shows EstForfait checked.
            // As with the VAT pair, these two setters act only on true and raise both properties.
            get { return Business.ProdForfait ?? true; }

            set
            {
                if (value)
                {
                    Business.ProdForfait = true;
                    RaisePropertyChanged(() => EstForfait);
                    RaisePropertyChanged(() => EstNonForfait);
                }
            }
        }

        public bool EstNonForfait
        {
            get { return !(Business.ProdForfait ?? true); }

            set
            {
                if (value)
                {
                    Business.ProdForfait = false;
                    RaisePropertyChanged(() => EstForfait);
                    RaisePropertyChanged(() => EstNonForfait);
                }
            }
        }

        public List<ElementComboBoxTypeProduit> ListeTypeProduit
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

        public ElementComboBoxTypeProduit TypeProduitSelectionne
        {
            // A null TypeProduitID matches the blank entry, whose Value is null. An ID that is
            // missing from the list gives null, so the picker shows no selection.
            get { return ListeTypeProduit?.FirstOrDefault(x => x.Value == Business.TypeProduitID); }

            set
            {
                // A null value always clears the type ID and raises the notification; any other
                // entry is applied only when its ID differs from the current one.
                if (value == null || value.Value != Business.TypeProduitID)
                {
                    Business.TypeProduitID = value?.Value;
                    RaisePropertyChanged(() => TypeProduitSelectionne);
                }
            }
        }

        public bool IsInformationsSelected
        {
            get { return true; }

            set
            {
                if (_IsInformationsSelected != value)
                {
                    SetProperty(ref _IsInformationsSelected, value);
                }
            }
        }

        public async Task SaveProduit()
        {


            // The date and the user's UtilNom are stamped on every save, before the create or
            // update is sent.
            Business.ProdDateMAJ = DateTime.Now;
            Business.ProdMAJUtilisateur = ApplicationViewModel.Instance.Session.User.UtilNom;

            if (Business.ProduitID == Guid.Empty)
            {
                ApiServiceImpl<Produit> ws = new ApiServiceImpl<Produit>();
                // Business is replaced by the product the API returns, so it carries its new
                // ProduitID and a second save goes through the update branch.
                Business = await ws.ApiCreate(Business);
            }
            else
            {
                // The Organisme object is set to null before the update is sent; OrganismeID is
                // left as it was.
                Business.Organisme = null;
                ApiServiceImpl<Produit> ws = new ApiServiceImpl<Produit>();
                await ws.ApiUpdate(Business);
            }


            "Produit enregistré".Toast();
        }

        public async Task LoadTypeProduit()
        {
          
            

            // The loading dialog is hidden when the using block ends, including when the API call
            // throws.
            using (var loading = UserDialogs.Instance.Loading("Chargement"))
            {
                loading.Show();
                var listTypeProduit = new List<ElementComboBoxTypeProduit>();

                // The blank entry with a null Value comes first, so the picker can show "no type"
                // and IsProduitInternetChecked can reset to it. The API's types follow in the
                // order they are returned.
                listTypeProduit.Add(new ElementComboBoxTypeProduit { Libelle = "", Value = null });

				(await new ApiServiceImpl<TypeProduit>().ApiGetList())
                    .ForEach(x =>
                    listTypeProduit.Add(new ElementComboBoxTypeProduit
                    { Libelle = x.TypeLibelle, Value = x.TypeProduitID }));

                // The list is assigned in one step, so bound views are notified once per load.
                ListeTypeProduit = listTypeProduit;
            }
        }

        public IMvxCommand EnregistrerCommand
        {
            get { return new MvxCommand(OnEnregistrer); }
        }

        /// <summary>
        /// This async void handler catches any exception from the save and shows its message in an
        /// alert, after the using block has already hidden the loading dialog; nothing is rethrown.
        /// </summary>
        private async void OnEnregistrer()
        {
            try
            {
                using (UserDialogs.Instance.Loading("Enregistrement"))
                {
                    await SaveProduit();
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert(ex.Message);
            }
        }

        public string ProdDateMAJ
        {
            get
            {
                // The date is shown as day/month/year, and is empty when no update date is set.
                if (Business.ProdDateMAJ != null)
                {
                    return Business.ProdDateMAJ.Value.ToString("dd/MM/yyyy");
                }

                return "";
            }
        }

        public string ProdMAJUtilisateur
        {
            get { return Business.ProdMAJUtilisateur; }
        }
    }
}
