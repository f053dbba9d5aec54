/*
 * Edits one line of a tariff grid: a product chosen from a combo list and its HT, TVA and TTC
 * amounts, held as strings for binding and mirrored into the wrapped LigneGrilleTarifaire. Typing
 * an HT recomputes TVA and TTC from the selected product's rate, and typing a TTC works back to HT
 * and TVA. Choosing a product copies that product's own three amounts. Each path writes the other
 * backing fields directly and raises their change notices by hand, so one setter never runs
 * another, and marks HasChanged. Deleting the line is handed to the parent
 * LesGrillesTarifairesDetailViewModel.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires
{
    public class ElementListeLigneGrilleTarifaireViewModel : BaseViewModel
    {
        private LigneGrilleTarifaire _LigneGrilleTarifaire;
        /// <summary>
        /// The setter only replaces the reference and raises no change notice; the amount
        /// properties read and write this object.
        /// </summary>
        public LigneGrilleTarifaire LigneGrilleTarifaire
        {
            get => _LigneGrilleTarifaire;
            set
            {
                if (_LigneGrilleTarifaire != value)
                {
                    _LigneGrilleTarifaire = value;
                }
            }
        }

        private readonly LesGrillesTarifairesDetailViewModel Parent;
        private string _ProdHT;
        private string _ProdTVA;
        private string _ProdTTC;
        private bool _HasChanged;

        private List<ElementComboBoxProduit> _ListeProduits;
        private ElementComboBoxProduit _ProduitSelectionne;

        public ElementListeLigneGrilleTarifaireViewModel(LesGrillesTarifairesDetailViewModel parent, LigneGrilleTarifaire ligneGrilleTarifaire, List<ElementComboBoxProduit> listeProduits)
        {
            Parent = parent;
            LigneGrilleTarifaire = ligneGrilleTarifaire;
            ListeProduits = listeProduits;
            // No match leaves ProduitSelectionne null; the HT and TTC setters then treat its rate
            // as 0.
            _ProduitSelectionne = listeProduits.FirstOrDefault(x => x.Value == LigneGrilleTarifaire.ProduitID);
            RaisePropertyChanged(() => ProduitSelectionne);

            // Amounts from the model are formatted with "F"; a null amount shows as "0" without
            // being written back to the model.
            _ProdHT = LigneGrilleTarifaire.LignMontantHT.HasValue ? LigneGrilleTarifaire.LignMontantHT.Value.ToString("F") : "0";
            RaisePropertyChanged(() => ProdHT);
            _ProdTVA = LigneGrilleTarifaire.LignMontantTVA.HasValue ? LigneGrilleTarifaire.LignMontantTVA.Value.ToString("F") : "0";
            RaisePropertyChanged(() => ProdTVA);
            _ProdTTC = LigneGrilleTarifaire.LignMontantTTC.HasValue ? LigneGrilleTarifaire.LignMontantTTC.Value.ToString("F") : "0";
            RaisePropertyChanged(() => ProdTTC);
            HasChanged = false;
        }
        public string ProdHT
        {

            get => _ProdHT;
            set
            {
                // Ignored when the text is unchanged or does not parse as a float in the current
                // culture. Example with a 20 % rate: HT "100" gives TVA 100 × 0.2 = 20.00 and TTC
                // 120.00.
                if (value != _ProdHT && float.TryParse(value, out var floattest))
                {//Si le HT change
                    var rounded = Math.Round(floattest, 2);
                    _ProdHT = rounded.ToString("F");
                    LigneGrilleTarifaire.LignMontantHT = (decimal)rounded;
                    // TxTVA is a percentage; with no selected product or no rate it counts as 0,
                    // so TVA becomes 0 and TTC equals HT.
                    decimal txTVA = (decimal)(ProduitSelectionne?.TxTVA ?? 0) / 100;
                    LigneGrilleTarifaire.LignMontantTVA = Math.Round((decimal)LigneGrilleTarifaire.LignMontantHT * txTVA, 2);
                    _ProdTVA = ((decimal)LigneGrilleTarifaire.LignMontantTVA).ToString("F");
                    LigneGrilleTarifaire.LignMontantTTC = (LigneGrilleTarifaire.LignMontantHT + LigneGrilleTarifaire.LignMontantTVA);
                    _ProdTTC = ((decimal)LigneGrilleTarifaire.LignMontantTTC).ToString("F");
                    HasChanged = true;

                    // Only TTC and TVA are announced; ProdHT already holds the rounded text.
                    RaisePropertyChanged(() => ProdTTC);
                    RaisePropertyChanged(() => ProdTVA);//notifier les changements
                }
            }
        }
        /// <summary>
        /// Plain setter: a new TVA text updates neither the model nor HT and TTC.
        /// </summary>
        public string ProdTVA
        {
            get => _ProdTVA;
            set
            {
                if (_ProdTVA != value)
                {
                    SetProperty(ref _ProdTVA, value);
                }
            }
        }
        public string ProdTTC
        {

            get => _ProdTTC;
            set
            {
                // Works backward from TTC. Example with a 20 % rate: TTC "120" gives HT 120 / 1.2
                // = 100.00, and TVA is taken as 120 − 100 = 20.00.
                if (value != _ProdTTC && float.TryParse(value, out var floattest))
                {//Si le TTC change
                    var rounded = Math.Round(floattest, 2);
                    _ProdTTC = rounded.ToString("F");
                    LigneGrilleTarifaire.LignMontantTTC = (decimal)rounded;
                    decimal txTVA = (decimal)(ProduitSelectionne?.TxTVA ?? 0) / 100;
                    LigneGrilleTarifaire.LignMontantHT = Math.Round((decimal)LigneGrilleTarifaire.LignMontantTTC / (1 + txTVA), 2);
                    _ProdHT = ((decimal)LigneGrilleTarifaire.LignMontantHT).ToString("F");
                    // TVA is the difference rather than a separately rounded product, so HT + TVA
                    // always equals the entered TTC.
                    LigneGrilleTarifaire.LignMontantTVA = (LigneGrilleTarifaire.LignMontantTTC - LigneGrilleTarifaire.LignMontantHT);
                    _ProdTVA = ((decimal)LigneGrilleTarifaire.LignMontantTVA).ToString("F");
                    HasChanged = true;

                    RaisePropertyChanged(() => ProdHT);
                    RaisePropertyChanged(() => ProdTVA);//notifier les changements
                }
            }
        }
        public bool HasChanged { get => _HasChanged; set { if (_HasChanged != value) { SetProperty(ref _HasChanged, value); } } }
        public List<ElementComboBoxProduit> ListeProduits
        {
            get => _ListeProduits;
            set
            {
                if (_ListeProduits != value)
                {
                    SetProperty(ref _ListeProduits, value);
                }
            }
        }
        public ElementComboBoxProduit ProduitSelectionne
        {
            get => _ProduitSelectionne;
            set
            {
                // A null selection is ignored, so the product cannot be cleared through this
                // setter; ProduitID is written before the field changes.
                if (_ProduitSelectionne != value && value != null)
                {
                    LigneGrilleTarifaire.ProduitID = value.Value;
                    SetProperty(ref _ProduitSelectionne, value);
                    // Copies the product's stored amounts as they are, without applying TxTVA; a
                    // missing amount becomes 0 in the model and "0" in the text. Example: HT 50,
                    // TVA 10, TTC 60 are taken over unchanged.
                    if (decimal.TryParse(value.HT.GetValueOrDefault().ToString(), out var ht))
                    {
                        _ProdHT = value.HT.HasValue ? value.HT.Value.ToString("F") : "0";
                        LigneGrilleTarifaire.LignMontantHT = ht;
                        RaisePropertyChanged(() => ProdHT);
                    }
                    if (decimal.TryParse(value.TVA.GetValueOrDefault().ToString(), out var tva))
                    {
                        _ProdTVA = value.TVA.HasValue ? value.TVA.Value.ToString("F") : "0";
                        LigneGrilleTarifaire.LignMontantTVA = tva;
                        RaisePropertyChanged(() => ProdTVA);
                    }
                    if (decimal.TryParse(value.TTC.GetValueOrDefault().ToString(), out var ttc))
                    {
                        _ProdTTC = value.TTC.HasValue ? value.TTC.Value.ToString("F") : "0";
                        LigneGrilleTarifaire.LignMontantTTC = ttc;
                        RaisePropertyChanged(() => ProdTTC);
                    }
                    HasChanged = true;
                }
            }
        }

        public IMvxCommand SupprimerLigneGrilleTarifaireCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            await SupprimerLigneGrilleTarifaire();
        }, nameof(SupprimerLigneGrilleTarifaireCommand)));
        /// <summary>
        /// Shows the loading dialog, waits 500 ms, runs the parent's removal of this row on a
        /// thread-pool task, then closes the dialog.
        /// </summary>
        private async Task SupprimerLigneGrilleTarifaire()
        {
            UserDialogsExtensions.ShowLoading("Suppression");
            await Task.Delay(500);
            await Task.Run(() => Parent.SupprimerLigneGrilleTarifaire(this));
            await UserDialogsExtensions.EndingLoading();
        }

        /// <summary>
        /// Null when no product is selected.
        /// </summary>
        public string Libelle => ProduitSelectionne?.Libelle;
    }

    /// <summary>
    /// Combo item for a product. Value is the product ID matched against
    /// LigneGrilleTarifaire.ProduitID. HT, TVA and TTC are copied into the line on selection, and
    /// TxTVA is the percentage used when HT or TTC is typed.
    /// </summary>
    public class ElementComboBoxProduit
    {
        public decimal? HT { get; set; }
        public string Libelle { get; set; }
        public decimal? TTC { get; set; }
        public decimal? TVA { get; set; }
        public double? TxTVA { get; set; }
        public Guid Value { get; set; }
    }
}
