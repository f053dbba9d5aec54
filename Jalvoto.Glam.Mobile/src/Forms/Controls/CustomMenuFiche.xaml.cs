/*
 * Defines a MAUI content view whose layout comes from XAML compiled at build time.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class CustomMenuFiche : global::Microsoft.Maui.Controls.ContentView
{

	public CustomMenuFiche()
	{
		// Builds the child elements declared in the XAML; without this call the view stays empty.
		this.InitializeComponent();
	}
}
