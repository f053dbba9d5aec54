/*
 * Builds a yes/no result for a composite over one comment-only child, based on whether its
 * comments are filled in. When a comment changes, it computes the composite flag through
 * CalculerResultatCommentaireComposite. It then pushes that flag and each child's own comment back
 * down to the children.
 */
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereCommunVideViewModel : CritereCommunViewModel<bool, CritereVideViewModel>
    {
        /// <summary>
        /// The afficherNumero flag goes both to the inner CritereVideViewModel and to this
        /// composite, so the two show the number the same way.
        /// </summary>
        public CritereCommunVideViewModel(int numero, Moteur.Models.IResultat resultat, bool modeEt = true, bool afficherNumero = true)
            : base(numero, resultat, new CritereVideViewModel(numero, resultat)
            {
                AfficherNumero = afficherNumero
            })
        {
            _modeET = modeEt;
            AfficherNumero = afficherNumero;
        }
        public override CritereViewModel DoClone()
        {
            // afficherNumero is not passed here, so the constructor default applies first, and the
            // initializer then overwrites it with the current value.
            return new CritereCommunVideViewModel(Numero, ResultatViewModel, _modeET)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }

        public override void OnCommentaireChanged()
        {
            var criteres = GetCriteres();
            var callOn = criteres.Cast<CritereViewModel>().ToArray();

            Valeur = CalculerResultatCommentaireComposite(callOn);
            // Every child gets the same composite Resultat, and each child's value string becomes
            // its own comment text.
            criteres.ToList().ForEach(x => { x.Resultat = Valeur; x.ValeurAsString =x.Commentaire; });
            
        }
    }
}
