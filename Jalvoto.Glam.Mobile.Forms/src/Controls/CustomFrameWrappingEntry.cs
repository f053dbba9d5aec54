/*
 * A Frame around an input field whose colours follow its state. HasError and HasSuccess are
 * bindable bools, and each change callback sets BorderColor. True picks the error or success
 * colour, and false resets the border to the base colour. The callbacks share one border, so the
 * last change wins: with HasSuccess true, setting HasError to false still resets the border to
 * base. An override of OnPropertyChanged swaps the background between the base and disabled
 * colours when IsEnabled changes. The constructor sets padding 1, radius 6 and both base colours.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomFrameWrappingEntry : Frame
    {
        /// <summary>
        /// These constants are resource keys, not colours; each lookup in
        /// Application.Current.Resources is cast to Color where it is used.
        /// </summary>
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
            propertyChanged: HasErrorChanged);

        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        private static void HasErrorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Values that are not bools are ignored. For a bool, true selects the error colour and
            // false restores the base border, even if HasSuccess is still true.
            if (newValue is bool)
            {
                var hasError = (bool)newValue;
                var couleurBordure = hasError == true ? CustomFrameWrappingEntry.BORDER_ERRORCOLOUR : CustomFrameWrappingEntry.BORDER_BASECOLOUR;
                (bindable as CustomFrameWrappingEntry).BorderColor = (Color)Application.Current.Resources[couleurBordure];
            }
        }


        public static readonly BindableProperty HasSuccessProperty = BindableProperty.Create(
            propertyName: "HasSuccess",
            returnType: typeof(bool),
            declaringType: typeof(CustomEntryField),
            defaultValue: false,
            propertyChanged: HasSuccessChanged);

        public bool HasSuccess
        {
            get { return (bool)GetValue(HasSuccessProperty); }
            set { SetValue(HasSuccessProperty, value); }
        }

        private static void HasSuccessChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Mirrors the HasError callback: true selects the success colour, and false resets the
            // border to base whatever HasError holds.
            if (newValue is bool)
            {
                var hasSuccess = (bool)newValue;
                var couleurBordure = hasSuccess == true ? CustomFrameWrappingEntry.BORDER_SUCCESSCOLOUR : CustomFrameWrappingEntry.BORDER_BASECOLOUR;
                (bindable as CustomFrameWrappingEntry).BorderColor = (Color)Application.Current.Resources[couleurBordure];
            }
        }


        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // IsEnabled belongs to the base class, so its change is caught here by name. The base
            // call runs first so the usual change notification still goes out.
            if (propertyName == "IsEnabled")
            {
                this.BackgroundColor = this.IsEnabled ? (Color)Application.Current.Resources[CustomFrameWrappingEntry.BACKGROUND_BASECOLOUR] : (Color)Application.Current.Resources[CustomFrameWrappingEntry.BACKGROUND_DISABLECOLOUR];
            }
        }

        public CustomFrameWrappingEntry()
        {
            this.Padding = (Thickness)1;
            this.CornerRadius = 6;
            // Set here because neither callback runs for the default false values, so without
            // these lines the frame would keep Frame's own default colours.
            this.BorderColor = (Color)Application.Current.Resources[CustomFrameWrappingEntry.BORDER_BASECOLOUR];
            this.BackgroundColor = (Color)Application.Current.Resources[CustomFrameWrappingEntry.BACKGROUND_BASECOLOUR];
        }
    }
}
