/*
 * Frame for form blocks, with 10-unit corners and with fill and border colours read from
 * application resources at construction.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomFrameBlocFormulaire : Frame
{
    public CustomFrameBlocFormulaire()
    {
        BackgroundColor = (Color)Application.Current.Resources["CouleurFondBloc"];
        BorderColor = (Color)Application.Current.Resources["CouleurBordureBloc"];
        CornerRadius = 10;
    }
}
