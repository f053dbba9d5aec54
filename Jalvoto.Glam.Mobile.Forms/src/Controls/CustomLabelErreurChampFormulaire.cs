/*
 * Form-field label whose text colour comes from the CouleurErreurFormulaire resource, set after
 * the base constructor runs.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelErreurChampFormulaire : CustomLabelBaseChampFormulaire
    {
        public CustomLabelErreurChampFormulaire()
        {
            TextColor = (Color)Application.Current.Resources["CouleurErreurFormulaire"];
        }
    }
}
