/*
 * Tab label whose style follows its EstSelectionne flag, choosing between two application styles
 * through a converter shared by every instance.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using System;

using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelElementOnglet : Label
    {
        public static readonly BindableProperty EstSelectionneProperty = BindableProperty.Create(
                                              propertyName: "EstSelectionne",
                                            returnType: typeof(bool),
                                            declaringType: typeof(CustomStackLayoutBoutonDescription),
                                            defaultValue: false,
                                            defaultBindingMode: BindingMode.TwoWay,
                                          propertyChanged: EstSelectionneChanged);

        /// <summary>
        /// Static and created on first use of the type, so the CustomLabelElementOngletSelectionne
        /// and CustomLabelElementOnglet resources must be present in App.Current.Resources before
        /// that.
        /// </summary>
        internal static BoolToObjectConverter BoolToStyleConverter { get; set; } = new BoolToObjectConverter { TrueObject = App.Current.Resources["CustomLabelElementOngletSelectionne"], FalseObject = App.Current.Resources["CustomLabelElementOnglet"] };

        public bool EstSelectionne
        {
            get { return (bool)GetValue(EstSelectionneProperty); }
            set { SetValue(EstSelectionneProperty, value); }
        }

        static void EstSelectionneChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = bindable as CustomLabelElementOnglet;
            // Cast to Style, so both resources must be styles; the assignment replaces whatever
            // Style the label had.
            var style = (Style)BoolToStyleConverter.Convert(newValue, null, null, null);
            ctrl.Style = style;
        }

        public CustomLabelElementOnglet()
        {
            // The default false triggers no callback, so the unselected tab style is set
            // explicitly here.
            EstSelectionneChanged(this, false, false);
        }
    }
}
