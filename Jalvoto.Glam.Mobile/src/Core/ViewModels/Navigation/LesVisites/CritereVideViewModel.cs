using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue pour un critère à saisir
    /// </summary>
    public class CritereVideViewModel : CritereViewModel
    {
        #region Constructeur
        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        public CritereVideViewModel(int numero, IResultat resultat) : base(numero, resultat)
        {
        }

        #endregion

        #region Méthode

        /// <summary>
        /// Clonage de l'objet
        /// </summary>
        /// <returns>Retourne le nouvel objet cloné</returns>
        public override CritereViewModel DoClone()
        {
            return new CritereVideViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        /// <summary>
        /// Se déclanche quand le commentaire change
        /// </summary>
        public override void OnCommentaireChanged()
        {
            // The base call refreshes HasCommentaire before the result changes.
            base.OnCommentaireChanged();

            // Any non-blank comment counts as a positive result. Blank or whitespace-only text
            // gives a negative result.
            Resultat = !string.IsNullOrWhiteSpace(Commentaire);
            ValeurAsString = Commentaire;

            // The result is notified directly because this class has no typed Valeur to trigger
            // OnValeurChanged.
            ResultatViewModel.NotifierChangementCritere(Numero, true);
        }

        /// <summary>
        /// Whether the criterion is filled in depends on the comment, not on ValeurAsString.
        /// </summary>
        public override bool EstRenseigne => !string.IsNullOrWhiteSpace(Commentaire);
        #endregion
    }
