/*
 * A row view model for one furnished lodging (Meuble) in an owner's detail screen. It does not
 * derive from the base view model, so it carries its own SafeExecuteAsync: exceptions go to
 * GlobalExceptionHandler, and the busy text and loading dialog are cleared after every command.
 * Duplication fetches the full record, deep-copies it through a JSON round trip, resets its
 * identity fields, saves it, reloads it and opens it. Deletion checks for visits on the device,
 * calls the manager, maps refusal codes to messages and reloads the parent's list. Display strings
 * and the edit and delete flags are derived from the Meuble, IsLocal, EstRedacteur and the offline
 * state.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    public class OngletEtablissementsElementListe
    {
        private readonly IMeubleManager MeubleManager;
        private readonly IContactManager ContactManager;
        private readonly IVisiteManager VisiteManager;
        /// <summary>
        /// The owning detail screen, used to reload its lodging list after a delete attempt.
        /// </summary>
        private readonly LesProprietairesDetailViewModel Parent;

        private readonly Meuble Meuble;

        public OngletEtablissementsElementListe(LesProprietairesDetailViewModel parent, IMeubleManager meubleManager, IContactManager contactManager,
            IVisiteManager visiteManager, Meuble meuble)
        {
            this.MeubleManager = meubleManager;
            this.ContactManager = contactManager;
            this.VisiteManager = visiteManager;
            this.Parent = parent;
            this.Meuble = meuble;
        }

        private async Task SafeExecuteAsync(Func<Task> action, [CallerMemberName] string caller = null)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                Mobile.Helpers.GlobalExceptionHandler.HandleException(ex, $"{GetType().Name}.{caller}");
            }
            finally
            {
                if (ApplicationViewModel.Instance?.BusyContent != null)
                {
                    ApplicationViewModel.Instance.BusyContent = null;
                }

                await UserDialogsExtensions.EndingLoading();
            }
        }
        #region Dupliquer

        public MvvmCross.Commands.IMvxCommand DupliquerMeuble => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(async () => await onDupliquerMeuble(), nameof(DupliquerMeuble)));


        private async Task onDupliquerMeuble()
        {
            var res = await UserDialogsExtensions.ConfirmAsync($"Confirmez-vous la duplication de ce meublé ?{Environment.NewLine}Les visites du meublé ne seront quant à elles, pas dupliquées.");
            if (res)
            {
                await OnDupliquerMeubleSuite();
            }
        }

        private async Task OnDupliquerMeubleSuite()
        {
            ApplicationViewModel.Instance.BusyContent = "Duplication du meuble...";

            // The row's Meuble may be partial, so the full record is fetched by ID before copying.
            var obj = await MeubleManager.GetMeuble(Meuble.MeubleID);
            // Serialising and then deserialising produces an independent copy. Changing it below
            // does not affect the fetched object.
            var objJSON = JsonConvert.SerializeObject(obj);

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            // If the fetched record has an empty ID, nothing is saved and there is no navigation.
            // The "Enregistrement" busy text stays until SafeExecuteAsync clears it.
            if (obj.MeubleID != System.Guid.Empty)
            {
                var copieObj = JsonConvert.DeserializeObject<Meuble>(objJSON);
                // Clearing both IDs and the number makes the save create a new lodging. The
                // visit-related fields are reset too, since visits are not copied.
                copieObj.MeubleID = Guid.Empty;
                copieObj.MeubleIDProvisoire = Guid.Empty;
                copieObj.MeubNumeroMeuble = "";
                // For example, "12 rue Haute" becomes "12 rue Haute (copie)".
                copieObj.MeubAdresse1 += " (copie)";
                copieObj.MeubDateDerniereVisite = null;
                copieObj.MeubClassementEnCours = null;
                var meuble = await MeubleManager.Enregistrer(copieObj);
                ApplicationViewModel.Instance.BusyContent = null;

                // A record saved with no server ID is identified by its provisional ID, so that ID
                // is used for the reload.
                var id = meuble.MeubleID != Guid.Empty ? meuble.MeubleID : meuble.MeubleIDProvisoire;
                var objMeuble = await MeubleManager.GetMeuble(id);
                await ApplicationViewModel.Instance.Navigate<LesMeubles.LesMeublesDetailViewModel, Meuble>(objMeuble);
            }
        }
        #endregion

        #region #Modifier
        public MvvmCross.Commands.IMvxCommand ModifierMeuble => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(async () => await onModifierMeuble(), nameof(ModifierMeuble)));

        private async Task onModifierMeuble()
        {
            await ApplicationViewModel.Instance.Navigate<LesMeubles.LesMeublesDetailViewModel, Meuble>(Meuble);
        }
        #endregion
        #region Propriétés
        public string NomMeuble
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Gives "address / applicant". With no applicant, Demandeur is null, Append adds
                // nothing, and the text ends with " / ".
                sb.Append(InfoMeuble);
                sb.Append(" / ");
                sb.Append(Demandeur);

                return sb.ToString();
            }
        }

        public string Demandeur
        {
            get
            {
                return InfoDemandeur?.NomComplet;
            }
        }

        public Contact InfoDemandeur
        {
            get
            {
                return Meuble.InfoDemandeur;
            }
        }

        public string CommNom
        {
            get
            {
                return Meuble.Commune?.CommNom;
            }
        }

        public string InfoMeuble
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(Meuble.MeubAdresse1);
                // " - " is added only between non-empty parts, so a blank first address line
                // produces no leading separator.
                if (!string.IsNullOrEmpty(Meuble.MeubAdresse2))
                {
                    if (sb.Length > 0)
                        sb.Append(" - ");
                    sb.Append(Meuble.MeubAdresse2);
                }
                // The commune name is shown only when a postal code exists. For example, "1 rue
                // A", no second line, "75001" and "Paris" give "1 rue A - 75001 Paris".
                if (!string.IsNullOrEmpty(Meuble.MeubCodePostal))
                {
                    if (sb.Length > 0)
                        sb.Append(" - ");
                    sb.Append(Meuble.MeubCodePostal);
                    if (sb.Length > 0)
                        sb.Append(" ");
                    sb.Append(Meuble.Commune?.CommNom);
                }

                return sb.ToString();
            }
        }

        public bool EstConsultable
        {
            get
            {
                return !EstModifiable;
            }
        }
        public bool EstModifiable
        {
            get
            {
                // The XOR means that in online mode the lodging must not be offline, and in local
                // mode it must be offline or extracted. In both cases the user must be an editor.
                return (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur;
            }
        }
        public bool EstSupprimable
        {
            get
            {
                if (EstModifiable)
                {
                    // Online, a modifiable row is never offline, so this is true. In local mode, a
                    // modifiable row is offline, so this is true only when MeubleID is empty (a
                    // lodging with no server ID).
                    return (ApplicationViewModel.Instance.IsLocal ^ (Meuble.MeubleID != System.Guid.Empty || !EstOffline));
                }
                return false;
            }
        }
        public bool EstOffline
        {
            get
            {
                // True when the record exists offline or is flagged as extracted. A null
                // extraction flag counts as false.
                return Meuble.ExisteOffline || (Meuble.MeubExtraction ?? false) ? true : false;
            }
        }
        #endregion
        #region Supprimer

        public MvvmCross.Commands.IMvxCommand Supprimer => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(async () => await OnSupprimer(), nameof(Supprimer)));

        public async Task OnSupprimer()
        {
            var res = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la suppression de ce meublé et de toutes ses visites éventuelles ?");
            if (res)
            {
                await OnSupprimerSuite();
            }
        }

        private async Task OnSupprimerSuite()
        {
            // Visits are looked up in the local store in both modes, by MeubleID.
            var liste = await new LocalVisiteManager().GetListVisiteAvecMeuble(Meuble.MeubleID);

            if (liste != null && liste.Count > 0)
            {
                // Any local visit blocks the delete. The dialog only informs the user, and its
                // answer is ignored.
                var res = await UserDialogsExtensions.ConfirmAsync($"Suppression impossible : il existe des visites rattachées à ce meublé en mode mobile");
                return;
            }

            ApplicationViewModel.Instance.BusyContent = "Suppression du meublé...";
            eErreurSuppression suppError = await MeubleManager.Supprimer(Meuble);

            ApplicationViewModel.Instance.BusyContent = null;

            string raisonImpossible = string.Empty;
            // Only ExisteExtraite and ExisteTermine produce a message. Any other result is treated
            // as no refusal reason.
            switch (suppError)
            {
                case eErreurSuppression.ExisteExtraite:
                    raisonImpossible = "il existe des visites extraites pour ce meublé";
                    break;

                case eErreurSuppression.ExisteTermine:
                    raisonImpossible = "il existe des visites terminées pour ce meublé";
                    break;
            }

            if (!string.IsNullOrEmpty(raisonImpossible))
            {
                var res = await UserDialogsExtensions.ConfirmAsync("Suppression impossible : " + raisonImpossible);
            }

            // The parent list is reloaded whether the manager deleted the lodging or refused.
            await Parent.ChargerMeubles();
        }
        #endregion
        #region Extraction
        public MvvmCross.Commands.IMvxCommand VoirInfoExctraction => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(OnVoirInfoExctraction, nameof(VoirInfoExctraction)));

        /// <summary>
        /// The method contains no await, so it runs synchronously. When no extraction info is
        /// available, the toast shows an empty string.
        /// </summary>
        public async Task OnVoirInfoExctraction()
        {
            UserDialogsExtensions.Toast(MeubExtractionDate, UserDialogsExtensions.eToastType.Information);
        }

        public bool MeubExtraction => Meuble.MeubExtraction ?? false;

        public string MeubExtractionDate
        {
            get
            {
                if (Meuble.MeubExtraction ?? false)
                {
                    // Text is produced only for an extracted lodging whose extracting user is
                    // found in the cached user list. Otherwise an empty string is returned.
                    CInfoUtilisateur user = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == Meuble.MeubExtractionUtilisateurID);

                    if (user != null)
                    {
                        // Requires MeubExtractionDate to be set once the lodging is extracted:
                        // .Value on a null date throws. The date and the user's name are separated
                        // by a CR-LF line break.
                        return "Extrait le " + Meuble.MeubExtractionDate.Value.ToString("dd/MM/yyy") + "\r\n" + "par " + user.NomPrenom;
                    }
                }
                return "";
            }
        }
        #endregion
    }
}
