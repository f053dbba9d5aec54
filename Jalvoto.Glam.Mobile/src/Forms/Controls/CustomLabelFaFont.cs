/*
 * Icon label in the Fa font that tints its text while a pointer is over it. A touch effect reports
 * enter and exit events. On enter the text takes CouleurSelection and on exit CouleurBase, but
 * only while AutoriserHover is true. Setting CouleurBase also paints the text directly, which
 * makes it the resting colour that exit restores.
 */
using Jalvoto.Glam.Mobile.Forms.Effects;
using System;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelFaFont : Label
{
    #region BINDABLE PROPERTY
    public Color CouleurSelection
    {
        get => (Color)GetValue(CouleurSelectionProperty);
        set => SetValue(CouleurSelectionProperty, value);
    }

    /// <summary>
    /// Has no change callback; it is read only when a pointer enters, so a new value shows on the
    /// next hover.
    /// </summary>
    public static readonly BindableProperty CouleurSelectionProperty =
    BindableProperty.Create(nameof(CouleurSelection), typeof(Color), typeof(CustomLabelFaFont), null, BindingMode.TwoWay);

    public Color CouleurBase
    {
        get => (Color)GetValue(CouleurBaseProperty);
        set => SetValue(CouleurBaseProperty, value);
    }

    public static readonly BindableProperty CouleurBaseProperty =
    BindableProperty.Create(nameof(CouleurBase), typeof(Color), typeof(CustomLabelFaFont), null, BindingMode.TwoWay, propertyChanged: CouleurBaseChanged);

    /// <summary>
    /// Runs only when the value changes, so the text keeps the label's default colour until
    /// CouleurBase is set.
    /// </summary>
    private static void CouleurBaseChanged(BindableObject bindable, object oldValue, object newValue)
    {
        (bindable as CustomLabelFaFont).TextColor = (Color)newValue;
    }


    public bool AutoriserHover
    {
        get => (bool)GetValue(AutoriserHoverProperty);
        set => SetValue(AutoriserHoverProperty, value);
    }

    /// <summary>
    /// Defaults to true, so hover tinting is on unless it is turned off.
    /// </summary>
    public static readonly BindableProperty AutoriserHoverProperty =
    BindableProperty.Create(nameof(AutoriserHover), typeof(bool), typeof(CustomLabelFaFont), true, BindingMode.TwoWay);



    #endregion
    public CustomLabelFaFont()
    {
        // The effect is added once per instance, and its events drive OnTouchEffectAction.
        var touchEffect = new TouchEffect();
        touchEffect.TouchAction += OnTouchEffectAction;
        Effects.Add(touchEffect);

        // Preset to the primary colour resource; a value assigned after construction replaces it.
        this.CouleurSelection = (Color)Application.Current.Resources["CouleurPrimaire"];
        this.FontSize = 20;
        this.FontFamily = "Fa";
        this.HorizontalOptions = LayoutOptions.Center;
        this.VerticalOptions = LayoutOptions.Center;
    }

    void OnTouchEffectAction(object sender, TouchActionEventArgs args)
    {

        // When the flag is false, every touch event is ignored and the colour stays as last set.
        if (AutoriserHover)
        {
            // Any other action type falls through the switch and leaves the colour unchanged.
            switch (args.Type)
            {
                case TouchActionType.Entered:
                    TextColor = CouleurSelection;
                    break;
                case TouchActionType.Exited:
                    TextColor = CouleurBase;
                    break;
            }
        }
    }



}
