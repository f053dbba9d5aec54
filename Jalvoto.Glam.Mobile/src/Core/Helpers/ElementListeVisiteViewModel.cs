/*
 * Presents one visit row and its actions: edit, delete, duplicate and online sync. Its flags
 * combine the row's offline data with the application-wide mode
 * (ApplicationViewModel.Instance.IsLocal, EstRedacteur) to decide what may be edited. Each action
 * asks for confirmation, calls the visit manager or the sync helper, then calls
 * Parent.OnVisitesChanged so the owning list reloads.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.Helpers;

public class ElementListeVisiteViewModel : BaseViewModel
{
    readonly VisiteListDTO Visite;

    readonly IMeubleManager MeubleManager;
    readonly IVisiteManager VisiteManager;
    readonly IBaseViewModel Parent;

    public ElementListeVisiteViewModel(IBaseViewModel parent, VisiteListDTO visites, IMeubleManager meubleManager, IVisiteManager visiteManager)
    {
        Parent = parent;
        Visite = visites;
        MeubleManager = meubleManager;
        VisiteManager = visiteManager;
    }

    public Guid Id => Visite.VisiteID;
    public Guid IdProvisoire => Visite.VisiteIDProvisoire;
    /// <summary>
    /// Falls back to the provisional id while the server id is still empty.
    /// </summary>
    public Guid IdUtilise => Id != Guid.Empty ? Id : IdProvisoire;

    public Guid MeubleId => Visite.MeubleID;

    /// <summary>
    /// Example: a requested rating of 3 shows "3*", while null or 0 shows nothing.
    /// </summary>
    public string ClassementDemande => Visite.VisiClassementDemande.GetValueOrDefault() > 0 ? $"{Visite.VisiClassementDemande}*" : "";
    public string Classement => Visite.VisiClassement.GetValueOrDefault() > 0 ? $"{Visite.VisiClassement}*" : "";
    public string Version => $"V{Visite.VisiVersion}";
    public bool? VersionFinale => Visite.VisiVersionFinale;
    public eGrilleVisite Grille => Visite.VisiGrille.GetValueOrDefault();
    public DateTime? VisiDate => Visite.VisiDate;

    /// <summary>
    /// On top of the mode check, a visit whose main version is offline is locked.
    /// </summary>
    public bool EstModifiable => EstModifiableHorsTermine && Visite.isVersionPrincipaleOffline == false;

    /// <summary>
    /// True only for a redacteur whose current mode matches the row. That means local mode with an
    /// offline visit, or online mode with a visit that is not offline.
    /// </summary>
    public bool EstModifiableHorsTermine => ApplicationViewModel.Instance.IsLocal == EstOffline && ApplicationViewModel.Instance.EstRedacteur;
    /// <summary>
    /// This is an offline copy seen while the app is online. It gates the online sync command and
    /// is the offline flag passed when editing.
    /// </summary>
    public bool EstOfflineActif => ApplicationViewModel.Instance.IsLocal == false && EstOffline && Visite.ExisteOffline && ApplicationViewModel.Instance.EstRedacteur;
    public bool EstOffline => Visite.ExisteOffline || Visite.VisiExtraction.GetValueOrDefault() || (EstVersionPrincipale && EstVersionPrincipaleOffline);
    public bool EstVersionPrincipaleOffline => Visite.isVersionPrincipaleOffline;
    public bool EstVersionPrincipaleTermine => Visite.isVersionPrincipaleTermine;

    /// <summary>
    /// A visit with no reference id is a main version, and the other versions point to it.
    /// </summary>
    public bool EstVersionPrincipale => !Visite.VisiteReferenceID.HasValue;
    public bool IsV1 => Visite.isV1;

    public IMvxCommand ModifierVisiteCommand
    {
        get
        {
            // Each read builds a new command around SafeExecuteAsync, tagged with the command
            // name.
            return new MvxAsyncCommand(() => SafeExecuteAsync(ModifierVisite, nameof(ModifierVisiteCommand)));
        }
    }

    private async Task ModifierVisite()
    {
        // A fresh LesVisitesViewModel does the navigation. Its combos are loaded first, and then
        // NavigateVisite opens the visit by its provisional id.
        var viewModel = new LesVisitesViewModel();
        await viewModel.LoadCombos();
        viewModel.NavigateVisite(Visite.VisiteIDProvisoire, EstOfflineActif);
    }

    public IMvxCommand SupprimerVisiteCommand
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(SupprimerVisite, nameof(SupprimerVisiteCommand)));
        }
    }

    private async Task SupprimerVisite()
    {
        // The extra warning is added only for version 1, where deleting removes every version.
        if (await Extension.UserDialogsExtensions.ConfirmAsync("Confirmez-vous la suppression de cette visite?\r\n" +
                                                               (Visite.VisiVersion.GetValueOrDefault() == 1 ? "Attention, il s'agit de la version principale de la visite. Toutes les versions seront supprimées. Voulez-vous continuer ?" : "")))
        {
            Extension.UserDialogsExtensions.ShowLoading("Suppression de la visite");
            // Reloads the full visit by the used id. If none is found, nothing is deleted, but the
            // list is still refreshed and the loading indicator is closed.
            Jalvoto.Glam.Models.Visite? visite = await VisiteManager.GetVisite(Id != Guid.Empty ? Id : IdProvisoire);
            if (visite != null)
                await VisiteManager.Supprimer(visite);
            Parent.OnVisitesChanged();
            await Extension.UserDialogsExtensions.EndingLoading();
        }
    }

    /// <summary>
    /// The flagged V1 of a multi-version group cannot be deleted from the list, nor can a finished
    /// visit.
    /// </summary>
    public bool SupprimerVisiteCommandVisible => Visite.VisiStatut.GetValueOrDefault() != eStatutVisite.Termine && !IsV1;

    public IMvxCommand DuppliquerVisiteCommand
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(DuppliquerVisite, nameof(DuppliquerVisiteCommand)));
        }
    }

    private async Task DuppliquerVisite()
    {
        if (await Extension.UserDialogsExtensions.ConfirmAsync("Confirmez-vous la duplication de cette visite?"))
        {
            Extension.UserDialogsExtensions.ShowLoading("Duplication de la visite");
            Guid meubleID = MeubleId;
            // From a meublé detail screen, the copy is attached to that screen's meublé instead of
            // the row's own MeubleId.
            if (Parent is LesMeublesDetailViewModel meublesDetailViewModel)
                meubleID = meublesDetailViewModel.MeubleID;

            await VisiteManager.Dupliquer(IdUtilise, meubleID);
            Parent.OnVisitesChanged();
            await Extension.UserDialogsExtensions.EndingLoading();
        }
    }

    public IMvxCommand SynchroniserOnlineVisiteCommmand
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(OnSynchroniserOnline, nameof(SynchroniserOnlineVisiteCommmand)));
        }
    }

    public async Task OnSynchroniserOnline()
    {
        if (await Extension.UserDialogsExtensions.ConfirmAsync("Confirmez-vous la mise à jour de glam pour cette visite"))
        {
            // Runs the sync with orphan repair for this visit's provisional id. If it throws, the
            // refresh and the BusyContent reset below are skipped.
            await ReparationVisiteOrphelineHelper.SynchroniserAvecReparation(eTypeSynchro.synchroVisite, Visite.VisiteIDProvisoire);
            Parent.OnVisitesChanged();
            ApplicationViewModel.Instance.BusyContent = null;
        }
    }
    /// <summary>
    /// Only a main version with an active offline copy can be pushed online.
    /// </summary>
    public bool SynchroniserOnlineVisiteCommmandVisible => EstOfflineActif && EstVersionPrincipale;

}
