/*
 * Backs one rental row in the establishments tab of a contact's detail page, with address and
 * requester text, extraction info and edit, duplicate and delete commands. Duplication reloads the
 * rental, copies it through a JSON round trip, clears the copy's identity and visit fields, saves
 * it and opens the saved copy. Deletion first refuses if visits for the rental exist on the
 * device, then calls the manager and maps its error codes to alerts. After a delete the parent
 * detail view model reloads its rentals. The Est* flags follow the same mode and offline rules as
 * the contact rows.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Acr.UserDialogs;
using MvvmCross.Commands;
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    public class OngletEtablissementsElementListe
    {
        private readonly IMeubleManager MeubleManager;
        private readonly IContactManager ContactManager;
        private readonly IVisiteManager VisiteManager;

        /// <summary>
        /// The contact detail view model whose ChargerMeubles is called after a delete.
        /// </summary>
        private readonly LesProprietairesDetailViewModel Parent;
      
        private readonly Meuble Meuble;

        public OngletEtablissementsElementListe(LesProprietairesDetailViewModel parent, IMeubleManager meubleManager, IContactManager contactManager, IVisiteManager visiteManager, Meuble meuble)
        {
            MeubleManager = meubleManager;
            ContactManager = contactManager;
            VisiteManager = visiteManager;
            Parent = parent;

            Meuble = meuble;
        }

        public IMvxCommand DupliquerMeuble => new MvxCommand(onDupliquerMeuble);

        private void onDupliquerMeuble()
        {
            UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Message = "Confirmez-vous la duplication de ce meublé ?" + System.Environment.NewLine + "Les visites du meublé ne seront quant à elles, pas dupliquées.",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await OnDupliquerMeubleSuite();
                    }
                }
            });
        }

        private async Task OnDupliquerMeubleSuite()
        {
            try
            {
            ApplicationViewModel.Instance.BusyContent = "Duplication du meuble...";

            // Reloads the rental from the manager rather than copying the row's own instance.
            var MeubleToDup = await MeubleManager.GetMeuble(Meuble.MeubleID);

            // Serializing and deserializing gives a copy that shares no objects with the loaded
            // rental, so changing it leaves the original untouched.
            string serializedParent = JsonConvert.SerializeObject(MeubleToDup);

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            // An empty id means the fetch gave no saved rental, so nothing is duplicated and the
            // busy text is cleared on exit.
            if (MeubleToDup.MeubleID != System.Guid.Empty)
            {
                var newMeubleItem = JsonConvert.DeserializeObject<Meuble>(serializedParent);
                // Both ids are cleared so Enregistrer stores the copy as a new rental; the number,
                // last visit date and current classification are reset, and " (copie)" marks the
                // address.
                newMeubleItem.MeubleID = System.Guid.Empty;
                newMeubleItem.MeubleIDProvisoire = System.Guid.Empty;
                newMeubleItem.MeubNumeroMeuble = "";
                newMeubleItem.MeubAdresse1 += " (copie)";
                newMeubleItem.MeubDateDerniereVisite = null;
                newMeubleItem.MeubClassementEnCours = null;

                var mEnr = await MeubleManager.Enregistrer(newMeubleItem);
                ApplicationViewModel.Instance.BusyContent = null;

                // Uses the server id when saving produced one, otherwise the provisional id, so
                // the copy can be reloaded either way.
                var _mId = mEnr.MeubleID != System.Guid.Empty ? mEnr.MeubleID : mEnr.MeubleIDProvisoire;

                var appVm = ApplicationViewModel.Instance;
                var _m = await MeubleManager.GetMeuble(_mId);
                await appVm.Navigate<LesMeubles.LesMeublesDetailViewModel, Meuble>(_m);
            }
            }
            finally
            {
                // Clears the busy text on every exit, including when a call throws or nothing was
                // duplicated.
                ApplicationViewModel.Instance.BusyContent = null;
            }
        }

        public IMvxCommand ModifierMeuble => new MvxCommand(async () => await onModifierMeuble());
        private async Task onModifierMeuble()
        {
            // Opens the row's own instance without reloading it.
            await ApplicationViewModel.Instance.Navigate<LesMeubles.LesMeublesDetailViewModel, Meuble>(Meuble);
        }

        /// <summary>
        /// Address text, " / ", then the requester's name; with no requester the text ends with " /
        /// ".
        /// </summary>
        public string NomMeuble
        {
            get
            {
                var builder = new StringBuilder();
                builder.Append(InfoMeuble);
                builder.Append(" / ");
                builder.Append(Demandeur);

                return builder.ToString();
            }
        }

        public string Demandeur => InfoDemandeur?.NomComplet;

        public Contact InfoDemandeur
        {
            get
            {
                // MeubNatureDemandeur is stored as an int and compared with the enum values; any
                // other value gives no requester.
                switch (Meuble.MeubNatureDemandeur)
                {
                    case (int)NatureDemandeur.Propriétaire:
                        return Meuble.Proprietaire;
                    case (int)NatureDemandeur.Mandataire:
                        return Meuble.Mandataire;
                    default:
                        return null;
                }
            }
        }

        public string CommNom => Meuble.Commune?.CommNom;

        public string InfoMeuble
        {
            get
            {
                var builder = new StringBuilder();

                builder.Append(Meuble.MeubAdresse1);

                if (!string.IsNullOrEmpty(Meuble.MeubAdresse2))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(" - ");
                    }
                    builder.Append(Meuble.MeubAdresse2);
                }

                if (!string.IsNullOrEmpty(Meuble.MeubCodePostal))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(" - ");
                    }

                    builder.Append(Meuble.MeubCodePostal);

                    // The postal code was just appended, so the length is above zero here and a
                    // space always comes before the commune name.
                    if (builder.Length > 0)
                    {
                        builder.Append(" ");
                    }

                    // The commune name is only added when a postal code is present.
                    builder.Append(Meuble.Commune?.CommNom);
                }

                return builder.ToString();
            }
        }

        public bool EstConsultable => !EstModifiable;

        /// <summary>
        /// Editable only when the app mode matches the rental's side (local app and offline rental,
        /// or online app and online rental) and the user is an editor.
        /// </summary>
        public bool EstModifiable => (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur;

        /// <summary>
        /// In online mode editable rentals are deletable; in local mode an offline rental is
        /// deletable only while it has no server id, since the result is true ^ (MeubleID !=
        /// Empty).
        /// </summary>
        public bool EstSupprimable => EstModifiable ? ApplicationViewModel.Instance.IsLocal ^ (Meuble.MeubleID != System.Guid.Empty || !EstOffline) : false;

        /// <summary>
        /// A rental stored on the device counts as offline; otherwise its extraction flag decides,
        /// with null read as false.
        /// </summary>
        public bool EstOffline => !Meuble.ExisteOffline ? Meuble.MeubExtraction.GetValueOrDefault() : true;

        public IMvxCommand Supprimer => new MvxCommand(OnSupprimer);
        public void OnSupprimer()
        {
            Acr.UserDialogs.UserDialogs.Instance.Confirm(new Acr.UserDialogs.ConfirmConfig
            {
                Message = "Confirmez-vous la suppression de ce meublé et de toutes ses visites éventuelles ?",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await OnSupprimerSuite();
                    }
                }
            });
        }

        private async Task OnSupprimerSuite()
        {
            // Always checks the device's local store, whatever the app mode, for visits attached
            // to this rental.
            var visiteManager = new LocalVisiteManager();
            var listVisiteDansBase = await visiteManager.GetListVisiteAvecMeuble(Meuble.MeubleID);

            if( listVisiteDansBase != null && listVisiteDansBase.Count > 0)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Suppression impossible : il existe des visites rattachées à ce meublé en mode mobile");
                return;
            }

            ApplicationViewModel.Instance.BusyContent = "Suppression du meublé...";

            var erreur = await MeubleManager.Supprimer(Meuble);
            ApplicationViewModel.Instance.BusyContent = null;

            string message = string.Empty;
            // Only these two codes produce an alert; other values pass silently.
            switch (erreur)
            {
                case eErreurSuppression.VisitePresenteMeuble:
                    message = "il existe des visites extraites pour ce meublé";
                    break;
                case eErreurSuppression.VisiteClotureeMeuble:
                    message = "il existe des visites terminées pour ce meublé";
                    break;
            }

            if (!string.IsNullOrEmpty(message))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Suppression impossible : " + message);
            }

            // Unlike the contact row, the list is reloaded even after an error alert.
            await Parent.ChargerMeubles();
        }

        public IMvxCommand VoirInfoExctraction => new MvxCommand(() => OnVoirInfoExctraction());
        public void OnVoirInfoExctraction()
        {
            Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig(MeubExtractionDate));
        }

        public bool MeubExtraction => Meuble.MeubExtraction.GetValueOrDefault();

        public string MeubExtractionDate
        {
            get
            {
                // Returns text only when the rental is extracted and its extracting user is in the
                // cache; otherwise the toast gets an empty string.
                if (Meuble.MeubExtraction.GetValueOrDefault())
                {
                    var user = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == Meuble.MeubExtractionUtilisateurID);

                    if (user != null)
                    {
                        // The date must have a value when the flag is set; "\r\n" puts the user on
                        // a second line of the toast.
                        return "Extrait le " + Meuble.MeubExtractionDate.Value.ToString("dd/MM/yyy") + "\r\npar " + user.NomPrenom;
                    }
                }

                return "";
            }
        }
    }
}
