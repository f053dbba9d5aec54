/*
 * Caption label preset: text colour from the CouleurTexteDescriptionLibelle resource, Inter-Medium
 * at size 12, vertically centred both as text and within its layout.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelDescriptionLibelle : Label
    {
        public CustomLabelDescriptionLibelle()
        {
            TextColor = (Color)Application.Current.Resources["CouleurTexteDescriptionLibelle"];
            FontFamily = "Inter-Medium";
            FontSize = 12;
            VerticalTextAlignment = TextAlignment.Center;
            VerticalOptions = LayoutOptions.Center;
        }
    }
}
