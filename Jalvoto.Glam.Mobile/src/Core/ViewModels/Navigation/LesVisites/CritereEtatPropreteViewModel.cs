/*
 * Combines two integer sub-notes, condition and cleanliness, into one double score. Text in the
 * form "etat/proprete" is split and pushed into each sub-note, and OnSousValeurChanged then
 * averages them into Valeur. The generic Valeur setter runs OnValeurChanged, which sets Resultat
 * and passes the change on through the base class.
 */
using Jalvoto.Glam.Moteur.Models;
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue pour un critère d'état et de propreté
    /// </summary>
    public class CritereEtatPropreteViewModel : CritereViewModel<double>
    {
        private CritereNoteViewModel _Etat;
        private CritereNoteViewModel _Proprete;

        #region Constructeur
        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        public CritereEtatPropreteViewModel(int numero, IResultat resultat) : base(numero, resultat)
        {
            // Both sub-notes share this criterion's number and result object and start with no
            // value, so Valeur stays null until both are filled.
            Etat = new CritereNoteViewModel(Numero, resultat);
            Proprete = new CritereNoteViewModel(Numero, resultat);
        }
        #endregion

        #region Propriétés
        /// <summary>
        /// Critère Etat
        /// </summary>
        public CritereNoteViewModel Etat
        {
            get { return _Etat; }
            set
            {
                if (_Etat != value)
                    SetProperty(ref _Etat, value);
            }
        }
        /// <summary>
        /// Critère Propete
        /// </summary>
        public CritereNoteViewModel Proprete
        {
            get { return _Proprete; }
            set
            {
                if (_Proprete != value)
                    SetProperty(ref _Proprete, value);
            }
        }

        public override string ValeurAsString
        {
            // Rebuilt from the sub-notes on every read, so the string stored through
            // base.ValeurAsString is not what is returned.
            get => $"{Etat.ValeurAsString}/{Proprete.ValeurAsString}";
            set
            {
                base.ValeurAsString = value;
                // Null or empty input resets both sub-notes to 0 and recomputes the average.
                if (string.IsNullOrEmpty(value))
                {
                    Etat.Valeur = 0;
                    Proprete.Valeur = 0;
                    OnSousValeurChanged();
                    return;
                }

                // Anything after a '|' in the second part is dropped: "3/4|x" gives Etat "3" and
                // Proprete "4", each parsed by its sub-note with int.Parse.
                var valeurs = value.Split('/');
                Etat.ValeurAsString = valeurs[0];
                Proprete.ValeurAsString = valeurs[1].Split('|')[0];
                OnSousValeurChanged();
            }
        }
        #endregion

        #region Méthode
        /// <summary>
        /// Clonage de l'objet
        /// </summary>
        /// <returns>REtoruen le nouvel objet cloné</returns>
        public override CritereViewModel DoClone()
        {
            // The constructor builds fresh sub-notes, so the clone carries neither note values nor
            // an average.
            return new CritereEtatPropreteViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        public override void OnSousValeurChanged()
        {
            // Both notes are needed, otherwise the average is null; Etat 3 and Proprete 2 give
            // 2.5.
            Valeur = Etat.Valeur.HasValue && Proprete.Valeur.HasValue
                ? (Etat.Valeur.Value + Proprete.Valeur.Value) / 2.0
                : (double?)null;

            // Assigning the rounded value runs OnValeurChanged a second time.
            if (Valeur != null)
                Valeur = Math.Round(Valeur.Value, 1);
        }

        public override void OnValeurChanged()
        {
            // Any average, even 0 from cleared input, sets Resultat to true; only a missing
            // average clears it.
            if (Valeur != null)
                Resultat = true;
            else
                Resultat = null;

            base.OnValeurChanged();
        }
        #endregion
    }
