/*
 * Lets the user set a new password after login reports that a change is required. The two entries
 * must be non-empty and identical; they are then posted with the user id, email and app version to
 * the change-password endpoint. A positive answer rebuilds the session user and token from the
 * response, loads the organisme when online and one is set, and navigates on. API errors go to
 * TraiterException and other exceptions are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    /// <summary>
    /// Has no members; it is the type argument given to BaseViewModel below.
    /// </summary>
    public class MotDePasse
    {

    }

    [Navigation("Jalvoto.Glam.Mobile.Forms.Pages.MotDePasseView")]
    public class MotDePasseViewModel : BaseViewModel<MotDePasse>
    {
        /// <summary>
        /// Leaves UtilisateurId at Guid.Empty and sets the email to an empty string.
        /// </summary>
        public MotDePasseViewModel()
        {
            this.UtilEmail = "";
        }

        /// <summary>
        /// IdentificationViewModel uses this constructor, passing the email that was typed and the
        /// id returned by authentication.
        /// </summary>
        public MotDePasseViewModel(string Email, Guid utilisateurId)
        {
            this.UtilEmail = Email;
            this.UtilisateurId = utilisateurId;
        }

        private string _UtilEmail;
        private string _UtilMotDePasse;
        private string _UtilMotDePasseConfirmation;

        /// <summary>
        /// Sent in the LoginDTO together with the email and the new password.
        /// </summary>
        public Guid UtilisateurId { get; set; }

        public string UtilEmail
        {
            get => _UtilEmail;
            set => SetProperty(ref _UtilEmail, value);
        }

        public string UtilMotDePasse
        {
            get => _UtilMotDePasse;
            set => SetProperty(ref _UtilMotDePasse, value);
        }

        public string UtilMotDePasseConfirmation
        {
            get => _UtilMotDePasseConfirmation;
            set => SetProperty(ref _UtilMotDePasseConfirmation, value);
        }

        /// <summary>
        /// A new command is created on each read, and its work runs through SafeExecuteAsync.
        /// </summary>
        public IMvxCommand EnregistrerCommand => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
        {
            await OnEnregistrer();
        },nameof(EnregistrerCommand)));

        /// <summary>
        /// Cliquer sur le bouton "Enregistrer"
        /// </summary>
        private async Task OnEnregistrer()
        {
            try
            {
                // An empty field only shows an information toast; nothing is sent.
                if (string.IsNullOrEmpty(UtilMotDePasse) || string.IsNullOrEmpty(UtilMotDePasseConfirmation))
                {
                    UserDialogsExtensions.Toast("Tous les champs sont obligatoires", UserDialogsExtensions.eToastType.Information);
                    return;
                }
                else
                {
                    // The comparison is exact and case-sensitive; a mismatch shows a toast and
                    // sends nothing.
                    if (UtilMotDePasse != UtilMotDePasseConfirmation)
                        UserDialogsExtensions.Toast("Les mots de passes ne sont pas identiques", UserDialogsExtensions.eToastType.Information);
                    else
                    {
                        // Mise à jour du mot de passe pour l'utilisateur
                        ApplicationViewModel.Instance.BusyContent = "Connexion - Mise à jour des données...";
                        // BusyContent is cleared once the call returns; the version sent is
                        // ApplicationViewModel.Instance.Version.
                        var response = await ApplicationViewModel.Instance.APIClient.PostAsync<LoginDTO, AuthResponseDto>("/api/auth/ChangePass",
                        new LoginDTO { UtilisateurId = UtilisateurId, Email = UtilEmail, MotDePasse = UtilMotDePasse, VersionApp = ApplicationViewModel.Instance.Version });
                        ApplicationViewModel.Instance.BusyContent = null;
                        // A response that is not authenticated is reported as an unknown account
                        // or an expired password.
                        if (!response.IsAuthenticated || string.IsNullOrEmpty(response.UtilisateurID.ToString()))
                            //case if user signs in for the first time pwd expired
                            UserDialogsExtensions.Toast("Mise à jour impossible : Compte introuvable ou mot de passe expiré", UserDialogsExtensions.eToastType.Information);
                        else
                        {
                            // The session user is rebuilt from the response with the newly chosen
                            // password, then the token is replaced; this flow does not save
                            // settings.
                            ApplicationViewModel.Instance.Session.User = new Utilisateur
                            {
                                UtilisateurID = response.UtilisateurID,
                                UtilNom = response.Prenom + " " + response.Nom,
                                Profil = response.Profil,
                                OrganismeID = response.OrganismeID,
                                UtilEmail = response.Email,
                                UtilMotDePasse = UtilMotDePasse
                            };
                            ApplicationViewModel.Instance.Token = response.Token;
                            // As at login, organisme data is fetched only when online and with a
                            // non-empty organisme id; a null result keeps the user here with a
                            // toast.
                            if (ApplicationViewModel.Instance.Session!.OrganismeID.GetValueOrDefault() != Guid.Empty && !ApplicationViewModel.Instance.IsLocal)
                            {
                                IOrganismeManager OrganismeManager = new ApiOrganismeManager();
                                if (ApplicationViewModel.Instance.IsLocal)
                                    OrganismeManager = new LocalOrganismeManager();

                                ApplicationViewModel.Instance.BusyContent = "Recherche des données de l'organisme";
                                var organisme = await OrganismeManager.GetOrganisme(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
                                ApplicationViewModel.Instance.BusyContent = null;


                                if (organisme != null)
                                {
                                    ApplicationViewModel.Instance.Session.User.Organisme = organisme;
                                    ApplicationViewModel.Instance.NaviguerApresIdentification();
                                }
                                else
                                    UserDialogsExtensions.Toast("Données de l'organisme introuvables", UserDialogsExtensions.eToastType.Information);
                            }
                            else
                            {
                                ApplicationViewModel.Instance.NaviguerApresIdentification();
                            }
                        }
                    }
                }
            }
            catch (ApiException apiex)
            {
                // API errors are handled here by TraiterException, with true as its second
                // argument, instead of reaching SafeExecuteAsync.
                ApplicationViewModel.Instance.TraiterException(apiex, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }


}
