/*
 * Combines several yes/no child answers into one boolean. A child's value change reaches
 * OnSousValeurChanged through its Parent link. That call recomputes Valeur with
 * CalculerValeurComposite, copies it to Resultat in OnValeurChanged and refreshes ToutEstVrai and
 * ToutEstFaux. MiseAJourValeurCommand sets every child to yes or no at once, and each child then
 * triggers a recalculation in turn.
 */
using System;
using System.Linq;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereCompositeOuiNonViewModel : CritereCompositeViewModel<bool, CritereOuiNonViewModel>
    {
        /// <summary>
        /// When set, at least this many children must be true, instead of all of them.
        /// </summary>
        private int? _nombreMiniAValider;

        /// <summary>
        /// Holds the last composite value with null mapped to false, and is exposed as ToutEstVrai.
        /// </summary>
        private bool _compositeValide { get; set; }

        /// <summary>
        /// Construit la vue model
        /// </summary>
        /// <param name="modeET">Indique s'il s'agit d'un mode ET. 
        /// Dans ce cas, il faut que tous les critères soit à faux ou vrai pour avoir un vrai ou faux global</param>
        public CritereCompositeOuiNonViewModel(int numero, Moteur.Models.IResultat resultat, bool modeET = true, params CritereOuiNonViewModel[] criteres)
            : base(numero, resultat, criteres)
        {
            _modeET = modeET;
        }

        /// <summary>
        /// AND mode is forced because CalculerValeurComposite only reads the threshold when modeET
        /// is true.
        /// </summary>
        public CritereCompositeOuiNonViewModel(int numero, Moteur.Models.IResultat resultat, int nombreMiniAValider, params CritereOuiNonViewModel[] criteres)
            : base(numero, resultat, criteres)
        {
            _modeET = true;
            _nombreMiniAValider = nombreMiniAValider;
        }

        /// <summary>
        /// Example with children true, false and null: AND gives false, OR gives true, and a
        /// threshold of 1 gives true because one child is true and 1 &gt;= 1.
        /// </summary>
        public static  bool? CalculerValeurComposite(CritereViewModel critereParent, CritereViewModel<bool>[] criteres, bool modeET = true,
            int? nombreMiniAValider = null)
        {
            // The result engine gets the first say, and when it reports calculComposite its value
            // is returned as is.
            var def = critereParent.ResultatViewModel.CalculerValeurCompositeReel(critereParent,criteres, out var calculComposite, true);

            if (calculComposite) return def;

            // No children, or no child answered yet, gives null, meaning undecided rather than
            // false.
            if (!criteres.Any() || !criteres.Any(q => q.Valeur != null)) return null;

            if (modeET && nombreMiniAValider != null)
            {
                return criteres.Count(q => q.Valeur == true) >= nombreMiniAValider;
            }

            if (modeET)
            {
                return criteres.All(q => q.Valeur == true);
            }

            return criteres.Any(q => q.Valeur == true);
        }

        /// <summary>
        /// Met à jour la variable de suivi de modification de valeur
        /// </summary>
        public void UpdatedCompositeValide(bool valeur)
        {
            // Both flags are raised because bindings on either one may change after a
            // recalculation.
            _compositeValide = valeur;
            RaisePropertyChanged(() => ToutEstVrai);
            RaisePropertyChanged(() => ToutEstFaux);
        }

        public override CritereViewModel DoClone()
        {
            // Children are cloned one by one, and the Criteres setter makes the new composite
            // their Parent. The threshold is copied through the initializer because this
            // constructor does not take it.
            return new CritereCompositeOuiNonViewModel(Numero, ResultatViewModel, _modeET)
            {
                Criteres = Criteres.Select(x => (CritereOuiNonViewModel)x.Clone()).ToList(),
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion,
                _nombreMiniAValider = _nombreMiniAValider
            };
        }

        public override void OnSousValeurChanged()
        {
            var test = GetCriteres();
            Valeur = CalculerValeurComposite(this, test, _modeET, _nombreMiniAValider);
            // An undecided composite counts as not valid.
            UpdatedCompositeValide(Valeur == null ? false : Valeur.Value);
        }

        public override void OnValeurChanged()
        {
            // Resultat mirrors Valeur before the base handling runs.
            Resultat = Valeur;
            base.OnValeurChanged();
        }

        /// <summary>
        /// A new command is created on each read, and it can always execute.
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand =>
            new MvxCommand<bool>(x => MiseAJourValeur(x), x => true);

        private void MiseAJourValeur(bool valeur)
        {
            // A null criteria list becomes an empty list, so the command does nothing.
            var list = (GetCriteres()?.ToList()) ?? new System.Collections.Generic.List<CritereOuiNonViewModel>();

            if (valeur)
            {
                // Each EstVrai assignment goes through the child's OnValeurChanged to
                // Parent.OnSousValeurChanged, so the composite is recomputed once per child.
                list.ForEach(x => x.EstVrai = true);
            }
            else
            {
                list.ForEach(x => x.EstFaux = true);
            }
        }

        public bool ToutEstVrai
        {
            get
            {
                return _compositeValide;
            }
        }

        public bool ToutEstFaux
        {
            get
            {
                if (Resultat == false)
                {
                    // True only when the composite result is false and at least one child answered
                    // no. For example, children true and false in AND mode give Resultat false and
                    // one "no", so this returns true.
                    return Criteres.Any(x => x.Valeur != null && !x.Valeur.Value);
                }

                return false;
            }
        }
    }
}
