/*
 * Runs the login screen. It prefills the email, and the password when remembered, from saved
 * settings. It validates input, migrates leftover IsolatedStorage files, and authenticates through
 * the API or the local manager depending on connectivity and cache state. After a successful
 * authentication it fills the session user and token, saves settings, offers to download and
 * launch a newer MSIX package, loads the user's organisme when online, and navigates on; a
 * password-change flag sends the user to MotDePasseViewModel instead. Forgotten-password commands
 * post the email to the API after the user confirms, and every command runs through
 * SafeExecuteAsync.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Models.Enums;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using System.IO;
using System.IO.Compression;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using System.Net.Http;
using MvvmCross;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Navigation;
using Microsoft.Maui.Networking;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Pages.IdentificationView")]
    public partial class IdentificationViewModel : BaseViewModel<Identification>
    {
        #region Identifiants
        string _UtilEmail;
        string _UtilMotDePasse;
        bool _IsMotDePasseMemorise;
        private bool _IsEmailFocused = true;

        /// <summary>
        /// The {0} placeholder receives the server-reported version; for example, version 3.2.1
        /// gives Jalvoto.Glam.Mobile_3.2.1_x64.msix.
        /// </summary>
        private string msixFileNameTemplate = "Jalvoto.Glam.Mobile_{0}_x64.msix";
        /// <summary>
        /// Production base download address; SaveToDisk appends the escaped package name to it.
        /// </summary>
        private string AppInstallerUrl = "https://install.updates.example/";
        /// <summary>
        /// Used instead of the production address when the configured Dns contains glampprod.
        /// </summary>
        private string AppInstallerUrlPreprod = "https://installpreprod.updates.example/";
        /// <summary>
        /// When Settings is null the fields stay empty; the stored password is loaded only when the
        /// remember flag is set.
        /// </summary>
        public IdentificationViewModel()
        {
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

        public string UtilEmail
        {
            get => _UtilEmail;
            // Trims on assignment, so " abc " is stored as "abc"; null stays null.
            set => SetProperty(ref _UtilEmail, value?.Trim());
        }

        public bool IsEmailFocused
        {
            get { return _IsEmailFocused; }
            set { SetProperty(ref _IsEmailFocused, value); }
        }

        public string UtilMotDePasse
        {
            get => _UtilMotDePasse;
            set => SetProperty(ref _UtilMotDePasse, value);
        }

        public bool IsMotDePasseMemorise
        {
            get => _IsMotDePasseMemorise;
            set => SetProperty(ref _IsMotDePasseMemorise, value);
        }

        /// <summary>
        /// Each read builds a new command; RappelerMdp uses the same handler.
        /// </summary>
        public IMvxCommand MotDePasseOublieCommand => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
        {
            await onMotDePasseOublie();
        },nameof(MotDePasseOublieCommand)));

        /// <summary>
        /// Cliquer sur le bouton "mot de passe oublié ?"
        /// </summary>
        private async Task onMotDePasseOublie()
        {
            // An email of only whitespace counts as missing, and only an information dialog is
            // shown.
            if (string.IsNullOrWhiteSpace(UtilEmail))
            {
                await UserDialogsExtensions.ConfirmAsync("Veuillez d'abord renseigner une adresse email.", "Mot de passe oublié", "Ok");
            }
            else
            {
                // Envoyer runs only when the user accepts this confirmation.
                if (await UserDialogsExtensions.ConfirmAsync("Envoyer un email avec un mot de passe temporaire à l'adresse " + this.UtilEmail + " ?", "Mot de passe oublié", "Ok", "Annuler"))

                    await Envoyer();
            }
        }
        /// <summary>
        /// Posts the email as CritereActivationCompte. The success dialog appears only when the API
        /// answers true; a false answer shows nothing.
        /// </summary>
        private async Task Envoyer()
        {
            var cDto = new CritereActivationCompte
            {
                Email = UtilEmail,
            };

            if (await ApplicationViewModel.Instance.APIClient.PostAsync<CritereActivationCompte, bool>("/api/Utilisateur/EnvoyerParametresAcces", cDto))
            {
                await UserDialogsExtensions.ConfirmAsync("Un email a été envoyé à l'adresse " + this.UtilEmail + ".", "Mot de passe oublié", "Ok");
            }
        }

        /// <summary>
        /// KeyPressed runs the same handler.
        /// </summary>
        public IMvxCommand ConnecterCommand => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
        {
            await OnConnecter();
        },nameof(ConnecterCommand)));

        /// <summary>
        /// Cliquer sur le bouton "Connectez vous"
        /// </summary>
        private async Task OnConnecter()
        {
            // Any failure clears BusyContent before the exception is rethrown, so the busy text
            // set before authentication does not remain.
            try
            {
                // Only empty strings fail this check; a whitespace password passes, and the email
                // has already been trimmed by its setter.
                if (string.IsNullOrEmpty(UtilEmail) || string.IsNullOrEmpty(UtilMotDePasse))
                {
                    UserDialogsExtensions.Toast("Tous les champs sont obligatoires", UserDialogsExtensions.eToastType.Warning);
                    return;
                }
                else
                {
                    // One fixed pair of credentials, compared case-insensitively, skips
                    // authentication and opens the first-connection screen.
                    if (UtilEmail.ToLower() == "glam" && UtilMotDePasse.ToLower() == "glam")
                    {
                        await ApplicationViewModel.Instance.NaviguerVersPremiereConnexion();
                        return;
                    }


                    // Debut Recup isolated storage
                    RecupererIsolatedStorage();
                    // Fin Recup isolated storage

                    // Mode déconnecté si pas de connexion internet
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        ApplicationViewModel.Instance.IsLocal = true;

                    // Offline login needs a cache left by an earlier online session; without it
                    // the user gets a toast and nothing else happens. This method only sets
                    // IsLocal to true and never clears it.
                    if (ApplicationViewModel.Instance.IsLocal && !CacheManager.isCacheSet())
                    {
                        UserDialogsExtensions.Toast("Vous devez vous connecter au moins une fois à l'application en ligne", UserDialogsExtensions.eToastType.Information);
                        return;
                    }

                    // The API manager is the default and is swapped for the local one in offline
                    // mode; both are then used through the same IUtilisateurManager calls.
                    IUtilisateurManager UtilisateurManager = new ApiUtilisateurManager();

                    if (ApplicationViewModel.Instance.IsLocal)
                        UtilisateurManager = new LocalUtilisateurManager();

                    // Shown while authenticating; OnConnecterCompleted clears it as its first
                    // step.
                    ApplicationViewModel.Instance.BusyContent = "Connexion en cours...";
                    var response = await UtilisateurManager.Authentifier(this.UtilEmail, this.UtilMotDePasse, null);
                    await OnConnecterCompleted(response, UtilisateurManager);
                }
            }
            catch (Exception ex)
            {
                ApplicationViewModel.Instance.BusyContent = null;
                throw ex;
            }
        }

        /// <summary>
        /// Checks the response, then either routes to the password-change screen or builds the
        /// session and continues through settings, the update check and organisme loading.
        /// </summary>
        private async Task OnConnecterCompleted(AuthResponseDto authResponse, IUtilisateurManager UtilisateurManager)
        {
            try
            {
                ApplicationViewModel.Instance.BusyContent = null;
                // Online, the IsAuthenticated flag decides. Offline, only a non-empty
                // UtilisateurID is required, so a local response carrying Guid.Empty fails
                // whatever its other fields hold.
                if ((!ApplicationViewModel.Instance.IsLocal && !authResponse.IsAuthenticated) ||
                     (ApplicationViewModel.Instance.IsLocal && (string.IsNullOrEmpty(authResponse.UtilisateurID.ToString()) || authResponse.UtilisateurID == Guid.Empty)))
                {
                    //case if user signs in for the first time and device is not connected
                    await UserDialogsExtensions.ConfirmAsync("Authentification incorrecte.", "erreur", "ok");
                    return;
                }

                // The email and user id are handed to MotDePasseViewModel; the session is not
                // filled in this branch.
                if (authResponse.IsChangePassword)
                    await ApplicationViewModel.Instance.Navigate<MotDePasseViewModel>(new MotDePasseViewModel(UtilEmail, authResponse.UtilisateurID));
                else
                {
                    // The display name is first name, a space, then last name, and the password
                    // the user typed is kept on the session user.
                    ApplicationViewModel.Instance.Session.User = new Utilisateur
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
                    // Passes the newly built session user to whichever manager authenticated.
                    UtilisateurManager.EnregistrerDonneesUtilisateurSession(ApplicationViewModel.Instance.Session.User!);


                    ApplicationViewModel.Instance.Settings.IsMotDePasseMemorise = IsMotDePasseMemorise;
                    ApplicationViewModel.Instance.Settings.UtilEmail = UtilEmail;
                    // The password is saved only when remembered; otherwise null is stored, so the
                    // next launch prefills only the email.
                    ApplicationViewModel.Instance.Settings.UtilMotDePasse = IsMotDePasseMemorise ? UtilMotDePasse : null;
                    ApplicationViewModel.Instance.SaveSettings();

                    // Runs before organisme loading; its errors are caught inside it, so a failed
                    // update does not stop login.
                    await CheckNewVersion(authResponse);

                    // Organisme data is fetched only when online and when the session has a
                    // non-empty organisme id; otherwise navigation happens directly.
                    if (ApplicationViewModel.Instance.Session!.OrganismeID.GetValueOrDefault() != Guid.Empty && !ApplicationViewModel.Instance.IsLocal)
                    {
                        IOrganismeManager OrganismeManager = new ApiOrganismeManager();
                        if (ApplicationViewModel.Instance.IsLocal)
                            OrganismeManager = new LocalOrganismeManager();

                        ApplicationViewModel.Instance.BusyContent = "Chargement des référentiels de l'organisme";
                        var organisme = await OrganismeManager.GetOrganisme(ApplicationViewModel.Instance.Session.OrganismeID.Value);
                        ApplicationViewModel.Instance.BusyContent = null;

                        // The organisme's access flags are copied into settings, which are saved a
                        // second time before navigating. A null organisme leaves the user on this
                        // screen with a warning.
                        if (organisme != null)
                        {
                            ApplicationViewModel.Instance.Session!.User!.Organisme = organisme;
                            ApplicationViewModel.Instance.Settings.AccesFacturation = organisme.AccesFacturation;
                            ApplicationViewModel.Instance.Settings.AccesGrilleCHR = organisme.AccesGrilleCHR;
                            ApplicationViewModel.Instance.Settings.AccesGrilleMeuble = organisme.AccesGrilleMeuble;
                            ApplicationViewModel.Instance.Settings.AccesGrilleVelo = organisme.AccesGrilleVelo;
                            ApplicationViewModel.Instance.SaveSettings();
                            ApplicationViewModel.Instance.NaviguerApresIdentification();
                        }
                        else
                            UserDialogsExtensions.Toast("Impossible de charger les données de l'organisme.", UserDialogsExtensions.eToastType.Warning);
                    }
                    else
                    {
                        ApplicationViewModel.Instance.NaviguerApresIdentification();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the package name from the reported version and removes any earlier download of
        /// that name. It offers the update only when the version is filled in, differs from the
        /// installed one, and the app is online.
        /// </summary>
        private async Task CheckNewVersion(AuthResponseDto authResponse)
        {
            string msixFileName = String.Format(msixFileNameTemplate, authResponse.Version);
            // A version containing path characters, such as ../x, yields a name that fails this
            // test, which ends the check.
            if (!EstNomDeFichierSimple(msixFileName))
                return;

            string msixPath = Path.Combine(FileSystem.AppDataDirectory, msixFileName ?? "");

            if (File.Exists(msixPath))
            {
                File.Delete(msixPath);
            }

            // NON_RENSEIGNEE is the value compared as the unfilled version. The comparison with
            // VersionTracking.CurrentVersion is exact, so 1.2 and 1.2.0 count as different.
            if (!String.Equals(authResponse.Version, "NON_RENSEIGNEE")
                && !Equals(authResponse.Version, VersionTracking.CurrentVersion)
                && !ApplicationViewModel.Instance.IsLocal
                && !File.Exists(msixPath))
            {
                // This catch absorbs every failure, including the rethrow below, so a failed
                // download or launch does not interrupt login.
                try
                {
                    if (await UserDialogsExtensions.ConfirmAsync(
                       "Une nouvelle version de l'application est disponible (version " + authResponse.Version + ")\nVoulez-vous lancer l'installation ?",
                       "Mise à jour disponible",
                       "Installer maintenant",
                       "Plus tard"))
                    {
                        ApplicationViewModel.Instance.BusyContent = "Téléchargement de la mise à jour en cours...";

                        try
                        {
                            await SaveToDisk(msixFileName ?? "");
                            ApplicationViewModel.Instance.BusyContent = null; // Revient à la navigation principale, sinon bloque
                            Installer(msixFileName ?? "");
                        }
                        catch (Exception)
                        {
                            // Clears the busy text on failure before passing the exception to the
                            // outer catch.
                            ApplicationViewModel.Instance.BusyContent = null;
                            throw;
                        }

                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// True only for a non-empty name with no directory part and no invalid file-name
        /// characters; for example, sub/a.msix fails because GetFileName returns a.msix.
        /// </summary>
        private static bool EstNomDeFichierSimple(string fileName)
        {
            return !string.IsNullOrEmpty(fileName)
                && fileName == Path.GetFileName(fileName)
                && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Resolves IFileLauncher from the MvvmCross container and gives it the bare file name that
        /// SaveToDisk wrote into AppDataDirectory.
        /// </summary>
        private void Installer(string fileName)
        {
            // Elle est dans Core Services
            var fileLauncher = Mvx.IoCProvider.Resolve<IFileLauncher>();
            fileLauncher.OpenFileFromPath(fileName);
        }

        /// <summary>
        /// Reads the whole response body into memory as a byte array.
        /// </summary>
        public Task<byte[]> Download(string fileUrl)
        {
            var completeHttpClient = new System.Net.Http.HttpClient();
            return completeHttpClient.GetByteArrayAsync(fileUrl);
        }

        /// <summary>
        /// Picks the production or preprod base address and rejects unsafe names. It then downloads
        /// the package and writes it into AppDataDirectory under the same name, replacing any file
        /// already there.
        /// </summary>
        public async Task SaveToDisk(string FileName)
        {
            var url = AppInstallerUrl;
            if (ApplicationViewModel.Instance.Dns.Contains("glampprod"))
                url = AppInstallerUrlPreprod;

            if (!EstNomDeFichierSimple(FileName))
                throw new ArgumentException("Nom de fichier invalide.", nameof(FileName));

            // The name is escaped before it is appended, so characters such as spaces become
            // percent-encoded.
            var result = await Download(url + Uri.EscapeDataString(FileName));
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(FileSystem.AppDataDirectory, FileName), result);
        }

        /// <summary>
        /// Runs the same login as ConnecterCommand.
        /// </summary>
        public IMvxCommand KeyPressed => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
        {
            await OnConnecter();
        },nameof(KeyPressed)));

        /// <summary>
        /// Same flow as MotDePasseOublieCommand.
        /// </summary>
        public IMvxCommand RappelerMdp => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
        {
            await onMotDePasseOublie();
        },nameof(RappelerMdp)));
        #endregion
        #region Isolated storage
        /// <summary>
        /// Called synchronously on each login attempt, before the connectivity check. When
        /// IsolatedStorage is absent it only creates the four folders.
        /// </summary>
        private void RecupererIsolatedStorage()
        {
            // Creation des dossiers
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Meuble"));
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Contact"));
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Visite"));
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Corbeille"));

            if (Directory.Exists(Path.Combine(FileSystem.AppDataDirectory, "IsolatedStorage")))
            {
                // recup du cache
                DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(FileSystem.AppDataDirectory, "IsolatedStorage"));
                // Only the newest file named cache is taken, and it moves to AppDataDirectory only
                // when no cache file exists there yet; older ones stay where they are.
                FileInfo fileInfo = dirInfo.GetFiles("cache", SearchOption.AllDirectories).OrderByDescending(x => x.CreationTime).FirstOrDefault();
                if (fileInfo != null && !File.Exists(Path.Combine(FileSystem.AppDataDirectory, "cache")))
                    fileInfo.MoveTo(Path.Combine(FileSystem.AppDataDirectory, "cache"));

                // recup des fichiers
                foreach (var fi in dirInfo.GetFiles("*.xml", SearchOption.AllDirectories).OrderByDescending(x => x.CreationTime).ToList())
                {
                    // The target folder is the file's own parent folder name, so
                    // IsolatedStorage/x/Contact/a.xml is copied to Contact/a.xml. An existing
                    // target is not overwritten, and since files are taken newest first, the
                    // newest of same-named files is the one kept.
                    var xmlFilePath = Path.Combine(FileSystem.AppDataDirectory, fi.Directory.Name, fi.Name);
                    if (!File.Exists(xmlFilePath))
                        File.Copy(fi.FullName, xmlFilePath);
                    // The source is moved to Corbeille, or deleted when Corbeille already has that
                    // name, so a file that gets this far does not stay in IsolatedStorage.
                    if (!File.Exists(Path.Combine(FileSystem.AppDataDirectory, "Corbeille", fi.Name)))
                        fi.MoveTo(Path.Combine(FileSystem.AppDataDirectory, "Corbeille", fi.Name));
                    else
                        fi.Delete();
                }
            }
        }
        #endregion Isolated storage
    }
}
