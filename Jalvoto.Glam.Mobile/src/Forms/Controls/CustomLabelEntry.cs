/*
 * Label with a 5-unit bottom margin and no other changes.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelEntry : Label
{
    public CustomLabelEntry()
    {

        this.Margin = new Thickness(0, 0, 0, 5);
    }

}
