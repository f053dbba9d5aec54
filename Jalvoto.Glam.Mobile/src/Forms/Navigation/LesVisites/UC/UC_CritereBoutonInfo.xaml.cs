namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	/// <summary>
    ///  Bouton d'accès à la section "commentaire" d'un point de contrôle via le signe "information"
    /// </summary>
	[Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_CritereBoutonInfo : Microsoft.Maui.Controls.ContentView
	{
		/// <summary>
		/// Runs the same OpenCommentaireCommand as the comment button; only the fixed icon differs.
		/// </summary>
		public UC_CritereBoutonInfo()
		{
			// Builds the label and its tap binding.
			InitializeComponent();
		}
	}
}
