/*
 * Defines the contract a visit result offers to the engine: score counters, surfaces, maps of
 * criteria and questions, rooms, and hooks for notifications and screens. Members with a default
 * body can be left out by an implementer. Reading such a member through the interface then gives
 * 0, null or an empty list, and writing to it through the interface is dropped. Members without a
 * body must be written by every implementing class.
 */
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Moteur.Models
{
    public interface IResultat
    {
        // The members with a body below are the ones a grid's result may not have (the CHR and
        // Accueil Vélo results have no score counters, derived surfaces or rooms to notify): such a
        // result keeps no value for them and ignores their notifications.
        eTypeVisite TypeVisite => eTypeVisite.Classement;
        IVisite Visite { get; }

        /// <summary>
        /// Because the default setter discards the value, code that sets a counter and then reads
        /// it back through the interface gets 0 unless the class implements the counter.
        /// </summary>
        int NbCriteresObligatoires { get => 0; set { } }
        int NbCriteresObligatoiresPossibles { get => 0; set { } }
        int NbPointsObligatoires { get => 0; set { } }
        int NbPointsObligatoiresPossibles { get => 0; set { } }
        int NbCriteresOptionnels { get => 0; set { } }
        int NbCriteresOptionnelsPossibles { get => 0; set { } }
        int NbPointsOptionnels { get => 0; set { } }
        int NbPointsOptionnelsPossibles { get => 0; set { } }

        bool CanEdit { get; }
        bool EstModifiable { get; }
        bool AvecNotification { get; set; }
        int Categorie { get; }

        List<IPiece> Pieces { get; }

        /// <summary>
        /// Criteria are keyed by criterion number and questions by eQuestion; both setters allow
        /// the whole map to be replaced at once.
        /// </summary>
        Dictionary<int, IInfoCritere> Criteres { get; set; }
        Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }

        Guid? VisiteIDSelectionne();

        double? SurfaceHabitable { get => null; set { } }
        /// <summary>
        /// Unlike the surfaces around them, these two have no default, so every result must store
        /// them itself.
        /// </summary>
        double? SurfaceMeuble { get; set; }
        double? SurfaceReference { get; set; }
        double? SurfaceReferenceAvecTolerance10 { get => null; set { } }
        double? SurfaceReferencePlus100Pourcent { get => null; set { } }
        double? SurfaceReferencePlus25Pourcent { get => null; set { } }
        double? SurfaceReferencePlus50Pourcent { get => null; set { } }
        double? SurfaceReferencePlus75Pourcent { get => null; set { } }


        IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "");
        IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "")
            where TValue : struct;

        void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere);

        IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion)
            where TValue : struct;
        IInfoQuestion GetInfoQuestion(eQuestion typeQuestion, string suffix = "");

        void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion);

        List<IInfoCritere> GetAllCriteres();

        void ActualiserResultat();

        /// <summary>
        /// The default returns null, so a caller adding a room must handle a result that cannot add
        /// one.
        /// </summary>
        IPiece AjouterPiece(int id) => null;

        void NotifierChangementContenuVisite();

        void NotifierChangementPiece(IPiece piece, bool changementTypePiece = false) { }
        void NotifierChangementCritere(int numeroCritere, bool notifierVM = true);

        void NotifierChangementQuestion(eQuestion typeQuestion, bool notifierVM = true) { }

        string SuiviAdmin_DateEmissionDoc { get => null; set { } }
        string SuiviAdmin_DateCreation { get; }

        /// <summary>
        /// The default builds a new empty list on each call, so a caller can change the returned
        /// list without affecting the result.
        /// </summary>
        List<IInfoCritere> GetCriteres(IPiece piece) => new List<IInfoCritere>();

        void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece);

        void SelectOngletPieceAInspecter(IPiece pieceViewModel) { }

        void SupprimerPiece(IPiece pieceVM);

        void OpenInfoCritere0(IInfoCritere critereViewModel) { }

        void OpenSaisieCommentaire(IInfoCritere critereViewModel);
        void OpenSaisieAide(IInfoCritere critereViewModel);

        void ResetScroll() { }

        void OnSousValeurChanged(int numero);

        void TraiterChangementStatut(IInfoCritere critere, eStatutCritere ancienStatut);

        bool PieceVisible(IPiece piece, IResultat res);

        /// <summary>
        /// When the caller omits modeET, it is true.
        /// </summary>
        bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true);

        /// <summary>
        /// UpdateIsMaj returns a Task, so a caller must await it to know the update has finished.
        /// </summary>
        Task UpdateIsMaj(bool value);
    }
}
