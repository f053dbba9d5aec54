/*
 * A Frame carrying four int bindable properties, one radius per corner, each defaulting to 0. Each
 * is a plain stored value with a CLR wrapper over GetValue and SetValue, so bindings, styles and
 * code all read and write the same slot. Nothing in this class reads the radii back or applies
 * them to the frame's own CornerRadius.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomFrameCorners : Frame
    {
        /// <summary>
        /// No propertyChanged callback is registered on any of the four, so setting a radius
        /// triggers no work in this class.
        /// </summary>
        public static readonly BindableProperty RadiusTopLeftProperty = BindableProperty.Create(
           propertyName: "RadiusTopLeft",
           returnType: typeof(int),
           declaringType: typeof(CustomFrameCorners),
           defaultValue: 0);

        public static readonly BindableProperty RadiusTopRightProperty = BindableProperty.Create(
           propertyName: "RadiusTopRight",
           returnType: typeof(int),
           declaringType: typeof(CustomFrameCorners),
           defaultValue: 0);

        public static readonly BindableProperty RadiusBotRightProperty = BindableProperty.Create(
           propertyName: "RadiusBotRight",
           returnType: typeof(int),
           declaringType: typeof(CustomFrameCorners),
           defaultValue: 0);

        public static readonly BindableProperty RadiusBotLeftProperty = BindableProperty.Create(
           propertyName: "RadiusBotLeft",
           returnType: typeof(int),
           declaringType: typeof(CustomFrameCorners),
           defaultValue: 0);

        /// <summary>
        /// The getter casts straight to int, which holds because the property was created with
        /// returnType int and default 0.
        /// </summary>
        public int RadiusTopLeft
        {
            get { return (int)GetValue(RadiusTopLeftProperty); }
            set { SetValue(RadiusTopLeftProperty, value); }
        }

        public int RadiusTopRight
        {
            get { return (int)GetValue(RadiusTopRightProperty); }
            set { SetValue(RadiusTopRightProperty, value); }
        }

        public int RadiusBotRight
        {
            get { return (int)GetValue(RadiusBotRightProperty); }
            set { SetValue(RadiusBotRightProperty, value); }
        }

        public int RadiusBotLeft
        {
            get { return (int)GetValue(RadiusBotLeftProperty); }
            set { SetValue(RadiusBotLeftProperty, value); }
        }

        public CustomFrameCorners() {}
    }
}
