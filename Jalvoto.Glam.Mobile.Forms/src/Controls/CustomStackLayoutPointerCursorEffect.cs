/*
 * StackLayout that carries a bindable ChangerCurseurAuSurvol flag, false by default; the
 * constructor sets nothing else.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomStackLayoutPointerCursorEffect : StackLayout
    {
        /// <summary>
        /// No change callback is registered, so setting the flag only stores it; the layout itself
        /// does not react, and any use must read the property.
        /// </summary>
        public static readonly BindableProperty ChangerCurseurAuSurvolProperty = BindableProperty.Create(
                                          propertyName: "ChangerCurseurAuSurvol",
                                          returnType: typeof(bool),
                                          declaringType: typeof(CustomStackLayoutPointerCursorEffect),
                                          defaultValue: false,
                                          defaultBindingMode: BindingMode.TwoWay,
                                          propertyChanged: null);

        public bool ChangerCurseurAuSurvol
        {
            get { return (bool)GetValue(ChangerCurseurAuSurvolProperty); }
            set { SetValue(ChangerCurseurAuSurvolProperty, value); }
        }

        public CustomStackLayoutPointerCursorEffect()
        {

        }
    }
}
