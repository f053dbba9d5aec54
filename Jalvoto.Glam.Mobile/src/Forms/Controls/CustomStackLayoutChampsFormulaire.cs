/*
 * Stack layout for form fields, spacing its children 16 units apart.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomStackLayoutChampsFormulaire : StackLayout
    {
        public CustomStackLayoutChampsFormulaire()
        {
            Spacing = 16;
        }
    }
}
