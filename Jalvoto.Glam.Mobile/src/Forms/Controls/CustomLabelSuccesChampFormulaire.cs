/*
 * Caption in the base italic 10-point style, coloured with the application's success colour
 * resource.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelSuccesChampFormulaire : CustomLabelBaseChampFormulaire
{
    public CustomLabelSuccesChampFormulaire()
    {
        this.TextColor = (Color)Application.Current.Resources["CouleurSuccesFormulaire"];

    }

}
