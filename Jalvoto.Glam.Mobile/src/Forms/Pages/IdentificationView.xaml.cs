/*
 * Code-behind for a XAML view: a button's border turns gray on focus and back to a fixed hex color
 * on blur, and a click toggles masking of the showPassword entry while swapping the glyph on
 * button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Pages
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class IdentificationView : ContentView 
	{
		public IdentificationView () 
		{
			// Creates the XAML controls; showPassword and button are null until this runs.
			InitializeComponent ();
		}
		
        void SfCheckBox_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// The cast throws InvalidCastException if this handler is attached to anything other than
        /// a Button.
        /// </summary>
        void Connexion_Focused(object sender, Microsoft.Maui.Controls.FocusEventArgs e)
        {
            ((Button)sender).BorderColor = Microsoft.Maui.Graphics.Colors.Gray;
        }

        void Connexion_Unfocused(object sender, Microsoft.Maui.Controls.FocusEventArgs e)
        {
            ((Button)sender).BorderColor = Microsoft.Maui.Graphics.Color.FromHex("E51750");
        }

        void SfButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The flag is flipped first, so the branch below picks the glyph for the new state.
            showPassword.IsPassword = !showPassword.IsPassword;
            if (showPassword.IsPassword)
            {
                // Keep this glyph equal to the XAML initial Text (&#xEBAF;), because the field
                // starts masked.
                button.Text = "\ueBAF";
            }
            else
            {
                // The field is now unmasked, so it gets the other glyph.
                button.Text = "\ueBF8";
            }
        }
    }
}
