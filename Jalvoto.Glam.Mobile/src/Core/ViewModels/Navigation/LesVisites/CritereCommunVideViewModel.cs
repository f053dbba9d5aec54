using System.Linq;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue pour un critère commun pour la pièce vide
    /// </summary>
    public class CritereCommunVideViewModel : CritereCommunViewModel<bool, CritereVideViewModel>
    {
        #region Constructeur
        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
        /// <param name="modeEt">Si le critère doit être utilisé en et ou en ou</param>
        public CritereCommunVideViewModel(int numero, IResultat resultat, bool modeEt = true,
            bool afficherNumero = true)
            : base(numero, resultat, new CritereVideViewModel(numero, resultat){AfficherNumero = afficherNumero})
        {
            // The mode is kept so that DoClone can pass it on to the copy.
            _modeET = modeEt;
            this.AfficherNumero = afficherNumero;
        }
        #endregion

        #region Méthode

        /// <summary>
        /// Clonage de l'objet
        /// </summary>
        /// <returns>Retourne le nouvel objet cloné</returns>
        public override CritereViewModel DoClone()
        {
            // The clone gets a fresh inner CritereVideViewModel, and the display flags are copied
            // afterwards.
            return new CritereCommunVideViewModel(Numero, ResultatViewModel, _modeET)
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
            // The combined value is computed from all sub-criteria before any of them is updated,
            // so each one receives the same result.
            var criteres = this.GetCriteres();

            //Calcul du résultat
            this.Valeur = CalculerResultatCommentaireComposite(criteres);

            //Mise à jour de la valeur de chaque critère
            criteres.ToList().ForEach(x =>
            {
                // Every sub-criterion takes the combined value as its result, and its comment
                // becomes its text value.
                x.Resultat = this.Valeur;
                x.ValeurAsString = x.Commentaire;
            });
        }
        #endregion
    }
