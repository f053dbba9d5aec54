/*
 * Code-behind for a MAUI content view whose markup is compiled ahead of time; its only logic is
 * loading that markup when constructed.
 */
using Microsoft.Maui.Controls;


using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereOuiNonInverse : ContentView
    {
        public UC_CritereOuiNonInverse()
        {
            // Builds the elements declared in the XAML; named elements are unset until this call
            // runs.
            InitializeComponent();
        }
    }
}
