/*
 * Code-behind whose constructor builds the view from its compiled XAML markup.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesPays;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesPaysView
{
    public LesPaysView()
    {
		// Named XAML elements stay null until this call creates them.
		InitializeComponent();
	}
}
