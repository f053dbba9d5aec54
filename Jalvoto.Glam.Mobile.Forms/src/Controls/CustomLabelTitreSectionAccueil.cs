/*
 * Form section title restyled at size 16; the base constructor's size 14 is overwritten.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelTitreSectionAccueil : CustomLabelTitreSectionFormulaire
    {
        public CustomLabelTitreSectionAccueil()
        {
            FontSize = 16;
        }
    }
}
