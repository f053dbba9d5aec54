/*
 * Frame that wraps an input field and recolours its border and fill from application resources as
 * its state changes. HasError and HasSuccess each swap BorderColor between their own colour and
 * the base one through change callbacks. An IsEnabled change swaps the fill between the normal and
 * disabled field colours. The constructor applies the base colours, because properties left at
 * their false default raise no callback. It mirrors the Border-based wrapper, but sets BorderColor
 * instead of Stroke and uses a different base border key.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomFrameWrappingEntry : Frame
{
    private const string BORDER_BASECOLOUR = "CouleurBordureChamp";
    private const string BORDER_ERRORCOLOUR = "CouleurErreurFormulaire";
    private const string BORDER_SUCCESSCOLOUR = "CouleurSuccesFormulaire";

    private const string BACKGROUND_BASECOLOUR = "CouleurFondChamp";
    private const string BACKGROUND_DISABLECOLOUR = "CouleurFondChampDisabled";

    public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(
        propertyName: "HasError",
        returnType: typeof(bool),
        declaringType: typeof(CustomEntryField),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: HasErrorChanged);
    public bool HasError
    {
        get => (bool)GetValue(HasErrorProperty);
        set => SetValue(HasErrorProperty, value);
    }
    /// <summary>
    /// BorderColor reflects whichever of HasError and HasSuccess changed last, so clearing either
    /// one restores the base colour even if the other is still true.
    /// </summary>
    static void HasErrorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (newValue is bool)
        {
            var hasError = (bool)newValue;
            (bindable as CustomFrameWrappingEntry).BorderColor = (Color)Application.Current.Resources[hasError ? BORDER_ERRORCOLOUR : BORDER_BASECOLOUR];
        }
    }
    public static readonly BindableProperty HasSuccessProperty = BindableProperty.Create(
        propertyName: "HasSuccess",
        returnType: typeof(bool),
        declaringType: typeof(CustomEntryField),
        defaultValue: false,
        defaultBindingMode: BindingMode.OneWay,
        propertyChanged: HasSuccessChanged);
    public bool HasSuccess
    {
        get => (bool)GetValue(HasSuccessProperty);
        set => SetValue(HasSuccessProperty, value);
    }
    static void HasSuccessChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (newValue is bool)
        {
            var hasSuccess = (bool)newValue;
            (bindable as CustomFrameWrappingEntry).BorderColor = (Color)Application.Current.Resources[hasSuccess ? BORDER_SUCCESSCOLOUR : BORDER_BASECOLOUR];
        }
    }

    /// <summary>
    /// Only an IsEnabled change recolours the fill; every other property name goes only to the base
    /// handler.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == "IsEnabled")
            BackgroundColor = IsEnabled ? (Color)Application.Current.Resources[BACKGROUND_BASECOLOUR] : (Color)Application.Current.Resources[BACKGROUND_DISABLECOLOUR];
    }

    public CustomFrameWrappingEntry()
    {
        Padding = 1;
        CornerRadius = 6;
        BorderColor = (Color)Application.Current.Resources[BORDER_BASECOLOUR];
        BackgroundColor = (Color)Application.Current.Resources[BACKGROUND_BASECOLOUR];
    }
}
