/*
 * Part of the visit result view model that serves the general-info tab and the control grid. The
 * floor list and the selected floor translate between combo entries and QGen_Etage.Resultat.
 * Adding or removing a piece rebuilds Pieces, updates shared criteria and then raises change
 * notifications. The control grid shows Criteres filtered by a status choice and an answer choice;
 * both choice lists are built lazily with "Tous" selected, and every read of the grid refills one
 * kept ObservableCollection. Header click handlers reorder that same collection in place and
 * report, through nullable per-column direction properties, which column is sorted and in which
 * direction, while the annex command opens the server document for the current filters in the
 * browser.
 */
using System.Collections.ObjectModel;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    /// <summary>
    /// ViewModel principal pour afficher le résultat d'une visite 2022.
    /// Gère les généralités, les pièces et les critères de contrôle.
    /// </summary>
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {
        #region Généralités
        /// <summary>
        /// Liste des étages disponibles pour la sélection dans les généralités.
        /// </summary>
        public List<Generalite_ElementComboBoxEtages> Generalites_ListeEtages
        {
            // Built once on first read and cached in _Generalites_ListeEtages. Entry 0 is the
            // blank choice with a null Value, followed by ground floor 0 through floor 10.
            get
            {
                if (_Generalites_ListeEtages == null)
                {
                    _Generalites_ListeEtages = new List<Generalite_ElementComboBoxEtages>
                    {
                        new Generalite_ElementComboBoxEtages { Libelle = " ", Value = null },
                        new Generalite_ElementComboBoxEtages { Libelle = "Rez-de-chaussée", Value = 0 },
                        new Generalite_ElementComboBoxEtages { Libelle = "1er", Value = 1 },
                        new Generalite_ElementComboBoxEtages { Libelle = "2ème", Value = 2 },
                        new Generalite_ElementComboBoxEtages { Libelle = "3ème", Value = 3 },
                        new Generalite_ElementComboBoxEtages { Libelle = "4ème", Value = 4 },
                        new Generalite_ElementComboBoxEtages { Libelle = "5ème", Value = 5 },
                        new Generalite_ElementComboBoxEtages { Libelle = "6ème", Value = 6 },
                        new Generalite_ElementComboBoxEtages { Libelle = "7ème", Value = 7 },
                        new Generalite_ElementComboBoxEtages { Libelle = "8ème", Value = 8 },
                        new Generalite_ElementComboBoxEtages { Libelle = "9ème", Value = 9 },
                        new Generalite_ElementComboBoxEtages { Libelle = "10ème", Value = 10 }
                    };
                }
                return _Generalites_ListeEtages;
            }
        }

        /// <summary>
        /// Étage actuellement sélectionné dans les généralités.
        /// </summary>
        public Generalite_ElementComboBoxEtages Generalites_EtageSelectionne
        {
            get
            {
                // Falls back to the blank first entry when no floor is recorded or when the
                // recorded floor has no entry; for example, a Resultat of 12 shows as blank rather
                // than making First throw.
                if (QGen_Etage.Resultat == null || !Generalites_ListeEtages.Any(x => x.Value == QGen_Etage.Resultat))
                    return Generalites_ListeEtages[0];
                // Reached only when a matching entry exists, so First always finds one here.
                return Generalites_ListeEtages.First(x => x.Value == QGen_Etage.Resultat.Value);
            }

            set
            {
                // A non-null choice is written only when it differs from the stored floor, so
                // reselecting the same floor raises nothing. Picking the blank entry also goes
                // through this branch: with a stored floor of 3 it writes the entry's null Value.
                if (value != null && QGen_Etage.Resultat != value.Value)
                {
                    QGen_Etage.Resultat = value.Value;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }
                else if (value == null)
                {
                    // A null choice clears the floor and raises a change even when the floor was
                    // already null.
                    QGen_Etage.Resultat = null;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }
            }
        }

        /// <summary>
        /// Nombre de pièces habitables.
        /// </summary>
        public int Generalites_NombrePiecesHabitables
        {
            // Recomputed from Pieces on every read; nothing is cached.
            get { return Pieces.Count(x => x.EstHabitable); }
        }

        /// <summary>
        /// Commande pour ajouter une nouvelle pièce.
        /// </summary>
        public IMvxCommand GeneraliteAjoutPieceCommand => new MvxCommand(GeneraliteAjoutPiece);

        /// <summary>
        /// The next id is one above the highest current id, not the count: ids 1, 2 and 5 give 6,
        /// and an empty list gives 1. After the piece with the highest id is removed, that id can
        /// be handed out again.
        /// </summary>
        private Int32 GetNewPieceId()
        {
            return Pieces.Count() == 0 ? 1 : Pieces.Max(x => x.Id) + 1;
        }

        /// <summary>
        /// Ajoute une nouvelle pièce à la liste des pièces.
        /// </summary>
        private void GeneraliteAjoutPiece()
        {
            // The id is computed before the piece joins the list, so it is based only on the
            // existing pieces.
            PieceViewModel pieceVM = new PieceViewModel(GetNewPieceId(), this);

            // Pieces is copied into a new list and assigned back, so the property receives a new
            // instance instead of being changed in place.
            List<IPiece> l = Pieces.ToList();
            // Valeur d'édition
            pieceVM.EstModifiable = true;
            l.Add(pieceVM);
            Pieces = l;
            // Criteria are loaded only after the piece has been added to Pieces, and before the
            // change is notified and the bindings are raised.
            pieceVM.LoadCriteres();
            NotifierChangementPiece(pieceVM, true);
            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => PiecesVisibles);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }

        /// <summary>
        /// Supprime une pièce de la liste des pièces.
        /// </summary>
        /// <param name="pieceVM">Pièce à supprimer.</param>
        public void SupprimerPiece(IPiece pieceVM)
        {
            // Suppression de la liste des pièces
            Pieces = Pieces.Where(x => x.Id != pieceVM.Id).ToList();
            // Suppression des pièces en communs
            foreach (CritereViewModel critere in Criteres.Values)
            {
                // Pieces has already been filtered by Id, so every entry sharing the removed
                // piece's Id is dropped. Only criteria flagged as shared are then told to drop the
                // piece.
                if (critere.EstCommun)
                {
                    critere.SupprimerPiece(pieceVM as PieceViewModel);
                }
            }
            // Notification
            NotifierChangementPiece(null, false);
            // The change is notified with no piece and false, whereas adding passes the new piece
            // and true; the same three properties are then raised as when adding.
            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => PiecesVisibles);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }

        #endregion Généralités

        #region GRILLE DE CONTROLE

        /// <summary>
        /// Liste des statuts disponibles pour filtrer la grille de contrôle.
        /// </summary>
        public List<GrilleDeControle_ElementComboBoxStatutCritere> GrilleDeControle_LesStatuts
        {
            // Built once. The "Tous" entry carries -1, a value that none of the four status checks
            // in the refresh matches, so it leaves the status unfiltered.
            get
            {
                if (_GrilleDeControle_LesStatuts == null)
                {
                    _GrilleDeControle_LesStatuts = new List<GrilleDeControle_ElementComboBoxStatutCritere>
                    {
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "Tous", Valeur = (eStatutCritere)(-1) },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "X (Obligatoires)", Valeur = eStatutCritere.Obligatoire },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "X_ONC (Obligatoires non compensables)", Valeur = eStatutCritere.ObligatoireNonCompensable },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "O (Optionnels)", Valeur = eStatutCritere.Optionnel },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "NA (Non applicables)", Valeur = eStatutCritere.NonApplicable }
                    };
                    // Setting the default selection here also raises a change on
                    // GrilleDeControle_LesCriteres, whose refresh reads
                    // GrilleDeControle_ReponseSelectionnee. If that answer list has not yet been
                    // read, the refresh reads it first so that its selection is set.
                    GrilleDeControle_StatutSelectionne = _GrilleDeControle_LesStatuts[0];
                }
                return _GrilleDeControle_LesStatuts;
            }
        }

        /// <summary>
        /// Statut actuellement sélectionné pour filtrer la grille de contrôle.
        /// </summary>
        public GrilleDeControle_ElementComboBoxStatutCritere GrilleDeControle_StatutSelectionne
        {
            get => _GrilleDeControle_StatutSelectionne;
            set
            {
                // Compared by reference, so only switching to another list entry counts as a
                // change. The new selection is stored before the grid change is raised, so a
                // refresh triggered by that event reads the new filter.
                if (!ReferenceEquals(_GrilleDeControle_StatutSelectionne, value))
                {
                    SetProperty(ref _GrilleDeControle_StatutSelectionne, value);
                    RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
                }
            }
        }

        /// <summary>
        /// Liste des réponses disponibles pour filtrer la grille de contrôle.
        /// </summary>
        public List<GrilleDeControle_ElementComboBoxResponse> GrilleDeControle_LesReponses
        {
            // Built once with "Tous" selected. "Tous" carries 0, and the refresh filters only when
            // the choice is Acquis, NonAcquis or NonRepondu.
            get
            {
                if (_GrilleDeControle_LesReponses == null)
                {
                    _GrilleDeControle_LesReponses = new List<GrilleDeControle_ElementComboBoxResponse>
                    {
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Tous", Valeur = (eEtatReponse)0 },
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Acquis", Valeur = eEtatReponse.Acquis },
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Non acquis", Valeur = eEtatReponse.NonAcquis },
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Non répondu", Valeur = eEtatReponse.NonRepondu }
                    };
                    GrilleDeControle_ReponseSelectionnee = _GrilleDeControle_LesReponses[0];
                }
                return _GrilleDeControle_LesReponses;
            }
        }

        /// <summary>
        /// Réponse actuellement sélectionnée pour filtrer la grille de contrôle.
        /// </summary>
        public GrilleDeControle_ElementComboBoxResponse GrilleDeControle_ReponseSelectionnee
        {
            get => _GrilleDeControle_ReponseSelectionnee;
            set
            {
                // Uses the same reference check and the same store-then-raise order as the status
                // selection.
                if (!ReferenceEquals(_GrilleDeControle_ReponseSelectionnee, value))
                {
                    SetProperty(ref _GrilleDeControle_ReponseSelectionnee, value);
                    RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
                }
            }
        }

        /// <summary>
        /// Critères affichés dans la grille de contrôle.
        /// </summary>
        public ObservableCollection<IInfoCritere> GrilleDeControle_LesCriteres
        {
            // Every read refilters from Criteres, so a view reading the grid after a filter change
            // gets fresh content. It also replaces any order set by a header click with the order
            // of Criteres.
            get
            {
                RefreshGrilleDeControle_LesCriteres();

                return _GrilleDeControle_LesCriteres;
            }
        }

        private void RefreshGrilleDeControle_LesCriteres()
        {
            // Reading both lists sets their default selections if the view has not read them yet.
            _ = GrilleDeControle_LesStatuts;
            _ = GrilleDeControle_LesReponses;
            // The query is deferred: the checks below only stack Where clauses, and nothing is
            // evaluated until the collection is filled at the end.
            var criteres = Criteres.Select(x => x.Value);

            // Only one of the four real statuses narrows the list, by exact match on Statut; any
            // other value keeps criteria of every status.
            if (GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Obligatoire ||
                GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Optionnel ||
                GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.NonApplicable ||
                GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.ObligatoireNonCompensable)
            {
                // On filtre les critères en fonction du statut sélectionné
                criteres = criteres.Where(x => x.Statut == GrilleDeControle_StatutSelectionne.Valeur);
            }

            // Resultat is a nullable bool: true means acquired, false means not acquired, and null
            // means unanswered. At most one of these three checks applies. Example: status
            // Obligatoire with answer NonAcquis keeps only mandatory criteria whose Resultat is
            // false.
            if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.Acquis)
            {
                criteres = criteres.Where(x => x.Resultat == true);
            }

            if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonAcquis)
            {
                criteres = criteres.Where(x => x.Resultat == false);
            }

            if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonRepondu)
            {
                criteres = criteres.Where(x => x.Resultat == null);
            }

            // The first refresh creates the collection, and later refreshes clear and refill the
            // same instance. A view bound to it keeps its reference and sees a reset followed by
            // one add per criterion.
            if (_GrilleDeControle_LesCriteres == null)
            {
                _GrilleDeControle_LesCriteres = new ObservableCollection<IInfoCritere>(criteres);
            }
            else
            {
                _GrilleDeControle_LesCriteres.Clear();
                foreach (var critere in criteres)
                {
                    _GrilleDeControle_LesCriteres.Add(critere);
                }
            }
        }

        /// <summary>
        /// Commande pour éditer l'annexe de la grille de contrôle.
        /// </summary>
        public IMvxCommand EditerAnnexeGrilleControleCommand
        {
            // A new command object is created on every read of this property.
            get => new MvxAsyncCommand(() => SafeExecuteAsync(OnEditerAnnexeGrilleControle, nameof(EditerAnnexeGrilleControleCommand)));
        }

        private async Task OnEditerAnnexeGrilleControle()
        {
            // Reading the grid here refreshes it, so the empty check reflects the current filters.
            if (GrilleDeControle_LesCriteres.Count == 0)
            {
                Core.Extension.UserDialogsExtensions.Toast("Le tableau est vide", Core.Extension.UserDialogsExtensions.eToastType.Information);
                return;
            }
            // The URL is the server address followed by the path, the visit id, the status and the
            // answer. The enums go through ToString, which gives the member name, or the number
            // when the value has no name.
            await Browser.OpenAsync(
                ApplicationViewModel.Instance.Dns
                .UriCombine("/api/Document/GrilleControleFiltree")
                .UriCombine(_visiteViewModel.Visite.VisiteID.ToString())
                .UriCombine(GrilleDeControle_StatutSelectionne.Valeur.ToString())
                .UriCombine(GrilleDeControle_ReponseSelectionnee.Valeur.ToString())
                , BrowserLaunchMode.SystemPreferred);
        }
        #endregion GRILLE DE CONTROLE

        #region Gestion du tri Tableau Controle
        #region Tri colonne Numero
        /// <summary>
        /// Commande pour gérer le clic sur l'en-tête de la colonne "Numero".
        /// </summary>
        public IMvxCommand HeaderNumeroClicCommand => new MvxCommand(OnHeaderNumeroClic);

        private void OnHeaderNumeroClic()
        {
            // The flag is flipped before sorting, so a column whose flag is false sorts ascending
            // on its next click. Each column keeps its own flag, so returning to a column
            // continues from its last direction.
            _isNumeroSortAscending = !_isNumeroSortAscending;
            _currentSortColumn = "Numero";

            List<IInfoCritere> sorted;
            // Sorts the collection currently displayed, which is already filtered. OrderBy and
            // OrderByDescending are stable, so criteria with equal numbers keep their current
            // relative order.
            if (!_isNumeroSortAscending)
                sorted = _GrilleDeControle_LesCriteres.OrderByDescending(c => c.Numero).ToList();
            else
                sorted = _GrilleDeControle_LesCriteres.OrderBy(c => c.Numero).ToList();

            // The collection is refilled in place rather than replaced, so the bound instance
            // stays the same.
            _GrilleDeControle_LesCriteres.Clear();
            foreach (var critere in sorted)
            {
                _GrilleDeControle_LesCriteres.Add(critere);
            }

            // The direction property of every column is raised, so the header sorted before this
            // click sees its value return to null.
            RaisePropertyChanged("NumeroSortDirection");
            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("PointsCriteresSortDirection");
            RaisePropertyChanged("PointsAcquisSortDirection");
            RaisePropertyChanged("ValidationSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }
        /// <summary>
        /// True means ascending and false means descending. The value is null whenever another
        /// column, or no column, is the current sort.
        /// </summary>
        public bool? NumeroSortDirection => _currentSortColumn == "Numero" ? _isNumeroSortAscending : null;
        #endregion Tri colonne Numero

        #region Tri colonne Intitule
        /// <summary>
        /// Commande pour gérer le clic sur l'en-tête de la colonne "Intitule".
        /// </summary>
        public IMvxCommand HeaderIntituleClicCommand => new MvxCommand(OnHeaderIntituleClic);

        private void OnHeaderIntituleClic()
        {
            // Uses the same toggle-then-sort pattern as the number column, with its own flag.
            _isIntituleSortAscending = !_isIntituleSortAscending;
            _currentSortColumn = "Intitule";

            List<IInfoCritere> sorted;
            if (!_isIntituleSortAscending)
                sorted = _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList();
            else
                sorted = _GrilleDeControle_LesCriteres.OrderBy(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList();

            _GrilleDeControle_LesCriteres.Clear();
            foreach (var critere in sorted)
            {
                _GrilleDeControle_LesCriteres.Add(critere);
            }

            RaisePropertyChanged("NumeroSortDirection");
            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("PointsCriteresSortDirection");
            RaisePropertyChanged("PointsAcquisSortDirection");
            RaisePropertyChanged("ValidationSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }
        /// <summary>
        /// Not null only while the label column is the current sort.
        /// </summary>
        public bool? IntituleSortDirection => _currentSortColumn == "Intitule" ? _isIntituleSortAscending : null;
        #endregion Tri colonne Intitule

        #region Tri colonne Statut
        /// <summary>
        /// Commande pour gérer le clic sur l'en-tête de la colonne "Statut".
        /// </summary>
        public IMvxCommand HeaderStatutClicCommand => new MvxCommand(OnHeaderStatutClic);

        private void OnHeaderStatutClic()
        {
            // Uses the same toggle-then-sort pattern, with the status column's own flag.
            _isStatutSortAscending = !_isStatutSortAscending;
            _currentSortColumn = "Statut";

            List<IInfoCritere> sorted;
            if (!_isStatutSortAscending)
                sorted = _GrilleDeControle_LesCriteres.OrderByDescending(c => c.Statut).ToList();
            else
                sorted = _GrilleDeControle_LesCriteres.OrderBy(c => c.Statut).ToList();

            _GrilleDeControle_LesCriteres.Clear();
            foreach (var critere in sorted)
            {
                _GrilleDeControle_LesCriteres.Add(critere);
            }

            RaisePropertyChanged("NumeroSortDirection");
            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("PointsCriteresSortDirection");
            RaisePropertyChanged("PointsAcquisSortDirection");
            RaisePropertyChanged("ValidationSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }
        /// <summary>
        /// Not null only while the status column is the current sort.
        /// </summary>
        public bool? StatutSortDirection => _currentSortColumn == "Statut" ? _isStatutSortAscending : null;
        #endregion Tri colonne Statut

        #region Tri colonne PointsCriteres
        /// <summary>
        /// Commande pour gérer le clic sur l'en-tête de la colonne "PointsCriteres".
        /// </summary>
        public IMvxCommand HeaderPointsCriteresClicCommand => new MvxCommand(OnHeaderPointsCriteresClic);

        private void OnHeaderPointsCriteresClic()
        {
            // Uses the same toggle-then-sort pattern, with the points column's own flag.
            _isPointsCriteresSortAscending = !_isPointsCriteresSortAscending;
            _currentSortColumn = "PointsCriteres";

            List<IInfoCritere> sorted;
            if (!_isPointsCriteresSortAscending)
                sorted = _GrilleDeControle_LesCriteres.OrderByDescending(c => c.NbPoints).ToList();
            else
                sorted = _GrilleDeControle_LesCriteres.OrderBy(c => c.NbPoints).ToList();

            _GrilleDeControle_LesCriteres.Clear();
            foreach (var critere in sorted)
            {
                _GrilleDeControle_LesCriteres.Add(critere);
            }

            RaisePropertyChanged("NumeroSortDirection");
            RaisePropertyChanged("IntituleSortDirection");
            RaisePropertyChanged("StatutSortDirection");
            RaisePropertyChanged("PointsCriteresSortDirection");
            RaisePropertyChanged("PointsAcquisSortDirection");
            RaisePropertyChanged("ValidationSortDirection");
            RaisePropertyChanged("CommentaireSortDirection");
            RaisePropertyChanged("AutresObservationsSortDirection");
        }
        /// <summary>
        /// Not null only while the points column is the current sort.
        /// </summary>
        public bool? PointsCriteresSortDirection => _currentSortColumn == "PointsCriteres" ? _isPointsCriteresSortAscending : null;
        #endregion Tri colonne PointsCriteres

        #endregion
    }
}
