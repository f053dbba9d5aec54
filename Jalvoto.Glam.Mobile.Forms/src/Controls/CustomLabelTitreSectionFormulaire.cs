/*
 * Section title label: Inter-Bold at size 14, start-aligned and expanding horizontally, vertically
 * centred, coloured from the CouleurTextePrimaire application resource.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelTitreSectionFormulaire : Label
    {
        private const string TEXT_BASECOLOUR = "CouleurTextePrimaire";

        public CustomLabelTitreSectionFormulaire()
        {
            FontSize = 14;
            HorizontalOptions = LayoutOptions.StartAndExpand;
            VerticalOptions = LayoutOptions.Center;
            TextColor = (Color)Application.Current.Resources[TEXT_BASECOLOUR];
            FontFamily = "Inter-Bold";
        }
    }
}
