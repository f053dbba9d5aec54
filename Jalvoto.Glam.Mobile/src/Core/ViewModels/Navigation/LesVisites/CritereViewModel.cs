using System;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue qui contient les données générique d'un critère
    /// </summary>
    public class CritereViewModel<TValue> : CritereViewModel, IInfoCritere<TValue>
        where TValue : struct
    {
        private TValue? _Valeur = null;

        #region Constructeur
        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        public CritereViewModel(int numero, IResultat resultat)
            : base(numero, resultat)
        {
        }
        #endregion

        /// <summary>
        /// Unmet à jour la valeur du critère
        /// </summary>
        /// <param name="value">Valeur à mettre à jour</param>
        public void UpdateValeur(TValue? value)
        {
            // Only double values are rounded. Other value types are stored as given.
            if (value != null && typeof(TValue) == typeof(Double))
            {
                // Boxing through object allows the generic TValue to be cast to and from double.
                // For example, 2.35 is stored rounded to one decimal.
                value = (TValue?)(object)Math.Round(Convert.ToDouble(value.Value), 1);
            }
            this.Valeur = value;
            // Null clears the text form. Otherwise it uses ToString with the current culture.
            this.ValeurAsString = (value != null) ? value.ToString() : null;
        }

        /// <summary>
        /// Indique la valeur saisi
        /// </summary>
        public TValue? Valeur
        {
            get => _Valeur;
            set
            {
                // There is no equality check, so assigning the same value still raises change
                // notifications and runs OnValeurChanged.
                _Valeur = value;
                RaisePropertyChanged(() => Valeur);
                OnValeurChanged();
            }
        }
    }
