/*
 * Averages two integer note sub-criteria, Etat and Proprete, into a double Valeur rounded to one
 * decimal. Its value string has the form "etat/proprete"; setting it parses both parts and
 * recalculates. Resultat is true whenever an average exists and null otherwise.
 */
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereEtatPropreteViewModel : CritereViewModel<double>
    {
        private CritereNoteViewModel _Etat;
        public CritereNoteViewModel Etat
        {
            get { return _Etat; }
            set
            {
                if (_Etat != value)
                {
                    SetProperty(ref _Etat, value);
                }
            }
        }

        private CritereNoteViewModel _Proprete;
        public CritereNoteViewModel Proprete
        {
            get { return _Proprete; }
            set
            {
                if (_Proprete != value)
                {
                    SetProperty(ref _Proprete, value);
                }
            }
        }

        public CritereEtatPropreteViewModel(int numero, Moteur.Models.IResultat resultat) : base(numero, resultat)
        {
            // Both sub-criteria share this criterion's number and result engine.
            Etat = new CritereNoteViewModel(Numero, resultat);
            Proprete = new CritereNoteViewModel(Numero, resultat);
        }

        public override string ValeurAsString
        {
            get
            {
                return Etat.ValeurAsString + "/" + Proprete.ValeurAsString;
            }
            set
            {
                base.ValeurAsString = value;

                if (string.IsNullOrEmpty(value))
                {
                    // An empty string resets both notes to 0, so the average becomes 0 rather than
                    // null.
                    Etat.Valeur = 0;
                    Proprete.Valeur = 0;
                    OnSousValeurChanged();
                    return;
                }
                // The text is expected to contain '/'. "4/3|x" gives Etat "4" and Proprete "3",
                // because anything after '|' in the second part is dropped.
                var tableauSeparateur = value.Split(new char[] { '/' });
                Etat.ValeurAsString = tableauSeparateur[0];
                Proprete.ValeurAsString = tableauSeparateur[1].Split('|')[0];
                OnSousValeurChanged();
            }
        }
        public override CritereViewModel DoClone()
        {
            return new CritereEtatPropreteViewModel(Numero,ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        public override void OnSousValeurChanged()
        {
            // The sum is cast to double before dividing, so 4 and 3 give 7 / 2 = 3.5 instead of an
            // integer result; a missing note gives null.
            Valeur = Etat.Valeur == null || Proprete.Valeur == null ?null: (double?) (Etat.Valeur + Proprete.Valeur) / 2;
            if(Valeur != null)
                Valeur = Math.Round(Valeur.Value, 1);
        }

        public override void OnValeurChanged()
        {
            if (Valeur != null)
            {
                // Any average, including 0, counts as answered.
                Resultat = true;
            }
            else
            {
                Resultat = null;
            }
            base.OnValeurChanged();
        }
    }
}
