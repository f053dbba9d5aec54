/*
 * Drives the login screen, prefilled from saved settings. On connect it validates the fields,
 * migrates files left in an IsolatedStorage folder, and picks an API or a local user manager
 * depending on network access before authenticating. A successful response fills the session user
 * and token, saves settings, and starts the installer version check. It then loads the organisme
 * when online before navigating on; accounts flagged for a password change go to the password page
 * instead. A forgot-password command posts the email after a confirmation dialog, and all shared
 * state lives on the ApplicationViewModel singleton.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Errors;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Net;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Models.Enums;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
	[Navigation("Jalvoto.Glam.Mobile.Forms.Pages.IdentificationView")]
	public class IdentificationViewModel : BaseViewModel<Identification>
	{
		private string _UtilEmail;
		private string _UtilMotDePasse;
		private bool _IsMotDePasseMemorise;
		private bool _IsEmailFocused = true;

		/// <summary>
		/// Name of the installer file both downloaded from the install site and written under the
		/// app data directory.
		/// </summary>
		private string AppInstallerFileName = "Jalvoto.Glam.Mobile.UWP.appinstaller";
		private string AppInstallerUrl = "https://install.appli.example/";
		/// <summary>
		/// Used instead of AppInstallerUrl when the current Dns matches the substring checked in
		/// SaveToDisk.
		/// </summary>
		private string AppInstallerUrlPreprod = "https://installpreprod.appli.example/";

		public IdentificationViewModel()
		{
			// Restores the password only when the user chose to remember it, matching how
			// OnConnecterCompleted stores it.
			if (ApplicationViewModel.Instance.Settings != null)
			{
				UtilEmail = ApplicationViewModel.Instance.Settings?.UtilEmail;
				IsMotDePasseMemorise = (bool)ApplicationViewModel.Instance.Settings?.IsMotDePasseMemorise;
				if (IsMotDePasseMemorise)
				{
					UtilMotDePasse = ApplicationViewModel.Instance.Settings?.UtilMotDePasse;
				}
			}
		}

		#region Template
		public string UtilEmail
		{
			get { return _UtilEmail; }
			// Trimming on set keeps surrounding spaces out of the checks and API calls, and turns
			// a blank entry into an empty string.
			set { SetProperty(ref _UtilEmail, value?.Trim()); }
		}

		public bool IsEmailFocused
		{
			get { return _IsEmailFocused; }
			set { SetProperty(ref _IsEmailFocused, value); }
		}

		public string UtilMotDePasse
		{
			get { return _UtilMotDePasse; }
			set { SetProperty(ref _UtilMotDePasse, value); }
		}

		public bool IsMotDePasseMemorise
		{
			get { return _IsMotDePasseMemorise; }
			set { SetProperty(ref _IsMotDePasseMemorise, value); }
		}

		public IMvxCommand MotDePasseOublieCommand => new MvxCommand(async () => await onMotDePasseOublie());

		private async Task onMotDePasseOublie()
		{
			// With no email there is nothing to send, so the user is asked to fill it in first.
			if (string.IsNullOrWhiteSpace(UtilEmail))
			{
				UserDialogs.Instance.Alert("Veuillez d'abord renseigner une adresse email.", "Mot de passe oublié", "Ok");
				return;
			}

			// Confirm returns at once; Envoyer runs later from the dialog callback, and only if
			// the user accepts.
			UserDialogs.Instance.Confirm(new ConfirmConfig()
			{
				Title = "Mot de passe oublié",
				Message = "Envoyer un email avec un mot de passe temporaire à l'adresse " + UtilEmail + " ?",
				OnAction = async result =>
				{
					if (result)
					{
						await Envoyer();
					}
				}
			});
		}

		private async Task Envoyer()
		{
			var model = new CritereActivationCompte()
			{
				Email = UtilEmail
			};
			// The API answers with a bool; when it is false no message is shown.
			var emailSend = await ApplicationViewModel.Instance.APIClient.PostAsync<CritereActivationCompte, bool>("/api/Utilisateur/EnvoyerParametresAcces", model);
			if (emailSend)
			{
				UserDialogs.Instance.Alert("Un email a été envoyé à l'adresse " + UtilEmail + ".", "", "Ok");
			}
		}

		public IMvxCommand ConnecterCommand => new MvxCommand(async () => await OnConnecter());

		private async Task OnConnecter()
		{
			try
			{
				// The email was trimmed on set, so a blank email arrives here empty and is
				// rejected.
				if (string.IsNullOrEmpty(UtilEmail) || string.IsNullOrEmpty(UtilMotDePasse))
				{
					UserDialogsExtensions.Toast("Tous les champs sont obligatoires", UserDialogsExtensions.eToastType.Warning);
					return;
				}

				// A case-insensitive match on both fields goes to the first-connection flow before
				// any migration or authentication.
				if (UtilEmail.ToLower() == "glam" && UtilMotDePasse.ToLower() == "glam")
				{
					await ApplicationViewModel.Instance.NaviguerVersPremiereConnexion();
					return;
				}

				// Runs before the cache check below because it can move a cache file from
				// IsolatedStorage into the app data root.
				RecupererIsolatedStorage();

				// This only switches to local mode; an existing local flag is left unchanged when
				// internet is available.
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					ApplicationViewModel.Instance.IsLocal = true;
				}

				// Local login needs data cached by an earlier online session.
				if (ApplicationViewModel.Instance.IsLocal && !CacheManager.isCacheSet())
				{
					UserDialogs.Instance.Toast(new ToastConfig("Vous devez vous connecter au moins une fois à l'application en ligne"));
					return;
				}

				// Uses the API manager by default and replaces it with the local one in local
				// mode.
				IUtilisateurManager UtilisateurManager = new ApiUtilisateurManager();
				if (ApplicationViewModel.Instance.IsLocal)
				{
					UtilisateurManager = new LocalUtilisateurManager();
				}

				// The busy text is cleared at the start of OnConnecterCompleted, or in the catch
				// below if authentication throws.
				ApplicationViewModel.Instance.BusyContent = "Connexion en cours...";

				AuthResponseDto authResponse = await UtilisateurManager.Authentifier(UtilEmail, UtilMotDePasse);

				await OnConnecterCompleted(authResponse, UtilisateurManager);
			}
			catch (Exception ex)
			{
				// Clears the busy indicator before rethrowing so a failed login does not leave it
				// showing.
				ApplicationViewModel.Instance.BusyContent = null;
				throw ex;
			}
		}

		/// <summary>
		/// Si ok, redirige vers l'accueil
		/// </summary>
		/// <param name="authResponse"></param>
		private async Task OnConnecterCompleted(AuthResponseDto authResponse, IUtilisateurManager UtilisateurManager)
		{
			try
			{
				ApplicationViewModel.Instance.BusyContent = null;
				// Online, the server's IsAuthenticated flag decides; locally, a non-empty,
				// non-Guid.Empty UtilisateurID is the success signal.
				if ((!ApplicationViewModel.Instance.IsLocal && !authResponse.IsAuthenticated) ||
					(ApplicationViewModel.Instance.IsLocal && (string.IsNullOrEmpty(authResponse.UtilisateurID.ToString()) || authResponse.UtilisateurID == System.Guid.Empty)))
				{
					UserDialogsExtensions.Toast("Authentification incorrecte.", UserDialogsExtensions.eToastType.Information);
					return;
				}

				// Accounts that must change their password stop here, before the session is
				// filled, and the password page receives the email and user id.
				if (authResponse.IsChangePassword)
				{
					await ApplicationViewModel.Instance.Navigate<MotDePasseViewModel>(new MotDePasseViewModel(UtilEmail, authResponse.UtilisateurID));
					return;
				}

				// The session user keeps the typed password and the first and last names joined
				// with a space.
				ApplicationViewModel.Instance.Session.User = new Utilisateur()
				{
					UtilisateurID = authResponse.UtilisateurID,
					UtilNom = authResponse.Prenom + " " + authResponse.Nom,
					Profil = authResponse.Profil,
					OrganismeID = authResponse.OrganismeID,
					UtilEmail = authResponse.Email,
					UtilMotDePasse = UtilMotDePasse
				};

				ApplicationViewModel.Instance.Session.isStarter = authResponse.ModeStarter;

				ApplicationViewModel.Instance.Token = authResponse.Token;

				// The chosen user manager persists the session user, so the store depends on the
				// online or local choice made in OnConnecter.
				UtilisateurManager.EnregistrerDonneesUtilisateurSession(ApplicationViewModel.Instance.Session.User);
				ApplicationViewModel.Instance.Settings.IsMotDePasseMemorise = IsMotDePasseMemorise;
				ApplicationViewModel.Instance.Settings.UtilEmail = UtilEmail;
				// Saves the password only when remembering is on; otherwise any previously saved
				// one is cleared.
				ApplicationViewModel.Instance.Settings.UtilMotDePasse = IsMotDePasseMemorise ? UtilMotDePasse : null;
				ApplicationViewModel.Instance.SaveSettings();

				// Not awaited, so the installer check runs alongside the organisme load that
				// follows.
				CheckNewVersion(authResponse);

				// Fetches organisme data only online and when the session has a non-empty
				// organisme id; otherwise navigation happens right away.
				if (ApplicationViewModel.Instance.Session.OrganismeID != null && ApplicationViewModel.Instance.Session.OrganismeID != System.Guid.Empty && !ApplicationViewModel.Instance.IsLocal)
				{
					IOrganismeManager OrganismeManager = new ApiOrganismeManager();
					if (ApplicationViewModel.Instance.IsLocal)
					{
						OrganismeManager = new LocalOrganismeManager();
					}

					ApplicationViewModel.Instance.BusyContent = "Chargement des référentiels de l'organisme";

					Organisme result = await OrganismeManager.GetOrganisme((Guid)ApplicationViewModel.Instance.Session.OrganismeID);
					if (result != null)
					{
						ApplicationViewModel.Instance.Session.User.Organisme = result;
						// The feature access flags come from the organisme and are saved to
						// settings before navigating.
						ApplicationViewModel.Instance.Settings.AccesFacturation = result.AccesFacturation;
						ApplicationViewModel.Instance.Settings.AccesGrilleCHR = result.AccesGrilleCHR;
						ApplicationViewModel.Instance.Settings.AccesGrilleMeuble = result.AccesGrilleMeuble;
						ApplicationViewModel.Instance.Settings.AccesGrilleVelo = result.AccesGrilleVelo;
						ApplicationViewModel.Instance.SaveSettings();
						ApplicationViewModel.Instance.NaviguerApresIdentification();
						return;

					}
					// When no organisme comes back, the user stays on this page with a warning.
					ApplicationViewModel.Instance.BusyContent = null;
					UserDialogsExtensions.Toast("Impossible de charger les données de l'organisme.", UserDialogsExtensions.eToastType.Warning);
				}
				else
				{
					ApplicationViewModel.Instance.NaviguerApresIdentification();
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private async Task CheckNewVersion(AuthResponseDto authResponse)
		{
			// Deletes any installer left from an earlier run first, so the download condition
			// below finds no file.
			string path = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, AppInstallerFileName ?? "");

			//Nettoyage des anciens fichiers avant le téléchargement du nouvel installeur
			if (File.Exists(path))
			{
				File.Delete(path);
			}

			// Si la version est différente, on lance la demande de téléchargement 
			if (authResponse.Version != "NON_RENSEIGNEE" && authResponse.Version != VersionTracking.CurrentVersion && !ApplicationViewModel.Instance.IsLocal && !File.Exists(path))
			{
				// The download finishes before the prompt appears, so accepting can launch the
				// file at once.
				await SaveToDisk(AppInstallerFileName ?? "");

				UserDialogs.Instance.Confirm(new ConfirmConfig()
				{
					Message = "Une nouvelle version de l'application est disponible (version " + authResponse.Version + ")" +
						"\nVoulez-vous lancer l'installation ?",
					Title = "Mise à jour disponible",
					OkText = "Installer maintenant",
					CancelText = "Plus tard",
					OnAction = (result) =>
					{
						if (result)
						{
							Installer(AppInstallerFileName ?? "");
						}
					}
				});
			}
		}

		private void Installer(string fileName)
		{
			// Resolves the platform file launcher from the MvvmCross IoC container at call time.
			var fileLauncher = Mvx.IoCProvider.Resolve<IFileLauncher>();
			fileLauncher.OpenFileFromPath(fileName);
		}

		/// <summary>
		/// Télécharger la dernière version de l'installeur
		/// </summary>
		/// <param name="fileUrl"></param>
		/// <returns></returns>
		public Task<byte[]> Download(string fileUrl)
		{
			// Creates a new HttpClient on each call and reads the whole response body into memory
			// as a byte array.
			HttpClient client = new HttpClient();
			return client.GetByteArrayAsync(fileUrl);
		}

		public async Task SaveToDisk(string FileName)
		{
			string url = AppInstallerUrl;
			// Pre-production is chosen by a substring match on the current Dns.
			if (ApplicationViewModel.Instance.Dns.Contains("glampprod"))
			{
				url = AppInstallerUrlPreprod;
			}

			// The URL always ends with AppInstallerFileName while the local file uses the FileName
			// argument; the only caller passes that same name.
			byte[] result = await this.Download(url + AppInstallerFileName);
			File.WriteAllBytes(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, FileName), result);
		}

		/// <summary>
		/// Runs the same action as ConnecterCommand, for a key-press binding.
		/// </summary>
		public IMvxCommand KeyPressed => new MvxCommand(async () => await OnConnecter());

		public IMvxCommand RappelerMdp => new MvxCommand(async () => await OnRappelerMdp());

		private Task OnRappelerMdp()
		{
			throw new NotImplementedException("A implémenter pour la version UWP");
		}

		/// <summary>
		/// Performs the same migration as the developer page, but only when IsolatedStorage exists.
		/// It first moves the newest file named cache to the app data root unless one is already
		/// there.
		/// </summary>
		private void RecupererIsolatedStorage()
		{
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Meuble"));
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Contact"));
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Visite"));
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Corbeille"));

			if (Directory.Exists(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "IsolatedStorage")))
			{
				// Sorted newest first, so FirstOrDefault picks the most recent cache file found at
				// any depth.
				var file = new DirectoryInfo(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "IsolatedStorage")).GetFiles("cache", SearchOption.AllDirectories).OrderByDescending(x => x.CreationTime).FirstOrDefault();
				if (file != null && !File.Exists(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "cache")))
				{
					file.MoveTo(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "cache"));
				}

				var Fichier = new DirectoryInfo(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "IsolatedStorage")).GetFiles("*.xml", SearchOption.AllDirectories).OrderByDescending(x => x.CreationTime).ToList();

				foreach (var FileInfo in Fichier)
				{
					var filePath = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, FileInfo.Directory.Name, FileInfo.Name);
					if (!File.Exists(filePath))
					{
						File.Copy(FileInfo.FullName, filePath);
					}

					if (!File.Exists(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Corbeille", FileInfo.Name)))
					{
						FileInfo.MoveTo(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Corbeille", FileInfo.Name));
					}
					else
					{
						FileInfo.Delete();
					}
				}
			}
		}
		#endregion
	}                             
}
