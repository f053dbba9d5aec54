/*
 * Code-behind for a MAUI content view whose XAML markup is compiled at build time; constructing it
 * builds the view's elements from that markup.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Animations;


namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC
{
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_LesGrillesTarifaires_Informations : global::Microsoft.Maui.Controls.ContentView 
    {
        public UC_LesGrillesTarifaires_Informations()
        {
            // InitializeComponent is generated from the XAML; named child elements stay null until
            // it has run, so any code touching them must follow this call.
            InitializeComponent();
        }
    }
}
