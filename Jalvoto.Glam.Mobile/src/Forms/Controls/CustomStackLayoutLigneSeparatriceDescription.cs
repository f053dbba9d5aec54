/*
 * Plain StackLayout subtype; its empty constructor keeps every base default.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomStackLayoutLigneSeparatriceDescription : StackLayout
    {
        public CustomStackLayoutLigneSeparatriceDescription()
        {
        }
    }

}
