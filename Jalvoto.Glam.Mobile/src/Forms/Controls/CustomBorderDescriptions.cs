/*
 * Rounded Border for description text, with 10-unit corners, 12-unit padding and a fill from the
 * description background resource; it sets no stroke colour.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomBorderDescriptions : Border
{
    public CustomBorderDescriptions()
    {
        StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) };
        BackgroundColor = (Color)Application.Current.Resources["CouleurFondBlocDescription"];
        Padding = 12;
    }
}
