/*
 * Caption in the base italic 10-point style, coloured with the application's error colour
 * resource.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelErreurChampFormulaire : CustomLabelBaseChampFormulaire
{
    public CustomLabelErreurChampFormulaire()
    {
        this.TextColor = (Color)Application.Current.Resources["CouleurErreurFormulaire"];

    }

}
