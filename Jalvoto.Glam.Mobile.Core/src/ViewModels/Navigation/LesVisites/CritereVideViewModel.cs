/*
 * A criterion with no value of its own, only a comment. Editing the comment sets Resultat, copies
 * the comment into ValeurAsString and notifies the result engine for this criterion number.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereVideViewModel : CritereViewModel
    {
        public CritereVideViewModel(int numero,Moteur.Models.IResultat resultat)
            : base(numero, resultat)
        {
        }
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

        public override void OnCommentaireChanged()
        {
            base.OnCommentaireChanged();
            // A comment made only of whitespace counts as empty, which gives false.
            Resultat = !string.IsNullOrWhiteSpace(Commentaire);
            ValeurAsString = Commentaire;
            // The engine is notified after Resultat and the value string are updated, so it sees
            // the new state.
            ResultatViewModel.NotifierChangementCritere(Numero,true);
        }

        /// <summary>
        /// Uses the same whitespace rule as Resultat, so the filled-in state and the result agree.
        /// </summary>
        public override bool EstRenseigne
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Commentaire);
            }
        }
    }
}
