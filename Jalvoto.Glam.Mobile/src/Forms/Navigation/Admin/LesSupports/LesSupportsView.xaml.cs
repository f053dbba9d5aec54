/*
 * Code-behind for a MAUI content view whose layout comes from its XAML markup.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesSupports;

public partial class LesSupportsView : ContentView
{
	public LesSupportsView()
	{
		// Builds the controls declared in the paired XAML into this view.
		InitializeComponent();
	}
}
