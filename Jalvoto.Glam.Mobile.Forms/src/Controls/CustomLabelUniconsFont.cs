/*
 * Icon label in the Unicons font that changes TextColor on pointer hover. A TouchEffect raises
 * enter and exit events; while AutoriserHover is true, Entered shows CouleurSelection and Exited
 * shows CouleurBase. CouleurBase's callback also writes TextColor immediately, which makes it the
 * resting colour. CustomLabelDatePickerIcon derives from this class and keeps the hover behaviour,
 * since this constructor runs before the derived one.
 */
using Jalvoto.Glam.Mobile.Forms.Effects;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelUniconsFont : Label
    {
        /// <summary>
        /// Read only on Entered; it has no callback, so changing it does not repaint until the next
        /// hover.
        /// </summary>
        public static readonly BindableProperty CouleurSelectionProperty = BindableProperty.Create(
                                         propertyName: "CouleurSelection",
                                         returnType: typeof(Color),
                                         declaringType: typeof(CustomLabelUniconsFont),
                                         defaultValue: default(Color),
                                         defaultBindingMode: BindingMode.TwoWay,
                                         propertyChanged: null);

        /// <summary>
        /// Each new value goes straight to TextColor through the callback, overriding a hover
        /// colour currently shown.
        /// </summary>
        public static readonly BindableProperty CouleurBaseProperty = BindableProperty.Create(
                                          propertyName: "CouleurBase",
                                          returnType: typeof(Color),
                                          declaringType: typeof(CustomLabelUniconsFont),
                                          defaultValue: default(Color),
                                          defaultBindingMode: BindingMode.TwoWay,
                                          propertyChanged: CouleurBaseChanged);

        /// <summary>
        /// True by default: hover colouring is on unless turned off.
        /// </summary>
        public static readonly BindableProperty AutoriserHoverProperty = BindableProperty.Create(
                                          propertyName: "AutoriserHover",
                                          returnType: typeof(bool),
                                          declaringType: typeof(CustomLabelUniconsFont),
                                          defaultValue: true,
                                          defaultBindingMode: BindingMode.TwoWay,
                                          propertyChanged: null);

        public Color CouleurSelection
        {
            get { return (Color)GetValue(CouleurSelectionProperty); }
            set { SetValue(CouleurSelectionProperty, value); }
        }

        public Color CouleurBase
        {
            get { return (Color)GetValue(CouleurBaseProperty); }
            set { SetValue(CouleurBaseProperty, value); }
        }

        static void CouleurBaseChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = bindable as CustomLabelUniconsFont;
            ctrl.TextColor = (Color)newValue;
        }

        public bool AutoriserHover
        {
            get { return (bool)GetValue(AutoriserHoverProperty); }
            set { SetValue(AutoriserHoverProperty, value); }
        }

        public CustomLabelUniconsFont()
        {
            // The effect and its handler are attached once per instance; other touch action types
            // reach the handler but are ignored there.
            var touchEffect = new TouchEffect();
            touchEffect.TouchAction += OnTouchEffectAction;
            Effects.Add(touchEffect);

            // A later CouleurSelection from XAML or a binding replaces this CouleurPrimaire
            // default, since those are applied after construction.
            CouleurSelection = (Color)Application.Current.Resources["CouleurPrimaire"];
            FontSize = 20;
            FontFamily = "Unicons";
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
        }

        void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            // When hover is disabled, TextColor stays frozen; if it is turned off between Entered
            // and Exited, the selection colour stays.
            if (AutoriserHover)
            {
                switch (args.Type)
                {
                    case TouchActionType.Entered:
                        TextColor = CouleurSelection;
                        break;
                    case TouchActionType.Exited:
                        // If CouleurBase was never set, this writes the property's default Color
                        // rather than the label's earlier colour.
                        TextColor = CouleurBase;
                        break;
                }
            }
        }
    }
}
