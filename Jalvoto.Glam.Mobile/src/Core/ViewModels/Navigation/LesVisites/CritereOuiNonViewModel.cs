/*
 * Yes/no criterion whose nullable bool Valeur is set from the view through the EstVrai/EstFaux
 * flags or the update command, or from text through ValeurAsString. Each change of Valeur runs
 * OnValeurChanged, which copies it into Resultat, refreshes both flags and notifies the parent
 * criterion, or the result object when there is none. The text "NC" or "NonConcerne" clears the
 * value and marks the criterion as not concerned.
 */
using System;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue pour un critère oui/non
    /// </summary>
    /// <seealso cref="Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites.CritereViewModel" />
    public class CritereOuiNonViewModel : CritereViewModel<bool>
    {
        /// <summary>
        /// Raised only by MiseAJourValeur, after the value is updated; setting the flags or
        /// ValeurAsString directly does not raise it.
        /// </summary>
        public event Action UpdateResultat;

        #region Constructeur

        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        public CritereOuiNonViewModel(int numero, IResultat resultat, bool afficherNumero = true) : base(numero,
            resultat)
        {
            this.AfficherNumero = afficherNumero;
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// Propriété qui gère si le résultat du critère est au négatif
        /// </summary>
        public virtual bool EstFaux
        {
            // A null Valeur reads as false here and in EstVrai, so an unanswered criterion shows
            // neither choice.
            get => Valeur == false;
            set
            {
                // Only true is acted on; assigning false changes nothing, so switching is done by
                // setting the opposite flag.
                if (value)
                {
                    UpdateValeur(false);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                }
            }
        }

        /// <summary>
        /// Propriété qui gère si le resultat du critère est au positif
        /// </summary>
        public virtual bool EstVrai
        {
            get => Valeur ?? false;
            set
            {
                if (value)
                {
                    // UpdateValeur also writes "True" back through ValeurAsString, whose parsing
                    // assigns Valeur again, so OnValeurChanged runs twice per choice.
                    UpdateValeur(true);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                }
            }
        }

        /// <summary>
        /// Retourne la valeur pour la description
        /// </summary>
        public override string ValeurAsString
        {
            get
            {
                // Statut can come from StatutForce or the parent, so a child of a not-concerned
                // parent also reads "NC" while it has no value.
                if (Statut == eStatutCritere.NonConcerne)
                {
                    if (Valeur is null)
                    {
                        return "NC";
                    }
                }

                return base.ValeurAsString;
            }
            set
            {
                base.ValeurAsString = value;
                if (!string.IsNullOrEmpty(value))
                {
                    if (value == "NC" || value == "NonConcerne")
                    {
                        // Clearing Valeur already sets Resultat to null through OnValeurChanged;
                        // the Statut setter then reports the old status to the result object.
                        Valeur = null;
                        Statut = eStatutCritere.NonConcerne;
                        Resultat = null;
                        RaisePropertyChanged(() => EstVrai);
                        RaisePropertyChanged(() => EstFaux);
                    }
                    else if (bool.TryParse(value, out bool result))
                    {
                        Valeur = result;
                    }
                }
            }
        }

        /// <summary>
        /// Met à jour la valeur du résultat.
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand =>
            new MvxCommand<bool>(
                (x) => { MiseAJourValeur(x); },
                x => true);

        #endregion

        #region Méthode

        private void MiseAJourValeur(bool valeur)
        {
            if (valeur)
            {
                EstVrai = true;
            }
            else
            {
                EstFaux = true;
            }

            // Handlers run after Resultat and the parent have been updated, so they see the new
            // state.
            UpdateResultat?.Invoke();
        }

        /// <summary>
        /// Clonage de l'objet
        /// </summary>
        /// <returns>Retourne le nouvel objet cloné</returns>
        public override CritereViewModel DoClone()
        {
            return new CritereOuiNonViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        public override void OnSousValeurChanged()
        {
            OnValeurChanged();
        }

        public override void OnValeurChanged()
        {
            Resultat = Valeur;

            RaisePropertyChanged(() => EstVrai);
            RaisePropertyChanged(() => EstFaux);

            // With a parent set, it is notified here and again by base.OnValeurChanged; without
            // one, only the base call notifies the result object.
            Parent?.OnSousValeurChanged();

            base.OnValeurChanged();
        }
        #endregion
    }
