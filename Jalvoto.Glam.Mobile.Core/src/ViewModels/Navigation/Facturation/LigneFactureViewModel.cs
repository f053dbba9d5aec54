/*
 * Wraps one invoice line DTO (Business) for editing and keeps it in step with the FactureViewModel
 * that supplies products, visits, furniture, the line list and the invoice totals. A line is
 * either top level, with Parente null, or a visit child line held in its parent's LesVisites.
 * Choosing a product copies its reference, label, unit price and VAT rate into the DTO, switches
 * the label between singular and plural, recomputes the line amounts and then the invoice totals.
 * Selecting a visit on a package line adds a child line for that visit, up to the product's number
 * of classements. Changing the quantity or the unit price follows the same recalculation path.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Moteur;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
    public class LigneFactureViewModel : BaseViewModel<LigneFactureDTO>
    {
        /// <summary>
        /// Must be set before any binding reads this line, since most getters and every
        /// recalculation go through it.
        /// </summary>
        public FactureViewModel FactureVM { get; set; }
        public LigneFactureViewModel Parente { get; set; }
        /// <summary>
        /// Child visit lines of a package product; their count is checked against
        /// ProdNombreClassements in PeutAjouterVisite.
        /// </summary>
        public ObservableCollection<LigneFactureViewModel> LesVisites { get; set; }
            = new ObservableCollection<LigneFactureViewModel>();

        public LigneFactureViewModel(LigneFactureDTO oLigneFacture
            , FactureViewModel factureVM
            , LigneFactureViewModel parente = null
            )
        {
            FactureVM = factureVM;

            Business = oLigneFacture;
            // Only lines built with a parent take their visit id from the DTO; OnAjoutVisite
            // passes null here and sets Parente and VisiteIDTmp through the initializer instead.
            if (parente != null)
            {
                this.VisiteIDTmp = oLigneFacture.VisiteID;
                this.Parente = parente;
            }
        }

        public bool EstModifiableHorsReglee
        {
            get { return FactureVM.EstModifiableHorsReglee; }
        }

        public string produitAsString
        {
            get { return Business.ProduitNom; }
        }

        public ICollection<Produit> LesProduits
        {
            get { return FactureVM.LesProduits; }
        }

        public bool ProduitEstModifiable
        {
            get { return this.Produit == null; }
        }

        public Produit Produit
        {
            get
            {
                // A null ProduitID is looked up as Guid.Empty, so a line without a product
                // normally resolves to null.
                return FactureVM.LesProduits.FirstOrDefault(p => p.ProduitID == (Business.ProduitID ?? Guid.Empty));
            }
            set
            {
                // Reassigning the product already chosen does nothing, which keeps any price or
                // label the user has edited.
                if (this.Produit != value)
                {
                    if (value != null)
                    {
                        // ProduitID is written first so that Produit already returns the new
                        // product when the LignLibelle setter below strips its reference prefix.
                        Business.ProduitID = value.ProduitID;
                        Business.LignReference = value.ProdReference;
                        this.LignLibelle = value.ProdLibelle;
                        Business.LignPUHT = value.ProdMontantHT;
                        Business.LignTauxTVA = value.ProdTxTVA;
                    }
                    else
                    {
                        Business.ProduitID = null;
                        Business.LignReference = null;
                        this.LignLibelle = null;
                        Business.LignPUHT = null;
                        Business.LignTauxTVA = null;
                    }
                    // The label is checked for plural after the catalog label has been copied, so
                    // a quantity of 3 turns it into ProdLibellePluriel straight away.
                    this.MiseAJourLibelle();
                    this.CalculerTVA();
                    this.RaisePropertyChangedWithTrace(() => this.Produit);
                    this.RaisePropertyChangedWithTrace(() => this.Reference);
                    this.RaisePropertyChangedWithTrace(() => this.ProduitEstModifiable);
                    this.RaisePropertyChangedWithTrace(() => this.LignPUHT);
                    this.RaisePropertyChangedWithTrace(() => this.LignMontantTTC);
                    this.RaisePropertyChangedWithTrace(() => this.AfficherBlocAjouter);
                    this.RaisePropertyChangedWithTrace(() => this.AfficherBlocVisites);
                    this.RaisePropertyChangedWithTrace(() => this.PeutAjouterVisite);
                }

            }
        }

        public LigneFactureDTO LigneFactureDto
        {
            get
            {
                return this.Business;
            }
        }

        public string LignLibelle
        {
            get
            {
                return Business.LignLibelle;
            }
            set
            {
                if (this.LignLibelle != value)
                {
                    this.Business.LignLibelle = value;
                    if (this.Produit != null && value != null && !string.IsNullOrEmpty(this.Produit.ProdReference))
                    {
                        // Removes the product reference only when it is followed by whitespace at
                        // the start of the label; for reference "R1", "R1 Nettoyage" becomes
                        // "Nettoyage", while "Nettoyage R1" is left as it is.
                        this.Business.LignLibelle = Regex.Replace(value, "^" + Regex.Escape(this.Produit.ProdReference) + "\\s", "");
                    }
                    this.RaisePropertyChangedWithTrace(() => this.LignLibelle);
                }
            }
        }

        public string Reference
        {
            get
            {
                if (Produit == null)
                {
                    return null;
                }
                else
                {
                    return Produit.ProdReference;
                }
            }
        }

        public string LignPUHT
        {
            get
            {
                if (Business.LignPUHT == null)
                {
                    return null;
                }
                // The price is shown with two decimals in the current culture, so 12.5 displays as
                // "12.50" or "12,50".
                return Business.LignPUHT.Value.ToString("0.00");
            }
            set
            {
                if (this.LignPUHT != value)
                {
                    // Dots and commas become the current culture's decimal separator before parsing,
                    // so "12.50" and "12,50" both parse as 12.5; unparsable text is ignored and the
                    // old price kept.
                    if (decimal.TryParse(value.Replace(".", ",").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out decimal res))
                    {
                        // The totals change only when the text parses; CalculerTVA then recomputes
                        // the line and the invoice.
                        Business.LignPUHT = res;
                        this.CalculerTVA();
                    }
                }
            }
        }

        public string LignMontantTTC
        {
            get
            {
                if (Business.LignMontantTTC == null)
                {
                    return null;
                }
                // "c" formats the amount as currency in the current culture.
                return Business.LignMontantTTC.Value.ToString("c");
            }
        }

        public string LignMontantHT
        {
            get
            {
                if (Business.LignMontantHT == null)
                {
                    return null;
                }
                return Business.LignMontantHT.Value.ToString("c");
            }
        }
        public string LignTVA
        {
            get
            {
                if (Business.LignTVA == null)
                {
                    return null;
                }
                return Business.LignTVA.Value.ToString("c");
            }
        }

        public double? LignQte
        {
            get { return Business.LignQte; }
            set
            {
                if (LignQte != value)
                {
                    // Clearing the quantity stores 0, so the getter then returns 0 rather than
                    // null.
                    Business.LignQte = value ?? 0;
                    this.RaisePropertyChangedWithTrace(() => LignQte);
                    this.MiseAJourLibelle();
                    CalculerTVA();
                }
            }
        }

        /// <summary>
        /// Walks up the Parente chain, so a visit child line reports the product of its top-level
        /// line.
        /// </summary>
        public Produit ProduitLigne
        {
            get
            {
                if (Parente == null)
                {
                    return this.Produit;
                }
                else
                {
                    return Parente.ProduitLigne;
                }
            }
        }

        private void OnAjoutVisite()
        {
            // The counter is raised before the lookups, so it advances even when no child line is
            // added.
            FactureVM.IndiceNouvelleLigneForfait++;

            var visite = this.FactureVM.LesVisites
                .FirstOrDefault(x => x.VisiteID == this.VisiteIDTmp);

            if (visite != null)
            {
                // A child line is added only if both the visit and a furniture entry that contains
                // it are found.
                var meuble = FactureVM.ListMeuble.FirstOrDefault(x => x.Visites.Any(y => y.VisiteID == this.VisiteIDTmp));

                if (meuble != null)
                {
                    // The child links to this line through LignParenteID and shares its invoice
                    // and product; the visit details come back joined with " - ", which is turned
                    // into line breaks.
                    var ligneTemp = new LigneFactureDTO()
                    {
                        LigneFactureID = FactureVM.IndiceNouvelleLigneForfait,
                        LignParenteID = this.Business.LigneFactureID,
                        VisiteID = VisiteIDTmp,
                        LignLibelleDetail = FactureVM.GetInfosVisite(visite, meuble).Replace(" - ", Environment.NewLine),
                        FactureID = this.Business.FactureID,
                        ProduitID = this.Business.ProduitID
                    };

                    this.LesVisites.Add(new LigneFactureViewModel(ligneTemp, this.FactureVM, null) { Parente = this, VisiteIDTmp = this.VisiteIDTmp });

                    this.RaisePropertyChanged(() => this.LesVisites);
                }
            }
        }

        public Guid? VisiteIDTmp { get; set; }


        public FactureVisiteDto _VisiteSelectionnee { get; set; }

        /// <summary>
        /// Returns a visit only for lines carrying VisiteIDTmp, which in practice means child
        /// lines.
        /// </summary>
        public FactureVisiteDto VisiteSelectionnee
        {
            get
            {
                if (VisiteIDTmp != null)
                {
                    return FactureVM.LesVisites.FirstOrDefault(x => x.VisiteID == VisiteIDTmp);
                }
                return null;
            }
            set
            {
                // On a parent line, the chosen visit id is held only long enough for OnAjoutVisite
                // to read it and is then cleared, so picking a visit acts as "add this visit" and
                // the picker keeps no selection.
                if (Business.VisiteID != value.VisiteID)
                {
                    VisiteIDTmp = value.VisiteID;
                    OnAjoutVisite();
                    VisiteIDTmp = null;
                }
            }
        }

        public bool EstSupprimable
        {
            // Only visit child lines can be deleted with this flag, and only while the invoice is
            // editable.
            get { return FactureVM.EstModifiableHorsReglee && Parente != null; }
        }

        public bool AfficherBlocVisites
        {
            get
            {
                // Un produit non forfait ne doit pas afficher de blocs de visites
                if (Produit == null || Produit.EstNonForfait)
                {
                    return false;
                }
                return true;
            }
        }

        public bool AfficherBlocAjouter
        {
            get
            {
                // Un produit non forfait doit afficher une désignation lui aussi
                if (Produit == null || Produit.EstNonForfait)
                {
                    return true;
                }
                return PeutAjouterVisite;
            }
        }

        public bool PeutAjouterVisite
        {
            get
            {
                if (!EstModifiableHorsReglee) { return false; }
                if (Produit == null) { return false; }
                if (Produit.EstNonForfait) { return false; }
                var nombreClassement = LesVisites.Count();
                var nbrClassementProduit = Produit.ProdNombreClassements ?? 0;

                // For example, 3 classements with 2 visits added gives true, and a product with no
                // classement count (null, treated as 0) gives false.
                return nombreClassement < nbrClassementProduit;
            }
        }

        public IMvxCommand SupprimerVisite
        {
            get
            {
                return new MvxCommand(() => this.OnSupprimerVisite());
            }
        }

        private void OnSupprimerVisite()
        {
            // Parente must be set, so this command belongs to child lines; the line is removed
            // from its parent's collection only.
            Parente.LesVisites.Remove(this);
            RaisePropertyChanged(() => this.LesVisites);
        }
        public IMvxCommand SupprimerLigne
        {
            get
            {
                return new MvxCommand(() => this.OnSupprimerLigneFacture());
            }
        }

        public void OnSupprimerLigneFacture()
        {
            // A line's visit children are removed from the invoice list along with the line
            // itself, then the totals are recomputed.
            foreach (var l in LesVisites)
            {
                FactureVM.LesLignesFactures.Remove(l);
            }
            FactureVM.LesLignesFactures.Remove(this);
            this.FactureVM.CalculerTotaux();
        }

        private void CalculerTVA()
        {
            // The VAT rate is a percentage, so it is divided by 100; for example a unit price of
            // 50, a quantity of 2 and a rate of 20 give 100 excluding tax, 20 VAT and 120
            // including tax.
            var tauxTVA = 100;

            if (Produit != null)
            {
                // When the unit price still equals the catalog price, the product's own stored HT,
                // VAT and TTC amounts are multiplied by the quantity. Otherwise the VAT is
                // recomputed from the rate, and the quantity must not be null on either path.
                if (Business.LignPUHT == Produit.ProdMontantHT)
                {
                    Business.LignMontantHT = Convert.ToDecimal(Produit.ProdMontantHT * (decimal)Business.LignQte.Value);
                    Business.LignTVA = Convert.ToDecimal(Produit.ProdMontantTVA * (decimal)Business.LignQte.Value);
                    Business.LignMontantTTC = Convert.ToDecimal(Produit.ProdMontantTTC * (decimal)Business.LignQte.Value);
                }
                else
                {
                    Business.LignMontantHT = Convert.ToDecimal(Business.LignPUHT * (decimal)Business.LignQte.Value);
                    Business.LignTVA = Convert.ToDecimal((decimal)Produit.ProdTxTVA.Value * Business.LignMontantHT / tauxTVA);
                    Business.LignMontantTTC = Business.LignMontantHT + Business.LignTVA;
                }
            }
            else
            {
                // Without a product the line carries no amounts, and the invoice totals are
                // recomputed without them.
                Business.LignMontantHT = null;
                Business.LignTVA = null;
                Business.LignMontantTTC = null;
            }

            FactureVM.CalculerTotaux();
            this.RaisePropertyChangedWithTrace(() => LignMontantTTC);
        }

        // Methode permettant de creer un pluriel ou un singulier automatiquement en fonction du nombre de quantite
        private void MiseAJourLibelle()
        {
            // Only a label still equal to the catalog singular or plural is switched, so a label
            // typed by the user is kept.
            if (this.LignQte != null && this.Produit != null)
            {
                // Uses the absolute value, so quantities of 2 or -2 select the plural, while 1,
                // 0.5 or -1 bring back the singular.
                if (Math.Abs((double)this.LignQte) > 1)
                {
                    if (this.Produit.ProdLibelle == this.LignLibelle && !string.IsNullOrEmpty(this.Produit.ProdLibellePluriel))
                    {
                        this.LignLibelle = this.Produit.ProdLibellePluriel;
                    }
                }
                else
                {
                    if (this.Produit.ProdLibellePluriel == this.LignLibelle)
                    {
                        this.LignLibelle = this.Produit.ProdLibelle;
                    }
                }
            }

        }

        public void NotifierVisite()
        {
        }
    }
}
