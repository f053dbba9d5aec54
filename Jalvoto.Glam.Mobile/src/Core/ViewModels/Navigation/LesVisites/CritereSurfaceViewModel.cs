using Jalvoto.Glam.Moteur.Models;
using System;
using System.Globalization;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue pour un critère de saisie de surfaces
    /// </summary>
    /// <seealso cref="Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites.CritereViewModel" />
    public class CritereSurfaceViewModel : CritereViewModel<double>
    {
        #region Constructeur
        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        public CritereSurfaceViewModel(int numero, IResultat resultat) : base(numero, resultat)
        {
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// Retourne la valeur pour la description
        /// </summary>
        public override string ValeurAsString
        {
            get => base.ValeurAsString;
            set
            {
                base.ValeurAsString = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // A comma is read as the decimal separator, like '.'. Non-numeric text
                    // throws, and null or empty input keeps the previous value.
                    double valeur = double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
                    // The value is rounded to one decimal: 12.46 becomes 12.5.
                    this.Valeur = Math.Round(valeur, 1);
                }
            }
        }

        /// <summary>
        /// Clonage de l'objet
        /// </summary>
        /// <returns>Retourne le nouvel objet cloné</returns>
        public override CritereViewModel DoClone()
        {
            return new CritereSurfaceViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        #endregion
    }
