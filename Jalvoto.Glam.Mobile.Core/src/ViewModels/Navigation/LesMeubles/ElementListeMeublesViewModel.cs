/*
 * Wraps one MeubleListDTO as a list row. Read-only properties project its owner, mandataire,
 * address and extraction fields. Commands open, delete, extract or synchronise the meublé, and
 * each action that ends with LoadMeubles on the parent LesMeublesViewModel reloads the list. Flags
 * such as EstModifiable, EstOfflineActif and EstSupprimable combine the record's offline state
 * with ApplicationViewModel's IsLocal mode and EstRedacteur role to decide which actions apply.
 * Delete and extraction first ask for confirmation, then set BusyContent on ApplicationViewModel
 * while the manager calls run.
 */
using Jalvoto.Glam.Contrats;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Commune;
using Jalvoto.Glam.Models.DTO.Contact;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Errors;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;


namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    public class ElementListeMeublesViewModel : BaseViewModel
    {
        /// <summary>
        /// The wrapped DTO, read by every projecting property and command below.
        /// </summary>
        MeubleListDTO Meuble;
        LesMeublesViewModel Parent;

        readonly IMeubleManager MeubleManager;
        readonly IContactManager ContactManager;
        /// <summary>
        /// Parent is the list whose LoadMeubles is called after a successful delete, an extraction
        /// or a synchronisation.
        /// </summary>
        public ElementListeMeublesViewModel(LesMeublesViewModel parent, MeubleListDTO meuble, IMeubleManager meubleManager, IContactManager contactManager)
        {
            Parent = parent;
            Meuble = meuble;
            MeubleManager = meubleManager;
            ContactManager = contactManager;
        }


        LesStatistiquesViewModel lesStatistiquesViewModel;
        MeubleListDTO x;
        /// <summary>
        /// This constructor fills lesStatistiquesViewModel and x rather than Parent and Meuble, and
        /// takes no contact manager.
        /// </summary>
        public ElementListeMeublesViewModel(LesStatistiquesViewModel lesStatistiquesViewModel, MeubleListDTO x,  IMeubleManager meubleManager)
        {
            this.lesStatistiquesViewModel = lesStatistiquesViewModel;
            this.x = x;
            MeubleManager = meubleManager;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        ElementListeCommune _CommuneSelectionnee;
        public ElementListeCommune CommuneSelectionnee
        {
            get => _CommuneSelectionnee;
            // The comparison skips notifications when the value is unchanged; CodeInsee is raised
            // as well because it is derived from this selection.
            set
            {
                if (_CommuneSelectionnee != value)
                {
                    SetProperty(ref _CommuneSelectionnee, value);
                    RaisePropertyChanged(() => CodeInsee);
                }
            }
        }
        ObservableCollection<ElementListeCommune> _ListeCommuneFiltrees;
        public ObservableCollection<ElementListeCommune> ListeCommuneFiltrees
        {
            get { return _ListeCommuneFiltrees; }
            set
            {
                if (_ListeCommuneFiltrees != value)
                {
                    SetProperty(ref _ListeCommuneFiltrees, value);
                }
            }
        }


        /// <summary>
        /// One commune entry; only CommuneID is read here, through CodeInsee.
        /// </summary>
        public class ElementListeCommune
        {
            public String CodePostalID
            {
                set;
                get;
            }
            public String CommuneID
            {
                set;
                get;
            }
            public String Libelle
            {
                set;
                get;
            }
        }


        public string CodeInsee
        {
            get
            {
                // Null when no commune is selected.
                return CommuneSelectionnee?.CommuneID;
            }
        }
        public Guid Id
        {
            get
            {
                return Meuble.MeubleID;
            }
        }
        public string Proprietaire
        {
            get
            {
                // With nom A, prénom B and raison sociale C this gives "A B C"; without a raison
                // sociale it gives "A B".
                if (!string.IsNullOrEmpty(Meuble.ProprietaireRaisonSociale))
                {
                    return Meuble.ProprietaireNom + " " + Meuble.ProprietairePrenom + " " + Meuble.ProprietaireRaisonSociale;
                }
                return Meuble.ProprietaireNom + " " + Meuble.ProprietairePrenom;
            }
        }
        public string Mandataire
        {
            get
            {
                // Never null: a missing raison sociale becomes an empty string.
                return Meuble.MandataireRaisonSociale ?? "";
            }
        }
        public Guid? ProprietaireId
        {
            get
            {
                return Meuble.ProprietaireID;
            }
        }
        public Guid? MandataireId
        {
            get
            {
                return Meuble.MandataireID;
            }
        }
        public string DenominationCommerciale
        {
            get
            {
                return Meuble.DenominationCommerciale;
            }
        }
        public bool MeubExtraction
        {
            get
            {
                // A null extraction flag counts as false.
                return Meuble.MeubExtraction.GetValueOrDefault();
            }
        }
        public string MeubExtractionDate
        {
            get
            {
                // Text is built only when the flag is set and the extracting user is found in the
                // cached user list; otherwise an empty string is returned.
                if (Meuble.MeubExtraction.GetValueOrDefault())
                {
                    var User = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == Meuble.MeubExtractionUtilisateurID);
                    if (User != null)
                    {
                        return "Extrait le " + Meuble.MeubExtractionDate.Value.ToString("dd/MM/yyy") + "\r\npar " + User.NomPrenom;
                    }
                }
                return "";
            }
        }
        public string Adresse
        {
            get
            {
                return Meuble.Adresse;
            }
        }
        public string Commune
        {
            get
            {
                return Meuble.Commune;
            }
        }
        public int? ClassementEnCours
        {
            get
            {
                return Meuble.ClassementEnCours;
            }
        }

        /// <summary>
        /// The getter builds a new command on each read.
        /// </summary>
        public IMvxCommand ModifierMeubleCommand => new MvxCommand(async () => await ModifierMeuble());
        async Task ModifierMeuble()
        {
            // Requires MeubleIDProvisoire to have a value, since .Value throws
            // InvalidOperationException otherwise.
            var oMeuble = await MeubleManager.GetMeuble(Meuble.MeubleIDProvisoire.Value);
            // When the offline copy is active, a local copy found under the same provisional ID
            // replaces the one from MeubleManager.
            if (EstOfflineActif)
            {
                var oMeublelocal = await new LocalMeubleManager().GetMeuble(Meuble.MeubleIDProvisoire.Value);
                if (oMeublelocal != null)
                {
                    oMeuble = oMeublelocal;
                }
            }
            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(oMeuble);
        }


        public IMvxCommand SupprimerMeubleCommand => new MvxCommand(() => OnSupprimer());
        public void OnSupprimer(Action actionFin = null)
        {
            // Only a confirmed dialog goes on to OnSupprimerSuite.
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = "Confirmez-vous la suppression de ce meublé et de toutes ses visites éventuelles ?" + Environment.NewLine + "Si des factures ont été créées pour ce meublé, la suppression ne sera pas possible.",
                OnAction = async (result) =>
                {
                    if (result)
                        await OnSupprimerSuite();
                }
            });
        }

        public IMvxCommand VoirInfoExctraction => new MvxCommand(() => OnVoirInfoExctraction());
        public void OnVoirInfoExctraction()
        {
            // Shows MeubExtractionDate, which is empty unless the extraction flag is set and the
            // user is found.
            UserDialogs.Instance.Toast(new ToastConfig(MeubExtractionDate));
        }


        async Task OnSupprimerSuite()
        {
            // Uses MeubleID when it is set, otherwise the provisional ID.
            var oMeuble = await MeubleManager.GetMeuble(Meuble.MeubleID != Guid.Empty ? Meuble.MeubleID : Meuble.MeubleIDProvisoire.Value);
            var mgr = new LocalVisiteManager();
            // on controle que le meublé ne possède pas de visites...
            var lst = await mgr.GetListVisiteAvecMeuble(oMeuble.MeubleIDProvisoire);
            // Visits held locally block the deletion before MeubleManager is ever called.
            if ((lst != null) && (lst.Any()))
            {
                Extension.UserDialogsExtensions.Toast("Suppression impossible : il existe des visites rattachées à ce meublé en mode mobile", Extension.UserDialogsExtensions.eToastType.Warning);
                return;
            }
            ApplicationViewModel.Instance.BusyContent = "Suppression du meublé...";
            // BusyContent is set before and cleared after the call, so the busy indicator covers
            // only the deletion.
            eErreurSuppression eErreur = await MeubleManager.Supprimer(oMeuble);
            ApplicationViewModel.Instance.BusyContent = null;

            string sErreur = string.Empty;
            // Only these two results produce a message; any other value counts as success and
            // reloads the parent list.
            switch (eErreur)
            {
                case eErreurSuppression.PossedeVisitesExtraites:
                    sErreur = "il existe des visites extraites pour ce meublé";
                    break;
                case eErreurSuppression.PossedeVisitesTerminees:
                    sErreur = "il existe des visites terminées pour ce meublé";
                    break;
            }
            if (!string.IsNullOrEmpty(sErreur))
            {
                Extension.UserDialogsExtensions.Toast("Suppression impossible : " + sErreur, Extension.UserDialogsExtensions.eToastType.Warning);
            }
            else
            {
                Parent.LoadMeubles();
            }
        }

        public IMvxCommand RecupererOffline => new MvxCommand(() => onRecupererOffline());
        void onRecupererOffline()
        {
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = "Confirmez-vous la récupération en mode mobile de cet établissement",
                OnAction = async (result) =>
                {
                    // Extraction starts only after confirmation.
                    if (result)
                        await ExtractFromBaseAsync();
                }
            });
        }

        public async Task ExtractFromBaseAsync()
        {
            ApplicationViewModel.Instance.BusyContent = "Extraction du meublé...";

            // 1) Le meublé
            await MeubleManager.Extract(Meuble.MeubleID, ApplicationViewModel.Instance.Session.User.UtilisateurID, false);

            // 2) Le contact princiapl associé
            var oIDContact = (Meuble.ProprietaireID != null && Meuble.ProprietaireID != Guid.Empty) ? Meuble.ProprietaireID : Meuble.MandataireID;
            // oIDContact is the owner ID when it is non-null and non-empty, otherwise the
            // mandataire ID; when that is null no contact is extracted.
            if (oIDContact != null)
            {
                await ContactManager.Extract(oIDContact.Value, ApplicationViewModel.Instance.Session.User.UtilisateurID, true);
            }

            // Cleared before LoadMeubles so the busy text does not stay up during the reload.
            ApplicationViewModel.Instance.BusyContent = null;
            Parent.LoadMeubles();
        }

        public IMvxCommand SynchroniserOnline => new MvxCommand(OnSynchroniserOnline);
        public void OnSynchroniserOnline()
        {
            // Synchronisation needs an owner or mandataire ID; see EstSynchronisable.
            if (!EstSynchronisable)
            {
                UserDialogs.Instance.Alert("Vous devez effectuer la synchronisation au niveau du propriétaire et/ou du mandataire");
                return;
            }
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = "Confirmez-vous la mise à jour de glam pour ce meublé",
                OnAction = (result) =>
                {
                    if (result)
                        SynchronizeIntoBaseAsync();
                }
            });
        }
        public bool EstProvisoire(Guid? guid)
        {
            if ((guid == null) || (guid == Guid.Empty))
                return false;

            // Returns true only when every byte after the first four of ToByteArray is zero, for
            // example a GUID whose only non-zero bytes are its first four; null and Guid.Empty
            // give false.
            return !guid.Value.ToByteArray().Skip(4)
                .Any(b => b > 0);

        }

        public async Task SynchronizeIntoBaseAsync()
        {
            // Synchronises by the provisional ID, so MeubleIDProvisoire must have a value.
            await SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.Extraction, Meuble.MeubleIDProvisoire.Value);
            Parent.LoadMeubles();
        }

        /// <summary>
        /// Editable when the application mode matches the record: local mode with an offline
        /// record, or online mode with an online record, and the user is a rédacteur.
        /// </summary>
        public bool EstModifiable => (ApplicationViewModel.Instance.IsLocal == EstOffline) && ApplicationViewModel.Instance.EstRedacteur;
        public bool EstConsultable => !EstModifiable;
        bool _SelectionPourExtraction;
        public bool SelectionPourExtraction
        {
            get
            {
                return _SelectionPourExtraction;
            }
            set
            {
                SetProperty(ref _SelectionPourExtraction, value);
            }
        }
        /// <summary>
        /// True when either the owner or the mandataire ID is non-null and non-empty.
        /// </summary>
        public bool EstSynchronisable => ((Meuble.ProprietaireID != null) && ((Meuble.ProprietaireID != Guid.Empty))) || ((Meuble.MandataireID != null) && ((Meuble.MandataireID != Guid.Empty)));
        public bool EstSynchronisableEnLigne => EstSynchronisable && !ApplicationViewModel.Instance.IsLocal && EstOfflineActif;
        /// <summary>
        /// Traced: online, any modifiable record qualifies; in local mode only an offline record
        /// whose MeubleID is Guid.Empty qualifies.
        /// </summary>
        public bool EstSupprimable => EstModifiable && (ApplicationViewModel.Instance.IsLocal != (Meuble.MeubleID != Guid.Empty || !EstOffline));
        public bool EstOffline
        {
            get
            {
                // Offline when a local copy exists or the extraction flag is set.
                return Meuble.ExisteOffline || Meuble.MeubExtraction.GetValueOrDefault();
            }
        }
        public bool EstOnlineActif => !EstOffline && EstModifiable;
        /// <summary>
        /// Needs online mode, a record that is offline and has a local copy, and a rédacteur.
        /// </summary>
        public bool EstOfflineActif => !ApplicationViewModel.Instance.IsLocal && (EstOffline && Meuble.ExisteOffline && ApplicationViewModel.Instance.EstRedacteur);
        /// <summary>
        /// Needs the AdminNational profile, an offline record and local mode.
        /// </summary>
        public bool AnnulerExtractionActif => ApplicationViewModel.Instance.Session.User.Profil.Value == eProfilUtilisateur.AdminNational && EstOffline && ApplicationViewModel.Instance.IsLocal;
    }
}
