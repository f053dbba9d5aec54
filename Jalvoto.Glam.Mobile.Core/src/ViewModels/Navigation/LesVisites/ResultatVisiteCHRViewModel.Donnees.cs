/*
 * Loads a visit from the engine and exposes it to the result screen. It turns the engine data into
 * piece view models, a common-area chapter list and dictionaries of criteria and questions keyed
 * by number. It also provides the flags that decide whether the visit can be edited and which
 * section panel is shown. Changes to criteria and pieces are forwarded to InstanceMoteur, and the
 * completion indicators are then refreshed. The two final-version commands run a VisiteManager
 * function and reload the returned visit through ActualiserVisite and InitDonnees, which rebuilds
 * every collection from scratch.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Messages;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Validator.ViewModel;
using KellermanSoftware.CompareNetObjects;
using MvvmCross.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MvvmCross.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Moteur.Helpers;
using MvvmCross.Plugin.Messenger;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Common;
using Jalvoto.Glam.Mobile.Core.ViewModels.OutilsComplementaires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Synchronisation;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisiteCHRViewModel : Base.BaseViewModel<Visite>, IResultat
    {
        /// <summary>
        /// Order matters here: the dictionaries are emptied and InitCriteres runs before any piece
        /// is built, because the later steps look criteria up by number in Criteres. IsMajEnCours
        /// is cleared only at the end, after stored values are loaded and the result is recomputed,
        /// so VerifierEdition does not treat the fresh load as unsaved changes.
        /// </summary>
        private async Task InitDonnees()
        {
            // The cast means VisiteMoteur must be a Visite at runtime; otherwise this line throws
            // before anything else is loaded.
            Meuble = ((Visite)VisiteMoteur).Meuble;
            VisiteViewModel = new VisiteViewModel(VisiteMoteur, this);
            Criteres = new Dictionary<int, IInfoCritere>();
            Questions = new Dictionary<eQuestion, IInfoQuestion>();
            _pieces = new List<IPiece>();

            InitCriteres();

            _pieces = new List<IPiece>();
            //------------------------Chargement Pieces----------------------------------------------
            foreach (var piece in VisiteMoteur.Donnees.Pieces.Pieces
                .Where(x => x.Id >= 0))
            {
                // Only pieces with a non-negative Id are loaded here, because -1 is the identifier
                // the common areas use below. The piece's fields are copied into the underscore
                // members, not through the public setters such as Type.
                PieceViewModel p = new PieceViewModel(piece.Id, this);
                p._Type = piece.Type;
                p._Surface = piece.Surface;
                p._Nom = piece.Nom;
                p._EstHabitable = piece.Habitable;
                p._NbCouchages = piece.NbCouchages;
                p.EstModifiable = EstModifiable;

                _pieces.Add(p);
                // The default changementTypePiece is false, so at this stage only the engine hears
                // about the piece. Criteria are attached to pieces later, in the
                // NotifierChangementTypePiece loop.
                NotifierChangementPiece(p);
            }
            //------------------------Chargement espace commun----------------------------------------------
            PieceViewModel espaceCommuns = new PieceViewModel(-1, this);
            // The common areas are modelled as a piece with Id -1, and their chapters come from
            // the engine's common-area criterion numbers.
            LoadChapitre(GetCriteresEspaceCommuns(), espaceCommuns);


            // The chapters are copied into a separate list, which NotifierChangementCritere later
            // walks to refresh their completeness.
            ListeChapitresEspaceCommuns = espaceCommuns.ListeChapitres.ToList();


            // This runs after all pieces and the common area exist, so each criterion can be
            // attached to or detached from every real piece.
            foreach (IPiece p in _pieces)
                NotifierChangementTypePiece(p);

            // Chargement des critères
            VisiteMoteur.Donnees.Criteres.Critere.ForEach(x =>
           {
               // Saved criteria whose number is not in Criteres are skipped silently. For the
               // rest, the value, result and comments are restored before the change hooks fire,
               // so the hooks see the full stored state.
               IInfoCritere c = GetInfoCritere(x.Id);
               if (c == null) return;
               c.Commentaire = x.Commentaire;
               c.AutresObservations= x.AutresObservations;
               c.ValeurAsString = x.Valeur;
               c.Resultat = x.Resultat;
               c.OnValeurChanged();
               c.OnSousValeurChanged();
           });

            await InitVersions();

            ActualiserResultat();

            IsMajEnCours = false;

        }

        /// <summary>
        /// The engine supplies the criterion numbers, and they are resolved with a null piece.
        /// Every number returned must therefore be a key in Criteres, because GetCriteres indexes
        /// the dictionary directly.
        /// </summary>
        public IEnumerable<IInfoCritere> GetCriteresEspaceCommuns()
        {
            var numCriteres = InstanceMoteur.GetCriteresEspaceCommuns();
            return GetCriteres(null, numCriteres.ToList());
        }


        public Visite LaVisite
        {
            get => _Visite;
            set
            {
                if (_Visite != value)
                    SetProperty(ref _Visite, value);
            }
        }
        /// <summary>
        /// This returns the same list instance as Pieces, with no filtering. The Pieces setter
        /// raises its change notification too.
        /// </summary>
        public List<IPiece> PiecesVisibles => _pieces;
        public List<IPiece> Pieces
        {
            get => _pieces;
            set
            {
                if (_pieces != value)
                {
                    SetProperty(ref _pieces, value);
                    RaisePropertyChanged(() => PiecesVisibles);
                }
            }
        }

        public CInfoCommune Commune
        {
            get => _Commune;
            set
            {
                if (_Commune != value)
                    SetProperty(ref _Commune, value);
            }
        }

        public double? SurfaceReference
        {
            get => _SurfaceReference;
            set => SetProperty(ref _SurfaceReference, value);
        }

        public double? SurfaceMeuble
        {
            get => _SurfaceMeuble;
            set
            {
                if (_SurfaceMeuble != value)
                    SetProperty(ref _SurfaceMeuble, value);
            }
        }

        /// <summary>
        /// Always 1, so the Categorie == 0 guard in NotifierChangementCritere never stops
        /// processing.
        /// </summary>
        public int Categorie => 1;

        public Moteur.Models.IVisite Visite => VisiteViewModel;
        public bool CanEdit => !Visite.EtatEstTermine && EstModifiable;

        /// <summary>
        /// A visit not stored offline counts as offline only when VisiExtraction is true. A visit
        /// that exists offline always counts as offline.
        /// </summary>
        public bool EstOffline => !LaVisite.ExisteOffline ? LaVisite.VisiExtraction == true : true;

        /// <summary>
        /// In local mode only offline visits are editable; otherwise only visits that are not
        /// offline are. For example, a local app with ExisteOffline false and VisiExtraction null
        /// gives EstOffline false, so nothing can be edited. The user must also be a redactor, and
        /// the visit must not be the final version.
        /// </summary>
        public bool EstModifiable
            => (ApplicationViewModel.Instance.IsLocal ? EstOffline : !EstOffline)
                && ApplicationViewModel.Instance.EstRedacteur
                && !EstVersionFinale;

        public bool FormulaireOK
        {
            get
            {
                return IsRequiredTechnicienSet;
            }
        }



        /// <summary>
        /// This returns false only when a technician is selected whose TechnicienId is Guid.Empty.
        /// With no selection at all, the null-conditional comparison gives false, so the property
        /// returns true.
        /// </summary>
        public bool IsRequiredTechnicienSet
        {
            get
            {
                if (SuiviAdmin_TechnicienSelectionne?.TechnicienId == Guid.Empty)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
        }

        public bool EstVersionFinale => VisiteViewModel.Visite.VisiVersionFinale == true;
        /// <summary>
        /// This is true for a final version while any one of the four commission fields (response,
        /// send date, validation date, file number) is still null. A version that is not final
        /// always gives false.
        /// </summary>
        public bool EstVersionFinaleSansReponseCommission
        {
            get
            {
                if (EstVersionFinale)
                    return !(VisiteViewModel.Visite.VisiReponseCommission != null
                            && VisiteViewModel.Visite.VisiDateEnvoiCommission != null
                            && VisiteViewModel.Visite.VisiDateValidationCommission != null
                            && VisiteViewModel.Visite.VisiNumeroDossier != null);
                else
                    return false;
            }
        }

        public bool AvecNotification { get; set; } = true;

        /// <summary>
        /// TitrePopup and TexteAide are derived from the current criterion, so both are re-raised
        /// whenever it changes.
        /// </summary>
        public CritereViewModel CurrentCritereViewModel
        {
            get => _CurrentCritereViewModel;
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

        public string TitrePopup => CurrentCritereViewModel?.Critere?.LibelleCourt ?? "";

        /// <summary>
        /// The text is written to the parent criterion unless that parent keeps independent
        /// comments, in which case it goes to the current criterion. With no current criterion, the
        /// text is only kept in the backing field.
        /// </summary>
        public string TexteCommentaire
        {
            get => _TexteCommentaire;
            set
            {
                if (_TexteCommentaire != value)
                {
                    if (CurrentCritereViewModel?.Parent != null && !CurrentCritereViewModel.Parent.CommentairesIndependant)
                        CurrentCritereViewModel.Parent.Commentaire = value;
                    else if (CurrentCritereViewModel != null)
                        CurrentCritereViewModel.Commentaire = value;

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
                    SetProperty(ref _TexteCommentaireVisible, value);
            }
        }

        public bool TexteAideVisible
        {
            get => _TexteAideVisible;
            set
            {
                if (_TexteAideVisible != value)
                    SetProperty(ref _TexteAideVisible, value);
            }
        }

        /// <summary>
        /// This is null if the criterion exists but has no help text. Only one pass collapses
        /// doubled spaces, so three spaces become two.
        /// </summary>
        public string TexteAide => CurrentCritereViewModel?.Critere?.Aide?.Trim().Replace("  ", " ");

        /// <summary>
        /// After the entry panel opens or closes, the current criterion recomputes its comment
        /// flag. This setter reads CurrentCritereViewModel without a null check.
        /// </summary>
        public bool IsSaisieCommentaireVisible
        {
            get => _IsSaisieCommentaireVisible;
            set
            {
                if (_IsSaisieCommentaireVisible != value)
                {
                    SetProperty(ref _IsSaisieCommentaireVisible, value);
                    CurrentCritereViewModel.UpdateHasCommentaire();
                }
            }
        }

        /// <summary>
        /// Setting any section flag to true first calls ResetVisibility, which clears every panel,
        /// this one included. Only the requested panel stays visible, so the sections behave as
        /// mutually exclusive tabs. Setting a flag to false does not touch the others.
        /// </summary>
        public bool IsSuiviAdminVisible
        {
            get => _IsSuiviAdminVisible;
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
            get => _IsGeneraliteVisible;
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
            get => _IsLesPiecesVisible;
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

        public bool IsLesEspacesCommunVisible
        {
            get => _IsLesEspacesCommunVisible;
            set
            {
                if (_IsLesEspacesCommunVisible != value)
                {
                    if (value)
                        ResetVisibility();
                    SetProperty(ref _IsLesEspacesCommunVisible, value);
                }
            }
        }

        public bool IsGrilleDeControleVisible
        {
            get => _IsGrilleDeControleVisible;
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
        /// Unlike the other section flags, this setter has no equality guard, so assigning true
        /// again still clears every other panel.
        /// </summary>
        public bool IsResultatVisible
        {
            get => _IsResultatVisible;
            set
            {
                if (value)
                    ResetVisibility();
                SetProperty(ref _IsResultatVisible, value);
            }
        }


        public ObservableCollection<ElementListeVersionCHRViewModel> Versions
        {
            get => _versions;
            set
            {
                if (_versions != value)
                    SetProperty(ref _versions, value);
            }
        }

        /// <summary>
        /// A new command instance is created on every read of the property.
        /// </summary>
        public IMvxCommand AnnulerVersionFinaleCommand => new MvxCommand<Guid>(async (x) => await AnnulerVersionFinale(x));
        /// <summary>
        /// The user must confirm first. The manager call then runs through
        /// ExecuterFonctionVisiteManager, with the default check for pending edits and a reload
        /// afterwards.
        /// </summary>
        private async Task AnnulerVersionFinale(Guid visiteId)
        {
            var reponse = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous annuler le passage de cette version à l'état final ?");
            if (reponse == false)
                return;
            await ExecuterFonctionVisiteManager(VisiteManager.AnnulerVersionFinale);
        }

        public IMvxCommand IndiquerVersionFinaleCommand => new MvxCommand<Guid>(async (x) => await IndiquerVersionFinale(x));
        /// <summary>
        /// EstValidee requires the general, piece and common-area indicators to all be true.
        /// Otherwise a warning toast is shown and no confirmation is asked.
        /// </summary>
        private async Task IndiquerVersionFinale(Guid visiteId)
        {
            if (!EstValidee)
            {
                UserDialogsExtensions.Toast("Cette version n'est pas finalisée : certains critères ne sont pas renseignés", UserDialogsExtensions.eToastType.Warning);
                return;
            }
            var reponse = await UserDialogsExtensions.ConfirmAsync("Confirmez vous le passage de cette version à l'état final pour envoi à la commission ?");
            if (reponse == false)
                return;
            await ExecuterFonctionVisiteManager(VisiteManager.PasserVersionFinale);
        }

        /// <summary>
        /// When avecModif is false, the check is skipped and edits are always allowed. Otherwise,
        /// pending changes (IsMajEnCours) block the operation until the visit is saved.
        /// </summary>
        private bool VerifierEdition(bool avecModif = true)
        {
            if (avecModif && IsMajEnCours)
            {
                UserDialogsExtensions.Toast("Veuillez enregistrer la visite auparavant", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The manager function receives the current VisiteID and returns the updated visit, or
        /// null. A null result skips the reload but still clears the busy message. If the returned
        /// visit has no owner on its Meuble, the current owner is carried over so the reloaded
        /// screen keeps it.
        /// </summary>
        private async Task ExecuterFonctionVisiteManager(Func<Guid, Task<Visite>> action, bool actualiserVisite = true, bool verificationModifications = true)
        {
            if (!VerifierEdition(verificationModifications))
                return;
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            var visiteRetournee = await action(VisiteViewModel.Visite.VisiteID);
            if (visiteRetournee != null && visiteRetournee.Meuble.Proprietaire == null)
                visiteRetournee.Meuble.Proprietaire = VisiteViewModel.Visite.Meuble.Proprietaire;
            if (actualiserVisite && visiteRetournee != null)
                await ActualiserVisite(visiteRetournee);
            ApplicationViewModel.Instance.BusyContent = null;
        }

        private async Task ActualiserVisite(Visite visite)
        {
            // The engine visit is rebuilt from the visit returned by the manager. Its XML data is
            // deserialised after the property copy, so it replaces whatever Donnees the copy set.
            // The criteria model is then rebuilt before InitDonnees reloads everything.
            // InitDonnees is awaited here, so versions and the result are loaded before
            // RaiseAllPropertiesChanged and the reset of IsMajEnCours run.
            VisiteMoteur = VisiteMoteurFromVisite(visite);
            VisiteMoteur.Donnees = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);

            InitCritereModel();
            await InitDonnees();
            await RaiseAllPropertiesChanged();

            IsMajEnCours = false;
        }

        /// <summary>
        /// Every writable public property of the visit's runtime type is copied by reflection onto
        /// a new VisiteMoteur. This relies on VisiteMoteur accepting those properties. The empty
        /// criteria and piece lists give Donnees a non-null shape before the copy.
        /// </summary>
        private VisiteMoteur VisiteMoteurFromVisite(Visite visite)
        {
            var source = visite.GetType().GetProperties();
            VisiteMoteur visiteMoteur = new VisiteMoteur
            {
                Donnees = new VisiteDonnees
                {
                    Criteres = new ListeVisiteDonneesCritere
                    {
                        Critere = new List<VisiteDonneesCritere>()
                    },
                    Pieces = new ListeVisiteDonneesPiece
                    {
                        Pieces = new List<VisiteDonneesPiece>()
                    }
                }
            };

            // The current view model's data is serialised before the copy, while VisiteViewModel
            // still refers to the previous visit. InitDonnees replaces it afterwards.
            VisiteViewModel.SerialiserDonnees();

            source.Where(x => x.CanWrite).ForEach(x => x.SetValue(visiteMoteur, x.GetValue(visite)));

            return visiteMoteur;
        }

        /// <summary>
        /// Each assignment goes through the setter, and setting false never triggers another reset,
        /// so there is no recursion. Setting IsSaisieCommentaireVisible also makes the current
        /// criterion refresh its comment flag.
        /// </summary>
        public void ResetVisibility()
        {
            IsSuiviAdminVisible = false;
            IsGeneraliteVisible = false;
            IsLesPiecesVisible = false;
            IsLesEspacesCommunVisible = false;
            IsResultatVisible = false;
            IsGrilleDeControleVisible = false;
            IsSaisieCommentaireVisible = false;
        }

        private bool EstValidee
        {
            get
            {
                return Generalites_Indicateur && Pieces_Indicateur && EspaceCommuns_Indicateur;
            }
        }

        public Dictionary<int, IInfoCritere> Criteres { get; set; }
        public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }


        /// <summary>
        /// Only change notifications are raised here; the indicators recompute when the view reads
        /// them.
        /// </summary>
        public void CheckCompletionGlobal()
        {
            RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            RaisePropertyChangedWithTrace(() => Pieces_Indicateur);
            RaisePropertyChangedWithTrace(() => EspaceCommuns_Indicateur);
        }

        public Guid? VisiteIDSelectionne()
        {
            return VisiteViewModel?.Visite?.VisiteID;
        }


        /// <summary>
        /// This returns null for an unknown number, and InitDonnees relies on that to skip saved
        /// criteria that are no longer defined.
        /// </summary>
        public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
        {
            if (!Criteres.ContainsKey(numeroCritere))
                return null;

            return Criteres[numeroCritere];
        }

        /// <summary>
        /// This returns null both when the number is missing and when the stored criterion is not
        /// an IInfoCritere of TValue.
        /// </summary>
        public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
        {
            if (!Criteres.ContainsKey(numeroCritere))
                return null;

            return Criteres[numeroCritere] as IInfoCritere<TValue>;
        }

        /// <summary>
        /// This inserts or replaces, so registering the same number twice keeps the last criterion.
        /// </summary>
        public void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere)
        {
            if (Criteres.ContainsKey(numeroCritere))
                Criteres[numeroCritere] = infoCritere;
            else
                Criteres.Add(numeroCritere, infoCritere);
        }

        /// <summary>
        /// As with the generic criterion lookup, a missing entry and a wrong value type both give
        /// null.
        /// </summary>
        public IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            if (Questions.ContainsKey(typeQuestion))
                return Questions[typeQuestion] as IInfoQuestion<TValue>;

            return null;
        }

        public IInfoQuestion GetInfoQuestion(eQuestion typeQuestion, string suffix = "")
        {
            if (!Questions.ContainsKey(typeQuestion))
                return null;

            return Questions[typeQuestion];
        }

        /// <summary>
        /// This inserts or replaces by question type; the last registration wins.
        /// </summary>
        public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion)
        {
            if (Questions.ContainsKey(typeQuestion))
                Questions[typeQuestion] = infoQuestion;
            else
                Questions.Add(typeQuestion, infoQuestion);
        }

        public List<IInfoCritere> GetAllCriteres()
        {
            return Criteres.Select(x => x.Value).ToList();
        }

        /// <summary>
        /// Every criterion in the dictionary is pushed to the engine before the coefficients are
        /// recombined, so the combined result sees all current values.
        /// </summary>
        public void ActualiserResultat()
        {
            // Mise à jour des critères
            foreach (var item in Criteres)
                InstanceMoteur.NotifierChangementCritere(item.Key, this, true, false);

            // On recombine les coefficients
            InstanceMoteur.ActualiserResultat(this);
        }
        //-------------------------------


        //--------------------pieces----------------------------------
        public IPiece AjouterPiece(int id)
        {
            // The new piece starts as cpAutre through the Type setter and is appended to the
            // existing list in place. The Pieces setter is not involved, so no Pieces notification
            // is raised here.
            PieceViewModel p = new PieceViewModel(id, this);
            p.Type = eTypePiece.cpAutre;
            Pieces.Add(p);
            return p;
        }

        /// <summary>
        /// FormulaireOK and GC_Chambres both depend on the visit content, so they are re-raised
        /// together.
        /// </summary>
        public void NotifierChangementContenuVisite()
        {
            RaisePropertyChangedWithTrace(() => FormulaireOK);
            RaisePropertyChanged(() => GC_Chambres);
        }


        /// <summary>
        /// The piece's criterion numbers are the union of the engine's general and specific lists.
        /// Each criterion in the dictionary is then attached to the piece if its number is in that
        /// set, and detached otherwise. Only then does the piece reload its own criteria and the
        /// engine hear about the type change, so both work on the updated attachments.
        /// </summary>
        private void NotifierChangementTypePiece(IPiece piece)
        {
            var criteresPiece = InstanceMoteur.GetCriteresGeneraux(piece).Union(InstanceMoteur.GetCriteresSpecifiques(piece, this)).ToArray();

            // Parcours de tous les numéros de critères
            foreach (CritereViewModel critere in Criteres.Values)
                if (criteresPiece.Any(i => i == critere.Numero))
                    critere.AjouterPiece(piece);
                else
                    critere.SupprimerPiece(piece as PieceViewModel);

            (piece as PieceViewModel).LoadCriteres();
            InstanceMoteur.NotifierChangementTypePiece(piece, this);
            RaisePropertyChangedWithTrace(() => Pieces);
            RaisePropertyChanged(() => Pieces_Indicateur);
            RaisePropertyChanged(() => GC_Chambres);
        }



        /// <summary>
        /// When the type changed, the criteria are re-attached first, so the engine's piece
        /// notification sees the new set.
        /// </summary>
        public void NotifierChangementPiece(IPiece piece, bool changementTypePiece = false)
        {
            if (changementTypePiece)
                NotifierChangementTypePiece(piece);

            InstanceMoteur.NotifierChangementPiece(piece, this);
        }


        /// <summary>
        /// Nothing happens before the criteria are loaded (Criteres is empty) or for criterion 0.
        /// After the engine update, the completeness of the common-area chapters and the comment
        /// flags of every piece's criteria are refreshed, because any criterion change can affect
        /// either.
        /// </summary>
        public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
        {
            if (Criteres.Count == 0 || Categorie == 0 || numeroCritere == 0)
                return;

            InstanceMoteur.NotifierChangementCritere(numeroCritere, this, notifierVM, true);

            if(ListeChapitresEspaceCommuns != null)
                ListeChapitresEspaceCommuns.ForEach(x => x.UpdateEstComplet());

            if (_pieces != null)
                _pieces.ForEach(c => c.Critères.Values.ForEach(y => y.UpdateHasCommentaire()));

            CheckCompletionGlobal();

            RaisePropertyChangedWithTrace(() => FormulaireOK);
        }

        //---------------------criteres---------------------------------
        public List<IInfoCritere> GetCriteres(IPiece piece)
        {
            // Either engine list may be null, and a null list counts as empty. The union also
            // removes duplicates: general {1,2,5} and specific {5,7} give {1,2,5,7}.
            var criteresGeneraux = InstanceMoteur.GetCriteresGeneraux(piece);
            var criteresSpecifiques = InstanceMoteur.GetCriteresSpecifiques(piece, this);

            int[] arrayVide = new int[] { };

            var critereAGerer = (criteresGeneraux ?? arrayVide).Union(criteresSpecifiques ?? arrayVide).ToList();

            return GetCriteres(piece, critereAGerer);
        }

        /// <summary>
        /// The numbers are processed in ascending order, so [7,2] yields criterion 2 before
        /// criterion 7. Each number must be a key in Criteres, or the indexer throws.
        /// </summary>
        public List<IInfoCritere> GetCriteres(IPiece piece, List<int> extracteur)
        {
            if (extracteur == null)
                return new List<IInfoCritere>();

            List<IInfoCritere> resultat = new List<IInfoCritere>();

            foreach (var numeroCritereAGerer in extracteur.OrderBy(i => i))
            {
                var cvm = Criteres?[numeroCritereAGerer] as CritereViewModel;
                // A common criterion contributes its per-piece sub-criterion, which receives the
                // shared definition. It is skipped when this piece has none. Any other criterion
                // is returned as the shared instance itself.
                if (cvm.EstCommun)
                {
                    var piece_critereViewModel = cvm.GetCriterePiece((PieceViewModel)piece);
                    if (piece_critereViewModel != null)
                    {
                        piece_critereViewModel.Critere = cvm.Critere;
                        resultat.Add(piece_critereViewModel);
                    }
                }
                else
                    resultat.Add(cvm);
            }
            return resultat;
        }
    }

}
