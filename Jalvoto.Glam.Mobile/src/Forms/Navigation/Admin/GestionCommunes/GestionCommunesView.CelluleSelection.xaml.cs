/*
 * Builds a selection cell as a centered Syncfusion checkbox whose check state and visibility come
 * from bindings to the row's data item.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Buttons;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes {
    public partial class GestionCommunesView {
        private object LoadDataTemplate() {
            var isApplicableCheckBox = new SfCheckBox {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // OneWay, so tapping the box does not write back to EstSelectionne.
            isApplicableCheckBox.SetBinding(SfCheckBox.IsCheckedProperty, new Binding("EstSelectionne", BindingMode.OneWay));
            // Hides the checkbox on rows where EstApplicable is false.
            isApplicableCheckBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("EstApplicable"));
            return isApplicableCheckBox;
        }
    }
}
