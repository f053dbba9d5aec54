/*
 * Turns one saved classification visit into the view models behind the visit screen, hands them to
 * the shared CMoteur engine for scoring, and exposes the tabs, indicators and admin fields the
 * view binds to. The constructor creates the fixed criterion properties and the questions first.
 * InitDonnees then registers them by number in Criteres and Questions through reflection, restores
 * the saved answers and rooms, and builds the equipment and service chapters. Edits reach the
 * engine through the Notifier methods, and the engine reads criteria, questions and rooms back
 * through the IResultat members. The requested classification sets the category, which selects
 * criterion statuses, so changing it re-runs InitCriteres and ActualiserResultat. Selecting
 * another version rebuilds everything from that version's serialized data.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{   
    /// <summary>
    /// Implements IResultat over BaseViewModel&lt;Visite&gt; for one visit, and the Navigation
    /// attribute carries the target view type as a string. InitDonnees reads the C and Q properties
    /// by reflection and casts their values, so each of them must hold an instance before it runs.
    /// </summary>
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisiteView")]
    public class ResultatVisiteViewModel : BaseViewModel<Visite>, IResultat
    {
        #region Privates properties & methods

        /// <summary>
        /// Backing field for LaVisite. The constructor stores the VisiteMoteur here, and
        /// ActualiserVisite does not replace it, so the admin fields keep reading the visit given
        /// to the constructor.
        /// </summary>
        private Visite _LaVisite;
        public Visite LaVisite
        {
            get => _LaVisite;
            set { _LaVisite = value; }
        }

        #region Criteres

        /// <summary>
        /// Maps criterion numbers 1 to 112 to the C001 to C112 properties, filled by InitCriteres.
        /// C000 and its lettered parts are not keys and are reached through GetSpecialCritere. The
        /// dictionary is null until InitDonnees creates it and is recreated on every InitDonnees
        /// call.
        /// </summary>
        public Dictionary<int, IInfoCritere> Criteres { get; set; }

        #endregion

        #region Questions

        /// <summary>
        /// Maps each eQuestion to its view model. The Q-prefixed properties found by reflection are
        /// stored first, then the ListeQuestionsCriteres entries, which replace any entry of the
        /// same type.
        /// </summary>
        public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }

        #endregion

        #region Moteur

        /// <summary>
        /// Every scoring call goes to the process-wide CMoteur singleton, which is given this
        /// instance as the IResultat to read criteria, questions and rooms from.
        /// </summary>
        private CMoteur InstanceMoteur => CMoteur.Instance;

        #endregion

        #region _ViewModels

        /// <summary>
        /// Classification category that selects each criterion's status. It is 1 when the visit has
        /// no requested classification, and NotifierChangementClassement reads it again.
        /// </summary>
        private int _categorie;
        /// <summary>
        /// Visit version number that VersionVisite shows with a V prefix. It is 1 when the visit
        /// has none.
        /// </summary>
        private int _version;


        /// <summary>
        /// Leaves every collection and criterion null, so members that read Criteres, Questions or
        /// the C properties need the constructor that takes a VisiteMoteur.
        /// </summary>
        public ResultatVisiteViewModel()
        {
        }

        /// <summary>
        /// Engine visit whose Donnees hold the saved criteria, questions and rooms read by
        /// InitDonnees. ActualiserVisite replaces it when another version is chosen.
        /// </summary>
        private VisiteMoteur _VisiteMoteur { get; set; }

        /// <summary>
        /// Source of the version list and of extraction cancellation. The constructor uses the
        /// local implementation instead of the API one when the application runs in local mode.
        /// </summary>
        private readonly IVisiteManager VisiteManager;
        public ResultatVisiteViewModel(VisiteMoteur visiteMoteur)
        {
            LaVisite = visiteMoteur;
            VisiteManager = new ApiVisiteManager();
            if (ApplicationViewModel.Instance.IsLocal)
            {
                VisiteManager = new LocalVisiteManager();
            }
            _VisiteMoteur = visiteMoteur;
            List<string> menus = new List<string> { "Surfaces", "Critères N/A" };
            // Order matters here. InitCritereModel and InitQuestionModel must run before
            // InitDonnees, because InitCriteres and the question loop cast the values of the C and
            // Q properties read by reflection. InitPartieViewModel opens the admin tab.
            InitPartieViewModel();
            InitCritereModel();
            InitQuestionModel();
            InitOnglets(menus);
            // InitDonnees is async void and returns here as soon as InitVersions yields, so the
            // flag below can be set before the versions and the final result are loaded.
            InitDonnees();
            IsMajEnCours = false;
        }

        /// <summary>
        /// Loads the visit into the view models in a fixed order. It registers criteria and
        /// questions, restores saved answers, relabels by capacity, rebuilds rooms, restores
        /// criterion values, builds the equipment and service chapters, fills the C057 sub-items,
        /// loads room criteria, loads versions, then scores. Each step reads state written by an
        /// earlier one, so moving a step can leave a view model without its engine criterion or its
        /// saved value.
        /// </summary>
        private async void InitDonnees()
        {
            Meuble = _VisiteMoteur.Meuble;
            List<Critere> listeCriteres = InstanceMoteur.Criteres.ToList();
            _visiteViewModel = new VisiteViewModel(_VisiteMoteur, this);
#pragma warning disable 612
            _categorie = _VisiteMoteur.VisiClassementDemande.HasValue ? _VisiteMoteur.VisiClassementDemande.Value : 1;
#pragma warning restore 612
            _version = _VisiteMoteur.VisiVersion.HasValue ? _VisiteMoteur.VisiVersion.Value : 1;
            // New dictionaries mean that a second call, from ActualiserVisite, drops every
            // registration made for the previous version.
            Criteres = new Dictionary<int, IInfoCritere>();
            Questions = new Dictionary<eQuestion, IInfoQuestion>();
            _pieces = new List<IPiece>();
            // InitCriteres must come after the category is set, since it reads each criterion's
            // status for that category.
            InitCriteres();
            // maj des questions
            List<PropertyInfo> proprietesQ = GetType().GetProperties().Where(pi => pi.Name.StartsWith("Q")).ToList();

            // Walks the eQuestion values by adding 1, from QGen_NombrePiecesHabitables through
            // QPart_Sejour. Every enum value in that range must have a public property with
            // exactly the same name, because First throws when no name matches. Adding an enum
            // value inside that range therefore needs a matching property.
            for (eQuestion _q = eQuestion.QGen_NombrePiecesHabitables; _q <= eQuestion.QPart_Sejour; _q += 1)
            {
                // If a property has not been assigned, GetValue gives null, and that null is still
                // registered under the question's type.
                IInfoQuestion q = (IInfoQuestion)proprietesQ.First(pi => pi.Name == _q.ToString()).GetValue(this);
                SetInfoQuestion(_q, q);
            }
            // Runs after the reflection loop, so the list's QuestionOuiNonViewModel objects
            // replace whatever the loop stored for the same types.
            ListeQuestionsCriteres.ForEach(lqc =>
            {
                SetInfoQuestion(lqc.Type, lqc);
            });
            // Saved answers are applied as strings. An id with no registered question, or with a
            // null registration, is skipped without error.
            _VisiteMoteur.Donnees.Questions.Question.ForEach(x =>
            {
                IInfoQuestion q = GetInfoQuestion(x.Id);
                if (q != null)
                {
                    q.ResultatAsString = x.Resultat;
                }
            });
            // Runs after the saved answers so that QGen_Capacites already holds the stored
            // capacity used in the C027 label.
            InitLibellesSuivantCapacite();
            // Only stored rooms with a non-negative Id become PieceViewModels. Id -1 is used
            // further down for the fictive equipment and service holders.
            _pieces = new List<IPiece>();
            foreach (VisiteDonneesPiece p in _VisiteMoteur.Donnees.Pieces.Pieces.Where(x => x.Id >= 0))
            {
                PieceViewModel piece = new PieceViewModel(p.Id, this);
                piece.Type = p.Type;
                piece.Surface = p.Surface;
                piece.Nom = p.Nom;
                piece.EstHabitable = p.Habitable;
                piece.NbCouchages = p.NbCouchages;
                // EstModifiable is constant false, so every rebuilt room is marked not modifiable.
                piece.EstModifiable = EstModifiable;
                _pieces.Add(piece);
            }
            // maj des criteres
            _VisiteMoteur.Donnees.Criteres.Critere.ForEach(x =>
            {
                // Restores each saved criterion by number. A number absent from Criteres gives
                // null and is skipped, except 0, which resolves to C000. The saved Statut
                // overrides the category default set by InitCriteres. Both change callbacks run
                // after all four fields are set, so dependent values are computed from the
                // complete saved state.
                IInfoCritere c = GetInfoCritere(x.Id);
                if (c != null)
                {
                    c.Statut = x.Statut;
                    c.Commentaire = x.Commentaire;
                    c.ValeurAsString = x.Valeur;
                    c.Resultat = x.Resultat;
                    c.OnValeurChanged();
                    c.OnSousValeurChanged();
                }
            });

            // Two holder rooms with Id -1 only receive chapter lists from LoadChapitre and are
            // never added to Pieces. Their ListeChapitres are then copied into the equipment and
            // service tab lists.
            PieceViewModel pieceFictiveEquipement = new PieceViewModel(-1, this);
            PieceViewModel pieceFictiveService = new PieceViewModel(-1, this);
            LoadChapitre(GetCriteresEquipements(), pieceFictiveEquipement);
            LoadChapitre(GetCriteresServices(), pieceFictiveService);
            ListeChapitresEquipements = pieceFictiveEquipement.ListeChapitres.ToList();
            ListeChapitresServices = pieceFictiveService.ListeChapitres.ToList();

            // Exception
            C057.Criteres = new List<CritereOuiNonViewModel>
            {
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Verres"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Assiettes"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Assiettes à dessert"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Grandes cuillères"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Petites cuillères"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Couteaux"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Fourchettes"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Bols ou équivalents"},
                new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Tasses à café"}
            };
            // C057 gets its sub-items here rather than in InitCritereModel because the list
            // depends on the category. Categories 1 to 3 get 9 items, and categories 4 and 5 get
            // the 3 glass items appended, 12 in all. The sub-items are numbered 0, which
            // NotifierChangementCritere ignores.
            if (Categorie > 3)
            {
                C057.Criteres.AddRange(new List<CritereOuiNonViewModel>
                {
                    new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Verres à vin"},
                    new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Verres apéritif"},
                    new CritereOuiNonViewModel(0, this) {LibelleCourt = "- Coupes à champagne"}
                });
            }
            // Criterion 57's saved value is applied again because the restore loop above ran
            // before this sub-item list was assigned. If no entry is saved, null is passed.
            string valeur = _VisiteMoteur.Donnees.Criteres.Critere.FirstOrDefault(x => x.Id == 57)?.Valeur;
            C057.ValeurAsString = valeur;
            C057.OnSousValeurChanged();

            // Rooms load their criteria only after every criterion value is restored, so each room
            // starts from the saved state.
            foreach (IPiece piece in _pieces)
            {
                ((PieceViewModel)piece).LoadCriteres();
            }

            // Info sur les versions
            await InitVersions();

            // Scoring runs last, after the versions are loaded, and then the busy flag is cleared.
            // When InitVersions completes asynchronously, these two lines run after the
            // constructor has returned.
            ActualiserResultat();
            IsMajEnCours = false;
        }

        /// <summary>
        /// Binds criteria 1 to 112 to their engine definitions and category status and registers
        /// each one under its number. Property names are built with three digits, so 7 looks up
        /// C007 and 112 looks up C112, and names ending in bis are excluded. Every number needs
        /// both a property, or First throws, and an engine criterion, or Critere stays null and the
        /// status lookup fails. NotifierChangementClassement calls this again, which resets every
        /// status to the new category's default.
        /// </summary>
        private void InitCriteres()
        {
            List<Critere> criteresCNT = InstanceMoteur.Criteres.ToList();
            List<PropertyInfo> properties = GetType()
                    // selection des propriétés commencant par "C"
                    .GetProperties().Where(pi => pi.Name.StartsWith("C") && !pi.Name.EndsWith("bis")).ToList();

            for (int i = 1; i <= 112; i++)
            {
                IInfoCritere c = (IInfoCritere)properties.First(pi => pi.Name == $"C{i:000}")
                    .GetValue(this);
                //On affecte toujours les infos du critère sinon perte des surfaces habitables minimum demandées
                c.Critere = criteresCNT.FirstOrDefault(x => x.Numero == i);
                // StatutParCategorie is indexed by the current category, so category 2 reads the
                // entry for 2. Saved statuses applied later in InitDonnees override this value.
                c.Statut = c.Critere.StatutParCategorie[Categorie];

                // SetInfoCritere replaces an existing key, so repeated calls keep one entry per
                // number.
                SetInfoCritere(i, c);
            }
        }

        /// <summary>
        /// Fetches every version sharing the visit's reference id, or its provisional id when it
        /// has none, and wraps them sorted by VisiVersion. When the manager returns none, the
        /// current engine visit is listed alone, so the list is never empty. No entry can be
        /// deleted from this screen, and a new collection replaces Versions so that its change is
        /// raised.
        /// </summary>
        public async Task InitVersions()
        {
            List<ElementListeVersionViewModel> liste;
            List<Visite> versions;
            if (_visiteViewModel.Visite.VisiteReferenceID.HasValue)
            {
                versions = await VisiteManager.GetVersions(Meuble,_visiteViewModel.Visite.VisiteReferenceID.Value);
            } 
            else
            {
                versions = await VisiteManager.GetVersions(Meuble,_visiteViewModel.Visite.VisiteIDProvisoire);
            }
            liste = versions.Select(x => new ElementListeVersionViewModel(this, x)).OrderBy(x => x.VisiVersion).ToList();
            if (!liste.Any())
            {
                liste.Add(new ElementListeVersionViewModel(this, _VisiteMoteur));
            }
            liste.ForEach(x => x.VisiteEstSupprimable = false);
            Versions = new ObservableCollection<ElementListeVersionViewModel>(liste);

        }

        /// <summary>
        /// The engine chooses the equipment numbers, and they are resolved without a room. Each
        /// number must be a key of Criteres, or the lookup in GetCriteres fails.
        /// </summary>
        public IEnumerable<IInfoCritere> GetCriteresEquipements()
        {
            int[] equipements = InstanceMoteur.GetCriteresEquipements();
            return GetCriteres(null, equipements.ToList());
        }

        /// <summary>
        /// Works like GetCriteresEquipements for the engine's service numbers. Both lists feed the
        /// tab chapters and the completion indicators.
        /// </summary>
        public IEnumerable<IInfoCritere> GetCriteresServices()
        {
            int[] equipements = InstanceMoteur.GetCriteresServices();
            return GetCriteres(null, equipements.ToList());
        }


        #endregion

        #region Surfaces

        /// <summary>
        /// Replaces the placeholder token in the engine's label for criterion 27 with the stored
        /// capacity, so capacity 6 puts 6 in place of the token. Starting from the engine text each
        /// time keeps repeated calls from stacking. With no capacity the label is left unchanged.
        /// </summary>
        public void InitLibellesSuivantCapacite()
        {
            if (QGen_Capacites.Resultat.HasValue)
            {
                //Mise à jour du libellé du critère 27 "Surface habitable minimum" suite à saisie du nombre de couchages du logement.
                C027.LibelleCourt = InstanceMoteur.RechercherCritere(27).LibelleCourt.Replace("#NNN#", QGen_Capacites.Resultat.Value.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Goes through the IsSuiviAdminVisible setter, which hides the other tabs before showing
        /// the admin one.
        /// </summary>
        public void InitPartieViewModel()
        {
            IsSuiviAdminVisible = true;
        }

        /// <summary>
        /// Charge les chapitres d'une piece
        /// </summary>
        /// <param name="criteres"></param>
        /// <param name="piece"></param>
        public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece)
        {
            // Builds one chapter for each distinct pair of Chapitre and NumeroChapitre, in the
            // order first met, then attaches criteria by chapter number alone. Every item must be
            // a CritereViewModel, and the room must be a PieceViewModel, because the result is
            // written to its ListeChapitres. For example, criteria in chapters 2, 1 and 2 give
            // chapter 2 then chapter 1, with two criteria under chapter 2.
            List<ChapitreViewModel> listeChapitres = new List<ChapitreViewModel>();
            PieceViewModel pieceVM = piece as PieceViewModel;

            criteres.Select(x => (x.Critere.Chapitre, x.Critere.NumeroChapitre)).Distinct().ToList().ForEach(x =>
            {
                listeChapitres.Add(new ChapitreViewModel(pieceVM, this) { Libelle = x.Chapitre, NumeroChapitre = x.NumeroChapitre });
            });
            listeChapitres.ForEach(x =>
            {
                x.ListeCriteres = new List<CritereViewModel>();
                criteres
                    .Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre)
                    .ForEach(c => x.ListeCriteres.Add((CritereViewModel)c));
            });

            pieceVM.ListeChapitres = new ObservableCollection<ChapitreViewModel>(listeChapitres);
        }


        #endregion

        #region Infos sur la visite

        /// <summary>
        /// Wraps the engine visit for display and serialization. InitDonnees creates it, so it is
        /// null before that call and is replaced on each reload. Visite exposes it as IVisite.
        /// </summary>
        public VisiteViewModel _visiteViewModel { get; set; }

        #endregion

        #region Critères

        #region BasiquesCommuns

        /// <summary>
        /// 000 : champs composé de résultats
        /// </summary>
        public CritereCompositeOuiNonViewModel C000 { get; set; }

        /// <summary>
        /// 001 : surface de référence - obligatoire
        /// </summary>
        public CritereSurfaceViewModel C001 { get; set; }

        /// <summary>
        /// 002 : surface de référence + 25% - possible
        /// </summary>
        public CritereSurfaceViewModel C002 { get; set; }
        /// <summary>
        /// 003 : surface de référence + 50% - possible
        /// </summary>
        public CritereSurfaceViewModel C003 { get; set; }

        /// <summary>
        /// 004 : surface de référence + 75% - possible
        /// </summary>
        public CritereSurfaceViewModel C004 { get; set; }

        /// <summary>
        /// 005 : surface de référence + 100% - possible
        /// </summary>
        public CritereSurfaceViewModel C005 { get; set; }

        /// <summary>
        /// 006 : Linge de maison - obligatoire
        /// </summary>
        public CritereCommunOuiNonViewModel C006 { get; set; }

        /// <summary>
        /// 007 : Etat courant des revêtements de murs et plafonds - obligatoire
        /// </summary>
        public CritereCommunOuiNonViewModel C007 { get; set; }

        /// <summary>
        /// 008 : Espace pour le rangement du linge - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C008 { get; set; }

        /// <summary>
        /// 009 : Volets - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C009 { get; set; }

        /// <summary>
        /// 00A : Les cuillères à soupe ou couverts de service - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C00A { get; set; }

        /// <summary>
        /// 00B : Les pelles à poisson ou spatule - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C00B { get; set; }

        /// <summary>
        /// 00C : Les escalopes - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C00C { get; set; }

        /// <summary>
        /// 00D : Les truelles à gâteau - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C00D { get; set; }

        /// <summary>
        /// 00D bis : Les truelles à gâteau - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C00E { get; set; }

        /// <summary>
        /// 010 : Les stores intérieurs occultants - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C010 { get; set; }

        /// <summary>
        /// 011 : Espace de préparation de l’alimentation - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C011 { get; set; }

        /// <summary>
        /// 012 : Les appareils électriques dans le séjour ou la pièce d’écoute de radio, de télévision ou d’information - possible
        /// </summary>
        public CritereOuiNonViewModel C012 { get; set; }

        /// <summary>
        /// 013 : Plafonnier lumineux ou simple filaire avec cache - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C013 { get; set; }

        /// <summary>
        /// 014 : Table ou meuble bas dans le séjour - possible
        /// </summary>
        public CritereOuiNonViewModel C014 { get; set; }

        /// <summary>
        /// 015 : Eclairage de cuisine - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C015 { get; set; }

        /// <summary>
        /// 016 : La prise de raccordement au téléviseur dans le séjour - possible
        /// </summary>
        public CritereOuiNonViewModel C016 { get; set; }

        /// <summary>
        /// 017 : Literie de la dimension des lits déclarés sur la DME -obligatoire
        /// </summary>
        public CritereCommunOuiNonViewModel C017 { get; set; }

        /// <summary>
        /// 018 : Matelas de protection literie sous drap housse - obligatoire
        /// </summary>
        public CritereCommunOuiNonViewModel C018 { get; set; }

        /// <summary>
        /// 019 : Espace pour le rangement des vêtements - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C019 { get; set; }

        /// <summary>
        /// 020 : Oreillers - obligatoire
        /// </summary>
        public CritereCommunOuiNonViewModel C020 { get; set; }

        /// <summary>
        /// 021 : Produits d’entretien ou équipements équivalents - obligatoire
        /// </summary>
        public CritereOuiNonViewModel C021 { get; set; }

        /// <summary>
        /// 022 : Aération des pièces privatives - obligatoire - cat. 2
        /// </summary>
        public CritereOuiNonViewModel C022 { get; set; }

        /// <summary>
        /// 023 : Meublé conforme aux critères déclarés en mairie - obligatoire - cat.3&6
        /// </summary>
        public CritereOuiNonViewModel C023 { get; set; }

        /// <summary>
        /// 024 : Eclairage naturel - dim. pièce principale - obligatoire - cat.3
        /// </summary>
        public CritereOuiNonViewModel C024 { get; set; }

        /// <summary>
        /// 025 : composite de lavabo ou douche ou baignoire - cat.3 & 4
        /// </summary>
        public CritereCompositeOuiNonViewModel C025 { get; set; }

        /// <summary>
        /// 026 : Matériel électronique déclaré dans la DME - obligatoire
        /// </summary>
        public CritereCommunOuiNonViewModel C026 { get; set; }

        /// <summary>
        /// 027 : Surface habitable minimum - obligatoire
        /// </summary>
        public CritereCommunOuiNonViewModel C027 { get; set; }

        /// <summary>
        /// 028 : Ascenseur - si étage > 3  - obligatoire - cat.2
        /// </summary>
        public CritereOuiNonViewModel C028 { get; set; }
        /// <summary>
        /// 029 : Coin-repas avec deux chaises ou 1 banc - possible - cat.2
        /// </summary>
        public CritereOuiNonViewModel C029 { get; set; }
        /// <summary>
        /// 030 : service de table pour 2 personnes - obligatoire - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C030 { get; set; }
        /// <summary>
        /// 031 : Décoration générale intérieure - obligatoire - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C031 { get; set; }
        /// <summary>
        /// 032 : Eclairage général de la partie sommeil - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C032 { get; set; }
        /// <summary>
        /// 033 : Rapport surface des fenêtres/sol - obligatoire - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C033 { get; set; }
        /// <summary>
        /// 034 : Eclairage général des pièces hor sommeil - obligatoire - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C034 { get; set; }
        /// <summary>
        /// 035 : Présence d’une fenêtre dans les pièces hors sommeil - obligatoire - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C035 { get; set; }
        /// <summary>
        /// 036 : stayles ou volets roulants - obligatoire - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C036 { get; set; }
        /// <summary>
        /// 037 : Deux salles de bains séparées - obligatoire - cat.4
        /// </summary>
        public CritereOuiNonViewModel C037 { get; set; }
        /// <summary>
        /// 038 : composite lavabo ou douche ou baignoire - cat.4
        /// </summary>
        public CritereCompositeOuiNonViewModel C038 { get; set; }
        /// <summary>
        /// 039 : Vaisselle ou équivalent - obligatoire - cat.2
        /// </summary>
        public CritereCommunOuiNonViewModel C039 { get; set; }
        /// <summary>
        /// 040 : composition :
        /// - séjour, salle de bains, cuisine, entrée
        /// - séjour, salle de bains, cuisine, entrée séparate
        /// - séjour, cuisine, entrée, 2 chambres, salle de bains
        /// - séjour, cuisine, entrée, 2 chambres, 2 salles de bains
        /// </summary>
        public CritereOuiNonViewModel C040 { get; set; }
        /// <summary>
        /// 041 : composite 2 salles de bains distinctes - cat.4
        /// </summary>
        public CritereCompositeOuiNonViewModel C041 { get; set; }
        /// <summary>
        /// 042 : Un appareil électroménager habituel des particuliers - obligatoire cat.3
        /// </summary>
        public CritereCommunOuiNonViewModel C042 { get; set; }
        /// <summary>
        /// 043 : Le canapé-lit grand standing  - possible - cat.5
        /// </summary>
        public CritereCommunOuiNonViewModel C043 { get; set; }
        /// <summary>
        /// 044 : Appareil multifonctions - possible - cat.5
        /// </summary>
        public CritereCommunOuiNonViewModel C044 { get; set; }
        /// <summary>
        /// 045 : Tapis épais - possible - cat.5
        /// </summary>
        public CritereCommunOuiNonViewModel C045 { get; set; }
        /// <summary>
        /// 046 : Lampes de chevet - possible - cat.5
        /// </summary>
        public CritereCommunOuiNonViewModel C046 { get; set; }
        /// <summary>
        /// 047 : Le seau et les gants de vaisselle - obligatoire - cat.5
        /// </summary>
        public CritereCommunOuiNonViewModel C047 { get; set; }
        /// <summary>
        /// 048 : Table de cuisson - possible - cat.5
        /// </summary>
        public CritereCommunOuiNonViewModel C048 { get; set; }
        /// <summary>
        /// 049 : Lavabo ou douche dans la chambre - obligatoire - cat.5
        /// </summary>
        public CritereCommunOuiNonViewModel C049 { get; set; }
        /// <summary>
        /// 050 : Au moins un appareil électronique ou multimédia complémentaire type ordinateur - possible cat.4&5
        /// </summary>
        public CritereOuiNonViewModel C050 { get; set; }
        /// <summary>
        /// 051 : Plaque électriques ou à gaz à au moins deux foyers - obligatoire - cat.1
        /// </summary>
        public CritereComboViewModel C051 { get; set; }
        /// <summary>
        /// 052 : Réfrigérateur sauf cat.1 - obligatoire - cat.1
        /// </summary>
        public CritereOuiNonViewModel C052 { get; set; }
        /// <summary>
        /// 053 : micro-ondes ou gril - obligatoire - cat.1
        /// </summary>
        public CritereOuiNonViewModel C053 { get; set; }
        /// <summary>
        /// 054 : Electroménager complémentaire - possible - cat.1
        /// </summary>
        public CritereOuiNonViewModel C054 { get; set; }
        /// <summary>
        /// 055 : Douchette spéciale le lavage des cheveux - cat.2
        /// </summary>
        public CritereOuiNonViewModel C055 { get; set; }
        /// <summary>
        /// 056 : stayle ou volet continu ou occultant dans les chambres - possible - cat.2
        /// </summary>
        public CritereOuiNonViewModel C056 { get; set; }
        /// <summary>
        /// 057 : Vaisselle, couverts ou équivalents (cat. - obligatoire - cat.2
        /// </summary>
        public CritereCompositeOuiNonViewModel C057 { get; set; }
        /// <summary>
        /// 058 : Ustensiles de cuisine - obligatoire - cat.2
        /// </summary>
        public CritereCompositeOuiNonViewModel C058 { get; set; }
        /// <summary>
        /// 059 : Électroménager (sauf cat.1) - obligatoire - cat.2
        /// </summary>
        public CritereOuiNonViewModel C059 { get; set; }
        /// <summary>
        /// 060 : Vaisselle ou équivalent - obligatoire - cat.3
        /// </summary>
        public CritereOuiNonViewModel C060 { get; set; }
        /// <summary>
        /// 061 : Électroménager - obligatoire - cat.3
        /// </summary>
        public CritereOuiNonViewModel C061 { get; set; }
        /// <summary>
        /// 062 : Literie - obligatoire - cat.3
        /// </summary>
        public CritereOuiNonViewModel C062 { get; set; }
        /// <summary>
        /// 063 : Plaque électrique ou à gaz - obligatoire - cat.4
        /// </summary>
        public CritereOuiNonViewModel C063 { get; set; }
        /// <summary>
        /// 064 : Caftetière ou équivalent - possible - cat.4
        /// </summary>
        public CritereOuiNonViewModel C064 { get; set; }

        /// <summary>
        /// 065 : Service de table pour 2 personnes - cat.3
        /// </summary>
        public CritereOuiNonViewModel C065 { get; set; }

        /// <summary>
        /// 066 : Service à thé ou à café pour 2 personnes - cat.3
        /// </summary>
        public CritereOuiNonViewModel C066 { get; set; }

        /// <summary>
        /// 067 : Verrerie - cat.3
        /// </summary>
        public CritereOuiNonViewModel C067 { get; set; }

        /// <summary>
        /// 068 : Service pour apéritif - cat.3
        /// </summary>
        public CritereOuiNonViewModel C068 { get; set; }

        /// <summary>
        /// 069 : Service à liqueur - cat.3
        /// </summary>
        public CritereOuiNonViewModel C069 { get; set; }

        /// <summary>
        /// 070 : Ustensiles de cuisine - cat.4
        /// </summary>
        public CritereOuiNonViewModel C070 { get; set; }

        /// <summary>
        /// 071 : Serviettes de toilette (grandes) - cat.4
        /// </summary>
        public CritereOuiNonViewModel C071 { get; set; }

        /// <summary>
        /// 072 : Serviettes de toilette (grandes) - cat . 5
        /// </summary>
        public CritereOuiNonViewModel C072 { get; set; }

        /// <summary>
        /// 073 : Service de table pour 2 personnes - cat.5
        /// </summary>
        public CritereOuiNonViewModel C073 { get; set; }

        /// <summary>
        /// 074 : Service de thé ou à café pour 2 personnes - cat.5
        /// </summary>
        public CritereOuiNonViewModel C074 { get; set; }

        /// <summary>
        /// 075 : Vaisselle - cat.5
        /// </summary>
        public CritereOuiNonViewModel C075 { get; set; }

        /// <summary>
        /// 076 : Verrerie - cat.5
        /// </summary>
        public CritereOuiNonViewModel C076 { get; set; }

        /// <summary>
        /// 077 : Ustensiles de cuisine  - cat.5
        /// </summary>
        public CritereOuiNonViewModel C077 { get; set; }

        /// <summary>
        /// 078 : Balance de cuisine - possible
        /// </summary>
        public CritereOuiNonViewModel C078 { get; set; }

        /// <summary>
        /// 079 : Serviettes de toilette (petites) - cat.5
        /// </summary>
        public CritereOuiNonViewModel C079 { get; set; }

        /// <summary>
        /// 080 : Gros électroménager
        /// </summary>
        public CritereOuiNonViewModel C080 { get; set; }

        /// <summary>
        /// 081 : Etat de propreté - cat.5
        /// </summary>
        public CritereCommunEtatPropreteViewModel C081 { get; set; }
        /// <summary>
        /// 082 : Etat de propreté - cat.4
        /// </summary>
        public CritereCommunEtatPropreteViewModel C082 { get; set; }
        /// <summary>
        /// 083 : Etat de propreté - cat.3
        /// </summary>
        public CritereCommunEtatPropreteViewModel C083 { get; set; }
        /// <summary>
        /// 084 : Etat de propreté - cat.2
        /// </summary>
        public CritereCommunEtatPropreteViewModel C084 { get; set; }
        /// <summary>
        /// 085 : Etat de propreté - cat.1
        /// </summary>
        public CritereEtatPropreteViewModel C085 { get; set; }

        /// <summary>
        /// 086 : Le meublé ou l’immeuble est situé dans une zone surexposée au bruit
        /// </summary>
        public CritereOuiNonViewModel C086 { get; set; }
        /// <summary>
        /// 087 : Les postes de télévision sont équipés d’une prise de télé/radio 
        /// </summary>
        public CritereOuiNonViewModel C087 { get; set; }

        /// <summary>
        /// 088 : Les postes de télévision sont équipés d’une prise pour raccordement à Internet spécifique
        /// </summary>
        public CritereOuiNonViewModel C088 { get; set; }

        /// <summary>
        /// 089 : Le téléphone du meublé est une ligne fixe
        /// </summary>
        public CritereOuiNonViewModel C089 { get; set; }

        /// <summary>
        /// 090 : Protections des prises électriques accessibles aux enfants   
        /// </summary>
        public CritereOuiNonViewModel C090 { get; set; }

        /// <summary>
        /// 091 : Raccordement au tout à l’égout pour les remous
        /// </summary>
        public CritereOuiNonViewModel C091 { get; set; }

        /// <summary>
        /// 092 : Les cuillères à café sont équivalentes à celles des cats.2, 3, 4 & 5
        /// </summary>
        public CritereOuiNonViewModel C092 { get; set; }

        /// <summary>
        /// 093 : L’espace séjour est équipé d’un coin salon pour au moins 3 personnes
        /// </summary>
        public CritereOuiNonViewModel C093 { get; set; }

        /// <summary>
        /// 094 : L’espace séjour est équipé d’une table ainsi que des sièges correspondant au nombre de couchages
        /// </summary>
        public CritereOuiNonViewModel C094 { get; set; }

        /// <summary>
        /// 095 : L’espace nuit peut être isolé  phoniquement de la partie séjour pour les immeubles collectifs
        /// </summary>
        public CritereOuiNonViewModel C095 { get; set; }

        /// <summary>
        /// 096 : Pour les chambres accessibles depuis le séjour, un système de volet ou stayle ou rideaux unis occultants est installé coté bruit
        /// </summary>
        public CritereOuiNonViewModel C096 { get; set; }

        /// <summary>
        /// 097 : La chambre principale comprend au moins trois ou quatre emplacements de rangement pour le linge et les vêtements
        /// </summary>
        public CritereOuiNonViewModel C097 { get; set; }

        /// <summary>
        /// 098 : L’espace nuit est équipé au minimum d’une armoire à deux portes ou d’une penderie pour les cat.1 & 2 ou d’une armoire à deux portes ou penderie par personne pour les cats.3, 4 & 5
        /// </summary>
        public CritereOuiNonViewModel C098 { get; set; }

        /// <summary>
        /// 099 : Les rideaux sont en stay cat.1, surpiqués ou doublés cat.2 ou cintrés cat.3 à 5
        /// </summary>
        public CritereOuiNonViewModel C099 { get; set; }

        /// <summary>
        /// 100 : Le linge de toilette est de la dimension suivante, sauf cat.3 & 4 : 400 x 550 minimum (de préférence 500 x 750)
        /// </summary>
        public CritereOuiNonViewModel C100 { get; set; }

        /// <summary>
        /// 101 : Les cuillères à soupe ou couverts de service sont en inox ou argenté sauf cat.4 et inox sauf cat.3
        /// </summary>
        public CritereOuiNonViewModel C101 { get; set; }

        /// <summary>
        /// 102 : L’espace cuisine ou le coin cuisine comprend une cuisinière ou un réchaud mono plaque gaz
        /// </summary>
        public CritereOuiNonViewModel C102 { get; set; }

        /// <summary>
        /// 103 : L’espace cuisine ou le coin cuisine comprend : un réfrigérateur, un four à micro-ondes, un four à chaleur tournante ou puissante cat.2, un micro-ondes cat.1 ou les deux pour les cats.3, 4 & 5, un lave vaisselle pour les cats.3, 4 & 5
        /// </summary>
        public CritereOuiNonViewModel C103 { get; set; }

        /// <summary>
        /// 104 : Le nombre de couverts de la vaisselle est conforme aux indications du tableau pour les nombres de couchages indiqués sur la DME
        /// </summary>
        public CritereOuiNonViewModel C104 { get; set; }

        /// <summary>
        /// 105 : L’espace cuisine est équipé en cat.2 d’un éclairage général et d’au moins deux ou trois points lumineux situés au dessus de l’évier et de la plaque de cuisson avec tous les équipements électriques qui lui sont liés
        /// </summary>
        public CritereOuiNonViewModel C105 { get; set; }

        /// <summary>
        /// 106 : Les poignées de portes et fenêtres doivent être de type rotatif ou anti-pince doigt
        /// </summary>
        public CritereOuiNonViewModel C106 { get; set; }

        /// <summary>
        /// 107 : Les sols des cuisines et salles de bains sont avec remontées murales et équipés d’un dispositif d’écoulement des eaux
        /// </summary>
        public CritereOuiNonViewModel C107 { get; set; }

        /// <summary>
        /// 108 : Un réfrigérateur te type fermé est installé accessible sans bouger à l’occupant sauf cat.1
        /// </summary>
        public CritereOuiNonViewModel C108 { get; set; }

        /// <summary>
        /// 109 : Le tableau général d’électricité comprend un différentiel 30mA et des disjoncteurs adaptés aux intensités du logement
        /// </summary>
        public CritereOuiNonViewModel C109 { get; set; }

        /// <summary>
        /// 110 : Le lave vaisselle comprend un cycle de lavage avec eau chaude
        /// </summary>
        public CritereOuiNonViewModel C110 { get; set; }

        /// <summary>
        /// 111 : Le climatiseur ou le plafond climatiseur doit disposer du certificat de mise en froid
        /// </summary>
        public CritereOuiNonViewModel C111 { get; set; }

        /// <summary>
        /// 112 : sur les DVD un double click déclenche la lecture du DVD
        /// </summary>
        public CritereOuiNonViewModel C112 { get; set; }

        #endregion

        #region General

        /// <summary>
        /// Catégorie (1 à 5)
        /// </summary>
        public int Categorie => _categorie;

        /// <summary>
        /// Counts exposed through IResultat. They are plain auto-properties, so the view is not
        /// notified when they change.
        /// </summary>
        public int NbCriteresObligatoires { get; set; }
        public int NbCriteresObligatoiresPossibles { get; set; }
        public int NbCriteresOptionnelsPossibles { get; set; }
        public int NbCriteresOptionnels { get; set; }

        public bool AvecNotification { get; set; }

        /// <summary>
        /// The point totals raise change notifications only when the value actually differs.
        /// </summary>
        public int NbPointsOptionnels
        {
            get => _NbPointsOptionnels; set
            {
                if (_NbPointsOptionnels != value)
                {
                    SetProperty(ref _NbPointsOptionnels, value);
                }
            }
        }
        private int _NbPointsOptionnels;


        public int NbPointsObligatoires
        {
            get => _NbPointsObligatoires; set
            {
                if (_NbPointsObligatoires != value)
                {
                    SetProperty(ref _NbPointsObligatoires, value);
                }
            }
        }

        private int _NbPointsObligatoires;

        public int NbPointsObligatoiresPossibles
        {
            get => _NbPointsObligatoiresPossibles; set
            {
                if (_NbPointsObligatoiresPossibles != value)
                {
                    SetProperty(ref _NbPointsObligatoiresPossibles, value);
                }
            }
        }

        private int _NbPointsObligatoiresPossibles;

        public int NbPointsOptionnelsPossibles
        {
            get => _NbPointsOptionnelsPossibles; set
            {
                SetProperty(ref _NbPointsOptionnelsPossibles, value);
            }
        }
        private int _NbPointsOptionnelsPossibles;

        /// <summary>
        /// liste des pièces
        /// </summary>
        public List<IPiece> Pieces
        {
            // The setter raises only when a new list reference is assigned. An in-place Add, as in
            // AjouterPiece, raises nothing, so GeneraliteAjoutPiece builds a copy and assigns it.
            get => _pieces;
            set
            {
                if (_pieces != value)
                {
                    SetProperty(ref _pieces, value);
                }
            }
        }
        private List<IPiece> _pieces;
        /// <summary>
        /// Liste des versions d'une visite
        /// </summary>
        public ObservableCollection<ElementListeVersionViewModel> Versions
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
        private ObservableCollection<ElementListeVersionViewModel> _versions;


        /// <summary>
        /// Liste des critères à afficher
        /// </summary>
        public List<QuestionOuiNonViewModel> ListeQuestionsCriteres
        {
            get => _ListeQuestionsCriteres;
            set
            {
                if (_ListeQuestionsCriteres != value)
                {
                    SetProperty(ref _ListeQuestionsCriteres, value);
                    this.RaisePropertyChangedWithTrace(() => ListeQuestionsCriteres);
                }
            }
        }
        private List<QuestionOuiNonViewModel> _ListeQuestionsCriteres;

        #endregion

        #region Generalités

        /// <summary>
        /// Generalities questions created by InitQuestionModel. Generalites_Capacite, the
        /// dwelling-type flags and Generalites_EtageSelectionne read and write their Resultat.
        /// </summary>
        public QuestionNoteViewModel QGen_Capacites { get; set; }
        public QuestionNoteViewModel QGen_Etage { get; set; }
        public QuestionNoteViewModel QGen_NombrePiecesHabitables { get; set; }
        public QuestionEnumViewModel<eTypeLogement> QGen_TypeLogement { get; set; }

        #endregion

        #region _Questions

        /// <summary>
        /// Ascenseur ou monte-charge d’origine obligatoire (cats.1 et 2) uniquement si le plus bas des appartements mis en location est situé dans une partie surélevée du bâtiment
        /// 06 uniquement si si 28 > 3
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteAscenseur
        {
            // Each QPart setter also refreshes Generalites_Indicateur, so assigning a different
            // question object updates the generalities icon.
            get => _QPart_ContrainteAscenseur;
            set
            {
                if (_QPart_ContrainteAscenseur != value)
                {
                    SetProperty(ref _QPart_ContrainteAscenseur, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_ContrainteAscenseur;
        /// <summary>
        /// L’espace de stationnement pour automobile est réalisé sans contrainte locale ou architecturale clairement démontrée, à proximité immédiate de l’appartement (obligatoire sauf catégorie 5).Si contrainte locale : une place proche non privative est exigée
        /// 07 uniquement si sauf cat5
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteParkingProximite
        {
            get => _QPart_ContrainteParkingProximite;
            set
            {
                if (_QPart_ContrainteParkingProximite != value)
                {
                    SetProperty(ref _QPart_ContrainteParkingProximite, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_ContrainteParkingProximite;
        /// <summary>
        /// L’espace de stationnement pour automobile est réalisé sans contrainte locale ou architecturale clairement démontrée, à proximité immédiate de l’appartement (obligatoire sauf catégorie 5)
        /// 08 uniquement si sauf cat5
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteParkingPrivatif
        {
            get => _QPart_ContrainteParkingPrivatif;
            set
            {
                if (_QPart_ContrainteParkingPrivatif != value)
                {
                    SetProperty(ref _QPart_ContrainteParkingPrivatif, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_ContrainteParkingPrivatif;
        /// <summary>
        /// Tri sélectif
        /// </summary>
        public QuestionOuiNonViewModel QPart_TriSelectif
        {
            get => _QPart_TriSelectif;
            set
            {
                if (_QPart_TriSelectif != value)
                {
                    SetProperty(ref _QPart_TriSelectif, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_TriSelectif;
        /// <summary>
        /// Une impossibilité technique rend l’accès à Internet haut débit impossible
        /// 9 si visite PC
        /// </summary>
        public QuestionOuiNonViewModel QPart_AccesInternet
        {
            get => _QPart_AccesInternet;
            set
            {
                if (_QPart_AccesInternet != value)
                {
                    SetProperty(ref _QPart_AccesInternet, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_AccesInternet;
        /// <summary>
        /// Le logement est-il équipé pour l’accueil des personnes handicapées ?
        /// </summary>
        public QuestionOuiNonViewModel QPart_Handicap
        {
            get => _QPart_Handicap;
            set
            {
                if (_QPart_Handicap != value)
                {
                    SetProperty(ref _QPart_Handicap, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_Handicap;
        /// <summary>
        /// logement comprend-il un espace séjour ?
        /// </summary>
        public QuestionOuiNonViewModel QPart_Sejour
        {
            get => _QPart_Sejour;
            set
            {
                if (_QPart_Sejour != value)
                {
                    SetProperty(ref _QPart_Sejour, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_Sejour;
        /// <summary>
        /// Le meublé est-il soumis à des contraintes locales pour les double vitrages (obligatoire pour les catégories 1 & 5)
        /// </summary>
        public QuestionOuiNonViewModel QPart_ContrainteDoubleVitrage
        {
            get => _QPart_ContrainteDoubleVitrage;
            set
            {
                if (_QPart_ContrainteDoubleVitrage != value)
                {
                    SetProperty(ref _QPart_ContrainteDoubleVitrage, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_ContrainteDoubleVitrage;
        public QuestionOuiNonViewModel QPart_ContrainteAltitude
        {
            get => _QPart_ContrainteAltitude;
            set
            {
                if (_QPart_ContrainteAltitude != value)
                {
                    SetProperty(ref _QPart_ContrainteAltitude, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }
        private QuestionOuiNonViewModel _QPart_ContrainteAltitude;
        private QuestionOuiNonViewModel _QPart_DOMTOM;
        /// <summary>
        /// Le meublé est-il situé dans les DOM-TOM
        /// </summary>
        public QuestionOuiNonViewModel QPart_DOMTOM
        {
            get => _QPart_DOMTOM;
            set
            {
                if (_QPart_DOMTOM != value)
                {
                    SetProperty(ref _QPart_DOMTOM, value);
                    this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
                }
            }
        }

        #endregion

        #region Surfaces

        /// <summary>
        /// The surface properties store nothing themselves and read and write the Valeur of C001 to
        /// C005, so those criteria must exist before binding. Only SurfaceReference skips unchanged
        /// values, while the percentage variants always write and notify.
        /// </summary>
        public double? SurfaceReference
        {
            get => C001.Valeur;
            set
            {
                if (C001.Valeur != value)
                {
                    C001.Valeur = value;
                    this.RaisePropertyChangedWithTrace(() => SurfaceReference);
                }
            }
        }

        /// <summary>
        /// Plain backing values for the meublé, tolerance and habitable surfaces, not tied to any
        /// criterion.
        /// </summary>
        private double? _SurfaceMeuble;
        public double? SurfaceMeuble
        {
            get => _SurfaceMeuble;
            set
            {
                if (_SurfaceMeuble != value) SetProperty(ref _SurfaceMeuble, value);
            }
        }

        private double? _SurfaceReferenceAvecTolerance10;
        public double? SurfaceReferenceAvecTolerance10
        {
            get => _SurfaceReferenceAvecTolerance10;
            set
            {
                if (_SurfaceReferenceAvecTolerance10 != value) SetProperty(ref _SurfaceReferenceAvecTolerance10, value);
            }
        }

        private double? _SurfaceHabitable;
        public double? SurfaceHabitable
        {
            get => _SurfaceHabitable;
            set
            {
                if (_SurfaceHabitable != value) SetProperty(ref _SurfaceHabitable, value);
            }
        }

        public double? SurfaceReferencePlus100Pourcent
        {
            get => C005.Valeur;
            set
            {
                C005.Valeur = value;
                this.RaisePropertyChangedWithTrace(() => SurfaceReferencePlus100Pourcent);
            }
        }

        public double? SurfaceReferencePlus25Pourcent
        {
            get => C002.Valeur;
            set
            {
                C002.Valeur = value;
                this.RaisePropertyChangedWithTrace(() => SurfaceReferencePlus25Pourcent);
            }
        }

        public double? SurfaceReferencePlus50Pourcent
        {
            get => C003.Valeur;
            set
            {
                C003.Valeur = value;
                this.RaisePropertyChangedWithTrace(() => SurfaceReferencePlus50Pourcent);
            }
        }

        public double? SurfaceReferencePlus75Pourcent
        {
            get => C004.Valeur;
            set
            {
                C004.Valeur = value;
                this.RaisePropertyChangedWithTrace(() => SurfaceReferencePlus75Pourcent);
            }
        }

        #endregion

        #region Divers

        /// <summary>
        /// Returns the same object as _visiteViewModel, typed as IVisite. The indicators cast it
        /// back to VisiteViewModel.
        /// </summary>
        public IVisite Visite => _visiteViewModel;

        private Meuble _Meuble;
        /// <summary>
        /// InitDonnees takes this from the engine visit, and InitVersions and the version switch
        /// reuse it.
        /// </summary>
        public Meuble Meuble
        {
            get => _Meuble;
            set
            {
                if (_Meuble != value)
                {
                    SetProperty(ref _Meuble, value);
                }
            }
        }
        private CInfoCommune _Commune;
        public CInfoCommune Commune
        {
            get => _Commune;
            set
            {
                if (_Commune != value)
                {
                    SetProperty(ref _Commune, value);
                }
            }
        }


        /// <summary>
        /// Re-runs the engine visibility filter on every read and returns a new list each time.
        /// </summary>
        public List<IPiece> PiecesVisibles => PiecesVisible();

        #region Resultat

        /// <summary>
        /// Replays a change notification for every registered criterion and every question, then
        /// asks the engine for the overall result, so the result reflects all current values rather
        /// than only the last edit. It needs Criteres and Questions filled, which only happens in
        /// InitDonnees.
        /// </summary>
        public void ActualiserResultat()
        {
            // Notification des criteres
            foreach (KeyValuePair<int, IInfoCritere> item in Criteres)
            {
                InstanceMoteur.NotifierChangementCritere(item.Key, this, true, false);
            }
            // Notification des questions
            foreach (KeyValuePair<eQuestion, IInfoQuestion> item in Questions)
            {
                InstanceMoteur.NotifierChangementQuestion(item.Key, this);
            }
            InstanceMoteur.ActualiserResultat(this);
        }

        #endregion

        /// <summary>
        /// Snapshot of the registered criteria in dictionary order. C000 and its lettered parts are
        /// not included.
        /// </summary>
        public List<IInfoCritere> GetAllCriteres()
        {
            return Criteres.Select(x => x.Value).ToList();
        }

        /// <summary>
        /// Retourne la liste de criteres applicables à la pièce suivant l'extracteur
        /// </summary>
        /// <param name="piece"></param>
        /// <param name="extracteur"></param>
        /// <returns></returns>
        public List<IInfoCritere> GetCriteres(IPiece piece, List<int> extracteur)
        {
            // A null extractor gives an empty list. Numbers are processed in ascending order, so
            // 42, 7 and 13 give 7, 13, 42, and each must be a key of Criteres or the indexer
            // throws. A common criterion is replaced by its copy for the room, which receives the
            // shared engine Critere, and is skipped when the room has none. Other criteria are
            // returned as the single shared instance.
            if (extracteur == null) return new List<IInfoCritere>();
            List<IInfoCritere> criteres = new List<IInfoCritere>();
            foreach (int i in extracteur.OrderBy(i => i))
            {
                CritereViewModel infoCritere = (CritereViewModel)Criteres[i];
                if (infoCritere.EstCommun)
                {
                    CritereViewModel critereSurPiece = infoCritere.GetCriterePiece((PieceViewModel)piece);
                    if (critereSurPiece != null)
                    {
                        critereSurPiece.Critere = infoCritere.Critere;
                        criteres.Add(critereSurPiece);
                    }
                }
                else
                {
                    criteres.Add(infoCritere);
                }
            }
            return criteres;
        }

        /// <summary>
        /// Retourne la liste de criteres applicables à la pièce
        /// </summary>
        /// <param name="piece"></param>
        /// <returns></returns>
        public List<IInfoCritere> GetCriteres(IPiece piece)
        {
            // Null engine arrays count as empty. Union keeps first occurrences and drops
            // duplicates, so 81 and 7, then 7 and 13, then 13 give 81, 7, 13, which the overload
            // then sorts.
            int[] criteresCuisine = InstanceMoteur.GetCriteresEtatProprete(piece.Type);
            int[] criteresGeneraux = InstanceMoteur.GetCriteresGeneraux(piece);
            int[] criteresCNT = InstanceMoteur.GetCriteresSpecifiques(piece, this);
            int[] vide = new int[0];
            List<int> criteres = (criteresCuisine ?? vide).Union(criteresGeneraux ?? vide).Union(criteresCNT ?? vide).ToList();
            return GetCriteres(piece, criteres);
        }
        public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
        {
            // Registered numbers are found first. Otherwise only number 0 resolves, to C000 or to
            // the lettered part chosen by the suffix, and every other number gives null.
            if (!Criteres.ContainsKey(numeroCritere)) return GetSpecialCritere(numeroCritere, suffix);
            return Criteres[numeroCritere];
        }

        /// <summary>
        /// A criterion whose value type differs from TValue returns null because of the as cast.
        /// The fallback passes the suffix on, so C000 or one of its parts is returned.
        /// </summary>
        public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
        {
            if (Criteres.ContainsKey(numeroCritere)) return Criteres[numeroCritere] as IInfoCritere<TValue>;
            return GetSpecialCritere(numeroCritere, suffix) as IInfoCritere<TValue>;
        }

        public IInfoQuestion GetInfoQuestion(eQuestion type, string suffix = "")
        {
            // The suffix is accepted but not used, and a type that is not registered gives null.
            if (!Questions.ContainsKey(type)) return null;
            return Questions[type];
        }

        public IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            // A question whose value type differs from TValue gives null through the as cast.
            if (Questions.ContainsKey(typeQuestion)) return Questions[typeQuestion] as IInfoQuestion<TValue>;
            return null;
        }

        /// <summary>
        /// instanciation des critères
        /// </summary>
        public void InitCritereModel()
        {
            // gestion des critères exceptionnels
            #region Critère exceptionnels
            // composites
            C00A = new CritereOuiNonViewModel(0, this);
            C00B = new CritereOuiNonViewModel(0, this);
            C00C = new CritereOuiNonViewModel(0, this);
            C00D = new CritereOuiNonViewModel(0, this);
            C00D = new CritereOuiNonViewModel(0, this);
            C00E = new CritereOuiNonViewModel(0, this);
            // C000 is a composite over C00A to C00E, all numbered 0, and is obligatory whatever
            // the category, since InitCriteres never touches it. Each call creates new instances,
            // so ActualiserVisite starts from fresh objects.
            C000 = new CritereCompositeOuiNonViewModel(0, this, true, C00A, C00B, C00C, C00D, C00E) { Statut = eStatutCritere.Obligatoire };
            #endregion

            #region Critères communs
            C001 = new CritereSurfaceViewModel(001, this);
            C002 = new CritereSurfaceViewModel(002, this);
            C003 = new CritereSurfaceViewModel(003, this);
            C004 = new CritereSurfaceViewModel(004, this);
            C005 = new CritereSurfaceViewModel(005, this);
            C007 = new CritereCommunOuiNonViewModel(007, this, true);
            C082 = new CritereCommunEtatPropreteViewModel(82, this);
            C083 = new CritereCommunEtatPropreteViewModel(83, this);
            C006 = new CritereCommunOuiNonViewModel(006, this, true);  // mode de sélection multiple
            C020 = new CritereCommunOuiNonViewModel(020, this, true);
            C017 = new CritereCommunOuiNonViewModel(017, this, true);
            C026 = new CritereCommunOuiNonViewModel(026, this, true);
            C027 = new CritereCommunOuiNonViewModel(027, this, false);
            C011 = new CritereOuiNonViewModel(011, this);
            C012 = new CritereOuiNonViewModel(012, this);
            C014 = new CritereOuiNonViewModel(014, this);
            C015 = new CritereOuiNonViewModel(015, this);
            C028 = new CritereOuiNonViewModel(028, this);

            C050 = new CritereOuiNonViewModel(050, this);

            // C051 is a combo whose fixed choices pair a display label with a float value. The
            // list does not depend on the category.
            C051 = new CritereComboViewModel(051, this, new List<Tuple<string, float>> { Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3 (Gaz)", 2.9f), Tuple.Create("3 (Elect)", 2.91f), Tuple.Create("3 (Induc)", 3.0f), Tuple.Create("4 ou +", 4.0f) });
            C052 = new CritereOuiNonViewModel(052, this);
            C053 = new CritereOuiNonViewModel(053, this);
            C054 = new CritereOuiNonViewModel(054, this);
            C055 = new CritereOuiNonViewModel(055, this);
            C056 = new CritereOuiNonViewModel(056, this);
            // Created without sub-items, because InitDonnees assigns them once the category is
            // known.
            C057 = new CritereCompositeOuiNonViewModel(057, this, true);
            // This composite and the ones below get their sub-items here. Each sub-item is
            // numbered 0, which NotifierChangementCritere ignores, and has its number hidden.
            C058 = new CritereCompositeOuiNonViewModel(058, this, true,
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 saladier", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 plat allant au four", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 plat", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 2 casseroles", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 poêle", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 tire-bouchon", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 paire de ciseaux", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 couteau à pain", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 passoire", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 couvercle", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 essoreuse à salade", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 plat à tarte", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- 1 ouvre-boîte", AfficherNumero = false }
            );
            C059 = new CritereOuiNonViewModel(059, this);
            C060 = new CritereOuiNonViewModel(060, this);
            C061 = new CritereOuiNonViewModel(061, this);
            C062 = new CritereOuiNonViewModel(062, this);
            C063 = new CritereOuiNonViewModel(063, this);
            C064 = new CritereOuiNonViewModel(064, this);
            C085 = new CritereEtatPropreteViewModel(085, this);
            C018 = new CritereCommunOuiNonViewModel(018, this, true);  // mode de sélection multiple
            C030 = new CritereCommunOuiNonViewModel(030, this, true);  // mode de sélection multiple
            C031 = new CritereCommunOuiNonViewModel(031, this, true);  // mode de sélection multiple
            C032 = new CritereCommunOuiNonViewModel(032, this, true);  // mode de sélection multiple
            C033 = new CritereCommunOuiNonViewModel(033, this, true);  // mode de sélection multiple
            C034 = new CritereCommunOuiNonViewModel(034, this, true);  // mode de sélection multiple
            C035 = new CritereCommunOuiNonViewModel(035, this, true);  // mode de sélection multiple
            C036 = new CritereCommunOuiNonViewModel(036, this, true);  // mode de sélection multiple
            C084 = new CritereCommunEtatPropreteViewModel(084, this);
            C039 = new CritereCommunOuiNonViewModel(039, this, true);  // mode de sélection multiple
            C042 = new CritereCommunOuiNonViewModel(042, this, true);  // mode de sélection multiple
            C081 = new CritereCommunEtatPropreteViewModel(081, this);
            C043 = new CritereCommunOuiNonViewModel(043, this, true);  // mode de sélection multiple
            C044 = new CritereCommunOuiNonViewModel(044, this, true);  // mode de sélection multiple
            C045 = new CritereCommunOuiNonViewModel(045, this, true);  // mode de sélection multiple
            C046 = new CritereCommunOuiNonViewModel(046, this, true);  // mode de sélection multiple
            C047 = new CritereCommunOuiNonViewModel(047, this, true);  // mode de sélection multiple
            C048 = new CritereCommunOuiNonViewModel(048, this, true);  // mode de sélection multiple
            C049 = new CritereCommunOuiNonViewModel(049, this, false);
            C037 = new CritereOuiNonViewModel(037, this);

            C038 = new CritereCompositeOuiNonViewModel(038, this, true,
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- Lavabo avec eau chaude", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche", AfficherNumero = false }
            );
            C040 = new CritereOuiNonViewModel(040, this);

            C041 = new CritereCompositeOuiNonViewModel(041, this, true,
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- Lavabo avec eau chaude", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche", AfficherNumero = false }
            );
            C008 = new CritereOuiNonViewModel(008, this);
            C009 = new CritereOuiNonViewModel(009, this);
            C016 = new CritereOuiNonViewModel(016, this);
            C019 = new CritereOuiNonViewModel(019, this);
            C021 = new CritereOuiNonViewModel(021, this);
            C022 = new CritereOuiNonViewModel(022, this);
            C023 = new CritereOuiNonViewModel(023, this);
            C024 = new CritereOuiNonViewModel(024, this);

            C025 = new CritereCompositeOuiNonViewModel(025, this, true,
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- Seau et balai", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- Aspirateur ou équipement équivalent", AfficherNumero = false },
                new CritereOuiNonViewModel(0, this) { LibelleCourt = "- Fer et table à repasser", AfficherNumero = false }
            );
            C029 = new CritereOuiNonViewModel(029, this);
            C065 = new CritereOuiNonViewModel(065, this);
            C066 = new CritereOuiNonViewModel(066, this);
            C067 = new CritereOuiNonViewModel(067, this);
            C068 = new CritereOuiNonViewModel(068, this);
            C069 = new CritereOuiNonViewModel(069, this);
            C070 = new CritereOuiNonViewModel(070, this);
            C071 = new CritereOuiNonViewModel(071, this);
            C072 = new CritereOuiNonViewModel(072, this);
            C073 = new CritereOuiNonViewModel(073, this);
            C074 = new CritereOuiNonViewModel(074, this);
            C075 = new CritereOuiNonViewModel(075, this);
            C076 = new CritereOuiNonViewModel(076, this);
            C077 = new CritereOuiNonViewModel(077, this);
            C078 = new CritereOuiNonViewModel(078, this);
            C079 = new CritereOuiNonViewModel(079, this);
            C080 = new CritereOuiNonViewModel(080, this);
            C010 = new CritereOuiNonViewModel(010, this);
            C013 = new CritereOuiNonViewModel(013, this);
            C086 = new CritereOuiNonViewModel(086, this);
            C087 = new CritereOuiNonViewModel(087, this);
            C088 = new CritereOuiNonViewModel(088, this);
            C089 = new CritereOuiNonViewModel(089, this);
            C090 = new CritereOuiNonViewModel(090, this);
            C091 = new CritereOuiNonViewModel(091, this);
            C092 = new CritereOuiNonViewModel(092, this);
            C093 = new CritereOuiNonViewModel(093, this);
            C094 = new CritereOuiNonViewModel(094, this);
            C095 = new CritereOuiNonViewModel(095, this);
            C096 = new CritereOuiNonViewModel(096, this);
            C097 = new CritereOuiNonViewModel(097, this);
            C098 = new CritereOuiNonViewModel(098, this);
            C099 = new CritereOuiNonViewModel(099, this);
            C100 = new CritereOuiNonViewModel(100, this);
            C101 = new CritereOuiNonViewModel(101, this);
            C102 = new CritereOuiNonViewModel(102, this);
            C103 = new CritereOuiNonViewModel(103, this);
            C104 = new CritereOuiNonViewModel(104, this);
            C105 = new CritereOuiNonViewModel(105, this);
            C106 = new CritereOuiNonViewModel(106, this);
            C107 = new CritereOuiNonViewModel(107, this);
            C108 = new CritereOuiNonViewModel(108, this);
            C109 = new CritereOuiNonViewModel(109, this);
            C110 = new CritereOuiNonViewModel(110, this);
            C111 = new CritereOuiNonViewModel(111, this);
            C112 = new CritereOuiNonViewModel(112, this);
            #endregion
        }

        /// <summary>
        /// instanciation des questions
        /// </summary>
        public void InitQuestionModel()
        {
            // Creates the eight yes/no generality questions shown as a list and the four QGen
            // questions, and InitDonnees registers both. The list entries take precedence for
            // their types. Calling this again, as ActualiserVisite does, replaces the objects that
            // held the previous answers.
            ListeQuestionsCriteres = new List<QuestionOuiNonViewModel>
            {
                new QuestionOuiNonViewModel(eQuestion.QPart_DOMTOM, this,"Le meublé est-il situé dans les DOM-TOM"),
                new QuestionOuiNonViewModel(eQuestion.QPart_ContrainteAscenseur, this,"Le meublé est-il soumis à des contraintes locales ou architecturales pour les ascenseurs ?"),
                new QuestionOuiNonViewModel(eQuestion.QPart_ContrainteParkingProximite, this, "Le meublé est-il soumis à des contraintes locales pour les emplacements de parking à proximité ?"),
                new QuestionOuiNonViewModel(eQuestion.QPart_ContrainteParkingPrivatif, this,"Le meublé est-il soumis à des contraintes locales pour les emplacements de parking à proximité ?"),
                new QuestionOuiNonViewModel(eQuestion.QPart_AccesInternet, this, "Une impossibilité technique rend-t-elle l’accès à Internet haut débit impossible ?"),
                new QuestionOuiNonViewModel(eQuestion.QPart_Handicap, this,"Le logement est-il équipé pour l’accueil de personnes handicapées ?"),
                new QuestionOuiNonViewModel(eQuestion.QPart_TriSelectif, this, "Le tri sélectif a-t-il été mis en place par l’immeuble ou la commune ?"),
                new QuestionOuiNonViewModel(eQuestion.QPart_Sejour, this,"Le logement comprend-t-il un espace séjour ?")
            };

            QGen_NombrePiecesHabitables = new QuestionNoteViewModel(eQuestion.QGen_NombrePiecesHabitables, this);
            QGen_Capacites = new QuestionNoteViewModel(eQuestion.QGen_Capacites, this);
            QGen_TypeLogement = new QuestionEnumViewModel<eTypeLogement>(eQuestion.QGen_TypeLogement, this);
            QGen_Etage = new QuestionNoteViewModel(eQuestion.QGen_Etage, this);
        }

        public void NotifierChangementContenuVisite()
        {
            // Raises only FormulaireOK, so the admin form's validity is evaluated again.
            this.RaisePropertyChangedWithTrace(() => FormulaireOK);
        }

        /// <summary>
        /// Notifie le moteur pour signaler qu'une question a changé
        /// </summary>
        /// <param name="typeQuestion"></param>
        /// <param name="notifierVM"></param>
        public void NotifierChangementQuestion(eQuestion typeQuestion, bool notifierVM = true)
        {
            // Ignored until questions are registered and a category is set. A capacity change also
            // refreshes PiecesVisibles, which re-runs the engine filter on read. The completion
            // indicators are refreshed after the engine has handled the change.
            if (Questions.Count == 0 || Categorie == 0) return;
            if (typeQuestion == eQuestion.QGen_Capacites)
            {
                this.RaisePropertyChangedWithTrace(() => PiecesVisibles);
            }
            InstanceMoteur.NotifierChangementQuestion(typeQuestion, this);
            CheckCompletionGlobal();
        }
        public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
        {
            // Ignored before registration, with category 0, or for number 0, which covers C000,
            // its lettered parts and every composite sub-item.
            if (Criteres.Count == 0 || Categorie == 0 || numeroCritere == 0) return;
            InstanceMoteur.NotifierChangementCritere(numeroCritere, this, notifierVM, true);
            CheckCompletionGlobal();
        }
        public void NotifierChangementPiece(IPiece piece, bool changementTypePiece = false)
        {
            // A type change first attaches the room to the criteria its new type needs, and only
            // then is the engine told about the room.
            if (changementTypePiece) NotifierChangementTypePiece(piece);
            InstanceMoteur.NotifierChangementPiece(piece, this);
        }

        public void OnSousValeurChanged(int numero)
        {
            // A sub-value change on criterion 39 makes criterion 42 recompute, and
            // CalculerValeurCompositeReel counts checked items for 42. Other numbers do nothing
            // here.
            switch (numero)
            {
                case 39:
                    C042.OnSousValeurChanged();
                    break;
            }
        }

        public List<IPiece> PiecesVisible()
        {
            // Requires Pieces to be set, and keeps a room only when the engine says it is visible
            // for this result.
            return Pieces.Where(x => InstanceMoteur.EstVisible(x, this)).ToList();
        }
        public void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere)
        {
            // Replaces an existing entry or adds a new one, so a number never appears twice.
            if (Criteres.ContainsKey(numeroCritere))
            {
                Criteres[numeroCritere] = infoCritere;
                return;
            }
            Criteres.Add(numeroCritere, infoCritere);
        }
        public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion)
        {
            // Same replace-or-add rule as SetInfoCritere, keyed by question type.
            if (Questions.ContainsKey(typeQuestion))
            {
                Questions[typeQuestion] = infoQuestion;
                return;
            }
            Questions.Add(typeQuestion, infoQuestion);
        }

        #region Prvates method

        private IInfoCritere GetSpecialCritere(int numeroCritere, string suffix = "")
        {
            // Only number 0 maps. An empty suffix gives C000 and A to E give the matching part,
            // and any other number or suffix gives null.
            if (numeroCritere == 0)
            {
                switch (suffix)
                {
                    case "":
                        return C000;
                    case "A":
                        return C00A;
                    case "B":
                        return C00B;
                    case "C":
                        return C00C;
                    case "D":
                        return C00D;
                    case "E":
                        return C00E;
                }
            }
            return null;
        }

        private void NotifierChangementTypePiece(IPiece piece)
        {
            // Balconies get no criteria attached. For any other room, the room is added to every
            // registered criterion whose Numero is in the union of cleanliness, general and
            // specific numbers for it. The room then reloads its criteria before the engine is
            // notified. Every value in Criteres is cast to CritereViewModel here.
            if (piece.Type == eTypePiece.Balcon) return;
            int[] etatProprete = InstanceMoteur.GetCriteresEtatProprete(piece.Type);
            int[] criteresGeneraux = InstanceMoteur.GetCriteresGeneraux(piece);
            int[] criteresSpecifiques = InstanceMoteur.GetCriteresSpecifiques(piece, this);
            List<int> criteres = etatProprete.Union(criteresGeneraux).Union(criteresSpecifiques).ToArray().ToList();

            // Mise à jour des pieces des criteres concernés
            foreach (CritereViewModel critere in Criteres.Values)
            {
                CritereViewModel _c = critere;
                if (criteres.Any(i => i == _c.Numero))
                {
                    critere.AjouterPiece(piece);
                }
            }
            ((PieceViewModel)piece).LoadCriteres();
            InstanceMoteur.NotifierChangementTypePiece(piece, this);
        }

        /// <summary>
        /// Ajout d'une piece à la visite
        /// </summary>
        /// <param name="id">Id de la pièce</param>
        /// <returns></returns>
        public IPiece AjouterPiece(int id)
        {
            // Adds the caller's id to the current list in place, so Pieces raises no notification,
            // then handles the room as a type change so its criteria are attached.
            PieceViewModel pieceVM = new PieceViewModel(id, this);
            Pieces.Add(pieceVM);
            NotifierChangementPiece(pieceVM, true);
            return pieceVM;
        }

        /// <summary>
        /// notifie le moteur de recalculer toutes les categories --> reresh de tous les criteres et questions
        /// 1. Nouvelle catégorie
        /// 2. Modification des pieces
        /// </summary>
        private void NotifierChangementClassement()
        {
            // The category comes from the newly stored requested classification, and a null value
            // gives 1, so picking the blank choice resets to category 1. Statuses are then reset
            // for that category and the full result is recomputed before the EstClassement flags
            // are refreshed.
            _categorie = this.LaVisite.VisiClassementDemande.GetValueOrDefault(1);
            InitCriteres();
            ActualiserResultat();
            this.RaisePropertyChangedWithTrace(() => EstClassement1);
            this.RaisePropertyChangedWithTrace(() => EstClassement2);
            this.RaisePropertyChangedWithTrace(() => EstClassement3);
            this.RaisePropertyChangedWithTrace(() => EstClassement4);
            this.RaisePropertyChangedWithTrace(() => EstClassement5);
        }
        #endregion

        #endregion

        #region VisiteViewModel

        /// <summary>
        /// These flags are cumulative. Category 3 makes EstClassement1 to EstClassement3 true and
        /// EstClassement4 and EstClassement5 false.
        /// </summary>
        public bool EstClassement1 => Categorie >= 1;
        public bool EstClassement2 => Categorie >= 2;
        public bool EstClassement3 => Categorie >= 3;
        public bool EstClassement4 => Categorie >= 4;
        public bool EstClassement5 => Categorie >= 5;

        /// <summary>
        /// Critere en cours de traitement pour le Modal partagée (saisie de commentaire et consultation de l'aide
        /// </summary>
        public CritereViewModel CurrentCritereViewModel
        {
            get => _CurrentCritereViewModel;
            set
            {
                if (_CurrentCritereViewModel != value)
                {
                    SetProperty(ref _CurrentCritereViewModel, value);
                }
            }
        }
        private CritereViewModel _CurrentCritereViewModel;

        #region Affichage dynamique view

        /// <summary>
        /// The tab flags act as a radio group: setting one to true first clears every tab through
        /// ResetVisibility, then sets itself. ResetVisibility's false assignments do not recurse,
        /// because only a true value triggers a reset.
        /// </summary>
        public bool IsSuiviAdminVisible
        {
            get => _IsSuiviAdminVisible;
            set
            {
                if (_IsSuiviAdminVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsSuiviAdminVisible, value);
                }
            }
        }
        private bool _IsSuiviAdminVisible;

        public bool IsGeneraliteVisible
        {
            get => _IsGeneraliteVisible;
            set
            {
                if (_IsGeneraliteVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsGeneraliteVisible, value);
                }
            }
        }
        private bool _IsGeneraliteVisible;

        public bool IsLesPiecesVisible
        {
            get => _IsLesPiecesVisible;
            set
            {
                if (_IsLesPiecesVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsLesPiecesVisible, value);
                }
            }
        }
        private bool _IsLesPiecesVisible;

        public bool IsLesEquipementsVisible
        {
            get => _IsLesEquipementsVisible;
            set
            {
                if (_IsLesEquipementsVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsLesEquipementsVisible, value);
                }
            }
        }
        private bool _IsLesEquipementsVisible;

        public bool IsLesServicesVisible
        {
            get => _IsLesServicesVisible;
            set
            {
                if (_IsLesServicesVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsLesServicesVisible, value);
                }
            }
        }
        private bool _IsLesServicesVisible;

        public bool IsGrilleDeControleVisible
        {
            get => _IsGrilleDeControleVisible;
            set
            {
                if (_IsGrilleDeControleVisible != value)
                {
                    if (value) ResetVisibility();
                    SetProperty(ref _IsGrilleDeControleVisible, value);
                }
            }
        }
        private bool _IsGrilleDeControleVisible;

        public bool IsResultatVisible
        {
            get => _IsResultatVisible;
            set
            {
                // This setter has no equality guard, so setting it to true always resets the tabs,
                // even when the result tab is already shown.
                if (value) ResetVisibility();
                SetProperty(ref _IsResultatVisible, value);
            }
        }
        private bool _IsResultatVisible;

        public bool IsSaisieCommentaireVisible
        {
            get => _IsSaisieCommentaireVisible;
            set
            {
                if (_IsSaisieCommentaireVisible != value)
                {
                    SetProperty(ref _IsSaisieCommentaireVisible, value);
                }
            }
        }
        private bool _IsSaisieCommentaireVisible;

        public bool InfoCritere0Visible
        {
            get => _InfoCritere0Visible;
            set
            {
                if (_InfoCritere0Visible != value)
                {
                    SetProperty(ref _InfoCritere0Visible, value);
                }
            }
        }
        private bool _InfoCritere0Visible;

        /// <summary>
        /// Always false here, because EstModifiable is constant false.
        /// </summary>
        public bool CanEdit => !Visite.EtatEstTermine && EstModifiable;

        /// <summary>
        /// Makes the view re-read the generalities, rooms and services indicators, each of which is
        /// recomputed on read.
        /// </summary>
        public void CheckCompletionGlobal()
        {
            this.RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            this.RaisePropertyChangedWithTrace(() => Pieces_Indicateur);
            this.RaisePropertyChangedWithTrace(() => Services_Indicateur);
        }

        #endregion

        #region Popup commentaire

        public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
        {
            // Makes the given criterion current for the shared popup and shows only the help text,
            // hiding the comment fields and the criterion-0 panel. A value that is not a
            // CritereViewModel leaves the current criterion null.
            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            TexteAideVisible = true;
            TexteCommentaireVisible = false;
            IsSaisieCommentaireVisible = false;
            InfoCritere0Visible = false;
        }

        public void OpenSaisieAide(IInfoCritere critereViewModel)
        {
            // Same popup, with the comment text and entry shown and the help text and criterion-0
            // panel hidden.
            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            TexteCommentaireVisible = true;
            IsSaisieCommentaireVisible = true;
            TexteAideVisible = false;
            InfoCritere0Visible = false;
        }

        public void OpenInfoCritere0(IInfoCritere critereViewModel)
        {
            // Same popup, showing only the criterion-0 information panel.
            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            TexteAideVisible = false;
            TexteCommentaireVisible = false;
            IsSaisieCommentaireVisible = false;
            InfoCritere0Visible = true;
        }

        public void ResetVisibility()
        {
            // Clears every tab flag and the comment entry. The help text, comment text and
            // criterion-0 panels keep their state.
            IsSuiviAdminVisible = false;
            IsGeneraliteVisible = false;
            IsLesPiecesVisible = false;
            IsResultatVisible = false;
            IsLesEquipementsVisible = false;
            IsLesServicesVisible = false;
            IsGrilleDeControleVisible = false;
            IsSaisieCommentaireVisible = false;
        }

        /// <summary>
        /// Commande pour afficher les généralités au clique du menu
        /// </summary>
        public IMvxCommand GeneraliteOngletClickCommand => new MvxCommand(GeneraliteOngletClick);
        /// <summary>
        /// Each command property builds a new MvxCommand on every read. The handlers set one tab
        /// flag, whose setter hides the other tabs.
        /// </summary>
        private void GeneraliteOngletClick()
        {
            IsGeneraliteVisible = true;
        }

        /// <summary>
        /// Commande pour afficher les pieces au clique du menu
        /// </summary>
        public IMvxCommand LesPiecesOngletClickCommand => new MvxCommand(LesPiecesOngletClick);
        private void LesPiecesOngletClick()
        {
            // Besides showing the rooms tab, it runs the first room's own selection command, so a
            // room is displayed immediately when any exist.
            IsLesPiecesVisible = true;
            if (_pieces.Count() > 0)
            {
                ((PieceViewModel)_pieces.ElementAt(0)).SelectOngletPieceAInspecterCommand.Execute(null);
            }
        }

        /// <summary>
        /// Commande pour afficher les équipements au clique du menu
        /// </summary>
        public IMvxCommand LesEquipementsOngletClickCommand => new MvxCommand(LesEquipementsOngletClick);
        private void LesEquipementsOngletClick()
        {
            IsLesEquipementsVisible = true;
        }

        /// <summary>
        /// Commande pour afficher les services au clique du menu
        /// </summary>
        public IMvxCommand LesServicesOngletClickCommand => new MvxCommand(LesServicesOngletClick);
        private void LesServicesOngletClick()
        {
            IsLesServicesVisible = true;
        }
        /// <summary>
        /// Commande pour afficher le SUIVI ADMIN  au clique du menu
        /// </summary>
        public IMvxCommand SuiviAdminClickCommand => new MvxCommand(SuiviAdminClick);
        private void SuiviAdminClick()
        {
            IsSuiviAdminVisible = true;
        }
        /// <summary>
        /// Commande pour afficher le résultat au clique du menu
        /// </summary>
        public IMvxCommand ResultatClickCommand => new MvxCommand(ResultatClick);
        private void ResultatClick()
        {
            // Shows the result tab and asks the engine for a fresh result every time it is opened.
            IsResultatVisible = true;
            LoadResultats();
        }

        /// <summary>
        /// Commande pour afficher la grille de controle au clique du menu
        /// </summary>
        public IMvxCommand GrilleDeControleClickCommand => new MvxCommand(GrilleDeControleClick);
        private void GrilleDeControleClick()
        {
            IsGrilleDeControleVisible = true;
        }

        /// <summary>
        /// Commande pour fermer la popup de saisie d'un commentaire
        /// </summary>
        public IMvxCommand CloseCommentaireCommand => new MvxCommand(CloseCommentaire);
        private void CloseCommentaire()
        {
            IsSaisieCommentaireVisible = false;
        }

        public string TexteCommentaire
        {
            get => _TexteCommentaire;
            set
            {
                if (_TexteCommentaire != value)
                {
                    // The text is passed to the current criterion's Commentaire before being
                    // stored here, so the edit goes to the criterion the popup was opened for.
                    // With no current criterion, only this field changes.
                    if (CurrentCritereViewModel != null)
                    {
                        CurrentCritereViewModel.Commentaire = value;
                    }
                    SetProperty(ref _TexteCommentaire, value);
                }
            }
        }
        private string _TexteCommentaire;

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
        private bool _TexteCommentaireVisible;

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
        private bool _TexteAideVisible;

        /// <summary>
        /// Help text from the current criterion's engine definition, or null when none is selected.
        /// </summary>
        public string TexteAide => CurrentCritereViewModel?.Critere?.Aide;

        public IMvxCommand CheckCompletionCommand => new MvxCommand((CheckCompletion));

        /// <summary>
        /// Always Classement for this screen, whatever LaVisite.VisiType holds.
        /// </summary>
        public eTypeVisite TypeVisite => eTypeVisite.Classement;

        #endregion

        #region Fin
        private void CheckCompletion()
        {
            // lancer les 3 calculs de complétude
            CheckCompletionGlobal();
        }

        #endregion

        #region Manage events

        public IMvxCommand EnregistrerCommand => new MvxCommand(OnEnregistrer);
        private void OnEnregistrer()
        {

            return;

        }

        public IMvxCommand GenererNumeroDossierCommand => new MvxCommand(() => { return; });

        private bool ValiderSaisieDateVisite()
        {
            // DateVisite returns an empty string when no date is set, which shows a warning toast
            // and blocks the document.
            if (string.IsNullOrEmpty(DateVisite))
            {
                UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }

        public IMvxCommand EditerGrilleControle => new MvxCommand(async () =>
        {
            if (ValiderSaisieDateVisite())
            {
                // Opens the control grid document for this visit id in the system browser, but
                // only when a visit date exists. The address joins the configured base address,
                // the document path and the id with UriCombine.
                await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControle"), _visiteViewModel.Visite.VisiteID.ToString()), BrowserLaunchMode.SystemPreferred);
            }
        });

        public IMvxCommand EditerDecision => new MvxCommand(async () =>
        {
            // The decision and attestation documents open without the date check.
            await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Decision"), _visiteViewModel.Visite.VisiteID.ToString()), BrowserLaunchMode.SystemPreferred);
        });

        public IMvxCommand EditerAttestation => new MvxCommand(async () =>
        {
            await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Attestation"), _visiteViewModel.Visite.VisiteID.ToString()), BrowserLaunchMode.SystemPreferred);
        });
        public IMvxCommand EditerCourrierAccompagnementWord => new MvxCommand(async () =>
        {
            // The cover letter takes an extra last segment that names the format, Word or PDF.
            await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Courrier"), ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "docx")), BrowserLaunchMode.SystemPreferred);
        });

        public IMvxCommand EditerCourrierAccompagnementPdf => new MvxCommand(async () =>
       {
           await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Courrier"), ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "pdf")), BrowserLaunchMode.SystemPreferred);
       });

        #endregion
        #region Couleur choix

        public void TraiterChangementStatut(IInfoCritere critere, eStatutCritere ancienStatut)
        {
            // Passes the criterion and its previous status to the engine, which handles the change
            // for this result.
            CMoteur.Instance.TraiterChangementStatut(this, critere, ancienStatut);
        }
        #endregion

        public bool PieceVisible(IPiece piece, IResultat res)
        {
            return CMoteur.Instance.EstVisible(piece, res);
        }

        public IMvxCommand NavigateFicheMeubleCommand => new MvxCommand(OnNavigateFicheMeuble);
        private async void OnNavigateFicheMeuble()
        {
            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(Meuble);
        }

        public IMvxCommand NavigateFicheProprietaireCommand => new MvxCommand(OnNavigateFicheProprietaire);
        private async void OnNavigateFicheProprietaire()
        {
            // Opens the Proprietaire when one is set, otherwise the Mandataire.
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(Meuble.Proprietaire ?? Meuble.Mandataire);
        }

        #endregion

        #region Suivi admin

        /// <summary>
        /// All four must hold: a requested classification is chosen, the visit date check passes, a
        /// technician is set and a current classification is chosen.
        /// </summary>
        public bool FormulaireOK => ClassementRempli && IsRequiredDateVsiteSet && IsRequiredTechnicienSet && IsRequiredClassementEnCoursSet;
        public bool ClassementRempli => SuiviAdmin_ClassementDemandeSelectionne.Value != null;
        public bool IsRequiredDateVsiteSet => DateVisite != null;
        /// <summary>
        /// True only when a technician is selected.
        /// </summary>
        public bool IsRequiredTechnicienSet => (this.SuiviAdmin_TechnicienSelectionne?.TechnicienId ?? Guid.Empty) != Guid.Empty;
        public bool IsRequiredClassementEnCoursSet => SuiviAdmin_ClassementEnCoursSelectionne.Value != null;

        /// <summary>
        /// Retourne true si la visite n'est pas enregistrée en base de donnée
        /// </summary>
        public bool EstOffline => this.LaVisite.ExisteOffline ? true : LaVisite.VisiExtraction.GetValueOrDefault();

        /// <summary>
        /// True si le bouton "annuler l'extraction" doit etre accessible
        /// </summary>
        public bool AnnulerExtractionActif => (ApplicationViewModel.Instance.Session.User?.Profil).Value == eProfilUtilisateur.Inspecteur && this.EstOffline && !ApplicationViewModel.Instance.IsLocal;

        public string InfosExtraction
        {
            get
            {
                // For an extracted visit, it shows the extraction date as day/month/year and the
                // name of the matching cached user, which is empty when no user matches.
                // VisiExtractionDate must have a value whenever VisiExtraction is true. A visit
                // that is not extracted gives an empty string.
                if (LaVisite.VisiExtraction.GetValueOrDefault())
                {
                    CInfoUtilisateur user = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == LaVisite.VisiExtractionUtilisateurID);
                    return "Extrait le " + LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy") + " par " + user?.NomPrenom;
                }
                else
                {
                    return "";
                }
            }
        }

        public IMvxCommand AnnulerExtraction
        {
            get
            {
                return new MvxCommand<bool>((bool entiteSeule) =>
                {
                    onAnnulerExtraction(entiteSeule);
                });
            }
        }
        private void onAnnulerExtraction(bool entiteSeule)
        {
            // The offline flags are cleared and the view refreshed only when the user
            // confirms, after the server call.
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = "Confirmez-vous l'annulation de cette visite ?",
                OnAction = async result =>
                {
                    if (!result)
                    {
                        return;
                    }
                    // If the cancel call throws, the lines below do not run, and the visit stays
                    // marked as extracted.
                    await VisiteManager.CancelExtract(LaVisite);
                    this.LaVisite.ExisteOffline = false;
                    this.LaVisite.VisiExtraction = false;

                    // Refreshes the four properties the view derives from the extraction state.
                    await RaisePropertyChanged(() => EstModifiable);
                    await RaisePropertyChanged(() => EstOffline);
                    await RaisePropertyChanged(() => AnnulerExtractionActif);
                    await RaisePropertyChanged(() => InfosExtraction);
                }
            });
        }

        /// <summary>
        /// Gere les valeurs des Critères composites calculés en fonction des critères unitaires.
        /// </summary>
        /// <param name="critereParent"></param>
        /// <param name="criteres"></param>
        /// <param name="modeET"></param>
        /// <returns></returns>
        public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
        {
            // The category and rooms come from the parent's own result view model, and the room
            // list is the full Pieces, not just the visible rooms. calculEffectue tells the caller
            // whether this method decided. For any number other than 39 or 42 it stays false and
            // the method returns false.
            int e = ((CritereViewModel)critereParent).ResultatViewModel.Categorie;
            List<IPiece> piecesVisibles = ((CritereViewModel)critereParent).ResultatViewModel.Pieces;
            calculEffectue = false;

            switch (critereParent.Numero)
            {
                case 39:
                    calculEffectue = true;
                    // For criterion 39, up to category 4 one checked sub-item is enough. In
                    // category 5 the checked item must be on a Sejour room, so an item checked
                    // only in a room of another type gives false.
                    if (e <= 4)
                    {
                        // Cas1 : catégorie inférieure ou égale à 4
                        // vaisselle "et de couverts individuels pour le nombre de personnes indiqué sur la DME"
                        return criteres.Any(q => q.Valeur.GetValueOrDefault());
                    }
                    else
                    {
                        // Cas2 : catégorie 5
                        // vaisselle "et de couverts individuels pour le nombre de personnes indiqué sur la DME dans l'ensemble du meublé"" si plusieurs pieces
                        return criteres.Any(q => q.Valeur.GetValueOrDefault() && q.Piece.Type == eTypePiece.Sejour);
                    }
                case 42:
                    calculEffectue = true;
                    // Criterion 42 adds the checked sub-items to the number of Sejour rooms and
                    // needs at least 2. One checked item with one Sejour room gives 1 + 1 = 2, so
                    // true. One checked item with no Sejour room gives 1, so false.
                    return criteres.Count(q => q.Valeur.GetValueOrDefault()) + piecesVisibles.Count(p => p.Type == eTypePiece.Sejour) >= 2;
                default:
                    return false;
            }
        }

        public Guid? VisiteIDSelectionne()
        {
            return _visiteViewModel?.Visite?.VisiteID;
        }

        public IMvxCommand SelectionnerVersionCommand
        {
            get => new MvxCommand<Guid>(this.SelectionnerVersion);
        }

        /// <summary>
        /// Reloads the screen from another version. It builds a new engine visit, deserializes that
        /// version's XML data, recreates every criterion and question, then runs InitDonnees.
        /// InitDonnees returns when InitVersions yields, so the refresh and the busy flag below can
        /// run before the versions and the result are reloaded.
        /// </summary>
        private async void ActualiserVisite(Visite visite)
        {
            _VisiteMoteur = this.VisiteMoteurFromVisite(visite);
            _VisiteMoteur.Donnees = visite.VisiDonnees.DeserializeXML<VisiteDonnees>();
            InitCritereModel();
            InitQuestionModel();
            InitDonnees();
            await this.RaiseAllPropertiesChanged();
            IsMajEnCours = false;
        }

        /// <summary>
        /// Recrée l'instance de VisiteMoteur à partir de l'instance
        /// </summary>
        /// <param name="visite"></param>
        /// <returns></returns>
        private VisiteMoteur VisiteMoteurFromVisite(Visite visite)
        {
            // Creates an engine visit with empty criterion, room and question lists and asks the
            // current visit view model to serialize. It then copies every writable property of the
            // source's runtime type onto the new visit by reflection. The new object must be of
            // that type or derived from it, or SetValue rejects it.
            PropertyInfo[] sourceProperties = visite.GetType().GetProperties();
            VisiteMoteur visiteMoteur = new VisiteMoteur()
            {
                // Initialisation des documents 
                Donnees = new VisiteDonnees()
                {
                    Criteres = new ListeVisiteDonneesCritere() { Critere = new List<VisiteDonneesCritere>() },
                    Pieces = new ListeVisiteDonneesPiece() { Pieces = new List<VisiteDonneesPiece>() },
                    Questions = new ListeVisiteDonneesQuestion() { Question = new List<VisiteDonneesQuestion>() }
                }
            };
            this._visiteViewModel.SerialiserDonnees(true);
            sourceProperties
                .Where(x => x.CanWrite)
                .ForEach(x => x.SetValue(visiteMoteur, x.GetValue(visite)));


            return visiteMoteur;
        }

        private void SelectionnerVersion(Guid visiteId)
        {
            // The id must be in Versions, or the lookup gives null and the next line fails. The
            // chosen version receives the current Meuble and the full version list before it is
            // reloaded. ActualiserVisite is async void, so the busy text is cleared as soon as the
            // reload first yields.
            ApplicationViewModel.Instance.BusyContent = "Chargement de la version";
            ElementListeVersionViewModel elementListeVersionViewModel = Versions.FirstOrDefault(x => x.VisiteID == visiteId);
            elementListeVersionViewModel.visite.Meuble = Meuble;
            elementListeVersionViewModel.visite.Versions = Versions.Select(x => x.visite).ToList();
            ActualiserVisite(elementListeVersionViewModel.visite);
            ApplicationViewModel.Instance.BusyContent = null;
        }

        private bool EstValidee => this.Generalites_Indicateur && Pieces_Indicateur && Equipements_Indicateur && Services_Indicateur;

        public IMvxCommand IndiquerVersionFinaleCommand
        {
            get => new MvxCommand<Guid>(this.IndiquerVersionFinale);
        }
        private void IndiquerVersionFinale(Guid visiteId)
        {
        }

        /// <summary>
        /// Shows the current criterion's number and short label, and with nothing selected only the
        /// separator remains.
        /// </summary>
        public string TitrePopup => $"{CurrentCritereViewModel?.Numero} - {CurrentCritereViewModel?.Critere?.LibelleCourt}";

        /// <summary>
        /// Each of the permission properties here is constant false. EstModifiable also drives
        /// CanEdit and the rebuilt rooms.
        /// </summary>
        public bool EstModifiable => false;

        public bool PeutGenererNumeroDossier => false;

        public bool IsChangeEtatEnabled => false;

        public bool PeutEnregistrer => false;

        public bool PeutGenererAnnexe3 => false;

        public bool PeutGenererDocuments => false;

        public IMvxCommand NouvelleVersionCommand => new MvxCommand(NouvelleVersion);
        private void NouvelleVersion() { }

        public IMvxCommand SupprimerVersionCommand => new MvxCommand<Guid>(SupprimerVersion);

        private void SupprimerVersion(Guid visiteId) { }

        public string DerniereMaj
        {
            get
            {
                // Needs both an updating user and a date. A null VisiDateMAJ turns into an empty
                // string, so the check fails and an empty string is returned.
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

        public string LibelleTechnicien
        {
            get => "Technicien";
        }


        #endregion

        #region Equipement

        /// <summary>
        /// Liste des critères s'affichant dans l'onglet : Les équipements
        /// </summary>
        public List<ChapitreViewModel> ListeChapitresEquipements
        {
            get => _ListeChapitresEquipements;
            set
            {
                if (_ListeChapitresEquipements != value)
                {
                    SetProperty(ref _ListeChapitresEquipements, value);
                }
            }
        }
        private List<ChapitreViewModel> _ListeChapitresEquipements;

        /// <summary>
        /// True when the visit view model reports every equipment criterion as filled in. An empty
        /// criterion set gives true, because All over no items is true.
        /// </summary>
        public bool Equipements_Indicateur => GetCriteresEquipements().ToList().All(x => ((VisiteViewModel)Visite).EstRenseigne((CritereViewModel)x));

        #endregion

        #region Generalités

        public bool Generalites_Indicateur
        {
            get
            {
                int nbCouchages;
                // Complete when the capacity parses to a positive integer, the dwelling is a house
                // or an apartment type, and at least one room exists. Capacity 4, a studio and two
                // rooms give true, while capacity 0 or an empty capacity gives false.
                if (int.TryParse(Generalites_Capacite, out nbCouchages)
                    && nbCouchages > 0
                    && (Generalites_IsMaison || Generalites_IsAppartement)
                    && Pieces.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Infos dans le menu généralité concernant la visite
        /// "VX - à classer" : à l'init
        /// "VX - non classable" : après le calcul à la fin
        /// "VX - cat. 5 99%" : à la fin du calcul
        /// </summary>
        public string Generalites_InfosMenu => $"V{_visiteViewModel.Visite.VisiVersion} - {Resultat?.Grille?.AvisOrganisme}";

        /// <summary>
        /// Capacité des lits du meublé
        /// </summary>
        public string Generalites_Capacite
        {
            get => QGen_Capacites.ResultatAsString;
            set
            {
                // 1.Récupération de la capacité à partir de la vue
                // 2.Affectation à la métrique
                {
                    // A parsable value that differs is stored as both the number and the text, so
                    // 6 stores 6 and the string. An empty string resets the number to 0 and the
                    // text to empty. Any other text, such as letters, changes nothing, and both
                    // properties are raised in every case.
                    if (int.TryParse(value, out int i))
                    {
                        if (!QGen_Capacites.Resultat.HasValue || QGen_Capacites.Resultat.Value != i)
                        {
                            QGen_Capacites.Resultat = i;
                            QGen_Capacites.ResultatAsString = value;
                        }
                    }

                    if (value == "")
                    {
                        QGen_Capacites.Resultat = 0;
                        QGen_Capacites.ResultatAsString = "";
                    }

                    RaisePropertyChanged("Generalites_Capacite");
                    RaisePropertyChanged("Generalites_Indicateur");
                }
            }
        }

        /// <summary>
        /// The dwelling-type setters act like radio buttons: only a true value writes, and each
        /// setter raises all four type flags and the indicator.
        /// </summary>
        public bool Generalites_IsMaison
        {
            get => QGen_TypeLogement.Resultat == eTypeLogement.Maison;
            set
            {
                if (value && (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Maison))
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

        /// <summary>
        /// The getter counts T2, studio and loft as apartments, so a studio makes both this and
        /// Generalites_IsStudio true. Setting this to true stores AppartementT2.
        /// </summary>
        public bool Generalites_IsAppartement
        {
            get => QGen_TypeLogement.Resultat == eTypeLogement.AppartementT2 || QGen_TypeLogement.Resultat == eTypeLogement.Studio || QGen_TypeLogement.Resultat == eTypeLogement.Loft;
            set
            {
                if (value && (!QGen_TypeLogement.Resultat.HasValue || (QGen_TypeLogement.Resultat.Value != eTypeLogement.AppartementT2 || QGen_TypeLogement.Resultat != eTypeLogement.Studio || QGen_TypeLogement.Resultat != eTypeLogement.Loft)))
                {
                    QGen_TypeLogement.Resultat = eTypeLogement.AppartementT2;
                    RaisePropertyChanged(() => Generalites_IsMaison);
                    RaisePropertyChanged(() => Generalites_IsAppartement);
                    RaisePropertyChanged(() => Generalites_IsStudio);
                    RaisePropertyChanged(() => Generalites_IsLoft);
                    RaisePropertyChanged(() => Generalites_Indicateur);
                }
            }
        }

        public bool Generalites_IsStudio
        {
            get => QGen_TypeLogement.Resultat == eTypeLogement.Studio;
            set
            {
                if (value && (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Studio))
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

        public bool Generalites_IsLoft
        {
            get => QGen_TypeLogement.Resultat == eTypeLogement.Loft;
            set
            {
                if (value && (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Loft))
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

        public class Generalite_ElementComboBoxEtages { public string Libelle { get; set; } public int? Value { get; set; } }

        public List<Generalite_ElementComboBoxEtages> Generalites_ListeEtages
        {
            get
            {
                // Built once, on first read: a blank entry with a null value, then ground floor as
                // 0 and floors 1 to 10.
                if (_Generalites_ListeEtages == null)
                {
                    _Generalites_ListeEtages = new List<Generalite_ElementComboBoxEtages>
            {
                new Generalite_ElementComboBoxEtages() {Libelle=" ", Value=null },
                new Generalite_ElementComboBoxEtages() {Libelle="Rez-de-chaussée", Value=0 },
                new Generalite_ElementComboBoxEtages() {Libelle="1er", Value=1 },
                new Generalite_ElementComboBoxEtages() {Libelle="2ème", Value=2 },
                new Generalite_ElementComboBoxEtages() {Libelle="3ème", Value=3 },
                new Generalite_ElementComboBoxEtages() {Libelle="4ème", Value=4 },
                new Generalite_ElementComboBoxEtages() {Libelle="5ème", Value=5 },
                new Generalite_ElementComboBoxEtages() {Libelle="6ème", Value=6 },
                new Generalite_ElementComboBoxEtages() {Libelle="7ème", Value=7 },
                new Generalite_ElementComboBoxEtages() {Libelle="8ème", Value=8 },
                new Generalite_ElementComboBoxEtages() {Libelle="9ème", Value=9 },
                new Generalite_ElementComboBoxEtages() {Libelle="10ème", Value=10 }
            };
                }
                return _Generalites_ListeEtages;
            }
        }
        private List<Generalite_ElementComboBoxEtages> _Generalites_ListeEtages;
        public Generalite_ElementComboBoxEtages Generalites_EtageSelectionne
        {
            get
            {
                // Maps the stored floor to its list entry. No floor, or a floor missing from the
                // list, shows the blank entry, so floor 3 shows the third-floor entry and floor 12
                // shows blank.
                if (!QGen_Etage.Resultat.HasValue || !Generalites_ListeEtages.Any(x => x.Value == QGen_Etage.Resultat))
                {
                    return Generalites_ListeEtages[0];
                }
                return Generalites_ListeEtages.First(x => x.Value == QGen_Etage.Resultat);
            }
            set
            {
                // A choice with a different value is stored, including the blank entry, which
                // stores null. A null choice also clears the floor.
                if (value != null && QGen_Etage.Resultat != value.Value)
                {
                    QGen_Etage.Resultat = value.Value;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }
                else if (value == null)
                {
                    QGen_Etage.Resultat = null;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }
            }
        }
        public int Generalites_NombrePiecesHabitables => Pieces.Count(x => x.EstHabitable);
        /// <summary>
        /// These yes/no pairs read a nullable answer: null counts as false on the positive side and
        /// true on the negative side. Only setting true writes, so each radio button stores its own
        /// value and the unchecked button's false is ignored. The pairs below follow the same rule.
        /// </summary>
        public bool IsDomTom
        {
            get => QPart_DOMTOM.Resultat == null ? false : QPart_DOMTOM.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_DOMTOM.Resultat = true;
                    RaisePropertyChanged(() => IsDomTom);
                    RaisePropertyChanged(() => IsNotDomTom);
                }
            }
        }
        public bool IsNotDomTom
        {
            get => QPart_DOMTOM.Resultat == null ? true : !QPart_DOMTOM.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_DOMTOM.Resultat = false;
                    RaisePropertyChanged(() => IsDomTom);
                    RaisePropertyChanged(() => IsNotDomTom);
                }
            }
        }
        public bool HasContrainteAscenseur
        {
            get => QPart_ContrainteAscenseur.Resultat == null ? false : QPart_ContrainteAscenseur.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_ContrainteAscenseur.Resultat = true;
                    RaisePropertyChanged(() => HasContrainteAscenseur);
                    RaisePropertyChanged(() => HasNotContrainteAscenseur);
                }
            }
        }
        public bool HasNotContrainteAscenseur
        {
            get => QPart_ContrainteAscenseur.Resultat == null ? true : !QPart_ContrainteAscenseur.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_ContrainteAscenseur.Resultat = false;
                    RaisePropertyChanged(() => HasContrainteAscenseur);
                    RaisePropertyChanged(() => HasNotContrainteAscenseur);
                }
            }
        }
        public bool HasContrainteParkingProximite
        {
            get => QPart_ContrainteParkingProximite?.Resultat == null ? false : QPart_ContrainteParkingProximite.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_ContrainteParkingProximite.Resultat = true;
                    RaisePropertyChanged(() => HasContrainteParkingProximite);
                    RaisePropertyChanged(() => HasNotContrainteParkingProximite);
                }
            }
        }
        public bool HasNotContrainteParkingProximite
        {
            get => QPart_ContrainteParkingProximite?.Resultat == null ? true : !QPart_ContrainteParkingProximite.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_ContrainteParkingProximite.Resultat = false;
                    RaisePropertyChanged(() => HasContrainteParkingProximite);
                    RaisePropertyChanged(() => HasNotContrainteParkingProximite);
                }
            }
        }
        public bool HasContrainteParkingPrivatif
        {
            get => QPart_ContrainteParkingPrivatif.Resultat == null ? false : QPart_ContrainteParkingPrivatif.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_ContrainteParkingPrivatif.Resultat = true;
                    RaisePropertyChanged(() => HasContrainteParkingPrivatif);
                    RaisePropertyChanged(() => HasNotContrainteParkingPrivatif);
                }
            }
        }
        public bool HasNotContrainteParkingPrivatif
        {
            get => QPart_ContrainteParkingPrivatif.Resultat == null ? true : !QPart_ContrainteParkingPrivatif.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_ContrainteParkingPrivatif.Resultat = false;
                    RaisePropertyChanged(() => HasContrainteParkingPrivatif);
                    RaisePropertyChanged(() => HasNotContrainteParkingPrivatif);
                }
            }
        }
        public bool HasImpossibiliteInternet
        {
            get => QPart_AccesInternet.Resultat == null ? false : QPart_AccesInternet.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_AccesInternet.Resultat = true;
                    RaisePropertyChanged(() => HasImpossibiliteInternet);
                    RaisePropertyChanged(() => HasNotImpossibiliteInternet);
                }
            }
        }
        public bool HasNotImpossibiliteInternet
        {
            get => QPart_AccesInternet.Resultat == null ? true : !QPart_AccesInternet.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_AccesInternet.Resultat = false;
                    RaisePropertyChanged(() => HasImpossibiliteInternet);
                    RaisePropertyChanged(() => HasNotImpossibiliteInternet);
                }
            }
        }
        public bool IsEquipeHandicape
        {
            get => QPart_Handicap.Resultat == null ? false : QPart_Handicap.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_Handicap.Resultat = value;
                    RaisePropertyChanged(() => IsEquipeHandicape);
                    RaisePropertyChanged(() => IsNotEquipeHandicape);
                }
            }
        }
        public bool IsNotEquipeHandicape
        {
            get => QPart_Handicap.Resultat == null ? true : !QPart_Handicap.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_Handicap.Resultat = false;
                    RaisePropertyChanged(() => IsEquipeHandicape);
                    RaisePropertyChanged(() => IsNotEquipeHandicape);
                }
            }
        }
        public bool HasTriSelectif
        {
            get => QPart_TriSelectif.Resultat == null ? false : QPart_TriSelectif.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_TriSelectif.Resultat = true;
                    RaisePropertyChanged(() => HasTriSelectif);
                    RaisePropertyChanged(() => HasNotTriSelectif);
                }
            }
        }
        public bool HasNotTriSelectif
        {
            get => QPart_TriSelectif.Resultat == null ? true : !QPart_TriSelectif.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_TriSelectif.Resultat = false;
                    RaisePropertyChanged(() => HasTriSelectif);
                    RaisePropertyChanged(() => HasNotTriSelectif);
                }
            }
        }
        public bool HasSejour
        {
            get => QPart_Sejour.Resultat == null ? false : QPart_Sejour.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_Sejour.Resultat = true;
                    RaisePropertyChanged(() => HasSejour);
                    RaisePropertyChanged(() => HasNotSejour);
                }
            }
        }
        public bool HasNotSejour
        {
            get => QPart_Sejour.Resultat == null ? true : !QPart_Sejour.Resultat.Value;
            set
            {
                if (value)
                {
                    QPart_Sejour.Resultat = false;
                    RaisePropertyChanged(() => HasSejour);
                    RaisePropertyChanged(() => HasNotSejour);
                }
            }
        }

        public IMvxCommand GeneraliteAjoutPieceCommand => new MvxCommand(GeneraliteAjoutPiece);

        /// <summary>
        /// Retourne le prochain ID de piece (id++)
        /// </summary>
        /// <returns></returns>
        private int GetNewPieceId()
        {
            // The next id is the highest existing id plus one, or 1 when there are no rooms, so
            // ids 1, 2 and 5 give 6. Removing the room with the highest id lets that id be given
            // out again.
            if (Pieces.Count == 0) return 1;
            return Pieces.Max(x => x.Id) + 1;
        }

        private void GeneraliteAjoutPiece()
        {
            // Adds the room through a copied list, so the Pieces setter sees a new reference. The
            // new room loads its criteria at once. The engine is then notified with a null room,
            // and the lists and indicator are raised for the view.
            PieceViewModel pieceViewModel = new PieceViewModel(GetNewPieceId(), this);
            List<IPiece> pieces = Pieces.ToList();
            pieces.Add(pieceViewModel);
            Pieces = pieces;
            pieceViewModel.LoadCriteres();
            NotifierChangementPiece(null);
            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => PiecesVisibles);
            // pour rafraichir l'icone
            RaisePropertyChanged(() => Generalites_Indicateur);
        }

        public void SupprimerPiece(IPiece pieceVM)
        {
            // Removes the room by Id, not by reference, then detaches it from every common
            // criterion. Each value in Criteres is cast to CritereViewModel, and the argument is
            // cast to PieceViewModel.
            Pieces = Pieces.Where(x => x.Id != pieceVM.Id).ToList();
            foreach (CritereViewModel critere in Criteres.Values)
            {
                if (critere.EstCommun) critere.SupprimerPiece((PieceViewModel)pieceVM);
            }
            NotifierChangementPiece(null);
            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => PiecesVisibles);
            // pour rafraichir l'icone
            RaisePropertyChanged(() => Generalites_Indicateur);
        }

        #endregion

        #region MON ONGLET GRILLE DE CONTROLE

        public List<GrilleDeControle_ElementComboBoxStatutCritere> GrilleDeControle_LesStatuts
        {
            get
            {
                // Built on first read with Tous first, and that first read also selects Tous. Only
                // this getter and the response list getter initialize the two selections, so both
                // lists must be read before GrilleDeControle_LesCriteres.
                if (_GrilleDeControle_LesStatuts == null)
                {
                    _GrilleDeControle_LesStatuts = new List<GrilleDeControle_ElementComboBoxStatutCritere> { new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "Tous", Valeur = eStatutCritere.None }, new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "Obligatoires (X)", Valeur = eStatutCritere.Obligatoire }, new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "Optionnels (O)", Valeur = eStatutCritere.Possible }, new GrilleDeControle_ElementComboBoxStatutCritere() { Libelle = "Non applicables (NA)", Valeur = eStatutCritere.NonApplicable } };
                    GrilleDeControle_StatutSelectionne = _GrilleDeControle_LesStatuts[0];
                }
                return _GrilleDeControle_LesStatuts;
            }
        }
        private List<GrilleDeControle_ElementComboBoxStatutCritere> _GrilleDeControle_LesStatuts;
        public class GrilleDeControle_ElementComboBoxStatutCritere { public string Libelle { get; set; } public eStatutCritere Valeur { get; set; } }
        /// <summary>
        /// Changing either filter makes the view re-read the filtered criteria.
        /// </summary>
        public GrilleDeControle_ElementComboBoxStatutCritere GrilleDeControle_StatutSelectionne { get => this._GrilleDeControle_StatutSelectionne; set { if (this._GrilleDeControle_StatutSelectionne != value) { this.SetProperty(ref this._GrilleDeControle_StatutSelectionne, value); RaisePropertyChanged(() => GrilleDeControle_LesCriteres); } } }
        private GrilleDeControle_ElementComboBoxStatutCritere _GrilleDeControle_StatutSelectionne;

        public List<GrilleDeControle_ElementComboBoxResponse> GrilleDeControle_LesReponses
        {
            get
            {
                if (_GrilleDeControle_LesReponses == null)
                {
                    _GrilleDeControle_LesReponses = new List<GrilleDeControle_ElementComboBoxResponse> { new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Tous", Valeur = eEtatReponse.None }, new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Acquis", Valeur = eEtatReponse.Ok }, new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Non acquis", Valeur = eEtatReponse.Ko }, new GrilleDeControle_ElementComboBoxResponse() { Libelle = "Non répondu", Valeur = eEtatReponse.NotRenseigne } };
                    GrilleDeControle_ReponseSelectionnee = _GrilleDeControle_LesReponses[0];
                }
                return _GrilleDeControle_LesReponses;
            }
        }
        private List<GrilleDeControle_ElementComboBoxResponse> _GrilleDeControle_LesReponses;
        public class GrilleDeControle_ElementComboBoxResponse { public string Libelle { get; set; } public eEtatReponse Valeur { get; set; } }
        public GrilleDeControle_ElementComboBoxResponse GrilleDeControle_ReponseSelectionnee { get => this._GrilleDeControle_ReponseSelectionnee; set { if (this._GrilleDeControle_ReponseSelectionnee != value) { this.SetProperty(ref this._GrilleDeControle_ReponseSelectionnee, value); RaisePropertyChanged(() => GrilleDeControle_LesCriteres); } } }
        private GrilleDeControle_ElementComboBoxResponse _GrilleDeControle_ReponseSelectionnee;


        public List<IInfoCritere> GrilleDeControle_LesCriteres
        {
            get
            {
                // Recomputed on every read behind a loading dialog, which the using block closes.
                // A status filter of Tous keeps all statuses, and any other keeps exact matches.
                // The response filter keeps Resultat true for Acquis, false for Non acquis, null
                // for Non répondu, and everything for Tous. Only the registered criteria 1 to 112
                // are considered.
                using (IProgressDialog progress = UserDialogs.Instance.Loading("Chargement"))
                {
                    progress.Show();
                    IEnumerable<IInfoCritere> source = Criteres.Select(x => x.Value);
                    if (GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Obligatoire || GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.Possible || GrilleDeControle_StatutSelectionne.Valeur == eStatutCritere.NonApplicable)
                    {
                        source = source.Where(x => x.Statut == GrilleDeControle_StatutSelectionne.Valeur);
                    }
                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.Ok)
                    {
                        source = source.Where(x => x.Resultat.GetValueOrDefault());
                    }
                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.Ko)
                    {
                        source = source.Where(x => x.Resultat == false);
                    }
                    if (GrilleDeControle_ReponseSelectionnee.Valeur == eEtatReponse.NotRenseigne)
                    {
                        source = source.Where(x => x.Resultat == null);
                    }
                    return source.ToList();
                }
            }
        }
        public IMvxCommand EditerAnnexeGrilleControleCommand => new MvxCommand(() => { OnEditerAnnexeGrilleControle(); });
        private async Task OnEditerAnnexeGrilleControle()
        {
            // With unsaved changes, the user is only told so, and an empty filtered grid gives a
            // different message. Otherwise the filtered grid opens, with the status and response
            // enum names as the last address segments. Reading GrilleDeControle_LesCriteres here
            // shows the loading dialog again.
            if (IsMajEnCours)
            {
                UserDialogsExtensions.Toast("Les modifications n'ont pas été enregistrées", UserDialogsExtensions.eToastType.Information);
            }
            else
            {
                if (GrilleDeControle_LesCriteres.Count == 0)
                {
                    UserDialogsExtensions.Toast("Le tableau est vide", UserDialogsExtensions.eToastType.Information);
                }
                else
                {
                    await Browser.OpenAsync(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControleFiltree"), _visiteViewModel.Visite.VisiteID.ToString()), GrilleDeControle_StatutSelectionne.Valeur.ToString()), GrilleDeControle_ReponseSelectionnee.Valeur.ToString()), BrowserLaunchMode.SystemPreferred);
                }
            }
        }



        #endregion

        #region Propriétés nomées pour la visite 
        /// <summary>
        /// Retourne le nom et prenom du propriétaire ou du mandataire si non renseigné
        /// </summary>
        public string NomProprietaire
        {
            // Joins the raison sociale, the upper-cased name and the first name with spaces, then
            // trims the ends. No raison sociale, name abc and first name def give ABC def. The
            // mandatary is used only when no owner is set, and Meuble itself must not be null.
            get => Meuble.Proprietaire == null ? (Meuble.Mandataire?.ContRaisonSociale + " " + Meuble.Mandataire?.ContNom?.ToUpper() + " " + Meuble.Mandataire?.ContPrenom).Trim() : (Meuble.Proprietaire?.ContRaisonSociale + " " + Meuble.Proprietaire?.ContNom?.ToUpper() + " " + Meuble.Proprietaire?.ContPrenom).Trim();
        }
        public string Adresse
        {
            // Each part is null-safe, so a missing value leaves an empty gap between the
            // separators.
            get => Meuble?.MeubAdresse1 + " " + Meuble?.MeubAdresse2 + " - " + Meuble?.MeubCodePostal + " " + Meuble?.Commune?.CommNom;
        }

        public string DateVisite
        {
            // Shown as day/month/year, or empty when no date is set. Input is parsed with French
            // culture, so the day comes first, and text that does not parse leaves the date
            // unchanged with no feedback.
            get
            {
                if (Visite.VisiDate != null)
                    return Visite.VisiDate.Value.ToString("dd/MM/yyyy");
                return "";
            }

            set
            {
                CultureInfo culture = new CultureInfo("fr-FR");
                if (DateTime.TryParse(value, culture, DateTimeStyles.None, out DateTime date))
                {
                    Visite.VisiDate = date;
                    RaisePropertyChanged(() => IsRequiredDateVsiteSet);
                }
            }
        }

        public int ClassementDemande
        {
            get => Categorie;
        }

        public string VersionVisite
        {
            // Version 2 displays as V2.
            get => $"V{_version}";
        }


        public string NomMenuGeneralites => "Généralités";
        public string NomMenuPieces => "Pièces";
        public string NomMenuEquipements => "Équipements";
        public string NomMenuServices => "Services";



        #endregion

        #region _Pieces

        public PieceViewModel PieceSelectionnee
        {
            get => _PieceSelectionnee;
            set
            {
                if (_PieceSelectionnee != value)
                {
                    SetProperty(ref _PieceSelectionnee, value);
                }
            }
        }
        private PieceViewModel _PieceSelectionnee;

        public bool Pieces_Indicateur
        {
            get
            {
                // No visible room gives false. Otherwise every chapter of each visible room must
                // be complete, and the loop stops at the first room that is not.
                List<IPiece> piecesVisibles = PiecesVisibles;
                bool complet = piecesVisibles.Count > 0;
                foreach (IPiece piece in piecesVisibles)
                {
                    complet = ((PieceViewModel)piece).ListeChapitres.All(x => x.EstComplet);
                    if (!complet) break;
                }
                return complet;
            }
        }



        public void SelectOngletPieceAInspecter(IPiece pieceViewModel)
        {
            // Marks only the given room as selected, compared by reference, then makes it current
            // and scrolls the view back.
            _pieces.ForEach(x => { ((PieceViewModel)x).IsPieceAInspecterSelected = x == pieceViewModel; });
            PieceSelectionnee = (PieceViewModel)pieceViewModel;
            ResetScroll();
        }

        public void ResetScroll()
        {
            // The view supplies ResetScrollView. When it is unset nothing happens, and the
            // returned task is not awaited.
            ResetScrollView?.Invoke();
        }

        public Func<Task> ResetScrollView { get; set; }

        #endregion

        #region _Resultats

        public void LoadResultats()
        {
            // Each call asks the engine for a new result for this visit, and the setter raises
            // only when the reference changes.
            this.Resultat = CMoteur.Instance.CalculerDonneeResultat(this.LaVisite, this);
        }


        public DonneeResultat Resultat
        {
            get => _Resultat;
            set
            {
                if (_Resultat != value)
                {
                    SetProperty(ref _Resultat, value);
                }
            }
        }
        private DonneeResultat _Resultat;

        #endregion

        #region _Services

        public List<ChapitreViewModel> ListeChapitresServices
        {
            get => _ListeChapitresServices;
            set
            {
                if (_ListeChapitresServices != value)
                {
                    SetProperty(ref _ListeChapitresServices, value);
                }
            }
        }
        private List<ChapitreViewModel> _ListeChapitresServices;

        /// <summary>
        /// Same rule as Equipements_Indicateur, applied to the service criteria, and an empty set
        /// also gives true.
        /// </summary>
        public bool Services_Indicateur => GetCriteresServices().ToList().All(x => ((VisiteViewModel)Visite).EstRenseigne((CritereViewModel)x));

        #endregion


        #region SuiviAdmin

        #region Type de visite

        /// <summary>
        /// The visit type flags write only when set to true, and each change refreshes
        /// FormulaireOK.
        /// </summary>
        public bool SuiviAdmin_IsClassement { get => LaVisite.VisiType == eTypeVisite.Classement; set { if (value) { LaVisite.VisiType = eTypeVisite.Classement; this.RaisePropertyChangedWithTrace(() => FormulaireOK); } } }
        public bool SuiviAdmin_IsAccompagnement { get => LaVisite.VisiType == eTypeVisite.Accompagnement; set { if (value) { LaVisite.VisiType = eTypeVisite.Accompagnement; this.RaisePropertyChangedWithTrace(() => FormulaireOK); } } }
        /// <summary>
        /// The nature is 1 for a first request and 2 for a renewal. Only setting true stores the
        /// setter's nature.
        /// </summary>
        public bool SuiviAdmin_IsPremiereDemande { get => LaVisite.VisiClassementNature == 1; set { if (value && LaVisite.VisiClassementNature != 1) { LaVisite.VisiClassementNature = 1; this.RaisePropertyChangedWithTrace(() => FormulaireOK); } } }
        public bool SuiviAdmin_IsRenouvellement { get => LaVisite.VisiClassementNature == 2; set { if (value && LaVisite.VisiClassementNature != 2) { LaVisite.VisiClassementNature = 2; this.RaisePropertyChangedWithTrace(() => FormulaireOK); } } }
        #endregion

        #region Technicien

        private List<Helpers.ComboBoxHelper.ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;
        public List<Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper.ElementListeTechnicien> SuiviAdmin_ListeTechniciens { get => _SuiviAdmin_ListeTechniciens; set { if (_SuiviAdmin_ListeTechniciens != value) { SetProperty(ref _SuiviAdmin_ListeTechniciens, value); } } }

        private Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper.ElementListeTechnicien _SuiviAdmin_TechnicienSelectionne;
        public Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper.ElementListeTechnicien SuiviAdmin_TechnicienSelectionne
        {
            get
            {
                // The selection is derived from the visit's UtilisateurID, not from the backing
                // field, and is null while no list is loaded. Setting null, or the technician
                // already stored, does nothing.
                if (this.SuiviAdmin_ListeTechniciens != null)
                {
                    return this.SuiviAdmin_ListeTechniciens.FirstOrDefault(x => x.TechnicienId == LaVisite.UtilisateurID);
                }
                return null;
            }
            set
            {
                if (value != null && LaVisite.UtilisateurID != value.TechnicienId)
                {
                    LaVisite.UtilisateurID = value.TechnicienId;
                    SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                    RaisePropertyChanged(() => IsRequiredTechnicienSet);
                }
            }
        }

        #endregion

        #region Etat

        public bool SuiviAdmin_EtatEstAFaire { get => LaVisite.VisiStatut == eStatutVisite.AFaire; set { if (value && LaVisite.VisiStatut != eStatutVisite.AFaire) { LaVisite.VisiStatut = eStatutVisite.AFaire; this.RaisePropertyChangedWithTrace(() => FormulaireOK); } } }
        public bool SuiviAdmin_EtatEstEnCours { get => LaVisite.VisiStatut == eStatutVisite.EnCours; set { if (value && LaVisite.VisiStatut != eStatutVisite.EnCours) { LaVisite.VisiStatut = eStatutVisite.EnCours; this.RaisePropertyChangedWithTrace(() => FormulaireOK); } } }
        /// <summary>
        /// Marking the visit finished also stamps the annex date with the current local time.
        /// </summary>
        public bool SuiviAdmin_EtatEstTermine { get => LaVisite.VisiStatut == eStatutVisite.Terminee; set { if (value && LaVisite.VisiStatut != eStatutVisite.Terminee) { LaVisite.VisiStatut = eStatutVisite.Terminee; LaVisite.VisiDateEnvoiAnnexe3 = DateTime.Now; this.RaisePropertyChangedWithTrace(() => FormulaireOK); } } }

        #endregion

        private List<SuiviAdmin_ElementComboBoxLesClassements> _SuiviAdmin_LesClassements;

        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassements
        {
            get
            {
                // Built once: values 1 to 5, then a blank entry with null inserted at 0 and Non
                // classé with value 0 at 1. That gives 7 entries in the order blank, Non classé, 1
                // to 5.
                if (_SuiviAdmin_LesClassements == null)
                {
                    _SuiviAdmin_LesClassements = new List<SuiviAdmin_ElementComboBoxLesClassements>();
                    Enumerable.Range(1, 5).ForEach(x =>
                    {
                        _SuiviAdmin_LesClassements.Add(new SuiviAdmin_ElementComboBoxLesClassements()
                        {
                            Libelle = x.ToString(),
                            Value = x
                        });
                    });
                    _SuiviAdmin_LesClassements.Insert(0, new SuiviAdmin_ElementComboBoxLesClassements()
                    {
                        Libelle = " ",
                        Value = null
                    });
                    _SuiviAdmin_LesClassements.Insert(1, new SuiviAdmin_ElementComboBoxLesClassements()
                    {
                        Libelle = "Non classé",
                        Value = 0
                    });
                }
                return _SuiviAdmin_LesClassements;
            }
        }

        private SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementEnCoursSelectionne;
        public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementEnCoursSelectionne
        {
            get
            {
                if (SuiviAdmin_LesClassements != null)
                {
                    // The current classification is matched by value, so a stored value outside 0
                    // to 5 shows no selection.
                    return SuiviAdmin_LesClassements.FirstOrDefault(x => x.Value == LaVisite.VisiClassementEnCours);
                }
                return null;
            }
            set
            {
                if (value != null && LaVisite.VisiClassementEnCours != value.Value)
                {
                    LaVisite.VisiClassementEnCours = value.Value;
                    SetProperty(ref _SuiviAdmin_ClassementEnCoursSelectionne, value);
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                    RaisePropertyChanged(() => IsRequiredClassementEnCoursSet);
                }
            }
        }

        public int SuiviAdmin_ClassementObtenu
        {
            // The obtained classification, or 0 when none is stored.
            get => (LaVisite.VisiClassement != null) ? (int)LaVisite.VisiClassement : 0;
        }

        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassementsHorsEnCours
        {
            get
            {
                // Drops the Non classé entry, which leaves the blank entry and values 1 to 5.
                return SuiviAdmin_LesClassements.Where(x => x.Value != 0).ToList();
            }
        }

        private SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementDemandeSelectionne;
        public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementDemandeSelectionne
        {
            get
            {
                if (SuiviAdmin_LesClassementsHorsEnCours != null)
                {
                    return SuiviAdmin_LesClassementsHorsEnCours.FirstOrDefault(x => x.Value == LaVisite.VisiClassementDemande);
                }
                return null;
            }
            set
            {
                if (value != null && LaVisite.VisiClassementDemande != value.Value)
                {
                    // The visit is updated before NotifierChangementClassement because that method
                    // reads VisiClassementDemande again to recompute the category and every
                    // status.
                    LaVisite.VisiClassementDemande = value.Value;
                    NotifierChangementClassement();
                    SetProperty(ref _SuiviAdmin_ClassementDemandeSelectionne, value);
                    RaisePropertyChanged(() => ClassementRempli);
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public int? SuiviAdmin_CapaciteDemande
        {
            get => LaVisite.VisiCapaciteDemandee;
            set
            {
                // Writes straight to the visit and refreshes FormulaireOK only when the value
                // changes.
                if (LaVisite.VisiCapaciteDemandee != value)
                {
                    LaVisite.VisiCapaciteDemandee = value;
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public string SuiviAdmin_DateCreation
        {
            get
            {
                if (_visiteViewModel.Visite.VisiDateCreation.HasValue)
                    return _visiteViewModel.Visite.VisiDateCreation.Value.ToString("dd/MM/yyyy");
                return "";
            }
        }

        public string SuiviAdmin_DateEmissionDoc
        {
            get
            {
                if (LaVisite.VisiDateEmissionDoc.HasValue)
                    return LaVisite.VisiDateEmissionDoc.Value.ToString("dd/MM/yyyy");
                return "";
            }

            set { }
        }

        public string SuiviAdmin_NumeroDossier
        {
            get => LaVisite.VisiNumeroDossier;
        }

        public string SuiviAdmin_DateEnvoiAnnexe3
        {
            get
            {
                if (LaVisite.VisiDateEnvoiAnnexe3.HasValue)
                    return LaVisite.VisiDateEnvoiAnnexe3.Value.ToString("dd/MM/yyyy");
                return "";
            }

            set { }
        }

        public bool SuiviAdmin_ReponseEstAcceptee
        {
            // The owner's answer is tri-state, and null shows neither accepted nor refused. Only
            // setting true writes, so each radio button stores its own answer, and both setters
            // raise the pair.
            get => LaVisite.VisiReponseProprietaire.GetValueOrDefault();
            set
            {
                if (!LaVisite.VisiReponseProprietaire.GetValueOrDefault() && value)
                {
                    LaVisite.VisiReponseProprietaire = true;
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_ReponseEstRefusee
        {
            get => LaVisite.VisiReponseProprietaire == null ? false : !LaVisite.VisiReponseProprietaire.Value;
            set
            {
                if (LaVisite.VisiReponseProprietaire != false && value)
                {
                    LaVisite.VisiReponseProprietaire = false;
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                    this.RaisePropertyChangedWithTrace(() => SuiviAdmin_ReponseEstRefusee);
                }
            }
        }
        #endregion


        #region Parametrage pour meubles sportifs

        /// <summary>
        /// Retourne toujours False, le type de meuble sportif se charge par le server
        /// </summary>
        public bool EstGrilleVelo => false;

        #endregion
    }

    #endregion
}
