/*
 * Backs the forced password change page reached from login. It takes the email and user id, checks
 * that both password fields are filled and identical, and posts them with the app version to the
 * ChangePass API. A valid response replaces the session user and token. When online with an
 * organisme id, it then loads the organisme before navigating on; otherwise it navigates
 * immediately. Validation and API refusals are shown as toasts, and exceptions from the call are
 * rethrown.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
	public class MotDePasse
	{
		public MotDePasse()
		{
		}
	}

	[Navigation("Jalvoto.Glam.Mobile.Forms.Pages.MotDePasseView")]
	public class MotDePasseViewModel : BaseViewModel<MotDePasse>
	{
		private string _UtilEmail;
		/// <summary>
		/// Sent with the new password so the request names the account being changed.
		/// </summary>
		public System.Guid UtilisateurId { get; set; }
		private string _UtilMotDePasse;
		private string _UtilMotDePasseConfirmation;

		/// <summary>
		/// Leaves the user id as Guid.Empty and the email empty.
		/// </summary>
		public MotDePasseViewModel()
		{
			UtilEmail = "";
		}

		public MotDePasseViewModel(string Email, System.Guid utilisateurId)
		{
			UtilEmail = Email;
			UtilisateurId = utilisateurId;
		}

		#region Template

		public string UtilEmail
		{
			get { return _UtilEmail; }
			set { SetProperty(ref _UtilEmail, value); }
		}

		public string UtilMotDePasse
		{
			get { return _UtilMotDePasse; }
			set { SetProperty(ref _UtilMotDePasse, value); }
		}

		public string UtilMotDePasseConfirmation
		{
			get { return _UtilMotDePasseConfirmation; }
			set { SetProperty(ref _UtilMotDePasseConfirmation, value); }
		}

		#endregion

		#region Commandes

		public IMvxCommand EnregistrerCommand => new MvxCommand(async () => await OnEnregistrer());

		private async Task OnEnregistrer()
		{
			try
			{
				if (string.IsNullOrEmpty(UtilMotDePasse) || string.IsNullOrEmpty(UtilMotDePasseConfirmation))
				{
					UserDialogs.Instance.Toast(new ToastConfig("Tous les champs sont obligatoires"));
					return;
				}

				// Exact, case-sensitive comparison of the two entries.
				if (UtilMotDePasse != UtilMotDePasseConfirmation)
				{
					UserDialogs.Instance.Toast(new ToastConfig("Les mots de passes ne sont pas identiques"));
					return;
				}

				ApplicationViewModel.Instance.BusyContent = "Connexion - Mise à jour des données...";

				LoginDTO login = new LoginDTO
				{
					UtilisateurId = UtilisateurId,
					Email = UtilEmail,
					MotDePasse = UtilMotDePasse,
					VersionApp = ApplicationViewModel.Instance.Version
				};

				AuthResponseDto authResponse = await ApplicationViewModel.Instance.APIClient.PostAsync<LoginDTO, AuthResponseDto>("/api/auth/ChangePass", login);

				ApplicationViewModel.Instance.BusyContent = null;

				// A response that is not authenticated or has no user id keeps the user on this
				// page.
				if (!authResponse.IsAuthenticated || string.IsNullOrEmpty(authResponse.UtilisateurID.ToString()))
				{
					UserDialogs.Instance.Toast(new ToastConfig("Mise à jour impossible : Compte introuvable ou mot de passe expiré"));
					return;
				}

				// Builds the same session user as the login path, holding the newly chosen
				// password.
				ApplicationViewModel.Instance.Session.User = new Utilisateur()
				{
					UtilisateurID = authResponse.UtilisateurID,
					UtilNom = authResponse.Prenom + " " + authResponse.Nom,
					Profil = authResponse.Profil,
					OrganismeID = authResponse.OrganismeID,
					UtilEmail = authResponse.Email,
					UtilMotDePasse = UtilMotDePasse
				};

				ApplicationViewModel.Instance.Token = authResponse.Token;

				// Loads the organisme only online and with a non-empty organisme id; otherwise it
				// navigates directly.
				if (ApplicationViewModel.Instance.Session.OrganismeID != null && ApplicationViewModel.Instance.Session.OrganismeID != System.Guid.Empty && !ApplicationViewModel.Instance.IsLocal)
				{
					IOrganismeManager OrganismeManager = new ApiOrganismeManager();
					if (ApplicationViewModel.Instance.IsLocal)
					{
						OrganismeManager = new LocalOrganismeManager();
					}

					ApplicationViewModel.Instance.BusyContent = "Recherche des données de l'organisme";

					Organisme result = await OrganismeManager.GetOrganisme(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
					// The busy text is cleared before the result check, so the toast below shows
					// without it.
					ApplicationViewModel.Instance.BusyContent = null;
					if (result != null)
					{
						ApplicationViewModel.Instance.Session.User.Organisme = result;
						ApplicationViewModel.Instance.NaviguerApresIdentification();
						return;
					}
					UserDialogs.Instance.Toast(new ToastConfig("Données de l'organisme introuvables"));
				}
				else
				{
					ApplicationViewModel.Instance.NaviguerApresIdentification();
				}
			}
			catch (ApiException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion
	}
}
