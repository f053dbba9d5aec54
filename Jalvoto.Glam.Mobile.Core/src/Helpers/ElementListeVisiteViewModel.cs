/*
 * Holds the row view model for one visit in a visit list. It derives display and permission flags
 * from the visit DTO and ApplicationViewModel.Instance. Its commands let the user edit, delete,
 * duplicate or synchronise the visit. The delete, duplicate and synchronise actions ask for
 * confirmation first, call VisiteManager or SynchronisationHelper, and then call
 * Parent.OnVisitesChanged so that the owning screen reloads its list.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Interface;

namespace Jalvoto.Glam.Mobile.Core.Helpers
{
    public class ElementListeVisiteViewModel : BaseViewModel
    {
        private readonly IMeubleManager MeubleManager;
        private readonly IVisiteManager VisiteManager;
        private readonly IBaseViewModel Parent;

        VisiteListDTO Visite;

        public ElementListeVisiteViewModel(IBaseViewModel parent, VisiteListDTO visites, IMeubleManager meubleManager, IVisiteManager visiteManager) : base()
        {
            Parent = parent;
            Visite = visites;
            MeubleManager = meubleManager;
            VisiteManager = visiteManager;
        }

        public System.Guid Id => Visite.VisiteID;
        public System.Guid IdProvisoire => Visite.VisiteIDProvisoire;
        /// <summary>
        /// Uses the server id when it is set and the provisional id when Id is Guid.Empty. Deletion
        /// and duplication use this same rule.
        /// </summary>
        public System.Guid IdUtilise => Id != Guid.Empty ? Id : IdProvisoire;
        public System.Guid MeubleId => Visite.MeubleID;
        /// <summary>
        /// A requested rating of 3 shows as "3*". Null or 0 shows as an empty string.
        /// </summary>
        public string ClassementDemande => Visite.VisiClassementDemande.GetValueOrDefault() > 0 ? string.Format("{0}*", Visite.VisiClassementDemande) : "";
        public string Classement => Visite.VisiClassement.GetValueOrDefault() > 0 ? string.Format("{0}*", Visite.VisiClassement) : "";
        /// <summary>
        /// A null version shows as just "V".
        /// </summary>
        public string Version => $"V{Visite.VisiVersion}";
        public bool? VersionFinale => Visite.VisiVersionFinale;
        public eGrilleVisite Grille => Visite.VisiGrille.GetValueOrDefault();
        public DateTime? VisiDate => Visite.VisiDate;
        public bool EstModifiable => EstModifiableHorsTermine && !Visite.isVersionPrincipaleOffline;
        /// <summary>
        /// ^ binds tighter than &amp;&amp;, so this is (IsLocal ^ !EstOffline) &amp;&amp;
        /// EstRedacteur. For a writer it is true when IsLocal equals EstOffline: local with an
        /// offline visit gives true ^ false = true, and online with an online visit gives false ^
        /// true = true.
        /// </summary>
        public bool EstModifiableHorsTermine => ApplicationViewModel.Instance.IsLocal ^ !EstOffline && ApplicationViewModel.Instance.EstRedacteur;
        public bool EstOfflineActif => !ApplicationViewModel.Instance.IsLocal && EstOffline && Visite.ExisteOffline && ApplicationViewModel.Instance.EstRedacteur;
        /// <summary>
        /// True when the visit itself exists offline, when it was extracted, or when it is a main
        /// version whose main version is flagged offline.
        /// </summary>
        public bool EstOffline => Visite.ExisteOffline || Visite.VisiExtraction.GetValueOrDefault() || (EstVersionPrincipale && EstVersionPrincipaleOffline);
        public bool EstVersionPrincipaleOffline => Visite.isVersionPrincipaleOffline;
        public bool EstVersionPrincipaleTermine => Visite.isVersionPrincipaleTermine;
        /// <summary>
        /// A visit without a reference id counts as a main version. Versions point to their main
        /// visit through VisiteReferenceID.
        /// </summary>
        public bool EstVersionPrincipale => !Visite.VisiteReferenceID.HasValue;

        public IMvxCommand ModifierVisiteCommand
        {
            get
            {
                // Each getter read creates a new command instance.
                return new MvxCommand(async () =>
                {
                    await ModifierVisite();
                });
            }
        }
        private async Task ModifierVisite()
        {
            var viewModel = new LesVisitesViewModel();
            // The combos are loaded before navigation, in the order the code awaits them.
            await viewModel.LoadCombos();
            // Navigates with the provisional id and passes whether the visit is active offline.
            viewModel.NavigateVisite(Visite.VisiteIDProvisoire, EstOfflineActif);
        }

        public IMvxCommand SupprimerVisiteCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await SupprimerVisite();
                });
            }
        }
        private async Task SupprimerVisite()
        {
            // A null version reads as 0, so the warning that all versions will be deleted is
            // appended only for version 1.
            var confirmation = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la suppression de cette visite?\r\n" +
                (Visite.VisiVersion.GetValueOrDefault() == 1 ? "Attention, il s'agit de la version principale de la visite. Toutes les versions seront supprimées. Voulez-vous continuer ?" : ""));
            if (confirmation)
            {
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Suppression de la visite"))
                {
                    // The visit is fetched again through the manager before deletion. If none is
                    // found, nothing is deleted, but the parent is still told to reload.
                    var visite = await VisiteManager.GetVisite(Id != Guid.Empty ? Id : IdProvisoire);
                    if (visite != null)
                    {
                        await VisiteManager.Supprimer(visite);                       
                    }
                    Parent.OnVisitesChanged();
                }
            }
        }
        /// <summary>
        /// A null status is compared as the enum's default value.
        /// </summary>
        public bool SupprimerVisiteCommandVisible => Visite.VisiStatut.GetValueOrDefault() != eStatutVisite.Termine;

        public IMvxCommand DuppliquerVisiteCommand
        {
            get
            {
                return new MvxCommand(DuppliquerVisite);
            }
        }
        private async void DuppliquerVisite()
        {
            var confirmation = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la duplication de cette visite?");
            if (confirmation)
            {
                using (Acr.UserDialogs.UserDialogs.Instance.Loading("Dupliation de la visite"))
                {
                    // The visit's own piece of furniture is the default. When the parent is a
                    // furniture detail screen, that screen's MeubleID is used instead.
                    Guid idParent = MeubleId;
                    if (Parent is LesMeublesDetailViewModel)
                        idParent = (Parent as LesMeublesDetailViewModel).MeubleID;
                    await VisiteManager.Dupliquer(IdUtilise, idParent);
                    Parent.OnVisitesChanged();
                }
            }
        }

        public IMvxCommand SynchroniserOnlineVisiteCommmand
        {
            get
            {
                return new MvxCommand(OnSynchroniserOnline);
            }
        }
        public void OnSynchroniserOnline()
        {
            // Uses the callback form of Confirm. The synchronisation runs inside OnAction, and
            // only when the user accepts.
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = "Confirmez-vous la mise à jour de glam pour cette visite",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.Visite, Visite.VisiteIDProvisoire);
                        Parent.OnVisitesChanged();
                        // Clears the application-wide busy text once synchronisation and the list
                        // reload have finished.
                        ApplicationViewModel.Instance.BusyContent = null;
                    }
                }
            });
        }

        /// <summary>
        /// Shown only for a main version that is active offline.
        /// </summary>
        public bool SynchroniserOnlineVisiteCommmandVisible => EstOfflineActif && EstVersionPrincipale;


    }
}
