/*
 * Grid that fills its width on a resource background colour, padded 24 horizontally and 6
 * vertically, with cell gaps equal to that padding; a bindable flag can remove the bottom padding.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGridElementCritere : Grid
{
    public bool AnnulerPaddingBottom
    {
        get => (bool)GetValue(AnnulerPaddingBottomProperty);
        set => SetValue(AnnulerPaddingBottomProperty, value);
    }
    /// <summary>
    /// Defaults to false, so the change callback only runs once the flag is actually set to another
    /// value.
    /// </summary>
    public static readonly BindableProperty AnnulerPaddingBottomProperty =
    BindableProperty.Create(nameof(AnnulerPaddingBottom), typeof(bool), typeof(CustomEntryField), false, BindingMode.TwoWay, propertyChanged: AnnulerPaddingBottomChanged);
    private static void AnnulerPaddingBottomChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // True gives a padding of 24, 6, 24, 0, and false gives back 6 at the bottom.
        if (newValue is bool p)
            (bindable as CustomGridElementCritere).Padding = new Thickness(PADDING_X, PADDING_Y, PADDING_X, p ? 0 : PADDING_Y);
    }


    public CustomGridElementCritere()
    {
        this.HorizontalOptions = LayoutOptions.FillAndExpand;
        // Application.Current and the colour key must both exist when the control is built.
        BackgroundColor = (Color)Application.Current.Resources[BACKGROUND_BASECOLOUR];
        // This equals the padding for a false flag, so nothing is lost while the callback has not
        // yet run.
        Padding = new Thickness(PADDING_X, PADDING_Y);
        RowSpacing = PADDING_Y;
        ColumnSpacing = PADDING_X;
    }

    #region STYLES

    private const string BACKGROUND_BASECOLOUR = "CouleurFondBloc";

    private const int PADDING_X = 24;
    private const int PADDING_Y = 6;
    #endregion
}
