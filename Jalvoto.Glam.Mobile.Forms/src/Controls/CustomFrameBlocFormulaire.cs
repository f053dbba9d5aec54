/*
 * A Frame preset with corner radius 10, taking background and border colours from application
 * resources, which must hold both keys when it is built.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomFrameBlocFormulaire : Frame
    {
        public CustomFrameBlocFormulaire()
        {
            BackgroundColor = (Color)Application.Current.Resources["CouleurFondBloc"];
            BorderColor = (Color)Application.Current.Resources["CouleurBordureBloc"];
            CornerRadius = 10;
        }
    }
}
