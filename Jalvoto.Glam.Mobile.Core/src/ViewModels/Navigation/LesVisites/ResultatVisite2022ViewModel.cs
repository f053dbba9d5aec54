/*
 * Backs the screen for a 2022-type visit, built from an engine-side visit object: it loads the
 * visit's rooms, criteria and question answers into bindable objects and recomputes the result.
 * The constructor chooses API or local managers and then runs its setup steps in a fixed order,
 * ending with InitDonnees. InitDonnees fills the criterion and question dictionaries, rebuilds the
 * room list, copies saved criterion data, groups equipment and service criteria into chapters and
 * refreshes the result. Criteria are found by reflection on properties named C001 to C133, and
 * questions on properties named after eQuestion members, so those property names are part of how
 * the data is wired.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using KellermanSoftware.CompareNetObjects;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisite2022View")]
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat

    {
        #region Attributs
        /// <summary>
        /// Set by the constructor to the same object as _VisiteMoteur, so both references see the
        /// same visit data.
        /// </summary>
        private Visite _LaVisite;
        private int _NbPointsOptionnels;
        private int _NbPointsObligatoires;
        private int _NbPointsObligatoiresPossibles;
        private int _NbPointsOptionnelsPossibles;
        private List<IPiece> _pieces;
        private ObservableCollection<ElementListeVersionViewModel> _versions;
        private List<QuestionOuiNonViewModel> _ListeQuestionsCriteres;
        private double? _SurfaceMeuble;
        private double? _SurfaceReferenceAvecTolerance10;
        private double? _SurfaceHabitable;
        private Meuble _Meuble;
        private CInfoCommune _Commune;
        private CritereViewModel _CurrentCritereViewModel;
        private bool _IsSuiviAdminVisible;
        private bool _IsGeneraliteVisible;
        private bool _IsLesPiecesVisible;
        private bool _IsLesEquipementsVisible;
        private bool _IsLesServicesVisible;
        private bool _IsGrilleDeControleVisible;
        private bool _IsResultatVisible;
        private bool _IsSaisieCommentaireVisible;
        private bool _InfoCritere0Visible;
        private string _TexteCommentaire;
        private bool _TexteCommentaireVisible;
        private bool _TexteAideVisible;
        private ObservableCollection<CritereOuiNonViewModel> _CriteresSurface0;
        private List<ChapitreViewModel> _ListeChapitresEquipements;
        private List<Generalite_ElementComboBoxEtages> _Generalites_ListeEtages;
        private List<GrilleDeControle_ElementComboBoxStatutCritere> _GrilleDeControle_LesStatuts;
        private GrilleDeControle_ElementComboBoxStatutCritere _GrilleDeControle_StatutSelectionne;
        private List<GrilleDeControle_ElementComboBoxResponse> _GrilleDeControle_LesReponses;
        private GrilleDeControle_ElementComboBoxResponse _GrilleDeControle_ReponseSelectionnee;
        private PieceViewModel _PieceSelectionnee;
        private DonneeResultat _Resultat;
        private List<ChapitreViewModel> _ListeChapitresServices;
        private List<ComboBoxHelper.ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;
        private ComboBoxHelper.ElementListeTechnicien _SuiviAdmin_TechnicienSelectionne;
        private List<SuiviAdmin_ElementComboBoxLesClassements> _SuiviAdmin_LesClassements;
        private SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementEnCoursSelectionne;
        private SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementDemandeSelectionne;
        #endregion

        #region Propriétés

        /// <summary>
        /// Plain property with no change notification, unlike the point counters below.
        /// </summary>
        public Visite LaVisite { get => _LaVisite; set => _LaVisite = value; }


        /// <summary>
        /// Fixed value: this view model only handles the 2022 visit type.
        /// </summary>
        public eTypeVisite TypeVisite { get { return eTypeVisite.V2022; } }

        /// <summary>
        /// Keyed by criterion number; InitCriteres fills entries 1 to 133 through SetInfoCritere,
        /// and InitDonnees replaces the dictionary with an empty one before that runs.
        /// </summary>
        public Dictionary<int, IInfoCritere> Criteres { get; set; }

        /// <summary>
        /// Keyed by question type; filled by InitQuestions from matching properties and from
        /// ListeQuestionsCriteres.
        /// </summary>
        public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }


        /// <summary>
        /// Every engine lookup in this class goes through this shared CMoteur2022 instance:
        /// criterion definitions, equipment and service numbers, and labels.
        /// </summary>
        private CMoteur2022 InstanceMoteur { get { return CMoteur2022.Instance; } }

        /// <summary>
        /// Inverse of the application-wide IsLocal flag, which also decides which managers the
        /// constructor creates.
        /// </summary>
        public bool IsNotLocal
        {
            get
            {
                return !ApplicationViewModel.Instance.IsLocal;
            }
        }

        /// <summary>
        /// Engine-side visit that InitDonnees reads rooms, saved criteria and saved questions from;
        /// it is set before any Init method runs.
        /// </summary>
        private VisiteMoteur _VisiteMoteur { get; set; }

        /// <summary>
        /// Set once in InitDonnees from the requested classification, with 1 when none is recorded.
        /// </summary>
        private int _categorie;

        private int _version;
        /// <summary>
        /// Both managers are readonly, so only a constructor can assign them; the parameterless
        /// constructor leaves them null.
        /// </summary>
        private readonly IVisiteManager VisiteManager;
        private readonly IMeubleManager MeubleManager;

        /// <summary>
        /// Read-only here; InitCriteres uses it as the key into each criterion's
        /// StatutParCategorie, so it must be set before that loop runs.
        /// </summary>
        public int Categorie
        {
            get { return _categorie; }
        }

        /// <summary>
        /// These counters are plain auto-properties and raise no change notification, unlike the
        /// NbPoints properties that follow.
        /// </summary>
        public int NbCriteresObligatoires { get; set; }

        public int NbCriteresObligatoiresPossibles { get; set; }

        public int NbCriteresOptionnelsPossibles { get; set; }

        public int NbCriteresOptionnels { get; set; }

        public bool AvecNotification { get; set; }

        /// <summary>
        /// Notifies only when the value actually changes, so rebinding the same total does not
        /// refresh the view.
        /// </summary>
        public int NbPointsOptionnels
        {
            get { return _NbPointsOptionnels; }
            set
            {
                if (_NbPointsOptionnels != value)
                {
                    SetProperty(ref _NbPointsOptionnels, value, nameof(NbPointsOptionnels));
                }
            }
        }

        public int NbPointsObligatoires
        {
            get { return _NbPointsObligatoires; }
            set
            {
                if (_NbPointsObligatoires != value)
                {
                    SetProperty(ref _NbPointsObligatoires, value, nameof(NbPointsObligatoires));
                }
            }
        }

        public int NbPointsObligatoiresPossibles
        {
            get { return _NbPointsObligatoiresPossibles; }
            set
            {
                if (_NbPointsObligatoiresPossibles != value)
                {
                    SetProperty(ref _NbPointsObligatoiresPossibles, value, nameof(NbPointsObligatoiresPossibles));
                }
            }
        }

        /// <summary>
        /// Unlike the three point properties above, this setter calls SetProperty without comparing
        /// the value first.
        /// </summary>
        public int NbPointsOptionnelsPossibles
        {
            get { return _NbPointsOptionnelsPossibles; }
            set
            {
                SetProperty(ref _NbPointsOptionnelsPossibles, value, nameof(NbPointsOptionnelsPossibles));
            }
        }

        /// <summary>
        /// Holds PieceViewModel instances, which InitDonnees casts back to that type when it loads
        /// their criteria.
        /// </summary>
        public List<IPiece> Pieces
        {
            get { return _pieces; }
            set
            {
                if (_pieces != value)
                {
                    SetProperty(ref _pieces, value, nameof(Pieces));
                }
            }
        }

        public ObservableCollection<ElementListeVersionViewModel> Versions
        {
            get { return _versions; }
            set
            {
                if (_versions != value)
                {
                    SetProperty(ref _versions, value, nameof(Versions));
                }
            }
        }

        /// <summary>
        /// Must be non-null before InitQuestions runs, because that method iterates it to register
        /// each entry by its Type.
        /// </summary>
        public List<QuestionOuiNonViewModel> ListeQuestionsCriteres
        {
            get { return _ListeQuestionsCriteres; }
            set
            {
                if (_ListeQuestionsCriteres != value)
                {
                    SetProperty(ref _ListeQuestionsCriteres, value, nameof(ListeQuestionsCriteres));
                    // Raises a second notification through the trace helper, after the one
                    // SetProperty raises.
                    this.RaisePropertyChangedWithTrace(() => ListeQuestionsCriteres);
                }
            }
        }

        /// <summary>
        /// Its answer feeds InitLibellesSuivantCapacite and MiseAJourCriteresCapacite;
        /// InitQuestions registers it only if an eQuestion member has exactly this name.
        /// </summary>
        public QuestionNoteViewModel QGen_Capacites { get; set; }

        public QuestionNoteViewModel QGen_Etage { get; set; }

        public QuestionNoteViewModel QGen_NombrePiecesHabitables { get; set; }

        #endregion

        #region Constructeurs
        /// <summary>
        /// Leaves every manager, dictionary and criterion property unset; only the overload below
        /// runs the initialisation.
        /// </summary>
        public ResultatVisite2022ViewModel()
        {
        }

        /// <summary>
        /// Setup order matters: the init calls run before InitDonnees, and InitDonnees reads the
        /// criterion properties through reflection and casts them to IInfoCritere.
        /// </summary>
        public ResultatVisite2022ViewModel(VisiteMoteur visiteMoteur)
        {
            LaVisite = visiteMoteur;
            // API managers are the default; they are replaced by local ones when the application
            // runs in local mode.
            VisiteManager = new ApiVisiteManager();
            MeubleManager = new ApiMeubleManager();
            if (ApplicationViewModel.Instance.IsLocal)
            {
                VisiteManager = new LocalVisiteManager();
                MeubleManager = new LocalMeubleManager();
            }
            _VisiteMoteur = visiteMoteur;
            // Tab titles handed to InitOnglets.
            var titres = new List<string>() { "Surfaces", "Critères N/A" };

            InitPartieViewModel();
            InitCritereModel();
            InitQuestionModel();
            InitOnglets(titres);

            InitDonnees();
            // InitDonnees is async void, so only the part before its first await is sure to have
            // run here. Its remaining steps may finish after the constructor returns, and an
            // exception thrown there does not reach the caller.
            IsMajEnCours = false;
        }
        #endregion

        #region Méthodes privées
        /// <summary>
        /// Runs the data load in a fixed order. Dictionaries and criteria come first, then
        /// questions, labels and rooms, then saved criterion values, chapters and per-room
        /// criteria. It ends with the capacity update, versions and the result refresh. Later steps
        /// look criteria up in the dictionaries built by the first steps.
        /// </summary>
        private async void InitDonnees()
        {
            Meuble = _VisiteMoteur.Meuble;
            _visiteViewModel = new VisiteViewModel(_VisiteMoteur, this, null);
            // A visit with no requested classification is treated as category 1; for example, a
            // null value gives 1 and a value of 3 gives 3.
            _categorie = (int)(_VisiteMoteur.VisiClassementDemande ?? 1);
            // Same default for the version: a missing version number is treated as 1.
            _version = (int)(_VisiteMoteur.VisiVersion ?? 1);
            Criteres = new Dictionary<int, IInfoCritere>();
            Questions = new Dictionary<eQuestion, IInfoQuestion>();
            _pieces = new List<IPiece>();
            InitCriteres();
            InitQuestions();
            InitLibellesSuivantCapacite();
            _pieces = new List<IPiece>();
            // Only rooms with an Id of 0 or more become room view models; negative ids are
            // skipped, and that is the range used below for the equipment and service holders.
            foreach (var vdp in _VisiteMoteur.Donnees.Pieces.Pieces.Where(x => x.Id >= 0))
            {
                var p = new PieceViewModel(vdp.Id, this);
                p.Type = vdp.Type;
                p.Surface = vdp.Surface;
                p.Nom = vdp.Nom;
                p.EstHabitable = vdp.Habitable;
                p.NbCouchages = vdp.NbCouchages;
                // Each room takes the visit-level EstModifiable flag.
                p.EstModifiable = EstModifiable;
                _pieces.Add(p);
                // Called with false for each loaded room.
                NotifierChangementPiece(p, false);
            }

            //Chargement des données critères
            _VisiteMoteur.Donnees.Criteres.Critere.ForEach(x =>
            {
                var critere = GetInfoCritere(x.Id);
                // INCONNU in the saved data means no status was stored, so the category default
                // set by InitCriteres is kept.
                critere.Statut = x.Statut != eStatutCritere.INCONNU ? x.Statut : critere.Statut;
                critere.Commentaire = x.Commentaire;
                critere.AutresObservations = x.AutresObservations;
                // An NA criterion has its value cleared and its result forced to false, whatever
                // was saved for it.
                critere.ValeurAsString = x.Statut == eStatutCritere.NA ? "" : x.Valeur;
                critere.Resultat = (x.Statut != eStatutCritere.NA && x.Resultat == true);
                // Both change hooks run after all fields are copied, so any recomputation they
                // trigger sees the complete saved state.
                critere.OnValeurChanged();
                critere.OnSousValeurChanged();
            });

            // Id -1 marks these holders as grouping containers, not rooms; each one only receives
            // the chapter list that LoadChapitre builds.
            var pieceEquipement = new PieceViewModel(-1, this);
            var pieceService = new PieceViewModel(-1, this);

            LoadChapitre(GetCriteresEquipements(), pieceEquipement);
            LoadChapitre(GetCriteresServices(), pieceService);
            // Copies the chapters out of each holder's ObservableCollection into plain lists for
            // the equipment and service properties.
            ListeChapitresEquipements = pieceEquipement.ListeChapitres.ToList();
            ListeChapitresServices = pieceService.ListeChapitres.ToList();

            foreach (var p in _pieces)
            {
                ((PieceViewModel)p).LoadCriteres();
            }
            // Passes null when the capacity question is not set.
            MiseAJourCriteresCapacite(this.QGen_Capacites?.Resultat);
            await InitVersions();
            ActualiserResultat();
            IsMajEnCours = false;
        }

        /// <summary>
        /// Links criterion view models 1 to 133 to their engine definitions and gives each one its
        /// default status for the current category. The lookup needs Categorie to be set already.
        /// </summary>
        private void InitCriteres()
        {
            var lscri = InstanceMoteur.Criteres.ToList();
            // Only public properties are returned, so each criterion view model must stay a public
            // property whose name starts with C.
            var listeProperties = this.GetType().GetProperties().Where(pi => pi.Name.StartsWith("C")).ToList();
            // The i.ToString("00#") format pads to three digits: 1 becomes "C001", 25 becomes
            // "C025" and 133 stays "C133". C000 and C00A to C00E are never reached by this loop.
            for (int i = 1; i <= 133; i++)
            {
                // First throws if a property with the built name is missing. An unset property
                // gives null, which makes the next line throw.
                var critereViewModel = (IInfoCritere)listeProperties.First(item => item.Name == "C" + i.ToString("00#")).GetValue(this, null);
                critereViewModel.Critere = lscri.FirstOrDefault(s => s.Id == i);
                // Throws if the engine has no criterion with this number or no status for the
                // current category.
                var statut = critereViewModel.Critere.StatutParCategorie[Categorie];
                critereViewModel.Statut = statut;
                SetInfoCritere(i, critereViewModel);
            }
        }

        /// <summary>
        /// Builds the question dictionary in three passes: named question properties, then
        /// criterion questions, then saved answers. A criterion question whose Type matches a named
        /// property is passed to SetInfoQuestion after that property.
        /// </summary>
        private void InitQuestions()
        {
            var listeProperties = this.GetType().GetProperties().Where(pi => pi.Name.StartsWith("Q")).ToList();
            // Walks every enum value from the first to the last listed member. A value with no
            // property of the same name (case-sensitive) is skipped.
            for (var typeQuestion = eQuestion.QGEN_NOMBRE_DE_COMBLES; typeQuestion <= eQuestion.QPSCSM__ELEMENTS_INCONFORT_HYGIENE__STATIONNEMENT; typeQuestion++)
            {
                // Copies the loop variable so the lambda below uses the value of this pass.
                var _q = typeQuestion;
                var question = listeProperties.FirstOrDefault(pi => pi.Name == _q.ToString())?.GetValue(this, null) as IInfoQuestion;
                if (question != null)
                {
                    SetInfoQuestion(typeQuestion, question);
                }
            }

            ListeQuestionsCriteres.ForEach(lqc =>
            {
                SetInfoQuestion(lqc.Type, lqc);
            });

            // Saved answers are applied as strings. Ids with no registered question are ignored.
            _VisiteMoteur.Donnees.Questions.Question.ForEach(x =>
            {
                var q = GetInfoQuestion(x.Id);
                if (q != null)
                {
                    q.ResultatAsString = x.Resultat;
                }
            });
        }

        #endregion

        #region Critere

        /// <summary>
        /// Criterion numbers come from the engine and are resolved through GetCriteres;
        /// LoadChapitre groups the result into chapters.
        /// </summary>
        public IEnumerable<IInfoCritere> GetCriteresEquipements()
        {
            int[] numerosCriteres = InstanceMoteur.GetCriteresEquipements();
            return GetCriteres(null, numerosCriteres.ToList());
        }

        public IEnumerable<IInfoCritere> GetCriteresServices()
        {
            int[] numerosCriteres = InstanceMoteur.GetCriteresServices();
            return GetCriteres(null, numerosCriteres.ToList());
        }

        #endregion

        /// <summary>
        /// Replaces the #NNN# marker in the short label of criterion 25 with the capacity answer; a
        /// capacity of 6 puts "6" in its place. A null answer removes the marker, but
        /// QGen_Capacites itself must not be null.
        /// </summary>
        public void InitLibellesSuivantCapacite()
        {
            C025.LibelleCourt = InstanceMoteur.RechercherCritere(25).LibelleCourt.Replace("#NNN#", QGen_Capacites.Resultat?.ToString());
        }

        #region Init pour chaque partie
        /// <summary>
        /// Only the follow-up section is made visible at this stage.
        /// </summary>
        public void InitPartieViewModel()
        {
            IsSuiviAdminVisible = true;
        }

        #endregion

        #region Méthodes de chargement
        /// <summary>
        /// Groups criteria into chapters on the given piece. Each distinct chapter label and number
        /// pair becomes a chapter, in order of first appearance. Each chapter then receives every
        /// criterion with its chapter number. The piece must be a PieceViewModel and every
        /// criterion a CritereViewModel, otherwise the casts throw.
        /// </summary>
        public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece)
        {
            //Alimentation des chapitres
            List<ChapitreViewModel> listeChapitres = new List<ChapitreViewModel>();
            PieceViewModel pieceVM = (PieceViewModel)piece;
            // Distinct compares the anonymous objects by both fields, so one chapter number with
            // two different labels gives two chapters.
            criteres.Select(x => new { Chapitre = x.Critere.Chapitre, NumeroChapitre = x.Critere.NumeroChapitre }).Distinct()
                .ToList().ForEach(x => listeChapitres.Add(new ChapitreViewModel(pieceVM, this)
                {
                    Libelle = x.Chapitre,
                    NumeroChapitre = x.NumeroChapitre,
                }));

            //Alimentation des chapitres avec les critères 
            listeChapitres.ForEach(x =>
            {
                x.ListeCriteres = new List<CritereViewModel>();

                // Criteria are matched on the chapter number only and keep the order of the input
                // sequence, which is enumerated again for each chapter.
                criteres.Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre)
                                            .ForEach(c => x.ListeCriteres.Add((CritereViewModel)c));
            });
            // The previous chapter list of the piece is replaced, not merged.
            pieceVM.ListeChapitres = new ObservableCollection<ChapitreViewModel>(listeChapitres);
        }
        #endregion

        #region Propriétés des Partie Viewmodel de chaque onglet
        //Partie VisiteViewModel
        public VisiteViewModel _visiteViewModel { get; set; }
        #endregion

        #region Critères
        /// <summary>
        /// Each property name follows the pattern C plus three characters. InitCriteres finds C001
        /// to C133 by name, so renaming one breaks that lookup. C000 and C00A to C00E fall outside
        /// its numeric range.
        /// </summary>
        public CritereSurface0ViewModel C000 { get; set; }
        public CritereOuiNonViewModel C00A { get; set; }
        public CritereOuiNonViewModel C00B { get; set; }
        public CritereOuiNonViewModel C00C { get; set; }
        public CritereOuiNonViewModel C00D { get; set; }
        public CritereOuiNonViewModel C00E { get; set; }
        public CritereSurfaceViewModel C001 { get; set; }
        public CritereSurfaceViewModel C002 { get; set; }
        public CritereCommunOuiNonViewModel C003 { get; set; }
        public CritereCommunOuiNonViewModel C004 { get; set; }
        public CritereOuiNonViewModel C005 { get; set; }
        public CritereOuiNonViewModel C006 { get; set; }
        public CritereOuiNonViewModel C007 { get; set; }
        public CritereOuiNonViewModel C008 { get; set; }
        public CritereOuiNonViewModel C009 { get; set; }
        public CritereOuiNonViewModel C010 { get; set; }
        public CritereOuiNonViewModel C011 { get; set; }
        public CritereOuiNonViewModel C012 { get; set; }
        public CritereOuiNonViewModel C013 { get; set; }
        public CritereCommunOuiNonViewModel C014 { get; set; }
        public CritereCommunOuiNonViewModel C015 { get; set; }
        public CritereCommunOuiNonViewModel C016 { get; set; }
        public CritereOuiNonViewModel C017 { get; set; }
        public CritereOuiNonViewModel C018 { get; set; }
        public CritereOuiNonViewModel C019 { get; set; }
        public CritereOuiNonViewModel C020 { get; set; }
        /// <summary>
        /// Typed as the composite variant; the cast to IInfoCritere in InitCriteres is made on the
        /// object held here.
        /// </summary>
        public CritereCompositeOuiNonViewModel C021 { get; set; }
        public CritereOuiNonViewModel C022 { get; set; }
        public CritereCommunOuiNonViewModel C023 { get; set; }
        public CritereCommunOuiNonViewModel C024 { get; set; }
        public CritereCommunOuiNonViewModel C025 { get; set; }
        public CritereCommunOuiNonViewModel C026 { get; set; }
        public CritereOuiNonViewModel C027 { get; set; }
        public CritereCommunOuiNonViewModel C028 { get; set; }
        public CritereCommunOuiNonViewModel C029 { get; set; }
        public CritereCommunOuiNonViewModel C030 { get; set; }
        public CritereCommunOuiNonViewModel C031 { get; set; }
        public CritereCommunOuiNonViewModel C032 { get; set; }
        public CritereCommunOuiNonViewModel C033 { get; set; }
        public CritereCommunOuiNonViewModel C034 { get; set; }
        public CritereCommunOuiNonViewModel C035 { get; set; }
        public CritereCommunOuiNonViewModel C036 { get; set; }
        public CritereOuiNonViewModel C037 { get; set; }
        public CritereOuiNonViewModel C038 { get; set; }
        public CritereCompositeOuiNonViewModel C039 { get; set; }
        public CritereCommunOuiNonViewModel C040 { get; set; }
        public CritereCommunOuiNonViewModel C041 { get; set; }
        public CritereCommunOuiNonViewModel C042 { get; set; }
        public CritereOuiNonViewModel C043 { get; set; }
        public CritereCompositeOuiNonViewModel C044 { get; set; }
        public CritereCommunOuiNonViewModel C045 { get; set; }
        public CritereCommunOuiNonViewModel C046 { get; set; }
        public CritereCommunOuiNonViewModel C047 { get; set; }
        public CritereCommunOuiNonViewModel C048 { get; set; }
        public CritereCommunOuiNonViewModel C049 { get; set; }
        public CritereCommunOuiNonViewModel C050 { get; set; }
        public CritereCommunOuiNonViewModel C051 { get; set; }
        public CritereCommunOuiNonViewModel C052 { get; set; }
        public CritereCommunOuiNonViewModel C053 { get; set; }
        public CritereCommunOuiNonViewModel C054 { get; set; }
        public CritereCommunOuiNonViewModel C055 { get; set; }
        public CritereOuiNonViewModel C056 { get; set; }
        /// <summary>
        /// Typed as the combo variant, the only one of this type among these properties; it is
        /// still reached through IInfoCritere in InitCriteres.
        /// </summary>
        public CritereComboViewModel C057 { get; set; }
        public CritereOuiNonViewModel C058 { get; set; }
        public CritereOuiNonViewModel C059 { get; set; }
        public CritereOuiNonViewModel C060 { get; set; }
        public CritereOuiNonViewModel C061 { get; set; }
        public CritereOuiNonViewModel C062 { get; set; }
        public CritereCompositeOuiNonViewModel C063 { get; set; }
        public CritereCompositeOuiNonViewModel C064 { get; set; }
        public CritereCompositeOuiNonViewModel C065 { get; set; }
        public CritereOuiNonViewModel C066 { get; set; }
        public CritereOuiNonViewModel C067 { get; set; }
        public CritereOuiNonViewModel C068 { get; set; }
        public CritereOuiNonViewModel C069 { get; set; }
        public CritereOuiNonViewModel C070 { get; set; }
        public CritereOuiNonViewModel C071 { get; set; }
        public CritereOuiNonViewModel C072 { get; set; }
        public CritereOuiNonViewModel C073 { get; set; }
        public CritereOuiNonViewModel C074 { get; set; }
        public CritereOuiNonViewModel C075 { get; set; }
        public CritereOuiNonViewModel C076 { get; set; }
        public CritereOuiNonViewModel C077 { get; set; }
        public CritereOuiNonViewModel C078 { get; set; }
        public CritereOuiNonViewModel C079 { get; set; }
        public CritereOuiNonViewModel C080 { get; set; }
        public CritereOuiNonViewModel C081 { get; set; }
        public CritereOuiNonViewModel C082 { get; set; }
        public CritereOuiNonViewModel C083 { get; set; }
        public CritereOuiNonViewModel C084 { get; set; }
        public CritereOuiNonViewModel C085 { get; set; }
        public CritereOuiNonViewModel C086 { get; set; }
        public CritereOuiNonViewModel C087 { get; set; }
        public CritereOuiNonViewModel C088 { get; set; }
        public CritereOuiNonViewModel C089 { get; set; }
        public CritereOuiNonViewModel C090 { get; set; }
        public CritereOuiNonViewModel C091 { get; set; }
        public CritereOuiNonViewModel C092 { get; set; }
        public CritereOuiNonViewModel C093 { get; set; }
        public CritereOuiNonViewModel C094 { get; set; }
        public CritereCommunOuiNonViewModel C095 { get; set; }
        public CritereCommunOuiNonViewModel C096 { get; set; }
        public CritereCommunOuiNonViewModel C097 { get; set; }
        public CritereCommunOuiNonViewModel C098 { get; set; }
        public CritereCommunOuiNonViewModel C099 { get; set; }
        public CritereOuiNonViewModel C100 { get; set; }
        public CritereOuiNonViewModel C101 { get; set; }
        public CritereOuiNonViewModel C102 { get; set; }
        public CritereOuiNonViewModel C103 { get; set; }
        public CritereOuiNonViewModel C104 { get; set; }
        public CritereOuiNonViewModel C105 { get; set; }
        public CritereOuiNonViewModel C106 { get; set; }
        public CritereOuiNonViewModel C107 { get; set; }
        public CritereOuiNonViewModel C108 { get; set; }
        public CritereOuiNonViewModel C109 { get; set; }
        public CritereOuiNonViewModel C110 { get; set; }
        public CritereOuiNonViewModel C111 { get; set; }
        public CritereOuiNonViewModel C112 { get; set; }
        public CritereOuiNonViewModel C113 { get; set; }
        public CritereOuiNonViewModel C114 { get; set; }
        public CritereOuiNonViewModel C115 { get; set; }
        public CritereOuiNonViewModel C116 { get; set; }
        public CritereOuiNonViewModel C117 { get; set; }
        public CritereOuiNonViewModel C118 { get; set; }
        public CritereOuiNonViewModel C119 { get; set; }
        public CritereOuiNonViewModel C120 { get; set; }
        public CritereOuiNonViewModel C121 { get; set; }
        public CritereOuiNonViewModel C122 { get; set; }
        public CritereOuiNonViewModel C123 { get; set; }
        public CritereOuiNonViewModel C124 { get; set; }
        public CritereOuiNonViewModel C125 { get; set; }
        public CritereOuiNonViewModel C126 { get; set; }
        public CritereOuiNonViewModel C127 { get; set; }
        public CritereOuiNonViewModel C128 { get; set; }
        public CritereOuiNonViewModel C129 { get; set; }
        public CritereOuiNonViewModel C130 { get; set; }
        public CritereOuiNonViewModel C131 { get; set; }
        public CritereOuiNonViewModel C132 { get; set; }
        /// <summary>
        /// Last number reached by the loop in InitCriteres; adding a criterion 134 would need both
        /// a property here and a wider loop bound.
        /// </summary>
        public CritereOuiNonViewModel C133 { get; set; }
        #endregion
    }
}
