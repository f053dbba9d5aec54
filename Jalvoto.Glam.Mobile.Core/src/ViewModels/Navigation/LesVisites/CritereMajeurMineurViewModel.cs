/*
 * Derives a single yes/no/not-applicable verdict from two groups of sub-criteria, minor and major.
 * The constructor turns each group of source criteria into child element view models and
 * subscribes to each child's UpdateResultat event, so any child change re-runs the aggregation.
 * The aggregation sets Valeur, mirrors it into ValeurAsString and Resultat, refreshes the three
 * boolean views and notifies the result owner. The three boolean properties let the user set
 * Valeur directly, and the reset command clears every child before recomputing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Moteur;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Base;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereMajeurMineurViewModel : CritereViewModel<eCritereOuiNonNa>
    {
        /// <summary>
        /// Each read builds a new command; its argument is ignored and it can always execute, so
        /// invoking it always resets and recomputes.
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand
        {
            get
            {
                return new MvxCommand<eCritereOuiNonNa>((eCritereOuiNonNa x) =>
                {
                    this.MiseAJourValeur();
                }, (eCritereOuiNonNa x) => true);
            }
        }
        /// <summary>
        /// Clears every child's value, tells each child it changed, refreshes both list bindings
        /// and recomputes; the casts rely on the lists still holding only items built by
        /// ConstruireList.
        /// </summary>
        private void MiseAJourValeur()
        {
            this.CriteresMineurs.ForEach(delegate (IInfoCritere x)
            {
                ((CritereCompositeOuiNonElementViewModel)x).UpdateValeur(null);
                x.OnValeurChanged();
            });
            this.CriteresMajeurs.ForEach(delegate (IInfoCritere x)
            {
                ((CritereCompositeOuiNonElementViewModel)x).UpdateValeur(null);
                x.OnValeurChanged();
            });
            base.RaisePropertyChanged<List<IInfoCritere>>(() => this.CriteresMajeurs);
            base.RaisePropertyChanged<List<IInfoCritere>>(() => this.CriteresMineurs);
            this.UpdateResultat();
        }
        public CritereMajeurMineurViewModel(int numero, IResultat resultat, Critere critere) : base(numero, resultat)
        {
            this.CriteresMineurs = this.ConstruireList(critere.Mineurs, resultat, "m");
            this.CriteresMajeurs = this.ConstruireList(critere.Majeurs, resultat, "M");
        }
        /// <summary>
        /// Builds one child per source criterion, in source order, carrying its number and short
        /// label, with Initiale ("m" or "M") tagging the group; an empty source list gives an empty
        /// list.
        /// </summary>
        private List<IInfoCritere> ConstruireList(List<Critere> criteres1, IResultat resultat, string Initiale)
        {
            List<IInfoCritere> tmp = new List<IInfoCritere>();
            criteres1.ForEach(delegate (Critere x)
            {
                CritereCompositeOuiNonElementViewModel criteresMineursItem = new CritereCompositeOuiNonElementViewModel(x.Numero, resultat)
                {
                    LibelleCourt = x.LibelleCourt,
                    Numero = x.Numero,
                    AfficherNumero = true,
                    Initiale = Initiale
                };
                // Wiring the event here is what makes a change in any child recompute this
                // criterion.
                criteresMineursItem.UpdateResultat += new Action(this.UpdateResultat);
                tmp.Add(criteresMineursItem);
            });
            return tmp;
        }
        public virtual bool EstFaux
        {
            get
            {
                return base.Valeur == eCritereOuiNonNa.Non;
            }
            set
            {
                // Only a true assignment acts, as with a radio button; setting false leaves Valeur
                // unchanged. All three flags are raised because selecting one makes the other two
                // read false.
                if (value)
                {
                    this.UpdateValeur(new eCritereOuiNonNa?(eCritereOuiNonNa.Non));
                    base.RaisePropertyChanged<bool>(() => this.EstFaux);
                    base.RaisePropertyChanged<bool>(() => this.EstVrai);
                    base.RaisePropertyChanged<bool>(() => this.EstNonConcerne);
                }
            }
        }
        public virtual bool EstVrai
        {
            get
            {
                return base.Valeur == eCritereOuiNonNa.Oui;
            }
            set
            {
                if (value)
                {
                    this.UpdateValeur(new eCritereOuiNonNa?(eCritereOuiNonNa.Oui));
                    base.RaisePropertyChanged<bool>(() => this.EstFaux);
                    base.RaisePropertyChanged<bool>(() => this.EstVrai);
                    base.RaisePropertyChanged<bool>(() => this.EstNonConcerne);
                }
            }
        }
        public virtual bool EstNonConcerne
        {
            get
            {
                return base.Valeur == eCritereOuiNonNa.NA;
            }
            set
            {
                if (value)
                {
                    this.UpdateValeur(new eCritereOuiNonNa?(eCritereOuiNonNa.NA));
                    base.RaisePropertyChanged<bool>(() => this.EstFaux);
                    base.RaisePropertyChanged<bool>(() => this.EstVrai);
                    base.RaisePropertyChanged<bool>(() => this.EstNonConcerne);
                }
            }
        }
        /// <summary>
        /// Starts from Non, becomes NA when no child in either list has a result, and becomes Oui
        /// when at least one minor and one major child are true. Example: minors [true, null] with
        /// majors [false] gives Non; with majors [true] it gives Oui. Two empty lists give NA.
        /// </summary>
        private void UpdateResultat()
        {
            base.Valeur = eCritereOuiNonNa.Non;
            if (this.CriteresMineurs.All((IInfoCritere x) => !x.Resultat.HasValue) && this.CriteresMajeurs.All((IInfoCritere x) => !x.Resultat.HasValue))
            {
                base.Valeur = new eCritereOuiNonNa?(eCritereOuiNonNa.NA);
            }
            if (this.CriteresMineurs.Any((IInfoCritere x) => x.Resultat.GetValueOrDefault()) && this.CriteresMajeurs.Any((IInfoCritere x) => x.Resultat.GetValueOrDefault()))
            {
                base.Valeur = new eCritereOuiNonNa?(eCritereOuiNonNa.Oui);
            }
            // Assigning the string also re-parses it into Valeur through the override below,
            // giving back the same value.
            this.ValeurAsString = this.Valeur.ToString();
            // Resultat is true only for Oui, so both NA and Non read as false.
            this.Resultat = new bool?(this.Valeur == eCritereOuiNonNa.Oui);
            base.RaisePropertyChanged<bool>(() => this.EstFaux);
            base.RaisePropertyChanged<bool>(() => this.EstVrai);
            base.RaisePropertyChanged<bool>(() => this.EstNonConcerne);
            this.ResultatViewModel.NotifierChangementCritere(-1, true);
        }
        public override void OnValeurChanged()
        {
            base.RaisePropertyChanged<bool>(() => this.EstVrai);
            base.RaisePropertyChanged<bool>(() => this.EstFaux);
            base.RaisePropertyChanged<bool>(() => this.EstNonConcerne);
            base.OnValeurChanged();
        }
        public override string ValeurAsString
        {
            get
            {
                return base.ValeurAsString;
            }
            set
            {
                base.ValeurAsString = value;
                eCritereOuiNonNa valeur;

                // Null, empty or unparsable text is kept as the string but leaves Valeur
                // unchanged.
                if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, out valeur))
                {
                    Valeur = valeur;
                }

            }
        }
    }
}
