/*
 * View model for the result screen of a CHR visit. The constructor chooses API or local data
 * managers, keeps the visit engine, and builds the criterion models. It then starts loading data
 * in the background without waiting for it. InitCriteres links each numbered criterion property to
 * its engine criterion and sets its status for the current category. InitVersions fills Versions
 * with the visit's versions, ordered by version number.
 */
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using static Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Newtonsoft.Json.Linq;
using Color = System.Drawing.Color;
using Environment = System.Environment;
using static Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites.CritereViewModel;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

/// <summary>
/// Représente le ViewModel du résultat d'une visite CHR.
/// </summary>
[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisiteCHRView")]
public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
{
    #region Private field
    private readonly IVisiteManager VisiteManager;
    private readonly IMeubleManager MeubleManager;
    private Meuble _Meuble;
    private Visite _Visite;
    protected List<IPiece> _pieces;
    private CInfoCommune _Commune;
    private double? _SurfaceReference;
    private double? _SurfaceMeuble;
    private CritereViewModel _CurrentCritereViewModel;
    private string _TexteCommentaire;
    private bool _TexteCommentaireVisible;
    private bool _TexteAideVisible;
    private bool _IsSaisieCommentaireVisible;
    private bool _IsSuiviAdminVisible;
    private bool _IsGeneraliteVisible;
    private bool _IsLesPiecesVisible;
    private bool _IsLesEspacesCommunVisible;
    private bool _IsGrilleDeControleVisible;
    private bool _IsResultatVisible;
    private ObservableCollection<ElementListeVersionCHRViewModel> _versions;
    private List<ChapitreViewModel> _ListeChapitresEspaceCommuns;
    private ElementListeInt _GC_Chambre_Selectionnee;
    private ObservableCollection<IInfoCritere> _grilleDeControle_LesCriteres;
    private string _currentSortColumn;
    private PieceViewModel _PieceSelectionnee;
    private List<ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;
    private ElementListeTechnicien _SuiviAdmin_TechnicienSelectionne;
    /// <summary>
    /// Each sortable column keeps its own direction flag, and every flag starts ascending.
    /// </summary>
    private bool _isIntituleSortAscending = true;
    private bool _isStatutSortAscending = true;
    private bool _isValidationSortAscending = true;
    private bool _isCommentaireSortAscending = true;
    private bool _isAutresObservationsSortAscending = true;
    #endregion

    #region Private properties
    private VisiteMoteur VisiteMoteur { get; set; }
    private VisiteViewModel VisiteViewModel { get; set; }
    /// <summary>
    /// Every criterion lookup goes through this shared engine instance, so criterion and
    /// sub-criterion data are the same for every instance of this view model.
    /// </summary>
    private CMoteurCHR InstanceMoteur => CMoteurCHR.Instance;

    #endregion

    #region Construteurs
    public ResultatVisiteCHRViewModel()
    {

    }

    public ResultatVisiteCHRViewModel(VisiteMoteur visiteMoteur)
    {
        LaVisite = visiteMoteur;

        // The API managers are the default, and both are replaced together in local mode, so
        // visits and furniture always come from the same source.
        VisiteManager = new ApiVisiteManager();
        MeubleManager = new ApiMeubleManager();
        if (ApplicationViewModel.Instance.IsLocal)
        {
            VisiteManager = new LocalVisiteManager();
            MeubleManager = new LocalMeubleManager();
        }

        VisiteMoteur = visiteMoteur;

        InitCritereModel();
        // The returned task is discarded, so the constructor returns before InitDonnees finishes
        // and the data may not be loaded yet when the view first binds.
        _ = SafeExecuteAsync(InitDonnees, nameof(InitDonnees));
        IsSuiviAdminVisible = true;

        IsMajEnCours = false;
    }
    #endregion
    #region Properties

    public Meuble Meuble
    {
        get => _Meuble; set
        {
            if (_Meuble != value)
            {
                SetProperty(ref _Meuble, value);
            }
        }
    }
    #endregion
    #region Private methods
    private void InitCriteres()
    {
        var lesCriteres = InstanceMoteur.Criteres.ToList();
        // This prefix filter also catches unrelated properties whose names start with C; the exact
        // name match in the loop keeps only the numbered ones.
        var properties = GetType().GetProperties().Where(p => p.Name.StartsWith("C")).ToList();

        // Criteria are numbered 1 to 243 and each number must match a property named "C" plus the
        // number on three digits (C001..C243); First throws if any number has no matching property.
        for (int i = 1; i <= 243; i++)
        {
            var critereModel = (IInfoCritere)properties.First(p => p.Name == $"C{i:000}").GetValue(this);
            critereModel.Critere = lesCriteres.FirstOrDefault(x => x.Numero == i);
            // The status is read from the criterion's per-category table using this view model's
            // Categorie, so the same criterion can start with different statuses in different
            // categories.
            critereModel.Statut = critereModel.Critere.StatutParCategorie[Categorie];
            SetInfoCritere(i, critereModel);
        }
    }

    private CritereOuiNonViewModel[] InitSousCritereModel(int numero)
    {
        // A criterion number with no sub-criterion texts gets an empty array, so callers never
        // receive null.
        if (!InstanceMoteur._TextesSousCriteres.ContainsKey(numero)) return Array.Empty<CritereOuiNonViewModel>();

        // Each sub-criterion text becomes a yes/no model with number 0, shown without a number or
        // a result colour.
        return InstanceMoteur._TextesSousCriteres[numero].Select(x => new CritereOuiNonViewModel(0, this, true)
        {
            LibelleCourt = x,
            AfficherNumero = false,
            AfficherCouleurResultat = false,
        }).ToArray();
    }
    #endregion
    #region Init
    public async Task InitVersions()
    {
        // Prefers the confirmed reference ID and falls back to the provisional one when the
        // confirmed ID is null or Guid.Empty, so a visit that has not yet received a final ID still
        // resolves its reference.
        var id = VisiteViewModel.Visite.VisiteReferenceID != null && VisiteViewModel.Visite.VisiteReferenceID != Guid.Empty ? VisiteViewModel.Visite.VisiteReferenceID : VisiteViewModel.Visite.VisiteReferenceIDProvisoire;
        // The visit ID falls back to its provisional value only when the confirmed one is
        // Guid.Empty.
        var id2 = VisiteViewModel.Visite.VisiteID != Guid.Empty ? VisiteViewModel.Visite.VisiteID : VisiteViewModel.Visite.VisiteIDProvisoire;
        // The visit ID is used only when both reference IDs give nothing. For example, with an
        // empty confirmed reference and a null provisional reference, id is null, so versions are
        // fetched by visit ID.
        var versions =  id != null ? await VisiteManager.GetVersions(Meuble, id.Value) : await VisiteManager.GetVersions(Meuble, id2);

        // Versions are sorted ascending by VisiVersion, so the list runs from the oldest to the
        // newest version.
        var liste = versions.Select(x => new ElementListeVersionCHRViewModel(this, x)).OrderBy(x => x.VisiVersion).ToList();
        // With no stored versions, the list gets a single entry built from the current visit
        // engine, so Versions is never empty.
        if (!liste.Any())
            liste.Add(new ElementListeVersionCHRViewModel(this, VisiteMoteur));
        Versions = new ObservableCollection<ElementListeVersionCHRViewModel>(liste);
    }
    #endregion
}
