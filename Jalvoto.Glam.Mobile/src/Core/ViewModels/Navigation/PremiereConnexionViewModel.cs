/*
 * Handles the first-connection screen where the server address is entered. The view model starts
 * from the stored address or a default one. ClickSaveButton stores the address, points the API
 * client at it and calls /api/auth/Alive. A true reply clears the cache refresh date, saves the
 * settings and navigates to identification, while a false reply or an ApiException shows an error
 * alert. PremiereConnexion is an empty class used as the view model's type parameter.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
	public class PremiereConnexion
	{

	}

	[Navigation("Jalvoto.Glam.Mobile.Forms.Pages.PremiereConnexionView")]
	public class PremiereConnexionViewModel : BaseViewModel<PremiereConnexion>
	{
		private string _DNS;
		public PremiereConnexionViewModel()
		{
			_DNS = ApplicationViewModel.Instance.Dns;
			if (string.IsNullOrEmpty(_DNS))
			{
				// Set through the property so the view is notified of the default address.
				DNS = "https://serveur.example";
			}
		}

		public string DNS
		{
			get { return _DNS; }
			set { SetProperty(ref _DNS, value); }
		}

		public IMvxCommand ClickSaveButtonCommand
		{
			get
			{
				return new MvxAsyncCommand(() =>
					SafeExecuteAsync(async () =>
					{
						await ClickSaveButton(); // Lance la méthode asynchrone ClickSaveButton
					}, "ClickSaveButtonCommand"));
			}
		}
		private async Task ClickSaveButton()
		{
			try
			{
				ApplicationViewModel.Instance.Dns = DNS;
				// Only the client URL is trimmed; the address stored on the previous line keeps
				// any surrounding spaces.
				ApplicationViewModel.Instance.APIClient.SetBaseUrl(DNS.Trim());
				UserDialogsExtensions.ShowLoading("Chargement");
				bool result = await ApplicationViewModel.Instance.APIClient.GetAsync<bool>("/api/auth/Alive");
				await UserDialogsExtensions.EndingLoading();

				if (result)
				{
					ApplicationViewModel.Instance.Settings.DateActualisationCache = null;
					ApplicationViewModel.Instance.SaveSettings();
					await ApplicationViewModel.Instance.NaviguerVersIdentification();
				}
				else
				{
					await UserDialogsExtensions.AlertAsync("L'url renseignée est incorrecte", "Erreur", "Ok");
				}
				await UserDialogsExtensions.EndingLoading();
			}
			catch (ApiException) // exception du serveur
			{
				await UserDialogsExtensions.EndingLoading();
				await UserDialogsExtensions.AlertAsync("L'url renseignée est incorrecte", "Erreur", "Ok");
			}
			catch (Exception e)
			{
				throw e;
			}

		}
	}
}
