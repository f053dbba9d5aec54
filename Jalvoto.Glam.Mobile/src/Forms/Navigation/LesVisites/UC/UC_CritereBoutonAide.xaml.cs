namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    /// <summary>
    ///  Bouton permettant à l'utilisateur d'afficher une aide sur l'utiliation des boutons (Les critères)
    /// </summary>
    [Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
	public partial class UC_CritereBoutonAide : Microsoft.Maui.Controls.ContentView
	{
		/// <summary>
		/// Visibility and tap both bind to the inherited BindingContext, which must expose
		/// AfficherAide and OpenAideCommand; this view sets none itself.
		/// </summary>
		public UC_CritereBoutonAide()
		{
			// Must run first: it builds the icon label and its tap bindings from the XAML.
			InitializeComponent();
		}
	}
}
