using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue pour un critère noté
    /// </summary>
    /// <seealso cref="Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites.CritereViewModel" />
    public class CritereNoteViewModel : CritereViewModel<int>
    {
        #region Constructeur
        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        public CritereNoteViewModel(int numero, IResultat resultat) : base(numero, resultat)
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
                    // This uses int.Parse with the current culture, so non-numeric text throws.
                    // Null or empty input leaves the previous note in place.
                    this.Valeur = int.Parse(value);
                }
            }
        }

        /// <summary>
        /// Clonage de l'objet
        /// </summary>
        /// <returns>Retourne le nouvel objet cloné</returns>
        public override CritereViewModel DoClone()
        {
            // The clone copies only the display and completion flags. Value, comment and status
            // start empty.
            return new CritereNoteViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        #endregion
    }
