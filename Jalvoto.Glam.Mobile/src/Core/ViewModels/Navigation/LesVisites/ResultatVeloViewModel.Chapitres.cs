/*
 * Provides the bindable state for the bicycle visit screen's chapter tabs, general tab, rooms tab,
 * control grid and administrative follow-up. Each category's completion indicator is computed on
 * every read by scanning the shared Criteres dictionary. Radio and combo properties read and write
 * the answers held by question wrappers such as QGen_Capacites and QGen_TypeLogement. The control
 * grid list is refiltered from Criteres each time it is read, while the header sort commands
 * reorder that same collection in place. Administrative properties write straight into the Visite
 * held by _visiteViewModel and re-raise FormulaireOK, which the save path checks.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using Syncfusion.Maui.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ApplicationModel = Microsoft.Maui.ApplicationModel;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVeloViewModel
    {
        private List<ChapitreViewModel> _ListeChapitresEligibilite = null;

        /// <summary>
        /// Filled by InitChapitres from the Eligibilite criteria. When it is not null,
        /// NotifierChangementCritere calls UpdateEstComplet on each chapter in it.
        /// </summary>
        public List<ChapitreViewModel> ListeChapitresEligibilite
        {
            get { return _ListeChapitresEligibilite; }
            set
            {
                if (_ListeChapitresEligibilite != value)
                {
                    SetProperty(ref _ListeChapitresEligibilite, value);
                }
            }
        }

        /// <summary>
        /// Indicateur de complétion des critères Eligibilite
        /// </summary>
        public bool Eligibilite_Indicateur
        {
            get
            {
                // True once every Eligibilite criterion has a Resultat. A grid with no Eligibilite
                // criterion also gives true, because All over an empty sequence is true, so
                // ShowEligibilite below is the property that tells whether the category exists at
                // all.
                return Criteres.Values
                    .Where(x => x.Critere.Categorie == eAttributCategorie.Eligibilite)
                    .All(x => x.Resultat.HasValue == true);
            }
        }

        public bool ShowEligibilite
        {
            get
            {
                // Re-evaluated on each read from Criteres, so it only changes after InitCriteres
                // has filled the dictionary.
                return Criteres.Values
                    .Where(x => x.Critere.Categorie == eAttributCategorie.Eligibilite)
                    .Any();
            }
        }

        private List<ChapitreViewModel> _ListeChapitresEquipements = null;

        public List<ChapitreViewModel> ListeChapitresEquipements
        {
            get { return _ListeChapitresEquipements; }
            set
            {
                if (_ListeChapitresEquipements != value)
                {
                    SetProperty(ref _ListeChapitresEquipements, value);
                }
            }
        }

        /// <summary>
        /// Indicateur de complétion des critères Equipements
        /// </summary>
        public bool Equipements_Indicateur
        {
            get
            {
                // Completion here depends on how each criterion is displayed. An Oui/Non/NA
                // criterion is done when it has a Resultat, or when it has none and its status is
                // NonApplicable. A minor/major composite needs every minor and every major
                // sub-criterion done by that same test, unless the composite is marked
                // EstNonConcerne. Every other display type needs a Resultat. Example: a composite
                // with its minor answered Oui and its only major left empty with status
                // NonApplicable counts as complete.
                return Criteres.Values
                    .Where(x => x.Critere.Categorie == eAttributCategorie.Equipements)
                    .All
                    (
                        x =>
                        {
                            switch ((eAttributAffichage)x.Critere.Affichage)
                            {
                                case eAttributAffichage.NonDivisionnable_OuiNonNA:
                                    return x.Resultat.HasValue || !x.Resultat.HasValue && x.Statut == eStatutCritere.NonApplicable;

                                case eAttributAffichage.CompositeMineurMajeur:
                                    bool mineursComplets = x.CriteresMineurs.All(y => y.Resultat.HasValue || !y.Resultat.HasValue && y.Statut == eStatutCritere.NonApplicable);
                                    bool majeursComplets = x.CriteresMajeurs.All(y => y.Resultat.HasValue || !y.Resultat.HasValue && y.Statut == eStatutCritere.NonApplicable);
                                    // && binds tighter than ||, so EstNonConcerne alone is enough.
                                    // The cast matches what the CompositeMineurMajeur case of
                                    // DeterminerViewModel builds for this display type.
                                    return mineursComplets && majeursComplets || ((CritereMajeurMineurViewModel)x).EstNonConcerne;

                                default:
                                    return x.Resultat.HasValue;
                            }
                        }
                    );
            }
        }

        private List<ChapitreViewModel> _ListeChapitresGeneralites = null;

        public List<ChapitreViewModel> ListeChapitresGeneralites
        {
            get { return _ListeChapitresGeneralites; }
            set
            {
                if (_ListeChapitresGeneralites != value)
                {
                    SetProperty(ref _ListeChapitresGeneralites, value);
                }
            }
        }

        /// <summary>
        /// Indicateur de complétion des critères Generalites
        /// </summary>
        public bool Generalites_Indicateur
        {
            get
            {
                // Same rule as the Eligibilite indicator: every Generalites criterion needs a
                // Resultat, and a grid with no Generalites criterion reads as complete.
                return Criteres.Values
                    .Where(x => x.Critere.Categorie == eAttributCategorie.Generalites)
                    .All(x => x.Resultat.HasValue == true);
            }
        }

        #region Capacité

        public string Generalites_InfosMenu
        {
            // Built from the visit's version number plus a trailing space. For example,
            // VisiVersion 3 gives "V3 ", and a null version interpolates as empty and gives "V ".
            get { return $"V{_visiteViewModel.Visite.VisiVersion} "; }
        }
        public string Generalites_Capacite
        {
            get
            {
                // Reads through the null-conditional operator, so a missing capacity question
                // shows as null rather than failing.
                return QGen_Capacites?.ResultatAsString;
            }
            set
            {
                // Only text that parses as an integer updates the answer, and only when it differs
                // from the stored number. For example, "12" over a stored 10 sets Resultat to 12
                // and keeps the text as typed. Text such as "abc" changes nothing.
                if (int.TryParse(value, out int iValue) == true)
                {
                    if (QGen_Capacites.Resultat == null || QGen_Capacites.Resultat.Value != iValue)
                    {
                        QGen_Capacites.Resultat = iValue;
                        QGen_Capacites.ResultatAsString = value;
                    }
                }

                // The empty string cannot parse, so it is handled here. It sets Resultat to 0, not
                // null. Both notifications below are raised on every call, including ignored
                // input, so a bound field re-reads the stored text.
                if (value == "")
                {
                    QGen_Capacites.Resultat = 0;
                    QGen_Capacites.ResultatAsString = "";
                }

                RaisePropertyChanged(() => Generalites_Capacite);
                RaisePropertyChanged(() => Generalites_Indicateur);
            }

        }

        #endregion

        public string TitreGrilleVelo
        {
            get
            {
                // Each family has a 2022 grid and a 2025 grid that share one title. An unknown grid
                // gives an empty title.
                return LaVisite.VisiGrille switch
                {
                    eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme or
                        eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme2025 => "Office de tourisme vélo",
                    eGrilleVisite.GrilleAccueilVeloHebergements or
                        eGrilleVisite.GrilleAccueilVeloHebergements2025 => "Hébergement vélo",
                    eGrilleVisite.GrilleAccueilVeloReparateurs or
                        eGrilleVisite.GrilleAccueilVeloReparateurs2025 => "Réparateur vélo",
                    eGrilleVisite.GrilleAccueilVeloRestaurants or
                        eGrilleVisite.GrilleAccueilVeloRestaurants2025 => "Restaurant vélo",
                    eGrilleVisite.GrilleAccueilVeloSitesTouristiques or
                        eGrilleVisite.GrilleAccueilVeloSitesTouristiques2025 => "Site touristique vélo",
                    eGrilleVisite.GrilleAccueilVeloLoueurs or
                        eGrilleVisite.GrilleAccueilVeloLoueurs2025 => "Loueur vélo",
                    eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs or
                        eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs2025 => "Activités de loisirs",
                    _ => ""
                    };
            }
        }

        #region "object de la tab grilleGenerale"

        #region "selection du type de lieu à visiter"
        /// <summary>
        /// Four radio properties share QGen_TypeLogement.Resultat. Each setter writes only when
        /// given true, then raises all four plus the Generalites indicator so the other buttons
        /// refresh. Setting false never writes, so the stored type changes only when another button
        /// is set true.
        /// </summary>
        public bool Generalites_IsMaison
        {
            get
            {
                return QGen_TypeLogement.Resultat == eTypeLogement.Maison;
            }
            set
            {

                if (value == true)
                {
                    if (QGen_TypeLogement.Resultat == null || QGen_TypeLogement.Resultat.Value != eTypeLogement.Maison)
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Maison;
                        RaisePropertyChanged(() => Generalites_IsMaison);
                        RaisePropertyChanged(() => Generalites_IsAppartement);
                        RaisePropertyChanged(() => Generalites_IsStudio);
                        RaisePropertyChanged(() => Generalites_IsLoft);
                        RaisePropertyChanged(() => Generalites_Indicateur);
                    }


                }
            }
        }
        public bool Generalites_IsAppartement
        {
            get
            {
                // Studio and Loft also read as Appartement. With Studio stored, both
                // Generalites_IsAppartement and Generalites_IsStudio return true.
                return QGen_TypeLogement.Resultat == eTypeLogement.Appartement || QGen_TypeLogement.Resultat == eTypeLogement.Studio || QGen_TypeLogement.Resultat == eTypeLogement.Loft;
            }
            set
            {

                if (value == true)
                {
                    if (QGen_TypeLogement.Resultat == null || QGen_TypeLogement.Resultat.Value != eTypeLogement.Appartement || QGen_TypeLogement.Resultat != eTypeLogement.Studio || QGen_TypeLogement.Resultat != eTypeLogement.Loft)
                    {
                        // Storing Appartement also replaces a stored Studio or Loft. Choosing this
                        // button after Studio therefore leaves only Appartement selected.
                        QGen_TypeLogement.Resultat = eTypeLogement.Appartement;
                        RaisePropertyChanged(nameof(Generalites_IsMaison));
                        RaisePropertyChanged(nameof(Generalites_IsAppartement));
                        RaisePropertyChanged(() => Generalites_IsStudio);
                        RaisePropertyChanged(() => Generalites_IsLoft);
                        RaisePropertyChanged(() => Generalites_Indicateur);
                    }


                }
            }
        }
        public bool Generalites_IsStudio
        {
            get
            {
                return QGen_TypeLogement.Resultat == eTypeLogement.Studio;
            }
            set
            {

                if (value == true)
                {
                    if (QGen_TypeLogement.Resultat == null || QGen_TypeLogement.Resultat.Value != eTypeLogement.Studio)
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Studio;
                        RaisePropertyChanged(() => Generalites_IsMaison);
                        RaisePropertyChanged(() => Generalites_IsAppartement);
                        RaisePropertyChanged(() => Generalites_IsStudio);
                        RaisePropertyChanged(() => Generalites_IsLoft);
                        RaisePropertyChanged(() => Generalites_Indicateur);
                    }


                }
            }
        }
        public bool Generalites_IsLoft
        {
            get
            {
                return QGen_TypeLogement.Resultat == eTypeLogement.Loft;
            }
            set
            {

                if (value == true)
                {
                    if (QGen_TypeLogement.Resultat == null || QGen_TypeLogement.Resultat.Value != eTypeLogement.Loft)
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Loft;
                        RaisePropertyChanged(() => Generalites_IsMaison);
                        RaisePropertyChanged(() => Generalites_IsAppartement);
                        RaisePropertyChanged(() => Generalites_IsStudio);
                        RaisePropertyChanged(() => Generalites_IsLoft);
                        RaisePropertyChanged(() => Generalites_Indicateur);
                    }


                }
            }
        }

        #endregion

        private List<Generalite_ElementComboBoxEtages> _Generalites_ListeEtages;

        public List<Generalite_ElementComboBoxEtages> Generalites_ListeEtages
        {
            get
            {
                // Built once on first read and cached. Index 0 is the blank entry with a null
                // Value, which Generalites_EtageSelectionne falls back to. The remaining entries
                // map floors 0 to 10.
                _Generalites_ListeEtages ??=
                [
                    new Generalite_ElementComboBoxEtages() { Libelle = " ", Value = null },
                    new Generalite_ElementComboBoxEtages() { Libelle = "Rez-de-chaussée", Value = 0 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "1er", Value = 1 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "2ème", Value = 2 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "3ème", Value = 3 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "4ème", Value = 4 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "5ème", Value = 5 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "6ème", Value = 6 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "7ème", Value = 7 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "8ème", Value = 8 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "9ème", Value = 9 },
                    new Generalite_ElementComboBoxEtages() { Libelle = "10ème", Value = 10 }
                ];

                return _Generalites_ListeEtages;
            }
        }

        public Generalite_ElementComboBoxEtages Generalites_EtageSelectionne
        {
            get
            {
                // A stored floor with no entry, such as 12, shows the blank item just as null
                // does. The stored 12 stays in the answer until another entry is chosen.
                if (QGen_Etage.Resultat == null || Generalites_ListeEtages.Any(x => x.Value == QGen_Etage.Resultat) == false)
                {
                    return Generalites_ListeEtages[0];
                }

                return Generalites_ListeEtages.First(x => x.Value == QGen_Etage.Resultat);
            }
            set
            {
                // Choosing an entry writes its Value, so picking the blank item stores null. A
                // null selection also clears the stored floor.
                if (value != null && QGen_Etage.Resultat != value.Value)
                {
                    QGen_Etage.Resultat = value.Value;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }

                if (value == null)
                {
                    QGen_Etage.Resultat = null;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }
            }
        }

        #endregion

        #region "object de la onglet Les Pièces"

        #region "bouton pour l'ajout"
        public int Generalites_NombrePiecesHabitables
        {
            get
            {
                // Counted on every read from the current Pieces list. It does not read or write
                // QGen_NombrePiecesHabitables.
                return Pieces.Count(x => x.EstHabitable);
            }
        }
        public IMvxCommand GeneraliteAjoutPieceCommand
        {
            get
            {
                return new MvxCommand(GeneraliteAjoutPiece);
            }
        }

        private int GetNewPieceId()
        {
            // Ids are the highest existing id plus one, not the count plus one. Deleting piece 2
            // from ids 1, 2, 3 gives 4 to the next piece. Deleting piece 3 instead makes 3
            // available again.
            if (_pieces.Count() == 0)
                // Premier élément de la collection
                return 1;

            return _pieces.Max(x => x.Id) + 1;

        }
        private void GeneraliteAjoutPiece()
        {
            // Pieces is replaced by a new list rather than added to in place, so the reference
            // check in the Pieces setter sees a change and SetProperty raises it. LoadCriteres
            // runs once the piece is already in Pieces. The IResultat room notification is then
            // called with null, meaning no particular room.
            PieceViewModel NouvellePiece = new PieceViewModel(GetNewPieceId(), this);
            var newPieces = Pieces.ToList();
            newPieces.Add(NouvellePiece);
            Pieces = newPieces;

            NouvellePiece.LoadCriteres();

            ((IResultat)this).NotifierChangementPiece(null);
            RaisePropertyChanged(() => Pieces);

            RaisePropertyChanged(() => Generalites_Indicateur);
        }
        public void SupprimerPiece(IPiece pieceVM)
        {
            // Removal matches on Id, so the argument only needs to carry the Id of the room to
            // drop. The list is replaced, as in GeneraliteAjoutPiece.
            Pieces = Pieces.Where(x => x.Id != pieceVM.Id).ToList();

            // Mettre à jour les listes de pièces des critères communs
            foreach (CritereViewModel crit in Criteres.Values)
            {
                // Only criteria flagged EstCommun are updated. The as cast passes null when the
                // argument is an IPiece that is not a PieceViewModel.
                if (crit.EstCommun)
                    crit.SupprimerPiece(pieceVM as PieceViewModel);
            }

            ((IResultat)this).NotifierChangementPiece(null);
            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }
        #endregion

        #endregion
        private List<GrilleDeControle_ElementComboBoxStatutCritere> _GrilleDeControle_LesStatuts;

        public List<GrilleDeControle_ElementComboBoxStatutCritere> GrilleDeControle_LesStatuts
        {
            get
            {
                // Built on first read, and that first read also selects "Tous" as the status
                // filter. GrilleDeControle_StatutSelectionne stays null until then, and
                // RefreshGrilleDeControle_LesCriteres reads its Valeur. "Tous" carries the value
                // -1 cast to the enum, which matches none of the three statuses the refresh tests,
                // so no status filter applies.
                if (_GrilleDeControle_LesStatuts == null)
                {
                    _GrilleDeControle_LesStatuts = new List<GrilleDeControle_ElementComboBoxStatutCritere>
                    {
                        new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "Tous", Valeur = (eStatutCritere)(-1) },
                        new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "X (Obligatoires)", Valeur = eStatutCritere.Obligatoire },
                        new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "O (Optionnels)", Valeur = eStatutCritere.Optionnel },
                        new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "NC (Non concerné)", Valeur = eStatutCritere.NonConcerne }
                    };

                    GrilleDeControle_StatutSelectionne = _GrilleDeControle_LesStatuts[0];
                }

                return _GrilleDeControle_LesStatuts;
            }
        }

        private GrilleDeControle_ElementComboBoxStatutCritere _GrilleDeControle_StatutSelectionne;

        public GrilleDeControle_ElementComboBoxStatutCritere GrilleDeControle_StatutSelectionne
        {
            get { return _GrilleDeControle_StatutSelectionne; }
            set
            {
                if (_GrilleDeControle_StatutSelectionne != value)
                {
                    // Raising the criteria list makes the bound grid read it again, and that read
                    // refilters with the new status.
                    SetProperty(ref _GrilleDeControle_StatutSelectionne, value);
                    RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
                }
            }
        }

        private List<GrilleDeControle_ElementComboBoxResponse> _GrilleDeControle_LesReponses;

        public List<GrilleDeControle_ElementComboBoxResponse> GrilleDeControle_LesReponses
        {
            get
            {
                // Same pattern as the status list: the first read selects "Tous"
                // (eEtatReponse.Tous), which matches none of the three answer filters in the
                // refresh.
                if (_GrilleDeControle_LesReponses == null)
                {
                    _GrilleDeControle_LesReponses = new List<GrilleDeControle_ElementComboBoxResponse>
                    {
                        new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Tous", Valeur = eEtatReponse.Tous },
                        new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Acquis", Valeur = eEtatReponse.Acquis },
                        new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Non acquis", Valeur = eEtatReponse.NonAcquis },
                        new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Non répondu", Valeur = eEtatReponse.NonRepondu }
                    };

                    GrilleDeControle_ReponseSelectionnee = _GrilleDeControle_LesReponses[0];
                }

                return _GrilleDeControle_LesReponses;
            }
        }

        private GrilleDeControle_ElementComboBoxResponse _GrilleDeControle_ReponseSelectionnee;
        /// <summary>
        /// Critères affichés dans l'onglet Grille de contrôle
        /// </summary>
        private ObservableCollection<IInfoCritere> _GrilleDeControle_LesCriteres;

        public GrilleDeControle_ElementComboBoxResponse GrilleDeControle_ReponseSelectionnee
        {
            get { return _GrilleDeControle_ReponseSelectionnee; }
            set
            {
                if (_GrilleDeControle_ReponseSelectionnee != value)
                {
                    SetProperty(ref _GrilleDeControle_ReponseSelectionnee, value);
                    RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
                }
            }
        }

        public ObservableCollection<IInfoCritere> GrilleDeControle_LesCriteres
        {
            get
            {
                // Each read refilters from Criteres and refills the same ObservableCollection
                // instance. A bound grid therefore keeps its collection and receives Clear and Add
                // notifications. The refill follows dictionary order, so a header sort is lost on
                // the next read.
                RefreshGrilleDeControle_LesCriteres();
                return _GrilleDeControle_LesCriteres;
            }
        }

        private void RefreshGrilleDeControle_LesCriteres()
        {
            // Filtering is cumulative: the status filter applies first, then the answer filter.
            // Only Obligatoire, Optionnel and NonConcerne narrow by status, and any other selected
            // value keeps all statuses.
            IEnumerable<IInfoCritere> newCriteres = Criteres.Select(x => x.Value);

            // Filtre en fonction du statut du critère
            if (GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Obligatoire || GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Optionnel || GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.NonConcerne)
                newCriteres = newCriteres.Where(x => x.Statut == GrilleDeControle_StatutSelectionne.Valeur);

            // Filtre en fonction de la réponse à l'acquisition
            if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.Acquis)
                newCriteres = newCriteres.Where(x => x.Resultat.GetValueOrDefault() == true);
            // Acquis keeps criteria whose Resultat is true. NonAcquis needs Resultat false plus a
            // value holding something besides '|' separators: "Oui|" qualifies, "||" does not.
            if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonAcquis)
                newCriteres = newCriteres.Where(x => x.Resultat != null && x.Resultat == false && !(string.IsNullOrEmpty(x.ValeurAsString)) && x.ValeurAsString.Trim('|').Length > 0);
            // A criterion counts as not answered when Resultat is null, or when its value is empty
            // or only separators. A criterion with Resultat false and value "||" therefore appears
            // here and not under NonAcquis.
            if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonRepondu)
                newCriteres = newCriteres.Where(x => x.Resultat == null || (string.IsNullOrEmpty(x.ValeurAsString) || x.ValeurAsString.Trim('|').Length == 0));

            // Assigner
            if (_GrilleDeControle_LesCriteres == null)
                _GrilleDeControle_LesCriteres = new ObservableCollection<IInfoCritere>(newCriteres);
            else
            {
                // The existing collection is refilled rather than replaced, so the reference
                // already handed to the view stays valid. The header sort handlers also work on
                // this same instance.
                _GrilleDeControle_LesCriteres.Clear();
                foreach (IInfoCritere item in newCriteres)
                    _GrilleDeControle_LesCriteres.Add(item);
            }
        }

        public IMvxCommand EditerAnnexeGrilleControleCommand
        {
            get { return new MvxAsyncCommand(() => SafeExecuteAsync(OnEditerAnnexeGrilleControle, nameof(EditerAnnexeGrilleControleCommand))); }
        }

        private async Task OnEditerAnnexeGrilleControle()
        {
            // Reading GrilleDeControle_LesCriteres refilters first, so the emptiness check uses
            // the same two filters that are then sent in the URL.
            if (GrilleDeControle_LesCriteres.Count == 0)
            {
                UserDialogsExtensions.Toast("Le tableau est vide", UserDialogsExtensions.eToastType.Information);
                return;
            }

            // The address is built by successive UriCombine calls: server address, document path,
            // visit id, the status filter's ToString, then the answer filter's ToString. It opens
            // in the system's preferred browser mode.
            await ApplicationModel.Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine( ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControleVeloFiltree"), _visiteViewModel.Visite.VisiteID.ToString()), GrilleDeControle_StatutSelectionne.Valeur.ToString()), GrilleDeControle_ReponseSelectionnee.Valeur.ToString()), ApplicationModel.BrowserLaunchMode.SystemPreferred);
        }

        #region "object de la tab grilleGenerale"

        #region Tri de la Grille de Contrôle

        public IMvxCommand HeaderNumeroClicCommand
        {
            get { return new MvxCommand(OnHeaderNumeroClic); }
        }

        /// <summary>
        /// Each click flips this column's own flag and makes it the current column. Every flag
        /// starts true, so the first click sorts descending and the second ascending. The sort
        /// reads _GrilleDeControle_LesCriteres, so the grid list must have been read once before.
        /// All direction properties are re-raised so that every column other than this one reports
        /// null.
        /// </summary>
        private void OnHeaderNumeroClic()
        {
            _isNumeroSortAscending = !_isNumeroSortAscending;
            _currentSortColumn = "Numero";

            List<IInfoCritere> sortedList = _isNumeroSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => c.Numero).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => c.Numero).ToList();

            _GrilleDeControle_LesCriteres.Clear();

            foreach (IInfoCritere critere in sortedList)
                _GrilleDeControle_LesCriteres.Add(critere);

            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));

        }

        /// <summary>
        /// Three states: null when another column or no column is sorted, true for ascending, false
        /// for descending.
        /// </summary>
        public bool? NumeroSortDirection
        {
            get
            {
                if (_currentSortColumn != "Numero") return null;
                return _isNumeroSortAscending;
            }
        }

        public IMvxCommand HeaderIntituleClicCommand
        {
            get { return new MvvmCross.Commands.MvxCommand(OnHeaderIntituleClic); }
        }
        private void OnHeaderIntituleClic()
        {
            _isIntituleSortAscending = !_isIntituleSortAscending;
            _currentSortColumn = "Intitule";

            // The key trims leading spaces and treats a missing criterion or label as empty. A
            // label with leading spaces therefore sorts with its trimmed form, and criteria
            // without a label come first in ascending order.
            List<IInfoCritere> sortedList = _isIntituleSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList();

            _GrilleDeControle_LesCriteres.Clear();

            foreach (IInfoCritere critere in sortedList)
                _GrilleDeControle_LesCriteres.Add(critere);

            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));
        }

        // Pour le tri des colonnes Intitule
        public bool? IntituleSortDirection
        {
            get
            {
                if (_currentSortColumn != "Intitule") return null;
                return _isIntituleSortAscending;
            }
        }

        public IMvxCommand HeaderStatutClicCommand
        {
            get { return new MvxCommand(OnHeaderStatutClic); }
        }

        private void OnHeaderStatutClic()
        {
            _isStatutSortAscending = !_isStatutSortAscending;
            _currentSortColumn = "Statut";

            // Sorts by the enum's underlying value, not by its displayed label.
            List<IInfoCritere> sortedList = _isStatutSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => c.Statut).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => c.Statut).ToList();

            _GrilleDeControle_LesCriteres.Clear();

            foreach (IInfoCritere critere in sortedList)
                _GrilleDeControle_LesCriteres.Add(critere);

            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));
        }

        // Pour le tri des colonnes Statut
        public bool? StatutSortDirection
        {
            get
            {
                if (_currentSortColumn != "Statut") return null;
                return _isStatutSortAscending;
            }
        }

        public IMvxCommand ValidationSortDirection
        {
            get { return new MvvmCross.Commands.MvxCommand(OnHeaderValidationClic); }
        }
        private void OnHeaderValidationClic()

        {
        }

        public IMvxCommand HeaderCommentaireClicCommand
        {
            get { return new MvvmCross.Commands.MvxCommand(OnHeaderCommentaireClic); }
        }
        private void OnHeaderCommentaireClic()
        {
            _isCommentaireSortAscending = !_isCommentaireSortAscending;
            _currentSortColumn = "Commentaire";

            // A null comment sorts as an empty string, so uncommented criteria come first in
            // ascending order.
            List<IInfoCritere> sortedList = _isCommentaireSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.Commentaire ?? "").TrimStart()).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.Commentaire ?? "").TrimStart()).ToList();

            _GrilleDeControle_LesCriteres.Clear();

            foreach (IInfoCritere critere in sortedList)
                _GrilleDeControle_LesCriteres.Add(critere);

            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));
        }

        // Pour le tri des colonnes Commentaire
        public bool? CommentaireSortDirection
        {
            get
            {
                if (_currentSortColumn != "Commentaire") return null;
                return _isCommentaireSortAscending;
            }
        }

        public IMvxCommand HeaderAutresObservationsClicCommand
        {
            get { return new MvvmCross.Commands.MvxCommand(OnHeaderAutresObservationsClic); }
        }
        private void OnHeaderAutresObservationsClic()
        {
            _isAutresObservationsSortAscending = !_isAutresObservationsSortAscending;
            _currentSortColumn = "AutresObservations";

            // Same keying as the comment column, applied to AutresObservations.
            List<IInfoCritere> sortedList = _isAutresObservationsSortAscending
                ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.AutresObservations ?? "").TrimStart()).ToList()
                : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.AutresObservations ?? "").TrimStart()).ToList();

            _GrilleDeControle_LesCriteres.Clear();

            foreach (IInfoCritere critere in sortedList)
                _GrilleDeControle_LesCriteres.Add(critere);

            RaisePropertyChanged(nameof(NumeroSortDirection));
            RaisePropertyChanged(nameof(IntituleSortDirection));
            RaisePropertyChanged(nameof(StatutSortDirection));
            RaisePropertyChanged(nameof(ValidationSortDirection));
            RaisePropertyChanged(nameof(CommentaireSortDirection));
            RaisePropertyChanged(nameof(AutresObservationsSortDirection));
        }

        // Pour le tri des colonnes AutresObservations
        public bool? AutresObservationsSortDirection
        {
            get
            {
                if (_currentSortColumn != "AutresObservations") return null;
                return _isAutresObservationsSortAscending;
            }
        }

        // Colonne actuellement triée
        private string _currentSortColumn = null;

        // Ordre de tri pour chaque colonne
        private bool _isNumeroSortAscending = true;
        private bool _isIntituleSortAscending = true;
        private bool _isStatutSortAscending = true;
        private bool _isValidationSortAscending = true;
        private bool _isCommentaireSortAscending = true;
        private bool _isAutresObservationsSortAscending = true;

        #endregion
        #endregion

        /// <summary>
        /// Calculer le nombre de points obtenus
        /// </summary>
        /// <param name="criteres"></param>
        public static void CalculerPoint(Visite oVisite, ICollection<IInfoCritere> criteres)
        {
            // The results go to static fields. The instance getters such as NbPointsObligatoire
            // return whatever the most recent call computed, whichever instance made it. The
            // possible counts are the number of criteria with that status. The obtained counts are
            // those of them with Resultat true.
            _nbPointsObligatoiresPossible = criteres.Where(c => c.Statut == eStatutCritere.Obligatoire).Count();
            _nbPointsObligatoire = criteres.Where(c => c.Statut == eStatutCritere.Obligatoire)
                .Where(c => c.Resultat.GetValueOrDefault() == true).Count();

            // The fill rate is the share of criteria with Resultat true, using integer division: 7
            // of 20 gives 35, and 2 of 3 gives 66. An empty collection gives 0 equal to Count 0,
            // so it takes the 100 branch and never divides by zero.
            int nbCriteresNC = criteres.Where(c => c.Resultat.GetValueOrDefault() == true).Count();
            if (nbCriteresNC == criteres.Count)
                _iSFormulaireRempli = 100;
            else
                _iSFormulaireRempli = nbCriteresNC * 100 / criteres.Count;

            _nbPointsOptionnelsPossible = criteres.Where(c => c.Statut == eStatutCritere.Optionnel).Count();
            _nbPointsOptionnel = criteres.Where(c => c.Statut == eStatutCritere.Optionnel)
                .Where(c => c.Resultat.GetValueOrDefault() == true).Count();
        }

        /// <summary>
        /// Calculer les données de résultat de la visite
        /// </summary>
        public void LoadResultats()
        {
            // Passes this view-model itself to the engine along with LaVisite. The Resultat setter
            // raises a change only when the engine returns a different reference.
            Resultat = MoteurVelo.CalculerDonneeResultat(LaVisite, this);
        }

        private DonneeResultatVelo _Resultat;
        public DonneeResultatVelo Resultat
        {
            get { return _Resultat; }
            set
            {
                if (_Resultat != value)
                {
                    SetProperty(ref _Resultat, value);
                }
            }
        }

        #region "object de la tab Grille Generale"

        private List<ChapitreViewModel> _ListeChapitresServices = null;
        public List<ChapitreViewModel> ListeChapitresServices
        {
            get { return _ListeChapitresServices; }
            set
            {
                if (_ListeChapitresServices != value)
                {
                    SetProperty(ref _ListeChapitresServices, value);
                }
            }
        }

        /// <summary>
        /// Indicateur de complétion des critères Services
        /// </summary>
        public bool Services_Indicateur
        {
            get
            {
                // Same all-answered rule for Services. This indicator is one of the three that
                // EstValidee combines.
                return Criteres.Values
                    .Where(x => x.Critere.Categorie == eAttributCategorie.Services)
                    .All(x => x.Resultat.HasValue == true);
            }
        }

        #endregion

        #region "object de la tab Grille Token"

        #region "Partie suivi administratif"

        #region "Type Visite"

        /// <summary>
        /// Radio pair over Visite.VisiType. Setting true writes the type even when it is already
        /// set, and setting false is ignored.
        /// </summary>
        public bool SuiviAdmin_IsClassement
        {
            get { return _visiteViewModel.Visite.VisiType == eTypeVisite.Classement; }
            set
            {
                if (value == true)
                {
                    _visiteViewModel.Visite.VisiType = eTypeVisite.Classement;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }
        public bool SuiviAdmin_IsAccompagnement
        {
            get { return _visiteViewModel.Visite.VisiType == eTypeVisite.Accompagnement; }
            set
            {
                if (value == true)
                {
                    _visiteViewModel.Visite.VisiType = eTypeVisite.Accompagnement;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        #endregion

        #region "Nature Demande"

        public bool SuiviAdmin_IsPremiereDemande
        {
            // A stored nature code other than 1 or 2, including null, leaves both properties
            // false.
            get { return _visiteViewModel.Visite.VisiClassementNature == 1; }
            set
            {
                // Like the other radio pairs, only setting true writes, so setting false leaves
                // the stored code as it is.
                if (value == true && _visiteViewModel.Visite.VisiClassementNature != 1)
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
                if (value == true && _visiteViewModel.Visite.VisiClassementNature != 2)
                {
                    _visiteViewModel.Visite.VisiClassementNature = 2;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        #endregion

        #region "Etat Visite"

        public bool SuiviAdmin_EtatEstAFaire
        {
            get { return _visiteViewModel.Visite.VisiStatut == eStatutVisite.AFaire; }
            set
            {
                // AFaire and EnCours go through ModifierEtat, which may show a confirmation. The
                // setter does not await it, so it returns before that dialog is answered.
                if (value == true)
                {
                    if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.AFaire)
                        ModifierEtat(eStatutVisite.AFaire);
                }
            }
        }
        public bool SuiviAdmin_EtatEstEnCours
        {
            get { return _visiteViewModel.Visite.VisiStatut == eStatutVisite.EnCours; }
            set
            {
                if (value == true)
                {
                    if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.EnCours)
                        ModifierEtat(eStatutVisite.EnCours);
                }
            }
        }

        /// <summary>
        /// Leaving Termine needs confirmation. On refusal nothing is written, and the three state
        /// properties are re-raised so the radio buttons show Termine again.
        /// </summary>
        private async Task ModifierEtat(eStatutVisite? statut)
        {
            if(statut != eStatutVisite.Termine && SuiviAdmin_EtatEstTermine)
            {
                if (!await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de l'état Terminé"))
                {
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
                    return;
                }
            }
            // Read before the status is overwritten, because SuiviAdmin_EtatEstTermine reads the
            // same field. It is true only for a Termine visit whose VisiVersionFinale is true.
            var bPassageEnVersionFinal = SuiviAdmin_EtatEstTermine && _visiteViewModel.Visite.VisiVersionFinale.GetValueOrDefault();
            
            _visiteViewModel.Visite.VisiStatut = statut;

            if (bPassageEnVersionFinal)
            {
                Visite visite = await VisiteManager.AnnulerVersionFinale(_visiteViewModel.Visite.VisiteID);
                if (visite != null)
                {
                    await ActualiserVisite(visite, false);
                    // Written again because ActualiserVisite rebuilds _visiteViewModel from the
                    // server copy, whose status would otherwise replace the one just chosen.
                    _visiteViewModel.Visite.VisiStatut = statut;
                }
            }

            await RaisePropertyChanged(() => EstModifiable);
            await RaisePropertyChanged(() => IsChangeEtatEnabled);
            await RaisePropertyChanged(() => PeutGenererDocuments);
            await RaisePropertyChanged(() => SuiviAdmin_NumeroDossier);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
            await RaisePropertyChangedWithTrace(() => FormulaireOK);
        }

        public bool SuiviAdmin_EtatEstTermine
        {
            get { return _visiteViewModel.Visite.VisiStatut == eStatutVisite.Termine; }
            set
            {
                // Unlike the other two states, Termine is written directly, with no confirmation
                // and no server call, and only FormulaireOK is raised.
                if (value == true)
                {
                    if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.Termine)
                    {
                        _visiteViewModel.Visite.VisiStatut = eStatutVisite.Termine;
                        RaisePropertyChangedWithTrace(() => FormulaireOK);
                    }
                }
            }
        }
        #endregion

        #region "Technicien"

        private List<ComboBoxHelper.ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;

        public List<ComboBoxHelper.ElementListeTechnicien> SuiviAdmin_ListeTechniciens
        {
            get { return _SuiviAdmin_ListeTechniciens; }
            set
            {
                if (_SuiviAdmin_ListeTechniciens != value)
                {
                    SetProperty(ref _SuiviAdmin_ListeTechniciens, value);
                }
            }
        }

        private ComboBoxHelper.ElementListeTechnicien _SuiviAdmin_TechnicienSelectionne;

        public ComboBoxHelper.ElementListeTechnicien SuiviAdmin_TechnicienSelectionne
        {
            get
            {
                // Derived on every read from the visit's UtilisateurID, not from the backing
                // field. It gives null when the list is not loaded or no entry has that id.
                if (SuiviAdmin_ListeTechniciens != null)
                {
                    var technicien = SuiviAdmin_ListeTechniciens.FirstOrDefault(x => x.TechnicienId == _visiteViewModel.Visite.UtilisateurID);
                    return technicien;
                }

                return null;
            }
            set
            {
                // A null selection is ignored, so the technician cannot be cleared through this
                // property. A new id is written to the visit, and IsRequiredTechnicienSet is
                // re-raised because it reads this property.
                if (value != null && _visiteViewModel.Visite.UtilisateurID != value.TechnicienId)
                {
                    _visiteViewModel.Visite.UtilisateurID = value.TechnicienId;
                    SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                    RaisePropertyChanged(() => IsRequiredTechnicienSet);
                }
            }
        }
        #endregion

        #region "Classement"

        private List<SuiviAdmin_ElementComboBoxLesClassements> _SuiviAdmin_LesClassements;

        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassements
        {
            get
            {
                // Built once. Entries 1 to 5 are added, then a blank entry with a null Value is
                // inserted at index 0 and "Non classé" with Value 0 at index 1, giving values
                // null, 0, 1, 2, 3, 4, 5.
                if (_SuiviAdmin_LesClassements == null)
                {
                    _SuiviAdmin_LesClassements = new List<SuiviAdmin_ElementComboBoxLesClassements>();
                    // Liste des classements (non classé, 1 à 5)
                    Enumerable.Range(1, 5).ForEach<int>(x =>
                    {
                        _SuiviAdmin_LesClassements.Add(new SuiviAdmin_ElementComboBoxLesClassements()
                        {
                            Libelle = x.ToString(),
                            Value = x
                        });
                    });

                    _SuiviAdmin_LesClassements.Insert(0, new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = " ", Value = null });
                    _SuiviAdmin_LesClassements.Insert(1, new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = "Non classé", Value = 0 });
                }

                return _SuiviAdmin_LesClassements;
            }
        }

        public int SuiviAdmin_ClassementObtenu
        {
            // A visit with no classement reads as 0, the same value as "Non classé".
            get { return ((_visiteViewModel.Visite.VisiClassement.HasValue == true) ? _visiteViewModel.Visite.VisiClassement.Value : 0); }
        }
        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassementsHorsEnCours
        {
            get
            {
                // Drops the blank and "Non classé" entries, leaving only 1 to 5.
                List<SuiviAdmin_ElementComboBoxLesClassements> rr = SuiviAdmin_LesClassements.Where(x => (x.Value != null && x.Value != 0)).ToList();
                return rr;
            }
        }

        /// <summary>
        /// Capacité déclaré par le demandeur
        /// </summary>
        public int? SuiviAdmin_CapaciteDemande
        {
            get { return _visiteViewModel.Visite.VisiCapaciteDemandee; }
            set
            {
                if (_visiteViewModel.Visite.VisiCapaciteDemandee != value)
                {
                    _visiteViewModel.Visite.VisiCapaciteDemandee = value;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }
        #endregion
        #region "Dates"
        /// <summary>
        /// Elements des dates
        /// </summary>
        public string SuiviAdmin_DateCreation
        {
            get
            {
                // In a custom format string, '/' is the current culture's date separator. The
                // setter below compares against this same formatted text.
                return _visiteViewModel.Visite.VisiDateCreation != null ? _visiteViewModel.Visite.VisiDateCreation.Value.ToString("dd/MM/yyyy") : "";
            }
        }

        public string SuiviAdmin_DateEmissionDoc
        {
            get
            {
                return _visiteViewModel.Visite.VisiDateEmissionDoc != null ? _visiteViewModel.Visite.VisiDateEmissionDoc.Value.ToString("dd/MM/yyyy") : "";
            }
            set
            {
                // Parsed with the French culture, so the day comes before the month. Text that
                // does not parse changes nothing.
                CultureInfo MonCulture = new CultureInfo("fr-FR");
                DateTime MaDate;

                // A value equal to the stored date, as formatted, is skipped. When no date is
                // stored, the null-conditional comparison is always unequal, so any parsable text
                // is written.
                if (DateTime.TryParse(value, MonCulture, DateTimeStyles.None, out MaDate) == true && _visiteViewModel.Visite.VisiDateEmissionDoc?.ToString("dd/MM/yyyy") != value)
                {
                    _visiteViewModel.Visite.VisiDateEmissionDoc = MaDate;

                    SuiviAdmin_DateEnvoiAnnexe3 = value;
                    RaisePropertyChangedWithTrace(() => SuiviAdmin_DateEmissionDoc);
                }
            }
        }

        #endregion
        #region "Numero dossier"

        public string SuiviAdmin_NumeroDossier
        {
            get { return _visiteViewModel.Visite.VisiNumeroDossier; }
        }

        #endregion

        #region "Date envoi"

        public string SuiviAdmin_DateEnvoiAnnexe3
        {
            get
            {
                return _visiteViewModel.Visite.VisiDateEnvoiAnnexe3 != null ? _visiteViewModel.Visite.VisiDateEnvoiAnnexe3.Value.ToString("dd/MM/yyyy") : "";
            }
            set
            {
            }
        }

        #endregion

        #region "Acceptation proprietaire"

        public bool SuiviAdmin_ReponseEstAcceptee
        {
            get
            {
                // Tri-state flag: null leaves both Acceptee and Refusee false, true sets Acceptee,
                // and false sets Refusee.
                if (_visiteViewModel.Visite.VisiReponseProprietaire.HasValue)
                    return _visiteViewModel.Visite.VisiReponseProprietaire.Value;
                else
                    return false;
            }
            set
            {
                // Each setter writes only when given true and the stored value differs. Once
                // answered, the flag can switch sides but cannot return to null through these
                // properties.
                if (_visiteViewModel.Visite.VisiReponseProprietaire != true && value == true)
                {
                    _visiteViewModel.Visite.VisiReponseProprietaire = true;
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }
        public bool SuiviAdmin_ReponseEstRefusee
        {
            get
            {
                if (_visiteViewModel.Visite.VisiReponseProprietaire.HasValue)
                    return !(_visiteViewModel.Visite.VisiReponseProprietaire.Value);
                else
                    return false;
            }
            set
            {
                if (_visiteViewModel.Visite.VisiReponseProprietaire != false && value == true)
                {
                    _visiteViewModel.Visite.VisiReponseProprietaire = false;
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public bool EstGrilleVelo
        {
            get
            {
                return true;
            }
        }


        #endregion

        /// <summary>
        /// These free-text fields write straight into the visit entity and raise FormulaireOK only
        /// when the text actually changes.
        /// </summary>
        public string VisiNomRepresentant
        {
            get
            {
                return _visiteViewModel.Visite.VisiNomRepresentant;
            }
            set
            {
                if (_visiteViewModel.Visite.VisiNomRepresentant != value)
                {
                    _visiteViewModel.Visite.VisiNomRepresentant = value;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public string VisiPrenomRepresentant
        {
            get
            {
                return _visiteViewModel.Visite.VisiPrenomRepresentant;
            }
            set
            {
                if (_visiteViewModel.Visite.VisiPrenomRepresentant != value)
                {
                    _visiteViewModel.Visite.VisiPrenomRepresentant = value;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public string VisiEnqueteurs
        {
            get
            {
                return _visiteViewModel.Visite.VisiEnqueteurs;
            }
            set
            {
                if (_visiteViewModel.Visite.VisiEnqueteurs != value)
                {
                    _visiteViewModel.Visite.VisiEnqueteurs = value;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public string SuiviAdmin_Qualification
        {
            get
            {
                return _visiteViewModel.Visite.VisiQualification;
            }
            set
            {
                if (_visiteViewModel.Visite.VisiQualification != value)
                {
                    _visiteViewModel.Visite.VisiQualification = value;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                    RaisePropertyChanged(() => SuiviAdmin_Qualification);
                }
            }
        }

        #endregion

        #endregion

        #region "object de la tab Grille Validation"

        private List<ChapitreViewModel> _ListeChapitresRestauration;

        public List<ChapitreViewModel> ListeChapitresRestauration
        {
            get { return _ListeChapitresRestauration; }
            set
            {
                if (_ListeChapitresRestauration != value)
                {
                    SetProperty(ref _ListeChapitresRestauration, value);
                }
            }
        }

        /// <summary>
        /// Indicateur de complétion des critères Restauration
        /// </summary>
        public bool Restauration_Indicateur
        {
            get
            {
                return Criteres.Values
                    .Where(x => x.Critere.Categorie == eAttributCategorie.Restauration)
                    .All(x => x.Resultat.HasValue == true);
            }
        }

        #endregion

        /// <summary>
        /// Combo item pairing a label with a nullable floor. Null marks the blank entry.
        /// </summary>
        public class Generalite_ElementComboBoxEtages
        {
            public string Libelle { get; set; }
            public int? Value { get; set; }
        }

        /// <summary>
        /// Status filter item. Valeur may hold a value outside the named members, as the "Tous"
        /// entry does.
        /// </summary>
        public class GrilleDeControle_ElementComboBoxStatutCritere
        {
            public string Libelle { get; set; }
            public eStatutCritere Valeur { get; set; }
        }

        public class GrilleDeControle_ElementComboBoxResponse
        {
            public string Libelle { get; set; }
            public eEtatReponse Valeur { get; set; }
        }
    }
}
