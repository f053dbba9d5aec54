/*
 * Code-behind for a content view that loads its compiled XAML layout and can build a template of
 * editors bound to a Commentaire property.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_GrilleDeControleCHR : ContentView
{
    public UC_LaVisite_GrilleDeControleCHR()
    {
        InitializeComponent();
    }

    private static DataTemplate CreateCommentaireTemplate()
    {
        // The factory runs each time the template creates content, so every item gets its own
        // editor.
        return new DataTemplate(() =>
        {
            var editor = new Editor
            {
                FontFamily = "Inter",
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Two-way mode writes typed text back to Commentaire on the item's binding context.
            editor.SetBinding(Editor.TextProperty, new Binding("Commentaire", BindingMode.TwoWay));
            return editor;
        });
    }
}
