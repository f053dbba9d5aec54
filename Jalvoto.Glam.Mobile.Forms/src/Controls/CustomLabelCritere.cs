/*
 * A Label subclass that adds no members, so only its own type sets it apart.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelCritere : Xamarin.Forms.Label
    {
        public CustomLabelCritere() {}
    }
}
