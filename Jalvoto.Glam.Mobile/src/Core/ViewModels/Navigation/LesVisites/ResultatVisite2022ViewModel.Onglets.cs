/*
 * Partial view model for a visit-result screen, covering its tabs, change notifications, the
 * criterion popup and saving. Edits to questions, criteria and rooms are first passed to
 * InstanceMoteur. The view model then re-raises the completion indicators and FormulaireOK so the
 * bound view recomputes them. Tabs are mutually exclusive booleans: setting one to true first
 * clears all the others through ResetVisibility. Every tab or navigation command first runs
 * ConfirmNavigationOnglet, which can save pending edits through SaveBusiness. The popup's content
 * is shared through CurrentCritereViewModel: each Open method sets it before the text or criteria
 * list shown for it.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Omu.ValueInjecter;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {
        /// <summary>
        /// Builds the question view models that the general tab binds to, passing this view model
        /// as owner of each. It creates twelve yes/no questions, each with its display label, plus
        /// three numeric questions and one enum question. QGen_Capacites is read later by
        /// NotifierChangementClassement, so it must exist before the classement changes.
        /// </summary>
        public void InitQuestionModel()
        {
            ListeQuestionsCriteres = new List<QuestionOuiNonViewModel> {
                new QuestionOuiNonViewModel(eQuestion.ESPACE_SEJOUR,this,"Espace séjour présent"),
                new QuestionOuiNonViewModel(eQuestion.TRI_SELECTIF,this, "Tri sélectif : mis en place dans la commune ou le bâtiment"),
                new QuestionOuiNonViewModel(eQuestion.ESPACE_SPORT, this, "Localisation : présence d’un espace permettant la pratique d’un sport à proximité"),
                new QuestionOuiNonViewModel(eQuestion.GEO_SPECIFIQUE, this, "Localisation : Saint Pierre et Miquelon ou Haute montagne"),
                new QuestionOuiNonViewModel(eQuestion.DROM_COM, this,"Localisation : DROM COM"),
                new QuestionOuiNonViewModel(eQuestion.ASCENSEUR,this,"Ascenseurs : contraintes locales ou architecturales"),
                new QuestionOuiNonViewModel(eQuestion.DOUBLE_VITRAGE,this,"Double vitrage : contraintes locales ou architecturales"),
                new QuestionOuiNonViewModel(eQuestion.PK_PROXIMITE, this,"Parking à proximité : contraintes locales"),
                new QuestionOuiNonViewModel(eQuestion.PK_PRIVE, this,"Parking privé : contraintes locales"),
                new QuestionOuiNonViewModel(eQuestion.INTERNET, this,"Internet filaire : impossibilité technique"),
                new QuestionOuiNonViewModel(eQuestion.INTERNET_WIFI, this,"Internet wifi : impossibilité technique"),
                new QuestionOuiNonViewModel(eQuestion.TELEPHONE,this,"Téléphone : impossibilité technique")
            };

            QGen_NombrePiecesHabitables = new QuestionNoteViewModel(eQuestion.NB_PIECES_HABITABLES, this);
            QGen_Capacites = new QuestionNoteViewModel(eQuestion.CAPACITE, this);
            QGen_TypeLogement = new QuestionEnumViewModel<eTypeLogement>(eQuestion.TYPE_LOGEMENT, this);
            QGen_Etage = new QuestionNoteViewModel(eQuestion.ETAGE, this);
        }

        /// <summary>
        /// Only FormulaireOK is refreshed here; completion indicators and results are left
        /// unchanged.
        /// </summary>
        public void NotifierChangementContenuVisite()
        {
            RaisePropertyChangedWithTrace(() => FormulaireOK);
        }

        /// <summary>
        /// Called when an answer changes. It does nothing until questions have been registered and
        /// a category is set. Categorie is 0 before NotifierChangementClassement assigns it.
        /// </summary>
        public void NotifierChangementQuestion(eQuestion typeQuestion, bool notifierVM = true)
        {
            if (Questions.Count == 0 || Categorie == 0)
                return;

            // A change in capacity can change which rooms are shown, so PiecesVisibles is re-read
            // only for this question.
            if (typeQuestion == eQuestion.CAPACITE)
            {
                RaisePropertyChangedWithTrace(() => PiecesVisibles);
            }

            // The engine is told first so that the indicators and FormulaireOK raised afterwards
            // read the updated state.
            InstanceMoteur.NotifierChangementQuestion(typeQuestion, this);
            CheckCompletionGlobal();

            RaisePropertyChangedWithTrace(() => FormulaireOK);
        }

        /// <summary>
        /// Criterion number 0 is reserved for the special criteria returned by GetSpecialCritere.
        /// It is skipped here, as are calls made before criteria or a category exist.
        /// </summary>
        public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
        {
            if (Criteres.Count == 0 || Categorie == 0 || numeroCritere == 0)
                return;

            InstanceMoteur.NotifierChangementCritere(numeroCritere, this, notifierVM, true, false);

            // The engine may have changed criteria shared by several groups, so every equipment
            // chapter, service chapter and room recomputes its own completion. The
            // null-conditional calls let this run before those lists are built.
            ListeChapitresEquipements?.ForEach(x => x.UpdateEstComplet());
            ListeChapitresServices?.ForEach(x => x.UpdateEstComplet());

            _pieces?.ForEach(x => (x as PieceViewModel)?.UpdateEstComplet());

            CheckCompletionGlobal();
            // Results are reloaded after the completions so the result tab shows the scores from
            // the engine's latest pass.
            LoadResultats();
            RaisePropertyChanged(() => FormulaireOK);
        }

        /// <summary>
        /// When the room type changed, the room's criteria are re-attached first. The engine is
        /// then notified with the room already holding its new criteria set.
        /// </summary>
        public void NotifierChangementPiece(IPiece piece, bool changementTypePiece = false)
        {
            if (changementTypePiece)
            {
                NotifierChangementTypePiece(piece);
            }

            InstanceMoteur.NotifierChangementPiece(piece, this);
            RaisePropertyChangedWithTrace(() => Generalites_NombrePiecesHabitables);
        }

        public void OnSousValeurChanged(int numero)
        {
            // Only sub-value number 41 is routed on, to C045. Every other number is ignored.
            if (numero == 41)
            {
                C045.OnSousValeurChanged();
            }
        }

        #region IResultat
        /// <summary>
        /// Filters Pieces through the engine's EstVisible test for this result. When Pieces is
        /// null, an empty list is returned instead of null, so callers can enumerate it directly.
        /// </summary>
        public List<IPiece> PiecesVisible()
        {
            return Pieces?.Where(x => InstanceMoteur.EstVisible(x, this))?.ToList() ?? new List<IPiece>();
        }

        /// <summary>
        /// Inserts or replaces by criterion number, so registering the same number twice keeps only
        /// the last info.
        /// </summary>
        public void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere)
        {
            if (Criteres.ContainsKey(numeroCritere))
                Criteres[numeroCritere] = infoCritere;
            else
                Criteres.Add(numeroCritere, infoCritere);
        }

        /// <summary>
        /// Same insert-or-replace rule as SetInfoCritere, keyed by question type.
        /// </summary>
        public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion)
        {
            if (Questions.ContainsKey(typeQuestion))
                Questions[typeQuestion] = infoQuestion;
            else
                Questions.Add(typeQuestion, infoQuestion);
        }

        /// <summary>
        /// Maps criterion number 0 and a suffix to one of the fixed special criteria. For example,
        /// (0, "C") returns C00C. Any nonzero number, or a suffix other than "" or A to E, returns
        /// null.
        /// </summary>
        private IInfoCritere GetSpecialCritere(int numeroCritere, string suffix = "")
        {
            if (numeroCritere == 0)
            {
                switch (suffix)
                {
                    case "" : return C000;
                    case "A": return C00A;
                    case "B": return C00B;
                    case "C": return C00C;
                    case "D": return C00D;
                    case "E": return C00E;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a room view model owned by this result and appends it to Pieces. The new
        /// instance is returned so the caller can fill it.
        /// </summary>
        public IPiece AjouterPiece(int id)
        {
            PieceViewModel pieceViewModel = new PieceViewModel(id, this);
            Pieces.Add(pieceViewModel);
            return pieceViewModel;
        }
        #endregion

        /// <summary>
        /// Recomputes which criteria apply to a room after its type changed. The applicable numbers
        /// are the union of the engine's cleanliness-state criteria for the type, its general
        /// criteria for the room, and its specific criteria for the room in this visit. For
        /// example, if those sets are {1,2}, {2,5} and {7}, criteria 1, 2, 5 and 7 gain the room
        /// and every other criterion drops it.
        /// </summary>
        private void NotifierChangementTypePiece(IPiece piece)
        {
            var numerosCriteres = InstanceMoteur.GetCriteresEtatProprete(piece.Type)
                .Union(InstanceMoteur.GetCriteresGeneraux(piece))
                .Union(InstanceMoteur.GetCriteresSpecifiques(piece, this))
                .ToArray();

            // The foreach casts each value to CritereViewModel, so every entry in Criteres must be
            // one, or the loop throws InvalidCastException.
            foreach (CritereViewModel critere in Criteres.Values)
            {
                if (numerosCriteres.Any(i => i == critere.Numero))
                    critere.AjouterPiece(piece);
                else
                    critere.SupprimerPiece(piece as PieceViewModel);
            }

            (piece as PieceViewModel).LoadCriteres();
            // The room reloads its own criteria list before the engine is notified, so both see
            // the same attachment state.
            InstanceMoteur.NotifierChangementTypePiece(piece, this);
            RaisePropertyChangedWithTrace(() => PiecesVisibles);
        }

        /// <summary>
        /// Applies the requested classement from the visit, defaulting to 1 when none is set.
        /// Criteria are rebuilt for the new category before results are recalculated and before the
        /// capacity-dependent criteria are updated. Running these steps in another order would
        /// compute results against the old criteria set.
        /// </summary>
        private void NotifierChangementClassement()
        {
            _categorie = _visiteViewModel.Visite.VisiClassementDemande ?? 1;
            InitCriteres();
            ActualiserResultat();
            MiseAJourCriteresCapacite(QGen_Capacites?.Resultat);

            // Each star flag and the star string depend on Categorie, so all of them are re-raised
            // together.
            RaisePropertyChangedWithTrace(() => EstClassement1);
            RaisePropertyChangedWithTrace(() => EstClassement2);
            RaisePropertyChangedWithTrace(() => EstClassement3);
            RaisePropertyChangedWithTrace(() => EstClassement4);
            RaisePropertyChangedWithTrace(() => EstClassement5);
            RaisePropertyChangedWithTrace(() => ClassementString);
        }

        /// <summary>
        /// Cumulative flags: category 3 makes EstClassement1 to EstClassement3 true and
        /// EstClassement4 and EstClassement5 false.
        /// </summary>
        public bool EstClassement1 => Categorie >= 1;
        public bool EstClassement2 => Categorie >= 2;
        public bool EstClassement3 => Categorie >= 3;
        public bool EstClassement4 => Categorie >= 4;
        public bool EstClassement5 => Categorie >= 5;

        public string ClassementString => ClassementToString();

        /// <summary>
        /// Builds a five-character star rating with one filled star for each category level. For
        /// example, Categorie 3 gives three filled stars then two empty ones. A category of 0 gives
        /// five empty stars, and anything above 5 gives five filled stars.
        /// </summary>
        private string ClassementToString()
        {
            var nb = Categorie;
            var r = "";
            for (int i = 1; i <= 5; i++)
            {
                if (i <= nb)
                {
                    r += "★";
                }
                else
                {
                    r += "☆";
                }

            }
            return r;
        }

        #region Public properties
        /// <summary>
        /// The popup title and help text are both computed from the current criterion, so they are
        /// raised whenever it changes.
        /// </summary>
        public CritereViewModel CurrentCritereViewModel
        {
            get { return _CurrentCritereViewModel; }
            set
            {
                if (_CurrentCritereViewModel != value)
                {
                    SetProperty(ref _CurrentCritereViewModel, value);
                    RaisePropertyChanged(() => TitrePopup);
                    RaisePropertyChanged(() => TexteAide);
                }
            }
        }
        #endregion

        #region Visibility properties
        /// <summary>
        /// Tab visibility pattern: setting true first calls ResetVisibility, which sets every tab
        /// and the popup to false, then this flag is set. At most one tab stays visible. The field
        /// is still false during the reset, so the nested false assignment is a no-op.
        /// </summary>
        public bool IsSuiviAdminVisible
        {
            get { return _IsSuiviAdminVisible; }
            set
            {
                if (_IsSuiviAdminVisible != value)
                {
                    if (value)
                        ResetVisibility();
                    SetProperty(ref _IsSuiviAdminVisible, value);
                }
            }
        }

        public bool IsGeneraliteVisible
        {
            get { return _IsGeneraliteVisible; }
            set
            {
                if (_IsGeneraliteVisible != value)
                {
                    if (value)
                        ResetVisibility();
                    SetProperty(ref _IsGeneraliteVisible, value);
                }
            }
        }

        public bool IsLesPiecesVisible
        {
            get { return _IsLesPiecesVisible; }
            set
            {
                if (_IsLesPiecesVisible != value)
                {
                    if (value)
                        ResetVisibility();
                    SetProperty(ref _IsLesPiecesVisible, value);
                }
            }
        }

        public bool IsLesEquipementsVisible
        {
            get { return _IsLesEquipementsVisible; }
            set
            {
                if (_IsLesEquipementsVisible != value)
                {
                    if (value)
                        ResetVisibility();
                    SetProperty(ref _IsLesEquipementsVisible, value);
                }
            }
        }

        public bool IsLesServicesVisible
        {
            get { return _IsLesServicesVisible; }
            set
            {
                if (_IsLesServicesVisible != value)
                {
                    if (value)
                        ResetVisibility();
                    SetProperty(ref _IsLesServicesVisible, value);
                }
            }
        }

        public bool IsGrilleDeControleVisible
        {
            get { return _IsGrilleDeControleVisible; }
            set
            {
                if (_IsGrilleDeControleVisible != value)
                {
                    if (value)
                        ResetVisibility();
                    SetProperty(ref _IsGrilleDeControleVisible, value);
                }
            }
        }

        /// <summary>
        /// Unlike the other tabs, this setter has no equality check. Setting it to true while it is
        /// already true still resets the others and raises the change again.
        /// </summary>
        public bool IsResultatVisible
        {
            get { return _IsResultatVisible; }
            set
            {
                if(value)
                    ResetVisibility();
                SetProperty(ref _IsResultatVisible, value);
            }
        }

        /// <summary>
        /// Popup flag. It does not reset the tabs, so the popup opens over the currently visible
        /// tab.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Editing requires a visit that is not finished and EstModifiable to be true.
        /// </summary>
        public bool CanEdit => !Visite.EtatEstTermine && EstModifiable;

        /// <summary>
        /// Raises the four completion indicators so the tab headers recompute their state. It
        /// computes nothing itself.
        /// </summary>
        public void CheckCompletionGlobal()
        {
            RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            RaisePropertyChangedWithTrace(() => Pieces_Indicateur);
            RaisePropertyChangedWithTrace(() => Equipements_Indicateur);
            RaisePropertyChangedWithTrace(() => Services_Indicateur);
        }

        /// <summary>
        /// Opens the popup in comment mode. The current criterion is assigned before
        /// TexteCommentaire, because that setter writes into the current criterion. A sub-criterion
        /// shows its parent's comment, which matches where the setter stores it. The argument must
        /// be a CritereViewModel, otherwise the cast yields null and reading Parent throws. The
        /// popup is made visible last, once its content is set.
        /// </summary>
        public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
        {
            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            TexteAideVisible = false;
            TexteCommentaire = CurrentCritereViewModel.Parent != null ? CurrentCritereViewModel.Parent.Commentaire : CurrentCritereViewModel.Commentaire;
            TexteCommentaireVisible = true;
            InfoCritere0Visible = false;
            CriteresSurface0 = new();
            IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Help mode: only the help text is shown, and the criteria list is cleared so no list from
        /// an earlier popup remains.
        /// </summary>
        public void OpenSaisieAide(IInfoCritere critereViewModel)
        {
            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            TexteAideVisible = true;
            TexteCommentaireVisible = false;
            InfoCritere0Visible = false;
            CriteresSurface0 = new();
            IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Criterion-0 mode: the popup lists a copy of C000.Criteres in a new observable
        /// collection, while the comment and help panels stay hidden.
        /// </summary>
        public void OpenInfoCritere0(IInfoCritere critereViewModel)
        {
            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            TexteAideVisible = false;
            TexteCommentaireVisible = false;
            InfoCritere0Visible = true;
            CriteresSurface0 = new(C000.Criteres);
            IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Hides every tab and the popup. The tab setters call this before showing their own tab,
        /// which keeps at most one tab visible.
        /// </summary>
        public void ResetVisibility()
        {
            IsSuiviAdminVisible = false;
            IsGeneraliteVisible = false;
            IsLesPiecesVisible = false;
            IsResultatVisible = false;
            IsLesEquipementsVisible = false;
            IsLesServicesVisible = false;
            IsGrilleDeControleVisible = false;
            IsSaisieCommentaireVisible = false;
        }

        #region OngletCommandes

        /// <summary>
        /// Gives the user a chance to save unsaved edits (IsMajEnCours) before switching. If they
        /// accept, the result is SaveBusiness's outcome, which is false when the form is invalid.
        /// If they decline, the pending flag is cleared and the edits are kept in memory unsaved.
        /// With no pending edits it returns true without prompting.
        /// </summary>
        async Task<bool> ConfirmNavigationOnglet()
        {
            bool navigation = true;
            if (IsMajEnCours)
            {
                if (await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync())
                {
                    navigation &= await SaveBusiness();
                }
                else
                {
                    IsMajEnCours = false;
                }
            }
            return navigation;
        }

        /// <summary>
        /// Each tab command getter builds a new MvxAsyncCommand on every read. Each handler runs
        /// inside SafeExecuteAsync.
        /// </summary>
        public IMvxCommand GeneraliteOngletClickCommand
        {
            get
            {
                return new MvxAsyncCommand(GeneraliteOngletClickAsync);
            }
        }

        private Task GeneraliteOngletClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                IsGeneraliteVisible = true;
            });
        }

        public IMvxCommand LesPiecesOngletClickCommand
        {
            get
            {
                return new MvxAsyncCommand(LesPiecesOngletClickAsync);
            }
        }

        /// <summary>
        /// After confirming navigation, it selects the second room and then the first when they
        /// exist. The first room is therefore the one left selected, and with a single room only
        /// that one is selected.
        /// </summary>
        private Task LesPiecesOngletClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                IsLesPiecesVisible = true;
                if (_pieces.Count() > 0)
                {
                    if(_pieces.Count > 1)
                        SelectOngletPieceAInspecter(_pieces.ElementAt(1) as PieceViewModel);
                    if (_pieces.Count > 0)
                        SelectOngletPieceAInspecter(_pieces.ElementAt(0) as PieceViewModel);
                }
            });
        }

        public IMvxCommand LesEquipementsOngletClickCommand
        {
            get
            {
                return new MvxAsyncCommand(LesEquipementsOngletClickAsync);
            }
        }

        private Task LesEquipementsOngletClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                IsLesEquipementsVisible = true;
            });
        }

        public IMvxCommand LesServicesOngletClickCommand
        {
            get
            {
                return new MvxAsyncCommand(LesServicesOngletClickAsync);
            }
        }

        private Task LesServicesOngletClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                IsLesServicesVisible = true;
            });
        }

        public IMvxCommand SuiviAdminClickCommand
        {
            get
            {
                return new MvxAsyncCommand(SuiviAdminClickAsync);
            }
        }

        private Task SuiviAdminClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                IsSuiviAdminVisible = true;
            });
        }

        public IMvxCommand ResultatClickCommand
        {
            get
            {
                return new MvxAsyncCommand(ResultatClickAsync);
            }
        }

        /// <summary>
        /// Results are reloaded after the tab is shown, so opening it always displays a freshly
        /// computed result.
        /// </summary>
        private Task ResultatClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                IsResultatVisible = true;
                LoadResultats();
            });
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
                await ConfirmNavigationOnglet();
                IsGrilleDeControleVisible = true;
            });
        }

        #endregion

        #region Commentaire

        public IMvxCommand CloseCommentaireCommand
        {
            get
            {
                return new MvxCommand(CloseCommentaire);
            }
        }

        private void CloseCommentaire()
        {
            IsSaisieCommentaireVisible = false;
        }

        #endregion

        public IMvxCommand CheckCompletionCommand
        {
            get
            {
                return new MvxCommand(CheckCompletion);
            }
        }

        /// <summary>
        /// Command wrapper that lets the view trigger a refresh of the completion indicators.
        /// </summary>
        private void CheckCompletion()
        {
            CheckCompletionGlobal();
        }

        public IMvxCommand SelectDate => new MvxCommand(OnSelectDate);

        private void OnSelectDate()
        {
            UserDialogsExtensions.ShowCalendar();
        }

        public IMvxCommand NavigateFicheMeubleCommand
        {
            get =>  new MvxAsyncCommand(OnNavigateFicheMeubleAsync);
        }

        /// <summary>
        /// Opens the rental's detail screen after the unsaved-changes check.
        /// </summary>
        private Task OnNavigateFicheMeubleAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(Meuble);
            });
        }

        public IMvxCommand NavigateFicheProprietaireCommand
        {
            get => new MvxAsyncCommand(OnNavigateFicheProprietaireAsync);
        }

        /// <summary>
        /// Navigates to the owner's contact, falling back to the mandataire when the rental has no
        /// owner.
        /// </summary>
        private Task OnNavigateFicheProprietaireAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();
                await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(Meuble.Proprietaire ?? Meuble.Mandataire);
            });
        }

        public IMvxCommand EnregistrerCommand
        {
            get => new MvxAsyncCommand(OnEnregistrerAsync);
        }

        private Task OnEnregistrerAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await SaveBusiness();
            });
        }

        /// <summary>
        /// Refuses to save while FormulaireOK is false, warning the user and returning false.
        /// Otherwise it serialises the visit data, refreshes the current version and the version
        /// list, then saves each version in turn while BusyContent shows progress. The busy text is
        /// cleared, IsMajEnCours is reset and a confirmation toast is shown only after every save
        /// has completed. An exception from Enregistrer skips these final steps.
        /// </summary>
        public override async Task<bool> SaveBusiness()
        {
            if (!FormulaireOK)
            {
                UserDialogsExtensions.Toast("Certaines informations n'ont pas été correctement remplies", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            _visiteViewModel.SerialiserDonnees(true);
            ActualiserVersionEnCours();
            ActualiserVersions();
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            foreach (var item in Versions)
            {
                await VisiteManager.Enregistrer(item.visite);
            }
            await RaisePropertyChangedWithTrace(() => Versions);
            ApplicationViewModel.Instance.BusyContent = null;
            IsMajEnCours = false;
            UserDialogsExtensions.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);
            return true;
        }

        public IMvxCommand AffichageJsonCommand
        {
            get => new MvxCommand(OnAffichageJsonCommand);
        }

        /// <summary>
        /// Serialises the visit first so Visite holds the current answers. Its properties are then
        /// copied into a fresh Visite with ValueInjecter, and that copy is written to the clipboard
        /// as JSON. The clipboard call is not awaited, so the toast can appear before the copy
        /// finishes.
        /// </summary>
        private void OnAffichageJsonCommand()
        {
            _visiteViewModel.SerialiserDonnees(true);
            var visite = new Visite();
            _ = Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard.SetTextAsync(Newtonsoft.Json.JsonConvert.SerializeObject(visite.InjectFrom(_visiteViewModel.Visite)));
            UserDialogsExtensions.Toast("JSON copié dans le presse-papier", UserDialogsExtensions.eToastType.Information);
        }

        #region Saisie Commentaire

        /// <summary>
        /// Typing here writes the comment straight into the criterion: into the parent for a
        /// sub-criterion, otherwise into the criterion itself. UpdateHasCommentaire then refreshes
        /// its comment indicator. With no current criterion, only the field changes.
        /// </summary>
        public string TexteCommentaire
        {
            get => _TexteCommentaire;
            set
            {
                if (_TexteCommentaire != value)
                {
                    if(CurrentCritereViewModel?.Parent != null)
                    {
                        CurrentCritereViewModel.Parent.Commentaire = value;
                    }
                    else if (CurrentCritereViewModel != null)
                    {
                        CurrentCritereViewModel.Commentaire = value;
                    }
                    CurrentCritereViewModel?.UpdateHasCommentaire();
                    SetProperty(ref _TexteCommentaire, value);

                }
            }
        }

        public bool TexteCommentaireVisible
        {
            get => _TexteCommentaireVisible;
            set
            {
                if (_TexteCommentaireVisible != value)
                {
                    SetProperty(ref _TexteCommentaireVisible, value);
                }
            }
        }

        public bool TexteAideVisible
        {
            get => _TexteAideVisible;
            set
            {
                if (_TexteAideVisible != value)
                {
                    SetProperty(ref _TexteAideVisible, value);
                }
            }
        }

        /// <summary>
        /// This is null if a criterion has a null Aide. Only one pass of double-space replacement is
        /// made, so three spaces become two.
        /// </summary>
        public string TexteAide => CurrentCritereViewModel?.Critere?.Aide?.Trim().Replace("  "," ");

        /// <summary>
        /// Formats as number, dash, short label. With no current criterion both parts are empty,
        /// leaving just " - ".
        /// </summary>
        public string TitrePopup => $"{CurrentCritereViewModel?.Numero} - {CurrentCritereViewModel?.Critere?.LibelleCourt}";

        /// <summary>
        /// The setter raises a change on every assignment, even for the same collection. The Open
        /// methods rely on this to refresh the list each time the popup opens.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CritereViewModel> CriteresSurface0
        {
            get => _CriteresSurface0;
            set
            {
                _CriteresSurface0 = value;
                RaisePropertyChanged(() => CriteresSurface0);
            }
        }

        #endregion

        /// <summary>
        /// Rejects a null or empty visit date with a warning toast. No date format is checked.
        /// </summary>
        bool ValiderSaisieDateVisite()
        {
            if (string.IsNullOrEmpty(DateVisite))
            {
                UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }
    }
}
