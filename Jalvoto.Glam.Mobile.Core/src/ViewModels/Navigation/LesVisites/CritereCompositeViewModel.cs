/*
 * Base for criteria built from child criteria of one view-model type. Assigning Criteres makes
 * this object the Parent of each child. ValeurAsString and Commentaire are stored as '|'-joined
 * strings and split back onto the children by position. CalculerResultatCommentaireComposite
 * decides a comment-based result from _modeET and the optional aia threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public abstract class CritereCompositeViewModel<TValeur, TViewModel> : CritereViewModel<TValeur>
        where TValeur : struct, System.IComparable
        where TViewModel : CritereViewModel
    {
        /// <summary>
        /// True means AND (all children, or a threshold); false means OR (any child).
        /// </summary>
        protected bool _modeET;
        private List<TViewModel> _Criteres;
        public List<TViewModel> Criteres
        {
            get { return _Criteres; }
            set
            {
                // Parent is reassigned even when the same list is set again, before the equality
                // check.
                if (value.Count > 0) value.ForEach(x => x.Parent = this);
                if (_Criteres != value)
                {
                    SetProperty(ref _Criteres, value);
                }
            }
        }

        protected CritereCompositeViewModel(int numero, Moteur.Models.IResultat resultat, params TViewModel[] criteres) : base(numero, resultat)
        {           
            Criteres = criteres.ToList();
            foreach (var critere in criteres)
            {
                critere.Parent = this;
            }
        }

        public override string ValeurAsString
        {
            get
            {
                // Example: children with "true" and "false" serialise as "true|false".
                return string.Join("|", Criteres.Select(c => c.ValeurAsString).ToArray());
            }
            set
            {
                base.ValeurAsString = value;

                // An empty value clears every child's value string.
                if (string.IsNullOrEmpty(value))
                {
                    foreach (var critere in Criteres)
                    {
                        critere.ValeurAsString = null;
                    }
                    return;
                }

                // Segments map to children by position. "a|b" with three children sets the first
                // two and leaves the third untouched, and extra segments are ignored.
                var tableauSeparateur = value.Split(new char[]{'|'});
                var i = 0;
                foreach (var critere in Criteres)
                {
                    if(i == tableauSeparateur.Length) return;
                    critere.ValeurAsString = tableauSeparateur[i];
                    i++;
                }
            }
        }

        public override string Commentaire
        {
            get
            {
                if(Criteres == null) return base.Commentaire;
                // When comments are not independent, the composite keeps a single comment of its
                // own.
                if (!CommentairesIndependant) return base.Commentaire;
                return string.Join("|", Criteres.Select(c => c.Commentaire).ToArray());
            }
            set
            {
                base.Commentaire = value;
                if (Criteres == null) return;
                if (!CommentairesIndependant) return;
                
                // The base value is read back after assignment, so this follows whatever
                // base.Commentaire holds.
                if (string.IsNullOrEmpty(base.Commentaire))
                {
                    foreach (var critere in Criteres)
                    {
                        critere.Commentaire = null;
                    }

                    return;
                }

                var tableauSeparateur = base.Commentaire.Split(new char[]{'|'});
                var i = 0;
                foreach (var critere in Criteres)
                {
                    if(i == tableauSeparateur.Length) return;
                    critere.Commentaire = tableauSeparateur[i];
                    i++;
                }
            }
        }

        /// <summary>
        /// Virtual so subclasses can change which children take part in the calculations.
        /// </summary>
        protected virtual TViewModel[] GetCriteres() => Criteres.ToArray();
        protected int? aia;
        protected virtual bool CalculerResultatCommentaireComposite(CritereViewModel[] criteres)
        {
            if (!_modeET)
            {
                return criteres.Any(x => x.HasCommentaire);
            }

            // With aia null, AND mode needs every child commented; otherwise it needs at least aia
            // commented ones. For example, aia 2 with three children of which two are commented
            // gives true.
            if (aia == null)
            {
                return criteres.All(x => x.HasCommentaire);
            }
            
            var count = criteres.Count(x => x.HasCommentaire);
            return count >= aia;
        }
    }

}
