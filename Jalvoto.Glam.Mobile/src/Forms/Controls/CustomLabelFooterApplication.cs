/*
 * Label in 12-point Inter with no other styling.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelFooterApplication : Label
{

    public CustomLabelFooterApplication()
    {

        this.FontFamily = "Inter";
        this.FontSize = 12;
    }
}
