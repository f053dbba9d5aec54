/*
 * Frame for description text, with 10-unit corners, 12-unit padding and the description background
 * colour from resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomFrameDescriptions : Frame
{
    public CustomFrameDescriptions()
    {
        CornerRadius = 10;
        BackgroundColor = (Color)Application.Current.Resources["CouleurFondBlocDescription"];
        Padding = 12;
    }
}
