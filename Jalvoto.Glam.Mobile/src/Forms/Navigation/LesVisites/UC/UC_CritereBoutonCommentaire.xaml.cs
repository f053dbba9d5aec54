namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	/// <summary>
    ///  Bouton d'accès à la section "commentaire" d'un point de contrôle
    /// </summary>
    [Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_CritereBoutonCommentaire : Microsoft.Maui.Controls.ContentView
	{
		/// <summary>
		/// Icon and colour both follow HasCommentaire through converters, so the context must raise
		/// its change notification.
		/// </summary>
		public UC_CritereBoutonCommentaire()
		{
			// The converters are looked up as static resources here and must be in scope.
			InitializeComponent();
		}
	}
}
