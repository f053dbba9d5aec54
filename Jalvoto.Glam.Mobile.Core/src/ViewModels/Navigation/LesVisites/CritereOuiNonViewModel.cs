/*
 * A yes/no criterion. The EstVrai and EstFaux setters, the command and string parsing all end up
 * setting Valeur. OnValeurChanged copies Valeur to Resultat, refreshes both flags and calls the
 * Parent's OnSousValeurChanged so that a composite recomputes.
 */
using System;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereOuiNonViewModel : CritereViewModel<bool>
    {

        /// <summary>
        /// Raised only at the end of the command path in MiseAJourValeur, after the value is set.
        /// </summary>
        public event Action UpdateResultat;
        public CritereOuiNonViewModel(int numero, Moteur.Models.IResultat resultat, bool afficherNumero = true)
            : base(numero, resultat)
        {
            AfficherNumero = afficherNumero;
        }

        public virtual bool EstFaux
        {
            get
            {
                return Valeur == false;
            }
            set
            {
                // Assigning false does nothing, so the two properties act as a pair of radio
                // buttons where only selection counts.
                if (value)
                {
                    // UpdateValeur sets both Valeur and the value string, which becomes "False".
                    UpdateValeur(false);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                }
            }
        }

        public virtual bool EstVrai
        {
            get
            {                
                return Valeur == true;
            }
            set
            {
                if (value)
                {
                    UpdateValeur(true);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                }
            }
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

                // TryParse accepts "true" or "false" in any letter case. Other text updates the
                // stored string but keeps the previous Valeur.
                if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out bool valeur))
                {
                    Valeur = valeur; 
                }
            }
        }

        public IMvxCommand MiseAJourValeurCommand =>
            new MvxCommand<bool>(x => MiseAJourValeur(x), x => true);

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

        public override CritereViewModel DoClone()
        {
            // afficherNumero is left at its default here and then copied through the initializer.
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
            // A sub-value change is handled like a value change, so it also propagates to the
            // Parent.
            OnValeurChanged();
        }


        public override void OnValeurChanged()
        {
            Resultat = Valeur;
            RaisePropertyChanged(() => EstVrai);
            RaisePropertyChanged(() => EstFaux);
            // For a standalone criterion Parent is null and no composite is notified.
            Parent?.OnSousValeurChanged();
            base.OnValeurChanged();

        }
    }
}
