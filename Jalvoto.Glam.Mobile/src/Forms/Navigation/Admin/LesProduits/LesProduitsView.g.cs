namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class LesProduitsView : global::Microsoft.Maui.Controls.ContentView
	{
		public LesProduitsView()
		{
			InitializeComponent();
		}
	}
