/*
 * Builds a result cell in code: a two-column grid whose right column shows a centred, read-only
 * checkbox for the bound item's Resultat value, leaving the left column empty.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC {
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    public partial class UC_LaVisite_GrilleDeControleCHR : global::Microsoft.Maui.Controls.ContentView {

        private object LoadResultatTemplate() {
            // The 0.5 star weight against the second column's 1 star gives this column one third
            // of the width and the checkbox column two thirds.
            var __columnDefinition1 = new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(0.5, global::Microsoft.Maui.GridUnitType.Star));
            var __columnDefinition2 = new global::Microsoft.Maui.Controls.ColumnDefinition(global::Microsoft.Maui.GridLength.Star);
            var __grid1 = new global::Microsoft.Maui.Controls.Grid();
            var __checkBox1 = new global::Microsoft.Maui.Controls.CheckBox();
            __grid1.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnDefinitionsProperty, new global::Microsoft.Maui.Controls.ColumnDefinitionCollection() {__columnDefinition1, __columnDefinition2});
            // Index 1 is the second, wider column.
            __checkBox1.SetValue(global::Microsoft.Maui.Controls.Grid.ColumnProperty, 1);
            // No source is given, so the path resolves against the BindingContext the grid
            // inherits.
            __checkBox1.SetBinding(global::Microsoft.Maui.Controls.CheckBox.IsCheckedProperty, new global::Microsoft.Maui.Controls.Binding("Resultat"));
            // Disabled so the box only shows the value and the user cannot toggle it.
            __checkBox1.SetValue(global::Microsoft.Maui.Controls.VisualElement.IsEnabledProperty, false);
            __checkBox1.SetValue(global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
            __checkBox1.SetValue(global::Microsoft.Maui.Controls.View.VerticalOptionsProperty, global::Microsoft.Maui.Controls.LayoutOptions.Center);
            __grid1.Children.Add(__checkBox1);
            return __grid1;
        }
    }
}
