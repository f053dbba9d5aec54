/*
 * Label that switches between a selected and a plain application style when its selected flag
 * changes, through one converter shared by all instances.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;

namespace Jalvoto.Glam.Mobile.Forms.Controls;


public class CustomLabelElementOnglet : Label
{
    #region PROPERTIES
    /// <summary>
    /// Static, so both styles are fetched once, before the type is first used, and
    /// Application.Current must already contain them.
    /// </summary>
    internal static BoolToObjectConverter BoolToStyleConverter { get; set; } = new BoolToObjectConverter()
    {
        TrueObject = Application.Current.Resources["CustomLabelElementOngletSelectionne"],
        FalseObject = Application.Current.Resources["CustomLabelElementOnglet"]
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

        // True picks the selected style and false the plain one, and the whole Style of the label
        // is replaced.
        Style resource = (Style)BoolToStyleConverter.Convert(newValue, null, null, null);
        (bindable as CustomLabelElementOnglet).Style = (Style)resource;

    }
    #endregion

    public CustomLabelElementOnglet()
    {
        // Sets the plain style up front, because the default false raises no change callback.
        EstSelectionneChanged(this, false, false);
    }
}
