/*
 * Label that switches between two application styles as its selected flag changes, through one
 * converter shared by all instances.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;

namespace Jalvoto.Glam.Mobile.Forms.Controls;


public class CustomLabelDescriptionBouton : Label
{
    #region PROPERTIES
    /// <summary>
    /// This is static, so both styles are read from the application resources once, before the type
    /// is first used. Application.Current must already hold them at that point.
    /// </summary>
    internal static BoolToObjectConverter BoolToStyleConverter { get; set; } = new BoolToObjectConverter()
    {
        TrueObject = Application.Current.Resources["CustomLabelDescriptionBoutonSelectionne"],
        FalseObject = Application.Current.Resources["CustomLabelDescriptionBouton"]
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

        // True maps to the selected style and false to the plain one, and the chosen style
        // replaces the whole Style of the label.
        Style resource = (Style)BoolToStyleConverter.Convert(newValue, null, null, null);
        (bindable as CustomLabelDescriptionBouton).Style = (Style)resource;

    }
    #endregion

    public CustomLabelDescriptionBouton()
    {
        // Applies the plain style at construction, because the default false never triggers the
        // change callback.
        EstSelectionneChanged(this, false, false);
    }
}
