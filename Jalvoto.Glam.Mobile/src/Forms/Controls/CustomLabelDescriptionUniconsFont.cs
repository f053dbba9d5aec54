/*
 * Icon label that switches between a selected and a plain application style as its selected flag
 * changes, through one converter shared by every instance.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;

namespace Jalvoto.Glam.Mobile.Forms.Controls;


public class CustomLabelDescriptionUniconsFont : Label
{
    #region PROPERTIES
    /// <summary>
    /// Static, so the two styles are looked up once, before the type is first used. The application
    /// resources must contain both keys by then.
    /// </summary>
    internal static BoolToObjectConverter BoolToStyleConverter { get; set; } = new BoolToObjectConverter()
    {
        TrueObject = Application.Current.Resources["CustomLabelDescriptionUniconsFontSelectionne"],
        FalseObject = Application.Current.Resources["CustomLabelDescriptionUniconsFont"]
    };
    public bool EstSelectionne
    {
        get { return (bool)GetValue(EstSelectionneProperty); }
        set { SetValue(EstSelectionneProperty, value); }
    }

    public static readonly BindableProperty EstSelectionneProperty =
    BindableProperty.Create(nameof(EstSelectionne), typeof(bool), typeof(CustomStackLayoutBoutonDescription), false, BindingMode.TwoWay, propertyChanged: EstSelectionneChanged);

    private static void EstSelectionneChanged(BindableObject bindable, object oldValue, object newValue)
    {

        // A true value picks the selected style and false the plain one. The style is assigned as
        // a whole, so it overrides properties that an earlier style set.
        Style resource = (Style)BoolToStyleConverter.Convert(newValue, null, null, null);
        (bindable as CustomLabelDescriptionUniconsFont).Style = (Style)resource;

    }
    #endregion

    public CustomLabelDescriptionUniconsFont()
    {
        // The default false never fires the callback, so this call gives a fresh label its plain
        // style.
        EstSelectionneChanged(this, false, false);
    }
}
