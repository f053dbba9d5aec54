/*
 * Backs one row of a commune management list. It shows the commune's code, upper-cased name,
 * joined postal codes and counts, and offers edit and delete commands. Edit opens the detail
 * screen with a copy of the commune's data. Delete asks for confirmation and calls the injected
 * service. On success it updates the detail screen's cache, shows a toast and has the parent list
 * reload. The parent view model and the service come from the constructor and are only read here.
 */
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;

public class ElementListeGestionCommunesViewModel : BaseViewModel
{
    private readonly GestionCommunesViewModel Parent;
    private readonly CommuneGestionDTO Commune;
    private readonly ApiCommuneService CommuneService;

    public ElementListeGestionCommunesViewModel(GestionCommunesViewModel parent, CommuneGestionDTO commune, ApiCommuneService communeService)
    {
        Parent = parent;
        Commune = commune;
        CommuneService = communeService;
    }

    public string CodeInsee => Commune.CommuneID;
    /// <summary>
    /// A null CommNom yields a null name instead of throwing.
    /// </summary>
    public string Nom => Commune.CommNom?.ToUpper();
    /// <summary>
    /// Joins the codes with a comma and a space, so ["69001", "69002"] gives "69001, 69002".
    /// string.Join throws if the collection itself is null.
    /// </summary>
    public string CodesPostaux => string.Join(", ", Commune.CodesPostaux);
    public int NbEtablissements => Commune.NbEtablissements;
    public int NbPrestataires => Commune.NbPrestataires;
    /// <summary>
    /// Deletion is offered only when the commune is not flagged as used.
    /// </summary>
    public bool EstSupprimable => !Commune.EstUtilisee;

    /// <summary>
    /// A new command is built on each read, and it runs through SafeExecuteAsync under the
    /// command's name.
    /// </summary>
    public IMvxCommand ModifierCommuneCommand => new MvxAsyncCommand(() => SafeExecuteAsync(ModifierCommune, nameof(ModifierCommuneCommand)));

    private async Task ModifierCommune()
    {
        // Copies the fields into a new DTO, and ToList gives the postal codes their own list.
        // Changes made to that list on the detail screen therefore don't touch this row's list.
        CommuneGestionDTO communeADetailler = new()
        {
            CommuneID = Commune.CommuneID,
            CommNom = Commune.CommNom,
            CodesPostaux = Commune.CodesPostaux.ToList(),
            NbEtablissements = Commune.NbEtablissements,
            NbPrestataires = Commune.NbPrestataires,
            NbOrganismes = Commune.NbOrganismes
        };

        await ApplicationViewModel.Instance.Navigate<GestionCommunesDetailViewModel, CommuneGestionDTO>(communeADetailler);
    }

    public IMvxCommand SupprimerCommuneCommand => new MvxAsyncCommand(() => SafeExecuteAsync(SupprimerCommune, nameof(SupprimerCommuneCommand)));

    private async Task SupprimerCommune()
    {
        // If the user cancels, the method returns before anything is sent.
        bool confirmer = await UserDialogsExtensions.ConfirmAsync(
            $"Supprimer définitivement {Commune.CommNom} ({Commune.CommuneID}) et ses codes postaux ?",
            "Supprimer la commune",
            "Supprimer",
            "Annuler");

        if (!confirmer)
        {
            return;
        }

        // The loading indicator is closed before the result is checked, so it is closed on both
        // the success path and the failure path.
        UserDialogsExtensions.ShowLoading("Suppression");
        ResultatGestionCommuneDTO resultat = await CommuneService.SupprimerPourGestion(Commune.CommuneID);
        await UserDialogsExtensions.EndingLoading();

        // A null result, or a Succes that is false or null, counts as failure. A missing message
        // falls back to a generic text.
        if (resultat?.Succes != true)
        {
            await UserDialogsExtensions.AlertAsync(resultat?.Message ?? "L'opération n'a pas abouti.", "Suppression impossible", "Ok");
            return;
        }

        // On success, the detail screen's cache is updated for this commune ID with null, then the
        // toast shows, and the parent reload runs last.
        GestionCommunesDetailViewModel.MettreAJourCache(Commune.CommuneID, null);
        UserDialogsExtensions.Toast(resultat.Message, UserDialogsExtensions.eToastType.Ok);
        await Parent.LoadCommunes();
    }
}
