using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    /// <summary>
    /// Fenêtre demandant l'url du serveur
    /// </summary>
    public class PremiereConnexion
    { }

    /// <summary>
    /// Fenêtre demandant l'url du serveur
    /// </summary>
    [Navigation("Jalvoto.Glam.Mobile.Forms.Pages.PremiereConnexionView")]
    public class PremiereConnexionViewModel 
                    : BaseViewModel<PremiereConnexion>
    {
        private string _DNS;

        /// <summary>
        /// Obtient ou initialise l'url du serveur
        /// </summary>
        /// <value>
        /// DNS du serveur
        /// </value>
        public string DNS
        {
            get
            {
                return _DNS;
            }
            set
            {
                SetProperty<string>(ref _DNS, value);
            }
        }

        /// <summary>
        /// Commande sur le clic du bouton Save
        /// </summary>
        public IMvxCommand ClickSaveButtonCommand
        {
            get
            {
                return new MvxCommand(async () => await ClickSaveButton());
            }
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public PremiereConnexionViewModel()
        {
            // Assigns the field directly to avoid a change notification during construction; the
            // fallback below goes through the setter.
            this._DNS = ApplicationViewModel.Instance.Dns;
            if (string.IsNullOrEmpty(_DNS))
            {
                this.DNS = "https://glam.example";
            }
        }

        private async Task ClickSaveButton()
        {
            try
            {
                /// Sauvegarde l'url et la transmet à l'APIClient
                ApplicationViewModel.Instance.Dns = this.DNS;
                // The stored Dns keeps any surrounding spaces while the API client receives the
                // trimmed value.
                ApplicationViewModel.Instance.APIClient.SetBaseUrl(this.DNS.Trim());

                /// Test la connectivité et l'existance du serveur
                bool test;
                // The loading dialog is disposed when the using block ends, including when the
                // call throws.
                using (UserDialogs.Instance.Loading("Vérification de l'url"))
                {
                    // A false reply and an ApiException both produce the same toast, so the user
                    // sees one message for either failure.
                    test = await ApplicationViewModel.Instance.APIClient.GetAsync<bool>("/api/auth/Alive");
                }
                if (test)
                {
                    /// url validé
                    /// Réinitialise les settings
                    ApplicationViewModel.Instance.Settings.DateActualisationCache = null;
                    ApplicationViewModel.Instance.SaveSettings();

                    await ApplicationViewModel.Instance.NaviguerVersIdentification();
                }
                else
                {
                    UserDialogs.Instance.Toast("L'url renseingée est incorrecte", default(System.TimeSpan?));
                }
            }
            catch (ApiException)
            {
                UserDialogs.Instance.Toast("L'url renseingée est incorrecte", default(System.TimeSpan?));
            }
            catch (Exception ex)
            {
                // Rethrowing with throw ex resets the stack trace to this line.
                throw ex;
            }
        }
    }
}
