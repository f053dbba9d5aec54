/*
 * Icon label in the "Fa" font family with a hover colour. A TouchEffect reports pointer enter and
 * exit, and while AutoriserHover is true the handler switches TextColor between CouleurSelection
 * and CouleurBase. Setting CouleurBase also writes TextColor at once, so it acts as the resting
 * colour. The constructor installs the effect, then sets CouleurSelection from the CouleurPrimaire
 * resource along with font and centring defaults.
 */
using Jalvoto.Glam.Mobile.Forms.Effects;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelFaFont : Label
    {
        /// <summary>
        /// No change callback: the value is only read when the pointer enters.
        /// </summary>
        public static readonly BindableProperty CouleurSelectionProperty = BindableProperty.Create(
          propertyName: "CouleurSelection",
          returnType: typeof(Color),
          declaringType: typeof(CustomLabelFaFont),
          defaultValue: default(Color),
          defaultBindingMode: BindingMode.TwoWay,
          propertyChanged: null);

        /// <summary>
        /// Its callback copies each new value into TextColor, so changing it while hovered replaces
        /// the hover colour immediately.
        /// </summary>
        public static readonly BindableProperty CouleurBaseProperty = BindableProperty.Create(
                                 propertyName: "CouleurBase",
                                 returnType: typeof(Color),
                                 declaringType: typeof(CustomLabelFaFont),
                                 defaultValue: default(Color),
                                 defaultBindingMode: BindingMode.TwoWay,
                                 propertyChanged: CouleurBaseChanged);

        /// <summary>
        /// Defaults to true, so hover colouring is active unless a caller turns it off.
        /// </summary>
        public static readonly BindableProperty AutoriserHoverProperty = BindableProperty.Create(
                                 propertyName: "AutoriserHover",
                                 returnType: typeof(bool),
                                 declaringType: typeof(CustomLabelFaFont),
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
            var ctrl = bindable as CustomLabelFaFont;
            ctrl.TextColor = (Color)newValue;
        }

        public bool AutoriserHover
        {
            get { return (bool)GetValue(AutoriserHoverProperty); }
            set { SetValue(AutoriserHoverProperty, value); }
        }

        public CustomLabelFaFont()
        {
            var touchEffect = new TouchEffect();
            touchEffect.TouchAction += OnTouchEffectAction;
            Effects.Add(touchEffect);

            // Set after the base constructor, so a CouleurSelection given in XAML or by binding
            // afterwards replaces this primary colour.
            CouleurSelection = (Color)Application.Current.Resources["CouleurPrimaire"];
            FontSize = 20;
            FontFamily = "Fa";
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
        }

        void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            // When false, touch events change nothing, so TextColor keeps what it had; turning it
            // off while hovered leaves the selection colour showing.
            if (AutoriserHover)
            {
                switch (args.Type)
                {
                    case TouchActionType.Entered:
                        TextColor = CouleurSelection;
                        break;
                    case TouchActionType.Exited:
                        // If CouleurBase was never set, leaving writes its default Color into
                        // TextColor.
                        TextColor = CouleurBase;
                        break;
                }
            }
        }
    }
}
