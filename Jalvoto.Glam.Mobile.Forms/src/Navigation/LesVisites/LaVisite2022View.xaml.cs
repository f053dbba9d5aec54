using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Forms.Views;
using MvvmCross.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites
{
	/// <summary>
	/// Fonction : VUe pour la saisie d'une visite
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LaVisite2022View : MvxContentView<ResultatVisite2022ViewModel>
	{
		/// <summary>
		/// Stays false until a binding context whose DataContext is an IBaseViewModel arrives, so
		/// size changes before that are not forwarded to the view model.
		/// </summary>
		private bool bindingContextLoaded = false;

		public LaVisite2022View()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// Cette méthode sert à gérer la fin de la création de la vue
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			// The context is read through IMvxDataConsumer to reach the MvvmCross view model; the
			// flag is only ever set, never cleared.
			if ((BindingContext as IMvxDataConsumer).DataContext is IBaseViewModel)
			{
				bindingContextLoaded = true;
			}

			base.OnBindingContextChanged();
		}

		/// <summary>
		/// Cette méthode sert à gérer le chargement de la page
		/// </summary>
		/// <param name="width">par rapport à la taille de l'écran</param>
		/// <param name="height">avec la taille de l'écran</param>
		protected override void OnSizeAllocated(double width, double height)
		{
			// Without this guard the cast below would be applied before a suitable view model is
			// bound.
			if (bindingContextLoaded)
			{
				((BindingContext as IMvxDataConsumer).DataContext as IBaseViewModel)?.SizeAllocatedChanged(width, height);
			}

			base.OnSizeAllocated(width, height);
		}
	}
}
