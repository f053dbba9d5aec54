/*
 * Behaves line for line like CritereOuiNonViewModel: a nullable bool Valeur set by the
 * EstVrai/EstFaux flags, the update command or parsed text, copied directly into Resultat whenever
 * it changes. Every change refreshes both flags and travels up to the parent criterion or to the
 * result object. "NC" and "NonConcerne" put the criterion into the not-concerned status with no
 * value.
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
    public class CritereOuiNonViewModelInverse : CritereViewModel<bool>
    {
        /// <summary>
        /// Fired from MiseAJourValeur alone, once the flags and Resultat hold the new answer.
        /// </summary>
        public event Action UpdateResultat;

        #region Constructeur

        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        public CritereOuiNonViewModelInverse(int numero, IResultat resultat, bool afficherNumero = true) : base(numero,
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
            // EstFaux is true only for an explicit false; null and true both read as false.
            get => Valeur == false;
            set
            {
                // Writing false to a flag is ignored; a choice is undone only by writing true to
                // the other flag.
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
                    // Sets Valeur, then ValeurAsString to "True", which is parsed back into
                    // Valeur, so OnValeurChanged and its notifications happen twice.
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
                // Statut falls back to StatutForce, then to the parent's status, so "NC" can
                // appear here without this criterion's own status being set.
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
                        // The status change always calls TraiterChangementStatut on the result
                        // object, even when the status was already NonConcerne.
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

            UpdateResultat?.Invoke();
        }

        /// <summary>
        /// Clonage de l'objet
        /// </summary>
        /// <returns>Retourne le nouvel objet cloné</returns>
        public override CritereViewModel DoClone()
        {
            // Only display and completion settings are carried over; the answer, status and
            // comment start empty on the clone.
            return new CritereOuiNonViewModelInverse(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        public override void OnSousValeurChanged()
        {
            // A child's change re-runs this criterion's own propagation instead of combining child
            // values.
            OnValeurChanged();
        }

        public override void OnValeurChanged()
        {
            Resultat = Valeur;

            RaisePropertyChanged(() => EstVrai);
            RaisePropertyChanged(() => EstFaux);

            // When a parent exists it hears about the change twice, here and again in
            // base.OnValeurChanged, which also refreshes ResultatPourAffichage.
            Parent?.OnSousValeurChanged();

            base.OnValeurChanged();
        }
        #endregion
    }
