/*
 * A Grid styled as a block, with a resource background, fill-and-expand width, row spacing 6 and
 * column spacing 24. Padding is 24 left and right and 6 top and bottom. AnnulerPaddingBottom true
 * drops only the bottom padding to 0, and false brings it back to 6.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGridElementCritere : Grid
    {
        private const string BACKGROUND_BASECOLOUR = "CouleurFondBloc";
        private const int PADDING_X = 24;
        /// <summary>
        /// Shared by the constructor and the change callback, so both build the same padding apart
        /// from the bottom value.
        /// </summary>
        private const int PADDING_Y = 6;

        public static readonly BindableProperty AnnulerPaddingBottomProperty = BindableProperty.Create(
            propertyName: "AnnulerPaddingBottom",
            returnType: typeof(bool),
            declaringType: typeof(CustomEntryField),
            defaultValue: false,
            propertyChanged: AnnulerPaddingBottomChanged);

        public bool AnnulerPaddingBottom
        {
            get { return (bool)GetValue(AnnulerPaddingBottomProperty); }
            set { SetValue(AnnulerPaddingBottomProperty, value); }
        }

        /// <summary>
        /// The callback rebuilds the whole Thickness, so padding set on the grid by other means is
        /// overwritten whenever this flag changes. For example, true gives (24, 6, 24, 0) and false
        /// gives (24, 6, 24, 6).
        /// </summary>
        private static void AnnulerPaddingBottomChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is bool)
            {
                var annuler = (bool)newValue;
                (bindable as CustomGridElementCritere).Padding = new Thickness(PADDING_X, PADDING_Y, PADDING_X, annuler == true ? 0 : PADDING_Y);
            }
        }

        public CustomGridElementCritere()
        {
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.BackgroundColor = (Color)Application.Current.Resources[CustomGridElementCritere.BACKGROUND_BASECOLOUR];
            // Thickness(24, 6) means 24 left and right and 6 top and bottom. It is set here
            // because the callback does not run for the default false.
            this.Padding = new Thickness(PADDING_X, PADDING_Y);
            this.RowSpacing = 6;
            this.ColumnSpacing = 24;
        }
    }
}
