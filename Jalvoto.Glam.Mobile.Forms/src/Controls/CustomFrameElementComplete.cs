/*
 * A Frame whose background colour tracks its EstComplet flag. Each change of the bindable property
 * runs EstCompletChanged, which passes the new bool through one shared BoolToObjectConverter. The
 * converter returns one of two resource colours, and that colour is written to BackgroundColor.
 * The converter is static, so the two resource colours are read once, when the type is first used,
 * and not again per instance.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomFrameElementComplete : Frame
    {
        public static readonly BindableProperty EstCompletProperty = BindableProperty.Create(
            propertyName: "EstComplet",
            returnType: typeof(bool),
            declaringType: typeof(CustomStackLayoutBoutonDescription),
            defaultValue: false,
            propertyChanged: EstCompletChanged);

        public bool EstComplet
        {
            get { return (bool)GetValue(EstCompletProperty); }
            set { SetValue(EstCompletProperty, value); }
        }

        private static void EstCompletChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Convert returns TrueObject for true and FalseObject for false, and both were filled
            // with colours from resources, so the cast to Color holds for either bool.
            var color = (Color)CustomFrameElementComplete.BoolToBackgroundConverter.Convert(newValue, null, null, null);
            (bindable as CustomFrameElementComplete).BackgroundColor = color;
        }

        /// <summary>
        /// Shared by all instances, so changing its TrueObject or FalseObject affects every frame
        /// of this type from then on.
        /// </summary>
        internal static BoolToObjectConverter BoolToBackgroundConverter { set; get; } = new BoolToObjectConverter { TrueObject = (object)Application.Current.Resources["CouleurSectionTerminee"], FalseObject = (object)Application.Current.Resources["CouleurSectionNonTerminee"] };

        public CustomFrameElementComplete()
        {
            // The change callback does not run for the default false, so the constructor calls it
            // directly to give a new frame the not-finished colour.
            EstCompletChanged(this, false, false);
        }
    }
}
