/*
 * Base caption label in italic 10-point Inter, with the text colour set by its subclasses.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelBaseChampFormulaire : Label
{
    public CustomLabelBaseChampFormulaire()
    {
        this.FontAttributes = FontAttributes.Italic;
        this.FontSize = 10;
        this.FontFamily = "Inter";
    }

}
