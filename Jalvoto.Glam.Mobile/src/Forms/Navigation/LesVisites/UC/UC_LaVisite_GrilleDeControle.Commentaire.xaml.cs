/*
 * Supplies a data template whose instances are auto-growing editors bound two-way to the item's
 * Commentaire property.
 */
#pragma warning disable CS0105
using Jalvoto.Glam.Mobile.Helpers;
using Microsoft.Maui.Controls;
using System.ComponentModel;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_GrilleDeControle : ContentView
{
    internal static DataTemplate CreateCommentaireTemplate()
    {
        // The factory lambda runs for each templated item, so every item gets its own editor.
        return new DataTemplate(() =>
        {
            var editor = new Editor
            {
                FontFamily = "Inter",
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            // The relative path resolves against the editor's inherited BindingContext, and TwoWay
            // writes typed text back into Commentaire.
            editor.SetBinding(Editor.TextProperty, new Binding("Commentaire", BindingMode.TwoWay));
            return editor;
        });
    }
}
#pragma warning restore CS0105
