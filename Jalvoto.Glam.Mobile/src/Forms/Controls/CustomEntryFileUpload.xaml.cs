/*
 * Builds a content view entirely from its XAML markup, with no behaviour added in code.
 */
using Microsoft.Maui.Graphics;
using System.Reflection.PortableExecutable;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomEntryFileUpload : ContentView
{
	public CustomEntryFileUpload()
	{
		InitializeComponent();
	}
}
