/*
 * Label subclass that adds no behaviour, giving a separate type that styles can target.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelDescriptionImportant : Label
{
    public CustomLabelDescriptionImportant()
    {

    }


}
