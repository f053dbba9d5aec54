/*
 * Section title label that keeps its base styling but raises the font size from 14 to 16.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelTitreSectionAccueil : CustomLabelTitreSectionFormulaire
{
    public CustomLabelTitreSectionAccueil()
    {
        // The base constructor runs first, so this value replaces its 14.
        this.FontSize = 16;

    }

}
