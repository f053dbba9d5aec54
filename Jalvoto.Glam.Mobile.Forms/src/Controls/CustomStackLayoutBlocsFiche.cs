/*
 * StackLayout preset that separates its children by 16 units of spacing.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomStackLayoutBlocsFiche : StackLayout
    {
        public CustomStackLayoutBlocsFiche()
        {
            Spacing = 16;
        }
    }
}
