/*
 * Shows a popup page holding one label, either supplied by the caller or built from a message.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Buttons;

namespace Jalvoto.Glam.Mobile.ViewModels.PopUp;
public partial class LoadingPopup :MauiPopup.Views.BasePopupPage
{   

    public LoadingPopup(string message = "Chargement",Label Label = null)
    {
        InitializeComponent();
        // A supplied label makes message unused; otherwise a centered 25-point label shows the
        // message.
        Label = Label ?? new Label() { Text = message,FontSize = 25, HorizontalOptions = LayoutOptions.Center,VerticalOptions = LayoutOptions.Center,Margin = 20};
        TextLabel.Children.Add(Label);
    }
}
