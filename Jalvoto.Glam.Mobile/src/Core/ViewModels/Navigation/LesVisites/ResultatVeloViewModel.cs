/*
 * Core of the bicycle visit view-model. It holds the visit, the criteria and questions
 * dictionaries, the calculation engine and the visit manager, and it drives the screen's tabs,
 * side panel and saving. The constructor picks the API or local manager, then InitDonnees builds a
 * VisiteViewModel, reads category and version, and loads criteria, saved answers, chapters and
 * versions before asking the engine for results. Each criterion change reaches
 * NotifierChangementCritere, which recomputes the static point counters and chapter completion and
 * re-raises the indicators. Tab commands offer to save pending changes before switching, and
 * ResetVisibility keeps a single panel open.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using Syncfusion.Maui.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ApplicationModel = Microsoft.Maui.ApplicationModel;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisiteVeloView")]
    public partial class ResultatVeloViewModel : BaseViewModel<Visite>, IResultat
    {
        /// <summary>
        /// Objet encapsulant la visite en cours
        /// </summary>
        Visite _LaVisite = null;
        public Visite LaVisite
        {
            get { return _LaVisite; }
            set { _LaVisite = value; }
        }
        /// <summary>
        /// Liste des critères de la visite
        /// </summary>
        public Dictionary<int, IInfoCritere> Criteres { get; set; }
        /// <summary>
        /// Liste des questions de la visite
        /// </summary>
        public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }
        /// <summary>
        /// Catégorie de classement demandée
        /// </summary>
        private int _categorie = 0;
        /// <summary>
        /// Version de la visite en cours de saisie
        /// </summary>
        private int _version = 0;
        /// <summary>
        /// Manager de l'entité Visite
        /// </summary>
        private readonly IVisiteManager VisiteManager = null;

        /// <summary>
        /// Leaves Criteres, the engine and the manager unset. Members that read them need the
        /// constructor that takes a VisiteMoteur.
        /// </summary>
        public ResultatVeloViewModel()
        {
        }

        public ResultatVeloViewModel(VisiteMoteur visiteMoteur)
        {
            // VisiGrille must have a value, since .Value is read to build the engine.
            LaVisite = visiteMoteur;
            MoteurVelo = new CMoteurVelo(visiteMoteur.VisiGrille.Value);
            VisiteManager = new ApiVisiteManager();
            Criteres = new Dictionary<int, IInfoCritere>();
            Meuble = visiteMoteur.Meuble;

            // In local mode the API manager is replaced by the local one.
            if (ApplicationViewModel.Instance.IsLocal)
                VisiteManager = new LocalVisiteManager();

            _VisiteMoteur = visiteMoteur;
            // -1 marks the counters as not computed, so their getters call CalculerPoint on first
            // read. Because the fields are static, this also resets them for any other instance.
            _nbPointsOptionnelsPossible = -1;
            _nbPointsOptionnel = -1;
            _nbPointsObligatoiresPossible = -1;
            _nbPointsObligatoire = -1;
            _iSFormulaireRempli = 0;
            InitPartieViewModel();
            // InitDonnees returns a Task that is not awaited here, so the constructor can return
            // while InitVersions is still running.
            InitDonnees();
            IsMajEnCours = false;
        }

        /// <summary>
        /// Modèle moteur de la visite en cours
        /// </summary>
        private VisiteMoteur _VisiteMoteur { get; set; }

        /// <summary>
        /// Moteur de calcul de la grille vélo
        /// </summary>
        private CMoteurVelo MoteurVelo { get; set; }

        public VisiteViewModel _visiteViewModel { get; set; }

        public int Categorie
        {
            get { return _categorie; }
        }

        public bool AvecNotification { get; set; }

        /// <summary>
        /// Charger les données de la visite (critères, saisies, chapitres, versions)
        /// </summary>
        private async Task InitDonnees()
        {
            // Category and version default to 1 when the visit has none.
            _visiteViewModel = new VisiteViewModel(_VisiteMoteur, this, null);
            _categorie = _VisiteMoteur.VisiClassementDemande.HasValue ? _VisiteMoteur.VisiClassementDemande.Value : 1;
            _version = _VisiteMoteur.VisiVersion.HasValue ? _VisiteMoteur.VisiVersion.Value : 1;

            // The order matters: InitSaisies looks up entries that InitCriteres created,
            // InitChapitres groups the filled criteria, and the engine result is computed last,
            // from the loaded data.
            InitCriteres();
            InitSaisies();
            InitChapitres();
            await InitVersions();
            ActualiserResultat();

            IsMajEnCours = false;
        }

        private void InitChapitres()
        {
            // Each category gets its own chapter list. ToList copies the ObservableCollection
            // returned by LoadChapitre, so these properties hold plain lists.
            ListeChapitresGeneralites = LoadChapitre(GetCriteres(eAttributCategorie.Generalites)).ToList();
            ListeChapitresEquipements = LoadChapitre(GetCriteres(eAttributCategorie.Equipements)).ToList();
            ListeChapitresServices = LoadChapitre(GetCriteres(eAttributCategorie.Services)).ToList();
            ListeChapitresRestauration = LoadChapitre(GetCriteres(eAttributCategorie.Restauration)).ToList();
            ListeChapitresEligibilite = LoadChapitre(GetCriteres(eAttributCategorie.Eligibilite)).ToList();
        }

        private int _NbPointsOptionnels;
        public int NbPointsOptionnels
        {
            get { return _NbPointsOptionnels; }
            set
            {
                if (_NbPointsOptionnels != value)
                {
                    SetProperty(ref _NbPointsOptionnels, value);
                }
            }
        }

        private int _NbPointsObligatoires;
        public int NbPointsObligatoires
        {
            get { return _NbPointsObligatoires; }
            set
            {
                if (_NbPointsObligatoires != value)
                {
                    SetProperty(ref _NbPointsObligatoires, value);
                }
            }
        }

        private int _NbPointsObligatoiresPossibles;
        public int NbPointsObligatoiresPossibles
        {
            get { return _NbPointsObligatoiresPossibles; }
            set
            {
                if (_NbPointsObligatoiresPossibles != value)
                {
                    SetProperty(ref _NbPointsObligatoiresPossibles, value);
                }
            }
        }

        private int _NbPointsOptionnelsPossibles;
        public int NbPointsOptionnelsPossibles
        {
            get { return _NbPointsOptionnelsPossibles; }
            set
            {
                SetProperty(ref _NbPointsOptionnelsPossibles, value);
            }
        }

        private List<IPiece> _pieces;
        /// <summary>
        /// The setter compares references, so callers replace the list, as GeneraliteAjoutPiece
        /// does, for a change to be raised.
        /// </summary>
        public List<IPiece> Pieces
        {
            get { return _pieces; }
            set
            {
                if (_pieces != value)
                {
                    SetProperty(ref _pieces, value);
                }
            }
        }

        private ObservableCollection<ElementListeVersionViewModel> _versions;
        public ObservableCollection<ElementListeVersionViewModel> Versions
        {
            get { return _versions; }
            set
            {
                if (_versions != value)
                {
                    SetProperty(ref _versions, value);
                }
            }
        }

        public QuestionNoteViewModel QGen_Capacites { get; set; }
        public QuestionNoteViewModel QGen_Etage { get; set; }
        public QuestionNoteViewModel QGen_NombrePiecesHabitables { get; set; }
        public QuestionEnumViewModel<eTypeLogement> QGen_TypeLogement { get; set; }

        private QuestionOuiNonViewModel _QPart_ContrainteAscenseur;
        public QuestionOuiNonViewModel QPart_ContrainteAscenseur
        {
            get { return _QPart_ContrainteAscenseur; }
            set
            {
                if (_QPart_ContrainteAscenseur != value)
                {
                    SetProperty(ref _QPart_ContrainteAscenseur, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteParkingProximite;
        public QuestionOuiNonViewModel QPart_ContrainteParkingProximite
        {
            get { return _QPart_ContrainteParkingProximite; }
            set
            {
                if (_QPart_ContrainteParkingProximite != value)
                {
                    SetProperty(ref _QPart_ContrainteParkingProximite, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteParkingPrivatif;
        public QuestionOuiNonViewModel QPart_ContrainteParkingPrivatif
        {
            get { return _QPart_ContrainteParkingPrivatif; }
            set
            {
                if (_QPart_ContrainteParkingPrivatif != value)
                {
                    SetProperty(ref _QPart_ContrainteParkingPrivatif, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_TriSelectif;
        public QuestionOuiNonViewModel QPart_TriSelectif
        {
            get { return _QPart_TriSelectif; }
            set
            {
                if (_QPart_TriSelectif != value)
                {
                    SetProperty(ref _QPart_TriSelectif, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_AccesInternet;
        public QuestionOuiNonViewModel QPart_AccesInternet
        {
            get { return _QPart_AccesInternet; }
            set
            {
                if (_QPart_AccesInternet != value)
                {
                    SetProperty(ref _QPart_AccesInternet, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_Handicap;
        public QuestionOuiNonViewModel QPart_Handicap
        {
            get { return _QPart_Handicap; }
            set
            {
                if (_QPart_Handicap != value)
                {
                    SetProperty(ref _QPart_Handicap, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_Sejour;
        public QuestionOuiNonViewModel QPart_Sejour
        {
            get { return _QPart_Sejour; }
            set
            {
                if (_QPart_Sejour != value)
                {
                    SetProperty(ref _QPart_Sejour, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteDoubleVitrage;
        public QuestionOuiNonViewModel QPart_ContrainteDoubleVitrage
        {
            get { return _QPart_ContrainteDoubleVitrage; }
            set
            {
                if (_QPart_ContrainteDoubleVitrage != value)
                {
                    SetProperty(ref _QPart_ContrainteDoubleVitrage, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteAltitude;
        public QuestionOuiNonViewModel QPart_ContrainteAltitude
        {
            get { return _QPart_ContrainteAltitude; }
            set
            {
                if (_QPart_ContrainteAltitude != value)
                {
                    SetProperty(ref _QPart_ContrainteAltitude, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        private QuestionOuiNonViewModel _QPart_DOMTOM;
        public QuestionOuiNonViewModel QPart_DOMTOM
        {
            get { return _QPart_DOMTOM; }
            set
            {
                if (_QPart_DOMTOM != value)
                {
                    SetProperty(ref _QPart_DOMTOM, value);
                    RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        public IVisite Visite
        {
            // Returns the VisiteViewModel built by the latest InitDonnees, exposed as IVisite.
            get { return _visiteViewModel; }
        }

        private Meuble _Meuble;
        public Meuble Meuble
        {
            get { return _Meuble; }
            set
            {
                if (_Meuble != value)
                {
                    SetProperty(ref _Meuble, value);
                }
            }
        }

        private CInfoCommune _Commune;
        public CInfoCommune Commune
        {
            get { return _Commune; }
            set
            {
                if (_Commune != value)
                {
                    SetProperty(ref _Commune, value);
                }
            }
        }

        public int FormulaireRempli
        {
            get
            {
                // 0 doubles as "not computed", so a visit at 0 % is recalculated on every read.
                // The value lives in a static field shared by all instances.
                if (_iSFormulaireRempli == 0)
                    CalculerPoint(LaVisite, GetAllCriteres());

                return _iSFormulaireRempli;
            }
            set
            {
                if (_iSFormulaireRempli != value)
                {
                    SetProperty(ref _iSFormulaireRempli, value);
                }
            }
        }

        private static int _iSFormulaireRempli = 0;

        public int NbPointsOptionnelsPossible
        {
            get
            {
                // -1 means not computed. Any instance's CalculerPoint call overwrites these static
                // values, and all four getters follow the same rule.
                if (_nbPointsOptionnelsPossible == -1)
                    CalculerPoint(LaVisite, GetAllCriteres());

                return _nbPointsOptionnelsPossible;
            }
            set
            {
                if (_nbPointsOptionnelsPossible != value)
                {
                    SetProperty(ref _nbPointsOptionnelsPossible, value);
                }
            }
        }
        public int NbPointsOptionnel
        {
            get
            {
                if (_nbPointsOptionnel == -1)
                    CalculerPoint(LaVisite, GetAllCriteres());

                return _nbPointsOptionnel;
            }
            set
            {
                if (_nbPointsOptionnel != value)
                {
                    SetProperty(ref _nbPointsOptionnel, value);
                }
            }
        }
        public int NbPointsObligatoiresPossible
        {
            get
            {
                if (_nbPointsObligatoiresPossible == -1)
                    CalculerPoint(LaVisite, GetAllCriteres());

                return _nbPointsObligatoiresPossible;
            }
            set
            {
                if (_nbPointsObligatoiresPossible != value)
                {
                    SetProperty(ref _nbPointsObligatoiresPossible, value);
                }
            }
        }
        public int NbPointsObligatoire
        {
            get
            {
                if (_nbPointsObligatoire == -1)
                    CalculerPoint(LaVisite, GetAllCriteres());

                return _nbPointsObligatoire;
            }
            set
            {
                if (_nbPointsObligatoire != value)
                {
                    SetProperty(ref _nbPointsObligatoire, value);
                }
            }
        }

        private static int _nbPointsOptionnelsPossible = -1;
        private static int _nbPointsOptionnel = -1;
        private static int _nbPointsObligatoiresPossible = -1;
        private static int _nbPointsObligatoire = -1;
        public void NotifierChangementContenuVisite()
        {
            RaisePropertyChangedWithTrace(() => FormulaireOK);

        }
        public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
        {

            // Does nothing while Criteres is empty, while the category is 0, or for number 0, so
            // sub-criteria still numbered 0 trigger no recount.
            if (Criteres.Count == 0 || Categorie == 0 || numeroCritere == 0)
                return;
            CalculerPoint(LaVisite, GetAllCriteres());
            // Each loaded chapter list recomputes its completion flag. Lists not yet built by
            // InitChapitres are skipped.
            if (ListeChapitresGeneralites != null)
                ListeChapitresGeneralites.ForEach(x => x.UpdateEstComplet());

            if (ListeChapitresEquipements != null)
                ListeChapitresEquipements.ForEach(x => x.UpdateEstComplet());

            if (ListeChapitresServices != null)
                ListeChapitresServices.ForEach(x => x.UpdateEstComplet());

            if (ListeChapitresRestauration != null)
                ListeChapitresRestauration.ForEach(x => x.UpdateEstComplet());

            if (ListeChapitresEligibilite != null)
                ListeChapitresEligibilite.ForEach(x => x.UpdateEstComplet());

            CheckCompletionGlobal();
        }

        /// <summary>
        /// méthode appelée pour refresh suite modif par le biais des saisies sur les champs satellites
        /// </summary>
        /// <param name="numero">n° du critère impacté</param>
        public void OnSousValeurChanged(int numero)
        {

        }

        public void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere)
        {
            // Adds or replaces, so calling twice with the same number keeps the last view-model.
            if (Criteres.ContainsKey(numeroCritere))
                Criteres[numeroCritere] = infoCritere;
            else
                Criteres.Add(numeroCritere, infoCritere);
        }

        public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion)
        {
            if (Questions.ContainsKey(typeQuestion))
                Questions[typeQuestion] = infoQuestion;
            else
                Questions.Add(typeQuestion, infoQuestion);
        }

        private CritereViewModel _CurrentCritereViewModel = null;
        public CritereViewModel CurrentCritereViewModel
        {
            get { return _CurrentCritereViewModel; }
            set
            {
                if (_CurrentCritereViewModel != value)
                {
                    SetProperty(ref _CurrentCritereViewModel, value);
                    // A sub-criterion created with number 0 takes its definition's number the
                    // first time it is selected, and the popup title then shows that number.
                    if (_CurrentCritereViewModel.Parent != null && _CurrentCritereViewModel.Numero == 0)
                        _CurrentCritereViewModel.Numero = _CurrentCritereViewModel.Critere.Numero;
                    RaisePropertyChanged(() => TitrePopup);
                    RaisePropertyChanged(() => TexteAide);
                }
            }
        }

        private bool _IsSuiviAdminVisible = false;
        public bool IsSuiviAdminVisible
        {
            get { return _IsSuiviAdminVisible; }
            set
            {
                if (_IsSuiviAdminVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsSuiviAdminVisible, value);
                }
            }
        }

        private bool _IsGeneraliteVisible = false;
        public bool IsGeneraliteVisible
        {
            get { return _IsGeneraliteVisible; }
            set
            {
                if (_IsGeneraliteVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsGeneraliteVisible, value);
                }
            }
        }

        private bool _IsEligibiliteVisible = false;
        public bool IsEligibiliteVisible
        {
            get { return _IsEligibiliteVisible; }
            set
            {
                if (_IsEligibiliteVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsEligibiliteVisible, value);
                }
            }
        }

        /// <summary>
        /// demande confirmation et, eventuellement, sauvegarde avant navigation
        /// </summary>
        /// <returns>retourne true s'il n'y avait rien à sauvegarder, ou si la sauvegarde s'est bien passée ; retourne false si la sauvegarde a échoué</returns>
        private async Task<bool> ConfirmNavigationOnglet()
        {
            // Si la visite n'a pas encore été sauvegardée, proposer de confirmer la sauvegarde
            bool navigation = true;
            // Only unsaved changes (IsMajEnCours) bring up the dialog. Declining clears the flag
            // without saving, so the same changes are not offered again. Accepting returns the
            // SaveBusiness result, which is false when FormulaireOK fails.
            if (IsMajEnCours)
            {
                if (await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync())
                    navigation &= await SaveBusiness();
                else
                    IsMajEnCours = false;
            }

            return navigation;
        }

        private bool _IsLesPiecesVisible = false;
        public bool IsLesPiecesVisible
        {
            get { return _IsLesPiecesVisible; }
            set
            {
                if (_IsLesPiecesVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsLesPiecesVisible, value);
                }
            }
        }

        private bool _IsLesEquipementsVisible = false;
        public bool IsLesEquipementsVisible
        {
            get { return _IsLesEquipementsVisible; }
            set
            {
                if (_IsLesEquipementsVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsLesEquipementsVisible, value);
                }
            }
        }

        private bool _IsLesServicesVisible = false;
        public bool IsLesServicesVisible
        {
            get { return _IsLesServicesVisible; }
            set
            {
                if (_IsLesServicesVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsLesServicesVisible, value);
                }
            }
        }

        private bool _IsGrilleDeControleVisible = false;
        public bool IsGrilleDeControleVisible
        {
            get { return _IsGrilleDeControleVisible; }
            set
            {
                if (_IsGrilleDeControleVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsGrilleDeControleVisible, value);
                }
            }
        }

        private bool _IsResultatVisible = false;
        public bool IsResultatVisible
        {
            get { return _IsResultatVisible; }
            set
            {
                // Unlike the other panel flags, this setter has no equality check and runs
                // ResetVisibility on every true.
                if (value == true)
                    ResetVisibility();

                SetProperty(ref _IsResultatVisible, value);
            }
        }

        private bool _IsSaisieCommentaireVisible = false;
        public bool IsSaisieCommentaireVisible
        {
            get { return _IsSaisieCommentaireVisible; }
            set
            {
                if (_IsSaisieCommentaireVisible != value)
                {
                    SetProperty(ref _IsSaisieCommentaireVisible, value);
                }
            }
        }

        private bool _InfoCritere0Visible = false;
        public bool InfoCritere0Visible
        {
            get { return _InfoCritere0Visible; }
            set
            {
                if (_InfoCritere0Visible != value)
                {
                    SetProperty(ref _InfoCritere0Visible, value);
                }
            }
        }

        /// <summary>
        /// Combines the visit's own Termine flag with EstModifiable.
        /// </summary>
        public bool CanEdit => !Visite.EtatEstTermine && EstModifiable;

        public void CheckCompletionGlobal()
        {
            // Raising the counters makes their getters run, but they recompute only while a
            // counter is -1 or the fill rate is 0. Otherwise they return the values from
            // NotifierChangementCritere's latest CalculerPoint.
            RaisePropertyChangedWithTrace(() => Eligibilite_Indicateur);
            RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            RaisePropertyChangedWithTrace(() => Equipements_Indicateur);
            RaisePropertyChangedWithTrace(() => Restauration_Indicateur);
            RaisePropertyChangedWithTrace(() => Services_Indicateur);
            RaisePropertyChangedWithTrace(() => NbPointsObligatoire);
            RaisePropertyChangedWithTrace(() => NbPointsOptionnel);
            RaisePropertyChangedWithTrace(() => FormulaireRempli);
        }

        /// <summary>
        ///     ouvre le panneau de saisie de commentaire paliatif
        /// </summary>
        /// <param name="critereViewModel"></param>
        public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
        {

            // CurrentCritereViewModel is set before TexteCommentaire because that setter writes
            // into the current criterion. Setting the text first would copy this criterion's
            // comment into the previously selected one.
            CurrentCritereViewModel = critereViewModel as CritereViewModel;

            TexteAideVisible = false;
            TexteCommentaire = CurrentCritereViewModel.Commentaire;

            TexteCommentaireVisible = true;

            InfoCritere0Visible = false;
            IsSaisieCommentaireVisible = true;

        }

        /// <summary>
        /// ouvre le panneau d'affichage de l'aide sur critère
        /// </summary>
        /// <param name="critereViewModel"></param>
        public void OpenSaisieAide(IInfoCritere critereViewModel)
        {

            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            TexteAideVisible = true;
            TexteCommentaireVisible = false;
            IsSaisieCommentaireVisible = true;

        }

        /// <summary>
        /// Ouvre le panneau de saisie des informations de repère
        /// </summary>
        /// <param name="critereViewModel"></param>
        public void OpenInfoCritere0(IInfoCritere critereViewModel)
        {
        }
        public void ResetVisibility()
        {
            // Every setter stores false here. Within the panel setters, ResetVisibility is called
            // only on the true path, so it does not call itself again.
            IsSuiviAdminVisible = false;
            IsGeneraliteVisible = false;
            IsLesPiecesVisible = false;
            IsResultatVisible = false;
            IsLesEquipementsVisible = false;
            IsLesServicesVisible = false;
            IsGrilleDeControleVisible = false;
            IsSaisieCommentaireVisible = false;
            IsRestaurationVisible = false;
            IsEligibiliteVisible = false;
        }

        //Command
        public IMvxCommand GeneraliteOngletClickCommand
        {
            get
            {
                return new MvxCommand(GeneraliteOngletClick);

            }
        }
        private async void GeneraliteOngletClick()
        {

            await ConfirmNavigationOnglet();
            IsGeneraliteVisible = true;

        }
        public IMvxCommand EligibiliteOngletClickCommand
        {
            get
            {
                return new MvxCommand(EligibiliteOngletClick);

            }
        }
        private async void EligibiliteOngletClick()
        {

            await ConfirmNavigationOnglet();
            IsEligibiliteVisible = true;

        }

        public IMvxCommand LesPiecesOngletClickCommand
        {
            get
            {
                return new MvxCommand(LesPiecesOngletClick);

            }
        }

        private void LesPiecesOngletClick()
        {

            IsLesPiecesVisible = true;

            // This tab opens without ConfirmNavigationOnglet. When rooms exist, it also selects
            // the first room's inspection tab.
            if (_pieces.Count() > 0)
                (_pieces.ElementAt(0) as PieceViewModel).SelectOngletPieceAInspecterCommand.Execute(null);
        }

        public IMvxCommand LesEquipementsOngletClickCommand
        {
            get
            {
                return new MvxCommand(LesEquipementsOngletClick);

            }
        }
        private async void LesEquipementsOngletClick()
        {

            await ConfirmNavigationOnglet();
            IsLesEquipementsVisible = true;
        }

        public IMvxCommand LesServicesOngletClickCommand
        {
            get
            {
                return new MvxCommand(LesServicesOngletClick);

            }
        }

        private async void LesServicesOngletClick()
        {

            await ConfirmNavigationOnglet();
            IsLesServicesVisible = true;
        }

        public IMvxCommand SuiviAdminClickCommand
        {
            get
            {
                return new MvxCommand(SuiviAdminClick);

            }
        }

        /// <summary>
        /// affichage du formulaire      
        /// </summary>

        private void SuiviAdminClick()
        {
            IsSuiviAdminVisible = true;
            return;
        }

        public IMvxCommand GrilleDeControleClickCommand
        {
            get
            {
                return new MvxAsyncCommand(GrilleDeControleClickAsync);
            }
        }

        private Task GrilleDeControleClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                // Raising the grid list before showing the panel makes it refilter from the
                // current answers. The two filter lists must already have been read for their
                // defaults to exist.
                await ConfirmNavigationOnglet();
                await RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
                IsGrilleDeControleVisible = true;
            }, nameof(GrilleDeControleClickAsync));
        }

        public IMvxCommand CloseCommentaireCommand
        {
            get { return new MvxCommand(CloseCommentaire); }
        }

        private void CloseCommentaire()
        {
            IsSaisieCommentaireVisible = false;
        }

        private string _TexteCommentaire = null;
        public string TexteCommentaire
        {
            get { return _TexteCommentaire; }
            set
            {
                if (_TexteCommentaire != value)
                {
                    // Une saisie dans le champ Commentaire est immédiatement répercutée sur la propriété IInfoCritère correspondante
                    if (CurrentCritereViewModel != null)
                        CurrentCritereViewModel.Commentaire = value;

                    SetProperty(ref _TexteCommentaire, value);
                }
            }
        }

        private bool _TexteCommentaireVisible = false;

        public bool TexteCommentaireVisible
        {
            get { return _TexteCommentaireVisible; }
            set
            {
                if (_TexteCommentaireVisible != value)
                {
                    SetProperty(ref _TexteCommentaireVisible, value);
                }
            }
        }

        private bool _TexteAideVisible = false;

        public bool TexteAideVisible
        {
            get { return _TexteAideVisible; }
            set
            {
                if (_TexteAideVisible != value)
                {
                    SetProperty(ref _TexteAideVisible, value);
                }
            }
        }

        public string TexteAide
        {
            get
            {
                return !(CurrentCritereViewModel?.Critere is null)
                    ? CurrentCritereViewModel?.Critere?.Aide
                    : null;
            }
        }

        public IMvxCommand CheckCompletionCommand
        {
            get { return new MvxCommand(CheckCompletion); }
        }

        public eTypeVisite TypeVisite => eTypeVisite.Classement;

        private void CheckCompletion()
        {
            CheckCompletionGlobal();
        }

        public IMvxCommand EnregistrerCommand
        {
            get { return new MvxAsyncCommand(OnEnregistrerAsync); }
        }

        private Task OnEnregistrerAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await SaveBusiness();
            }, nameof(OnEnregistrerAsync));
        }

        public override async Task<bool> SaveBusiness()
        {
            // Refuses to save unless FormulaireOK holds.
            if (!FormulaireOK)
            {
                UserDialogsExtensions.Toast("Certaines informations n'ont pas été correctement remplies", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            _visiteViewModel.SerialiserDonnees(true);

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            try
            {
                // BusyContent is cleared in finally, so a failing Enregistrer does not leave the
                // busy text. Its exception then skips the toast, the flag reset and the reload
                // below.
                await VisiteManager.Enregistrer(_visiteViewModel.Visite);
            }
            finally
            {
                ApplicationViewModel.Instance.BusyContent = null;
            }

            // The success toast is shown only once Enregistrer has completed.
            UserDialogsExtensions.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);
            IsMajEnCours = false;

            await ActualiserVisite(_visiteViewModel.Visite, true);

            return true;
        }

        private void ActualiserVersionEnCours()
        {
            // Finds the first version whose provisional id or id matches the current visit and
            // replaces that entry with a fresh one at the same index. No match leaves the list
            // unchanged.
            int IndexVersionEnCours = -1;
            {
                int i = 0;
                foreach (ElementListeVersionViewModel item in Versions)
                {
                    if (item.VisiteIDProvisoire == _visiteViewModel.Visite.VisiteIDProvisoire || item.VisiteID == _visiteViewModel.Visite.VisiteID)
                    {
                        IndexVersionEnCours = i;
                        break;
                    }

                    i++;
                }

            }

            if (IndexVersionEnCours > -1)
            {
                Versions.RemoveAt(IndexVersionEnCours);
                Versions.Insert(IndexVersionEnCours, new ElementListeVersionViewModel(this, _visiteViewModel.Visite));
            }
        }

        private void ActualiserVersions()
        {
            Versions.ForEach(x => x.ActualiserVersion(_visiteViewModel.Visite));

            // The reference version is the first entry without a VisiteReferenceID.
            ElementListeVersionViewModel visiteRef = Versions.FirstOrDefault(x => !x.VisiteReferenceID.HasValue);
            Versions.ForEach(x => x.ActualiserReference(visiteRef.visite));
        }

        public IMvxCommand GenererNumeroDossierCommand
        {
            get { return new MvxCommand(() => { }); }
        }

        private bool ValiderSaisieDateVisite()
        {
            if (string.IsNullOrEmpty(DateVisite))
            {
                UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }

        public IMvxCommand EditerGrilleControle
        {
            get { return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
            {
                // Opens only when a visit date is set. The segments are joined one at a time:
                // server address, document path, visit id, then "false". The PDF variant below
                // sends "true".
                if (ValiderSaisieDateVisite())
                    await ApplicationModel.Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControleVelo"), _visiteViewModel.Visite.VisiteID.ToString()),"false"), ApplicationModel.BrowserLaunchMode.SystemPreferred);
            }, nameof(EditerGrilleControle))); }
        }

        public IMvxCommand EditerGrilleControlePDF
        {
            get { return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
            {
                if (ValiderSaisieDateVisite())
                    await ApplicationModel.Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControleVelo"), ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "true")), ApplicationModel.BrowserLaunchMode.SystemPreferred);
            }, nameof(EditerGrilleControlePDF))); }
        }

        public IMvxCommand EditerDecision
        {
            get { return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                { 
                    // Unlike the control grid, the decision, attestation and letters open without
                    // the visit-date check.
                    await ApplicationModel.Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Decision"), _visiteViewModel.Visite.VisiteID.ToString()), ApplicationModel.BrowserLaunchMode.SystemPreferred); 
                }, nameof(EditerDecision))); }
        }

        public IMvxCommand EditerAttestation
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(
                        async () =>
                            await ApplicationModel.Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/AttestationVelos"), _visiteViewModel.Visite.VisiteID.ToString()), ApplicationModel.BrowserLaunchMode.SystemPreferred)
                        , nameof(EditerAttestation)));
            }
        }

        public IMvxCommand EditerCourrierAccompagnementWord
        {
            get
            {
                // The last path segment selects the output format: "docx" here, "pdf" in the next
                // command.
                return new MvxAsyncCommand(() => SafeExecuteAsync(
                        async () =>
                            await ApplicationModel.Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/CourrierVelos"), ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(),"docx")), ApplicationModel.BrowserLaunchMode.SystemPreferred)
                        , nameof(EditerCourrierAccompagnementWord)));
            }
        }

        public IMvxCommand EditerCourrierAccompagnementPdf
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(
                        async () =>
                            await ApplicationModel.Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/CourrierVelos"), ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "pdf")), ApplicationModel.BrowserLaunchMode.SystemPreferred)
                        , nameof(EditerCourrierAccompagnementPdf)));
            }
        }

        #region "Moteur"
        /// <summary>
        /// Delegates to the shared CMoteur instance, passing this view-model as the result context.
        /// </summary>
        public void TraiterChangementStatut(IInfoCritere critere, eStatutCritere ancienStatut)
              => CMoteur.Instance.TraiterChangementStatut(this, critere, ancienStatut);

        public bool PieceVisible(IPiece piece, IResultat res) => CMoteur.Instance.EstVisible(piece, res);

        #endregion

        #region NavigateCommand
        public IMvxCommand NavigateFicheMeubleCommand
        {
            get
            {
                return new MvxAsyncCommand(OnNavigateFicheMeubleAsync);
            }
        }

        private Task OnNavigateFicheMeubleAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();

                // Navigation proceeds once ConfirmNavigationOnglet completes, whatever its result.
                await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(Meuble);
            }, nameof(OnNavigateFicheMeubleAsync));
        }

        public IMvxCommand NavigateFicheProprietaireCommand
        {
            get
            {
                return new MvxAsyncCommand(OnNavigateFicheProprietaireAsync);
            }
        }

        private Task OnNavigateFicheProprietaireAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();

                // Opens the owner's record, or the agent's when there is no owner.
                await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(Meuble.Proprietaire??Meuble.Mandataire);
            }, nameof(OnNavigateFicheProprietaireAsync));
        }

        #endregion
    }
}
