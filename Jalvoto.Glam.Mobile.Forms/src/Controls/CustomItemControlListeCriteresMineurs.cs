/*
 * An ItemsControl subclass that adds no members, so only its own type sets it apart.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomItemControlListeCriteresMineurs : ItemsControl
    {
        public CustomItemControlListeCriteresMineurs() {}
    }
}
