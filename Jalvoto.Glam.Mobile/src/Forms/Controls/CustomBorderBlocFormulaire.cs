/*
 * Form block Border with resource fill and stroke colours, a 1-unit stroke and 10-unit corners;
 * unlike the general block border, it sets no padding.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomBorderBlocFormulaire : Border
{
    public CustomBorderBlocFormulaire()
    {
        BackgroundColor = (Color)Application.Current.Resources["CouleurFondBloc"];
        Stroke = (Color)Application.Current.Resources["CouleurBordureBloc"];
        StrokeThickness = 1;
        StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) };
    }
}
