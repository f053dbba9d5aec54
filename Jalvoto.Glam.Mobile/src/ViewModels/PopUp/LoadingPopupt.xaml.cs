/*
 * Shows a loading popup: after the XAML loads, it turns off the popup animation, tints the Font
 * element a half-transparent light gray, and places either the caller's label or a new centred
 * label with the message in TextLabel.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Mopups.Pages;
using Mopups.Animations.Base;

namespace Jalvoto.Glam.Mobile.ViewModels.PopUp;

public partial class LoadingPopupt : PopupPage
{
    #region Constructors Methods
    public LoadingPopupt(string message = "Chargement", Label? Label = null)
    {
        // Has to run first, because Font and TextLabel are only set once the XAML has loaded.
        InitializeComponent();

        // Désactiver l'animation du popup
        Animation = null;

        var marge = 20;

        // The cast gives an alpha of 0.5, since integer division 50 / 100 would give 0.
        Font.BackgroundColor = Color.FromRgba(245, 245, 245, (double)50 / 100);

        // When a label is passed in, it is used as is and message is ignored.
        if (Label is null)
        {
            Label = new Label
            {
                Text = message,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = marge
            };
        }

        TextLabel.Children.Add(Label);
    }
    #endregion
}
