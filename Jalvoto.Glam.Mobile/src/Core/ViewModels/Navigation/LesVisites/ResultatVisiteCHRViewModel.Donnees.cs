/*
 * Builds and maintains the view-model state for one visit result from the engine's VisiteMoteur.
 * InitDonnees fills the Criteres and Questions dictionaries, creates a PieceViewModel per stored
 * piece, builds the shared-spaces chapters, then copies saved critere values back in and
 * recomputes the result through InstanceMoteur. The two dictionaries are the shared state: the
 * engine reads and writes them through this object's IResultat members, and the Notifier* methods
 * keep pieces, chapters and completion indicators in step after each change. Section flags for the
 * screen are mutually exclusive through ResetVisibility, and the version commands reload the whole
 * visit through ExecuterFonctionVisiteManager and ActualiserVisite.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Syncfusion.Maui.Data;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>,IResultat
    {
        #region Méthode Propriétés
        /// <summary>
        /// Order matters: criteria must exist before pieces are attached to them, and saved values
        /// are applied only after every piece has its criteria, so OnValeurChanged sees the full
        /// set.
        /// </summary>
        private async Task InitDonnees()
        {
            Meuble = VisiteMoteur.Meuble;
            VisiteViewModel = new VisiteViewModel(VisiteMoteur, this);

            // Fresh dictionaries mean a reload through ActualiserVisite starts from an empty set
            // instead of merging with the previous visit's entries.
            Criteres = new Dictionary<int, IInfoCritere>();
            Questions = new Dictionary<eQuestion, IInfoQuestion>();
            _pieces = new List<IPiece>();
            InitCriteres();
            
            _pieces = new List<IPiece>();
            // Only pieces with a non-negative Id become real pieces; the negative id -1 is kept
            // for the shared-spaces pseudo piece built below.
            foreach (var piece in VisiteMoteur.Donnees.Pieces.Pieces.Where(x=>x.Id>=0))
            {
                PieceViewModel newpiece = new(piece.Id, this);
                newpiece._Type = piece.Type;
                newpiece._Surface = piece.Surface;
                newpiece._Nom = piece.Nom;
                newpiece._EstHabitable = piece.Habitable;
                newpiece._NbCouchages = piece.NbCouchages;
                newpiece.EstModifiable = EstModifiable;
                _pieces.Add(newpiece);
                // Called without changementTypePiece, so only the engine is told here; attaching
                // type-dependent criteria happens in the loop further down.
                NotifierChangementPiece(newpiece);
            }

            // This id -1 piece is never added to _pieces; it only serves as a container from which
            // the shared-spaces chapters are copied.
            PieceViewModel pieceEspaceCommuns = new PieceViewModel(-1, this);
            LoadChapitre(GetCriteresEspaceCommuns(), pieceEspaceCommuns);
            ListeChapitresEspaceCommuns = pieceEspaceCommuns.ListeChapitres.ToList();

            foreach (PieceViewModel piece in _pieces)
            {
                NotifierChangementTypePiece(piece);
            }

            // Saved criteria whose number has no entry in Criteres are skipped, so stale ids in
            // the stored data are ignored rather than failing.
            VisiteMoteur.Donnees.Criteres.Critere.ForEach(x =>
            {
                IInfoCritere infoCritere = GetInfoCritere(x.Id);
                if (infoCritere == null) return;
                infoCritere.Commentaire = x.Commentaire;
                infoCritere.AutresObservations = x.AutresObservations;
                infoCritere.ValeurAsString = x.Valeur;
                infoCritere.Resultat = x.Resultat;
                infoCritere.OnValeurChanged();
                infoCritere.OnSousValeurChanged();
            });
            
            // Versions are loaded before the result is recomputed, and IsMajEnCours is cleared
            // last so the value writes above do not leave the visit flagged as having pending
            // changes.
            await InitVersions();
            ActualiserResultat();
             
            IsMajEnCours = false;
        }

        /// <summary>
        /// A null piece asks GetCriteres for criteria not tied to any room.
        /// </summary>
        public IEnumerable<IInfoCritere> GetCriteresEspaceCommuns()
        {
            var criteres = InstanceMoteur.GetCriteresEspaceCommuns();
            return GetCriteres(null,criteres.ToList());
        }

        /// <summary>
        /// SetProperty is only reached when the new value differs by !=, so assigning the same
        /// visit raises no notification.
        /// </summary>
        public Visite LaVisite
        {
            get
            {
                return _Visite;
            }

            set
            {
                if (_Visite != value)
                {
                    SetProperty(ref _Visite, value);
                }
            }
        }

        /// <summary>
        /// Returns the same list instance as Pieces; no filtering is applied, which is why the
        /// Pieces setter raises a change for both names.
        /// </summary>
        public List<IPiece> PiecesVisibles
        {
            get
            {
                return _pieces;
            }
        }

        public List<IPiece> Pieces
        {
            get
            {
                return _pieces;
            }

            set
            {
                if (_pieces!=value)
                {
                    SetProperty(ref _pieces,value);
                    // Bindings on PiecesVisibles would otherwise keep showing the old list after
                    // Pieces is replaced.
                    RaisePropertyChanged(()=>PiecesVisibles);
                }
            }
        }
        #endregion
        #region Méthode Visite

        public CInfoCommune Commune
        {
            get
            {
                return _Commune;
            }

            set
            {
                if (_Commune != value)
                {
                    SetProperty(ref _Commune, value);
                }
            }
        }

        public double? SurfaceReference
        {
            get
            {
                return _SurfaceReference;
            }

            set
            {
                SetProperty(ref _SurfaceReference, value);
            }
        }
        public double? SurfaceMeuble
        {
            get
            {
                return _SurfaceMeuble;
            }

            set
            {
                if (_SurfaceMeuble != value)
                {
                    SetProperty(ref _SurfaceMeuble, value);
                }
            }
        }

        /// <summary>
        /// Always 1, so the Categorie == 0 guard in NotifierChangementCritere never stops a
        /// notification in this class.
        /// </summary>
        public int Categorie
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The IVisite view model, distinct from LaVisite, which is the raw Visite record.
        /// </summary>
        public IVisite Visite => VisiteViewModel;

        #endregion   
        
        public bool CanEdit { get { return !Visite.EtatEstTermine && EstModifiable; } }

        public bool EstOffline
        {
            // A null VisiExtraction counts as false.
            get { return LaVisite.ExisteOffline || (LaVisite.VisiExtraction ?? false); }
        }

        /// <summary>
        /// The XOR is true when exactly one side holds: a local app with an offline visit gives
        /// true ^ false = true, a remote app with an online visit gives false ^ true = true, and a
        /// local app with an online visit gives true ^ true = false; editing also requires the
        /// redactor role and a non-final version.
        /// </summary>
        public bool EstModifiable { get { return (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur && !EstVersionFinale; } }

        public bool FormulaireOK { get => IsRequiredTechnicienSet; }

        /// <summary>
        /// False only when a technician is selected with Guid.Empty as id; no selection, or a null
        /// id, counts as set.
        /// </summary>
        public bool IsRequiredTechnicienSet { get => (SuiviAdmin_TechnicienSelectionne?.TechnicienId == null || SuiviAdmin_TechnicienSelectionne?.TechnicienId != Guid.Empty); }

        public bool EstVersionFinale { get => (this.VisiteViewModel.Visite.VisiVersionFinale ?? false); }
        /// <summary>
        /// Final but still missing any one of the four commission fields (response, send date,
        /// validation date, file number).
        /// </summary>
        public bool EstVersionFinaleSansReponseCommission { get => EstVersionFinale && (this.VisiteViewModel.Visite.VisiReponseCommission == null || this.VisiteViewModel.Visite.VisiDateEnvoiCommission == null || this.VisiteViewModel.Visite.VisiDateValidationCommission == null || this.VisiteViewModel.Visite.VisiNumeroDossier == null); }
        
        public bool AvecNotification { get; set; }

        #region Popups

        public CritereViewModel CurrentCritereViewModel
        {
            get => _CurrentCritereViewModel;
            // TitrePopup and TexteAide are derived from the current critere, so they are re-raised
            // whenever it changes.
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
        
        public string TexteCommentaire
        {
            get => _TexteCommentaire;
            set
            {
                if (_TexteCommentaire != value)
                {
                    // A comment typed in the popup goes to the parent critere when one exists and
                    // its comments are not independent; otherwise it goes to the current critere;
                    // with no current critere only the popup text is stored.
                    if (CurrentCritereViewModel?.Parent != null && !CurrentCritereViewModel.Parent.CommentairesIndependant)
                    {
                        CurrentCritereViewModel.Parent.Commentaire = value;
                    }
                    else if(CurrentCritereViewModel!=null)
                    {
                        CurrentCritereViewModel.Commentaire = value;
                    }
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
        /// A single Replace pass: three spaces become two, not one.
        /// </summary>
        public string? TexteAide => CurrentCritereViewModel?.Critere?.Aide?.Trim().Replace("  ", " ");
        
        public bool IsSaisieCommentaireVisible
        {
            get => _IsSaisieCommentaireVisible;
            set
            {
                if (_IsSaisieCommentaireVisible != value)
                {
                    SetProperty(ref _IsSaisieCommentaireVisible, value);
                    // CurrentCritereViewModel is dereferenced without a null check, so changing
                    // this flag requires a current critere to be set.
                    CurrentCritereViewModel.UpdateHasCommentaire();
                }
            }
        }

        public bool IsSuiviAdminVisible
        {
            get => _IsSuiviAdminVisible;
            set
            {
                if (_IsSuiviAdminVisible != value)
                {
                    // Showing a section first hides every section through ResetVisibility; this
                    // flag is still false at that point, so the SetProperty after it leaves this
                    // section as the only one shown.
                    if(value)
                    {
                        ResetVisibility();
                    }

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
                    if(value)
                    {
                        ResetVisibility();
                    }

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
                    if(value)
                    {
                        ResetVisibility();
                    }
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
                    if(value)
                    {
                        ResetVisibility();
                    }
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
                    {
                        ResetVisibility();
                    }

                    SetProperty(ref _IsGrilleDeControleVisible, value);
                }
            }
        }

        public bool IsResultatVisible
        {
            get => _IsResultatVisible;
            set
            {
                // Unlike the other section flags there is no equality guard, so setting true while
                // already true runs ResetVisibility, which sets this flag false before it is set
                // back to true.
                if (value)
                {
                    ResetVisibility();
                }

                SetProperty(ref _IsResultatVisible, value);
            }
        }

        #endregion
        #region Versions

        public ObservableCollection<ElementListeVersionCHRViewModel> Versions
        {
            get => _versions;
            set
            {
                if (_versions != value)
                {
                    SetProperty(ref _versions, value);
                }
            }
        }

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new command instance.
        /// </summary>
        public IMvxCommand AnnulerVersionFinaleCommand => new MvxAsyncCommand<Guid>(x =>
            SafeExecuteAsync(async () => { await AnnulerVersionFinale(x); }, nameof(AnnulerVersionFinaleCommand)));

        async Task AnnulerVersionFinale(Guid visiteId)
        {
            bool confirm = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous annuler le passage de cette version à l'état final ?");
            if (!confirm)
                return;

            await ExecuterFonctionVisiteManager(VisiteManager.AnnulerVersionFinale);

        }
        /// <summary>
        /// All three completion indicators must be true; CheckCompletionGlobal raises their change
        /// notifications.
        /// </summary>
        private bool EstValidee => Generalites_Indicateur && Pieces_Indicateur && EspaceCommuns_Indicateur;
        
        public IMvxCommand IndiquerVersionFinaleCommand => new MvxAsyncCommand<Guid>(x =>
            SafeExecuteAsync(async () => { await IndiquerVersionFinale(x); }, nameof(IndiquerVersionFinaleCommand)));

        async Task IndiquerVersionFinale(Guid visiteId)
        {
            // Checked before the confirmation so the user is not asked to confirm a version that
            // would be refused.
            if (!EstValidee)
            {
                UserDialogsExtensions.Toast("Cette version n'est pas finalisée : certains critères ne sont pas renseignés", UserDialogsExtensions.eToastType.Warning);
                return;
            }

            bool confirm = await UserDialogsExtensions.ConfirmAsync("Confirmez vous le passage de cette version à l'état final pour envoi à la commission ?");
            if (!confirm)
                return;

            await ExecuterFonctionVisiteManager(VisiteManager.PasserVersionFinale);
        }

        /// <summary>
        /// With avecModif true, a visit that has unsaved updates (IsMajEnCours) is refused with a
        /// toast; passing false skips the check entirely.
        /// </summary>
        bool VerifierEdition(bool avecModif = true)
        {
            if (avecModif && IsMajEnCours)
            {
                UserDialogsExtensions.Toast("Veuillez enregistrer la visite auparavant", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            return true;
        }
        /// <summary>
        /// The action receives the loaded visit's id and returns the updated visit or null; null
        /// skips the reload but still clears the busy text. If the action throws, the exception
        /// leaves before BusyContent is reset to null.
        /// </summary>
        async Task ExecuterFonctionVisiteManager(Func<Guid, Task<Visite?>> action, bool actualiserVisite = true, bool verificationModifications = true)
        {
            if (!VerifierEdition(verificationModifications))
                return;

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            var ret = await action.Invoke(VisiteViewModel.Visite.VisiteID);

            // The returned visit may come back without an owner on its Meuble, so the current one
            // is carried over before the reload uses it.
            if(ret != null && ret.Meuble.Proprietaire == null)
                ret.Meuble.Proprietaire = VisiteViewModel.Visite.Meuble.Proprietaire;

            if(actualiserVisite && ret!=null)
            { 
                await ActualiserVisite(ret);
            }
            ApplicationViewModel.Instance.BusyContent = null;
        }
        /// <summary>
        /// Rebuilds everything from the returned record: a new engine object, its data parsed from
        /// the VisiDonnees XML over the empty containers, then the critere model and InitDonnees,
        /// and finally every bound property is re-raised.
        /// </summary>
        private async Task ActualiserVisite(Visite visite)
        {
            this.VisiteMoteur = VisiteMoteurFromVisite(visite);
            this.VisiteMoteur.Donnees = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);
            InitCritereModel();
            await InitDonnees();
            await RaiseAllPropertiesChanged();
            IsMajEnCours = false;

        }

        /// <summary>
        /// Starts from empty criteria and piece containers so the engine object is usable even
        /// before its data is deserialized by the caller.
        /// </summary>
        private VisiteMoteur VisiteMoteurFromVisite(Visite visite)
        {
            PropertyInfo[] props = visite.GetType().GetProperties();

            VisiteMoteur ret = new VisiteMoteur
            {
                Donnees = new VisiteDonnees
                {
                    Criteres = new()
                    {
                        Critere = new()
                    },
                    Pieces = new()
                    {
                        Pieces = new()
                    }
                }
            };

            // Runs on the current VisiteViewModel, which is still the old one because VisiteMoteur
            // is only replaced after this method returns.
            VisiteViewModel.SerialiserDonnees(true);

            // Copies every writable public property of the visit's runtime type onto the new
            // object by the same PropertyInfo; SetValue throws if VisiteMoteur is not an instance
            // of each property's declaring type.
            props.Where(x => x.CanWrite).ForEach(x =>
            {
                x.SetValue(ret, x.GetValue(visite));
            });
            return ret;
        }

        /// <summary>
        /// Each assignment goes through its setter, so only flags that were true raise a change;
        /// IsSaisieCommentaireVisible is included and so relies on a current critere if it was
        /// true.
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

        #endregion

        /// <summary>
        /// Keyed by critere number; InitDonnees replaces the whole dictionary, and
        /// NotifierChangementTypePiece expects every value to be a CritereViewModel.
        /// </summary>
        public Dictionary<int, IInfoCritere> Criteres { get; set; }

        public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }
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
        /// Returns null when the number has no entry.
        /// </summary>
        public IInfoCritere? GetInfoCritere(int numeroCritere, string suffix = "")
        {
            if (!Criteres.ContainsKey(numeroCritere)) return null;

            return Criteres[numeroCritere];
        }
        /// <summary>
        /// Also returns null when the stored entry does not implement IInfoCritere of the requested
        /// value type, since the as cast yields null.
        /// </summary>
        public IInfoCritere<TValue>? GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
        {
            if (!Criteres.ContainsKey(numeroCritere)) return null;

            return Criteres[numeroCritere] as IInfoCritere<TValue>;
        }

        /// <summary>
        /// Adds a new number or overwrites the existing entry, so registering the same number twice
        /// keeps the last one.
        /// </summary>
        public void SetInfoCritere(int numeroCritere,IInfoCritere infoCritere)
        {
            if(Criteres.ContainsKey(numeroCritere))
            {
                Criteres[numeroCritere]= infoCritere;
            }
            else
            {
                Criteres.Add(numeroCritere,infoCritere);
            }
        }




        /// <summary>
        /// Null when the question is missing or its entry is not an IInfoQuestion of the requested
        /// value type.
        /// </summary>
        public IInfoQuestion<TValue>? GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            if (!Questions.ContainsKey(typeQuestion)) return null;

            return Questions[typeQuestion] as IInfoQuestion<TValue>;
        }

        public IInfoQuestion? GetInfoQuestion(eQuestion typeQuestion,string suffix="")
        {
            if (!Questions.ContainsKey(typeQuestion)) return null;

            return Questions[typeQuestion];
        }

        /// <summary>
        /// Same add-or-overwrite rule as SetInfoCritere.
        /// </summary>
        public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion)
        {
            if(Questions.ContainsKey(typeQuestion))
            {
                Questions[typeQuestion]= infoQuestion;
            }
            else
            {
                Questions.Add(typeQuestion,infoQuestion);
            }
        }


        /// <summary>
        /// A new list in the dictionary's enumeration order; later changes to Criteres do not
        /// affect it.
        /// </summary>
        public List<IInfoCritere> GetAllCriteres()
        {
            return Criteres.Select(x=>x.Value).ToList();
        }

        /// <summary>
        /// Each critere is pushed to the engine first, then the overall result is computed once
        /// over the updated state.
        /// </summary>
        public void ActualiserResultat()
        {
            foreach (var critere in Criteres)
            {
                InstanceMoteur.NotifierChangementCritere(critere.Key, this, true, false);
            }
            InstanceMoteur.ActualiserResultat(this);

        }

        #region EvenementCritere

		/// <summary>
		/// The new piece defaults to a bedroom and is added to the existing list in place, so no
		/// Pieces change notification is raised here.
		/// </summary>
		public IPiece AjouterPiece(int id)
		{
			PieceViewModel PieceViewModel = new(id, this);
			PieceViewModel.Type = eTypePiece.Chambre;
			Pieces.Add(PieceViewModel);
			return PieceViewModel;
		}
        public void NotifierChangementContenuVisite()
        {
            RaisePropertyChangedWithTrace(() => FormulaireOK);
            RaisePropertyChanged(()=>GC_Chambres);
		}
        /// <summary>
        /// Available criteria are the union of the general and piece-specific numbers: general {1,
        /// 2} and specific {2, 5} give {1, 2, 5}, so critere 2 and 5 get the piece attached while
        /// critere 3 has it removed.
        /// </summary>
        private void NotifierChangementTypePiece(IPiece piece)
        {
            var criteresGeneraux = InstanceMoteur.GetCriteresGeneraux(piece);
            var criteresSpecifiques = InstanceMoteur.GetCriteresSpecifiques(piece, this);

            var criteresDisponibles = criteresGeneraux.Union(criteresSpecifiques).ToArray(); 

            // The explicit CritereViewModel loop variable casts every value, so any other
            // IInfoCritere in Criteres throws InvalidCastException here.
            foreach (CritereViewModel critere in Criteres.Values)
            {
                if (criteresDisponibles.Any(i => i == critere.Numero))
                {
                    critere.AjouterPiece(piece);
                }
                else
                {
                    critere.SupprimerPiece(piece as PieceViewModel);
                }
            }
            ((PieceViewModel)piece).LoadCriteres();
            InstanceMoteur.NotifierChangementTypePiece(piece, this);
            RaisePropertyChangedWithTrace(() => Pieces);
            RaisePropertyChanged(() => Pieces_Indicateur);
            RaisePropertyChanged(() => GC_Chambres);

        }

        public void NotifierChangementPiece(IPiece piece, bool changementTypePiece = false)
        {
            if (changementTypePiece)
            {
                // On a type change, criteria are re-attached before the engine is told about the
                // piece.
                NotifierChangementTypePiece(piece);
            }
            InstanceMoteur.NotifierChangementPiece(piece, this);
        }

        public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
        {
            // Skips work while criteria are not loaded yet, and for critere number 0.
            if (Criteres.Count == 0 || Categorie == 0 || numeroCritere == 0)
            {
                return;
            }
			InstanceMoteur.NotifierChangementCritere(numeroCritere, this, notifierVM, true);

            // Shared-space chapters and every piece recompute their completion after the engine
            // has processed the change, then the global indicators are re-raised.
            if (ListeChapitresEspaceCommuns != null)
            {
                ListeChapitresEspaceCommuns.ForEach(x => x.UpdateEstComplet());
            }
                
            _pieces?.ForEach(x=>(x as PieceViewModel)?.UpdateEstComplet());    
			CheckCompletionGlobal();
			
			RaisePropertyChangedWithTrace(() => FormulaireOK);
            return;
		}

        #endregion
        public List<IInfoCritere> GetCriteres(IPiece piece)
        {
            var criteresGeneraux = InstanceMoteur.GetCriteresGeneraux(piece);
            var criteresSpecifiques =
                InstanceMoteur.GetCriteresSpecifiques(piece, this);

            // Null results from the engine are treated as empty sets, so a piece with no general
            // or specific criteria yields an empty list.
            var criteresDisponibles = (criteresGeneraux??Array.Empty<int>()).Union(criteresSpecifiques??Array.Empty<int>()); 

            return GetCriteres(piece, criteresDisponibles.ToList());
        }
    }
}
