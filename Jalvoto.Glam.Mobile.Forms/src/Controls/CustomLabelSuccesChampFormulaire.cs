/*
 * Form-field label taking its text colour from the CouleurSuccesFormulaire resource, applied after
 * the base constructor.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelSuccesChampFormulaire : CustomLabelBaseChampFormulaire
    {
        public CustomLabelSuccesChampFormulaire()
        {
            TextColor = (Color)Application.Current.Resources["CouleurSuccesFormulaire"];
        }
    }
}
