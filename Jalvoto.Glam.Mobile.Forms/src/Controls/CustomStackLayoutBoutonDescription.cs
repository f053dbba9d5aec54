/*
 * Stack layout whose background colour follows its EstSelectionne flag, chosen between two
 * application colours by a converter shared by every instance.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using System;

using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomStackLayoutBoutonDescription : StackLayout
    {
        public static readonly BindableProperty EstSelectionneProperty = BindableProperty.Create(
                                              propertyName: "EstSelectionne",
                                            returnType: typeof(bool),
                                            declaringType: typeof(CustomStackLayoutBoutonDescription),
                                            defaultValue: false,
                                            defaultBindingMode: BindingMode.TwoWay,
                                          propertyChanged: EstSelectionneChanged);

        /// <summary>
        /// Static and built on first use of the type, so the
        /// CouleurFondBoutonDescriptionSelectionnee and CouleurFondBoutonDescription resources must
        /// exist in Application.Current.Resources before then.
        /// </summary>
        internal static BoolToObjectConverter BoolToBackgroundColorConverter { get; set; } = new BoolToObjectConverter { TrueObject = Application.Current.Resources["CouleurFondBoutonDescriptionSelectionnee"], FalseObject = Application.Current.Resources["CouleurFondBoutonDescription"] };

        public bool EstSelectionne
        {
            get { return (bool)GetValue(EstSelectionneProperty); }
            set { SetValue(EstSelectionneProperty, value); }
        }

        static void EstSelectionneChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = bindable as CustomStackLayoutBoutonDescription;
            // Cast to Color, so both resources must hold Color values.
            var color = (Color)BoolToBackgroundColorConverter.Convert(newValue, null, null, null);
            ctrl.BackgroundColor = color;
        }

        public CustomStackLayoutBoutonDescription()
        {
            // The default false fires no callback, so this paints the unselected background at
            // construction.
            EstSelectionneChanged(this, false, false);
        }
    }
}
