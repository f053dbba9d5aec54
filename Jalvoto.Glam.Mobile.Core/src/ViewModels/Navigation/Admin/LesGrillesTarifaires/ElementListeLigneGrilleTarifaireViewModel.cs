/*
 * Backs one editable line of a price grid: a product choice plus net (HT), VAT and gross (TTC)
 * amounts, held as text for the view and mirrored into the wrapped LigneGrilleTarifaire. Editing
 * the net amount derives VAT and gross from the selected product's rate. Editing the gross derives
 * net and VAT. Choosing a product copies that product's three amounts. Every such edit sets
 * HasChanged, which the constructor clears after loading, and removal is delegated to the detail
 * view model that owns the line.
 */
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires
{
    public class ElementListeLigneGrilleTarifaireViewModel : Base.BaseViewModel
    {
        #region Variables privées

        /// <summary>
        /// The wrapped line; the amount and product setters write straight into it, so the object
        /// passed to the constructor is changed in place.
        /// </summary>
        private LigneGrilleTarifaire _LigneGrilleTarifaire;

        private LesGrillesTarifairesDetailViewModel Parent;

        /// <summary>
        /// Text shown for net, VAT and gross, formatted with "F" after each accepted edit.
        /// </summary>
        private string _ProdHT;
        private string _ProdTVA;
        private string _ProdTTC;
        private bool _HasChanged;
        private List<ElementComboBoxProduit> _ListeProduits;
        private ElementComboBoxProduit _ProduitSelectionne;

        #endregion Variables privées

        #region Propriétés

        public LigneGrilleTarifaire LigneGrilleTarifaire
        {
            get { return _LigneGrilleTarifaire; }
            set
            {
                if (_LigneGrilleTarifaire != value)
                {
                    _LigneGrilleTarifaire = value;
                }
            }
        }

        #endregion Propriétés

        #region Constructeurs

        public ElementListeLigneGrilleTarifaireViewModel(LesGrillesTarifairesDetailViewModel parent, LigneGrilleTarifaire ligneGrilleTarifaire, List<ElementComboBoxProduit> listeProduits)
        {
            Parent = parent;
            LigneGrilleTarifaire = ligneGrilleTarifaire;
            ListeProduits = listeProduits;

            // Assigns the backing field rather than the setter, so loading neither overwrites the
            // line's stored amounts with the product's defaults nor marks the line changed; no
            // matching product leaves the selection null.
            _ProduitSelectionne = listeProduits.FirstOrDefault(x => x.Value == LigneGrilleTarifaire.ProduitID);
            RaisePropertyChanged(() => ProduitSelectionne);

            // A missing amount shows as "0" while the model value stays null.
            _ProdHT = LigneGrilleTarifaire.LignMontantHT.HasValue ? LigneGrilleTarifaire.LignMontantHT.Value.ToString("F") : "0";
            RaisePropertyChanged(() => ProdHT);

            _ProdTVA = LigneGrilleTarifaire.LignMontantTVA.HasValue ? LigneGrilleTarifaire.LignMontantTVA.Value.ToString("F") : "0";
            RaisePropertyChanged(() => ProdTVA);

            _ProdTTC = LigneGrilleTarifaire.LignMontantTTC.HasValue ? LigneGrilleTarifaire.LignMontantTTC.Value.ToString("F") : "0";
            RaisePropertyChanged(() => ProdTTC);

            // Reset last so the initial load never counts as a user change.
            HasChanged = false;
        }

        #endregion Constructeurs

        #region Propriétés de binding

        public string ProdHT
        {
            get { return _ProdHT; }
            set
            {
                // Text that does not parse as a number is ignored, leaving both the text and the
                // model amounts as they were.
                if (value != _ProdHT)
                {
                    float montantHT = 0;
                    if (float.TryParse(value, out montantHT))
                    {
                        // The input is parsed as a float and rounded to two places before it
                        // becomes the decimal net amount.
                        double finalMontajtHT = Math.Round(montantHT, 2);
                        _ProdHT = finalMontajtHT.ToString("F");
                        LigneGrilleTarifaire.LignMontantHT = ((decimal)(finalMontajtHT));
                        // A missing product or a product without a rate is treated as 0 %, so VAT
                        // becomes 0 and gross equals net.
                        decimal TvaRatio = (decimal)((ProduitSelectionne?.TxTVA ?? 0.00) / 100);
                        // Example: with a product rate of 20, entering 100 gives a ratio of 0.20,
                        // VAT of 20.00 and gross of 120.00.
                        LigneGrilleTarifaire.LignMontantTVA = Math.Round((LigneGrilleTarifaire.LignMontantHT.Value * TvaRatio), 2);
                        _ProdTVA = LigneGrilleTarifaire.LignMontantTVA.Value.ToString("F");

                        LigneGrilleTarifaire.LignMontantTTC = LigneGrilleTarifaire.LignMontantHT + LigneGrilleTarifaire.LignMontantTVA;
                        _ProdTTC = LigneGrilleTarifaire.LignMontantTTC.Value.ToString("F");

                        HasChanged = true;
                        // Only the two derived fields are announced here; the net text was already
                        // replaced in its backing field.
                        RaisePropertyChanged(() => ProdTTC);
                        RaisePropertyChanged(() => ProdTVA);
                    }
                }
            }
        }

        /// <summary>
        /// Plain text holder; VAT typed here is not recomputed into the other amounts or into the
        /// model.
        /// </summary>
        public string ProdTVA
        {
            get { return _ProdTVA; }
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
            get { return _ProdTTC; }
            set
            {
                if (value != _ProdTTC)
                {
                    float montantTTC = 0;
                    if (float.TryParse(value, out montantTTC))
                    {
                        double finalMontajtTTC = Math.Round(montantTTC, 2);
                        _ProdTTC = finalMontajtTTC.ToString("F");
                        LigneGrilleTarifaire.LignMontantTTC = ((decimal)(finalMontajtTTC));
                        // Same rule as the net setter: no product or no rate means 0 %, so net
                        // equals gross.
                        decimal TvaRatio = (decimal)((ProduitSelectionne?.TxTVA ?? 0.00) / 100);

                        // Net is gross divided by one plus the rate, rounded to two places, and
                        // VAT is the remainder, so net plus VAT always equals gross; with a rate
                        // of 20, entering 120 gives net 100.00 and VAT 20.00.
                        LigneGrilleTarifaire.LignMontantHT = Math.Round((LigneGrilleTarifaire.LignMontantTTC.Value / ((Decimal.One) + TvaRatio)), 2);
                        _ProdHT = LigneGrilleTarifaire.LignMontantHT.Value.ToString("F");

                        LigneGrilleTarifaire.LignMontantTVA = LigneGrilleTarifaire.LignMontantTTC - LigneGrilleTarifaire.LignMontantHT;
                        _ProdTVA = LigneGrilleTarifaire.LignMontantTVA.Value.ToString("F");

                        HasChanged = true;
                        RaisePropertyChanged(() => ProdHT);
                        RaisePropertyChanged(() => ProdTVA);
                    }
                }
            }
        }

        /// <summary>
        /// Set by every accepted amount edit and product change; nothing in this class clears it
        /// after the constructor.
        /// </summary>
        public bool HasChanged
        {
            get { return _HasChanged; }
            set
            {
                if (_HasChanged != value)
                {
                    SetProperty(ref _HasChanged, value);
                }
            }
        }


        public List<ElementComboBoxProduit> ListeProduits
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

        public ElementComboBoxProduit ProduitSelectionne
        {
            get { return _ProduitSelectionne; }
            set
            {
                // A null selection is ignored, so the view cannot clear the product; the product
                // ID is written to the line before the change notification.
                if (_ProduitSelectionne != value && value != null)
                {
                    LigneGrilleTarifaire.ProduitID = value.Value;
                    SetProperty(ref _ProduitSelectionne, value);

                    // Each amount is parsed back from its text form, and when it parses, the
                    // product's value replaces the line's and the new text is announced.
                    decimal HT = 0.00M;
                    // A missing product amount is read as 0.
                    if (Decimal.TryParse(value.HT.GetValueOrDefault().ToString(), out HT))
                    {
                        // A missing product amount shows as "0" and stores 0 in the model.
                        _ProdHT = value.HT.HasValue ? value.HT.Value.ToString("F") : "0";
                        LigneGrilleTarifaire.LignMontantHT = HT;
                        RaisePropertyChanged(() => ProdHT);
                    }

                    decimal TVA = 0.00M;
                    if (Decimal.TryParse(value.TVA.GetValueOrDefault().ToString(), out TVA))
                    {
                        _ProdTVA = value.TVA.HasValue ? value.TVA.Value.ToString("F") : "0";
                        LigneGrilleTarifaire.LignMontantTVA = TVA;
                        RaisePropertyChanged(() => ProdTVA);
                    }

                    decimal TTC = 0.00M;
                    if (Decimal.TryParse(value.TTC.GetValueOrDefault().ToString(), out TTC))
                    {
                        _ProdTTC = value.TTC.HasValue ? value.TTC.Value.ToString("F") : "0";
                        LigneGrilleTarifaire.LignMontantTTC = TTC;
                        RaisePropertyChanged(() => ProdTTC);
                    }

                    HasChanged = true;
                }
            }
        }

        #endregion Propriétés de binding

        #region Commandes

        public IMvxCommand SupprimerLigneGrilleTarifaireCommand
        {
            get { return new MvvmCross.Commands.MvxCommand(SupprimerLigneGrilleTarifaire); }
        }

        /// <summary>
        /// Shows a loading dialog, waits half a second, then runs the parent's removal of this line
        /// on a thread-pool thread; the dialog is dismissed when the using block ends.
        /// </summary>
        private async void SupprimerLigneGrilleTarifaire()
        {
            using (var loading = Acr.UserDialogs.UserDialogs.Instance.Loading("Suppression"))
            {
                loading.Show();
                await Task.Delay(500);
                await Task.Run(() =>
                {
                    this.Parent.SupprimerLigneGrilleTarifaire(this);
                });
            }
        }

        #endregion Commandes


        #region Label
        /// <summary>
        /// Null when no product is selected, including when the line's product ID matched no entry
        /// at construction.
        /// </summary>
        public string Libelle
        {
            get { return ProduitSelectionne?.Libelle; }
        }
        #endregion Label

    }
    /// <summary>
    /// One product entry for the picker: Value is the product ID matched against the line, HT, TVA
    /// and TTC are the amounts copied on selection, and TxTVA is a percentage that the amount
    /// setters divide by 100.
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
