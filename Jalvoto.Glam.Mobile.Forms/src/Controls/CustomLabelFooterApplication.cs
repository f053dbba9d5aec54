/*
 * Label preset for the application footer: Inter font at size 12.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelFooterApplication : Label
    {
        public CustomLabelFooterApplication()
        {
            FontFamily = "Inter";
            FontSize = 12;
        }
    }
}
