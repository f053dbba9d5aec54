/*
 * Adds a nullable typed value to the criterion base. Every assignment raises a change notification
 * and then calls OnValeurChanged, which subclasses override to derive Resultat and notify parents.
 */
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    /// <summary>
    /// Concrétisation de IInfoCritere
    /// </summary>
    /// <typeparam name="TValue">Représente le type de la valeur, généralement un type primitif</typeparam>
    public class CritereViewModel<TValue> : CritereViewModel, IInfoCritere<TValue> where TValue : struct
    {

        private TValue? _Valeur;
        public TValue? Valeur
        {
            get => _Valeur;
            set 
            {
                // There is no equality check, so assigning the same value again still runs the
                // whole OnValeurChanged chain, including parent recalculation.
                _Valeur = value;
                RaisePropertyChanged(() => Valeur);
                OnValeurChanged();
            }
        }

        public CritereViewModel(int numero, Moteur.Models.IResultat resultat) : base(numero,resultat)
        {
        }

        public void UpdateValeur(TValue? value)
        {
            Valeur = value;
            // Keeps the value string in step with Valeur; true becomes "True", and null clears the
            // string.
            ValeurAsString = value == null ? null : value.ToString();
        }

    }
}
