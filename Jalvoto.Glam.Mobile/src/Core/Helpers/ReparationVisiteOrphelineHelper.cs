using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Code;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.ViewModels.PopUp;
using Mopups.Services;
using Sentry;
using Serilog;

namespace Jalvoto.Glam.Mobile.Core.Helpers;

/// <summary>
/// Récupère une visite provisoire transmise sans son meublé. Au lieu d'un KO bloquant, propose de
/// sélectionner le meublé parmi ceux du contact, puis rejoue la synchronisation. Si l'utilisateur
/// renonce, la visite reste intacte en local et l'exception d'origine est relancée.
/// </summary>
public static class ReparationVisiteOrphelineHelper
{
    /// <summary>
    /// Only VisiteOrphelineException is handled; any other failure, and a second orphan failure on
    /// replay, reaches the caller.
    /// </summary>
    public static async Task SynchroniserAvecReparation(eTypeSynchro typeSynchro, Guid Id)
    {
        try
        {
            await SynchronisationHelper.InitialiserEtSynchroniser(typeSynchro, Id);
        }
        catch (VisiteOrphelineException ex)
        {
            Log.Warning("Visite orpheline {Visite} : meublé {Meuble} introuvable en local.", ex.VisiteIDProvisoire, ex.MeubleIDProvisoire);

            bool reparee = await ProposerRattachementAsync(ex);
            if (!reparee)
                throw;

            // The repaired visit is sent online on its own first, then the requested sync runs
            // again unless it was that same online sync.
            await SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.synchroVisite, ex.VisiteIDProvisoire);

            // La synchronisation initiale n'est rejouée que si elle diffère de celle de la visite réparée.
            if (typeSynchro != eTypeSynchro.synchroVisite || Id != ex.VisiteIDProvisoire)
                await SynchronisationHelper.InitialiserEtSynchroniser(typeSynchro, Id);
        }
    }

    /// <summary>
    /// Ouvre la popup de sélection et, en cas de choix, rattache le meublé à la visite locale.
    /// </summary>
    /// <returns>
    /// true si un meublé a été rattaché ; false si l'utilisateur a renoncé, si aucun contact n'est
    /// disponible, si la liste des meublés est inaccessible ou si la visite a disparu du stockage local.
    /// </returns>
    private static async Task<bool> ProposerRattachementAsync(VisiteOrphelineException ex)
    {
        // Local mode cannot query the server's property list, so no repair is offered.
        if (ApplicationViewModel.Instance.IsLocal) return false;

        // The owner is preferred; the agent is used only when the owner id is missing or empty.
        Guid contactId = ex.ProprietaireID.GetValueOrDefault() != Guid.Empty
            ? ex.ProprietaireID.GetValueOrDefault()
            : ex.MandataireID.GetValueOrDefault();
        if (contactId == Guid.Empty)
        {
            Log.Warning("Visite orpheline {Visite} : aucun contact connu, rattachement impossible.",
                ex.VisiteIDProvisoire);
            return false;
        }

        List<Meuble> meubles;
        try
        {
            var apiManager = new ApiMeubleManager();
            meubles = await apiManager.GetListAvecContact(contactId);
        }
        catch (Exception apiEx)
        {
            // Le KO d'origine doit remonter tel quel, pas une exception de connexion.
            Log.Warning(apiEx, "Visite orpheline {Visite} : liste des meublés inaccessible.",
                ex.VisiteIDProvisoire);
            return false;
        }

        if (meubles == null || meubles.Count == 0)
        {
            Log.Warning("Visite orpheline {Visite} : aucun meublé pour le contact {Contact}.",
                ex.VisiteIDProvisoire, contactId);
            return false;
        }

        // A null choice means the user dismissed the popup.
        Meuble? choisi = await DemanderMeubleAsync(meubles, ex.InfoMeuble);
        if (choisi == null) return false;

        return await RattacherAsync(ex.VisiteIDProvisoire, choisi);
    }

    private static async Task<Meuble?> DemanderMeubleAsync(List<Meuble> meubles, string infoMeubleLocal)
    {
        var popup = new SelectionMeublePopup(meubles, infoMeubleLocal);
        await MopupService.Instance.PushAsync(popup);
        // PushAsync returns once the popup is shown; the choice arrives through
        // AttendreSelectionAsync.
        return await popup.AttendreSelectionAsync();
    }

    /// <summary>
    /// Relit la visite dans le stockage local, la rattache au meublé choisi et l'enregistre.
    /// </summary>
    private static async Task<bool> RattacherAsync(Guid visiteIDProvisoire, Meuble meuble)
    {
        var localVisiteManager = new LocalVisiteManager();
        // The visit is read from local storage by provisional id, not from the exception, so a
        // visit deleted meanwhile makes the repair return false.
        var visite = localVisiteManager.GetListeOffLineVisite()
                                       .FirstOrDefault(x => x.VisiteIDProvisoire == visiteIDProvisoire);
        if (visite == null)
        {
            Log.Warning("Visite orpheline {Visite} : introuvable en local au moment du rattachement.",
                visiteIDProvisoire);
            return false;
        }

        visite.MeubleID = meuble.MeubleID;
        // The server id is written to the provisional id too, so the local copy and the next sync
        // both point at the chosen property.
        visite.MeubleIDProvisoire = meuble.MeubleID;
        if (visite.Meuble != null)
        {
            visite.Meuble.MeubleID = meuble.MeubleID;
            visite.Meuble.MeubleIDProvisoire = meuble.MeubleID;
        }

        await localVisiteManager.Enregistrer(visite);

        string message = $"Réparation visite orpheline : visite {visiteIDProvisoire} rattachée manuellement " +
                         $"au meublé {meuble.MeubleID} ({meuble.InfoMeuble}).";
        Log.Information(message);
        // Each manual repair is recorded at Info level in both Serilog and Sentry.
        SentryHelper.CaptureMessage(message, SentryLevel.Info);
        return true;
    }
}
