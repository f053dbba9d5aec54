/*
 * Label subclass with an empty constructor, adding nothing to Label.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelDescriptionSousLibelle : Label
    {
        public CustomLabelDescriptionSousLibelle()
        {
        }
    }
}
