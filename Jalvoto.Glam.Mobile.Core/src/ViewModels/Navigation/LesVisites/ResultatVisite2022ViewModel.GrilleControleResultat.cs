/*
 * Drives the control-grid and summary parts of a 2022 visit result screen. Two filter lists
 * (criterion status and answer state) set default selections when first read, and every selection
 * change tells the view to re-read the filtered criteria collection, which is rebuilt from
 * Criteres on each read. CalculerTableauResultat asks DonneeResultat.CalculerPoints for the
 * requested classification's figures, stores them in Donnees and raises change notifications; the
 * Nombre* properties read that slot. ModifierEtat sets the administrative status, recomputes the
 * result to set the file status, clears final-version marks, refreshes many bindings and rebuilds
 * the equipment and service chapter lists.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using MvvmCross.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {
        #region Classements - Grille de contrôle

        /// <summary>
        /// Built on first read and kept in the backing field, so later reads return the same list
        /// object and the default selection is set only once.
        /// </summary>
        public List<GrilleDeControle_ElementComboBoxStatutCritere> GrilleDeControle_LesStatuts
        {
            get
            {
                if (_GrilleDeControle_LesStatuts == null)
                {
                    // "Tous" must stay at index 0: its value Indifferent matches none of the
                    // status branches in GrilleDeControle_LesCriteres, so the default selection
                    // shows every criterion.
                    _GrilleDeControle_LesStatuts = new List<GrilleDeControle_ElementComboBoxStatutCritere>
                        {
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "Tous", Valeur = eStatutCritere.Indifferent },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "X (Obligatoires)", Valeur = eStatutCritere.ObligatoireSans },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "X_ONC (Obligatoires non compensables)", Valeur = eStatutCritere.ObligatoireONC },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "O (Optionnels)", Valeur = eStatutCritere.Optionnel },
                        new GrilleDeControle_ElementComboBoxStatutCritere { Libelle = "NA (Non applicables)", Valeur = eStatutCritere.NonApplicable }
                    };
                    // The first item ("Tous") is selected when the list is first built. The
                    // criteria filter reads this list first, so its selection is never null.
                    GrilleDeControle_StatutSelectionne = _GrilleDeControle_LesStatuts[0];
                }
                return _GrilleDeControle_LesStatuts;
            }
        }

        public GrilleDeControle_ElementComboBoxStatutCritere GrilleDeControle_StatutSelectionne
        {
            get => _GrilleDeControle_StatutSelectionne;
            set
            {
                // Only a different value is stored. The criteria collection is then re-announced
                // so the view rebuilds it with the new filter. The lazy getter above also goes
                // through this setter.
                if (_GrilleDeControle_StatutSelectionne != value)
                {
                    SetProperty(ref _GrilleDeControle_StatutSelectionne, value);
                    RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
                }
            }
        }

        public List<GrilleDeControle_ElementComboBoxResponse> GrilleDeControle_LesReponses
        {
            get
            {
                if (_GrilleDeControle_LesReponses == null)
                {
                    // Lors de l'ajout d'une valeur dans l'enumeration eEtatReponse, penser à l'ajouter également ici
                    _GrilleDeControle_LesReponses = new List<GrilleDeControle_ElementComboBoxResponse>
                    {
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Tous", Valeur = eEtatReponse.Indifferent },
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Acquis", Valeur = eEtatReponse.Acquis },
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Non acquis", Valeur = eEtatReponse.NonAcquis },
                        new GrilleDeControle_ElementComboBoxResponse { Libelle = "Non répondu", Valeur = eEtatReponse.NonRepondu }
                    };
                    // The default "Tous" maps to Indifferent, which skips all three Resultat
                    // filters in GrilleDeControle_LesCriteres.
                    GrilleDeControle_ReponseSelectionnee = _GrilleDeControle_LesReponses[0];
                }
                return _GrilleDeControle_LesReponses;
            }
        }

        public GrilleDeControle_ElementComboBoxResponse GrilleDeControle_ReponseSelectionnee
        {
            get => _GrilleDeControle_ReponseSelectionnee;
            set
            {
                if (_GrilleDeControle_ReponseSelectionnee != value)
                {
                    SetProperty(ref _GrilleDeControle_ReponseSelectionnee, value);
                    RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
                }
            }
        }

        /// <summary>
        /// Nothing is cached: each read shows a loading dialog and builds a new collection,
        /// including the read made by OnEditerAnnexeGrilleControle to test for emptiness. Example:
        /// status Optionnel with answer NonAcquis keeps only criteria whose Statut is Optionnel and
        /// whose Resultat is false.
        /// </summary>
        public ObservableCollection<IInfoCritere> GrilleDeControle_LesCriteres 
        {
            get
            {
                // The using block disposes the loading dialog when the getter returns, whichever
                // branch produced the result.
                using (var loader = Acr.UserDialogs.UserDialogs.Instance.Loading("Chargement"))
                {
                    loader.Show();

                    // Reading both lists sets their default selections if the view has not read them yet.
                    _ = GrilleDeControle_LesStatuts;
                    _ = GrilleDeControle_LesReponses;
                    // Criteres is a dictionary of answered criteria keyed by int; only its values
                    // are filtered, in the dictionary's enumeration order.
                    IEnumerable<IInfoCritere> liste = Criteres.Select(x => x.Value);

                    // Indifferent is not in this list, so "Tous" leaves the status unfiltered.
                    if (GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.ObligatoireSans
                        || GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Optionnel
                        || GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.NonApplicable
                        || GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.ObligatoireONC)
                    {
                        // Where is deferred; the filters run when the ObservableCollection is
                        // built below, while the loader is still shown.
                        liste = liste.Where(x => x.Statut == GrilleDeControle_StatutSelectionne.Valeur);
                    }

                    // Resultat is a nullable bool: true means acquired, false means not acquired
                    // and null means unanswered. The three answer branches are mutually exclusive.
                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.Acquis)
                    {
                        liste = liste.Where(x => x.Resultat == true);
                    }

                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonAcquis)
                    {
                        liste = liste.Where(x => x.Resultat == false);
                    }

                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonRepondu)
                    {
                        liste = liste.Where(x => x.Resultat == null);
                    }

                    return new ObservableCollection<IInfoCritere>(liste);
                }                
            }
        }

        /// <summary>
        /// A new command object is created on each read of this property. The lambda starts the
        /// async method without awaiting it.
        /// </summary>
        public IMvxCommand EditerAnnexeGrilleControleCommand => new MvxCommand(() => OnEditerAnnexeGrilleControle());
        private async Task OnEditerAnnexeGrilleControle()
        {
            // An empty filtered table shows an information toast and opens nothing.
            if (GrilleDeControle_LesCriteres.Count == 0)
            {
                UserDialogsExtensions.Toast("Le tableau est vide", UserDialogsExtensions.eToastType.Information);
                return;
            }

            // The path segments are appended in order: the visit ID, then the enum names of the
            // two selections (ToString on an enum gives its member name, e.g. "Optionnel" and
            // "Acquis"). The resulting address is opened through Xamarin.Essentials Browser.
            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/GrilleControleFiltree").UriCombine(_visiteViewModel.Visite.VisiteID.ToString()).UriCombine(GrilleDeControle_StatutSelectionne.Valeur.ToString()).UriCombine(GrilleDeControle_ReponseSelectionnee.Valeur.ToString()));
        }

        #endregion


        #region Bindings "Généralités"

        public string NomProprietaire 
        {
            get
            {
                // The owner takes precedence over the agent. A null first or last name
                // concatenates as an empty string, so the result can begin or end with the
                // separating space.
                if (Meuble?.Proprietaire != null)
                    return Meuble?.Proprietaire?.ContNom + " " + Meuble?.Proprietaire?.ContPrenom;
                else if (Meuble?.Mandataire != null)
                    return Meuble?.Mandataire?.ContNom + " " + Meuble?.Mandataire?.ContPrenom;
                else
                    return "";
            }
        }

        /// <summary>
        /// Null parts concatenate as empty strings; with Meuble null the result is just the
        /// separators, "  -  ".
        /// </summary>
        public string Adresse => Meuble?.MeubAdresse1 + " " + Meuble?.MeubAdresse2 + " - " + Meuble?.MeubCodePostal + " " + Meuble?.Commune?.CommNom;

        public string DateVisite 
        { 
            // Formatted day first; a visit without a date shows an empty string.
            get => _visiteViewModel.Visite.VisiDate?.ToString("dd/MM/yyyy") ?? ""; 
            set
            {
                // Text is parsed with the fr-FR culture, so day-first input is read correctly.
                // Text that does not parse is ignored and the stored date stays as it was.
                var provider = new CultureInfo("fr-FR");
                DateTime dt;

                if (DateTime.TryParse(value, provider, DateTimeStyles.None, out dt))
                {
                    // A successful date entry moves the administrative state to in progress,
                    // unless the visit is already finished.
                    if (!SuiviAdmin_EtatEstTermine)
                        SuiviAdmin_EtatEstEnCours = true;
                    _visiteViewModel.Visite.VisiDate = dt;
                }
            }
        }

        /// <summary>
        /// 1-based classification used below to choose the slot in Donnees.
        /// </summary>
        public int ClassementDemande => Categorie;

        /// <summary>
        /// Example: _version 3 gives "V3".
        /// </summary>
        public string VersionVisite => "V" + _version.ToString();
        #endregion Bindings "Généralités"

        #region Menu
        /// <summary>
        /// Narrow views show a single letter: a widthView of 1000 gives "G", 1001 gives
        /// "Généralités". The next three labels use the same threshold.
        /// </summary>
        public string NomMenuGeneralites => widthView <= 1000 ? "G" : "Généralités";
        public string NomMenuPieces => widthView <= 1000 ? "P" : "Pièces";
        public string NomMenuEquipements => widthView <= 1000 ? "E" : "Équipements"; 
        public string NomMenuServices => widthView <= 1000 ? "S" : "Services";
        #endregion Menu

        public PieceViewModel PieceSelectionnee
        {
            get => _PieceSelectionnee;
            set
            {
                if (_PieceSelectionnee != value)
                    SetProperty(ref _PieceSelectionnee, value);
            }
        }

        /// <summary>
        /// True only when at least one room is visible and the rooms checked before the first
        /// incomplete one all have every chapter complete. An empty list gives false. A null room
        /// or a room without a chapter list keeps the previous value. The loop stops at the first
        /// room with an incomplete chapter; for rooms [complete, incomplete, complete] it stops at
        /// the second and returns false.
        /// </summary>
        public bool Pieces_Indicateur
        {
            get
            {
                var pieces = PiecesVisibles;
                bool indicateur = pieces.Count > 0;
                foreach (PieceViewModel pieceViewModel in pieces)
                {
                    if (pieceViewModel != null && pieceViewModel.ListeChapitres != null)
                        indicateur = pieceViewModel.ListeChapitres.All(y => y.EstComplet);
                    if (!indicateur)
                        break;
                }
                return indicateur;
            }
        }

        /// <summary>
        /// Sets the selection flag on every room, true only for the one passed in. The room is then
        /// stored as the selection (null if it is not a PieceViewModel), and the view is asked to
        /// scroll back.
        /// </summary>
        public void SelectOngletPieceAInspecter(IPiece pieceViewModel)
        {
            _pieces.ForEach(x => (x as PieceViewModel).IsPieceAInspecterSelected = x == pieceViewModel);
            PieceSelectionnee = pieceViewModel as PieceViewModel;
            ResetScroll();
        }

        public void ResetScroll()
        {
            // Does nothing when no view has registered a delegate; the returned Task is not
            // awaited.
            ResetScrollView?.Invoke();
        }

        /// <summary>
        /// Supplied by the view to reset its scroll position.
        /// </summary>
        public Func<Task> ResetScrollView { get; set; }

        #region Résultat

        /// <summary>
        /// Null until CalculerTableauResultat runs; until then every figure below returns 0 or
        /// false.
        /// </summary>
        private DonneeResultat[] Donnees { get; set; }

        /// <summary>
        /// The index is computed as Math.Max(ClassementDemande - 1, 0), the same expression
        /// CalculerTableauResultat uses when it writes its result, so these reads land on the slot
        /// that was filled.
        /// </summary>
        private DonneeResultat DonneesClasssementDemande => Donnees[Math.Max(ClassementDemande - 1, 0)];

        /// <summary>
        /// Example: ClassementDemande 3 reads Donnees[2]; a ClassementDemande of 0 reads
        /// Donnees[0].
        /// </summary>
        public int NombrePointsObligatoiresMax => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsObligatoiresMax;

        public int NombrePointsObligatoiresMeuble => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsObligatoiresMeuble;

        public int NombrePointsObligatoiresAtteints => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsObligatoiresAtteints;

        public int NombrePointsObligatoiresMin => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsObligatoiresMin;

        public int NombrePointsObligatoiresNonConformes => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsObligatoiresNonConformes;

        public int NombrePointsACompenser => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsACompenser;

        /// <summary>
        /// The boolean figures return false, not 0, while Donnees is null.
        /// </summary>
        public bool NombrePointsObligatoiresRespectes => Donnees != null && DonneesClasssementDemande.NombrePointsObligatoiresRespectes;

        public int NombrePointsALaCarte => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsALaCarte;

        public int NombrePointsALaCarteMeuble => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsALaCarteMeuble;

        public int NombrePointsALaCarteAAtteindre => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsALaCarteAAtteindre;

        public int NombrePointsALaCarteAAtteindreHorsPoints => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsALaCarteAAtteindreHorsPoints;

        public int NombrePointsALaCarteAAtteindreTotal => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsALaCarteAAtteindreTotal;

        public int NombrePointsALaCarteAtteints => Donnees == null ? 0 : DonneesClasssementDemande.NombrePointsALaCarteAtteints;

        public bool NombrePointsALaCarteRespectes => Donnees != null && DonneesClasssementDemande.NombrePointsALaCarteRespectes;


        public void LoadResultats()
        {
            // The engine computes from the visit and this view model; assigning Resultat
            // re-announces Generalites_InfosMenu when the value changes.
            Resultat = CMoteur2022.Instance.CalculerDonneeResultat(_visiteViewModel.Visite, this);
        }

        /// <summary>
        /// Calcul les résultats du tableau en fonction des critères déjà répondus
        /// </summary>
        /// <returns>True si le résultat permet d'obtenir le classement demandé par le propriétaire, sinon false</returns>
        public bool CalculerTableauResultat()
        {
            try
            {
                // A fresh five-slot array replaces the previous one on every call.
                // ClassementDemande must be at most 5 for its slot to exist. Only that slot is
                // computed; the other four stay as newly constructed DonneeResultat objects.
                Donnees = new DonneeResultat[] { new DonneeResultat(), new DonneeResultat(), new DonneeResultat(), new DonneeResultat(), new DonneeResultat() };

                // Points are computed from the full criterion set of the engine together with the
                // answered criteria only.
                Critere[] critereAll = CMoteur2022.Instance.Criteres;
                Dictionary<int, IInfoCritere> criteresRepondus = Criteres;

                Donnees[Math.Max(ClassementDemande - 1, 0)] = DonneeResultat.CalculerPoints(_visiteViewModel.Visite, critereAll.ToList(), criteresRepondus.Select(c => c.Value).ToList());

                // Raised after Donnees is replaced, so each bound figure re-reads the new slot.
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

                // réponses acceptables ?
                return NombrePointsObligatoiresRespectes && NombrePointsALaCarteRespectes;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Guarded setter; a different value also refreshes the general menu information built from
        /// it.
        /// </summary>
        public DonneeResultat Resultat
        {
            get => _Resultat;
            set
            {
                if (_Resultat != value)
                {
                    SetProperty(ref _Resultat, value);
                    RaisePropertyChanged(() => Generalites_InfosMenu);
                }
            }
        }
        #endregion Résultat

        #region Equipements - Services

        /// <summary>
        /// Replaced as a whole by ModifierEtat after it rebuilds the service chapters.
        /// </summary>
        public List<ChapitreViewModel> ListeChapitresServices
        {
            get => _ListeChapitresServices;
            set
            {
                if (_ListeChapitresServices != value)
                    SetProperty(ref _ListeChapitresServices, value);
            }
        }

        /// <summary>
        /// Every service criterion must count as filled according to EstRenseigne with false as its
        /// second argument; an empty set of services gives true.
        /// </summary>
        public bool Services_Indicateur => GetCriteresServices().ToList().All(x => (Visite as VisiteViewModel).EstRenseigne(x as CritereViewModel, false));
        #endregion Equipements - Services

        #region Section Suivi Administratif

        /// <summary>
        /// Modifie les propriétés VisiStatut, VisiReponseProprietaire et VisiStatutDossier à partir du statut défini
        /// </summary>
        private async void ModifierEtat(eStatutVisite? statut)
        {
            // This is async void, so callers cannot await it. Moving away from a finished,
            // final-version visit to any status other than Annulee first asks for confirmation. On
            // refusal nothing is changed and the three state flags are re-announced so the view's
            // radio buttons return to the stored state.
            if (statut != eStatutVisite.Annulee && SuiviAdmin_EtatEstTermine && SuiviAdmin_VersionFinale)
            {
                if (!await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de l'état Terminé"))
                {
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
                    return;
                }
            }

            // Read before the status is overwritten below; afterwards the value would describe the
            // new status.
            bool termine = SuiviAdmin_EtatEstTermine;
            // Changing state clears the document issue date, the final-version flag and the
            // owner's response.
            SuiviAdmin_DateEmissionDoc = null;

            SuiviAdmin_VersionFinale = false;
            _visiteViewModel.Visite.VisiStatut = statut;
            _visiteViewModel.Visite.VisiReponseProprietaire = null;

            // The results are recomputed so that the file status matches the answers: valid only
            // when both mandatory and à la carte points are met.
            if (CalculerTableauResultat())
                _visiteViewModel.Visite.VisiStatutDossier = eStatutDossier.ResultatValide;
            else
                _visiteViewModel.Visite.VisiStatutDossier = eStatutDossier.ResultatInvalide;

            if (termine) // l'état qui vient d'être remplacé était terminé
            {
                // A null status or Annulee leaves the final version switched off; any other new
                // status switches the final version again.
                if (statut.HasValue && statut != eStatutVisite.Annulee)
                {
                    BasculerVersionFinale();

                    // Remis à true pour l'affichage
                    SuiviAdmin_VersionFinale = true;
                }
            }

            // Runs on every path, including after BasculerVersionFinale, and refreshes each
            // version entry's bindings.
            if (Versions != null)
                foreach (var item in Versions)
                {
                    item.AnnulerVersionFinale();
                    item.ActualiserPropertyChanged();
                }

            // Re-announces every binding that depends on the status, the response or the
            // final-version state.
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
            NotifierChangementPiece(null, false);
            await this.RaisePropertyChangedWithTrace(() => FormulaireOK);

            // Two temporary rooms with ID -1 serve only as containers for LoadChapitre; their
            // chapter lists are copied into the two bound lists.
            var pvm = new PieceViewModel(-1, this);
            var pvm2 = new PieceViewModel(-1, this);
            LoadChapitre(GetCriteresEquipements(), pvm);
            LoadChapitre(GetCriteresServices(), pvm2);
            ListeChapitresEquipements = pvm.ListeChapitres.ToList();
            ListeChapitresServices = pvm2.ListeChapitres.ToList();
        }

        #region TypeVisite

        /// <summary>
        /// The setter acts only on true, as with a radio button; it switches the visit type and
        /// re-announces FormulaireOK but not this property.
        /// </summary>
        public bool SuiviAdmin_IsClassement
        {
            get => _visiteViewModel.Visite.VisiType == TypeVisite;
            set
            {
                if (value && LaVisite.VisiType != eTypeVisite.Classement)
                {
                    _visiteViewModel.Visite.VisiType = eTypeVisite.Classement;
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_IsAccompagnement
        {
            get => _visiteViewModel.Visite.VisiType == eTypeVisite.Accompagnement;
            set
            {
                if (value && LaVisite.VisiType != eTypeVisite.Accompagnement)
                {
                    _visiteViewModel.Visite.VisiType = eTypeVisite.Accompagnement;
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_IsPremiereDemande
        {
            get => _visiteViewModel.Visite.VisiClassementNature == 1;
            set
            {
                // Only setting true selects this option; unchecking a radio button leaves the
                // field as it is.
                if (value && _visiteViewModel.Visite.VisiClassementNature != 1)
                {
                    _visiteViewModel.Visite.VisiClassementNature = 1;
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        /// <summary>
        /// Pairs with SuiviAdmin_IsPremiereDemande: nature 1 is a first request, 2 a renewal, and
        /// any other value leaves both flags false.
        /// </summary>
        public bool SuiviAdmin_IsRenouvellement
        {
            get => _visiteViewModel.Visite.VisiClassementNature == 2;
            set
            {
                if (value && _visiteViewModel.Visite.VisiClassementNature != 2)
                {
                    _visiteViewModel.Visite.VisiClassementNature = 2;
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        #endregion TypeVisite



        #endregion Section Suivi Administratif
    }
}
