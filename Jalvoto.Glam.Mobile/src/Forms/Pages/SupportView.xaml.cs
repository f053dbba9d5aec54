/*
 * Content view whose constructor only builds its XAML-defined layout through InitializeComponent.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

public partial class SupportView : ContentView
{
    public SupportView()
	{
		InitializeComponent();
    }
}
