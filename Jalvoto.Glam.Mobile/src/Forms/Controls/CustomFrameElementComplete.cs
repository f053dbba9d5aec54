/*
 * Frame whose background shows whether an element is complete. Setting EstComplet runs its change
 * callback, which maps the bool through a shared static converter to the finished or unfinished
 * section colour.
 */
using Microsoft.Maui.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomFrameElementComplete : Frame
{
    public static readonly BindableProperty EstCompletProperty = BindableProperty.Create(
        propertyName: "EstComplet",
        returnType: typeof(bool),
        declaringType: typeof(CustomStackLayoutBoutonDescription),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: EstCompletChanged);
    public bool EstComplet
    {
        get => (bool)GetValue(EstCompletProperty);
        set => SetValue(EstCompletProperty, value);
    }

    static void EstCompletChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var value = (Color)BoolToBackgroundConverter.Convert(newValue, null, null, null);
        (bindable as CustomFrameElementComplete).BackgroundColor = value;
    }

    /// <summary>
    /// Created once, when the type is first used, so both colours are read from application
    /// resources at that moment and later resource changes are not picked up.
    /// </summary>
    internal static BoolToObjectConverter BoolToBackgroundConverter { get; set; } = new BoolToObjectConverter
    {
        TrueObject = Application.Current.Resources["CouleurSectionTerminee"],
        FalseObject = Application.Current.Resources["CouleurSectionNonTerminee"]
    };

    /// <summary>
    /// The default false raises no change callback, so the unfinished colour is applied here by
    /// hand.
    /// </summary>
    public CustomFrameElementComplete()
    {
        EstCompletChanged(this, false, false);
    }
}
