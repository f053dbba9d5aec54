/*
 * Sorts the criteria grid when a column header is clicked, formats owner, address and visit date
 * for display, tracks the selected room tab and completion indicators, and exposes the scoring
 * summary of a visit. CalculerTableauResultat fills one of five DonneeResultat slots, chosen by
 * the requested classification, and every summary property reads that slot, returning 0 or false
 * until the first calculation. ModifierEtat is the path for status changes: it may ask for
 * confirmation, resets follow-up fields, recalculates the results to set the dossier verdict,
 * keeps the final-version trace and rebuilds the equipment and service chapter lists. Most state
 * lives on _visiteViewModel.Visite, which the setters write directly before raising the
 * notifications the bindings read.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {
        #region COLONNE DE TRI

        /// <summary>
        /// An expression-bodied property, so each read builds a new command object around the same
        /// handler.
        /// </summary>
        public IMvxCommand HeaderPointsAcquisClicCommand => new MvvmCross.Commands.MvxCommand(OnHeaderPointsAcquisClic);

        void OnHeaderPointsAcquisClic()
        {
            // The flag flips before sorting, so successive clicks on this header alternate between
            // ascending and descending order.
            _isPointsAcquisSortAscending = !_isPointsAcquisSortAscending;
            _currentSortColumn = "PointsAcquis";

            // ToList materialises the sorted copy before the Clear below; a deferred OrderBy would
            // otherwise enumerate the collection after it was emptied and yield nothing.
            var orderedResult = _isPointsAcquisSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => c.PointsObtenus).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => c.PointsObtenus).ToList();

            // Refilling in place keeps the same collection object, so anything holding a reference
            // to it sees the new order.
            _GrilleDeControle_LesCriteres.Clear();
            foreach (var item in orderedResult) _GrilleDeControle_LesCriteres.Add(item);

            // All eight direction properties are raised, not just this one, so the header that was
            // sorted before goes back to null.
            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(PointsCriteresSortDirection));
            RaisePropertyChanged(nameof(PointsAcquisSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));
        }
        /// <summary>
        /// True means ascending, false descending, null that the grid is not sorted by this column.
        /// </summary>
        public bool? PointsAcquisSortDirection => _currentSortColumn == "PointsAcquis" ? _isPointsAcquisSortAscending : (bool?)null;

        public IMvxCommand HeaderValidationClicCommand => new MvvmCross.Commands.MvxCommand(OnHeaderValidationClic);
        /// <summary>
        /// Clicking this header leaves the order, the flags and _currentSortColumn untouched.
        /// </summary>
        void OnHeaderValidationClic()
        {
            //Pas de tri pour cette colonne 
        }
        public bool? ValidationSortDirection => _currentSortColumn == "Validation" ? _isValidationSortAscending : (bool?)null;


        public IMvxCommand HeaderCommentaireClicCommand => new MvvmCross.Commands.MvxCommand(OnHeaderCommentaireClic);

        void OnHeaderCommentaireClic()
        {
            _isCommentaireSortAscending = !_isCommentaireSortAscending;
            _currentSortColumn = "Commentaire";

            var orderedResult = _isCommentaireSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.Commentaire ?? "").TrimStart()).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.Commentaire ?? "").TrimStart()).ToList();

            _GrilleDeControle_LesCriteres.Clear();
            foreach (var item in orderedResult) _GrilleDeControle_LesCriteres.Add(item);

            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(PointsCriteresSortDirection));
            RaisePropertyChanged(nameof(PointsAcquisSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));
        }

        public bool? CommentaireSortDirection => _currentSortColumn == "Commentaire" ? _isCommentaireSortAscending : (bool?)null;

        public IMvxCommand HeaderAutresObservationsClicCommand => new MvvmCross.Commands.MvxCommand(OnHeaderAutresObservationsClic);

        void OnHeaderAutresObservationsClic()
        {
            _isAutresObservationsSortAscending = !_isAutresObservationsSortAscending;
            _currentSortColumn = "AutresObservations";

            var orderedResult = _isAutresObservationsSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.AutresObservations ?? "").TrimStart()).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.AutresObservations ?? "").TrimStart()).ToList();

            _GrilleDeControle_LesCriteres.Clear();
            foreach (var item in orderedResult) _GrilleDeControle_LesCriteres.Add(item);

            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(PointsCriteresSortDirection));
            RaisePropertyChanged(nameof(PointsAcquisSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));
        }
        public bool? AutresObservationsSortDirection => _currentSortColumn == "AutresObservations" ? _isAutresObservationsSortAscending : (bool?)null;
        #endregion
        /// <summary>
        /// Prefers the owner, falls back to the agent, else empty; the text is name then first name
        /// joined by one space.
        /// </summary>
        public string NomProprietaire => Meuble?.Proprietaire != null ? Meuble?.Proprietaire?.ContNom + " " + Meuble?.Proprietaire?.ContPrenom : Meuble?.Mandataire != null ? Meuble?.Mandataire?.ContNom + " " + Meuble?.Mandataire?.ContPrenom : "";
        /// <summary>
        /// Null parts interpolate as empty text, so a missing furnished unit still yields the
        /// separators, two spaces, a hyphen and two spaces.
        /// </summary>
        public string Adresse => $"{Meuble?.MeubAdresse1} {Meuble?.MeubAdresse2} - {Meuble?.MeubCodePostal} {Meuble?.Commune?.CommNom}";
        public string DateVisite
        {
            // Shown day-first as dd/MM/yyyy, or empty when the visit has no date.
            get { return _visiteViewModel.Visite.VisiDate.HasValue ? _visiteViewModel.Visite.VisiDate.Value.ToString("dd/MM/yyyy") : ""; }
            set
            {
                // Parsing with fr-FR reads input day-first, matching the getter's format; text
                // that does not parse is ignored and the stored date stays as it was.
                var culture = new CultureInfo("fr-FR");
                if (DateTime.TryParse(value, culture, DateTimeStyles.None, out DateTime date))
                {
                    // Entering a valid date moves a visit that is not finished to the in-progress
                    // state before the date is stored.
                    if (!SuiviAdmin_EtatEstTermine) SuiviAdmin_EtatEstEnCours = true;
                    _visiteViewModel.Visite.VisiDate = date;
                }
            }
        }

        /// <summary>
        /// This value picks the slot of Donnees that every result property reads.
        /// </summary>
        public int ClassementDemande => Categorie;

        /// <summary>
        /// For a version of 3 this gives "V3".
        /// </summary>
        public string VersionVisite => "V" + _version.ToString();

        /// <summary>
        /// Full label only when widthView is strictly above 1000; at exactly 1000 the single letter
        /// is shown.
        /// </summary>
        public string NomMenuGeneralites => widthView > 1000 ? "Généralités" : "G";
        public string NomMenuPieces => widthView > 1000 ? "Pièces" : "P";
        public string NomMenuEquipements => widthView > 1000 ? "Équipements" : "E";
        public string NomMenuServices => widthView > 1000 ? "Services" : "S";

        /// <summary>
        /// Pièce sélectionnée
        /// </summary>
        public PieceViewModel PieceSelectionnee
        {
            get
            {
                return _PieceSelectionnee;
            }
            set
            {
                if (_PieceSelectionnee != value)
                {
                    SetProperty(ref _PieceSelectionnee, value);
                }
            }
        }

        public bool Pieces_Indicateur
        {
            get
            {
                // Starts true only if there is at least one visible room, so an empty list gives
                // false.
                var listePieces = PiecesVisibles;
                var retVal = listePieces.Count > 0;
                foreach (PieceViewModel item in listePieces)
                {
                    // Rooms that are null or have no chapter list leave the running value as it
                    // is, so they never make the result false.
                    if (item != null && item.ListeChapitres != null)
                    {
                        // Each room must have all its chapters complete; a room with an empty
                        // chapter list counts as complete. The first failing room stops the loop
                        // with false.
                        retVal = item.ListeChapitres.All(x => x.EstComplet);
                    }
                    if (!retVal)
                        break;
                }
                return retVal;
            }
        }



        /// <summary>
        /// Sélection de l'onglet d'une pièce à inspecter à partir de l'onglet de synthèse CONTROLE VISITE.
        /// </summary>        
        public void SelectOngletPieceAInspecter(IPiece pieceViewModel)
        {
            // Marks only the room equal to the argument as selected and clears the flag on every
            // other one, so at most one tab shows as selected.
            _pieces.ForEach(x => (x as PieceViewModel).IsPieceAInspecterSelected = x == pieceViewModel);

            PieceSelectionnee = pieceViewModel as PieceViewModel;
            // Scroll is reset after the selection changes so the newly shown room opens from the
            // top.
            ResetScroll();
        }

        public void ResetScroll()
        {
            if (ResetScrollView != null)
            {
                // The returned Task is not awaited, so the reset runs without this method waiting
                // for it; when no callback is assigned nothing happens.
                ResetScrollView();
            }
        }

        public Func<Task> ResetScrollView { get; set; }

        /// <summary>
        /// Five slots, one per classification level 1 to 5; null until CalculerTableauResultat
        /// first runs.
        /// </summary>
        private DonneeResultat[] Donnees { get; set; }
        /// <summary>
        /// Level 3 reads index 2; levels of 0 or below fall back to index 0, and levels above 5
        /// fall outside the array.
        /// </summary>
        private DonneeResultat DonneesClasssementDemande => Donnees[Math.Max(ClassementDemande - 1, 0)];

        #region Résultats
        /// <summary>
        /// Nombre de point différent des EquipementALaCarte et Service  
        /// </summary>
        public int NombrePointsObligatoiresMax => Donnees != null ? DonneesClasssementDemande.NombrePointsObligatoiresMax : 0;
        /// <summary>
        /// Like the other summary properties, returns 0 (or false for the flags) while Donnees is
        /// still null.
        /// </summary>
        public int NombrePointsObligatoiresMeuble => Donnees != null ? DonneesClasssementDemande.NombrePointsObligatoiresMeuble : 0;
        public int NombrePointsObligatoiresAtteints => Donnees != null ? DonneesClasssementDemande.NombrePointsObligatoiresAtteints : 0;
        /// <summary>
        /// Minumum de point à  atteindre des critères obligatoire
        /// Calculé lors du chargement
        /// </summary>
        public int NombrePointsObligatoiresMin => Donnees != null ? DonneesClasssementDemande.NombrePointsObligatoiresMin : 0;
        /// <summary>
        /// Nombre de critère obligatoire si "non conforme" cochée  
        /// Si <see cref="ICritere.PointCollectiviteObl"/> =0 on le prend en compte pour calculer <see cref="IResultat.NombrePointsObligatoiresNonConformes"/>
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public int NombrePointsObligatoiresNonConformes => Donnees != null ? DonneesClasssementDemande.NombrePointsObligatoiresNonConformes : 0;
        /// <summary>
        /// Nombre de Points non atteint par rapport au minimum à atteindre
        /// Egal à la valeur de <see cref="IResultat.NombrePointsObligatoiresMin"/> - <see cref="IResultat.NombrePointsObligatoiresAtteints"/> si supérieur à 0
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public int NombrePointsACompenser => Donnees != null ? DonneesClasssementDemande.NombrePointsACompenser : 0;
        /// <summary>
        /// Les points obligatoires sont-ils respectés par rapport au seuil minimun à atteindre
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public bool NombrePointsObligatoiresRespectes => Donnees != null ? DonneesClasssementDemande.NombrePointsObligatoiresRespectes : false;
        /// <summary>
        /// Nombre de points à la carte prévu par la légalité
        /// </summary>
        public int NombrePointsALaCarte => Donnees != null ? DonneesClasssementDemande.NombrePointsALaCarte : 0;
        /// <summary>
        /// Nombre de points à la carte prévu par le meuble
        /// </summary>
        public int NombrePointsALaCarteMeuble => Donnees != null ? DonneesClasssementDemande.NombrePointsALaCarteMeuble : 0;
        /// <summary>
        /// Nombre de points à la carte à atteindre par rapport à la légalité
        /// Egal à <see cref="IResultat.NombrePointsALaCarte"/> 16 points dans le cas des LMNP de plus de 5 ans hors réservation exclusive aux étudiants
        /// Egal à <see cref="IResultat.NombrePointsALaCarteMeuble"/> dans les autres cas
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public int NombrePointsALaCarteAAtteindre => Donnees != null ? DonneesClasssementDemande.NombrePointsALaCarteAAtteindre : 0;
        /// <summary>
        /// Nombre de points à la carte à atteindre supplémentaire de la légalité
        /// Egal à 2 pour le classement 1 et 4**** et 3 pour le classement 5***** sinon dans tous les cas 0
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public int NombrePointsALaCarteAAtteindreHorsPoints => Donnees != null ? DonneesClasssementDemande.NombrePointsALaCarteAAtteindreHorsPoints : 0;
        /// <summary>
        /// Nombre de points à la carte à atteindre par rapport à la légalité + le supplémentaire
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public int NombrePointsALaCarteAAtteindreTotal => Donnees != null ? DonneesClasssementDemande.NombrePointsALaCarteAAtteindreTotal : 0;
        /// <summary>
        /// Nombre de critère à la carte résolue
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public int NombrePointsALaCarteAtteints => Donnees != null ? DonneesClasssementDemande.NombrePointsALaCarteAtteints : 0;
        /// <summary>
        /// Le nombre minimum à la carte est-il atteint
        /// N'est pas calculé tant que la visite n'est pas complétés
        /// </summary>
        public bool NombrePointsALaCarteRespectes => Donnees != null ? DonneesClasssementDemande.NombrePointsALaCarteRespectes : false;

        public void LoadResultats()
        {
            // The engine singleton computes from the visit and this view model; assigning through
            // Resultat also refreshes the general-information menu.
            Resultat = CMoteur2022.Instance.CalculerDonneeResultat(_visiteViewModel.Visite, this);
        }

        public bool CalculerTableauResultat()
        {
            try
            {
                // Each call starts from five fresh slots, so values from an earlier run at another
                // level are discarded.
                Donnees = new DonneeResultat[] { new DonneeResultat(), new DonneeResultat(), new DonneeResultat(), new DonneeResultat(), new DonneeResultat() };

                var critereCalcul = CMoteur2022.Instance.Criteres;
                var infoCriteres = Criteres;

                // Only the requested level's slot is computed, from the visit, the engine's
                // criteria and this view model's criteria values; the other four stay default.
                Donnees[Math.Max(ClassementDemande - 1, 0)] = DonneeResultat.CalculerPoints(
                    _visiteViewModel.Visite,
                    critereCalcul.ToList(),
                    infoCriteres.Select(c => c.Value).ToList());


                // Every summary property reads Donnees, so each is raised to make the bindings
                // re-read the new slot.
                RaisePropertyChanged(() => Donnees);
                RaisePropertyChanged(() => NombrePointsObligatoiresMax);
                RaisePropertyChanged(() => NombrePointsObligatoiresMeuble);
                RaisePropertyChanged(() => NombrePointsObligatoiresAtteints);
                RaisePropertyChanged(() => NombrePointsObligatoiresMin);
                RaisePropertyChanged(() => NombrePointsObligatoiresNonConformes);
                RaisePropertyChanged(() => NombrePointsACompenser);
                RaisePropertyChanged(() => NombrePointsObligatoiresRespectes);

                RaisePropertyChanged(() => NombrePointsALaCarte);
                RaisePropertyChanged(() => NombrePointsALaCarteMeuble);
                RaisePropertyChanged(() => NombrePointsALaCarteAAtteindre);
                RaisePropertyChanged(() => NombrePointsALaCarteAAtteindreHorsPoints);
                RaisePropertyChanged(() => NombrePointsALaCarteAAtteindreTotal);
                RaisePropertyChanged(() => NombrePointsALaCarteAtteints);
                RaisePropertyChanged(() => NombrePointsALaCarteRespectes);

                // Passing needs both the mandatory threshold and the à la carte threshold;
                // ModifierEtat turns this into the dossier verdict.
                return NombrePointsObligatoiresRespectes && NombrePointsALaCarteRespectes;
            }
            catch (Exception ex)
            {
                // Any failure is reported and counted as a failed result; if it happens after the
                // array is rebuilt, Donnees keeps the fresh default slots.
                ApplicationViewModel.Instance.TraiterException(ex, true);
                return false;
            }            
        }

        public DonneeResultat Resultat
        {
            get
            {
                return _Resultat;
            }
            set
            {
                if (_Resultat != value)
                {
                    // Beyond the value itself, the general-information menu is re-raised because
                    // its text depends on this result.
                    SetProperty(ref _Resultat, value);

                    RaisePropertyChanged(() => Generalites_InfosMenu);
                }
            }
        }
        #endregion

        #region SERVICES

        /// <summary>
        /// Services 
        /// </summary>
        public List<ChapitreViewModel> ListeChapitresServices
        {
            get
            {
                return _ListeChapitresServices;
            }
            set
            {
                if (_ListeChapitresServices != value)
                {
                    // ModifierEtat replaces this list wholesale after rebuilding the service
                    // chapters.
                    SetProperty(ref _ListeChapitresServices, value);
                }
            }
        }
        #region PIECE INDICATEURS

        /// <summary>
        /// Indicateur Services
        /// </summary>
        public bool Services_Indicateur => GetCriteresServices().ToList().All(x => Visite != null && (Visite as VisiteViewModel).EstRenseigne(x as CritereViewModel));
        #endregion
        #endregion


        #region Suivi exploitation 1

        private async Task ModifierEtat(eStatutVisite? statut)
        {
            // Confirmation is asked only when leaving the finished state while the final-version
            // flag is set.
            if (statut != eStatutVisite.Termine && SuiviAdmin_EtatEstTermine && SuiviAdmin_VersionFinale)
            {
                if (!(await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de l'état Terminé")))
                {
                    // On refusal the three state flags are re-raised so bound controls return to
                    // the unchanged status, and nothing else is modified.
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
                    return;
                }
            }

            // Captured before the status is overwritten, since it decides below whether a
            // final-version trace must be kept.
            var visiteEtatPrecedentEstTermine = SuiviAdmin_EtatEstTermine;
            // Any status change clears the document emission date, the final-version flag and the
            // owner's reply.
            SuiviAdmin_DateEmissionDoc = null;
            SuiviAdmin_VersionFinale = false;
            _visiteViewModel.Visite.VisiStatut = statut;
            _visiteViewModel.Visite.VisiReponseProprietaire = null;

            // Results are recomputed for the new status; a failed or thrown calculation marks the
            // dossier Defavorable.
            if (CalculerTableauResultat())
            {
                _visiteViewModel.Visite.VisiStatutDossier = eStatutDossier.Favorable;
            }
            else
            {
                _visiteViewModel.Visite.VisiStatutDossier = eStatutDossier.Defavorable;
            }

            // Leaving the finished state for another non-null status records the last final
            // version and sets the flag back to true after it was cleared above.
            if (statut != null && statut != eStatutVisite.Termine && visiteEtatPrecedentEstTermine)
            {
                //trace de la derniere version finale
                BasculerVersionFinale();
                SuiviAdmin_VersionFinale = true;
            }

            // Runs after the trace above: every listed version has its final mark cancelled and
            // refreshes its own bindings.
            if (Versions != null)
                foreach (ElementListeVersionViewModel item in Versions)
                {
                    item.AnnulerVersionFinale();
                    item.ActualiserPropertyChanged();
                }

            await RaisePropertyChanged(() => EstModifiable);
            await RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
            await RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
            await RaisePropertyChanged(() => SuiviAdmin_NumeroDossier);
            await RaisePropertyChanged(() => PeutGenererDocuments);
            await RaisePropertyChanged(() => PeutGenererAnnexe3);
            await RaisePropertyChanged(() => SuiviAdmin_DateEnvoiAnnexe3);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
            await RaisePropertyChanged(() => SectionValidationVisible);
            await RaisePropertyChanged(() => SuiviAdmin_DateValidationModifiable);
            await RaisePropertyChanged(() => IsChangeEtatEnabled);
            NotifierChangementPiece(null);
            await RaisePropertyChangedWithTrace(() => FormulaireOK);

            // Two container rooms with id -1 collect the equipment and service chapters, which are
            // then copied into their lists so the screens reflect the new status.
            PieceViewModel pieceEquipements = new PieceViewModel(-1, this);
            PieceViewModel pieceServices = new PieceViewModel(-1, this);

            LoadChapitre(GetCriteresEquipements(), pieceEquipements);
            LoadChapitre(GetCriteresServices(), pieceServices);

            ListeChapitresEquipements = pieceEquipements.ListeChapitres.ToList();
            ListeChapitresServices = pieceServices.ListeChapitres.ToList();

        }

        public bool SuiviAdmin_IsClassement
        {
            // The getter compares against TypeVisite, but the setter writes Classement. Only
            // setting true writes, so unchecking leaves the type as it is.
            get { return _visiteViewModel.Visite.VisiType == TypeVisite; }
            set
            {
                // Writes only when the visit's type differs, so repeated true values raise
                // nothing.
                if (value && LaVisite.VisiType != eTypeVisite.Classement)
                {
                    _visiteViewModel.Visite.VisiType = eTypeVisite.Classement;

                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_IsAccompagnement
        {
            get { return _visiteViewModel.Visite.VisiType == eTypeVisite.Accompagnement; }
            // Like the classification flag, only setting true changes the type to Accompagnement.
            set
            {
                if (value && LaVisite.VisiType != eTypeVisite.Accompagnement)
                {
                    // After the write SuiviAdmin_IsClassement reads the type again, and
                    // FormulaireOK is raised so the form state is re-read.
                    _visiteViewModel.Visite.VisiType = eTypeVisite.Accompagnement;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }



        public bool SuiviAdmin_IsPremiereDemande
        {
            // Request kind 1 is a first request and 2 is a renewal. Only setting true moves to the
            // setter's own kind.
            get { return _visiteViewModel.Visite.VisiClassementNature == 1; }
            set
            {
                if (value && _visiteViewModel.Visite.VisiClassementNature != 1)
                {
                    _visiteViewModel.Visite.VisiClassementNature = 1;

                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_IsRenouvellement
        {
            get { return _visiteViewModel.Visite.VisiClassementNature == 2; }
            set
            {
                if (value && _visiteViewModel.Visite.VisiClassementNature != 2)
                {
                    // Writing 2 makes SuiviAdmin_IsPremiereDemande read false, since both getters
                    // test the same field.
                    _visiteViewModel.Visite.VisiClassementNature = 2;

                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }


        public bool SuiviAdmin_EtatEstAFaire
        {
            get { return _visiteViewModel.Visite.VisiStatut == eStatutVisite.AFaire; }
            set
            {
                // Only a true value for a visit not already in this state starts a change;
                // ModifierEtat is not awaited, so any confirmation dialog and recalculation finish
                // after the setter returns.
                if (value)
                    if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.AFaire)
                        ModifierEtat(eStatutVisite.AFaire);
            }
        }

        #endregion
    }
}
