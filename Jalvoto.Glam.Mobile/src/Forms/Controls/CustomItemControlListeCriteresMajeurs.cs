/*
 * ItemsControl subclass with no added behaviour, giving a separate type that styles and templates
 * can target.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomItemControlListeCriteresMajeurs : ItemsControl
{
    public CustomItemControlListeCriteresMajeurs()
    {

    }

}
