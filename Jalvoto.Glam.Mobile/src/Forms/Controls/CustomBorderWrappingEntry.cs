/*
 * Border that frames an input field and recolours itself from application resources as its state
 * changes. HasError and HasSuccess each swap the stroke between their own colour and the base one
 * through their change callbacks. A change of IsEnabled swaps the fill between the normal and
 * disabled field colours. The constructor sets the base stroke and fill itself, because a bindable
 * property left at its false default raises no change callback. Every colour key must be present
 * in the application resources whenever it is read.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomBorderWrappingEntry : Border
{
    private const string BORDER_BASECOLOUR = "CouleurBordureChampFonce";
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
    /// Stroke follows whichever of HasError and HasSuccess changed last, so setting HasError to
    /// false restores the base stroke even while HasSuccess is still true.
    /// </summary>
    static void HasErrorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (newValue is bool)
        {
            var hasError = (bool)newValue;
            (bindable as CustomBorderWrappingEntry).Stroke = (Color)Application.Current.Resources[hasError ? BORDER_ERRORCOLOUR : BORDER_BASECOLOUR];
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
            (bindable as CustomBorderWrappingEntry).Stroke = (Color)Application.Current.Resources[hasSuccess ? BORDER_SUCCESSCOLOUR : BORDER_BASECOLOUR];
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

    public CustomBorderWrappingEntry()
    {
        Padding = 0;
        StrokeThickness = .2;
        Margin = new Thickness(1, 0, 0, 0);
        StrokeShape = new RoundRectangle
        {
            CornerRadius = new CornerRadius(6),
            Aspect = Stretch.UniformToFill,
            BackgroundColor = Colors.Red
        };
        Stroke = (Color)Application.Current.Resources[BORDER_BASECOLOUR];
        BackgroundColor = (Color)Application.Current.Resources[BACKGROUND_BASECOLOUR];
    }
}
