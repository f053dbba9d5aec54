/*
 * Title label in 14-point Inter-Bold, coloured from a primary text resource, aligned to the start
 * and taking spare width, centred vertically.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelTitreSectionFormulaire : Label
{
    /// <summary>
    /// Resource key for the text colour, looked up when each instance is built.
    /// </summary>
    private const string TEXT_BASECOLOUR = "CouleurTextePrimaire";
    public CustomLabelTitreSectionFormulaire()
    {
        this.FontSize = 14;
        this.HorizontalOptions = LayoutOptions.StartAndExpand;
        this.VerticalOptions = LayoutOptions.Center;
        this.TextColor = (Color)Application.Current.Resources[TEXT_BASECOLOUR];
        this.FontFamily = "Inter-Bold";
    }

}
