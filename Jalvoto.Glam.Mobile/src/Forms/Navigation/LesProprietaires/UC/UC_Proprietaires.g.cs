namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC;

public partial class UC_Proprietaire : global::Microsoft.Maui.Controls.ContentView
{
	public UC_Proprietaire()
	{
		InitializeComponent();
	}
}
