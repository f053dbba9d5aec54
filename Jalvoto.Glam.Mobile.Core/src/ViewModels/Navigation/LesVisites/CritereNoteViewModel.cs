/*
 * Integer note criterion whose value string is parsed into Valeur with int.Parse, while the base
 * keeps the raw text.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereNoteViewModel : CritereViewModel<int>
    {

        public CritereNoteViewModel(int numero, Moteur.Models.IResultat resultat) : base(numero, resultat)
        {

        }

        public override string ValeurAsString
        {
            get
            {
                return base.ValeurAsString;
            }
            set
            {
                base.ValeurAsString = value;

                // An empty or null string updates only the stored text and keeps the previous
                // Valeur.
                if (!string.IsNullOrEmpty(value))
                {
                    // int.Parse uses the current culture and throws on text that is not a whole
                    // number, such as "3.5".
                    Valeur = int.Parse(value);
                }
            }
        }
        public override CritereViewModel DoClone()
        {
            return new CritereNoteViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
        }
    }
}
