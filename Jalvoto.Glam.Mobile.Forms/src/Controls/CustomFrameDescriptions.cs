/*
 * A Frame preset with corner radius 10, a uniform padding of 12 and a background colour read from
 * application resources.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomFrameDescriptions : Frame
    {
        public CustomFrameDescriptions()
        {
            this.CornerRadius = 10;
            this.BackgroundColor = (Color)Application.Current.Resources["CouleurFondBlocDescription"];
            this.Padding = (Thickness)12;
        }
    }
}
