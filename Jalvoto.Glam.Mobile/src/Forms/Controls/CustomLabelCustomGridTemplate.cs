/*
 * Label in the Inter font, centred horizontally, with zero margin on all sides.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelCustomGridTemplate : Label
{
    public CustomLabelCustomGridTemplate()
    {
        this.FontFamily = "Inter";
        this.HorizontalOptions = LayoutOptions.Center;
        this.Margin = new Thickness(0, 0, 0, 0);
    }

}
