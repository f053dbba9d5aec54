/*
 * Keeps a visit result in memory for the engine tests, with no screen or storage behind it.
 * Criteria are created on first request from a grid function and keyed by number, while
 * sub-criteria are kept in a separate table under number plus suffix. The engine writes its
 * criterion and point totals and its surfaces onto the settable properties. Questions are likewise
 * created on first typed request. The notification, navigation and dialog members do nothing, so
 * only the data the engines read and write is kept.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Tests.Moteur;

/// <summary>
/// A visit's result as the visit screens hold it (IResultat), kept in memory for the engine tests:
/// criteria and questions are made on first use and bound to the engine's grid.
/// </summary>
public class ResultatDeTest : IResultat
{
    /// <summary>
    /// Turns a criterion number into its grid Critere; used only for main criteria, never for
    /// sub-criteria.
    /// </summary>
    private readonly Func<int, Critere> _grille;

    public ResultatDeTest(int categorie, Func<int, Critere> grille = null)
    {
        Categorie = categorie;
        // Without a grid, a criterion gets a Critere carrying only its number.
        _grille = grille ?? (n => new Critere { Numero = n });
    }

    public int Categorie { get; set; }
    public List<IPiece> Pieces { get; } = new();
    public Dictionary<int, IInfoCritere> Criteres { get; set; } = new();
    public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; } = new();
    /// <summary>
    /// Keyed by number and suffix joined, e.g. 12 and "a" give "12a"; kept apart so GetAllCriteres
    /// never returns sub-criteria.
    /// </summary>
    private readonly Dictionary<string, IInfoCritere> _sousCriteres = new();
    public IVisite Visite { get; } = new VisiteDeTest();
    public string SuiviAdmin_DateEmissionDoc { get; set; }
    public string SuiviAdmin_DateCreation { get; set; }

    /// <summary>
    /// Criterion and point totals, filled in by the engine's result computation.
    /// </summary>
    public int NbCriteresObligatoires { get; set; }
    public int NbCriteresObligatoiresPossibles { get; set; }
    public int NbPointsObligatoires { get; set; }
    public int NbPointsObligatoiresPossibles { get; set; }
    public int NbCriteresOptionnels { get; set; }
    public int NbCriteresOptionnelsPossibles { get; set; }
    public int NbPointsOptionnels { get; set; }
    public int NbPointsOptionnelsPossibles { get; set; }
    /// <summary>
    /// Surfaces written by the engines when rooms change.
    /// </summary>
    public double? SurfaceHabitable { get; set; }
    public double? SurfaceMeuble { get; set; }
    public double? SurfaceReference { get; set; }
    public double? SurfaceReferenceAvecTolerance10 { get; set; }
    public double? SurfaceReferencePlus100Pourcent { get; set; }
    public double? SurfaceReferencePlus25Pourcent { get; set; }
    public double? SurfaceReferencePlus50Pourcent { get; set; }
    public double? SurfaceReferencePlus75Pourcent { get; set; }

    /// <summary>
    /// Returns a stored main criterion when there is no suffix; otherwise it creates the criterion,
    /// as a float value for criterion 57 and as yes/no for all others.
    /// </summary>
    public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
        => string.IsNullOrEmpty(suffix) && Criteres.TryGetValue(numeroCritere, out var critere) ? critere
        : numeroCritere == 57 ? GetInfoCritere<float>(numeroCritere, suffix) : GetInfoCritere<bool>(numeroCritere, suffix);

    public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
    {
        // A suffixed request always goes to the sub-criterion table, even when a main criterion
        // has the same number.
        if (!string.IsNullOrEmpty(suffix))
        {
            var cle = numeroCritere + suffix;
            // Sub-criteria are built from a bare Critere, not through the grid, so they carry none
            // of the grid's data.
            if (!_sousCriteres.ContainsKey(cle)) _sousCriteres[cle] = new InfoCritereDeTest<TValue>(new Critere { Numero = numeroCritere });
            return (IInfoCritere<TValue>)_sousCriteres[cle];
        }
        // Created once; later requests for the same number must use the same TValue, or the cast
        // below throws.
        if (!Criteres.ContainsKey(numeroCritere)) Criteres[numeroCritere] = new InfoCritereDeTest<TValue>(_grille(numeroCritere));
        return (IInfoCritere<TValue>)Criteres[numeroCritere];
    }

    /// <summary>
    /// Replaces any criterion already stored under that number.
    /// </summary>
    public void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere) => Criteres[numeroCritere] = infoCritere;

    public IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
    {
        // Created on first typed request; if a question was stored under another TValue, the 'as'
        // cast yields null.
        if (!Questions.ContainsKey(typeQuestion)) Questions[typeQuestion] = new InfoQuestionDeTest<TValue> { Type = typeQuestion };
        return Questions[typeQuestion] as IInfoQuestion<TValue>;
    }

    /// <summary>
    /// Never creates a question and ignores the suffix, so an unknown question gives null.
    /// </summary>
    public IInfoQuestion GetInfoQuestion(eQuestion typeQuestion, string suffix = "")
        => Questions.TryGetValue(typeQuestion, out var q) ? q : null;

    public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion) => Questions[typeQuestion] = infoQuestion;
    /// <summary>
    /// A fresh list of the main criteria; sub-criteria are not included.
    /// </summary>
    public List<IInfoCritere> GetAllCriteres() => Criteres.Values.ToList();

    public IPiece AjouterPiece(int id)
    {
        // The new room carries only its Id; callers set the rest.
        var piece = new Piece { Id = id };
        Pieces.Add(piece);
        return piece;
    }

    /// <summary>
    /// Always a new empty list, so no criterion is tied to a room here.
    /// </summary>
    public List<IInfoCritere> GetCriteres(IPiece piece) => new();

    /// <summary>
    /// The members from here on are fixed answers or do nothing, except room removal and the
    /// composite calculation below.
    /// </summary>
    public eTypeVisite TypeVisite => default;
    public bool CanEdit => true;
    public bool EstModifiable => true;
    public bool AvecNotification { get; set; }
    public Guid? VisiteIDSelectionne() => null;
    public void ActualiserResultat() { }
    public void NotifierChangementContenuVisite() { }
    public void NotifierChangementPiece(IPiece piece, bool changementTypePiece = false) { }
    public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true) { }
    public void NotifierChangementQuestion(eQuestion typeQuestion, bool notifierVM = true) { }
    public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece) { }
    public void SelectOngletPieceAInspecter(IPiece pieceViewModel) { }
    public void SupprimerPiece(IPiece pieceVM) => Pieces.Remove(pieceVM);
    public void OpenInfoCritere0(IInfoCritere critereViewModel) { }
    public void OpenSaisieCommentaire(IInfoCritere critereViewModel) { }
    public void OpenSaisieAide(IInfoCritere critereViewModel) { }
    public void ResetScroll() { }
    public void OnSousValeurChanged(int numero) { }
    public void TraiterChangementStatut(IInfoCritere critere, eStatutCritere ancienStatut) { }
    public bool PieceVisible(IPiece piece, IResultat res) => true;
    /// <summary>
    /// Always reports that no composite value was computed.
    /// </summary>
    public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
    {
        calculEffectue = false;
        return false;
    }
    public Task UpdateIsMaj(bool value) => Task.CompletedTask;
}

/// <summary>
/// A visit with plain settable fields and no main visit.
/// </summary>
public class VisiteDeTest : IVisite
{
    public bool EtatEstTermine { get; set; }
    public DateTime? VisiDate { get; set; }
    public bool? SurfaceMinimaleRespectee { get; set; }
    public IVisite VisitePrincipale => null;
}

/// <summary>An answered criterion; for a yes/no criterion the value is the result.</summary>
public class InfoCritereDeTest<TValue> : IInfoCritere<TValue> where TValue : struct
{
    public InfoCritereDeTest(Critere critere) => Critere = critere;

    public Critere Critere { get; set; }
    public eStatutCritere Statut { get; set; }
    /// <summary>
    /// Points come from the grid Critere, so a criterion's worth depends on the grid function that
    /// made it.
    /// </summary>
    public int NbPoints => Critere.NbPoints;
    public int PointsObtenus { get; set; }
    public bool? Resultat { get; set; }
    public bool? ResultatPourAffichage { get; set; }
    public int Numero => Critere.Numero;
    public string Commentaire { get; set; }
    public bool EstExclu { get; set; }
    public bool EstCommun => false;
    public bool EstModifie { get; set; }
    public List<IInfoCritere> CriteresMineurs { get; set; }
    public List<IInfoCritere> CriteresMajeurs { get; set; }
    public List<IInfoCritere> CriteresComposites { get; set; }
    public IPiece Piece { get; set; }
    public string ValeurAsString { get; set; }
    public string AutresObservations { get; set; }
    private TValue? _valeur;
    /// <summary>
    /// Setting a yes/no value also sets Resultat (true gives true, null gives null); other value
    /// types leave Resultat alone, and setting Resultat never changes Valeur.
    /// </summary>
    public TValue? Valeur
    {
        get => _valeur;
        set
        {
            _valeur = value;
            if (typeof(TValue) == typeof(bool)) Resultat = (bool?)(object)value;
        }
    }
    public void OnValeurChanged() { }
    public void OnSousValeurChanged() { }
}

/// <summary>
/// Holds a question's typed answer and its text form as separate, unlinked values.
/// </summary>
public class InfoQuestionDeTest<TValue> : IInfoQuestion<TValue> where TValue : struct
{
    public Question Question { get; set; }
    public string ResultatAsString { get; set; }
    public eQuestion Type { get; set; }
    public bool EstModifie { get; set; }
    public TValue? Resultat { get; set; }
}
