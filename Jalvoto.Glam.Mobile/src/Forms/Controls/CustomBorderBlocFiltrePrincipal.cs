/*
 * Border with 6-unit rounded corners and the block border colour from application resources; it
 * sets no fill or padding.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomBorderBlocFiltrePrincipal : Border
{
    public CustomBorderBlocFiltrePrincipal()
    {
        StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(6) };
        Stroke = (Color)Application.Current.Resources["CouleurBordureBloc"];
    }
}
