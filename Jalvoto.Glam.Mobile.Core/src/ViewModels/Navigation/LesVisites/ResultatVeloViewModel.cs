/*
 * Runs the result and entry screen of a bike-grid visit. From an engine visit, the constructor
 * picks a local or API visit manager and starts InitDonnees. InitDonnees creates one view model
 * per bike-engine criterion, copies the saved entries onto them, computes the scores and groups
 * the criteria into chapters per category. It then loads the version list and refreshes the engine
 * result. NotifierChangementCritere recomputes scores, chapter completeness and tab indicators.
 * The score counters are static, so every instance shares them. Saving sends the visit through the
 * manager and reloads everything through ActualiserVisite, and ResetVisibility keeps the tab flags
 * mutually exclusive.
 */
using Acr.UserDialogs;
using Jalvoto.Glam.Attributes.Validations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Xamarin.Essentials;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using System.Reflection;
using Newtonsoft.Json;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.XML;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    /// <summary>
    /// ViewModel pour la page qui affiche le résultat d'une visite vélos
    /// </summary>
    [Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisiteVeloView")]
    public partial class ResultatVeloViewModel : BaseViewModel<Visite>, IResultat
    {
        /// <summary>
        /// La visite en cours d édition
        /// </summary>
        private Visite _LaVisite;

        /// <summary>
        /// Plain property with no change notification. TitreGrilleVelo, DerniereMaj, EstOffline and
        /// InfosExtraction read it, so bindings see edits to it only when those properties are
        /// raised explicitly, as onAnnulerExtraction does.
        /// </summary>
        public Visite LaVisite
        {
            get { return _LaVisite; }
            set
            {
                _LaVisite = value;
            }
        }

        /// <summary>
        /// Le gestionnaire d'accès aux visites
        /// </summary>
        private readonly IVisiteManager VisiteManager;

        /// <summary>
        /// Criterion view models keyed by criterion number, filled through SetInfoCritere during
        /// InitCriteres. Every indicator, chapter list, score and the control-grid filter reads
        /// from it. SupprimerPiece and LoadChapitre expect its values to be CritereViewModel
        /// instances.
        /// </summary>
        public Dictionary<int, IInfoCritere> Criteres { get; set; }

        /// <summary>
        /// Must be assigned before GetInfoQuestion or SetInfoQuestion is used, because neither
        /// method creates it and the constructor below does not create it either.
        /// </summary>
        public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }

        /// <summary>
        /// Leaves the engine, the manager, Criteres and the visit wrapper unset, so any member that
        /// reads them needs the constructor that takes a VisiteMoteur.
        /// </summary>
        public ResultatVeloViewModel() { }

        /// <summary>
        /// La visite en cours d'édition, sous forme d'objet moteur
        /// </summary>
        private VisiteMoteur _VisiteMoteur { get; set; }

        /// <summary>
        /// Le moteur Vélos utilisé pour évaluer la demande
        /// </summary>
        private CMoteurVelo MoteurVelo { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="visiteMoteur">La visite qui va etre éditée</param>
        public ResultatVeloViewModel(VisiteMoteur visiteMoteur)
        {
            // on memorise la visite
            LaVisite = visiteMoteur;

            // VisiGrille.Value throws InvalidOperationException when the visit has no grid, so a
            // grid is a precondition for building this view model. The engine built here supplies
            // the criteria that InitCriteres iterates and the result computed by LoadResultats and
            // ActualiserResultat.
            MoteurVelo = new CMoteurVelo(visiteMoteur.VisiGrille.Value);

            // The API manager is the default. The test just below replaces it whenever the
            // application runs locally, so in local mode every load, save, version and extraction
            // call goes to the local manager.
            this.VisiteManager = new ApiVisiteManager();
            Criteres = new Dictionary<int, IInfoCritere>();
            // Goes through the Meuble setter, which raises a change. NomProprietaire, Adresse,
            // InitVersions and the navigation commands all read Meuble, so it has to be set before
            // InitDonnees starts loading versions.
            Meuble = visiteMoteur.Meuble;

            if (ApplicationViewModel.Instance.IsLocal)
            {
                this.VisiteManager = new LocalVisiteManager();
            }
            // Must be assigned before InitDonnees, which wraps it in a VisiteViewModel and reads
            // the requested class and the version from it.
            _VisiteMoteur = visiteMoteur;
            // Sets the admin tab visible before any data is loaded. Its setter runs
            // ResetVisibility first, so the admin tab is the only tab shown when the screen opens.
            InitPartieViewModel();
            // Not awaited. The steps of InitDonnees before its first await (criteria, saved
            // entries, scores and chapters) run inside the constructor. The version list, the
            // engine result refresh and the final flag reset finish later, once GetVersions
            // completes.
            InitDonnees();
            // Marks the visit as having no unsaved changes once the synchronous part of the load
            // is done. InitDonnees clears the flag again when its asynchronous part ends.
            IsMajEnCours = false;
        }

        /// <summary>
        /// Rebuilds all entry state from _VisiteMoteur, both at construction and after each reload
        /// by ActualiserVisite. The order matters: InitSaisies looks up the view models
        /// InitCriteres created, CalculerPoint needs the loaded results, InitChapitres groups the
        /// filled view models, and ActualiserResultat runs last on the complete set.
        /// </summary>
        private async Task InitDonnees()
        {
            // A new wrapper is made on every call. After a reload, Visite, the admin properties
            // and the save path therefore all work on the reloaded data, not on the visit of the
            // previous load.
            this._visiteViewModel = new VisiteViewModel(_VisiteMoteur, this, null);

            // A missing requested class defaults to 1. It has to be stored before InitCriteres,
            // which picks each criterion's status for this class from StatutParCategorie.
            _categorie = _VisiteMoteur.VisiClassementDemande.HasValue ? _VisiteMoteur.VisiClassementDemande.Value : 1;

            // A missing version falls back to 1, which VersionVisite displays as "V1". The value
            // is only refreshed on the next InitDonnees.
            _version = _VisiteMoteur.VisiVersion.HasValue ? _VisiteMoteur.VisiVersion.Value : 1;
            // Registers one view model per engine criterion. Everything that follows in this
            // method looks criteria up in the dictionary this call fills.
            InitCriteres();
            InitSaisies();
            CalculerPoint(LaVisite, GetAllCriteres());
            InitChapitres();
            await InitVersions();
            // Runs after the version list is loaded, so the engine works on criteria that already
            // carry their saved entries.
            ActualiserResultat();

            IsMajEnCours = false;
        }

        /// <summary>
        /// Builds one chapter list per tab from the criteria of that category. Each property
        /// receives a new list, so its reference check passes and a change is raised. The
        /// Restauration chapters are built for every grid, although IsOngletRestaurationVisible
        /// only shows that tab for HebergementVelo.
        /// </summary>
        private void InitChapitres()
        {
            ListeChapitresGeneralites = LoadChapitre(GetCriteres(eAttributCategorie.Generalites)).ToList();
            ListeChapitresEquipements = LoadChapitre(GetCriteres(eAttributCategorie.Equipements)).ToList();
            ListeChapitresServices = LoadChapitre(GetCriteres(eAttributCategorie.Services)).ToList();
            ListeChapitresRestauration = LoadChapitre(GetCriteres(eAttributCategorie.Restauration)).ToList();
        }
        /// <summary>
        /// Picks the criterion view model from the engine's display code, and any code other than
        /// the four handled ones gets a plain yes/no view model. For composites, the OR code passes
        /// 1 as the third argument and the AND code passes the number of sub-items, so a composite
        /// with 3 sub-items gets 1 or 3.
        /// </summary>
        private IInfoCritere DeterminerViewModel(Critere critere)
        { 
            switch (critere.Affichage)
            {
                case (int)eAttributAffichage.OuiNonNa:
                    // InitCriteres also forces criteria with this yes/no/N-A display to
                    // NonConcerne through GetStatutPourNonConcerne, until a saved status replaces
                    // it.
                    return new CritereOuiNonNaViewModel(critere.Numero, this);
                
                case (int)eAttributAffichage.MajeurMineur:
                    // The major/minor view model also receives the engine criterion in its
                    // constructor. The other view models only get it afterwards, through the
                    // Critere assignment in InitCriteres.
                    return new CritereMajeurMineurViewModel(critere.Numero, this, critere);

                case (int)eAttributAffichage.CompositeourNon:
                    return new CritereCompositeOuiNonViewModel(critere.Numero, this, 1, ConstruireListCritereOuiNonVM(critere).ToArray());

                case (int)eAttributAffichage.CompositeEtOuiNon:
                    // The array is built once and used both for the count and as the sub-items, so
                    // the count passed always equals the number of sub-items given.
                    var tableau = ConstruireListCritereOuiNonVM(critere).ToArray();
                    return new CritereCompositeOuiNonViewModel(critere.Numero, this, tableau.Count(), tableau);
                default:
                    return new CritereOuiNonViewModel(critere.Numero, this, true);
            }
        }
        /// <summary>
        /// Wraps each sub-criterion of a composite in a yes/no view model created with number 0 and
        /// its number hidden; a null short label becomes an empty string. NotifierChangementCritere
        /// returns early for number 0, so a sub-item reporting that number does not trigger a
        /// recomputation by itself.
        /// </summary>
        private List<CritereOuiNonViewModel> ConstruireListCritereOuiNonVM(Critere critere)
        {
            List<CritereOuiNonViewModel> ListVm = new List<CritereOuiNonViewModel>();
            critere.Criteres.ForEach(x =>
            {
                ListVm.Add(new CritereOuiNonViewModel(0,this,true)
                { 
                    LibelleCourt = x.LibelleCourt ?? "",AfficherNumero=false
                });

            });
            return ListVm;
        }
        /// <summary>
        /// Creates a view model for each engine criterion and registers it under its number. A
        /// later criterion with the same number replaces the earlier one through SetInfoCritere
        /// instead of throwing. StatutParCategorie must hold an entry for the current class, which
        /// InitDonnees has already set.
        /// </summary>
        private void InitCriteres()
        {
            MoteurVelo.Criteres.ToList().ForEach(x => {
                IInfoCritere info = DeterminerViewModel(x);
                // The status is the one defined for the visit's class, except for yes/no/N-A
                // criteria, which always start as NonConcerne. InitSaisies then overwrites the
                // status with any saved one.
                info.Statut = GetStatutPourNonConcerne(x.StatutParCategorie[Categorie], (eAttributAffichage)x.Affichage);
                // LoadChapitre, GetCriteres and every indicator read Critere.Categorie or
                // Critere.Chapitre, so this assignment is what makes the view model usable for
                // grouping and filtering.
                info.Critere = x;
                SetInfoCritere(x.Numero, info);
            });
        }
        /// <summary>
        /// Retourne le bon statut selon la catégorie de visite et l'affichage ouinon => ne concerne pas
        /// </summary>
        /// <param name="statut"></param>
        /// <param name="Affichage"></param>
        private eStatutCritere GetStatutPourNonConcerne(eStatutCritere statut, eAttributAffichage Affichage)
        {
            // si le critère est sur un choix oui non n/a le critère ne concerne pas
            if (Affichage == eAttributAffichage.OuiNonNa)
            {
                return eStatutCritere.NonConcerne;
            }
            return statut;
        }
        /// <summary>
        /// Copies each saved criterion entry onto the view model with the same number. Entries
        /// whose id has no view model are skipped, and a null saved list leaves the defaults from
        /// InitCriteres in place. The major, minor and composite sub-lists are filled before
        /// OnValeurChanged and OnSousValeurChanged run, so those callbacks see complete data.
        /// </summary>
        private void InitSaisies()
        {
            _VisiteMoteur.Donnees.Criteres.Critere?.ForEach(x =>
            {
                IInfoCritere info = GetInfoCritere(x.Id);
                if (info != null)
                {
                    // The saved status replaces the class status or the forced NonConcerne set in
                    // InitCriteres. A criterion answered N/A by the user therefore keeps that
                    // answer after a reload.
                    info.Statut = x.Statut;
                    info.Commentaire = x.Commentaire;
                    info.ValeurAsString = x.Valeur;
                    info.Resultat = x.Resultat;
                    InitSaisiesSousListe(info.CriteresMajeurs, x.Majeurs);
                    InitSaisiesSousListe(info.CriteresMineurs, x.Mineurs);
                    InitSaisiesSousListe(info.CriteresComposites, x.Criteres);
                    info.OnValeurChanged();
                    info.OnSousValeurChanged();
                }
            });
        }
        /// <summary>
        /// Matches each sub view model to a saved entry by number, and sub-items without a saved
        /// entry keep their defaults. A null view-model list does nothing. When the view-model list
        /// has items, listDonnees must not be null, because FirstOrDefault throws
        /// ArgumentNullException on a null source.
        /// </summary>
        private void InitSaisiesSousListe(List<IInfoCritere> list, List<VisiteDonneesCritere> listDonnees)
        {
            list?.ForEach(y =>
            {
                VisiteDonneesCritere v = listDonnees.FirstOrDefault(z => z.Id == y.Numero);
                if (v != null)
                {
                    y.Statut = v.Statut;
                    y.Commentaire = v.Commentaire;
                    y.ValeurAsString = v.Valeur;
                    y.Resultat = v.Resultat;
                    y.OnValeurChanged();
                    y.OnSousValeurChanged();
                } 
            });
        }

        /// <summary>
        /// Asks the manager for every version of this visit, queried by the reference visit id when
        /// there is one and otherwise by the provisional id. The results are sorted by VisiVersion.
        /// Versions is replaced as a whole so its setter notifies the version list.
        /// </summary>
        public async Task InitVersions()
        {
            List<ElementListeVersionViewModel> listeElements;
            List<Visite> visites;
            if (_visiteViewModel.Visite.VisiteReferenceID.HasValue)
            {
                visites = await VisiteManager.GetVersions(this.Meuble, _visiteViewModel.Visite.VisiteReferenceID.Value);
            }
            else
            {
                visites = await VisiteManager.GetVersions(this.Meuble, _visiteViewModel.Visite.VisiteIDProvisoire);
            }
            listeElements = visites.Select(x =>
            {
                return new ElementListeVersionViewModel(this,x);
            }).OrderBy(x => x.VisiVersion).ToList();
            // When the manager returns no version, the current engine visit becomes the only row,
            // so Versions always has at least one entry after this method.
            if (!listeElements.Any())
            {
                listeElements.Add(new ElementListeVersionViewModel(this,_VisiteMoteur));
            }

            listeElements.ForEach(x =>
            {
                // Deletion is disabled for every row on this screen, including the fallback row
                // added above.
                x.VisiteEstSupprimable = false;
            });
            this.Versions = new System.Collections.ObjectModel.ObservableCollection<ElementListeVersionViewModel>(listeElements);
        }
        /// <summary>
        /// Called from the constructor before the data load, which is why the admin tab is the
        /// first one shown.
        /// </summary>
        public void InitPartieViewModel()
        {
            this.IsSuiviAdminVisible = true;
        }
        /// <summary>
        /// Méthode utilisée dans le moteur, coté client on le gère comme un afficharge et pas du code métier
        /// </summary>
        /// <param name="criteres"></param>
        /// <param name="piece"></param>
        public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece)
        {
        }

        /// <summary>
        /// Permet de récupérer les chapitres + critères à afficher sur la page de saisie
        /// </summary>
        /// <returns>Renvoi la liste des chapitres</returns>
        public ObservableCollection<ChapitreViewModel> LoadChapitre(IEnumerable<IInfoCritere> criteres)
        {
            // Les chapitres de la page de saisie
            List<ChapitreViewModel> listeChapitres = new List<ChapitreViewModel>();

            // Pour chaque chapitre distinct des critères, on crée un nouveau chapitre
            criteres.Select(x => new { Chapitre = x.Critere.Chapitre, NumeroChapitre = x.Critere.NumeroChapitre }).Distinct().ToList().ForEach(x =>
            {
                // Distinct compares the anonymous (label, number) pairs by value, so chapters come
                // out in the order their first criterion appears. Two criteria sharing a number
                // but with different labels would give two chapters, and each of them would
                // receive every criterion of that number.
                listeChapitres.Add(new ChapitreViewModel(this) { Libelle = x.Chapitre, NumeroChapitre = x.NumeroChapitre });
            });

            // Pour chaque chapitre, on on cherche pour le même numéro de chapitre, les critères correspondants que l'on va rajouter dans le chapitre
            listeChapitres.ForEach(x =>
            {
                // Each chapter gets a new list, so calling LoadChapitre again never appends to a
                // previous result.
                x.ListeCriteres = new List<CritereViewModel>();

                criteres.Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre).ForEach(c =>
                {
                    // The as cast turns any entry that is not a CritereViewModel into a null item
                    // in the chapter. Every criterion with the chapter's number is added, whatever
                    // its label.
                    x.ListeCriteres.Add(c as CritereViewModel);
                });
            });


            // Returned as an ObservableCollection; InitChapitres converts it back to a List for
            // the chapter properties.
            return new ObservableCollection<ChapitreViewModel>(listeChapitres);
        }

        /// <summary>
        /// Wrapper around the visit being edited, created by InitDonnees and replaced on each
        /// reload. Most admin, representative and document properties go through its Visite, so
        /// they work once the constructor has run.
        /// </summary>
        public VisiteViewModel _visiteViewModel { get; set; }

        /// <summary>
        /// Indique le classement demandé du logement par le client (utilisé pour l'affichage des critères)
        /// </summary>
        private int _categorie;
        /// <summary>
        /// Set only by InitDonnees, from VisiClassementDemande with a default of 1.
        /// NotifierChangementCritere does nothing while this is 0, and CalculerValeurCompositeReel
        /// compares it with 4.
        /// </summary>
        public int Categorie
        {
            get
            {
                return _categorie;
            }
        }

        /// <summary>
        /// Le nombre d'infomation obligatoire sur cet écran
        /// </summary>
        public int NbCriteresObligatoires { get; set; }
        /// <summary>
        /// These criterion counters are plain auto-properties without notification. CalculerPoint
        /// does not write them; it writes the static point fields read by NbPointsObligatoire and
        /// its neighbours.
        /// </summary>
        public int NbCriteresObligatoiresPossibles { get; set; }

        public int NbCriteresOptionnelsPossibles { get; set; }
        public int NbCriteresOptionnels { get; set; } 

        /// <summary>
        /// Paramètre utilisé quand on change la valeur du type de logement : faut-il faire une notification ou pas
        /// </summary>
        public bool AvecNotification { get; set; }

        /// <summary>
        /// Le nombre de points du total optionnels atteints
        /// </summary>
        private int _NbPointsOptionnels = 0;
        /// <summary>
        /// An instance counter with notification, separate from the static _nbPointsOptionnel that
        /// NbPointsOptionnel returns. CalculerPoint does not update this one.
        /// </summary>
        public int NbPointsOptionnels
        {
            get
            {
                return _NbPointsOptionnels;
            }
            set
            {
                // Checks equality before calling SetProperty, so assigning the same count raises
                // no notification.
                if (_NbPointsOptionnels != value)
                {
                    SetProperty(ref _NbPointsOptionnels, value);
                }
            }
        }

        /// <summary>
        /// Le nombre de points du total obligatoires atteints
        /// </summary>
        private int _NbPointsObligatoires = 0;
        public int NbPointsObligatoires
        {
            get
            {
                return _NbPointsObligatoires;
            }
            set
            {
                if (_NbPointsObligatoires != value)
                {
                    SetProperty(ref _NbPointsObligatoires, value);
                }
            }
        }

        /// <summary>
        /// Le nombre de critère possible  dans les obligatoires
        /// </summary>
        private int _NbPointsObligatoiresPossibles = 0;
        public int NbPointsObligatoiresPossibles
        {
            get
            {
                return _NbPointsObligatoiresPossibles;
            }
            set
            {
                if (_NbPointsObligatoiresPossibles != value)
                {
                    SetProperty(ref _NbPointsObligatoiresPossibles, value);
                }
            }
        }

        /// <summary>
        /// Le nombre de critère optionnel possible 
        /// </summary>
        private int _NbPointsOptionnelsPossibles;
        public int NbPointsOptionnelsPossibles
        {
            get
            {
                return _NbPointsOptionnelsPossibles;
            }
            set
            {
                SetProperty(ref _NbPointsOptionnelsPossibles, value);
            }
        }


        /// <summary>
        /// Calcul le score du formulaire
        /// </summary>
        public static void CalculerPoint(Visite oVisite, System.Collections.Generic.ICollection<IInfoCritere> criteres)
        {
            // Static, so it writes fields shared by every instance, and the last visit computed
            // sets the counters that all of them display. Only a true Resultat counts as a point;
            // null and false both count as not achieved. For example, 4 mandatory criteria with 3
            // true and 6 optional criteria with 2 true give 3/4 mandatory and 2/6 optional.
            var listObli = criteres.Where(c => c.Statut == eStatutCritere.Obligatoire);
            _nbPointsObligatoiresPossible = listObli.Count();
            _nbPointsObligatoire = listObli.Count(c => c.Resultat.GetValueOrDefault());

            // Counts every criterion with a true result, whatever its status. When that count
            // equals the total, including an empty collection where 0 equals 0, the score is 100,
            // which avoids dividing by zero. Otherwise integer division truncates: 3 of 8 gives
            // 300 / 8 = 37.
            int iNbElementRempli = criteres.Count(c => c.Resultat.GetValueOrDefault());

            // score du formulaire
            if (iNbElementRempli == criteres.Count)
                _iSFormulaireRempli = 100;
            else
                _iSFormulaireRempli = iNbElementRempli * 100 / criteres.Count;

            // optionnels
            var listOpt = criteres.Where(c => c.Statut == eStatutCritere.Optionnel);
            // Optional totals follow the same rule as mandatory ones. NonConcerne and
            // NonApplicable criteria are counted in neither total, but their true results still
            // raise the fill percentage above.
            _nbPointsOptionnelsPossible = listOpt.Count();
            _nbPointsOptionnel = listOpt.Count(c => c.Resultat.GetValueOrDefault());
        }

        /// <summary>
        /// Static fill percentage shared by all instances. FormulaireRempli uses 0 as its
        /// not-computed marker.
        /// </summary>
        private static int _iSFormulaireRempli = 0;

        /// <summary>
        /// Le pourcentage de remplissage du formulaire
        /// </summary>      
        public int FormulaireRempli
        {
            get
            {
                // A real 0 % also triggers a recomputation on every read, since 0 doubles as the
                // marker for a value not computed yet.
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

        /// <summary>
        /// -1 means not computed yet, and the getters below call CalculerPoint on their first read.
        /// These fields are static, so once any instance has computed them they are no longer -1
        /// anywhere, and another instance shows those values until its own CalculerPoint runs from
        /// InitDonnees or NotifierChangementCritere.
        /// </summary>
        private static int _nbPointsOptionnelsPossible = -1;
        private static int _nbPointsOptionnel = -1;
        private static int _nbPointsObligatoiresPossible = -1;
        private static int _nbPointsObligatoire = -1;

        public int NbPointsOptionnelsPossible
        {
            get
            {
                // Only the first read computes; later values come from CalculerPoint calls made
                // elsewhere, followed by the notifications raised in CheckCompletionGlobal.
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

        /// <summary>
        /// La liste des pièces
        /// </summary>
        private List<IPiece> _pieces;
        /// <summary>
        /// Replaced as a whole rather than changed in place, so that the reference check in the
        /// setter sees a change; GeneraliteAjoutPiece and SupprimerPiece build new lists for that
        /// reason. InitDonnees does not assign it, so Generalites_NombrePiecesHabitables,
        /// GetNewPieceId and the pieces tab need it set first.
        /// </summary>
        public List<IPiece> Pieces
        {
            get
            {
                return _pieces;
            }
            set
            {
                if (_pieces != value)
                    SetProperty(ref _pieces, value);
            }
        }

        /// <summary>
        /// La liste des versions de la visite
        /// </summary>
        private ObservableCollection<ElementListeVersionViewModel> _versions;
        /// <summary>
        /// Filled by InitVersions. ActualiserVersionEnCours edits it in place with RemoveAt and
        /// Insert, which the ObservableCollection reports itself without going through this setter.
        /// </summary>
        public ObservableCollection<ElementListeVersionViewModel> Versions
        {
            get
            {
                return _versions;
            }
            set
            {
                if (_versions != value)
                    SetProperty(ref _versions, value);
            }
        }

        #region Nom composés

        /// <summary>
        /// Le nom du propriétaire
        /// </summary>
        public string NomProprietaire
        {
            get
            {
                // Falls back to the agent when the dwelling has no owner. Null parts concatenate
                // as empty strings and Trim removes only the outer spaces: company null, surname
                // "nom" and first name "Prenom" give " NOM Prenom", then "NOM Prenom". Spaces
                // between the parts stay when a middle part is missing.
                if (Meuble.Proprietaire == null)
                {
                    return (Meuble.Mandataire?.ContRaisonSociale + " " + Meuble.Mandataire?.ContNom?.ToUpper() + " " + Meuble.Mandataire?.ContPrenom).Trim();
                }
                return (Meuble.Proprietaire?.ContRaisonSociale + " " + Meuble.Proprietaire?.ContNom?.ToUpper() + " " + Meuble.Proprietaire?.ContPrenom).Trim();
            }
        }

        /// <summary>
        /// L'adresse
        /// </summary>
        public string Adresse
        {
            get
            {
                // Not trimmed. With every part null the text is two spaces, a dash and two spaces,
                // and a missing second address line leaves a double space.
                return Meuble?.MeubAdresse1 + " " + Meuble?.MeubAdresse2 + " - " + Meuble?.MeubCodePostal + " " + Meuble?.Commune?.CommNom;
            }
        }

        /// <summary>
        /// La date de visite
        /// </summary>
        public string DateVisite
        {
            get
            {
                // Reads through Visite, the wrapper, and formats the date as day/month/year. The
                // empty string returned for a missing date is what IsRequiredDateVisiteSet and
                // VerifierEdition treat as no date.
                if (this.Visite.VisiDate.HasValue)
                {
                    return this.Visite.VisiDate.Value.ToString("dd/MM/yyyy");
                }
                return "";
            }
            set
            {
                // Cleared first, so any text that fr-FR parsing rejects, including an empty
                // string, leaves the visit without a date instead of keeping the old one.
                this.Visite.VisiDate = null;
                var ci = new System.Globalization.CultureInfo("fr-FR");
                // The fr-FR culture reads the day before the month. This setter raises nothing, so
                // FormulaireOK and IsRequiredDateVisiteSet are only refreshed when another change
                // raises them.
                if (DateTime.TryParse(value, ci, System.Globalization.DateTimeStyles.None, out DateTime d))
                {
                    this.Visite.VisiDate = d;
                }
            }
        }

        /// <summary>
        /// Indique le classement demandé par le client
        /// </summary>
        public int ClassementDemande
        {
            get
            {
                // Same value as Categorie: the requested class captured at load, 1 when the visit
                // had none.
                return this.Categorie;
            }
        }


        /// <summary>
        /// La version de la visite
        /// </summary>     
        private int _version;
        public string VersionVisite
        {
            get
            {
                // Prefixes the version captured by InitDonnees with "V", so the text only changes
                // after a reload. Generalites_InfosMenu reads the wrapper directly instead.
                return "V" + _version.ToString();
            }
        }
        #endregion

        #region Menu

        public string NomMenuGeneralites { get; } = "Généralités";
        public string NomMenuPieces { get; } = "Pièces";
        public string NomMenuEquipements { get; } = "Équipements";
        public string NomMenuServices { get; } = "Services";
        public string NomMenuRestauration { get; } = "Restauration";

        #endregion

        #region Chapitre

        private List<ChapitreViewModel> _ListeChapitresRestauration;
        public List<ChapitreViewModel> ListeChapitresRestauration
        {
            get
            {
                return _ListeChapitresRestauration;
            }
            set
            {
                if (_ListeChapitresRestauration != value)
                {
                    this.SetProperty(ref _ListeChapitresRestauration, value);
                }
            }
        }

        /// <summary>
        /// True when every Restauration criterion has a result, true or false; a criterion with
        /// status NonApplicable but no result counts as incomplete here. With no criteria in the
        /// category, All returns true, so grids without restauration criteria show this tab as
        /// complete.
        /// </summary>
        public bool Restauration_Indicateur
        {
            get
            {
                return Criteres.Values.Where(x => x.Critere.Categorie == eAttributCategorie.Restauration).All(x => x.Resultat.HasValue);
            }
        }
        #endregion

        /// <summary>
        /// Recalcul le resultat de la visite
        /// </summary>
        public void LoadResultats()
        {
            // Asks the bike engine to compute the result object for the visit, passing this view
            // model as the source of criterion values. The Resultat setter notifies only when the
            // engine returns a different instance.
            Resultat = MoteurVelo.CalculerDonneeResultat(this.LaVisite, this);
        }

        /// <summary>
        /// Le résultat de la visite
        /// </summary>
        private DonneeResultatVelo _Resultat;
        public DonneeResultatVelo Resultat
        {
            get
            {
                return _Resultat;
            }
            set
            {
                if (_Resultat != value)
                {
                    SetProperty(ref _Resultat, value);
                }
            }
        }

        #region Services

        private List<ChapitreViewModel> _ListeChapitresServices;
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
                    this.SetProperty(ref _ListeChapitresServices, value);
                }
            }
        }

        public bool Services_Indicateur
        {
            get
            {
                // Same rule as Restauration_Indicateur, applied to Services: only criteria with a
                // result count. Unlike Equipements_Indicateur, N/A without a result is not
                // accepted.
                return Criteres.Values.Where(x => x.Critere.Categorie == eAttributCategorie.Services).All(x => x.Resultat.HasValue);
            }
        }
        #endregion

        #region Suivi administratif

        /// <summary>
        /// Works like a radio button paired with SuiviAdmin_IsAccompagnement. Setting false does
        /// nothing, and the visit type only changes when one of the two is set true.
        /// </summary>
        public bool SuiviAdmin_IsClassement
        {
            get
            {
                return _visiteViewModel.Visite.VisiType == eTypeVisite.PourClassement;
            }
            set
            {
                if (value)
                {
                    _visiteViewModel.Visite.VisiType = eTypeVisite.PourClassement;
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_IsAccompagnement
        {
            get
            {
                return _visiteViewModel.Visite.VisiType == eTypeVisite.PourAccompagnement;
            }
            set
            {
                if (value)
                {
                    _visiteViewModel.Visite.VisiType = eTypeVisite.PourAccompagnement;
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_IsPremiereDemande
        {
            get
            {
                // Shares VisiClassementNature with SuiviAdmin_IsRenouvellement: this property
                // stands for code 1 and the other for code 2. Setting true writes the code only
                // when it differs, and false is ignored, so the paired option drives the switch.
                return _visiteViewModel.Visite.VisiClassementNature == 1;
            }
            set
            {
                if (value && _visiteViewModel.Visite.VisiClassementNature != 1)
                {
                    _visiteViewModel.Visite.VisiClassementNature = 1;
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_IsRenouvellement
        {
            get
            {
                return _visiteViewModel.Visite.VisiClassementNature == 2;
            }
            set
            {
                if (value && _visiteViewModel.Visite.VisiClassementNature != 2)
                {
                    _visiteViewModel.Visite.VisiClassementNature = 2;
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_EtatEstAFaire
        {
            get
            {
                // The three state properties form one choice over VisiStatut. Setting one of them
                // true replaces the status and raises FormulaireOK, while setting any of them
                // false leaves the status unchanged.
                return _visiteViewModel.Visite.VisiStatut == eStatutVisite.ASaisir;
            }
            set
            {
                if (value)
                {
                    if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.ASaisir)
                    {
                        _visiteViewModel.Visite.VisiStatut = eStatutVisite.ASaisir;
                        this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                    }
                }
            }
        }

        public bool SuiviAdmin_EtatEstEnCours
        {
            get
            {
                return _visiteViewModel.Visite.VisiStatut == eStatutVisite.Encours;
            }
            set
            {
                if (value)
                {
                    if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.Encours)
                    {
                        _visiteViewModel.Visite.VisiStatut = eStatutVisite.Encours;
                        this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                    }
                }
            }
        }

        public bool SuiviAdmin_EtatEstTermine
        {
            get
            {
                return _visiteViewModel.Visite.VisiStatut == eStatutVisite.Termine;
            }
            set
            {
                if (value)
                {
                    if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.Termine)
                    {
                        _visiteViewModel.Visite.VisiStatut = eStatutVisite.Termine;
                        this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                    }
                }
            }
        }

        private List<ComboBoxHelper.ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;
        public List<ComboBoxHelper.ElementListeTechnicien> SuiviAdmin_ListeTechniciens
        {
            get
            {
                return _SuiviAdmin_ListeTechniciens;
            }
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
                // The selection is looked up from the visit's UtilisateurID on every read, so it
                // follows the visit after a reload. With no technician list loaded it is null, and
                // IsRequiredTechnicienSet is then false.
                if (SuiviAdmin_ListeTechniciens != null)
                {
                    return SuiviAdmin_ListeTechniciens.FirstOrDefault(x => x.TechnicienId == _visiteViewModel.Visite.UtilisateurID);
                }
                return null;
            }
            set
            {
                // Null and the technician already assigned are ignored. Otherwise the id is
                // written to the visit, and FormulaireOK and IsRequiredTechnicienSet are raised
                // because both depend on it.
                if (value != null && (_visiteViewModel.Visite.UtilisateurID != value.TechnicienId))
                {
                    _visiteViewModel.Visite.UtilisateurID = value.TechnicienId;
                    SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                    this.RaisePropertyChanged(() => IsRequiredTechnicienSet);
                }
            }
        }
        private List<SuiviAdmin_ElementComboBoxLesClassements> _SuiviAdmin_LesClassements;
        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassements
        {
            get
            {
                // Built once. Values 1 to 5 are added first, then a blank entry (null) is inserted
                // at index 0 and "Non classé" (0) at index 1. The final order is blank, Non
                // classé, 1, 2, 3, 4, 5.
                if (_SuiviAdmin_LesClassements == null)
                {
                    _SuiviAdmin_LesClassements = new List<SuiviAdmin_ElementComboBoxLesClassements>();
                    Enumerable.Range(1, 5).ForEach(x =>
                    {
                        _SuiviAdmin_LesClassements.Add(new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = x.ToString(), Value = x });
                    });
                    _SuiviAdmin_LesClassements.Insert(0, new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = " ", Value = null });
                    _SuiviAdmin_LesClassements.Insert(1, new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = "Non classé", Value = 0 });
                }
                return _SuiviAdmin_LesClassements;
            }
        }

        public int SuiviAdmin_ClassementObtenu
        {
            get
            {
                // A visit without a classification reads as 0, the same value the "Non classé"
                // entry uses.
                if (_visiteViewModel.Visite.VisiClassement.HasValue)
                {
                    return _visiteViewModel.Visite.VisiClassement.Value;
                }

                return 0;
            }
        }

        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassementsHorsEnCours
        {
            get
            {
                // Drops only the value-0 entry; the blank entry passes through !HasValue, so 6 of
                // the 7 entries remain.
                return SuiviAdmin_LesClassements.Where(x => !x.Value.HasValue || x.Value != 0).ToList();
            }
        }


        public int? SuiviAdmin_CapaciteDemande
        {
            get
            {
                return _visiteViewModel.Visite.VisiCapaciteDemandee;
            }
            set
            {
                // Null clears the requested capacity. Only a real change is written, and only then
                // is FormulaireOK raised.
                if (_visiteViewModel.Visite.VisiCapaciteDemandee != value)
                {
                    _visiteViewModel.Visite.VisiCapaciteDemandee = value;
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                }
            }
        }

        public string SuiviAdmin_DateCreation
        {
            get
            {
                if (_visiteViewModel.Visite.VisiDateCreation.HasValue)
                {
                    return _visiteViewModel.Visite.VisiDateCreation.Value.ToString("dd/MM/yyyy");
                }
                else
                {
                    return "";
                }
            }
        }

        public string SuiviAdmin_DateEmissionDoc
        {
            get
            {
                if (_visiteViewModel.Visite.VisiDateEmissionDoc.HasValue)
                {
                    return _visiteViewModel.Visite.VisiDateEmissionDoc.Value.ToString("dd/MM/yyyy");
                }
                else { return ""; }
            }
            set
            {
                // Stores only text that parses in fr-FR and differs from the current date
                // formatted as dd/MM/yyyy. Retyping the same date or entering invalid text changes
                // nothing, and an empty string never clears the date.
                var ci = new System.Globalization.CultureInfo("fr-FR");
                if (DateTime.TryParse(value, ci, System.Globalization.DateTimeStyles.None, out DateTime d))
                {
                    if (_visiteViewModel.Visite.VisiDateEmissionDoc?.ToString("dd/MM/yyyy") != value)
                    {
                        _visiteViewModel.Visite.VisiDateEmissionDoc = d;
                        SuiviAdmin_DateEnvoiAnnexe3 = value;
                        this.RaisePropertyChangedWithTrace(() => this.SuiviAdmin_DateEmissionDoc);
                    }
                }
            }
        }

        public string SuiviAdmin_NumeroDossier
        {
            get
            {
                // Read-only here. IsChangeEtatEnabled uses it to let a finished visit change state
                // only while it has no dossier number.
                return _visiteViewModel.Visite.VisiNumeroDossier;
            }
        }

        public string SuiviAdmin_DateEnvoiAnnexe3
        {
            get
            {
                if (_visiteViewModel.Visite.VisiDateEnvoiAnnexe3.HasValue)
                {
                    return _visiteViewModel.Visite.VisiDateEnvoiAnnexe3.Value.ToString("dd/MM/yyyy");
                }
                return "";
            }
            set
            {

            }
        }

        public bool SuiviAdmin_ReponseEstAcceptee
        {
            get
            {
                // Both response properties read the nullable VisiReponseProprietaire. Null makes
                // both of them false, true makes only this one true, and false makes only
                // SuiviAdmin_ReponseEstRefusee true.
                if (_visiteViewModel.Visite.VisiReponseProprietaire.HasValue)
                {
                    return _visiteViewModel.Visite.VisiReponseProprietaire.Value;
                }

                return false;
            }
            set
            {
                // Acts only when switching to true from null or false. Setting false is ignored,
                // so choosing the refused option is the only way to leave the accepted state.
                if (!_visiteViewModel.Visite.VisiReponseProprietaire.GetValueOrDefault() && value)
                {
                    _visiteViewModel.Visite.VisiReponseProprietaire = true;
                    this.RaisePropertyChanged(() => this.SuiviAdmin_ReponseEstAcceptee);
                    this.RaisePropertyChanged(() => this.SuiviAdmin_ReponseEstRefusee);
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_ReponseEstRefusee
        {
            get
            {
                if (_visiteViewModel.Visite.VisiReponseProprietaire.HasValue)
                {
                    return !_visiteViewModel.Visite.VisiReponseProprietaire.Value;
                }

                return false;
            }
            set
            {
                // On a nullable bool, != false holds for both null and true, so this switches to
                // refused from either an unanswered or an accepted state.
                if (_visiteViewModel.Visite.VisiReponseProprietaire != false && value)
                {
                    _visiteViewModel.Visite.VisiReponseProprietaire = false;
                    this.RaisePropertyChanged(() => this.SuiviAdmin_ReponseEstAcceptee);
                    this.RaisePropertyChanged(() => this.SuiviAdmin_ReponseEstRefusee);
                    this.RaisePropertyChangedWithTrace(() => this.SuiviAdmin_ReponseEstRefusee);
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

        /// <summary>
        /// Write-through to the visit, like VisiPrenomRepresentant and VisiEnqueteurs below. Only a
        /// real change is written, and only then is FormulaireOK raised.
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
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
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
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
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
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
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
                    this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
                    // The visit is written directly instead of through SetProperty, so this
                    // property's own change is raised explicitly.
                    this.RaisePropertyChanged(() => this.SuiviAdmin_Qualification);
                }
            }
        }

        public string LibelleTechnicien
        {
            get
            {
                return "Technicien (Enquêteur 1)";
            }
        }

        #endregion

        /// <summary>
        /// Savoir si on peut générer les documents suite à l'eregistrement de la visite
        /// </summary>
        public bool PeutGenererDocuments
        {
            get
            {
                // Documents are offered when EstModifiable is false and the visit is neither
                // offline nor extracted. A finished visit on a connected app qualifies, while an
                // extracted visit never does.
                return !this.EstModifiable && !this.EstOffline;
            }
        }

        #region Equipements

        private List<ChapitreViewModel> _ListeChapitresEquipements;
        public List<ChapitreViewModel> ListeChapitresEquipements
        {
            get
            {
                return _ListeChapitresEquipements;
            }
            set
            {
                if (_ListeChapitresEquipements != value)
                {
                    this.SetProperty(ref _ListeChapitresEquipements, value);
                }
            }
        }

        public bool Equipements_Indicateur
        {
            get
            {
                // Completion depends on the display type. A yes/no/N-A criterion is complete with
                // a result or with status NonApplicable. A major/minor criterion needs every major
                // and minor sub-criterion answered or NonApplicable, or the whole criterion marked
                // EstNonConcerne. Any other type needs a result. With no Equipements criteria the
                // indicator is true.
                return Criteres.Values.Where(x => x.Critere.Categorie == eAttributCategorie.Equipements).All(x =>
                {
                    switch (x.Critere.Affichage)
                    {
                        case (int)eAttributAffichage.OuiNonNa:
                            return x.Resultat.HasValue || (!x.Resultat.HasValue && x.Statut == eStatutCritere.NonApplicable);

                        case (int)eAttributAffichage.MajeurMineur:
                            var b1 = x.CriteresMineurs.All(y => y.Resultat.HasValue || (!y.Resultat.HasValue && y.Statut == eStatutCritere.NonApplicable));
                            var b2 = x.CriteresMajeurs.All(y => y.Resultat.HasValue || (!y.Resultat.HasValue && y.Statut == eStatutCritere.NonApplicable));
                            // The cast is only evaluated when some sub-criterion is still open. It
                            // relies on major/minor criteria being CritereMajeurMineurViewModel
                            // instances, which DeterminerViewModel creates for that display type.
                            return (b1 && b2) || (x as CritereMajeurMineurViewModel).EstNonConcerne;

                        default:
                            return x.Resultat.HasValue;
                    }
                });
            }
        }

        #endregion

        #region Generalites

        private List<ChapitreViewModel> _ListeChapitresGeneralites;
        public List<ChapitreViewModel> ListeChapitresGeneralites
        {
            get
            {
                return _ListeChapitresGeneralites;
            }
            set
            {
                if (_ListeChapitresGeneralites != value)
                {
                    this.SetProperty(ref _ListeChapitresGeneralites, value);
                }
            }
        }

        public bool Generalites_Indicateur
        {
            get
            {
                // Looks only at criteria of the Généralités category. The question and piece
                // setters raise this indicator, but questions and pieces do not enter its value.
                return Criteres.Values.Where(x => x.Critere.Categorie == eAttributCategorie.Generalites).All(x => x.Resultat.HasValue);
            }
        }

        public string Generalites_InfosMenu
        {
            // Reads the wrapper's version directly, so it can differ from VersionVisite, which
            // keeps the value captured at load. A null version prints "V " because a null int?
            // interpolates as empty.
            get { return $"V{_visiteViewModel.Visite.VisiVersion} "; }
        }

        #region 1ere question Nombre de personnes max et où ?

        /// <summary>
        /// Le nombre de personne maximum sur le logement
        /// </summary>
        public string Generalites_Capacite
        {
            get
            {
                return QGen_Capacites?.ResultatAsString;
            }
            set
            { 
                // An integer is stored as both number and text when it differs from the current
                // number. An empty text stores 0 with empty text. Any other input, such as "abc"
                // or null, stores nothing but still raises both notifications, so bindings re-read
                // the last stored text.
                if (int.TryParse(value, out int i))
                {
                    if (!QGen_Capacites.Resultat.HasValue || QGen_Capacites.Resultat.Value != (int)i)
                    {
                        QGen_Capacites.Resultat = (int?)i;
                        QGen_Capacites.ResultatAsString = value;
                    }
                }
                if(value == "")
                {
                    QGen_Capacites.Resultat = 0;
                    QGen_Capacites.ResultatAsString = "";
                   
                }
                this.RaisePropertyChanged(() => this.Generalites_Capacite);
                this.RaisePropertyChanged(() => this.Generalites_Indicateur);
            }
        }
        #endregion

        /// <summary>
        /// Le titre de la grille vélo de la visite
        /// </summary>
        public string TitreGrilleVelo
        {
            get
            {
                // Maps each bike grid to its French title. A visit without a grid, or with any
                // other grid, gets an empty title.
                if (LaVisite.VisiGrille.HasValue)
                {
                    switch (LaVisite.VisiGrille.Value)
                    {
                        case eGrilleVisite.OfficeTourismeVelo:
                            return "Office de tourisme vélo";
                        case eGrilleVisite.HebergementVelo:
                            return "Hébergement vélo";
                        case eGrilleVisite.ReparateurVelo:
                            return "Réparateur vélo";
                        case eGrilleVisite.RestaurantVelo:
                            return "Restaurant vélo";
                        case eGrilleVisite.SiteTouristiqueVelo:
                            return "Site touristique vélo";
                        case eGrilleVisite.LoueurVelo:
                            return "Loueur vélo";
                    }
                }
                return "";
            }
        }

        #region 2eme question Type de logement

        /// <summary>   
        /// Le type de logement est une maison
        /// </summary>
        public bool Generalites_IsMaison
        {
            // The four type properties share QGen_TypeLogement. GetValueOrDefault turns an unset
            // type into the enum's zero value, so an option equal to zero would read as selected
            // before anything is chosen.
            get => QGen_TypeLogement.Resultat.GetValueOrDefault() == eTypeLogement.Maison;
            set
            {
                // Setting false is ignored. Choosing an option writes it and raises all four
                // options plus Generalites_Indicateur, so every radio button refreshes together.
                if (value == true)
                {
                    if (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Maison)
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Maison;
                        this.RaisePropertyChanged(() => this.Generalites_IsMaison);
                        this.RaisePropertyChanged(() => this.Generalites_IsAppartement);
                        this.RaisePropertyChanged(() => this.Generalites_IsStudio);
                        this.RaisePropertyChanged(() => this.Generalites_IsLoft);
                        this.RaisePropertyChanged(() => this.Generalites_Indicateur);
                    }
                }
            }
        }

        /// <summary>
        /// Le type de logement est un appartement
        /// </summary>
        public bool Generalites_IsAppartement
        {
            // Also true for Studio and Loft, so choosing Studio or Loft marks both that option and
            // Appartement as selected.
            get => QGen_TypeLogement.Resultat.GetValueOrDefault() == eTypeLogement.Appartement || QGen_TypeLogement.Resultat.GetValueOrDefault() == eTypeLogement.Studio || QGen_TypeLogement.Resultat.GetValueOrDefault() == eTypeLogement.Loft ;
            set
            {
                if (value == true)
                {
                    if (!QGen_TypeLogement.Resultat.HasValue || (QGen_TypeLogement.Resultat.Value != eTypeLogement.Appartement || QGen_TypeLogement.Resultat.GetValueOrDefault() != eTypeLogement.Studio || QGen_TypeLogement.Resultat.GetValueOrDefault() != eTypeLogement.Loft))
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Appartement;
                        this.RaisePropertyChanged(() => this.Generalites_IsMaison);
                        this.RaisePropertyChanged(() => this.Generalites_IsAppartement);
                        this.RaisePropertyChanged(() => this.Generalites_IsStudio);
                        this.RaisePropertyChanged(() => this.Generalites_IsLoft);
                        this.RaisePropertyChanged(() => this.Generalites_Indicateur);
                    }
                }
            }
        }

        /// <summary>
        /// Le type de logement est un studio
        /// </summary>
        public bool Generalites_IsStudio
        {
            get => QGen_TypeLogement.Resultat.GetValueOrDefault() == eTypeLogement.Studio;
            set
            {
                if (value == true)
                {
                    if (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Studio)
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Studio;
                        this.RaisePropertyChanged(() => this.Generalites_IsMaison);
                        this.RaisePropertyChanged(() => this.Generalites_IsAppartement);
                        this.RaisePropertyChanged(() => this.Generalites_IsStudio);
                        this.RaisePropertyChanged(() => this.Generalites_IsLoft);
                        this.RaisePropertyChanged(() => this.Generalites_Indicateur);
                    }
                }
            }
        }

        /// <summary>
        /// Le type de logement est un loft
        /// </summary>
        public bool Generalites_IsLoft
        {
            get => QGen_TypeLogement.Resultat.GetValueOrDefault() == eTypeLogement.Loft;
            set
            {
                if (value == true)
                {
                    if (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Loft)
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Loft;
                        this.RaisePropertyChanged(() => this.Generalites_IsMaison);
                        this.RaisePropertyChanged(() => this.Generalites_IsAppartement);
                        this.RaisePropertyChanged(() => this.Generalites_IsStudio);
                        this.RaisePropertyChanged(() => this.Generalites_IsLoft);
                        this.RaisePropertyChanged(() => this.Generalites_Indicateur);
                    }
                }
            }
        }

        #endregion

        #region 3eme question Éttage du logement

        /// <summary>
        /// La liste des étages pour le logement
        /// </summary>
        private List<Generalite_ElementComboBoxEtages> _Generalites_ListeEtages;
        public List<Generalite_ElementComboBoxEtages> Generalites_ListeEtages
        {
            get
            {
                // Built once: a blank entry (null), the ground floor (0), then floors 1 to 10, 12
                // entries in all.
                if (_Generalites_ListeEtages == null)
                {
                    _Generalites_ListeEtages = new List<Generalite_ElementComboBoxEtages>()
                    {
                        new Generalite_ElementComboBoxEtages(){Libelle=" ", Value =null} ,
                        new Generalite_ElementComboBoxEtages(){Libelle="Rez-de-chaussée", Value =0} ,
                        new Generalite_ElementComboBoxEtages(){Libelle="1er", Value =1},
                        new Generalite_ElementComboBoxEtages(){Libelle="2ème", Value =2},
                        new Generalite_ElementComboBoxEtages(){Libelle="3ème", Value =3},
                        new Generalite_ElementComboBoxEtages(){Libelle="4ème", Value =4},
                        new Generalite_ElementComboBoxEtages(){Libelle="5ème", Value =5},
                        new Generalite_ElementComboBoxEtages(){Libelle="6ème", Value =6},
                        new Generalite_ElementComboBoxEtages(){Libelle="7ème", Value =7},
                        new Generalite_ElementComboBoxEtages(){Libelle="8ème", Value =8},
                        new Generalite_ElementComboBoxEtages(){Libelle="9ème", Value =9},
                        new Generalite_ElementComboBoxEtages(){Libelle="10ème", Value =10}
                    };
                }
                return _Generalites_ListeEtages;
            }
        }

        /// <summary>
        /// Floor picker item: a display label plus the floor number, with null for the blank first
        /// entry.
        /// </summary>
        public class Generalite_ElementComboBoxEtages
        {
            public string Libelle { get; set; }
            public int? Value { get; set; }
        }

        /// <summary>
        /// L'étage sélectionné
        /// </summary>
        public Generalite_ElementComboBoxEtages Generalites_EtageSelectionne
        {
            get
            {
                // A null floor, or a stored floor with no entry in the list such as 12, shows the
                // blank first entry instead of failing in First.
                if (!QGen_Etage.Resultat.HasValue || !Generalites_ListeEtages.Any(x => x.Value == QGen_Etage.Resultat))
                {
                    return Generalites_ListeEtages[0];
                }
                else
                {
                    return Generalites_ListeEtages.First(x => x.Value == QGen_Etage.Resultat);
                }
            }
            set
            {
                // Choosing the blank entry stores null through value.Value, and a null item from
                // the picker also clears the floor. Either way the selection is raised again.
                if (value != null && QGen_Etage.Resultat != value.Value)
                {
                    QGen_Etage.Resultat = value.Value;
                    this.RaisePropertyChanged(() => this.Generalites_EtageSelectionne);
                }
                else if (value == null)
                {
                    QGen_Etage.Resultat = null;
                    this.RaisePropertyChanged(() => this.Generalites_EtageSelectionne);
                }
            }
        }
        #endregion

        /// <summary>
        /// Le nombre de pièce dans le leurs habitables
        /// </summary>
        public int Generalites_NombrePiecesHabitables
        {
            get
            {
                // Counts only the pieces flagged habitable, and needs Pieces to be assigned.
                return Pieces.Count(x => x.EstHabitable);
            }
        }

        /// <summary>
        /// Ajoute une nouvelle pièce
        /// </summary>
        public IMvxCommand GeneraliteAjoutPieceCommand => new MvxCommand(GeneraliteAjoutPiece);

        private int GetNewPieceId()
        {
            // The next id is one above the highest current id, so ids freed by deleted pieces are
            // not reused: pieces 1 and 4 give 5, and no piece gives 1.
            if (Pieces.Count() == 0)
            {
                return 1;
            }
            return Pieces.Max(x => x.Id) + 1;
        }

        private void GeneraliteAjoutPiece()
        {
            var p = new PieceViewModel(GetNewPieceId(), this);
            // Copying the list before adding gives Pieces a new reference, so its setter raises a
            // change. LoadCriteres is called once the piece is part of the list.
            var l = Pieces.ToList();
            l.Add(p);
            Pieces = l;
            p.LoadCriteres();
            this.NotifierChangementPiece(null);
            this.RaisePropertyChanged(() => this.Pieces);
            this.RaisePropertyChanged(() => this.Generalites_Indicateur);
        }

        public void SupprimerPiece(IPiece pieceVM)
        {
            // Removes by id, not by reference, then lets each shared criterion drop its data for
            // that piece. The foreach casts every value of Criteres to CritereViewModel, so any
            // other type throws InvalidCastException.
            Pieces = Pieces.Where(x => x.Id != pieceVM.Id).ToList();

            foreach (CritereViewModel item in Criteres.Values)
            {
                if (item.EstCommun)
                {
                    // The as cast passes null when the removed piece is not a PieceViewModel.
                    item.SupprimerPiece(pieceVM as PieceViewModel);
                }
            }
            this.NotifierChangementPiece(null);
            this.RaisePropertyChanged(() => this.Pieces);
            this.RaisePropertyChanged(() => this.Generalites_Indicateur);
        }

        #endregion

        #region Grille de controle

        private List<GrilleDeControle_ElementComboBoxStatutCritere> _GrilleDeControle_LesStatuts;
        public List<GrilleDeControle_ElementComboBoxStatutCritere> GrilleDeControle_LesStatuts
        {
            get
            {
                // Built on first read, and that first read also selects "Tous".
                // GrilleDeControle_LesCriteres dereferences the selection, so this list must have
                // been read, normally by its picker binding, before the criteria are requested.
                // The same holds for GrilleDeControle_LesReponses.
                if (_GrilleDeControle_LesStatuts == null)
                {
                    _GrilleDeControle_LesStatuts = new List<GrilleDeControle_ElementComboBoxStatutCritere>()
                    {
                        new GrilleDeControle_ElementComboBoxStatutCritere(){Libelle = "Tous", Valeur = (eStatutCritere)(-1) } ,
                        new GrilleDeControle_ElementComboBoxStatutCritere(){Libelle = "X (Obligatoires)", Valeur = eStatutCritere.Obligatoire } ,
                        new GrilleDeControle_ElementComboBoxStatutCritere(){Libelle = "O (Optionnels)", Valeur = eStatutCritere.Optionnel } ,
                        new GrilleDeControle_ElementComboBoxStatutCritere(){Libelle = "NC (Non concerné)", Valeur = eStatutCritere.NonConcerne } 
                    };
                    // "Tous" carries -1, a value outside the three statuses that
                    // GrilleDeControle_LesCriteres filters on, so it means no status filter.
                    GrilleDeControle_StatutSelectionne = _GrilleDeControle_LesStatuts[0];
                }
                return _GrilleDeControle_LesStatuts;
            }
        }
        private GrilleDeControle_ElementComboBoxStatutCritere _GrilleDeControle_StatutSelectionne;
        public GrilleDeControle_ElementComboBoxStatutCritere GrilleDeControle_StatutSelectionne
        {
            get
            {
                return _GrilleDeControle_StatutSelectionne;
            }
            set
            {
                if (_GrilleDeControle_StatutSelectionne != value)
                {
                    // Changing a filter raises GrilleDeControle_LesCriteres, whose getter rebuilds
                    // the filtered list on the next read.
                    this.SetProperty(ref _GrilleDeControle_StatutSelectionne, value);
                    this.RaisePropertyChanged(() => this.GrilleDeControle_LesCriteres);
                }
            }
        }

        public class GrilleDeControle_ElementComboBoxStatutCritere
        {
            public string Libelle { get; set; }
            public eStatutCritere Valeur { get; set; }
        }

        private List<GrilleDeControle_ElementComboBoxResponse> _GrilleDeControle_LesReponses;
        public List<GrilleDeControle_ElementComboBoxResponse> GrilleDeControle_LesReponses
        {
            get
            {
                if (_GrilleDeControle_LesReponses == null)
                {
                    _GrilleDeControle_LesReponses = new List<GrilleDeControle_ElementComboBoxResponse>()
                    {
                        new GrilleDeControle_ElementComboBoxResponse(){Libelle = "Tous", Valeur = eEtatReponse.Tous } ,
                        new GrilleDeControle_ElementComboBoxResponse(){Libelle = "Acquis", Valeur = eEtatReponse.Acquis } ,
                        new GrilleDeControle_ElementComboBoxResponse(){Libelle = "Non acquis", Valeur = eEtatReponse.NonAcquis } ,
                        new GrilleDeControle_ElementComboBoxResponse(){Libelle = "Non répondu", Valeur = eEtatReponse.NonRepondu } ,
                    };
                    GrilleDeControle_ReponseSelectionnee = _GrilleDeControle_LesReponses[0];
                }
                return _GrilleDeControle_LesReponses;
            }
        }
        private GrilleDeControle_ElementComboBoxResponse _GrilleDeControle_ReponseSelectionnee;
        public GrilleDeControle_ElementComboBoxResponse GrilleDeControle_ReponseSelectionnee
        {
            get
            {
                return _GrilleDeControle_ReponseSelectionnee;
            }
            set
            {
                if (_GrilleDeControle_ReponseSelectionnee != value)
                {
                    this.SetProperty(ref _GrilleDeControle_ReponseSelectionnee, value);
                    this.RaisePropertyChanged(() => this.GrilleDeControle_LesCriteres);
                }
            }
        }

        public class GrilleDeControle_ElementComboBoxResponse
        {
            public string Libelle { get; set; }
            public eEtatReponse Valeur { get; set; }
        }
        /// <summary>
        /// Retourne les critères en fonction des filtres
        /// </summary>
        public ObservableCollection<IInfoCritere> GrilleDeControle_LesCriteres
        {
            get
            {
                // Each read shows a loading dialog and rebuilds the list. The LINQ query is
                // deferred, but the ObservableCollection constructor enumerates it inside the
                // using block, so the dialog stays up until filtering is done and is disposed on
                // return.
                using (var progress = UserDialogs.Instance.Loading("Chargement"))
                {
                    progress.Show();

                    //On construit une query
                    IEnumerable<IInfoCritere> query = Criteres.Select(x => x.Value);

                    //On filtre par statut si besoin
                    if (GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Obligatoire ||
                        GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Optionnel ||
                        GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.NonConcerne)
                    {
                        // The lambda reads the current selection when the query is enumerated,
                        // which happens before the getter returns.
                        query = query.Where(x => x.Statut == GrilleDeControle_StatutSelectionne.Valeur);
                    }

                    //On filtre par statut réponse si besoin
                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.Acquis)
                    {
                        // Acquis keeps only true results; through ?? false, a null result counts
                        // as not acquired.
                        query = query.Where(x => x.Resultat ?? false);
                    }
                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonAcquis)
                    {
                        // Non acquis keeps explicit false results but excludes criteria whose
                        // value text is "NonConcerne". Unanswered criteria (null) are not in this
                        // set.
                        query = query.Where(x => x.Resultat == false && x.ValeurAsString != "NonConcerne");
                    }
                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NonRepondu)
                    {
                        // Non répondu keeps the criteria whose result is still null.
                        query = query.Where(x => x.Resultat == null);
                    }

                    //On retourne le résultat
                    return new ObservableCollection<IInfoCritere>(query);
                }
            }
        }

        /// <summary>
        /// Action associée au bouton Éditer l'annexe de la grille de controle filtrée
        /// </summary>
        public IMvxCommand EditerAnnexeGrilleControleCommand => new MvxCommand(() =>
        {
            // The returned task is not awaited, so the command returns before the browser opens.
            OnEditerAnnexeGrilleControle();
        });

        /// <summary>
        /// Ouvre l'annexe de la grille de controle selon les filtres sélectionnés
        /// </summary>
        private async Task OnEditerAnnexeGrilleControle()
        {
            // Reading the count rebuilds the filtered list and shows the loading dialog once more.
            // An empty result stops here with an information toast instead of opening an empty
            // document.
            if (GrilleDeControle_LesCriteres.Count == 0)
            {
                UserDialogsExtensions.Toast("Le tableau est vide", UserDialogsExtensions.eToastType.Information);
                return;
            }
            // The URL is the server base followed by the document path, the visit id, the status
            // filter and the response filter as enum text, so the document is built with the same
            // filters as the screen.
            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(@"/api/Document/GrilleControleVeloFiltree")
                .UriCombine(_visiteViewModel.Visite.VisiteID.ToString())
                .UriCombine(GrilleDeControle_StatutSelectionne.Valeur.ToString())
                .UriCombine(GrilleDeControle_ReponseSelectionnee.Valeur.ToString()));
        }
        #endregion

        /// <summary>
        /// Affiche les infos de dernière mise à jour de la visite
        /// </summary>
        public string DerniereMaj
        {
            get
            {
                // Needs both an updating user and a date. ToString on a null nullable date gives
                // an empty string, so the inner test amounts to a HasValue check. The "yyy"
                // pattern prints a four-digit year in full.
                if (!string.IsNullOrEmpty(LaVisite.VisiMAJUtilisateur))
                {
                    if (!string.IsNullOrEmpty(LaVisite.VisiDateMAJ.ToString()))
                    {
                        return "Dernière mise à jour le " + LaVisite.VisiDateMAJ.Value.ToString("dd/MM/yyy") + " par " + LaVisite.VisiMAJUtilisateur;
                    }
                }
                return "";
            }
        }

        #region Surface

        /// <summary>
        /// La surface de référence
        /// </summary>
        public double? SurfaceReference { get; set; }


        /// <summary>
        /// La surface de référence avec 100% de tolérance 
        /// </summary>
        public double? SurfaceReferencePlus100Pourcent { get; set; }

        /// <summary>
        /// La surface de référence avec25% de tolérance 
        /// </summary>
        public double? SurfaceReferencePlus25Pourcent { get; set; }

        /// <summary>
        /// La surface de référence avec 50% % de tolérance 
        /// </summary>
        public double? SurfaceReferencePlus50Pourcent { get; set; }
        /// <summary>
        /// La surface de référence avec 75% de tolérance 
        /// </summary>
        public double? SurfaceReferencePlus75Pourcent { get; set; }

        /// <summary>
        /// La surface de référence avec 10% de tolérance 
        /// </summary>
        private double? _SurfaceReferenceAvecTolerance10;
        /// <summary>
        /// A notifying property, unlike the reference surfaces above, which are plain
        /// auto-properties with no change events.
        /// </summary>
        public double? SurfaceReferenceAvecTolerance10
        {
            get
            {
                return _SurfaceReferenceAvecTolerance10;
            }
            set
            {
                if (_SurfaceReferenceAvecTolerance10 != value)
                {
                    SetProperty(ref _SurfaceReferenceAvecTolerance10, value);
                }
            }
        }

        /// <summary>
        /// La surface prise en compte 
        /// </summary>
        private double? _SurfaceHabitable;
        public double? SurfaceHabitable
        {
            get
            {
                return _SurfaceHabitable;
            }
            set
            {
                if (_SurfaceHabitable != value)
                {
                    SetProperty(ref _SurfaceHabitable, value);
                }
            }
        }


        /// <summary>
        /// La surface du meuble
        /// </summary>
        private double? _SurfaceMeuble;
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


        #endregion


        /// <summary>
        /// obtient la visite
        /// </summary>
        public IVisite Visite
        {
            get
            {
                // Exposes the wrapper built by InitDonnees through IVisite. DateVisite and CanEdit
                // go through it rather than through LaVisite.
                return _visiteViewModel;
            }
        }

        /// <summary>
        /// le meuble
        /// </summary>
        private Meuble _Meuble;
        /// <summary>
        /// Raises a change only when a different dwelling object is assigned.
        /// </summary>
        public Meuble Meuble
        {
            get
            {
                return _Meuble;
            }
            set
            {
                if (_Meuble != value)
                    SetProperty(ref _Meuble, value);
            }
        }

        /// <summary>
        /// La commune
        /// </summary>
        private CInfoCommune _Commune;
        public CInfoCommune Commune
        {
            get
            {
                return _Commune;
            }
            set
            {
                if (_Commune != value)
                    SetProperty(ref _Commune, value);
            }
        }

        #region Liaison VM Critere

        /// <summary>
        /// Le critère actuellement édité par la popup de commentaire
        /// </summary>
        private CritereViewModel _CurrentCritereViewModel;
        public CritereViewModel CurrentCritereViewModel
        {
            get
            {
                return _CurrentCritereViewModel;
            }
            set
            {
                // Setting a different criterion also raises TitrePopup and TexteAide, which are
                // computed from it.
                if (_CurrentCritereViewModel != value)
                {
                    SetProperty(ref _CurrentCritereViewModel, value);
                    this.RaisePropertyChanged(() => this.TitrePopup);
                    this.RaisePropertyChanged(() => this.TexteAide);
                }
            }
        }

        #endregion

        /// <summary>
        /// Demande de raffraichissement du contenu de la saisie
        /// </summary>
        public void ActualiserResultat()
        {
            // Delegates to the bike engine built in the constructor, not to the shared
            // CMoteur.Instance that TraiterChangementStatut and PieceVisible use.
            MoteurVelo.ActualiserResultat(this);
        }

        /// <summary>
        /// Retourne toutes les infos sur les critères
        /// </summary>
        public List<IInfoCritere> GetAllCriteres()
        {
            // Returns a new list on each call, so CalculerPoint counts a snapshot that later
            // SetInfoCritere calls do not alter.
            return Criteres.Select(x => x.Value).ToList();
        }

        /// <summary>
        /// Retourne les infos critères d'une catégorie donnée
        /// </summary>
        /// <param name="Categorie"></param>
        public List<IInfoCritere> GetCriteres(eAttributCategorie Categorie)
        {
            // Builds a new list of one category's criteria. Every value must have its Critere set,
            // as InitCriteres ensures, because its category is read.
            var Lstcritere = new List<IInfoCritere>();
            Lstcritere.AddRange(Criteres.Values.Where(x => x.Critere.Categorie == Categorie));
            return Lstcritere;
        }

        /// <summary>
        /// Retourne les infos sur un critère
        /// </summary>
        /// <param name="numeroCritere"></param>
        /// <param name="suffix"></param>
        public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
        {
            // Unknown numbers return null, which InitSaisies relies on to skip saved entries with
            // no matching criterion.
            if (Criteres.ContainsKey(numeroCritere))
                return Criteres[numeroCritere];

            return null;
        }

        /// <summary>
        /// Tente de caster la variable retournée dans le bon format. Ce cast peut échouer si le type principal de la question ne correspond pas à celui désiré
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="numeroCritere"></param>
        /// <param name="suffix"></param>
        /// <returns>Renvoi null si le cast est impossible</returns>
        public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
        {
            // Indexes the dictionary directly, so an unknown number throws KeyNotFoundException. A
            // known criterion of another value type gives null through the as cast.
            return Criteres[numeroCritere] as IInfoCritere<TValue>;
        }

        /// <summary>
        /// Itération sur les questions
        /// </summary>
        /// <param name="type"></param>
        /// <param name="suffix"></param>
        public IInfoQuestion GetInfoQuestion(eQuestion type, string suffix = "")
        {
            // Unknown question types return null instead of throwing.
            if (!Questions.ContainsKey(type))
            {
                return null;
            }
            return Questions[type];
        }

        public IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            if (Questions.ContainsKey(typeQuestion))
                return Questions[typeQuestion] as IInfoQuestion<TValue>;

            return null;
        }

        /// <summary>
        /// Action lors d'un changement de contenu de la visite
        /// </summary>
        public void NotifierChangementContenuVisite()
        {
            // Only raises FormulaireOK. Scores and indicators are refreshed through
            // NotifierChangementCritere.
            this.RaisePropertyChangedWithTrace(() => this.FormulaireOK);
        }

        /// <summary>
        /// Notifier un changement de sur un critère
        /// </summary>
        public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
        {
            // Returns early while no criteria are registered, when the class is 0, and for number
            // 0, the number ConstruireListCritereOuiNonVM gives composite sub-items.
            if (Criteres.Count == 0 || Categorie == 0 || numeroCritere == 0)
            {
                return;
            }
            // Recomputes the shared static counters from every criterion, then lets each chapter
            // recompute its completeness. A chapter list that is still null is skipped.
            CalculerPoint(LaVisite, GetAllCriteres());
            if (ListeChapitresGeneralites != null)
            {
                ListeChapitresGeneralites.ForEach(x => x.UpdateEstComplet());
            }
            if (ListeChapitresEquipements != null)
            {
                ListeChapitresEquipements.ForEach(x => x.UpdateEstComplet());
            }
            if (ListeChapitresServices != null)
            {
                ListeChapitresServices.ForEach(x => x.UpdateEstComplet());
            }
            if (ListeChapitresRestauration != null)
            {
                ListeChapitresRestauration.ForEach(x => x.UpdateEstComplet());
            }
            // Raises the indicators and counters so the tab headers and score bindings re-read
            // them.
            CheckCompletionGlobal();
        }

        /// <summary>
        /// Méthode appelée lors du changement de valeur d'un critère composite
        /// </summary>
        /// <param name="numero">Le numéro du critère composite qui a changé</param>
        public void OnSousValeurChanged(int numero)
        {

        }

        /// <summary>
        /// Adds or replaces, so registering a number twice never throws a duplicate-key error.
        /// </summary>
        public void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere)
        {
            if (Criteres.ContainsKey(numeroCritere))
                Criteres[numeroCritere] = infoCritere;
            else
                Criteres.Add(numeroCritere, infoCritere);
        }

        /// <summary>
        /// Adds or replaces, like SetInfoCritere.
        /// </summary>
        public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion)
        {
            if (Questions.ContainsKey(typeQuestion))
                Questions[typeQuestion] = infoQuestion;
            else
                Questions.Add(typeQuestion, infoQuestion);
        }


        #region Affichage onglet
        private bool _IsSuiviAdminVisible;
        public bool IsSuiviAdminVisible
        {
            get
            {
                return _IsSuiviAdminVisible;
            }
            // The tab flags act as one selection. Turning one on first calls ResetVisibility to
            // turn every flag off, then stores true, and this order keeps the reset from clearing
            // the new tab. Turning a flag off leaves the others alone. The reset re-enters this
            // setter with false, which does nothing while the field is still false.
            set
            {
                if (_IsSuiviAdminVisible != value)
                {
                    if (value)
                    {
                        ResetVisibility();
                    }
                    SetProperty(ref _IsSuiviAdminVisible, value);
                }
            }
        }

        private bool _IsGeneraliteVisible;
        public bool IsGeneraliteVisible
        {
            get
            {
                return _IsGeneraliteVisible;
            }
            set
            {
                if (_IsGeneraliteVisible != value)
                {
                    if (value)
                    {
                        ResetVisibility();
                    }
                    SetProperty(ref _IsGeneraliteVisible, value);
                    // Runs on every change of this flag, including when ResetVisibility turns it
                    // off while another tab opens. Its task is not awaited, so the tab switch does
                    // not wait for the save prompt.
                    ConfirmNavigationOnglet();
                }
            }
        }
        /// <summary>
        /// Méthode qui confirme si l'utilisateur souhaite enregistrer avant de changer d'onglet
        /// </summary>
        async Task<bool> ConfirmNavigationOnglet()
        {
            // With no pending changes it returns true at once. Otherwise the user is asked whether
            // to save: yes returns SaveBusiness's result, which is false when FormulaireOK fails.
            // No clears IsMajEnCours and returns true, so the edits stay in memory but no longer
            // count as pending.
            bool navigation = true;
            if (IsMajEnCours)
            {
                bool confirm = await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync();
                if (confirm)
                {
                    navigation = navigation && (await SaveBusiness());
                }
                else
                {
                    this.IsMajEnCours = false;
                }
            }
            return navigation;
        }
        private bool _IsLesPiecesVisible;
        public bool IsLesPiecesVisible
        {
            get
            {
                return _IsLesPiecesVisible;
            }
            set
            {
                if (_IsLesPiecesVisible != value)
                {
                    if (value)
                    {
                        ResetVisibility();
                    }
                    SetProperty(ref _IsLesPiecesVisible, value);
                }
            }
        }
        private bool _IsLesEquipementsVisible;
        public bool IsLesEquipementsVisible
        {
            get
            {
                return _IsLesEquipementsVisible;
            }
            set
            {
                if (_IsLesEquipementsVisible != value)
                {
                    if (value)
                    {
                        ResetVisibility();
                    }
                    SetProperty(ref _IsLesEquipementsVisible, value);
                }
            }
        }
        private bool _IsLesServicesVisible;
        public bool IsLesServicesVisible
        {
            get
            {
                return _IsLesServicesVisible;
            }
            set
            {
                if (_IsLesServicesVisible != value)
                {
                    if (value)
                    {
                        ResetVisibility();
                    }
                    SetProperty(ref _IsLesServicesVisible, value);
                }
            }
        }

        private bool _IsGrilleDeControleVisible;
        public bool IsGrilleDeControleVisible
        {
            get
            {
                return _IsGrilleDeControleVisible;
            }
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

        private bool _IsResultatVisible;
        public bool IsResultatVisible
        {
            get
            {
                return _IsResultatVisible;
            }
            // Has no equality guard, so setting true again still resets the other tabs and raises
            // a change. ResetVisibility sets this flag to false before the new true value is
            // stored.
            set
            {
                if (value)
                {
                    ResetVisibility();
                }
                SetProperty(ref _IsResultatVisible, value);
            }
        }

        private bool _IsRestaurationVisible;
        public bool IsRestaurationVisible
        {
            get
            {
                return _IsRestaurationVisible;
            }
            set
            {
                if (_IsRestaurationVisible != value)
                {
                    if (value)
                    {
                        ResetVisibility();
                    }
                    SetProperty(ref _IsRestaurationVisible, value);
                }
            }
        }

        /// <summary>
        /// Indique si l'onglet Restauration est affiché pour la grille de la visite
        /// </summary>
        public bool IsOngletRestaurationVisible
        {
            get
            {
                // Only the HebergementVelo grid shows the Restauration tab.
                return LaVisite.VisiGrille.GetValueOrDefault() == eGrilleVisite.HebergementVelo;
            }
        }


        private bool _IsSaisieCommentaireVisible;
        public bool IsSaisieCommentaireVisible
        {
            get
            {
                return _IsSaisieCommentaireVisible;
            }
            set
            {
                if (_IsSaisieCommentaireVisible != value)
                {
                    SetProperty(ref _IsSaisieCommentaireVisible, value);
                }
            }
        }
        private bool _InfoCritere0Visible;
        public bool InfoCritere0Visible
        {
            get
            {
                return _InfoCritere0Visible;
            }
            set
            {
                if (_InfoCritere0Visible != value)
                {
                    SetProperty(ref _InfoCritere0Visible, value);
                }
            }
        }
        /// <summary>
        /// Renvoi vrai si le profil utilisateur peut modifier la visite en cours d'édition
        /// </summary>
        public bool CanEdit
        {

            get
            {

                // Requires a status other than Termine on the wrapper and EstModifiable, which
                // already excludes Termine itself.
                return !Visite.EtatEstTermine && EstModifiable;
            }
        }


        /// <summary>
        /// Vérifie si le formulaire est complété
        /// </summary>
        public void CheckCompletionGlobal()
        {
            // Only raises notifications. The getters compute their values when bindings read them,
            // and the counter getters run CalculerPoint only while their static value is still -1
            // or 0.
            this.RaisePropertyChangedWithTrace(() => this.Generalites_Indicateur);
            this.RaisePropertyChangedWithTrace(() => this.Equipements_Indicateur);
            this.RaisePropertyChangedWithTrace(() => this.Restauration_Indicateur);
            this.RaisePropertyChangedWithTrace(() => this.Services_Indicateur);
            this.RaisePropertyChangedWithTrace(() => this.NbPointsObligatoire);
            this.RaisePropertyChangedWithTrace(() => this.NbPointsOptionnel);
            this.RaisePropertyChangedWithTrace(() => this.FormulaireRempli);
        }
        #region Saisie commentaire

        /// <summary>
        /// Ouverture de la popup saisie commentaire
        /// </summary>
        /// <param name="critereViewModel"></param>
        public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
        {
            // The as cast gives null for anything but a CritereViewModel, and the next lines
            // dereference it, so only CritereViewModel instances may be passed. The criterion is
            // selected before TexteCommentaire is set, so that setter writes the same text back to
            // it and later typing in the popup goes straight into its Commentaire.
            this.CurrentCritereViewModel = critereViewModel as CritereViewModel;
            this.TexteAideVisible = false;
            this.TexteCommentaire = CurrentCritereViewModel.Commentaire;
            this.TexteCommentaireVisible = true;
            this.InfoCritere0Visible = false;
            this.IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Ouverture de la popup aide
        /// </summary>
        /// <param name="critereViewModel"></param>
        public void OpenSaisieAide(IInfoCritere critereViewModel)
        {
            // Uses the same popup as the comments, with the help text shown and the comment zone
            // hidden. InfoCritere0Visible is left unchanged.
            this.CurrentCritereViewModel = critereViewModel as CritereViewModel;
            this.TexteAideVisible = true;
            this.TexteCommentaireVisible = false;
            this.IsSaisieCommentaireVisible = true;
        }

        /// <summary>
        /// Ouverture de la popup pour les critères 0ième
        /// </summary>
        /// <param name="critereViewModel"></param>
        public void OpenInfoCritere0(IInfoCritere critereViewModel)
        {
        }

        /// <summary>
        /// Remise à zero de la visibilité des onglets
        /// </summary>
        public void ResetVisibility()
        {
            // Clears every tab flag and the comment popup. Most setters check equality, so only
            // the flags that were on raise notifications, while IsResultatVisible raises on every
            // call. The Généralités flag also starts its save prompt when it switches off here.
            IsSuiviAdminVisible = false;
            IsGeneraliteVisible = false;
            IsLesPiecesVisible = false;
            IsResultatVisible = false;
            IsLesEquipementsVisible = false;
            IsLesServicesVisible = false;
            IsGrilleDeControleVisible = false;
            IsSaisieCommentaireVisible = false;
            IsRestaurationVisible = false;
        }
        #endregion

        /// <summary>
        /// Action associée au clic sur l'onglet Généralité
        /// </summary>
        public IMvxCommand GeneraliteOngletClickCommand => new MvxCommand(GeneraliteOngletClick);

        void GeneraliteOngletClick()
        {
            // Opening this tab goes through the IsGeneraliteVisible setter, which resets the other
            // tabs and starts the save prompt.
            this.IsGeneraliteVisible = true;
        }

        /// <summary>
        /// Action associée au clic sur l'onglet Les pièces
        /// </summary>
        public IMvxCommand LesPiecesOngletClickCommand => new MvxCommand(LesPiecesOngletClick);

        void LesPiecesOngletClick()
        {
            this.IsLesPiecesVisible = true;
            // Reads the _pieces field directly, so Pieces must have been assigned. When there is
            // at least one piece, the first piece's tab is selected, which requires it to be a
            // PieceViewModel.
            if (_pieces.Count() > 0)
            {
                (_pieces.ElementAt(0) as PieceViewModel).SelectOngletPieceAInspecterCommand.Execute();
            }
        }

        /// <summary>
        /// Action associée au clic sur l'onglet Les équipements
        /// </summary>
        public IMvxCommand LesEquipementsOngletClickCommand => new MvxCommand(LesEquipementsOngletClick);

        void LesEquipementsOngletClick()
        {
            this.IsLesEquipementsVisible = true;
        }

        /// <summary>
        /// Action associée au clic sur l'onglet Les services
        /// </summary>
        public IMvxCommand LesServicesOngletClickCommand => new MvxCommand(LesServicesOngletClick);

        void LesServicesOngletClick()
        {
            this.IsLesServicesVisible = true;
        }

        /// <summary>
        /// Action associée au clic sur l'onglet Restauration
        /// </summary>
        public IMvxCommand RestaurationOngletClickCommand => new MvxCommand(RestaurationOngletClick);

        void RestaurationOngletClick()
        {
            this.IsRestaurationVisible = true;
        }

        /// <summary>
        /// Action associée au clic sur l'onglet suivi administratif
        /// </summary>
        public IMvxCommand SuiviAdminClickCommand => new MvxCommand(SuiviAdminClick);

        void SuiviAdminClick()
        {
            this.IsSuiviAdminVisible = true;
        }

        /// <summary>
        /// Action associée au clic sur l'onglet grille de controle
        /// </summary>
        public IMvxCommand GrilleDeControleClickCommand => new MvxCommand(GrilleDeControleClick);

        async void GrilleDeControleClick()
        {

            // The save prompt is awaited, but the tab opens whatever it returns. The criteria list
            // is raised before the tab becomes visible, so it is rebuilt with the current filters.
            await ConfirmNavigationOnglet();

            await this.RaisePropertyChanged(() => this.GrilleDeControle_LesCriteres);
            this.IsGrilleDeControleVisible = true;
        }
        #endregion

        /// <summary>
        /// Action associé au bouton fermer du commentaire
        /// </summary>
        public IMvxCommand CloseCommentaireCommand => new MvxCommand(CloseCommentaire);

        void CloseCommentaire()
        {
            // Only hides the popup; the comment text has already been written into the criterion
            // by the TexteCommentaire setter.
            this.IsSaisieCommentaireVisible = false;
        }

        /// <summary>
        /// Le texte du commentaire
        /// </summary>
        private string _TexteCommentaire;
        public string TexteCommentaire
        {
            get
            {
                return _TexteCommentaire;
            }
            set
            {
                // Writes to the current criterion before storing the text locally, so the
                // criterion's comment is already up to date when the popup closes. With no current
                // criterion, only the local text changes.
                if (_TexteCommentaire != value)
                {
                    if (CurrentCritereViewModel != null)
                    {
                        CurrentCritereViewModel.Commentaire = value;
                    }
                    SetProperty(ref _TexteCommentaire, value);
                }
            }
        }

        /// <summary>
        /// Renvoit le titre de la popup pour les commentaires
        /// </summary>
        public string TitrePopup
        {
            get
            {
                // Shows "number - short label", or just " - " when no criterion is selected.
                return $"{CurrentCritereViewModel?.Numero} - {CurrentCritereViewModel?.Critere?.LibelleCourt}";
            }
        }

        /// <summary>
        /// Indique la visibilité de la zone de saisie du commentaire
        /// </summary>
        private bool _TexteCommentaireVisible;
        public bool TexteCommentaireVisible
        {
            get
            {
                return _TexteCommentaireVisible;
            }
            set
            {
                if (_TexteCommentaireVisible != value)
                {
                    SetProperty(ref _TexteCommentaireVisible, value);
                }
            }
        }

        /// <summary>
        /// Indique la visibilité de la zone du texte d'aide
        /// </summary>
        private bool _TexteAideVisible;
        public bool TexteAideVisible
        {
            get
            {
                return _TexteAideVisible;
            }
            set
            {
                if (_TexteAideVisible != value)
                {
                    SetProperty(ref _TexteAideVisible, value);
                }
            }
        }

        /// <summary>
        /// Le texte d'aide
        /// </summary>
        public string TexteAide
        {
            get
            {
                // Null when no criterion is selected or it has no help text.
                return CurrentCritereViewModel?.Critere?.Aide;
            }
        }

        /// <summary>
        /// Action associée au clic sur le bouton verifier completion du formulaire
        /// </summary>
        public IMvxCommand CheckCompletionCommand => new MvxCommand(CheckCompletion);

        public eTypeVisite TypeVisite
        {
            get
            {
                // Always PourClassement; it does not read the VisiType that
                // SuiviAdmin_IsClassement and SuiviAdmin_IsAccompagnement edit.
                return eTypeVisite.PourClassement;
            }
        }

        private void CheckCompletion()
        {
            // Only re-raises the indicators and counters; it does not recompute the scores first.
            CheckCompletionGlobal();
        }

        /// <summary>
        /// Action associée au bouton Enregistrer
        /// </summary>
        public IMvxCommand EnregistrerCommand => new MvxCommand(OnEnregistrer);

        /// <summary>
        /// Enregistrement de la visite
        /// </summary>
        async void OnEnregistrer()
        {
            // async void command handler. Any exception from SaveBusiness, such as a failing
            // manager call, is caught here, and the busy text is cleared before a warning toast is
            // shown. A false return already showed its own toast.
            try
            {
                await SaveBusiness();
            }
            catch (Exception)
            {
                ApplicationViewModel.Instance.BusyContent = null;
                UserDialogsExtensions.Toast("L'enregistrement de la visite a échoué", UserDialogsExtensions.eToastType.Warning);
            }
        }

        /// <summary>
        /// Enregistre la visite si les informations obligatoires sont remplies
        /// </summary>
        /// <returns>Vrai si l'enregistrement a été effectué</returns>
        public override async Task<bool> SaveBusiness()
        {
            // FormulaireOK only requires a visit date and a technician. Without them nothing is
            // serialized or sent, and false is returned.
            if (!FormulaireOK)
            {
                UserDialogsExtensions.Toast("Certaines informations n'ont pas été correctement remplies", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            _visiteViewModel.SerialiserDonnees(true);
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            // If Enregistrer throws, the lines below are skipped, so the busy text stays set and
            // IsMajEnCours keeps its value. OnEnregistrer clears the busy text in that case.
            await VisiteManager.Enregistrer(_visiteViewModel.Visite);
            ApplicationViewModel.Instance.BusyContent = null;
            IsMajEnCours = false;
            // Reloads from the saved object without awaiting it. The synchronous part of
            // InitDonnees runs now, and the version list and result refresh complete after this
            // method has returned true.
            ActualiserVisite(_visiteViewModel.Visite, true);
            return true;
        }

        /// <summary>
        /// Remplace dans la liste des versions la version en cours d'édition
        /// </summary>
        private void ActualiserVersionEnCours()
        {
            // Matches on the provisional id or the real id and replaces the element at the same
            // position, so the list order is kept. When nothing matches, Versions is left
            // unchanged.
            int index = Versions.IndexOf(x => x.VisiteIDProvisoire == _visiteViewModel.Visite.VisiteIDProvisoire || x.VisiteID == _visiteViewModel.Visite.VisiteID);
            if (index > -1)
            {
                Versions.RemoveAt(index);
                Versions.Insert(index, new ElementListeVersionViewModel(this, _visiteViewModel.Visite));
            }
        }

        /// <summary>
        /// Met à jour toutes les versions à partir de la visite en cours et de la visite de référence
        /// </summary>
        private void ActualiserVersions()
        {
            // Every version is first refreshed from the current visit, then linked to the
            // reference version: the first entry without a VisiteReferenceID. At least one such
            // entry must exist, because visiteRef.visite is read unconditionally.
            Versions.ForEach(x => x.ActualiserVersion(_visiteViewModel.Visite));
            ElementListeVersionViewModel visiteRef = Versions.FirstOrDefault(x => !x.VisiteReferenceID.HasValue);
            Versions.ForEach(x => x.ActualiserReference(visiteRef.visite));
        }

        /// <summary>
        /// Méthode pour savoir si les critères obligatoires sont saisis
        /// </summary>
        public bool FormulaireOK
        {
            get
            {
                // Only the visit date and the technician decide this. The other admin setters
                // raise it so that bound save controls re-read it, but they do not change its
                // value.
                return IsRequiredDateVisiteSet && IsRequiredTechnicienSet;
            }
        }

        /// <summary>
        /// Vérifie si la date de visite est renseignée
        /// </summary>
        public bool IsRequiredDateVisiteSet
        {
            get
            {
                return !string.IsNullOrEmpty(this.DateVisite);
            }
        }

        /// <summary>
        /// Vérifie si le technicien est renseignée
        /// </summary>
        public bool IsRequiredTechnicienSet
        {
            get
            {
                // A missing selection maps to Guid.Empty, so both no selection and an empty id
                // count as not set.
                return (this.SuiviAdmin_TechnicienSelectionne?.TechnicienId ?? Guid.Empty) != Guid.Empty;
            }
        }

        /// <summary>
        /// Obtient les informations sur l'extraction de la visite
        /// </summary>
        public string InfosExtraction
        {
            get
            {
                // Shown only when VisiExtraction is true, in which case VisiExtractionDate must
                // have a value or .Value throws. A user not found in the cache leaves the text
                // ending with "par ".
                if (LaVisite.VisiExtraction == true)
                {
                    var user = CacheManager.GetListUtilisateur().FirstOrDefault(x => LaVisite.VisiExtractionUtilisateurID == x.ID);
                    return "Extrait le " + LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy") + " par " + user?.NomPrenom;
                }
                return "";
            }
        }

        /// <summary>
        /// Action associée au bouton Annuler l'extraction
        /// </summary>
        public IMvxCommand AnnulerExtraction => new MvxCommand<bool>((entiteSeule) => onAnnulerExtraction(entiteSeule));

        /// <summary>
        /// Confirm works through a callback, so nothing happens until the user answers. On yes, the
        /// extraction is cancelled through the manager, then the visit is flagged as neither
        /// offline nor extracted and the properties derived from those flags are raised. If
        /// CancelExtract throws, the flags stay as they were.
        /// </summary>
        void onAnnulerExtraction(bool entiteSeule)
        {
            UserDialogs.Instance.Confirm(new Acr.UserDialogs.ConfirmConfig()
            {
                Message = "Confirmez-vous l'annulation de cette visite ?",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await VisiteManager.CancelExtract(LaVisite);
                    }
                    else
                    {
                        return;
                    }


                    // On indique que la visite n'est plus disponible en offline et plus extraite
                    LaVisite.ExisteOffline = false;
                    LaVisite.VisiExtraction = false;

                    await this.RaisePropertyChanged(() => this.EstModifiable);
                    await this.RaisePropertyChanged(() => this.EstOffline);
                    await this.RaisePropertyChanged(() => this.AnnulerExtractionActif);
                    await this.RaisePropertyChanged(() => this.InfosExtraction);
                }
            });
        } 
        /// <summary>
        /// Méthode permetant de calculer le résultat du critère composite
        /// </summary>
        /// <param name="critereParent">Le critere parent</param>
        /// <param name="criteres">La liste des critères</param>
        /// <param name="calculEffectue">Indique si le calcul a etait effectué ou pas</param>
        /// <param name="modeET">Si mode ET on aura plusieurs réponses a remplir (par exemple bac pour les toilettes)</param>
        public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
        {
            // The class and the pieces come from the parent criterion's ResultatViewModel and
            // shadow this instance's members of the same name, so the parent must be a
            // CritereViewModel. calculEffectue tells the caller whether a dedicated rule applied:
            // only criteria 39 and 42 have one, and any other number returns false with
            // calculEffectue false.
            int Categorie = (critereParent as CritereViewModel).ResultatViewModel.Categorie;
            List<IPiece> Pieces = (critereParent as CritereViewModel).ResultatViewModel.Pieces;
            calculEffectue = false;

            switch (critereParent.Numero)
            {
                //Mode Carte principal
                case 39:
                    calculEffectue = true;

                    // Criterion 39: for class 4 or less, any checked sub-item is enough. Above 4,
                    // a checked sub-item only counts when its piece has type Perso, so class 5
                    // with one checked item in a non-Perso piece gives false.
                    if (Categorie <= 4)
                    {
                        return criteres.Any(q => q.Valeur.GetValueOrDefault());
                    }
                    else
                    {
                        return criteres.Any(q => q.Valeur.GetValueOrDefault() && q.Piece.Type == eTypePiece.Perso);
                    }

                //Mode nombres de points
                case 42:
                    calculEffectue = true;

                    // Criterion 42: the checked sub-items plus the Perso pieces must reach 2. One
                    // checked item and one Perso piece give 2 and true, while one checked item and
                    // no Perso piece give 1 and false.
                    return (criteres.Count(q => q.Valeur.GetValueOrDefault()) + Pieces.Count(p => p.Type == eTypePiece.Perso) >= 2);

                default:
                    return false;
            }
        }

        public Guid? VisiteIDSelectionne()
        {
            // Null when either the wrapper or its visit is missing.
            return _visiteViewModel?.Visite?.VisiteID;
        }

        async Task ActualiserVisite(Visite visite, bool bRefresh)
        {
            // Rebuilds the engine visit from the visit returned by the manager, then reruns
            // InitDonnees, so criteria, saved entries, scores, chapters and versions are all
            // recreated. MoteurVelo is kept, so the grid chosen at construction still drives the
            // criteria.
            _VisiteMoteur = VisiteMoteurFromVisite(visite);
            // Replaces the empty containers created by VisiteMoteurFromVisite with the entries
            // deserialized from the visit's XML data, which InitSaisies then copies onto the
            // criteria.
            _VisiteMoteur.Donnees = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);
            await InitDonnees();
            if (bRefresh)
            {
                // With bRefresh every property is raised once loading has finished. MajStatutFinal
                // passes false and raises its own subset instead.
                await this.RaiseAllPropertiesChanged();
            }


            IsMajEnCours = false;
        }
        /// <summary>
        /// Converti un objet Visite en VisiteMoteur
        /// </summary>
        VisiteMoteur VisiteMoteurFromVisite(Visite visite)
        {
            // Copies every writable public property of the visit's runtime type onto a new engine
            // visit by reflection. VisiteMoteur is itself a Visite, as the constructor's
            // assignment to LaVisite shows, so a plain Visite's properties all exist on it.
            // Donnees starts with empty lists so the result is complete even before
            // ActualiserVisite replaces them.
            var props = visite.GetType().GetProperties();
            VisiteMoteur resultat = new VisiteMoteur()
            {
                Donnees = new VisiteDonnees()
                {
                    Criteres = new ListeVisiteDonneesCritere() { Critere = new List<VisiteDonneesCritere>() },
                    Pieces = new ListeVisiteDonneesPiece() { Pieces = new List<VisiteDonneesPiece>() },
                    Questions = new ListeVisiteDonneesQuestion() { Question = new List<VisiteDonneesQuestion>() },
                }
            };
            _visiteViewModel.SerialiserDonnees(true);
            props.Where(x => x.CanWrite).ForEach(x =>
            {
                x.SetValue(resultat, x.GetValue(visite));
            });
            return resultat;
        }

        /// <summary>
        /// Retourne si l'action Change etat est actif
        /// </summary>
        public bool IsChangeEtatEnabled
        {
            get
            {
                // && binds tighter than ||, so an admin always gets true. Otherwise the XOR needs
                // a local app with an offline or extracted visit, or a connected app with a visit
                // that is neither. The user must also be a redacteur, and the visit must be to do,
                // in progress, or finished without a dossier number. A connected, online visit
                // finished with a dossier number gives false.
                return ((ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur) &&
                    (SuiviAdmin_EtatEstEnCours || SuiviAdmin_EtatEstAFaire || (SuiviAdmin_EtatEstTermine && SuiviAdmin_NumeroDossier == null)) || ApplicationViewModel.Instance.EstAdmin;
            }
        }

        /// <summary>
        /// Indique si la visite peut etre modifié
        /// </summary>
        public bool EstModifiable
        {
            get
            {
                // Same location and redacteur rule as IsChangeEtatEnabled, without the admin
                // override, and only while the status is not Termine.
                return ((ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur) && (!SuiviAdmin_EtatEstTermine);
            }
        }

        /// <summary>
        /// Retourne si la visite est local ou extraite
        /// </summary>
        public bool EstOffline
        {
            get
            {
                // VisiExtraction is nullable, and == true treats null as not extracted.
                return LaVisite.ExisteOffline || (LaVisite.VisiExtraction == true);
            }
        }

        /// <summary>
        /// Indique si l'action Annuler extraction est active
        /// </summary>
        public bool AnnulerExtractionActif
        {
            get
            {
                // True only for a technician profile on a connected app with a visit that is
                // offline or extracted. A null user gives false.
                return (ApplicationViewModel.Instance.Session.User?.Profil == eProfilUtilisateur.Technicien) && EstOffline && !ApplicationViewModel.Instance.IsLocal;
            }
        }

        /// <summary>
        /// Indique si la visite peut etre synchronisé
        /// </summary>
        public bool EstSynchronisable
        {
            get
            {
                // A visit not attached to a dwelling, with MeubleID set to Guid.Empty, is not
                // synchronisable.
                return LaVisite.MeubleID != Guid.Empty;
            }
        }

        /// <summary>
        /// Méthode interne qui indique que le résultat est valide
        /// </summary>
        private bool EstValidee
        {
            get
            {
                // Requires Généralités, Équipements and Services to be complete. The Restauration
                // indicator is not part of this check.
                return this.Generalites_Indicateur
                && this.Equipements_Indicateur
                && this.Services_Indicateur;
            }
        }

        /// <summary>
        /// Action associée au bouton Indiquer Version finale
        /// </summary>
        public IMvxCommand IndiquerVersionFinaleCommand => new MvxCommand<Guid>(async (x) => await IndiquerVersionFinale());

        /// <summary>
        /// Méthode async lié à IndiquerVersionFinaleCommand
        /// </summary>
        private async Task IndiquerVersionFinale()
        {
            // Checks completeness first and asks for confirmation second, so the server is only
            // contacted by MajStatutFinal after both pass.
            if (!EstValidee)
            {
                UserDialogsExtensions.Toast("Cette version n'est pas finalisée : certains critères ne sont pas renseignés", UserDialogsExtensions.eToastType.Warning);
                return;
            }
            if (!await UserDialogsExtensions.ConfirmAsync($"Confirmez-vous le passage de cette version à l'état final ? La visite ne sera plus modifiable, à moins de revenir à un état différent de Terminé."))
            {
                return;
            }
            await MajStatutFinal(true);
        }

        /// <summary>
        /// Action associée au bouton Annuler version finale
        /// </summary>
        public IMvxCommand AnnulerVersionFinaleCommand => new MvxCommand<Guid>(async (x) => await AnnulerVersionFinale());

        /// <summary>
        /// Méthode async lié à AnnulerVersionFinaleCommand
        /// </summary>
        private async Task AnnulerVersionFinale()
        {
            // Going back from the final state only needs confirmation, with no completeness check.
            if (!await UserDialogsExtensions.ConfirmAsync($"Confirmez-vous annuler le passage de cette version à l'état final ?"))
            {
                return;
            }
            await MajStatutFinal(false);
        }
        /// <summary>
        /// Mets a jour le statut de la visite en réception du serveur
        /// </summary>
        private async Task MajStatutFinal(bool bPassageEnVersionFinal)
        {
            // VerifierEdition blocks while changes are unsaved and, for the final state, while the
            // visit has no date; a toast says why. When the manager returns null nothing is
            // reloaded, but the busy text is still cleared and the state properties are raised.
            if (!VerifierEdition(bPassageEnVersionFinal))
                return;
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            Visite visite;
            if (bPassageEnVersionFinal)
            {
                visite = await VisiteManager.PasserVersionFinale(_visiteViewModel.Visite.VisiteID);
            }
            else
            {
                visite = await VisiteManager.AnnulerVersionFinale(_visiteViewModel.Visite.VisiteID);
            }
            if (visite != null)
            {
                // Reloads without raising every property, then copies the server status onto the
                // new wrapper created by that reload.
                await ActualiserVisite(visite, false);
                _visiteViewModel.Visite.VisiStatut = visite.VisiStatut;
            }
            ApplicationViewModel.Instance.BusyContent = null;
            await this.RaisePropertyChanged(() => this.EstModifiable);
            await this.RaisePropertyChanged(() => this.IsChangeEtatEnabled);
            await this.RaisePropertyChanged(() => this.PeutGenererDocuments);
            await this.RaisePropertyChanged(() => this.SuiviAdmin_DateValidationModifiable);

            // Raises only the state property that has just become true, alongside the edit and
            // document flags raised above.
            if (bPassageEnVersionFinal)
            {
                await this.RaisePropertyChanged(() => this.SuiviAdmin_EtatEstTermine);
            }
            else
            {
                await this.RaisePropertyChanged(() => this.SuiviAdmin_EtatEstEnCours);
            }
        }

        /// <summary>
        /// Méthode liée à l'affichage de la date de validation
        /// </summary>

        public bool SuiviAdmin_DateValidationModifiable => this.SuiviAdmin_EtatEstTermine;


        /// <summary>
        /// Vérifie si l'on peut modifier les champs
        /// </summary>
        private bool VerifierEdition(bool bPassageEnVersionFinal)
        {
            // Unsaved changes block both directions. The date check applies only when moving to
            // the final state.
            if (IsMajEnCours)
            {
                UserDialogsExtensions.Toast("Veuillez enregistrer la visite auparavant", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            if (bPassageEnVersionFinal)
            {
                if (string.IsNullOrEmpty(DateVisite))
                {
                    UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Action associée au bouton Générer numéro de dossier 
        /// </summary>
        public IMvxCommand GenererNumeroDossierCommand
        {
            get
            {
                return new MvxCommand(() =>
                {

                });
            }
        }

        /// <summary>
        /// Méthode qui valide la saisie de la date de visite du suivi administratif
        /// </summary>
        private bool ValiderSaisieDateVisite()
        {
            // The same date check as VerifierEdition, used before opening the control grid
            // documents.
            if (string.IsNullOrEmpty(DateVisite))
            {
                UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Action associée au bouton Éditer la grille de controle
        /// </summary>
        public IMvxCommand EditerGrilleControle => new MvxCommand(async () =>
        {
            if (ValiderSaisieDateVisite())
            {
                // The last path segment is "false" here and "true" in EditerGrilleControlePDF,
                // which is the only difference between the two requests.
                await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(@"/api/Document/GrilleControleVelo").UriCombine(_visiteViewModel.Visite.VisiteID.ToString()).UriCombine("false"));
            }
        });

        /// <summary>
        /// Action associée au bouton Éditer la grille de controle en PDF
        /// </summary>
        public IMvxCommand EditerGrilleControlePDF => new MvxCommand(async () =>
        {
            if (ValiderSaisieDateVisite())
            {
                await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(@"/api/Document/GrilleControleVelo")
                .UriCombine(_visiteViewModel.Visite.VisiteID.ToString().UriCombine("true")));
            }
        });

        /// <summary>
        /// Action associée au bouton Éditer la décision
        /// </summary>
        public IMvxCommand EditerDecision => new MvxCommand(async () =>
        {
            // These document commands only need the visit id. Unlike the control grid commands,
            // they do not check the visit date first.
            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(@"/api/Document/Decision").UriCombine(_visiteViewModel.Visite.VisiteID.ToString()));
        });

        /// <summary>
        /// Action associée au bouton Éditer l'attestation
        /// </summary>
        public IMvxCommand EditerAttestation => new MvxCommand(async () =>
        {
            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(@"/api/Document/AttestationVelos").UriCombine(_visiteViewModel.Visite.VisiteID.ToString()));
        });

        /// <summary>
        /// Action associée au bouton Éditer le courrier en Word
        /// </summary>
        public IMvxCommand EditerCourrierAccompagnementWord => new MvxCommand(async () =>
        {
            // The Word and PDF letters call the same document path with "docx" or "pdf" as the
            // format.
            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(@"/api/Document/CourrierVelos").UriCombine(_visiteViewModel.Visite.VisiteID.ToString().UriCombine("docx")));
        });

        /// <summary>
        /// Action associée au bouton Éditer le courrier en PDF
        /// </summary>
        public IMvxCommand EditerCourrierAccompagnementPdf => new MvxCommand(async () =>
        {
            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(@"/api/Document/CourrierVelos").UriCombine(_visiteViewModel.Visite.VisiteID.ToString().UriCombine("pdf")));
        });


        public void TraiterChangementStatut(IInfoCritere critere, eStatutCritere ancienStatut)
        {
            // Delegates to the shared engine instance with this view model as the context holding
            // the criteria.
            CMoteur.Instance.TraiterChangementStatut(this, critere, ancienStatut);
        }
        /// <summary>
        /// Action associée au bouton d'accès à la fiche du meublé
        /// </summary>
        public IMvxCommand NavigateFicheMeubleCommand => new MvxCommand(OnNavigateFicheMeuble);

        /// <summary>
        /// Event lié a NavigateFicheMeubleCommand
        /// </summary>
        private async void OnNavigateFicheMeuble()
        {
            await ConfirmNavigationOnglet();
            // The save prompt is awaited before leaving, but the navigation happens whatever it
            // returns.
            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(this.Meuble);
        }

        /// <summary>
        /// Action associée au bouton d'accès à la fiche du propriétaire
        /// </summary>
        public IMvxCommand NavigateFicheProprietaireCommand => new MvxCommand(OnNavigateFicheProprietaire);

        /// <summary>
        /// Event lié a NavigateFicheProprietaireCommand
        /// </summary>
        private async void OnNavigateFicheProprietaire()
        {
            await ConfirmNavigationOnglet();
            // Opens the owner, or the agent when there is no owner, the same fallback
            // NomProprietaire uses.
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(this.Meuble.Proprietaire ?? this.Meuble.Mandataire);
        }

        /// <summary>
        /// Method qui indique si la pièce doit etre visible sur le résultat
        /// </summary>
        /// <param name="piece"></param>
        /// <param name="res"></param>
        public bool PieceVisible(IPiece piece, IResultat res)
        {
            // Visibility is decided by the shared engine instance, with this view model or another
            // result passed as the context.
            return CMoteur.Instance.EstVisible(piece, res);
        }

        #region Question

        private QuestionOuiNonViewModel _QPart_ContrainteAscenseur;
        /// <summary>
        /// The Généralités properties read and write these question view models.
        /// Generalites_Capacite, the floor picker and the dwelling-type options dereference them,
        /// so they must be assigned before those properties are used.
        /// </summary>
        public QuestionNoteViewModel QGen_Capacites { get;  set; }

        public QuestionNoteViewModel QGen_Etage { get;  set; }

        /// <summary>
        /// Le nombre de pièces habitables
        /// </summary>
        public QuestionNoteViewModel QGen_NombrePiecesHabitables { get;  set; }

        /// <summary>
        /// Le type de logement
        /// </summary>
        public QuestionEnumViewModel<eTypeLogement> QGen_TypeLogement { get;  set; }

        /// <summary>
        /// Enregistre la contraintes ascenseurs
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteAscenseur
        {
            set
            {
                // Each QPart setter stores the question view model only when it changes, then
                // raises Generalites_Indicateur.
                if (this._QPart_ContrainteAscenseur != value)
                {
                    this.SetProperty(ref this._QPart_ContrainteAscenseur, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_ContrainteAscenseur;
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteParkingProximite;

        /// <summary>
        /// Enregistre la contraintes parking 
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteParkingProximite
        {
            set
            {
                if (this._QPart_ContrainteParkingProximite != value)
                {
                    this.SetProperty(ref this._QPart_ContrainteParkingProximite, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_ContrainteParkingProximite;
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteParkingPrivatif;

        /// <summary>
        /// Enregistre la contraintes parking privatif
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteParkingPrivatif
        {
            set
            {
                if (this._QPart_ContrainteParkingPrivatif != value)
                {
                    this.SetProperty(ref this._QPart_ContrainteParkingPrivatif, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_ContrainteParkingPrivatif;
            }
        }

        private QuestionOuiNonViewModel _QPart_TriSelectif;

        /// <summary>
        /// Enregistre la contrainte trie selectif
        /// </summary>
        public QuestionOuiNonViewModel QPart_TriSelectif
        {
            set
            {
                if (this._QPart_TriSelectif != value)
                {
                    this.SetProperty(ref this._QPart_TriSelectif, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_TriSelectif;
            }
        }

        private QuestionOuiNonViewModel _QPart_AccesInternet;

        /// <summary>
        /// Enregistre la contrainte acces internet
        /// </summary>
        public QuestionOuiNonViewModel QPart_AccesInternet
        {
            set
            {
                if (this._QPart_AccesInternet != value)
                {
                    this.SetProperty(ref this._QPart_AccesInternet, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_AccesInternet;
            }
        }

        private QuestionOuiNonViewModel _QPart_Handicap;

        /// <summary>
        /// Enregistre la contraintes acceuil handicap
        /// </summary>
        public QuestionOuiNonViewModel QPart_Handicap
        {
            set
            {
                if (this._QPart_Handicap != value)
                {
                    this.SetProperty(ref this._QPart_Handicap, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_Handicap;
            }
        }

        private QuestionOuiNonViewModel _QPart_Sejour;

        /// <summary>
        /// Enregistre la contrainte sejour autonome
        /// </summary>
        public QuestionOuiNonViewModel QPart_Sejour
        {
            set
            {
                if (this._QPart_Sejour != value)
                {
                    this.SetProperty(ref this._QPart_Sejour, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_Sejour;
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteDoubleVitrage;

        /// <summary>
        /// Enregistre la contrainte DoubleVitrage
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteDoubleVitrage
        {
            set
            {
                if (this._QPart_ContrainteDoubleVitrage != value)
                {
                    this.SetProperty(ref this._QPart_ContrainteDoubleVitrage, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_ContrainteDoubleVitrage;
            }
        }

        private QuestionOuiNonViewModel _QPart_ContrainteAltitude;

        /// <summary>
        /// Enregistre la contrainte Altitude
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteAltitude
        {
            set
            {
                if (this._QPart_ContrainteAltitude != value)
                {
                    this.SetProperty(ref this._QPart_ContrainteAltitude, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_ContrainteAltitude;
            }
        }

        private QuestionOuiNonViewModel _QPart_DOMTOM;

        /// <summary>
        /// Enregistre la contrainte DOMTOM
        /// </summary>
        public QuestionOuiNonViewModel QPart_DOMTOM
        {
            set
            {
                if (this._QPart_DOMTOM != value)
                {
                    this.SetProperty(ref this._QPart_DOMTOM, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
            get
            {
                return this._QPart_DOMTOM;
            }
        }
        #endregion
    }
}
