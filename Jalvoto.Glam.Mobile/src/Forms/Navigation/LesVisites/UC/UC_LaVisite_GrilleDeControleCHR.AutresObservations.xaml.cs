/*
 * Builds a reusable data template producing a multi-line editor bound to the item's
 * AutresObservations value.
 */
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC {
    public partial class UC_LaVisite_GrilleDeControleCHR : ContentView {
        private static DataTemplate CreerModeleAutresObservations() {
            return new DataTemplate(() => {
                Editor editor = new Editor();
                // TwoWay writes the user's typed text back to the bound item's AutresObservations
                // property, not just displays it.
                editor.SetBinding(Editor.TextProperty, new Binding("AutresObservations", BindingMode.TwoWay));
                editor.FontFamily = "Inter";
                editor.FontSize = 14d;
                // Fill-and-expand on both axes lets the editor take the container's free space.
                editor.HorizontalOptions = LayoutOptions.FillAndExpand;
                editor.VerticalOptions = LayoutOptions.FillAndExpand;
                return editor;
            });
        }
    }
}
