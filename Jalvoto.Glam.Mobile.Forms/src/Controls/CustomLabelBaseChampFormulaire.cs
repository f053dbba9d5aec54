/*
 * A Label preset that is italic, size 10, in the "Inter" font family, set in the constructor.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelBaseChampFormulaire : Label
    {
        public CustomLabelBaseChampFormulaire()
        {
            this.FontAttributes = FontAttributes.Italic;
            this.FontSize = 10;
            this.FontFamily = "Inter";
        }
    }
}
