/*
 * Decimal surface criterion whose value string is parsed into a double Valeur, while the base
 * keeps the raw text.
 */
using System.Globalization;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereSurfaceViewModel : CritereViewModel<double>
    {

        public CritereSurfaceViewModel(int numero, Moteur.Models.IResultat resultat) : base(numero, resultat)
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

                // An empty or null string keeps the previous Valeur.
                if (!string.IsNullOrEmpty(value))
                {
                    // Commas become dots before parsing with the invariant culture, so both "12,5"
                    // and "12.5" give 12.5 on any device culture.
                    Valeur = double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
                }
            }
        }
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
    }
}
