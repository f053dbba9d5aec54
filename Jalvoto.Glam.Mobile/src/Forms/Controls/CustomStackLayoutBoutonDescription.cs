/*
 * Stack layout whose background follows a selection flag: each EstSelectionne change runs the new
 * value through one shared BoolToObjectConverter, which picks between two app resource colours.
 * The constructor applies the unselected colour once, so the layout starts painted.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using System;
using System.Text;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomStackLayoutBoutonDescription : StackLayout
    {
        #region EstSelectionne
        public static readonly BindableProperty EstSelectionneProperty = BindableProperty.Create("EstSelectionne", typeof(bool), typeof(CustomStackLayoutBoutonDescription), defaultValue: false, propertyChanged: EstSelectionneChanged);
        public bool EstSelectionne { get => (bool)GetValue(EstSelectionneProperty); set => SetValue(EstSelectionneProperty, value); }
        static void EstSelectionneChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var valeurDeConnvertion = (Microsoft.Maui.Graphics.Color)BoolToBackgroundColorConverter.Convert(newValue, null, null, null);
            var composant = (bindable as CustomStackLayoutBoutonDescription);

            composant.BackgroundColor = valeurDeConnvertion;
        }
        #endregion

        public CustomStackLayoutBoutonDescription()
        {
            // The property-changed callback does not fire for the default false, so this direct
            // call sets the initial background.
            EstSelectionneChanged(this, false, false);
        }
        /// <summary>
        /// Static initialiser reads Application.Current.Resources, so both colour keys must exist
        /// before this type is first used.
        /// </summary>
        internal static BoolToObjectConverter BoolToBackgroundColorConverter { get; set; } = new BoolToObjectConverter() { TrueObject = Microsoft.Maui.Controls.Application.Current.Resources["CouleurFondBoutonDescriptionSelectionnee"], FalseObject = Microsoft.Maui.Controls.Application.Current.Resources["CouleurFondBoutonDescription"] };
    }
}
