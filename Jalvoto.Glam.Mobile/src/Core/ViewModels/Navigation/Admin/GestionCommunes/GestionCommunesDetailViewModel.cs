/*
 * Drives the admin detail form for one commune held in Business. It edits the INSEE code, the name
 * and the list of postal codes, then creates, saves, merges or deletes the commune through
 * ApiCommuneService. Initialize must run first: it creates the service, sets the creation flag and
 * calls InitialiserFiche, which rebuilds the postal-code collection and the action buttons. Each
 * server result passes through TraiterRefus; on success MettreAJourCache rewrites the local
 * commune cache. A separate merge panel works as a chain: OuvrirFusion loads the candidate
 * targets, TexteRechercheCible filters them, and CommuneCible enables confirmation.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;

/// <summary>
/// Détail d'une commune
/// </summary>
[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes.GestionCommunesDetailView")]
public class GestionCommunesDetailViewModel : BaseViewModel<CommuneGestionDTO>
{
    /// <summary>
    /// Below three characters, the search text leaves the displayed target list as it was.
    /// </summary>
    private const int NB_CARACTERES_MIN_RECHERCHE_CIBLE = 3;
    /// <summary>
    /// Caps the filtered target list at 50 entries, however many candidates match.
    /// </summary>
    private const int NB_MAX_COMMUNES_CIBLES = 50;

    /// <summary>
    /// Assigned in Initialize and null before it, so every command that calls the API depends on
    /// Initialize having run.
    /// </summary>
    private ApiCommuneService CommuneService;

    private bool _EnCreation;
    private ObservableCollection<string> _CodesPostaux;
    private string _NouveauCodePostal;
    private bool _EstFusionVisible;
    private string _TexteRechercheCible;
    private ComboBoxHelper.ElementListeCommune _CommuneCible;

    /// <summary>
    /// Full candidate list loaded by OuvrirFusion and used only as the filter source;
    /// ListeCommunesCibles holds the filtered subset the view shows.
    /// </summary>
    List<ComboBoxHelper.ElementListeCommune> CommunesCiblesPossibles = [];
    private List<ComboBoxHelper.ElementListeCommune> _ListeCommunesCibles = [];

    #region Initialise et recupere les objets passes en parametre
    public override async Task Initialize()
    {
        await base.Initialize();

        CommuneService = new ApiCommuneService();
        // A null or empty CommuneID marks a commune that does not exist yet.
        EnCreation = String.IsNullOrEmpty(Business.CommuneID);

        InitOnglets(["Informations"]);

        InitialiserFiche();
    }

    private void InitialiserFiche()
    {
        // Builds a separate collection from the business list, so add and remove act locally until
        // SaveBusiness writes it back; a null list becomes empty.
        CodesPostaux = new ObservableCollection<string>(Business.CodesPostaux ?? new List<string>());
        // Any add or remove marks the form as modified; the handler is attached to each newly
        // built collection.
        CodesPostaux.CollectionChanged += (s, e) => IsMajEnCours = true;

        EstFusionVisible = false;

        // The enabled flags are read once here, which is why InitialiserFiche runs again after a
        // save or merge to refresh them.
        InitBoutons([
            new Tuple<string, bool, Action>("Fusionner dans…", !EnCreation, OuvrirFusion),
            new Tuple<string, bool, Action>("Supprimer", PeutSupprimer, () => SupprimerCommand.Execute())]);

        // Clears the modified flag so a freshly loaded or saved record starts out unchanged.
        IsMajEnCours = false;

        // These properties read Business directly, so the view is told to refresh them whenever
        // Business may have been replaced.
        RaisePropertyChanged(() => CodeInsee);
        RaisePropertyChanged(() => Nom);
        RaisePropertyChanged(() => TitreFiche);
        RaisePropertyChanged(() => LibelleRattachements);
        RaisePropertyChanged(() => EstSuppressionBloquee);
    }
    #endregion

    #region Propriétés

    public bool EnCreation
    {
        get => _EnCreation;
        set => SetProperty(ref _EnCreation, value);
    }

    /// <summary>
    /// For example, name "Lyon" with ID "69123" gives "Lyon (69123)".
    /// </summary>
    public string TitreFiche => EnCreation
        ? "Nouvelle commune"
        : $"{Business.CommNom} ({Business.CommuneID})";

    public string CodeInsee
    {
        get => Business.CommuneID;
        set
        {
            if (Business.CommuneID != value)
            {
                // The raw value is compared before normalising; for example, " 2a004 " is stored
                // as "2A004".
                Business.CommuneID = value?.Trim().ToUpper();
                IsMajEnCours = true;
                RaisePropertyChanged(() => CodeInsee);
            }
        }
    }

    public string Nom
    {
        get => Business.CommNom;
        set
        {
            if (Business.CommNom != value)
            {
                Business.CommNom = value;
                IsMajEnCours = true;
                RaisePropertyChanged(() => Nom);
            }
        }
    }

    public ObservableCollection<string> CodesPostaux
    {
        get => _CodesPostaux;
        set => SetProperty(ref _CodesPostaux, value);
    }

    public string NouveauCodePostal
    {
        get => _NouveauCodePostal;
        set => SetProperty(ref _NouveauCodePostal, value);
    }

    public string LibelleRattachements => EnCreation
        ? ""
        : $"Rattachée à {Business.NbEtablissements} établissement(s), {Business.NbPrestataires} prestataire(s) et {Business.NbOrganismes} organisme(s).";

    /// <summary>
    /// In creation mode both flags are false; otherwise exactly one of them is true, depending on
    /// EstUtilisee.
    /// </summary>
    public bool PeutSupprimer => !EnCreation && !Business.EstUtilisee;
    public bool EstSuppressionBloquee => !EnCreation && Business.EstUtilisee;
    #endregion

    #region Fusion

    public bool EstFusionVisible
    {
        get => _EstFusionVisible;
        set => SetProperty(ref _EstFusionVisible, value);
    }

    public List<ComboBoxHelper.ElementListeCommune> ListeCommunesCibles
    {
        get => _ListeCommunesCibles;
        set => SetProperty(ref _ListeCommunesCibles, value);
    }

    public string TexteRechercheCible
    {
        get => _TexteRechercheCible;
        set
        {
            if (_TexteRechercheCible != value)
            {
                SetProperty(ref _TexteRechercheCible, value);

                // A null value yields a null length, so the filter is skipped. The name match
                // ignores case, but the ID prefix match is case-sensitive: "Lyo" matches "Lyon",
                // and "691" matches IDs starting with 691.
                if (value?.Length >= NB_CARACTERES_MIN_RECHERCHE_CIBLE)
                {
                    ListeCommunesCibles = CommunesCiblesPossibles
                        .Where(x => x.Libelle.ToLower().Contains(value.ToLower())
                            || x.CommuneID.StartsWith(value))
                        .Take(NB_MAX_COMMUNES_CIBLES)
                        .ToList();
                }
            }
        }
    }

    public ComboBoxHelper.ElementListeCommune CommuneCible
    {
        get => _CommuneCible;
        set
        {
            // ApercuFusion and PeutConfirmerFusion are computed from the target, so they are
            // refreshed on every assignment.
            SetProperty(ref _CommuneCible, value);
            RaisePropertyChanged(() => ApercuFusion);
            RaisePropertyChanged(() => PeutConfirmerFusion);
        }
    }

    public bool PeutConfirmerFusion => !EnCreation && !String.IsNullOrEmpty(CommuneCible?.CommuneID);

    public string ApercuFusion
    {
        get
        {
            if (!PeutConfirmerFusion)
                return "Choisissez la commune nouvelle (au moins 3 caractères : nom, code postal ou code Insee).";

            var nomDestination = CommuneCible.LibelleCommune;

            //Les codes postaux déjà présents dans la commune de destination
            var codesPostauxDestination = CacheManager.Cache.LesCommunes
                .Where(x => x.ID == CommuneCible.CommuneID)
                .Select(x => x.CodePostal)
                .ToList();

            // Reads the saved Business list, not unsaved edits in CodesPostaux. Except returns
            // distinct codes missing from the target; for example, source {69001, 69002} against
            // target {69002} gives "69001".
            var codesPostauxAjoutes = (Business.CodesPostaux ?? new List<string>())
                .Except(codesPostauxDestination)
                .ToList();

            return $"{Business.CommNom} ({Business.CommuneID}) va être fusionnée dans {nomDestination} ({CommuneCible.CommuneID}) :\n" +
                   $"• {Business.NbEtablissements} établissement(s), {Business.NbPrestataires} prestataire(s) et {Business.NbOrganismes} organisme(s) seront rattachés à {nomDestination} ;\n" +
                   $"• code(s) postal(aux) ajouté(s) à {nomDestination} : {(codesPostauxAjoutes.Any() ? String.Join(", ", codesPostauxAjoutes) : "aucun, déjà présents")} ;\n" +
                   $"• {Business.CommNom} sera supprimée et ne sera plus proposée en saisie.\n"
                   + "Les factures déjà émises ne sont pas modifiées.";
        }
    }

    void OuvrirFusion()
    {
        // Drops entries without an ID, and drops the commune itself so it cannot be merged into
        // itself.
        CommunesCiblesPossibles = ComboBoxHelper.GetCommunes()
            .Where(x => !String.IsNullOrEmpty(x.CommuneID) && x.CommuneID != Business.CommuneID)
            .ToList();
        
        ListeCommunesCibles = [];
        // Writes the backing field directly to bypass the setter's filtering, then notifies the
        // view by hand.
        _TexteRechercheCible = null;
        RaisePropertyChanged(() => TexteRechercheCible);
        
        // Going through the property also refreshes the preview and the confirm state.
        CommuneCible = null;
        EstFusionVisible = true;
    }
    #endregion

    #region Commands

    /// <summary>
    /// The getter builds a new command instance on every read.
    /// </summary>
    public IMvxCommand AjouterCodePostalCommand => new MvxAsyncCommand(() => SafeExecuteAsync(AjouterCodePostal));

    private async Task AjouterCodePostal()
    {
        var codePostal = NouveauCodePostal?.Trim();

        // The trimmed text must be exactly five digits; "7500" or "75 001" shows the alert and
        // adds nothing.
        if (String.IsNullOrEmpty(codePostal) || !RegexCodePostal.IsMatch(codePostal))
        {
            await UserDialogsExtensions.AlertAsync("Le code postal doit comporter 5 chiffres.", "Code postal");
            return;
        }

        // A duplicate is ignored without a message, and the input is cleared either way.
        if (!CodesPostaux.Contains(codePostal))
            CodesPostaux.Add(codePostal);

        NouveauCodePostal = null;
    }

    public IMvxCommand RetirerCodePostalCommand => new MvxCommand<string>(codePostal =>
    {
        CodesPostaux.Remove(codePostal);
    });

    public IMvxCommand EnregistrerCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await SaveBusiness()));

    public async override Task<bool> SaveBusiness()
    {
        // Pushes the local postal-code edits into Business before it is sent.
        Business.CodesPostaux = CodesPostaux.ToList();

        UserDialogsExtensions.ShowLoading("Enregistrement");

        var resultat = EnCreation
            ? await CommuneService.CreerPourGestion(Business)
            : await CommuneService.EnregistrerPourGestion(Business);

        // The loader is closed before any refusal alert appears.
        await UserDialogsExtensions.EndingLoading();

        if (await TraiterRefus(resultat, "Enregistrement impossible"))
            return false;

        // Cache rows are replaced under the ID returned by the server.
        MettreAJourCache(resultat.Commune.CommuneID, resultat.Commune);
        Business = resultat.Commune;
        // After a creation, later saves go through EnregistrerPourGestion instead of
        // CreerPourGestion.
        EnCreation = false;

        InitialiserFiche();
        UserDialogsExtensions.Toast(resultat.Message, UserDialogsExtensions.eToastType.Ok);
        return true;
    }

    public IMvxCommand AnnulerFusionCommand => new MvxCommand(() => EstFusionVisible = false);

    public IMvxCommand FusionnerCommand => new MvxAsyncCommand(() => SafeExecuteAsync(Fusionner));

    private async Task Fusionner()
    {
        // Returns silently when no target is selected or the commune is not yet created.
        if (!PeutConfirmerFusion)
            return;

        var confirmation = await UserDialogsExtensions.ConfirmAsync(ApercuFusion + "\n\nCette opération est irréversible.", "Fusionner les communes", "Fusionner", "Annuler");

        if (!confirmation)
            return;

        UserDialogsExtensions.ShowLoading("Fusion");

        var resultat = await CommuneService.FusionnerPourGestion(new FusionCommuneDTO
        {
            CommuneSourceID = Business.CommuneID,
            CommuneCibleID = CommuneCible.CommuneID
        });

        await UserDialogsExtensions.EndingLoading();

        if (await TraiterRefus(resultat, "Fusion impossible"))
            return;

        // The source rows are dropped, and the target is rebuilt from the returned commune. The
        // form then shows the target commune instead of the source.
        MettreAJourCache(Business.CommuneID, null);
        MettreAJourCache(resultat.Commune.CommuneID, resultat.Commune);

        UserDialogsExtensions.Toast(resultat.Message, UserDialogsExtensions.eToastType.Ok);

        Business = resultat.Commune;
        InitialiserFiche();
    }

    public IMvxCommand SupprimerCommand => new MvxAsyncCommand(() => SafeExecuteAsync(Supprimer));

    private async Task Supprimer()
    {
        if (!PeutSupprimer)
            return;

        var confirmation = await UserDialogsExtensions.ConfirmAsync($"Supprimer définitivement {Business.CommNom} ({Business.CommuneID}) et ses codes postaux ?", "Supprimer la commune", "Supprimer", "Annuler");

        if (!confirmation)
            return;
        
        // Captured before the call so the cache removal uses the ID that was deleted.
        var idASupprimer = Business.CommuneID;
        UserDialogsExtensions.ShowLoading("Suppression");

        var resultat = await CommuneService.SupprimerPourGestion(idASupprimer);

        await UserDialogsExtensions.EndingLoading();

        if (await TraiterRefus(resultat, "Suppression impossible"))
            return;

        MettreAJourCache(idASupprimer, null);
        UserDialogsExtensions.Toast(resultat.Message, UserDialogsExtensions.eToastType.Ok);
        // Clears the modified flag before navigating back.
        IsMajEnCours = false;

        await ApplicationViewModel.Instance.NavigateBack();
    }
    #endregion

    #region Méthodes privées

    private static async Task<bool> TraiterRefus(ResultatGestionCommuneDTO resultat, string titre)
    {
        // A null result or Succes false counts as a refusal. The method alerts with the server
        // message or a default text, then returns true so the caller stops.
        if (resultat?.Succes ?? false)
            return false;

        await UserDialogsExtensions.AlertAsync(resultat?.Message ?? "L'opération n'a pas abouti.", titre);
        return true;
    }

    /// <summary>
    /// Reporte le changement dans le cache des communes : les entrées de la commune sont retirées
    /// puis recréées pour chacun de ses codes postaux, et le cache est sérialisé.
    /// </summary>
    public static void MettreAJourCache(string communeId, CommuneGestionDTO commune)
    {
        var lesCommunes = CacheManager.Cache.LesCommunes;

        // Removes every row for the ID; with a null commune, that removal is the whole update, as
        // after a delete or merge.
        lesCommunes.RemoveAll(x => x.ID == communeId);

        // Adds one row per postal code, so a commune with no postal codes leaves no row in the
        // cache.
        if (commune != null)
            lesCommunes.AddRange(commune.CodesPostaux.Select(cp => new CInfoCommune
            {
                ID = commune.CommuneID,
                Nom = commune.CommNom,
                CodePostal = cp
            }));

        CacheManager.OfflineSerialize();
    }

    /// <summary>
    /// Anchored at both ends, so only exactly five digits match.
    /// </summary>
    static readonly Regex RegexCodePostal = new(@"^\d{5}$");
    #endregion
}
