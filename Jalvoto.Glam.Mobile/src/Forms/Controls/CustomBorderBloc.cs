/*
 * Rounded Border for content blocks, with 10-unit corners and padding and vertical centring. Its
 * fill and stroke colours are read once from the application resources at construction, so both
 * keys must exist by then.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomBorderBloc : Border
{
    public CustomBorderBloc()
    {
        StrokeShape = new RoundRectangle 
        { 
            CornerRadius = new CornerRadius(10) 
        };

        Padding = 10;
        VerticalOptions = LayoutOptions.Center;
        BackgroundColor = (Color)Application.Current.Resources["CouleurFondBloc"];
        Stroke = (Color)Application.Current.Resources["CouleurBordureBloc"];
    }
}
