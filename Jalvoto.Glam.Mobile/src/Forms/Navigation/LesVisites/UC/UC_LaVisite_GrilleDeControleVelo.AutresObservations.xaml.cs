/*
 * Supplies a template for a multi-line text editor that stays in sync with the AutresObservations
 * property of its binding context.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Media;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_GrilleDeControleVelo : global::Microsoft.Maui.Controls.ContentView
    {
        /// <summary>
        /// Each read of this property builds a new template instance.
        /// </summary>
        internal static DataTemplate AutresObservationsTemplate => new DataTemplate(() =>
        {
            var editor = new Editor
            {
                FontFamily = "Inter",
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Two-way mode writes the user's edits back to the bound object.
            editor.SetBinding(Editor.TextProperty, new Binding("AutresObservations", BindingMode.TwoWay));
            return editor;
        });
    }
}
