/*
 * Code-behind for a XAML content view whose constructor only builds its markup-defined controls.
 */
using Jalvoto.Glam.Mobile.Helpers;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

public partial class AideView : ContentView
{
    public AideView()
	{
        InitializeComponent();
    }
}
