/*
 * Label preset for grid templates: Inter font, centred horizontally, zero margin on every side.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelCustomGridTemplate : Label
    {
        public CustomLabelCustomGridTemplate()
        {
            FontFamily = "Inter";
            HorizontalOptions = LayoutOptions.Center;
            Margin = new Thickness(0, 0, 0, 0);
        }
    }
}
