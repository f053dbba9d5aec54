/*
 * Reacts to edits on a visit's questions, criteria and rooms by passing each change to the scoring
 * engine (InstanceMoteur), then raising the bound completion, result and validity properties. A
 * group of tab flags stays mutually exclusive: setting any one to true first calls
 * ResetVisibility, which turns them all off, so the screen shows one tab at a time. The tab,
 * navigation and save commands first go through ConfirmNavigationOnglet, which can save pending
 * edits through SaveBusiness while IsMajEnCours is set. SaveBusiness refuses to run until
 * FormulaireOK holds; it then serializes the visit and saves every version in turn. One popup,
 * switched by IsSaisieCommentaireVisible, shows a comment editor, help text or a sub-criteria
 * list, all for CurrentCritereViewModel. The document commands open server addresses built from
 * the configured Dns and the visit id.
 */
using Acr.UserDialogs;
using Jalvoto.Glam.Extensions;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using MvvmCross.Commands;
using Newtonsoft.Json;
using Omu.ValueInjecter;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {

        /// <summary>
        /// Does nothing until questions are loaded and a category is set. Question Q4 also changes
        /// which rooms are visible, so PiecesVisibles is raised before the engine runs. The
        /// completion indicators and FormulaireOK are raised last, so bindings read the state the
        /// engine has just updated.
        /// </summary>
        public void NotifierChangementQuestion(eQuestion typeQuestion, bool notifierVM = true)
        {
            if (Questions.Count == 0)
                return;
            if (Categorie == 0)
                return;

            if (typeQuestion == eQuestion.Q4)
            {
                RaisePropertyChangedWithTrace(() => PiecesVisibles);
            }
            InstanceMoteur.NotifierChangementQuestion(typeQuestion, this);
            CheckCompletionGlobal();
            RaisePropertyChangedWithTrace(() => FormulaireOK);
        }

        /// <summary>
        /// Returns early if no criteria are loaded, if no category is set, or if the criterion
        /// number is 0. After the engine call, each equipment chapter, service chapter and room
        /// recomputes its own completeness. Only then does CheckCompletionGlobal raise the tab
        /// indicators, which therefore reflect the new state, and LoadResultats refreshes the
        /// results.
        /// </summary>
        public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
        {
            if (Criteres.Count == 0)
                return;
            if (Categorie == 0)
                return;
            if (numeroCritere == 0)
                return;

            InstanceMoteur.NotifierChangementCritere(numeroCritere, this, notifierVM, true, false);

            if (ListeChapitresEquipements != null)
                ListeChapitresEquipements.ForEach(x => x.UpdateEstComplet());

            if (ListeChapitresServices != null)
                ListeChapitresServices.ForEach(x => x.UpdateEstComplet());

            if (_pieces != null)
                _pieces.ForEach(p => p.UpdateCompletion());

            CheckCompletionGlobal();
            LoadResultats();
            RaisePropertyChanged(() => FormulaireOK);
        }

        /// <summary>
        /// When a room changes type, its criterion membership is rebuilt first, so the engine's
        /// piece-change handling sees the new set. The habitable-room count is raised afterwards
        /// because either step can change it.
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

        /// <summary>
        /// Only sub-value number 41 is forwarded, to C045. Any other number is ignored.
        /// </summary>
        public void OnSousValeurChanged(int numero)
        {
            if (numero == 41)
                this.C045.OnSousValeurChanged();
        }

        /// <summary>
        /// Keeps the rooms that the engine reports as visible for this result. A null Pieces gives
        /// an empty list rather than null.
        /// </summary>
        public List<IPiece> PiecesVisible()
        {
            return Pieces?.Where(x => InstanceMoteur.EstVisible(x, this)).ToList() ?? new List<IPiece>();
        }

        /// <summary>
        /// Insert or replace: a criterion number that is already present gets the new info, and a
        /// new number is added. Duplicates therefore never throw.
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
        /// Only criterion 0 has special variants here: suffix "" returns C000, and "A" to "E"
        /// return C00A to C00E. Any other suffix, or any non-zero number, gives null.
        /// </summary>
        private IInfoCritere GetSpecialCritere(int numeroCritere, string suffix = "")
        {
            if (numeroCritere == 0)
            {
                switch (suffix)
                {
                    case "":
                        return this.C000;
                    case "A":
                        return this.C00A;
                    case "B":
                        return this.C00B;
                    case "C":
                        return this.C00C;
                    case "D":
                        return this.C00D;
                    case "E":
                        return this.C00E;
                }
            }

            return null;
        }

        public IPiece AjouterPiece(int id)
        {
            var piece = new PieceViewModel(id, this);
            Pieces.Add(piece);
            return piece;
        }

        /// <summary>
        /// Builds the set of criterion numbers that apply to the room's new type from three engine
        /// lists (state/cleanliness, general and specific), merging them with Union so duplicates
        /// collapse. Each loaded criterion then gains the room if its number is in that set and
        /// loses it otherwise. The room reloads its own criteria before the engine is told about
        /// the change.
        /// </summary>
        private void NotifierChangementTypePiece(IPiece piece)
        {
            var criteres = InstanceMoteur.GetCriteresEtatProprete(piece.Type)
                .Union(InstanceMoteur.GetCriteresGeneraux(piece))
                .Union(InstanceMoteur.GetCriteresSpecifiques(piece, this))
                .ToArray();

            // The foreach casts every value to CritereViewModel, so any other IInfoCritere
            // implementation stored in Criteres would throw InvalidCastException here.
            foreach (CritereViewModel critere in Criteres.Values)
            {
                if (criteres.Any(i => i == critere.Numero))
                    critere.AjouterPiece(piece);
                else
                    critere.SupprimerPiece(piece as PieceViewModel);
            }

            (piece as PieceViewModel).LoadCriteres();
            InstanceMoteur.NotifierChangementTypePiece(piece, this);
            RaisePropertyChangedWithTrace(() => PiecesVisibles);
        }

        /// <summary>
        /// A requested classement of null falls back to category 1. The criteria are rebuilt and
        /// the results refreshed for the new category. The capacity criteria are then updated from
        /// the capacity question's result, which may be null. Every EstClassementN is raised
        /// because a category change can flip any of them.
        /// </summary>
        private void NotifierChangementClassement()
        {
            _categorie = _visiteViewModel.Visite.VisiClassementDemande ?? 1; ;
            InitCriteres();
            ActualiserResultat();
            MiseAJourCriteresCapacite(QGen_Capacites?.Resultat);
            RaisePropertyChangedWithTrace(() => EstClassement1);
            RaisePropertyChangedWithTrace(() => EstClassement2);
            RaisePropertyChangedWithTrace(() => EstClassement3);
            RaisePropertyChangedWithTrace(() => EstClassement4);
            RaisePropertyChangedWithTrace(() => EstClassement5);
        }

        /// <summary>
        /// The flags are cumulative: with Categorie 3, EstClassement1 to 3 are true and 4 and 5 are
        /// false. With Categorie 0, all five are false.
        /// </summary>
        public bool EstClassement1 => Categorie >= 1;
        public bool EstClassement2 => Categorie >= 2;
        public bool EstClassement3 => Categorie >= 3;
        public bool EstClassement4 => Categorie >= 4;
        public bool EstClassement5 => Categorie >= 5;

        /// <summary>
        /// The criterion that the shared popup edits or describes. TitrePopup and TexteAide are
        /// computed from it, so its setter raises both.
        /// </summary>
        private CritereViewModel _CurrentCritereViewModel;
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

        private bool _IsSuiviAdminVisible;
        /// <summary>
        /// Like the other tab flags, setting this to true first clears every tab through
        /// ResetVisibility. Setting false does not call ResetVisibility again, so there is no
        /// recursion. Because of the equality guard, setting an already visible tab does not reset
        /// the others.
        /// </summary>
        public bool IsSuiviAdminVisible
        {
            get { return _IsSuiviAdminVisible; }
            set
            {
                if (_IsSuiviAdminVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsSuiviAdminVisible, value);
                }
            }
        }


        private bool _IsGeneraliteVisible;
        public bool IsGeneraliteVisible
        {
            get { return _IsGeneraliteVisible; }
            set
            {
                if (_IsGeneraliteVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsGeneraliteVisible, value);
                }
            }
        }

        private bool _IsLesPiecesVisible;
        public bool IsLesPiecesVisible
        {
            get { return _IsLesPiecesVisible; }
            set
            {
                if (_IsLesPiecesVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsLesPiecesVisible, value);
                }
            }
        }

        private bool _IsLesEquipementsVisible;
        public bool IsLesEquipementsVisible
        {
            get { return _IsLesEquipementsVisible; }
            set
            {
                if (_IsLesEquipementsVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsLesEquipementsVisible, value);
                }
            }
        }

        private bool _IsLesServicesVisible;
        public bool IsLesServicesVisible
        {
            get { return _IsLesServicesVisible; }
            set
            {
                if (_IsLesServicesVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsLesServicesVisible, value);
                }
            }
        }

        private bool _IsGrilleDeControleVisible;
        public bool IsGrilleDeControleVisible
        {
            get { return _IsGrilleDeControleVisible; }
            set
            {
                if (_IsGrilleDeControleVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsGrilleDeControleVisible, value);
                }
            }
        }

        private bool _IsResultatVisible;
        /// <summary>
        /// Unlike the other tab flags, this setter has no equality guard. Setting it to true always
        /// runs ResetVisibility, which sets this same flag false, and then SetProperty sets it true
        /// again.
        /// </summary>
        public bool IsResultatVisible
        {
            get { return _IsResultatVisible; }
            set
            {
                if (value) ResetVisibility();
                SetProperty(ref _IsResultatVisible, value);
            }
        }

        private bool _IsSaisieCommentaireVisible;
        /// <summary>
        /// Opens or closes the popup that the three Open methods share. It is not a tab, so setting
        /// it to true does not reset the tabs, but ResetVisibility does close it.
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

        private bool _InfoCritere0Visible;
        /// <summary>
        /// Picks the sub-criteria list as the popup content. It is set alongside TexteAideVisible
        /// and TexteCommentaireVisible, so exactly one of the three is true.
        /// </summary>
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
        /// Editing needs an unfinished visit and EstModifiable. For example, a finished visit is
        /// read-only even for an editor.
        /// </summary>
        public bool CanEdit => !Visite.EtatEstTermine && EstModifiable;

        /// <summary>
        /// Computes nothing itself. It only raises the four tab indicators so the bindings re-read
        /// them.
        /// </summary>
        public void CheckCompletionGlobal()
        {
            RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            RaisePropertyChangedWithTrace(() => Pieces_Indicateur);
            RaisePropertyChangedWithTrace(() => Equipements_Indicateur);
            RaisePropertyChangedWithTrace(() => Services_Indicateur);
        }

        /// <summary>
        /// A criterion that has a Parent shares the parent's comment. The editor therefore loads
        /// the parent's text, and the TexteCommentaire setter writes back to the same place. The
        /// sub-criteria list is emptied so stale items from an earlier OpenInfoCritere0 are not
        /// shown.
        /// </summary>
        public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
        {

            CurrentCritereViewModel = critereViewModel as CritereViewModel;

            // CurrentCritereViewModel is assigned before TexteCommentaire, because the
            // TexteCommentaire setter writes to that criterion.
            TexteAideVisible = false;
            TexteCommentaire = CurrentCritereViewModel.Parent != null ? CurrentCritereViewModel.Parent.Commentaire : CurrentCritereViewModel.Commentaire;
            TexteCommentaireVisible = true;

            InfoCritere0Visible = false;
            CriteresSurface0 = new ObservableCollection<CritereOuiNonViewModel>();

            IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Same popup, showing the criterion's help text (TexteAide) instead of the comment editor.
        /// </summary>
        public void OpenSaisieAide(IInfoCritere critereViewModel)
        {

            CurrentCritereViewModel = critereViewModel as CritereViewModel;

            TexteAideVisible = true;
            TexteCommentaireVisible = false;

            InfoCritere0Visible = false;
            CriteresSurface0 = new ObservableCollection<CritereOuiNonViewModel>();

            IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Shows the sub-criteria of C000. They are copied into a new collection, so the view binds
        /// to a fresh list each time the popup opens.
        /// </summary>
        public void OpenInfoCritere0(IInfoCritere critereViewModel)
        {
            CurrentCritereViewModel = critereViewModel as CritereViewModel;

            TexteAideVisible = false;
            TexteCommentaireVisible = false;

            InfoCritere0Visible = true;
            CriteresSurface0 = new ObservableCollection<CritereOuiNonViewModel>(C000.Criteres);

            IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Turns off every tab and the popup. The tab setters call this before turning themselves
        /// on, which keeps a single tab visible.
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

        #region Commands 

        /// <summary>
        /// Prompts only while edits are pending (IsMajEnCours). If the user accepts, the result is
        /// SaveBusiness's result. If the user declines, the pending flag is dropped without saving
        /// and the result stays true. With no pending edits, it returns true without prompting.
        /// </summary>
        private async Task<bool> ConfirmNavigationOnglet()
        {
            var navigation = true;
            if (IsMajEnCours)
            {
                if (await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync())
                    navigation = navigation && await SaveBusiness();
                else
                    IsMajEnCours = false;
            }

            return navigation;
        }

        /// <summary>
        /// Each read creates a new command. The click handlers are async void, so each tab switch
        /// happens after the prompt and any save have finished.
        /// </summary>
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

        public IMvxCommand LesPiecesOngletClickCommand
        {
            get
            {
                return new MvxCommand(LesPiecesOngletClick);
            }
        }

        /// <summary>
        /// After showing the rooms tab, the first room's inspection tab is selected, when there is
        /// at least one room.
        /// </summary>
        private async void LesPiecesOngletClick()
        {
            await ConfirmNavigationOnglet();
            IsLesPiecesVisible = true;

            if (_pieces.Count() > 0)
                (_pieces.ElementAt(0) as PieceViewModel).SelectOngletPieceAInspecterCommand.Execute();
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

        private async void SuiviAdminClick()
        {
            await ConfirmNavigationOnglet();
            IsSuiviAdminVisible = true;
        }


        public IMvxCommand ResultatClickCommand
        {
            get
            {
                return new MvxCommand(ResultatClick);
            }
        }

        /// <summary>
        /// Results are reloaded each time the tab opens, so they reflect edits made since the last
        /// load.
        /// </summary>
        private async void ResultatClick()
        {
            await ConfirmNavigationOnglet();
            IsResultatVisible = true;
            LoadResultats();
        }


        public IMvxCommand GrilleDeControleClickCommand
        {
            get
            {
                return new MvxCommand(GrilleDeControleClick);
            }
        }

        private async void GrilleDeControleClick()
        {
            await ConfirmNavigationOnglet();
            IsGrilleDeControleVisible = true;
        }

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

        public IMvxCommand CheckCompletionCommand
        {
            get
            {
                return new MvxCommand(CheckCompletion);
            }
        }

        private void CheckCompletion()
        {
            CheckCompletionGlobal();
        }

        public IMvxCommand SelectDate
        {
            get
            {
                return new MvxCommand(OnSelectDate);
            }
        }

        private async void OnSelectDate()
        {
            await UserDialogs.Instance.DatePromptAsync();
        }

        public IMvxCommand NavigateFicheMeubleCommand
        {
            get
            {
                return new MvxCommand(OnNavigateFicheMeuble);
            }
        }

        /// <summary>
        /// Pending edits are settled first. The navigation then opens the detail page for this
        /// visit's Meuble.
        /// </summary>
        private async void OnNavigateFicheMeuble()
        {
            await ConfirmNavigationOnglet();
            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(Meuble);
        }

        public IMvxCommand NavigateFicheProprietaireCommand
        {
            get
            {
                return new MvxCommand(OnNavigateFicheProprietaire);
            }
        }

        /// <summary>
        /// Opens the owner's contact, or the Mandataire when Proprietaire is null.
        /// </summary>
        private async void OnNavigateFicheProprietaire()
        {
            await ConfirmNavigationOnglet();
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(Meuble.Proprietaire ?? Meuble.Mandataire);
        }

        public IMvxCommand EnregistrerCommand
        {
            get
            {
                return new MvxCommand(OnEnregistrer);
            }
        }

        private async void OnEnregistrer()
        {
            await SaveBusiness();
        }

        /// <summary>
        /// Saving is refused with a warning while FormulaireOK is false. The visit data is
        /// serialized, and the current and full version lists are refreshed, before the loop saves
        /// each entry of Versions. BusyContent is cleared in the finally block whether the save
        /// succeeds or fails. IsMajEnCours is cleared only after every version has been saved.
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
            // Versions are saved one after another. A failing save stops the loop and leaves
            // IsMajEnCours set.
            try
            {
                foreach (var vv in Versions)
                {
                    await VisiteManager.Enregistrer(vv.visite);
                }
                await RaisePropertyChangedWithTrace(() => Versions);
            }
            catch (Exception)
            {
                UserDialogsExtensions.Toast("L'enregistrement a échoué", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            finally
            {
                ApplicationViewModel.Instance.BusyContent = null;
            }
            IsMajEnCours = false;
            return true;
        }

        public IMvxCommand AffichageJsonCommand
        {
            get
            {
                return new MvxCommand(OnAffichageJsonCommand);
            }
        }

        /// <summary>
        /// Serializes pending data into the visit first. Then it copies the visit's matching
        /// properties into a new Visite with InjectFrom and puts that object's JSON on the
        /// clipboard.
        /// </summary>
        private void OnAffichageJsonCommand()
        {
            _visiteViewModel.SerialiserDonnees(true);
            Clipboard.SetTextAsync(JsonConvert.SerializeObject((Visite)new Visite().InjectFrom(_visiteViewModel.Visite)));
            UserDialogs.Instance.Toast("JSON copié dans le presse-papier");
        }

        private string _TexteCommentaire;
        /// <summary>
        /// Writes to the parent criterion's comment when there is one, and to the current criterion
        /// otherwise. This mirrors how OpenSaisieCommentaire loaded the text. UpdateHasCommentaire
        /// then refreshes the criterion's comment marker.
        /// </summary>
        public string TexteCommentaire
        {
            get { return _TexteCommentaire; }
            set
            {
                if (_TexteCommentaire != value)
                {
                    if (CurrentCritereViewModel?.Parent != null)
                    {
                        CurrentCritereViewModel.Parent.Commentaire = value;
                    }
                    else if (CurrentCritereViewModel != null)
                    {
                        CurrentCritereViewModel.Commentaire = value;
                    }

                    CurrentCritereViewModel.UpdateHasCommentaire();
                    SetProperty(ref _TexteCommentaire, value);
                }
            }
        }

        private bool _TexteCommentaireVisible;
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

        private bool _TexteAideVisible;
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

        /// <summary>
        /// Collapses only one round of double spaces: four spaces become two. A null help text
        /// gives null here.
        /// </summary>
        public string TexteAide => CurrentCritereViewModel?.Critere?.Aide?.Trim().Replace("  ", " ");

        /// <summary>
        /// Formats as "number - short label": criterion 12 with label "Eau" gives "12 - Eau". With
        /// no current criterion, the result is " - ".
        /// </summary>
        public string TitrePopup => $"{CurrentCritereViewModel?.Numero} - {CurrentCritereViewModel?.Critere?.LibelleCourt}";

        private ObservableCollection<CritereOuiNonViewModel> _CriteresSurface0;
        /// <summary>
        /// The setter raises the change notice on every assignment, even when the same collection
        /// is assigned again.
        /// </summary>
        public ObservableCollection<CritereOuiNonViewModel> CriteresSurface0
        {
            get { return _CriteresSurface0; }
            set
            {
                _CriteresSurface0 = value;
                RaisePropertyChanged(() => CriteresSurface0);
            }
        }

        /// <summary>
        /// A null or empty visit date blocks the action and shows a warning. Of the document
        /// commands, only the control grid runs this check.
        /// </summary>
        private bool ValiderSaisieDateVisite()
        {
            if (string.IsNullOrEmpty(DateVisite))
            {
                UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the control-grid document in the browser. The address combines the Dns with
        /// "/api/Document/GrilleControle" and then the visit id.
        /// </summary>
        public IMvxCommand EditerGrilleControle
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    if (ValiderSaisieDateVisite())
                    {
                        await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControle"),
                            _visiteViewModel.Visite.VisiteID.ToString()));
                    }
                });
            }
        }

        public IMvxCommand EditerDecision
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Decision"),
                        _visiteViewModel.Visite.VisiteID.ToString()));
                });
            }
        }

        public IMvxCommand EditerAttestation
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Attestation"),
                        _visiteViewModel.Visite.VisiteID.ToString()));
                });
            }
        }

        /// <summary>
        /// The letter address adds a format segment after the visit id: here "docx", and "pdf" in
        /// the PDF command, so the same path serves both formats.
        /// </summary>
        public IMvxCommand EditerCourrierAccompagnementWord
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Courrier"),
                        ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "docx")));
                });
            }
        }

        public IMvxCommand EditerCourrierAccompagnementPdf
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Courrier"),
                        ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "pdf")));
                });
            }
        }

        public IMvxCommand EditerReleveSurface
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/ReleveSurface"),
                        _visiteViewModel.Visite.VisiteID.ToString()));
                });
            }
        }

        /// <summary>
        /// Delegates to the CMoteur2022 singleton rather than InstanceMoteur, passing the status
        /// the criterion had before the change.
        /// </summary>
        public void TraiterChangementStatut(IInfoCritere critere, eStatutCritere ancienStatut)
        {
            CMoteur2022.Instance.TraiterChangementStatut(this, critere, ancienStatut);
        }

        /// <summary>
        /// Tests visibility for the result passed in, not necessarily this one.
        /// </summary>
        public bool PieceVisible(IPiece piece, IResultat res)
        {
            return CMoteur2022.Instance.EstVisible(piece, res);
        }

        /// <summary>
        /// All three must hold: a requested classement, a selected technician with a non-empty id,
        /// and a chosen current classement. SaveBusiness checks this before saving.
        /// </summary>
        public bool FormulaireOK => ClassementRempli && IsRequiredTechnicienSet && IsRequiredClassementEnCoursSet;

        public bool ClassementRempli => _visiteViewModel.Visite?.VisiClassementDemande != null;

        /// <summary>
        /// A missing selection is treated as an empty id, so both a missing selection and an
        /// explicit empty id fail this check.
        /// </summary>
        public bool IsRequiredTechnicienSet => (SuiviAdmin_TechnicienSelectionne?.TechnicienId ?? Guid.Empty) != Guid.Empty;

        public bool IsRequiredClassementEnCoursSet => SuiviAdmin_ClassementEnCoursSelectionne.Value.HasValue;

        /// <summary>
        /// With C# precedence, ^ binds tighter than &amp;&amp;, and &amp;&amp; binds tighter than
        /// ||. The expression reads as ((IsLocal ^ !EstOffline) &amp;&amp; EstRedacteur &amp;&amp;
        /// state test) || EstAdmin. The XOR is true when IsLocal equals EstOffline, for example a
        /// local app with an offline visit. An admin is always enabled. A finished state counts
        /// only when the visit has no dossier number.
        /// </summary>
        public bool IsChangeEtatEnabled => ApplicationViewModel.Instance.IsLocal ^ !EstOffline && ApplicationViewModel.Instance.EstRedacteur && (SuiviAdmin_EtatEstEnCours || SuiviAdmin_EtatEstAFaire || (SuiviAdmin_EtatEstTermine && SuiviAdmin_NumeroDossier == null)) || ApplicationViewModel.Instance.EstAdmin;
        /// <summary>
        /// Uses the same local/offline pairing as IsChangeEtatEnabled, but an admin gets no
        /// override here. A finished visit is never modifiable.
        /// </summary>
        public bool EstModifiable => ApplicationViewModel.Instance.IsLocal ^ !EstOffline && ApplicationViewModel.Instance.EstRedacteur && !SuiviAdmin_EtatEstTermine;
        /// <summary>
        /// A visit counts as offline when it exists offline or is marked as extracted. A null
        /// extraction flag counts as not extracted.
        /// </summary>
        public bool EstOffline => LaVisite.ExisteOffline || (LaVisite.VisiExtraction ?? false);
        /// <summary>
        /// Shown only to a technician, for an offline visit, when the app is not local.
        /// </summary>
        public bool AnnulerExtractionActif => (ApplicationViewModel.Instance.Session.User?.Profil).Value == eProfilUtilisateur.Technicien && EstOffline && !ApplicationViewModel.Instance.IsLocal;
        public bool EstSynchronisable => this.LaVisite.MeubleID != Guid.Empty;
        
        #endregion
    }
}
