/*
 * Declares an empty ScrollView subclass.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class NoKeyboardScrollViewHandler() : ScrollView
{
    
}
