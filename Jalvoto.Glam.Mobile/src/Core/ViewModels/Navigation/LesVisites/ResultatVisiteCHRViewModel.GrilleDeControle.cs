/*
 * Edits a room-by-room visit result screen. The user adds and removes pieces, builds a control
 * grid filtered by room, sorts that grid by column, sets the visit date and saves. SaveBusiness
 * checks occupancy, a room cap of five and overall form validity before it serialises the visit
 * and sends it to VisiteManager. After the save it copies the returned id back onto the visit. The
 * grid collection is one ObservableCollection instance: it is rebuilt whenever its property is
 * read and reordered in place by the header commands. Other commands open server-generated
 * documents for the saved visit or cancel its mobile extraction.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Globalization;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
    {
        #region Validation et sauvegarde

        /// <summary>
        /// Adds up the chambre count of every piece in _pieces by type and allows at most five. For
        /// example, six pieces that each count as one give 6 &gt; 5, so a warning toast is shown
        /// and false is returned. A total of exactly five passes.
        /// </summary>
        private bool ValiderNombreChambres()
        {
            if (_pieces.Sum(x => GetNbChambreFromType(x.Type)) > 5)
            {
                UserDialogsExtensions.Toast("Vous avez dépassé la limite de 5 chambres autorisées.", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns false at the first failure without saving
        /// anything. ValiderCoherenceCouchage is called first but does not gate the save here. The
        /// visit is serialised only after every check has passed, so a rejected save leaves the
        /// stored data untouched.
        /// </summary>
        public override async Task<bool> SaveBusiness()
        {
            ValiderCoherenceCouchage();
            if (!ValiderNombrePersonnes())
            {
                return false;
            }

            if (!ValiderNombreChambres())
            {
                return false;
            }

            // A visit flagged as final whose status is Termine has that flag cleared before it is
            // saved.
            if (this.VisiteViewModel.Visite.VisiVersionFinale.GetValueOrDefault())
            {
                if (this.VisiteViewModel.Visite.VisiStatut == eStatutVisite.Termine)
                {
                    this.VisiteViewModel.Visite.VisiVersionFinale = false;
                }
            }

            if (!FormulaireOK)
            {
                UserDialogsExtensions.Toast("Certaines informations n'ont pas été correctement remplies", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            // Serialises the view model data into the visit before it is sent, so the saved entity
            // reflects the current entries.
            this.VisiteViewModel.SerialiserDonnees(true);

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            var result = await VisiteManager.Enregistrer(VisiteViewModel.Visite);

            // Copies the id returned by the save back onto the visit. Later commands, such as the
            // document URLs below, build their paths from VisiteID.
            VisiteViewModel.Visite.VisiteID = result.VisiteID;


            ApplicationViewModel.Instance.BusyContent = null;

            IsMajEnCours = false;


            var v = VisiteViewModel.Visite;
            ActualiserVisite(v);

            return true;
        }

        #endregion

        /// <summary>
        /// The visit date is required before the control grid document can be opened.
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

        #region Commandes : Impressions

        /// <summary>
        /// Opens the server's CHR control grid for this visit in the browser. The URL is the
        /// configured Dns combined with the document route and the visit id.
        /// </summary>
        public IMvxCommand EditerGrilleControle =>
            new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
            {
                if (ValiderSaisieDateVisite())
                {
                    await Browser.OpenAsync($"{ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/GrilleControleCHR").UriCombine(this.VisiteViewModel.Visite.VisiteID.ToString())}");
                }
            }, "EditerGrilleControle"));

        #endregion



        #region Command : Deplacements

        /// <summary>
        /// Synchronisation applies only when the visit is linked to a meublé, that is, when
        /// MeubleID is not Guid.Empty.
        /// </summary>
        public bool EstSynchronisable => LaVisite.MeubleID != Guid.Empty;

        /// <summary>
        /// True only for a technician profile when the visit is offline and the app is not running
        /// in local mode.
        /// </summary>
        public bool AnnulerExtractionActif => ApplicationViewModel.Instance.Session.User?.Profil == eProfilUtilisateur.Technicien
                                              && EstOffline
                                              && !ApplicationViewModel.Instance.IsLocal;

        /// <summary>
        /// Returns text only when the visit is marked extracted and has an extraction date. The
        /// user's name comes from the cached user list; if no user matches, the text ends with "par
        /// " and no name.
        /// </summary>
        public string InfosExtraction
        {
            get
            {
                if (LaVisite.VisiExtraction.GetValueOrDefault())
                {
                    if (LaVisite.VisiExtractionDate != null)
                    {
                        var u = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == LaVisite.VisiExtractionUtilisateurID);
                        return $"{"Extrait le " + LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy") + " par " + u?.NomPrenom }";
                    }
                }
                return "";
            }
        }
        public IMvxCommand AnnulerExtraction => new MvxAsyncCommand(OnAnnulerExtractionAsync);


        /// <summary>
        /// A visit with no meublé cannot cancel its extraction here, so the user is only told to do
        /// it from the meublé. Otherwise, after confirmation, the extraction is cancelled through
        /// VisiteManager. The local offline and extraction flags are then reset and every bound
        /// property that depends on them is refreshed.
        /// </summary>
        private Task OnAnnulerExtractionAsync() => SafeExecuteAsync(async () =>
        {
            if (!EstSynchronisable)
            {
                await UserDialogsExtensions.ConfirmAsync("Vous devez annuler l'extraction au niveau du meublé");
                return;
            }
            if (!await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de la récupération en mode mobile de cette visite ?"))
            {
                return;
            }
            await VisiteManager.CancelExtract(this.LaVisite);

            LaVisite.ExisteOffline = false;
            LaVisite.VisiExtraction = false;
            RaisePropertyChanged(() => EstModifiable);
            RaisePropertyChanged(() => EstOffline);
            RaisePropertyChanged(() => AnnulerExtractionActif);
            RaisePropertyChanged(() => InfosExtraction);
        }, nameof(OnAnnulerExtractionAsync));


        #endregion

        #region Command : Mode de déplacement

        public string LibelleTechnicien
        {
            get
            {
                return "Technicien";
            }
        }
        #endregion

        #region Propriétés d'entête
        /// <summary>
        /// SetProperty is reached only when the reference actually changes.
        /// </summary>
        public List<ChapitreViewModel> ListeChapitresEspaceCommuns
        {
            get => _ListeChapitresEspaceCommuns;
            set
            {
                if (_ListeChapitresEspaceCommuns != value)
                {
                    SetProperty(ref _ListeChapitresEspaceCommuns, value);
                }
            }
        }

        /// <summary>
        /// Checks that every common-space criterion is filled in. With no such criteria, All
        /// returns true.
        /// </summary>
        public bool EspaceCommuns_Indicateur => GetCriteresEspaceCommuns().All(x => ((VisiteViewModel)Visite).EstRenseigne(x as CritereViewModel));

        /// <summary>
        /// True as soon as at least one piece exists.
        /// </summary>
        public bool Generalites_Indicateur => Pieces.Count() > 0;

        #endregion

        #region Ajout / suppression

        public IMvxCommand GeneraliteAjoutPieceCommand => new MvxCommand(GeneraliteAjoutPiece);

        /// <summary>
        /// Returns one more than the highest existing id, or 1 when there are no pieces. For
        /// example, ids 1 and 3 give 4. Removing a piece other than the highest never frees its id
        /// for reuse.
        /// </summary>
        private int GetNewPieceId()
        {
            if (Pieces.Count() == 0)
            {
                return 1;
            }
            return Pieces.Max(x => x.Id) + 1;
        }

        /// <summary>
        /// Builds a new list rather than adding to the current one, so the Pieces setter receives a
        /// new reference. Every new piece starts as a Chambre.
        /// </summary>
        private void GeneraliteAjoutPiece()
        {
            var piece = new PieceViewModel(GetNewPieceId(), this);
            var newPieces = Pieces.ToList();

            piece.Type = eTypePiece.Chambre;

            newPieces.Add(piece);
            Pieces = newPieces;
            NotifierChangementPiece(piece);


            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }

        /// <summary>
        /// Removes the piece by id. It is then detached from every shared (EstCommun) criterion, so
        /// common criteria keep no reference to a deleted room.
        /// </summary>
        public void SupprimerPiece(IPiece pieceVM)
        {
            Pieces = Pieces.Where(x => x.Id != pieceVM.Id)
                           .ToList();
            foreach (CritereViewModel c in Criteres.Values)
            {
                if (c.EstCommun)
                {
                    c.SupprimerPiece(pieceVM as PieceViewModel);
                }
            }

            NotifierChangementPiece(null, false);

            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }

        #endregion

        #region Grille de Controle
        /// <summary>
        /// Changing the selected room raises a change on GrilleDeControle_LesCriteres, so the bound
        /// grid re-reads it and refilters.
        /// </summary>
        public ElementListeInt GC_Chambre_Selectionnee
        {
            get => _GC_Chambre_Selectionnee;
            set
            {
                if (_GC_Chambre_Selectionnee != (value))
                {
                    SetProperty(ref _GC_Chambre_Selectionnee, value);
                    RaisePropertyChanged(nameof(GrilleDeControle_LesCriteres));
                }
            }
        }

        /// <summary>
        /// Builds a fresh list on each read, one entry per PieceViewModel, labelled "Id-NomMenu".
        /// For example, piece 2 whose NomMenu is X gives "2-X".
        /// </summary>
        public List<ElementListeInt> GC_Chambres
        {
            get
            {


                var liste = new List<ElementListeInt>();
                foreach (PieceViewModel pvm in Pieces.OfType<PieceViewModel>())
                {
                    liste.Add(new ElementListeInt { Libelle = $"{pvm.Id}-{pvm.NomMenu}", Id = pvm.Id });
                }
                return liste;
            }

        }

        /// <summary>
        /// Each read rebuilds the grid from the current pieces. Any ordering applied by the header
        /// sort commands is therefore replaced by the default order on the next read.
        /// </summary>
        public ObservableCollection<IInfoCritere> GrilleDeControle_LesCriteres
        {
            get
            {
                RefreshGrilleDeControle_LesCriteres();
                return _grilleDeControle_LesCriteres;
            }
        }

        /// <summary>
        /// A selected room with an Id above zero limits the grid to that room. A null selection or
        /// an Id of zero or less shows all rooms. Within each piece, criteria are ordered by
        /// Numero, and a missing Resultat is set to false on the criterion itself. The existing
        /// collection is cleared and refilled rather than replaced, so bindings keep observing the
        /// same instance.
        /// </summary>
        private void RefreshGrilleDeControle_LesCriteres()
        {
            var laListe = new List<IInfoCritere>();
            var lesPieces = _pieces;

            if (GC_Chambre_Selectionnee is not null && GC_Chambre_Selectionnee.Id > 0)
            {
                // filtrage de la grille à la pièce sélectionnée
                lesPieces = _pieces.Where(x => x.Id == GC_Chambre_Selectionnee.Id).ToList();
            }
            foreach (var p in lesPieces)
            {
                foreach (var i in GetCriteres(p).OrderBy(x => x.Numero))
                {
                    if (i.Resultat == null)
                    {
                        i.Resultat = false;
                    }
                    laListe.Add(i);
                }
            }
            if (_grilleDeControle_LesCriteres == null)
            {
                _grilleDeControle_LesCriteres = new ObservableCollection<IInfoCritere>(laListe);
            }
            else
            {
                _grilleDeControle_LesCriteres.Clear();
                foreach (var c in laListe)
                {
                    _grilleDeControle_LesCriteres.Add(c);
                }
            }
        }

        #endregion

        #region Commandes : Edition
        #region EditerAnnexeGrilleControle
        public IMvxCommand EditerAnnexeGrilleControleCommand => new MvxAsyncCommand(() => SafeExecuteAsync(OnEditerAnnexeGrilleControle, nameof(EditerAnnexeGrilleControleCommand)));


        /// <summary>
        /// Reading GrilleDeControle_LesCriteres here rebuilds the grid before it is counted, so the
        /// empty check reflects the current pieces and filter.
        /// </summary>
        async Task OnEditerAnnexeGrilleControle()
        {
            if (GrilleDeControle_LesCriteres.Count == 0)
            {
                UserDialogsExtensions.Toast("Le tableau est vide", UserDialogsExtensions.eToastType.Information);
                return;
            }
            await Browser.OpenAsync($"{ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/GrilleControleCHRPDF").UriCombine(this.VisiteViewModel.Visite.VisiteID.ToString())}");
        }


        #endregion
        #endregion

        #region tri des critères
        #region IMvxCommand
        #region Header N°

        public IMvxCommand HeaderNumeroClicCommand => new MvxCommand(OnHeaderNumeroClic);

        void OnHeaderNumeroClic()
        {


        }


        #endregion Header N°

        #region Header Intitulé

        public IMvxCommand HeaderIntituleClicCommand => new MvxCommand(OnHeaderIntituleClic);

        /// <summary>
        /// Each click flips this column's direction and records it as the current sort column. The
        /// title is compared with leading spaces removed, and a null Libelle counts as an empty
        /// string. The sorted copy is written back into the same collection instance. All four
        /// direction properties are raised so that only the active column reports a direction and
        /// the others go back to null.
        /// </summary>
        void OnHeaderIntituleClic()
        {
            _isIntituleSortAscending = !_isIntituleSortAscending;
            _currentSortColumn = "Intitule";
            var newList = _isIntituleSortAscending 
                ? _grilleDeControle_LesCriteres.OrderBy(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList() 
                : _grilleDeControle_LesCriteres.OrderByDescending(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList();
            _grilleDeControle_LesCriteres.Clear();
            foreach (var c in newList)
            {
                _grilleDeControle_LesCriteres.Add(c);
            }

            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }
        /// <summary>
        /// Null when another column is the current sort, otherwise the ascending flag.
        /// </summary>
        public bool? IntituleSortDirection => _currentSortColumn == "Intitule" ? _isIntituleSortAscending : null;

        #endregion Header Intitulé

        #region Header Statut

        public IMvxCommand HeaderStatutClicCommand => new MvxCommand(OnHeaderStatutClic);

        /// <summary>
        /// Same toggle-and-refill pattern as the title column, keyed on Statut.
        /// </summary>
        void OnHeaderStatutClic()
        {

            _isStatutSortAscending = !_isStatutSortAscending;
            _currentSortColumn = "Statut";
            var newList = _isStatutSortAscending 
                ? _grilleDeControle_LesCriteres.OrderBy(c => c.Statut).ToList() 
                : _grilleDeControle_LesCriteres.OrderByDescending(c => c.Statut).ToList();
            _grilleDeControle_LesCriteres.Clear();
            foreach (var c in newList)
            {
                _grilleDeControle_LesCriteres.Add(c);
            }

            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }

        public bool? StatutSortDirection => _currentSortColumn == "Statut" ? _isStatutSortAscending : null;

        #endregion Header Statut

        #region Header Validation

        public IMvxCommand HeaderValidationClicCommand => new MvxCommand(OnHeaderValidationClic);

        void OnHeaderValidationClic()
        {

        }

        #endregion Header Validation

        #region Header Commentaire

        public IMvxCommand HeaderCommentaireClicCommand => new MvxCommand(OnHeaderCommentaireClic);

        /// <summary>
        /// Sorts on the comment with leading spaces removed, treating a null comment as empty, so
        /// blank comments come first when ascending.
        /// </summary>
        void OnHeaderCommentaireClic()
        {
            _isCommentaireSortAscending = !_isCommentaireSortAscending;
            _currentSortColumn = "Commentaire";
            var newList = _isCommentaireSortAscending 
                ? _grilleDeControle_LesCriteres.OrderBy(c => (c.Commentaire ?? "").TrimStart()).ToList() 
                : _grilleDeControle_LesCriteres.OrderByDescending(c => (c.Commentaire ?? "").TrimStart()).ToList();
            _grilleDeControle_LesCriteres.Clear();
            foreach (var c in newList)
            {
                _grilleDeControle_LesCriteres.Add(c);
            }

            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }

        public bool? CommentaireSortDirection => _currentSortColumn == "Commentaire" ? _isCommentaireSortAscending : null;

        #endregion Header Commentaire

        #region Header AutresObservations

        public IMvxCommand HeaderAutresObservationsClicCommand => new MvxCommand(OnHeaderAutresObservationsClic);

        /// <summary>
        /// Same pattern as the comment column, applied to AutresObservations.
        /// </summary>
        void OnHeaderAutresObservationsClic()
        {
            _isAutresObservationsSortAscending = !_isAutresObservationsSortAscending;
            _currentSortColumn = "AutresObservations";
            var newList = _isAutresObservationsSortAscending 
                ? _grilleDeControle_LesCriteres.OrderBy(c => (c.AutresObservations ?? "").TrimStart()).ToList() 
                : _grilleDeControle_LesCriteres.OrderByDescending(c => (c.AutresObservations ?? "").TrimStart()).ToList();
            _grilleDeControle_LesCriteres.Clear();
            foreach (var c in newList)
            {
                _grilleDeControle_LesCriteres.Add(c);
            }

            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }

        public bool? AutresObservationsSortDirection => _currentSortColumn == "AutresObservations" ? _isAutresObservationsSortAscending : null;

        #endregion Header AutresObservations

        #endregion IMvxCommand
        #endregion tri des critères



        #region Entete

        /// <summary>
        /// With no owner, this still yields a single space because the concatenation keeps the
        /// separator.
        /// </summary>
        public string NomProprietaire => Meuble?.Proprietaire?.ContPrenom + " " + Meuble?.Proprietaire?.ContNom;

        /// <summary>
        /// Each missing part renders as empty text, so a meublé with no address data still shows
        /// the spaces and the dash.
        /// </summary>
        public string Adresse => $"{Meuble?.MeubAdresse1} {Meuble?.MeubAdresse2} - {Meuble?.MeubCodePostal} {Meuble?.Commune?.CommNom}";

        public string DateVisite
        {
            get
            {
                if (VisiteViewModel.Visite.VisiDate != null)
                {
                    return VisiteViewModel.Visite.VisiDate.Value.ToString("dd/MM/yyyy");

                }
                return "";
            }

            // The text is parsed with fr-FR rules, so the day comes before the month. Text that
            // fails to parse is ignored without any message. A valid date also marks the
            // administrative follow-up as in progress, unless it is already finished.
            set
            {
                var elGR = new CultureInfo("fr-FR");

                if (DateTime.TryParse(value, elGR, DateTimeStyles.None, out var data))
                {
                    if (!SuiviAdmin_EtatEstTermine)
                    {
                        SuiviAdmin_EtatEstEnCours = true;
                    }
                    VisiteViewModel.Visite.VisiDate = data;
                    RaisePropertyChanged(() => DateVisite);
                }
            }




        }

        #endregion



        #region Clique onglet

        public IMvxCommand GeneraliteOngletClickCommand => new MvxAsyncCommand(GeneraliteOngletClickAsync);
        /// <summary>
        /// The tab is switched only after ConfirmNavigationOnglet completes.
        /// </summary>
        private Task GeneraliteOngletClickAsync() => SafeExecuteAsync(async () =>
        {
            await ConfirmNavigationOnglet();

            IsGeneraliteVisible = true;

        }, nameof(GeneraliteOngletClickAsync));





        public IMvxCommand LesPiecesOngletClickCommand => new MvxAsyncCommand(LesPiecesOngletClickAsync);
        /// <summary>
        /// With two or more pieces, the second piece is selected and then the first. The final
        /// selection is always a switch from another piece to the first one. With a single piece,
        /// only that piece is selected.
        /// </summary>
        private Task LesPiecesOngletClickAsync() => SafeExecuteAsync(async () =>
        {
            await ConfirmNavigationOnglet();

            IsLesPiecesVisible = true;
            if (_pieces.Count > 1)
            {
                SelectOngletPieceAInspecter(_pieces.ElementAt(1) as PieceViewModel);
                SelectOngletPieceAInspecter(_pieces.ElementAt(0) as PieceViewModel);
            }
            else if (_pieces.Count > 0)
            {
                SelectOngletPieceAInspecter(_pieces.ElementAt(0) as PieceViewModel);
            }

        }, nameof(LesPiecesOngletClickAsync));




        public IMvxCommand LesEspacesCommunOngletClickCommand => new MvxAsyncCommand(LesEspacesCommunOngletClickAsync);
        #endregion
    }
}
