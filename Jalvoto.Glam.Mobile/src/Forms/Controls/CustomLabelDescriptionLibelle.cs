/*
 * Label in 12-point Inter-Medium, coloured from an application resource, with its text at the top
 * of a vertically centred box.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelDescriptionLibelle : Label
{
    public CustomLabelDescriptionLibelle()
    {
        this.TextColor = (Color)Application.Current.Resources["CouleurTexteDescriptionLibelle"];
        this.FontFamily = "Inter-Medium";
        this.FontSize = 12;
        this.VerticalTextAlignment = TextAlignment.Start;
        this.VerticalOptions = LayoutOptions.Center;
    }
}
