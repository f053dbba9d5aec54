using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using MvvmCross.Commands;
using MvvmCross.Navigation.EventArguments;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.Data;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisiteView")]
public class ResultatVisiteViewModel : Base.BaseViewModel<Visite>, IResultat, INotifyPropertyChanged
{
    private Visite _LaVisite;

    public Visite LaVisite
    {
        get { return _LaVisite; }
        set { _LaVisite = value; }
    }


    private int _categorie;

    private int _version;

    private readonly IVisiteManager VisiteManager;
    
    private int _NbPointsOptionnels;

    private int _NbPointsObligatoires;

    private int _NbPointsObligatoiresPossibles;

    private int _NbPointsOptionnelsPossibles;
    public Dictionary<int, IInfoCritere> Criteres { get; set; }

    public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }



    private CMoteur InstanceMoteur => CMoteur.Instance;

    public ResultatVisiteViewModel()
    {
    }

    #region Propriétés privées

    private VisiteMoteur _VisiteMoteur { get; set; }

    #endregion

    public ResultatVisiteViewModel(VisiteMoteur visiteMoteur)
    {
        // The view listens to the PropertyChanged declared below; the changes the base class raises
        // (SetProperty, RaisePropertyChanged) are passed on to it.
        base.PropertyChanged += (s, e) => PropertyChanged?.Invoke(s, e);
        LaVisite = visiteMoteur;
        VisiteManager = new ApiVisiteManager();
        // Local mode swaps the API manager for the local one. Every later call through
        // VisiteManager, such as versions and cancelling an extraction, follows this choice.
        if (ApplicationViewModel.Instance.IsLocal)
        {
            VisiteManager = new LocalVisiteManager();
        }


        _VisiteMoteur = visiteMoteur;


        // Only these tab names are handed to InitOnglets.
        var OngletsActifs= new List<string>(){"Surfaces","Critères N/A"};
        // The model objects must exist before InitDonneesAsync, because it reads C057,
        // QGen_Capacites and the question properties by reflection.
        InitPartieViewModel();
        InitCritereModel();
        InitQuestionModel();
        InitOnglets(OngletsActifs);
        // The task is not awaited, so the constructor returns before the data is loaded.
        // IsMajEnCours is cleared straight away here and again when InitDonneesAsync finishes.
        _ = SafeExecuteAsync(InitDonneesAsync, "InitDonneesAsync");
        IsMajEnCours = false;
    }

    private async Task InitDonneesAsync()
    {
        Meuble = _VisiteMoteur.Meuble;

        var codes = InstanceMoteur.Criteres.ToList();
        _visiteViewModel = new VisiteViewModel(_VisiteMoteur, this);
        // A missing requested classification or version falls back to 1. The category drives every
        // criterion status.
        _categorie = _VisiteMoteur.VisiClassementDemande ?? 1;
        _version = _VisiteMoteur.VisiVersion ?? 1;

        Criteres = new Dictionary<int, IInfoCritere>();
        Questions = new Dictionary<eQuestion, IInfoQuestion>();
        _pieces = new List<IPiece>();

        InitCriteres();

        // Questions are bound by reflection: each eQuestion value between QGen_NbPieces and
        // Qpart_Sejour must have a public property whose name is one of that value's enum names, or
        // First throws. Adding an enum value inside that range needs a matching property.
        var questions = GetType().GetProperties().Where(pi => pi.Name.StartsWith("Q")).ToList();
        // The loop relies on the enum values between the two bounds being contiguous and ordered.
        // Each value is stepped with ++, so a gap would lead to a lookup for a name that has no
        // property.
        for (var q = eQuestion.QGen_NbPieces; q <= eQuestion.Qpart_Sejour; q++)
        {
            var _q = q;
            var c = (IInfoQuestion)questions.First(pi => Enum.TryParse(pi.Name, out eQuestion pq) && pq == _q).GetValue(this);
            SetInfoQuestion(q, c);
        }

        // The generic question list is registered after the reflected properties. For any
        // eQuestion present in both, the QuestionOuiNonViewModel from ListeQuestionsCriteres
        // replaces the property value, because SetInfoQuestion overwrites existing keys.
        ListeQuestionsCriteres.ForEach(lqc => SetInfoQuestion(lqc.Type, lqc));

        // Saved answers are applied only after every question is registered. Ids with no
        // registered question are skipped silently, so stale data does not throw.
        _VisiteMoteur.Donnees.Questions.Question.ForEach(x =>
        {
            var c = GetInfoQuestion(x.Id);
            if (c is not null)
            {
                 c.ResultatAsString = x.Resultat;
            }
        });

        // This runs after the saved answers are loaded, because the label of criterion 27 depends
        // on the capacity answer.
        InitLibellesSuivantCapacite();
        _pieces = new List<IPiece>();
        // Only pieces with Id >= 0 are saved rooms. Id -1 is reserved for the pseudo-pieces that
        // hold the equipment and service chapters built below.
        foreach (var piece in _VisiteMoteur.Donnees.Pieces.Pieces.Where(x=>x.Id>=0))
        {
            var pieceVM = new PieceViewModel(piece.Id, this)
            {
                Type = piece.Type,
                Surface = piece.Surface,
                Nom = piece.Nom,
                EstHabitable = piece.Habitable,
                NbCouchages = piece.NbCouchages,
                EstModifiable = EstModifiable
            };
            _pieces.Add(pieceVM);
        }
        
        // Saved criterion values are applied after the rooms exist, so OnValeurChanged and
        // OnSousValeurChanged can propagate to per-room state. Ids that resolve to nothing through
        // GetInfoCritere are ignored.
        _VisiteMoteur.Donnees.Criteres.Critere.ForEach(x =>
        {
            var c = GetInfoCritere(x.Id);
            if (c is not null)
            {
                c.Statut = x.Statut;
                c.Commentaire = x.Commentaire;
                c.ValeurAsString = x.Valeur;
                c.Resultat = x.Resultat;
                // Both change hooks are raised by hand, because assigning ValeurAsString during
                // load is not counted as an edit of the value.
                c.OnValeurChanged();
                c.OnSousValeurChanged();
            }
            
        });
        // Two separate pseudo-pieces with Id -1 are used so that equipment and service chapters
        // each get their own ChapitreViewModel list. They are never added to _pieces.
        var piecesParticulieres = new PieceViewModel(-1, this);
        var criteresParticuliers = new PieceViewModel(-1, this);
        LoadChapitre(GetCriteresEquipements(), piecesParticulieres);
        LoadChapitre(GetCriteresServices(), criteresParticuliers);
        ListeChapitresEquipements = piecesParticulieres.ListeChapitres.ToList();
        ListeChapitresServices = criteresParticuliers.ListeChapitres.ToList();

        // Criterion 57's sub-items are rebuilt on every load. Its constructor in InitCritereModel
        // gives it no children, so the list is filled here, where the category is known.
        C057.Criteres = new List<CritereViewModel>
        {
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Verres"
            },
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Assiettes"
            },
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Assiettes à dessert"
            },
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Grandes cuillères"
            },
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Petites cuillères"
            },
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Couteaux"
            },
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Fourchettes"
            },
            new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Bols ou équivalents"
            },
                new CritereOuiNonViewModel(0, this)
            {
                LibelleCourt = "- Tasses à café"
            }
           
        };

        // Categories 4 and 5 add three glass items. This branch reads Categorie, so it must stay
        // after _categorie is assigned.
        if (Categorie > 3)
        {
            C057.Criteres.AddRange(new List<CritereOuiNonViewModel>
            {
                
                new CritereOuiNonViewModel(0, this)
                {
                    LibelleCourt = "- Verres à vin"
                },
                new CritereOuiNonViewModel(0, this)
                {
                    LibelleCourt = "- Verres apéritif"
                },
                new CritereOuiNonViewModel(0, this)
                {
                    LibelleCourt = "- Coupes à champagne"
                }
            });
        }

        // The composite value is read again after the sub-items exist, so OnSousValeurChanged can
        // spread the stored value onto the new children. A missing entry 57 leaves ValeurAsString
        // null.
        C057.ValeurAsString = _VisiteMoteur.Donnees.Criteres.Critere.FirstOrDefault(x => x.Id == 57)?.Valeur;
        C057.OnSousValeurChanged();

        // Room criteria are loaded last, once every criterion has its saved value and status.
        foreach (var piece in _pieces)
        {
            var p = (PieceViewModel)piece;
            p.LoadCriteres();
        }

        // The version list is awaited before the first scoring pass, and IsMajEnCours is cleared
        // only at the very end.
        await InitVersions();
        ActualiserResultat();

        IsMajEnCours = false;
    }
    private void InitCriteres()
    {
        var criteres = InstanceMoteur.Criteres.ToList();
        // Properties ending in "bis" are filtered out so that a variant property sharing the "C"
        // prefix is not matched by the three-digit name lookup.
        var propriétés = GetType().GetProperties().Where(pi => pi.Name.StartsWith("C") && !pi.Name.EndsWith("bis")).ToList();
        // Criteria are bound by reflection: for each number from 1 to 112 a public property named
        // "C" plus three digits must exist, or First throws. Renaming one of the C properties
        // breaks this loop at run time, not at compile time.
        for (int i = 1; i <= 112; i++)
        {
            var c = (IInfoCritere)propriétés.First(pi => pi.Name == $"C{i:000}").GetValue(this);
            c.Critere = criteres.FirstOrDefault(x => x.Numero == i);
            // StatutParCategorie is indexed by the current Categorie, so a criterion's status
            // depends on the requested star level. This must run after _categorie is set, which is
            // why InitDonneesAsync assigns _categorie before calling InitCriteres.
            c.Statut = c.Critere.StatutParCategorie[Categorie];
            SetInfoCritere(i, c);
        }  
    }
    
    public async Task InitVersions()
    {
        List<ElementListeVersionViewModel> versionsOrdonnees;
        List<Visite> versions;
        // Versions are grouped by the reference visit when one exists. Otherwise the provisional
        // id is used, so an unsaved visit still finds its own copies.
        if (_visiteViewModel.Visite.VisiteReferenceID.HasValue)
        {
            versions = await VisiteManager.GetVersions(Meuble,_visiteViewModel.Visite.VisiteReferenceID.Value);
        }
        else
        {
            versions = await VisiteManager.GetVersions(Meuble,_visiteViewModel.Visite.VisiteIDProvisoire); 
        }
        // Versions are shown in ascending VisiVersion order.
        versionsOrdonnees = versions.Select(x => new ElementListeVersionViewModel(this, x)).OrderBy(x => x.VisiVersion).ToList();
       

        // With no stored versions, the current visit is shown as the only entry, so the list is
        // never empty.
        if (!versionsOrdonnees.Any())
        {
            versionsOrdonnees.Add(new ElementListeVersionViewModel(this,_VisiteMoteur));
        }

        // No version can be deleted from this screen.
        versionsOrdonnees.ForEach(x => x.VisiteEstSupprimable = false);
        Versions = new ObservableCollection<ElementListeVersionViewModel>(versionsOrdonnees);

    }

    // LOADERS

    public IEnumerable<IInfoCritere> GetCriteresEquipements()
    {
        var criteresEquipements = InstanceMoteur.GetCriteresEquipements();
        return GetCriteres(null, criteresEquipements.ToList());
    }

    public IEnumerable<IInfoCritere> GetCriteresServices()
    {
        var criteresEquipements = InstanceMoteur.GetCriteresServices();
        return GetCriteres(null, criteresEquipements.ToList());
    }

    public void InitLibellesSuivantCapacite()
    {
        if (QGen_Capacites.Resultat != null)
        {
            // "#NNN#" in the label of criterion 27 is replaced by the capacity value. When
            // capacity is null the label keeps its placeholder.
            C027.LibelleCourt = InstanceMoteur.RechercherCritere(27).LibelleCourt.Replace("#NNN#", $"{ QGen_Capacites.Resultat.Value}");
        }
    }

    public void InitPartieViewModel()
    {
        IsSuiviAdminVisible = true;
        
    }

    public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece)
    {
        var listeChapitres = new List<ChapitreViewModel>();
        var pieceVM = piece as PieceViewModel;
        // One chapter is created per distinct (Chapitre, NumeroChapitre) pair, in order of first
        // appearance in criteres. The criteria are then grouped by NumeroChapitre alone.
        criteres.Select(x => new { x.Critere.Chapitre,x.Critere.NumeroChapitre }).Distinct().ToList().ForEach(x =>
        {
            listeChapitres.Add(new ChapitreViewModel(pieceVM,this)
            {
                Libelle = x.Chapitre,
                NumeroChapitre = x.NumeroChapitre
            });
        });
        listeChapitres.ForEach(x =>
        {
            x.ListeCriteres = new List<CritereViewModel>();
            criteres.Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre)
                .ForEach(c =>
                {
                    // The cast to CritereViewModel gives null for any other IInfoCritere, and that
                    // null is added to the list as it is.
                    x.ListeCriteres.Add(c as CritereViewModel);
                });

        });
        // The piece must be a PieceViewModel: the cast above gives null otherwise, and this
        // assignment would throw.
        pieceVM.ListeChapitres = new ObservableCollection<ChapitreViewModel>(listeChapitres);
    }

    #region Critères

    public CritereCompositeOuiNonViewModel C000 { get; set; }

    #region Surfaces

    public CritereSurfaceViewModel C001 { get; set; }
    public CritereSurfaceViewModel C002 { get; set; }
    public CritereSurfaceViewModel C003 { get; set; }
    public CritereSurfaceViewModel C004 { get; set; }

    public CritereSurfaceViewModel C005 { get; set; }

    #endregion
    #region Équipements des pièces

    public CritereCommunOuiNonViewModel C006 { get; set; }
    public CritereCommunOuiNonViewModel C007 { get; set; }
    public CritereOuiNonViewModel C008 { get; set; }
    public CritereOuiNonViewModel C009 { get; set; }

    public CritereOuiNonViewModel C00A { get; set; }

    public CritereOuiNonViewModel C00B { get; set; }
    public CritereOuiNonViewModel C00C { get; set; }
    public CritereOuiNonViewModel C00D { get; set; }
    public CritereOuiNonViewModel C00E { get; set; }

    public CritereOuiNonViewModel C010 { get; set; }
    public CritereOuiNonViewModel C011 { get; set; }
    public CritereOuiNonViewModel C012 { get; set; }
    public CritereOuiNonViewModel C013 { get; set; }
    public CritereOuiNonViewModel C014 { get; set; }

    public CritereOuiNonViewModel C015 { get; set; }

    public CritereOuiNonViewModel C016 { get; set; }

    public CritereCommunOuiNonViewModel C017 { get; set; }

    public CritereCommunOuiNonViewModel C018 { get; set; }

    public CritereOuiNonViewModel C019 { get; set; }

    public CritereCommunOuiNonViewModel C020 { get; set; }

    public CritereOuiNonViewModel C021 { get; set; }
    public CritereOuiNonViewModel C022 { get; set; }
    public CritereOuiNonViewModel C023 { get; set; }
    public CritereOuiNonViewModel C024 { get; set; }

    public CritereCompositeOuiNonViewModel C025 { get; set; }

    public CritereCommunOuiNonViewModel C026 { get; set; }

    public CritereCommunOuiNonViewModel C027 { get; set; }

    public CritereOuiNonViewModel C028 { get; set; }

    public CritereOuiNonViewModel C029 { get; set; }

    public CritereCommunOuiNonViewModel C030 { get; set; }
    public CritereCommunOuiNonViewModel C031 { get; set; }
    public CritereCommunOuiNonViewModel C032 { get; set; }
    public CritereCommunOuiNonViewModel C033 { get; set; }
    public CritereCommunOuiNonViewModel C034 { get; set; }
    public CritereCommunOuiNonViewModel C035 { get; set; }

    public CritereCommunOuiNonViewModel C036 { get; set; }

    public CritereOuiNonViewModel C037 { get; set; }

    public CritereCompositeOuiNonViewModel C038 { get; set; }

    public CritereCommunOuiNonViewModel C039 { get; set; }

    public CritereOuiNonViewModel C040 { get; set; }

    public CritereCompositeOuiNonViewModel C041 { get; set; }

    public CritereCommunOuiNonViewModel C042 { get; set; }

    public CritereCommunOuiNonViewModel C043 { get; set; }
    public CritereCommunOuiNonViewModel C044 { get; set; }
    public CritereCommunOuiNonViewModel C045 { get; set; }
    public CritereCommunOuiNonViewModel C046 { get; set; }
    public CritereCommunOuiNonViewModel C047 { get; set; }
    public CritereCommunOuiNonViewModel C048 { get; set; }

    public CritereCommunOuiNonViewModel C049 { get; set; }

    public CritereOuiNonViewModel C050 { get; set; }
    public CritereComboViewModel C051 { get; set; }

    public CritereOuiNonViewModel C052 { get; set; }
    public CritereOuiNonViewModel C053 { get; set; }
    public CritereOuiNonViewModel C054 { get; set; }
    public CritereOuiNonViewModel C055 { get; set; }

    public CritereOuiNonViewModel C056 { get; set; }

    public CritereCompositeOuiNonViewModel C057 { get; set; }
    public CritereCompositeOuiNonViewModel C058 { get; set; }

    public CritereOuiNonViewModel C059 { get; set; }
    public CritereOuiNonViewModel C060 { get; set; }
    public CritereOuiNonViewModel C061 { get; set; }
    public CritereOuiNonViewModel C062 { get; set; }
    public CritereOuiNonViewModel C063 { get; set; }

    public CritereOuiNonViewModel C064 { get; set; }

    public CritereEtatPropreteViewModel C085 { get; set; }

    #endregion
    #region Équipements généraux

    public CritereCommunEtatPropreteViewModel C081 { get; set; }
    public CritereCommunEtatPropreteViewModel C082 { get; set; }
    public CritereCommunEtatPropreteViewModel C083 { get; set; }
    public CritereCommunEtatPropreteViewModel C084 { get; set; }

    public CritereOuiNonViewModel C065 { get; set; }

    public CritereOuiNonViewModel C066 { get; set; }

    public CritereOuiNonViewModel C067 { get; set; }

    public CritereOuiNonViewModel C068 { get; set; }

    public CritereOuiNonViewModel C069 { get; set; }

    public CritereOuiNonViewModel C070 { get; set; }

    public CritereOuiNonViewModel C071 { get; set; }

    public CritereOuiNonViewModel C072 { get; set; }

    public CritereOuiNonViewModel C073 { get; set; }

    public CritereOuiNonViewModel C074 { get; set; }

    public CritereOuiNonViewModel C075 { get; set; }

    public CritereOuiNonViewModel C076 { get; set; }

    public CritereOuiNonViewModel C077 { get; set; }

    public CritereOuiNonViewModel C078 { get; set; }

    public CritereOuiNonViewModel C079 { get; set; }

    public CritereOuiNonViewModel C080 { get; set; }

    #endregion
    #region Services

    public CritereOuiNonViewModel C086 { get; set; }
    public CritereOuiNonViewModel C087 { get; set; }
    public CritereOuiNonViewModel C088 { get; set; }
    public CritereOuiNonViewModel C089 { get; set; }
    public CritereOuiNonViewModel C090 { get; set; }
    public CritereOuiNonViewModel C091 { get; set; }
    public CritereOuiNonViewModel C092 { get; set; }
    public CritereOuiNonViewModel C093 { get; set; }
    public CritereOuiNonViewModel C094 { get; set; }
    public CritereOuiNonViewModel C095 { get; set; }
    public CritereOuiNonViewModel C096 { get; set; }
    public CritereOuiNonViewModel C097 { get; set; }
    public CritereOuiNonViewModel C098 { get; set; }
    public CritereOuiNonViewModel C099 { get; set; }
    public CritereOuiNonViewModel C100 { get; set; }
    public CritereOuiNonViewModel C101 { get; set; }
    public CritereOuiNonViewModel C102 { get; set; }
    public CritereOuiNonViewModel C103 { get; set; }
    public CritereOuiNonViewModel C104 { get; set; }
    public CritereOuiNonViewModel C105 { get; set; }
    public CritereOuiNonViewModel C106 { get; set; }
    public CritereOuiNonViewModel C107 { get; set; }
    public CritereOuiNonViewModel C108 { get; set; }
    public CritereOuiNonViewModel C109 { get; set; }
    public CritereOuiNonViewModel C110 { get; set; }
    public CritereOuiNonViewModel C111 { get; set; }
    public CritereOuiNonViewModel C112 { get; set; }

    #endregion
    #endregion

    #region Questions

    public int Categorie => _categorie;

    public int NbCriteresObligatoires {get;set;}

    public int NbCriteresObligatoiresPossibles {get;set;}

    public int NbCriteresOptionnelsPossibles 
    {get;set;}

    public int NbCriteresOptionnels
    {get;set;}

    public bool AvecNotification {get;set;}

    public int NbPointsOptionnels
    {
        get => _NbPointsOptionnels;
        set
        {
            if (_NbPointsOptionnels == value) return;
            _ = SetProperty(ref _NbPointsOptionnels, value);
        }
    }

    public int NbPointsObligatoires
    {
        get => _NbPointsObligatoires;
        set
        {
            if (_NbPointsObligatoires == value) return;
            _ = SetProperty(ref _NbPointsObligatoires, value);
        }
    }

    public int NbPointsObligatoiresPossibles
    {
        get => _NbPointsObligatoiresPossibles;
        set
        {
            if (_NbPointsObligatoiresPossibles == value) return;
            _ = SetProperty(ref _NbPointsObligatoiresPossibles, value);
        }
    }

    public int NbPointsOptionnelsPossibles
    {
        get => _NbPointsOptionnelsPossibles;
        set => SetProperty(ref _NbPointsOptionnelsPossibles, value);
    }
    List<IPiece> _pieces;
    public List<IPiece> Pieces
    {
        get
        {
            return _pieces;
        }
        set{
            if (_pieces != value)
            {
                SetProperty(ref _pieces, value);
            }
        }
    }

    ObservableCollection<ElementListeVersionViewModel> _versions;
    public ObservableCollection<ElementListeVersionViewModel> Versions
    {
        get
        {
            return _versions;
        }
        set
        {
            if (_versions != value)
            {
                SetProperty(ref _versions, value);
            }
        }
    }


    List<QuestionOuiNonViewModel> _ListeQuestionsCriteres;
    public List<QuestionOuiNonViewModel> ListeQuestionsCriteres {
        get
        {
            return _ListeQuestionsCriteres;
        }
        set
        {
            if (_ListeQuestionsCriteres != value)
            {
                SetProperty(ref _ListeQuestionsCriteres, value);
                RaisePropertyChangedWithTrace(() => ListeQuestionsCriteres);
            }
        }
    }

    public QuestionNoteViewModel QGen_Capacites { get; set; }

    public QuestionNoteViewModel QGen_Etage { get; set; }

    public QuestionNoteViewModel QGen_NombrePiecesHabitables { get; set; }

    public QuestionEnumViewModel<eTypeLogement> QGen_TypeLogement { get; set; }

    

    public QuestionOuiNonViewModel QPart_ContrainteAscenseur
    {
        get => _QPart_ContrainteAscenseur;
        set
        {
            if (_QPart_ContrainteAscenseur != value)
            {
                SetProperty(ref _QPart_ContrainteAscenseur, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_ContrainteParkingProximite
    {
        get => _QPart_ContrainteParkingProximite;
        set
        {
            if (_QPart_ContrainteParkingProximite != value)
            {
                SetProperty(ref _QPart_ContrainteParkingProximite, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_ContrainteParkingPrivatif
    {
        get => _QPart_ContrainteParkingPrivatif;
        set
        {
            if (_QPart_ContrainteParkingPrivatif != value)
            {
                SetProperty(ref _QPart_ContrainteParkingPrivatif, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    private QuestionOuiNonViewModel _QPart_ContrainteAscenseur, _QPart_ContrainteParkingProximite, _QPart_ContrainteParkingPrivatif;
    private QuestionOuiNonViewModel _QPart_TriSelectif, _QPart_AccesInternet, _QPart_Handicap, _QPart_Sejour;
    public QuestionOuiNonViewModel QPart_TriSelectif
    {
        get => _QPart_TriSelectif;
        set
        {
            if (_QPart_TriSelectif != value)
            {
                SetProperty(ref _QPart_TriSelectif, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_AccesInternet
    {
        get => _QPart_AccesInternet;
        set
        {
            if (_QPart_AccesInternet != value)
            {
                SetProperty(ref _QPart_AccesInternet, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_Handicap
    {
        get => _QPart_Handicap;
        set
        {
            if (_QPart_Handicap != value)
            {
                SetProperty(ref _QPart_Handicap, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_Sejour
    {
        get => _QPart_Sejour;
        set
        {
            if (_QPart_Sejour != value)
            {
                SetProperty(ref _QPart_Sejour, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_ContrainteDoubleVitrage
    {
        get => _QPart_ContrainteDoubleVitrage;
        set
        {
            if (_QPart_ContrainteDoubleVitrage != value)
            {
                SetProperty(ref _QPart_ContrainteDoubleVitrage, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_ContrainteAltitude
    {
        get => _QPart_ContrainteAltitude;
        set
        {
            if (_QPart_ContrainteAltitude != value)
            {
                SetProperty(ref _QPart_ContrainteAltitude, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    public QuestionOuiNonViewModel QPart_DOMTOM
    {
        get => _QPart_DOMTOM;
        set
        {
            if (_QPart_DOMTOM != value)
            {
                SetProperty(ref _QPart_DOMTOM, value);
                RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
            }
        }
    }

    private QuestionOuiNonViewModel _QPart_ContrainteDoubleVitrage, _QPart_ContrainteAltitude, _QPart_DOMTOM;

    #endregion
    public double? SurfaceReference
    {
        get => C001?.Valeur;
        set
        {
            var s = C001 != null ? C001.Valeur : null;
            var v = value;
            if (s != v)
            {
                C001.Valeur = value;
                RaisePropertyChangedWithTrace(() => SurfaceReference);
            }
        }
    }
    double? _SurfaceMeuble;
    public double? SurfaceMeuble
    {
        get
        {
            return _SurfaceMeuble;
        }
        set
        {
            var s =  _SurfaceMeuble;
            var v =  value;
            if (s != v)
            {
                _ = SetProperty(ref _SurfaceMeuble, value);
            }
        }
    }
    double? _SurfaceReferenceAvecTolerance10;
    public double? SurfaceReferenceAvecTolerance10
    {
        get
        {
            return _SurfaceReferenceAvecTolerance10;
        }
        set
        {
            var s =  _SurfaceReferenceAvecTolerance10;
            var v =  value;
            if (s != v)
            {
                _ = SetProperty(ref _SurfaceReferenceAvecTolerance10, value);
            }
        }
    }

    double? _SurfaceHabitable;
    public double? SurfaceHabitable
    {
        get
        {
            return _SurfaceHabitable;
        }
        set
        {
            var s =  _SurfaceHabitable;
            var v =  value;
            if (s != v)
            {
                _ = SetProperty(ref _SurfaceHabitable, value);
            }
        }
    }


    public double? SurfaceReferencePlus100Pourcent
    {
        get => C005?.Valeur;
        set
        {
            C005.Valeur = value;
            RaisePropertyChangedWithTrace(() => SurfaceReferencePlus100Pourcent);
        }
    }

    public double? SurfaceReferencePlus25Pourcent
    {
        get => C002?.Valeur;
        set
        {
            C002.Valeur = value;
            RaisePropertyChangedWithTrace(() => SurfaceReferencePlus25Pourcent);
        }
    }

    public double? SurfaceReferencePlus50Pourcent
    {
        get => C003?.Valeur;
        set
        {
            C003.Valeur = value;
            RaisePropertyChangedWithTrace(() => SurfaceReferencePlus50Pourcent);
        }
    }

    public double? SurfaceReferencePlus75Pourcent
    {
        get => C004?.Valeur;
        set
        {
            C004.Valeur = value;
            RaisePropertyChangedWithTrace(() => SurfaceReferencePlus75Pourcent);
        }
    }

    public VisiteViewModel _visiteViewModel { get; set; }

    public IVisite Visite => _visiteViewModel;

    Meuble _Meuble;
    public Meuble Meuble
    {
        get
        {
            return _Meuble;
        }
        set
        {
            if (_Meuble != value)
            {
                SetProperty(ref _Meuble, value);
            }
        }
    }

    CInfoCommune _Commune;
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

    public List<IPiece> PiecesVisibles => PiecesVisible();

    /// <summary>
    /// Recalcule le résultat evaluation
    /// </summary>
    public void ActualiserResultat()
    {
        // Every criterion and then every question is pushed through the engine before the global
        // recomputation, so cached per-item results are current when ActualiserResultat aggregates
        // them.
        foreach (var _ in Criteres) InstanceMoteur.NotifierChangementCritere(_.Key, this, true, false);
        foreach (var _ in Questions) InstanceMoteur.NotifierChangementQuestion(_.Key, this);
       InstanceMoteur.ActualiserResultat(this);
    }

    /// <summary>
    /// Récupère tous les critères du résultat
    /// </summary>
    /// <returns>La liste des critères</returns>
    public List<IInfoCritere> GetAllCriteres()
    {
        return Criteres.Select(x => x.Value).ToList();
    }

    /// <summary>
    /// Récupère les critères composés d'un extracteur
    /// </summary>
    /// <returns>La liste des critères</returns>
    public List<IInfoCritere> GetCriteres(IPiece piece, List<int> extracteur)
    {
        if (extracteur == null) return new List<IInfoCritere>();

        var criteres = new List<IInfoCritere>();
        // Criteria are returned in ascending number order whatever the order of the extractor. A
        // number missing from Criteres throws KeyNotFoundException.
        foreach (var numeroCritere in extracteur.OrderBy(i => i))
        {
            var critere = (CritereViewModel)Criteres[numeroCritere];
            // A shared ("commun") criterion keeps one instance per room. It is replaced by the
            // piece-specific instance, which gets the parent's reference definition copied in.
            // When the piece has none, the criterion is left out.
            if (critere.EstCommun)
            {
                // With piece null, as used by the equipment and service loaders, the result
                // depends on how GetCriterePiece handles a null piece.
                var critereCommun = critere.GetCriterePiece((PieceViewModel)piece);
                if(critereCommun != null){
                    critereCommun.Critere = critere.Critere;
                    criteres.Add(critereCommun);
                }
            }
            else
            {
                criteres.Add(critere);
            }
        }

        return criteres;
    }

    /// <summary>
    /// Récupère les critères composés d'une pièce
    /// </summary>
    /// <returns>La liste des critères</returns>
    public List<IInfoCritere> GetCriteres(IPiece piece)
    {
        var extracteurCriteresEtatProprete = InstanceMoteur.GetCriteresEtatProprete(piece.Type);
        var extracteurCriteresGeneraux = InstanceMoteur.GetCriteresGeneraux(piece);
        var extracteurCriteresSpecifiques = InstanceMoteur.GetCriteresSpecifiques(piece, this);
        var emptyArray = new int[0];
        // Union removes numbers that appear in more than one extractor, so each criterion appears
        // once. A null extractor counts as empty.
        var extracteur = (extracteurCriteresEtatProprete ?? emptyArray)
            .Union(extracteurCriteresGeneraux ?? emptyArray)
            .Union(extracteurCriteresSpecifiques ?? emptyArray)
            .ToList();

        return GetCriteres(piece, extracteur);
    }

    public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
    {
        // Number 0 is not in Criteres, since InitCriteres starts at 1. It is resolved through
        // GetSpecialCritere, where the suffix picks the composite C000 or one of its parts.
        if (!Criteres.ContainsKey(numeroCritere))
            return GetSpecialCritere(numeroCritere, suffix);

        return Criteres[numeroCritere];
    }

    public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
    {
        if (!Criteres.ContainsKey(numeroCritere))
            return GetSpecialCritere(numeroCritere, suffix) as IInfoCritere<TValue>;

        return Criteres[numeroCritere] as IInfoCritere<TValue>;
    }

    public IInfoQuestion GetInfoQuestion(eQuestion type, string suffix = "")
    {
        if (!Questions.ContainsKey(type))
            return null;
        return Questions[type];
    }

    public IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
    {
        if (Questions.ContainsKey(typeQuestion))
            return Questions[typeQuestion] as IInfoQuestion<TValue>;
        return null;
    }

    // INITIALISERS

    public void InitCritereModel()
    {
        // Composite Oui/Non
        C00A = new CritereOuiNonViewModel(0, this);
        C00B = new CritereOuiNonViewModel(0, this);
        C00C = new CritereOuiNonViewModel(0, this);
        C00D = new CritereOuiNonViewModel(0, this);
        C00D = new CritereOuiNonViewModel(0, this);
        C00E = new CritereOuiNonViewModel(0, this);
        // C000 is a mandatory composite built from the five parts C00A to C00E. GetSpecialCritere
        // resolves these by the suffixes "A" to "E".
        C000 = new CritereCompositeOuiNonViewModel(0, this, true, new CritereOuiNonViewModel[]{C00A,C00B,C00C,C00D,C00E})
        { Statut = eStatutCritere.Obligatoire };

        //Surfaces
        C001 = new CritereSurfaceViewModel(1, this);
        C002 = new CritereSurfaceViewModel(2, this);
        C003 = new CritereSurfaceViewModel(3, this);
        C004 = new CritereSurfaceViewModel(4, this);
        C005 = new CritereSurfaceViewModel(5, this);
        
        //Equipement des pièces
        C007 = new CritereCommunOuiNonViewModel(7, this);
        C082 = new CritereCommunEtatPropreteViewModel(82, this);
        C083 = new CritereCommunEtatPropreteViewModel(83, this);
        C006 = new CritereCommunOuiNonViewModel(6, this);
        C020 = new CritereCommunOuiNonViewModel(20, this);
        C017 = new CritereCommunOuiNonViewModel(17, this);
        C026 = new CritereCommunOuiNonViewModel(26, this);
        // Criteria 27 and 49 are created with withNotification false.
        C027 = new CritereCommunOuiNonViewModel(27, this, false);
       
        C011 = new CritereOuiNonViewModel(11, this);
        C012 = new CritereOuiNonViewModel(12, this);
        C014 = new CritereOuiNonViewModel(14, this);
        C015 = new CritereOuiNonViewModel(15, this);
        C028 = new CritereOuiNonViewModel(28, this);
        C050 = new CritereOuiNonViewModel(50, this);
        // The combo stores a float code per choice. The three "3" options differ only in the
        // decimal part (2.9, 2.91, 3.0), so they stay distinct while being close to 3.
        C051 = new CritereComboViewModel(51, this, new List<Tuple<string, float>>()
        {
            Tuple.Create("1", 1.0F),
            Tuple.Create("2", 2.0F),
            Tuple.Create("3 (Gaz)", 2.9F),
            Tuple.Create("3 (Elect)", 2.91F),
            Tuple.Create("3 (Induc)", 3.0F),
            Tuple.Create("4 ou +", 4.0F)
        });
        C052 = new CritereOuiNonViewModel(52, this);
        C053 = new CritereOuiNonViewModel(53, this);
        C054 = new CritereOuiNonViewModel(54, this);
        C055 = new CritereOuiNonViewModel(55, this);
        C056 = new CritereOuiNonViewModel(56, this);
        C057 = new CritereCompositeOuiNonViewModel(57, this, true);
       
        C058 = new CritereCompositeOuiNonViewModel(58, this, true, new CritereOuiNonViewModel[]{
            new (0, this)
            {
                LibelleCourt = "- 1 saladier",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 plat allant au four",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 plat",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 2 casseroles",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 poêle",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 tire-bouchon",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 paire de ciseaux",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 couteau à pain",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 passoire",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 couvercle",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 essoreuse à salade",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 plat à tarte",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- 1 ouvre-boîte",
                AfficherNumero = false
            }
        });
        C059 = new CritereOuiNonViewModel(59, this);
        C060 = new CritereOuiNonViewModel(60, this);
        C061 = new CritereOuiNonViewModel(61, this);
        C062 = new CritereOuiNonViewModel(62, this);
        C063 = new CritereOuiNonViewModel(63, this);
        C064 = new CritereOuiNonViewModel(64, this);
        
        C085 =  new CritereEtatPropreteViewModel(85, this);

        //Equipements généraux
        C018 = new CritereCommunOuiNonViewModel(18, this);
        C030 = new CritereCommunOuiNonViewModel(30, this);
        C031 = new CritereCommunOuiNonViewModel(31, this);
        C032 = new CritereCommunOuiNonViewModel(32, this);
        C033 = new CritereCommunOuiNonViewModel(33, this);
        C034 = new CritereCommunOuiNonViewModel(34, this);
        C035 = new CritereCommunOuiNonViewModel(35, this);
        C036 = new CritereCommunOuiNonViewModel(36, this);
        C084 = new CritereCommunEtatPropreteViewModel(84, this);
        C039 = new CritereCommunOuiNonViewModel(39, this);
        C042 = new CritereCommunOuiNonViewModel(42, this);
        C081 = new CritereCommunEtatPropreteViewModel(81, this);
        C043 = new CritereCommunOuiNonViewModel(43, this);
        C044 = new CritereCommunOuiNonViewModel(44, this);
        C045 = new CritereCommunOuiNonViewModel(45, this);
        C046 = new CritereCommunOuiNonViewModel(46, this);
        C047 = new CritereCommunOuiNonViewModel(47, this);
        C048 = new CritereCommunOuiNonViewModel(48, this);
        C049 = new CritereCommunOuiNonViewModel(49, this, false);
        C037 = new CritereOuiNonViewModel(37, this);
        C038 = new CritereCompositeOuiNonViewModel( 38, this, true, new CritereOuiNonViewModel[]{
            new (0, this)
            {
                LibelleCourt = "- Lavabo avec eau chaude",
                AfficherNumero = false
            },
            new (0, this)
            {
                LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche",
                AfficherNumero = false
            },
        });
        C040 = new CritereOuiNonViewModel(40, this);
        C041 = new CritereCompositeOuiNonViewModel(41, this, true, new CritereOuiNonViewModel[]
            {
                new (0, this)
                {
                    LibelleCourt = "- Lavabo avec eau chaude",
                    AfficherNumero = false,
                },
                new (0, this)
                {
                    LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche",
                    AfficherNumero = false,
                }
            });

        //Services
        C008 = new CritereOuiNonViewModel(8, this);
        C009 = new CritereOuiNonViewModel(9, this);
        C016 = new CritereOuiNonViewModel(16, this);
        C019 = new CritereOuiNonViewModel(19, this);
        C021 = new CritereOuiNonViewModel(21, this);
        C022 = new CritereOuiNonViewModel(22, this);
        C023 = new CritereOuiNonViewModel(23, this);
        C024 = new CritereOuiNonViewModel(24, this);
        C025 = new CritereCompositeOuiNonViewModel(25, this, true, new CritereOuiNonViewModel[]{
            new (0, this)
            {
                LibelleCourt = "- Seau et balai",
                AfficherNumero = false,
                
            },
            new (0, this)
            {
                LibelleCourt = "- Aspirateur ou équipement équivalent",
                AfficherNumero = false,
                
            },
            new (0, this)
            {
                LibelleCourt = "- Fer et table à repasser",
                AfficherNumero = false,
                
            }});
        C029 = new CritereOuiNonViewModel(29, this);
        C065 = new CritereOuiNonViewModel(65, this);
        C066 = new CritereOuiNonViewModel(66, this);
        C067 = new CritereOuiNonViewModel(67, this);
        C068 = new CritereOuiNonViewModel(68, this);
        C069 = new CritereOuiNonViewModel(69, this);
        C070 = new CritereOuiNonViewModel(70, this);
        C071 = new CritereOuiNonViewModel(71, this);
        C072 = new CritereOuiNonViewModel(72, this);
        C073 = new CritereOuiNonViewModel(73, this);
        C074 = new CritereOuiNonViewModel(74, this);
        C075 = new CritereOuiNonViewModel(75, this);
        C076 = new CritereOuiNonViewModel(76, this);
        C077 = new CritereOuiNonViewModel(77, this);
        C078 = new CritereOuiNonViewModel(78, this);
        C079 = new CritereOuiNonViewModel(79, this);
        C080 = new CritereOuiNonViewModel(80, this);
        C010 = new CritereOuiNonViewModel(10, this);
        C013 = new CritereOuiNonViewModel(13, this);

        
        //Services
        C086 = new CritereOuiNonViewModel(86, this);
        C087 = new CritereOuiNonViewModel(87, this);
        C088 = new CritereOuiNonViewModel(88, this);
        C089 = new CritereOuiNonViewModel(89, this);
        C090 = new CritereOuiNonViewModel(90, this);
        C091 = new CritereOuiNonViewModel(91, this);
        C092 = new CritereOuiNonViewModel(92, this);
        C093 = new CritereOuiNonViewModel(93, this);
        C094 = new CritereOuiNonViewModel(94, this);
        C095 = new CritereOuiNonViewModel(95, this);
        C096 = new CritereOuiNonViewModel(96, this);
        C097 = new CritereOuiNonViewModel(97, this);
        C098 = new CritereOuiNonViewModel(98, this);
        C099 = new CritereOuiNonViewModel(99, this);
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
    }

    public void InitQuestionModel()
    {
        // These yes/no questions are registered in Questions after the reflected properties and
        // take precedence for the same keys.
        ListeQuestionsCriteres = new List<QuestionOuiNonViewModel>
        {
            new (eQuestion.Qpart_DOMTOM, this, "Le meublé est-il situé dans les DOM-TOM"),
            new (eQuestion.Qpart_ContrainteAscenseur, this, "Le meublé est-il soumis à des contraintes locales ou architecturales pour les ascenseurs ?"),
            new (eQuestion.Qpart_ContrainteParkingProximite, this, "Le meublé est-il soumis à des contraintes locales pour les emplacements de parking à proximité ?"),
            new (eQuestion.Qpart_ContrainteParkingPrivatif, this, "Le meublé est-il soumis à des contraintes locales pour les emplacements de parking à proximité ?"),
            new (eQuestion.Qpart_AccesInternet, this, "Une impossibilité technique rend-t-elle l’accès à Internet haut débit impossible ?"),
            new (eQuestion.Qpart_Handicap, this, "Le logement est-il équipé pour l’accueil de personnes handicapées ?"),
            new (eQuestion.Qpart_TriSelectif, this, "Le tri sélectif a-t-il été mis en place par l’immeuble ou la commune ?"),
            new (eQuestion.Qpart_Sejour, this, "Le logement comprend-t-il un espace séjour ?"),
        };
        QGen_NombrePiecesHabitables = new QuestionNoteViewModel(eQuestion.QGen_NbPieces, this);
        QGen_Capacites = new QuestionNoteViewModel(eQuestion.QGen_Capacites, this);
        QGen_TypeLogement = new QuestionEnumViewModel<eTypeLogement>(eQuestion.QGen_TypeLogement, this);
        QGen_Etage = new QuestionNoteViewModel(eQuestion.QGen_Etage, this);
    }

    // NOTIFIEURS

    public void NotifierChangementContenuVisite()
    {
        RaisePropertyChangedWithTrace(() => FormulaireOK);
    }

    public void NotifierChangementQuestion(eQuestion typeQuestion, bool notifierVM = true)
    {
        // Notifications are ignored until the dictionaries are filled, and while the category is
        // 0. This stops engine calls while the model is being built.
        if (Questions.Count == 0 || Categorie == 0) return;

        // Capacity decides which rooms are visible, so the visible-room list is refreshed before
        // the engine runs.
        if (typeQuestion == eQuestion.QGen_Capacites)
            RaisePropertyChangedWithTrace(() => PiecesVisibles);

        InstanceMoteur.NotifierChangementQuestion(typeQuestion, this);
        CheckCompletionGlobal();
    }

    public void NotifierChangementCritere(int numeroCritere, bool notifierVM = true)
    {
        // Number 0 is the special composite outside the engine's numbering, so it is never
        // forwarded.
        if (Criteres.Count == 0 || Categorie == 0 || numeroCritere == 0)
            return;

        InstanceMoteur.NotifierChangementCritere(numeroCritere, this, notifierVM, true);
        CheckCompletionGlobal();
    }

    public void NotifierChangementPiece(IPiece piece, bool changementTypePiece = false)
    {
        if (changementTypePiece)
            NotifierChangementTypePiece(piece);

        InstanceMoteur.NotifierChangementPiece(piece, this);
    }

    public void OnSousValeurChanged(int numero)
    {
        // Criterion 42 derives its value from criterion 39 (see CalculerValeurCompositeReel), so a
        // change below 39 triggers a recount of 42.
        if (numero == 39)
        {
            C042.OnSousValeurChanged();
        }
    }

    // Utils

    public List<IPiece> PiecesVisible()
    {
        return Pieces.Where(x => InstanceMoteur.EstVisible(x, this)).ToList();
    }
    public void SetInfoCritere(int numeroCritere, IInfoCritere infoCritere)
    {
        if (Criteres.ContainsKey(numeroCritere))
            Criteres[numeroCritere] = infoCritere;
        else
            Criteres.Add(numeroCritere, infoCritere);
    }

    public void SetInfoQuestion(eQuestion typeQuestion, IInfoQuestion infoQuestion)
    {
        if (Questions.ContainsKey(typeQuestion))
            Questions[typeQuestion] = infoQuestion;
        else
            Questions.Add(typeQuestion, infoQuestion);
    }

    IInfoCritere GetSpecialCritere(int numeroCritere, string suffix = "")
    {
        if (numeroCritere == 0 && suffix == "")
        {
            return C000;
        }
        if (numeroCritere == 0 && suffix == "A")
        {
            return C00A;
        }
        if (numeroCritere == 0 && suffix == "B")
        {
            return C00B;
        }
        if (numeroCritere == 0 && suffix == "C")
        {
            return C00C;
        }
        if (numeroCritere == 0 && suffix == "D")
        {
            return C00D;
        }
        if (numeroCritere == 0 && suffix == "E")
        {
            return C00E;
        }
        return null;
    }

    void NotifierChangementTypePiece(IPiece piece)
    {
        var type = piece.Type;
        // A room of type AutresSurfaces gets no extra criteria attached.
        if (type == eTypePiece.AutresSurfaces)
            return;

        var extracteurCriteresEtatProprete = InstanceMoteur.GetCriteresEtatProprete(type);
        var extracteurCriteresGeneraux = InstanceMoteur.GetCriteresGeneraux(piece);
        var extracteurCriteresSpecifiques = InstanceMoteur.GetCriteresSpecifiques(piece, this);
        var emptyArray = new int[0];
        var extracteur = (extracteurCriteresEtatProprete ?? emptyArray)
            .Union(extracteurCriteresGeneraux ?? emptyArray)
            .Union(extracteurCriteresSpecifiques ?? emptyArray)
            .ToArray();
        // Every criterion whose number is in the room's extractor gains an entry for this room.
        // The room's criterion lists are then rebuilt from those entries.
        foreach (CritereViewModel critere in Criteres.Values)
        {
            var _c = critere;
            if (!extracteur.Any(i => i == _c.Numero)) continue;
            critere.AjouterPiece(piece);
        }

        ((PieceViewModel)piece).LoadCriteres();
        InstanceMoteur.NotifierChangementTypePiece(piece, this);
    }

    public IPiece AjouterPiece(int id)
    {
        var piece = new PieceViewModel(id, this);
        Pieces.Add(piece);
        NotifierChangementPiece(piece, changementTypePiece: true);
        return piece;
    }

    /// <summary>
    /// Changing the requested classification re-reads the category, re-applies per-category
    /// statuses through InitCriteres and rescores. The EstClassement flags are then raised for the
    /// star display.
    /// </summary>
    void NotifierChangementClassement()
    {
        _categorie = LaVisite.VisiClassementDemande ?? 1;
        InitCriteres();
        ActualiserResultat();
        RaisePropertyChangedWithTrace(() => EstClassement1);
        RaisePropertyChangedWithTrace(() => EstClassement2);
        RaisePropertyChangedWithTrace(() => EstClassement3);
        RaisePropertyChangedWithTrace(() => EstClassement4);
        RaisePropertyChangedWithTrace(() => EstClassement5);
    }
    public bool EstClassement1 => Categorie >= 1;

    public bool EstClassement2 => Categorie >= 2;

    public bool EstClassement3 => Categorie >= 3;

    public bool EstClassement4 => Categorie >= 4;

    public bool EstClassement5 => Categorie >= 5;

    public string ClassementString => ClassementToString();

    private string ClassementToString()
    {
        int classement = Categorie;

        string result = "";
        // Example: category 3 gives "★★★☆☆". Values above 5 still give five filled stars, and 0
        // gives five empty ones.
        for (int i = 1; i <= 5; i++)
        {
            if (i <= classement)
            {
                result += "★";
            }
            else
            {
                result += "☆";
            }
        }

        return result;
    }

    #region Vue

    private CritereViewModel _CurrentCritereViewModel;
    public CritereViewModel CurrentCritereViewModel
    {
        get
        {
            return _CurrentCritereViewModel;
        }
        set
        {
            if (_CurrentCritereViewModel != value)
            {
                SetProperty(ref _CurrentCritereViewModel, value);
            }
        }
    }

    private bool _IsSuiviAdminVisible;
    public bool IsSuiviAdminVisible
    {
        get => _IsSuiviAdminVisible;
        set
        {
            if (_IsSuiviAdminVisible == value) return;
            // Opening a section first hides all the others through ResetVisibility, so only one
            // section is visible at a time. Setting a flag to false does not reset anything.
            if (value)
            {
                ResetVisibility();
            }
            // The field is written after ResetVisibility. ResetVisibility sets this same flag to
            // false on the way, which would otherwise undo the new value.
            _IsSuiviAdminVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSuiviAdminVisible"));
        }
    }

    private bool _IsGeneraliteVisible;
    public bool IsGeneraliteVisible
    {
        get => _IsGeneraliteVisible;
        set
        {
            if (_IsGeneraliteVisible == value) return;
            if (value)
            {
                ResetVisibility();
            }
            _IsGeneraliteVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsGeneraliteVisible"));
        }
    }

    private bool _IsLesPiecesVisible;
    public bool IsLesPiecesVisible
    {
        get => _IsLesPiecesVisible;
        set
        {
            if (_IsLesPiecesVisible == value) return;
            if (value)
            {
                ResetVisibility();
            }
            _IsLesPiecesVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsLesPiecesVisible"));
        }
    }

    private bool _IsLesEquipementsVisible;
    public bool IsLesEquipementsVisible
    {
        get => _IsLesEquipementsVisible;
        set
        {
            if (_IsLesEquipementsVisible == value) return;
            if (value)
            {
                ResetVisibility();
            }
            _IsLesEquipementsVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsLesEquipementsVisible"));
        }
    }

    private bool _IsLesServicesVisible;
    public bool IsLesServicesVisible
    {
        get => _IsLesServicesVisible;
        set
        {
            if (_IsLesServicesVisible == value) return;
            if (value)
            {
                ResetVisibility();
            }
            _IsLesServicesVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsLesServicesVisible"));
        }
    }

    private bool _IsGrilleDeControleVisible;
    public bool IsGrilleDeControleVisible
    {
        get => _IsGrilleDeControleVisible;
        set
        {
            if (_IsGrilleDeControleVisible == value) return;
            if (value)
            {
                ResetVisibility();
            }
            _IsGrilleDeControleVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsGrilleDeControleVisible"));
        }
    }

    private bool _IsResultatVisible;
    public bool IsResultatVisible
    {
        get => _IsResultatVisible;
        set
        {
            if (_IsResultatVisible == value) return;
            if (value)
            {
                ResetVisibility();
            }
            _IsResultatVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsResultatVisible"));
        }
    }

    private bool _IsSaisieCommentaireVisible;
    public bool IsSaisieCommentaireVisible
    {
        get => _IsSaisieCommentaireVisible;
        set
        {
            if (_IsSaisieCommentaireVisible == value) return;
            // The comment popup is not part of the exclusive section group, so toggling it leaves
            // the current section open.
            _IsSaisieCommentaireVisible = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSaisieCommentaireVisible"));
        }
    }

    public ICommand OpenPopupCommand
    {
        get
        {
            // A new Command is created on every read of the property.
            return new Command(OnOpenPopup);
        }

    }

    private void OnOpenPopup()
    {
        IsSaisieCommentaireVisible = !IsSaisieCommentaireVisible;
    }
    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
    bool _InfoCritere0Visible;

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

    /// <summary>
    /// Editing also requires the visit not to be finished. With EstModifiable false this is always
    /// false.
    /// </summary>
    public bool CanEdit => !Visite.EtatEstTermine && EstModifiable;
    #endregion

    #region Controle
    public void CheckCompletionGlobal()
    {
        RaisePropertyChangedWithTrace(() => Generalites_Indicateur);
        RaisePropertyChangedWithTrace(() => Pieces_Indicateur);
        RaisePropertyChangedWithTrace(() => Services_Indicateur);
    }
    #endregion

    #region Saisie commentaire/ Aide
    public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
    {
        CurrentCritereViewModel = critereViewModel as CritereViewModel;
        TexteAideVisible = true;
        TexteCommentaireVisible = false;
        IsSaisieCommentaireVisible = false;
        InfoCritere0Visible = false;
    }

    public void OpenSaisieAide(IInfoCritere critereViewModel)
    {
        CurrentCritereViewModel = critereViewModel as CritereViewModel;
        TexteCommentaireVisible = true;
        IsSaisieCommentaireVisible = true;
        TexteAideVisible = false;
        InfoCritere0Visible = false;
    }

    public void OpenInfoCritere0(IInfoCritere critereViewModel)
    {
        CurrentCritereViewModel = critereViewModel as CritereViewModel;
        TexteAideVisible = false;
        TexteCommentaireVisible = false;
        IsSaisieCommentaireVisible = false;
        InfoCritere0Visible = true;
    }

    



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

    #endregion

    #region header click

    public IMvxCommand GeneraliteOngletClickCommand
    {
        get
        {
            return new MvxCommand(GeneraliteOngletClick);
        }
    }
    void GeneraliteOngletClick()
    {
        IsGeneraliteVisible = true;
        
    }


    public IMvxCommand LesPiecesOngletClickCommand
    {
        get
        {
            return new MvxCommand(LesPiecesOngletClick);
        }
    }
    void LesPiecesOngletClick()
    {
        IsLesPiecesVisible = true;
        if (_pieces.Count() > 0)
        {
            if (_pieces.Count() > 1)
                SelectOngletPieceAInspecter(_pieces.ElementAt(1) as PieceViewModel);
            SelectOngletPieceAInspecter(_pieces.ElementAt(0) as PieceViewModel);
        }
    }


    public IMvxCommand LesEquipementsOngletClickCommand
    {
        get
        {
            return new MvxCommand(LesEquipementsOngletClick);
        }
    }
    void LesEquipementsOngletClick()
    {
        IsLesEquipementsVisible = true;
    }


    public IMvxCommand LesServicesOngletClickCommand
    {
        get
        {
            return new MvxCommand(LesServicesOngletClick);
        }
    }
    void LesServicesOngletClick()
    {
        IsLesServicesVisible = true;
    }

    public IMvxCommand SuiviAdminClickCommand
    {
        get => new MvxCommand(SuiviAdminClick);
    }
    void SuiviAdminClick()
    {
        IsSuiviAdminVisible = true;
    }



    public IMvxCommand ResultatClickCommand
    {
        get => new MvxCommand(ResultatClick);
    }
    void ResultatClick()
    {
        IsResultatVisible = true;
        LoadResultats();
    }


    public IMvxCommand GrilleDeControleClickCommand
    {
        get => new MvxCommand(GrilleDeControleClick);
    }

    void GrilleDeControleClick()
    {
        IsGrilleDeControleVisible = true;
   

    }
    #endregion

    #region Popup Commentaire
    public IMvxCommand CloseCommentaireCommand
    {
        get
        {
            return new MvxCommand(CloseCommentaire);
        }
    }
    void CloseCommentaire()
    {
        IsSaisieCommentaireVisible = false;
    }

    string _TexteCommentaire;
    public string TexteCommentaire
    {
        get
        {
            return _TexteCommentaire;
        }
        set
        {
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

    bool _TexteCommentaireVisible;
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

    bool _TexteAideVisible;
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

    public string TexteAide
        => CurrentCritereViewModel?.Critere?.Aide;
    #endregion

    #region Controle Commands
    public IMvxCommand CheckCompletionCommand
    {
        get => new MvxCommand(CheckCompletion);
    }

    public eTypeVisite TypeVisite => eTypeVisite.Classement;

    void CheckCompletion()
    {
        CheckCompletionGlobal();
    }
    #endregion


    #region Enregistrer

    public IMvxCommand EnregistrerCommand
    {
        get
        {
            return new MvxCommand(OnEnregistrer);
        }
    }

    void OnEnregistrer()
    {
    }

    #endregion



    #region Numerodossier

    public IMvxCommand GenererNumeroDossierCommand
    {
        get
        {
            return new MvxCommand(() =>
            {
            });
        }
    }

    #endregion

    #region Documents/ Attestation
    bool ValiderSaisieDateVisite()
    {
        if (string.IsNullOrEmpty(DateVisite))
        {
            UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
            return false;
        }

        return true;
    }


    public IMvxCommand EditerGrilleControle
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
           {
               if (ValiderSaisieDateVisite())
               {
                   // The grid document needs a visit date. The other documents open without this
                   // check.
                   var url = ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControle"), _visiteViewModel.Visite.VisiteID.ToString());
                   await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
               }


           },"EditerGrilleControle"));
        }
    }

    public IMvxCommand EditerDecision
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
            {
                var url = ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Decision"), _visiteViewModel.Visite.VisiteID.ToString());
                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);

            },"EditerDecision"));
        }
    }

    public IMvxCommand EditerAttestation
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
            {
                var url = ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Attestation"), _visiteViewModel.Visite.VisiteID.ToString());

                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
    
            },"EditerAttestation"));
            
        }
    }
    public IMvxCommand EditerCourrierAccompagnementWord
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
            {
                // The letter's format is chosen by the last path segment: "docx" or "pdf".
                var url = ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Courrier"), ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "docx"));
                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            },"EditerCourrierAccompagnementWord"));
        }
        
    }

    public IMvxCommand EditerCourrierAccompagnementPdf
    {
        get
        {
            return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
            {
                var url = ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/Courrier"), ExtensionGlam.UriCombine(_visiteViewModel.Visite.VisiteID.ToString(), "pdf"));
                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            },"EditerCourrierAccompagnementPdf"));
        }
    }
    #endregion

    #region Critere
    public void TraiterChangementStatut(IInfoCritere critere ,eStatutCritere ancienStatut)
    {
        CMoteur.Instance.TraiterChangementStatut(this, critere, ancienStatut);
    }

    #endregion

    #region Piece
    public bool PieceVisible(IPiece piece, IResultat res)
    {
        return CMoteur.Instance.EstVisible(piece, res);
    }
    #endregion
    #region Accès Ficheters
    public IMvxCommand NavigateFicheMeubleCommand
    {
        get
        {
            return new MvxAsyncCommand(OnNavigateFicheMeubleAsync);
        }
    }

    async Task OnNavigateFicheMeubleAsync()
    {
        await SafeExecuteAsync(async ()=>
        {
            await ApplicationViewModel.Instance.Navigate<LesMeubles.LesMeublesDetailViewModel,Meuble>(Meuble);
        },"OnNavigateFicheMeubleAsync");
       
    }

    public IMvxCommand NavigateFicheProprietaireCommand
    {
        get
        {
            return new MvxAsyncCommand(OnNavigateFicheProprietaireAsync); ;
        }
    }

    async Task OnNavigateFicheProprietaireAsync()
    {
        await SafeExecuteAsync(async () =>
        {
            await ApplicationViewModel.Instance.Navigate<LesProprietaires.LesProprietairesDetailViewModel,Contact>(Meuble.Proprietaire ?? Meuble.Mandataire);
        },"OnNavigateFicheProprietaireAsync");
    }
    #endregion

    #region Validation formulaire petits champs
    /// <summary>
    /// The form is valid only when the requested classification, the visit date, the technician and
    /// the current classification are all set.
    /// </summary>
    public bool FormulaireOK
    {
        get
        {
            return ClassementRempli && IsRequiredDateVsiteSet && IsRequiredTechnicienSet && IsRequiredClassementEnCoursSet;
        }
    }

    public bool ClassementRempli => SuiviAdmin_ClassementDemandeSelectionne.Value != null;

    public bool IsRequiredDateVsiteSet => DateVisite != null;

    public bool IsRequiredTechnicienSet
    {
        // True only when a technician is selected.
        get => (SuiviAdmin_TechnicienSelectionne?.TechnicienId ?? Guid.Empty) != Guid.Empty;
    }

    public bool IsRequiredClassementEnCoursSet
    {
        get => SuiviAdmin_ClassementEnCoursSelectionne.Value != null;
    }

    #endregion

    #region Extraction
    public bool EstOffline
    {
        get
        {
            // A visit counts as offline when it exists offline, or when the server has it marked
            // as extracted.
            if (!LaVisite.ExisteOffline)
            {
                return LaVisite.VisiExtraction ?? false;
            }
            else
            {
                return true;
            }
        }
    }
    
    public bool AnnulerExtractionActif
    {
        get
        {
            var profil = ApplicationViewModel.Instance.Session.User?.Profil;
            // Only a classification provider, online, on an offline visit can cancel the
            // extraction.
            return profil == eProfilUtilisateur.Administrateur && EstOffline && !ApplicationViewModel.Instance.IsLocal;
        }
    }

    public string InfosExtraction
    {
        get
        {
            if (!LaVisite.VisiExtraction.GetValueOrDefault())
                return "";
            var infoExtracteur = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == LaVisite.VisiExtractionUtilisateurID);
            // VisiExtractionDate.Value throws if a visit is flagged as extracted but has no date.
            return $"Extrait le {LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy")} par {infoExtracteur?.NomPrenom}";
        }
    }
    public IMvxCommand AnnulerExtraction
    {
        // The command parameter entiteSeule is passed through but not read by the handler.
        get => new MvxAsyncCommand<bool>((entiteSeule) => OnAnnulerExtractionAsync(entiteSeule));
    }
    async Task OnAnnulerExtractionAsync(bool entiteSeule)
    {
        await SafeExecuteAsync(async () =>
        {
            // The local offline flags are reset only when the user confirms, together with the
            // server call. The bindings are refreshed in both cases.
            if (await UserDialogsExtensions.ConfirmAsync($"Confirmez-vous l'annulation de cette visite ?"))
            {
                await VisiteManager.CancelExtract(LaVisite);
                LaVisite.ExisteOffline = false;
                LaVisite.VisiExtraction = false;
            }
            await RaisePropertyChanged(() => EstModifiable);
            await RaisePropertyChanged(() => EstOffline);
            await RaisePropertyChanged(() => AnnulerExtractionActif);
            await RaisePropertyChanged(() => InfosExtraction);

        },"OnAnnulerExtractionAsync");
    }
    #endregion
    /// <summary>
    /// Calcule la valeur d'un critère composite qui possède des "Pour tous les critères suivants, SI aucun ne répond Oui (Non applicable): Non" (réponse effectuée)
    /// </summary>
    public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
    {
        // Category and pieces come from the parent criterion's own result view model, not from
        // this instance.
        var categorie  = (((CritereViewModel)critereParent).ResultatViewModel.Categorie);
        var pieces  = (((CritereViewModel)critereParent).ResultatViewModel.Pieces);
        calculEffectue = false;

        switch (critereParent.Numero)
        {
            // Criterion 39: any sub-item answered Yes is enough up to category 4. Category 5
            // counts only Yes answers that belong to a bathroom or shower room.
            case 39:
                calculEffectue = true;
                if (categorie <= 4)
                {
                    return criteres.Any(q => q.Valeur.GetValueOrDefault());
                }
                else
                {
                    return criteres.Any(q => q.Valeur.GetValueOrDefault() && q.Piece.Type == eTypePiece.SalleDeBain);
                }

            case 42:
                calculEffectue = true;
                // Criterion 42 needs at least two items in total. Example: one Yes answer plus one
                // bathroom room gives 2, which is true. Zero Yes answers with one bathroom gives
                // 1, which is false.
                return (criteres.Count(q => q.Valeur.GetValueOrDefault()) + pieces.Count(p => p.Type == eTypePiece.SalleDeBain)) >= 2;
        }

        // calcul non effectué
        return false;
    }

    #region Versions


    public Guid? VisiteIDSelectionne()
    {
        return _visiteViewModel?.Visite?.VisiteID;
    }
    public ICommand SelectionnerVersionCommand
    {
        get
        {
            return new Command<Guid>(x => SelectionnerVersion(x));
        }
    }

    async Task ActualiserVisite(Visite visite)
    {
        // Switching version rebuilds every model object from the selected visit's serialized data,
        // then raises all properties, so every binding re-reads.
        _VisiteMoteur = VisiteMoteurFromVisite(visite);
        // VisiDonnees is XML deserialized into VisiteDonnees. This replaces the empty lists
        // created by VisiteMoteurFromVisite.
        _VisiteMoteur.Donnees = Moteur.Helpers.XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);
        InitCritereModel();
        InitQuestionModel();
        await InitDonneesAsync();
        await this.RaiseAllPropertiesChanged();

        IsMajEnCours = false;
    }

    VisiteMoteur VisiteMoteurFromVisite(Visite visite)
    {
        // Every writable property of Visite is copied by reflection onto the VisiteMoteur. This
        // includes Donnees if Visite declares it, which would replace the empty lists set up
        // below.
        var properties = visite.GetType().GetProperties();

        var m = new VisiteMoteur()
        {
            Donnees = new VisiteDonnees()
            {
                Criteres = new ListeVisiteDonneesCritere()
                {
                    Critere = new List<VisiteDonneesCritere>(),
                },
                Pieces = new ListeVisiteDonneesPiece()
                {
                    Pieces = new List<VisiteDonneesPiece>(),
                },
                Questions = new ListeVisiteDonneesQuestion()
                {
                    Question = new List<VisiteDonneesQuestion>(),
                },
            }
        };

        // The current view model is serialized before the copy.
        _visiteViewModel.SerialiserDonnees(true);
        properties.Where(x => x.CanWrite).ForEach(x =>
        {
            x.SetValue(m, x.GetValue(visite));
        });
        return m;
    }
    void SelectionnerVersion(Guid visiteId)
    {
        ApplicationViewModel.Instance.BusyContent = "Chargement de la version";

        // The visit id must be in Versions, or item is null and the next line throws.
        var item = Versions.FirstOrDefault(x => x.VisiteID == visiteId);

        item.visite.Meuble = Meuble;
        // The selected visit gets the furnished rental and the full version list, so the reloaded
        // screen can show them.
        item.visite.Versions = Versions.Select(x => x.visite).ToList();
        // ActualiserVisite runs through SafeExecuteAsync, and the busy text is cleared once the reload finishes.
        _ = SafeExecuteAsync(async () =>
        {
            try
            {
                await ActualiserVisite(item.visite);
            }
            finally
            {
                ApplicationViewModel.Instance.BusyContent = null;
            }
        }, "SelectionnerVersion");
    }

    bool EstValidee { get => Generalites_Indicateur && Pieces_Indicateur && Equipements_Indicateur && Services_Indicateur; }

    public ICommand IndiquerVersionFinaleCommand
    {
        get
        {
            return new Command<Guid>(x => IndiquerVersionFinale(x));
        }
    }

    void IndiquerVersionFinale(Guid visiteId)
    {
    }
    #endregion

    public string TitrePopup => $"{CurrentCritereViewModel?.Numero} - {CurrentCritereViewModel?.Critere?.LibelleCourt}";

    #region Controle
    /// <summary>
    /// Edit and generation rights are fixed to false on this result screen, so the pieces and
    /// criteria load read-only.
    /// </summary>
    public bool EstModifiable => false;
    public bool PeutGenererNumeroDossier => false;
    public bool IsChangeEtatEnabled => false;
    public bool PeutEnregistrer => false;
    public bool PeutGenererAnnexe3 => false;
    public bool PeutGenererDocuments => false;
    #endregion

    #region Nouvelle versions

    public IMvxCommand NouvelleVersionCommand
    {
        get => new MvxCommand(NouvelleVersion);
    }

    void NouvelleVersion()
    {
    }
    #endregion

    #region Supprimer des versions
    public ICommand SupprimerVersionCommand
    {
        get
        {
            return new Command<Guid>(x => SupprimerVersion(x));
        }
    }

    void SupprimerVersion(Guid visiteId)
    {
    }
    #endregion

    #region Haut Page
    public string DerniereMaj
    {
        get
        {
            bool isMAJString = !string.IsNullOrEmpty(LaVisite.VisiMAJUtilisateur);
            if (isMAJString)
            {
                bool isDateString = !string.IsNullOrEmpty((LaVisite.VisiDateMAJ).ToString());
                if (isDateString)
                {
                    return "Dernière mise à jour le " + LaVisite.VisiDateMAJ.Value.ToString("dd/MM/yyy") + " par " + LaVisite.VisiMAJUtilisateur;
                }
            }
            else
            {
                return "";
            }
            return "";
        }
    }
    public string LibelleTechnicien => "Technicien";
    #endregion

    #region Equipements généraux
    List<ChapitreViewModel> _ListeChapitresEquipements;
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
                SetProperty(ref _ListeChapitresEquipements, value);
            }
        }
    }


    public bool Equipements_Indicateur
    {
        // Equipment counts as complete only when every equipment criterion is filled in, according
        // to the visit view model.
        get => GetCriteresEquipements().ToList().All(x => ((VisiteViewModel)Visite).EstRenseigne(x as CritereViewModel, false));
    }
    #endregion

    #region Généralités

    public bool Generalites_Indicateur
    {
        get
        {
            // General data counts as complete only with a parseable capacity above 0, a housing
            // type, and at least one room.
            if (!(int.TryParse(Generalites_Capacite, out var capacite)) || capacite <= 0)
            {
                return false;
            }
            if (!(Generalites_IsMaison || Generalites_IsAppartement))
            {
                return false;
            }
            return Pieces.Count > 0;
        }
    }
    public string Generalites_InfosMenu
    {
        get
        {
            return $"V{_visiteViewModel.Visite.VisiVersion} - {Resultat?.Grille?.AvisOrganisme}";
        }
    }
    public string Generalites_Capacite
    {
        get
        {
            return QGen_Capacites.ResultatAsString;
        }
        set
        {
            // Non-numeric text is ignored, except the empty string, which resets capacity to 0.
            // Setting the same number again is not written back.
            if (int.TryParse(value, out int n))
            {
                if (!QGen_Capacites.Resultat.HasValue || QGen_Capacites.Resultat.Value != n)
                {
                    QGen_Capacites.Resultat = n;
                    QGen_Capacites.ResultatAsString = value;
                }
            }
            if (value == "")
            {
                QGen_Capacites.Resultat = 0;
                QGen_Capacites.ResultatAsString = "";
            }

            RaisePropertyChanged(() => Generalites_Capacite);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }
    }

    public bool Generalites_IsMaison
    {
        get
        {
            return QGen_TypeLogement.Resultat == eTypeLogement.Maison;
        }
        set
        {
            if (value)
            {
                if (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Maison)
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
            // Studio and Loft both count as apartment types for the apartment radio button.
            return QGen_TypeLogement.Resultat == eTypeLogement.Appartement
                || QGen_TypeLogement.Resultat == eTypeLogement.Studio
                || QGen_TypeLogement.Resultat == eTypeLogement.Loft;
        }
        set
        {
            if (value)
            {
                if (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Appartement || QGen_TypeLogement.Resultat != eTypeLogement.Studio || QGen_TypeLogement.Resultat != eTypeLogement.Loft)
                {
                    QGen_TypeLogement.Resultat = eTypeLogement.Appartement;
                    RaisePropertyChanged(() => Generalites_IsMaison);
                    RaisePropertyChanged(() => Generalites_IsAppartement);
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
            if (value)
            {
                if (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Studio)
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
            if (value)
            {
                if (!QGen_TypeLogement.Resultat.HasValue || QGen_TypeLogement.Resultat.Value != eTypeLogement.Loft)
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
    List<Generalite_ElementComboBoxEtages> _Generalites_ListeEtages;
    public List<Generalite_ElementComboBoxEtages> Generalites_ListeEtages
    {
        get
        {
            if (_Generalites_ListeEtages is null)
            {
                _Generalites_ListeEtages = new List<Generalite_ElementComboBoxEtages>() {
                    new Generalite_ElementComboBoxEtages{ Libelle = " ", Value = null },
                    new Generalite_ElementComboBoxEtages{ Libelle = "Rez-de-chaussée", Value = 0 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "1er", Value = 1 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "2ème", Value = 2 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "3ème", Value = 3 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "4ème", Value = 4 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "5ème", Value = 5 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "6ème", Value = 6 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "7ème", Value = 7 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "8ème", Value = 8 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "9ème", Value = 9 },
                    new Generalite_ElementComboBoxEtages{ Libelle = "10ème", Value = 10 }
                };
            }
            return _Generalites_ListeEtages;
        }
    }

    public Generalite_ElementComboBoxEtages Generalites_EtageSelectionne
    {
        get
        {
            // A stored floor outside 0 to 10, or no floor at all, shows as the blank first entry.
            if (QGen_Etage.Resultat is null || !Generalites_ListeEtages.Any(x => x.Value == QGen_Etage.Resultat))
            {
                return Generalites_ListeEtages[0];
            }
            return Generalites_ListeEtages.First(x => x.Value == QGen_Etage.Resultat);
        }
        set
        {
            if (value is not null && QGen_Etage.Resultat != value.Value)
            {
                QGen_Etage.Resultat = value.Value;
                RaisePropertyChanged(() => Generalites_EtageSelectionne);
            }
            else if (value is null)
            {
                // A null selection clears the stored floor. The blank entry itself holds Value
                // null, and the first branch writes that.
                QGen_Etage.Resultat = null;
                RaisePropertyChanged(() => Generalites_EtageSelectionne);
            }
        }
    }

    public int Generalites_NombrePiecesHabitables => Pieces.Count(x => x.EstHabitable);

    public bool IsDomTom
    {
        // Each Yes/No pair reads one nullable answer. An unanswered question shows the "not"
        // option as checked. Setting either side to false does nothing; only setting true to the
        // other side changes the answer.
        get
        {
            if (QPart_DOMTOM.Resultat.HasValue)
            {
                return QPart_DOMTOM.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_DOMTOM.Resultat.HasValue)
            {
                return !QPart_DOMTOM.Resultat.Value;
            }
            return true;
        }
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
        get
        {
            if (QPart_ContrainteAscenseur.Resultat.HasValue)
            {
                return QPart_ContrainteAscenseur.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_ContrainteAscenseur.Resultat.HasValue)
            {
                return !QPart_ContrainteAscenseur.Resultat.Value;
            }
            return true;
        }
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
        get
        {
            if (QPart_ContrainteParkingProximite != null && QPart_ContrainteParkingProximite.Resultat.HasValue)
            {
                return QPart_ContrainteParkingProximite.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_ContrainteParkingProximite != null && QPart_ContrainteParkingProximite.Resultat.HasValue)
            {
                return !QPart_ContrainteParkingProximite.Resultat.Value;
            }
            return true;
        }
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
        get
        {
            if (QPart_ContrainteParkingPrivatif.Resultat.HasValue)
            {
                return QPart_ContrainteParkingPrivatif.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_ContrainteParkingPrivatif.Resultat.HasValue)
            {
                return !QPart_ContrainteParkingPrivatif.Resultat.Value;
            }
            return true;
        }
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
        get
        {
            if (QPart_AccesInternet.Resultat.HasValue)
            {
                return QPart_AccesInternet.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_AccesInternet.Resultat.HasValue)
            {
                return !QPart_AccesInternet.Resultat.Value;
            }
            return true;
        }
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
        get
        {
            if (QPart_Handicap.Resultat.HasValue)
            {
                return QPart_Handicap.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_Handicap.Resultat.HasValue)
            {
                return !QPart_Handicap.Resultat.Value;
            }
            return true;
        }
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
        get
        {
            if (QPart_TriSelectif.Resultat.HasValue)
            {
                return QPart_TriSelectif.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_TriSelectif.Resultat.HasValue)
            {
                return !QPart_TriSelectif.Resultat.Value;
            }
            return true;
        }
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
        get
        {
            if (QPart_Sejour.Resultat.HasValue)
            {
                return QPart_Sejour.Resultat.Value;
            }
            return false;
        }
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
        get
        {
            if (QPart_Sejour.Resultat.HasValue)
            {
                return !QPart_Sejour.Resultat.Value;
            }
            return true;
        }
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

    public IMvxCommand GeneraliteAjoutPieceCommand
    {
        get => new MvxCommand(GeneraliteAjoutPiece);
    }

    private int GetNewPieceId()
    {
        // Room ids start at 1 and continue one above the highest id in use. Ids freed by deleting
        // a room are not reused unless that room had the highest id.
        if (Pieces.Count() == 0)
            return 1;

        return Pieces.Max(x => x.Id) + 1;
    }

    void GeneraliteAjoutPiece()
    {
        // Pieces is given a new list so the property setter sees a different reference and raises
        // its change. Adding to the existing list would not.
        var piece = new PieceViewModel(GetNewPieceId(), this);
        var _pieces = Pieces.ToList();
        _pieces.Add(piece);
        Pieces = _pieces;
        piece.LoadCriteres();
        NotifierChangementPiece(null);
        RaisePropertyChanged(() => Pieces);
        RaisePropertyChanged(()=>PiecesVisibles);
        RaisePropertyChanged(()=>Generalites_Indicateur);
    }

    public void SupprimerPiece(IPiece pieceVM)
    {
        Pieces = Pieces.Where(x => x.Id != pieceVM.Id).ToList();
        // Deleting a room also removes that room's entries from every shared criterion, so no
        // per-room answer keeps a reference to it.
        foreach (CritereViewModel critere in Criteres.Values)
            if (critere.EstCommun)
                critere.SupprimerPiece(pieceVM as PieceViewModel);

        NotifierChangementPiece(null);
        RaisePropertyChanged(() => Pieces);
        RaisePropertyChanged(()=>PiecesVisibles);
        RaisePropertyChanged(()=>Generalites_Indicateur);
    }

    public class Generalite_ElementComboBoxEtages
    {
        public string Libelle { get; set; }
        public int? Value { get; set; }
    }

    #endregion
    #region Grille de Controle

    List<GrilleDeControle_ElementComboBoxStatutCritere> _GrilleDeControle_LesStatuts;
    public List<GrilleDeControle_ElementComboBoxStatutCritere> GrilleDeControle_LesStatuts
    {
        get
        {
            if (_GrilleDeControle_LesStatuts is null)
            {
                _GrilleDeControle_LesStatuts = new List<GrilleDeControle_ElementComboBoxStatutCritere>() {
                    new GrilleDeControle_ElementComboBoxStatutCritere{ Libelle = "Tous", Valeur = (eStatutCritere)(-1)},
                    new GrilleDeControle_ElementComboBoxStatutCritere{ Libelle = "Obligatoires (X)", Valeur = eStatutCritere.Obligatoire },
                    new GrilleDeControle_ElementComboBoxStatutCritere{ Libelle = "Optionnels (O)", Valeur = eStatutCritere.Optionel},
                    new GrilleDeControle_ElementComboBoxStatutCritere{ Libelle = "Non applicables (NA)", Valeur = eStatutCritere.NonApplicable}
                };
                // The first read of the list also selects "Tous". This sets the selection before
                // GrilleDeControle_LesCriteres first dereferences it.
                GrilleDeControle_StatutSelectionne = _GrilleDeControle_LesStatuts[0];
            }
            return _GrilleDeControle_LesStatuts;
        }
    }

    GrilleDeControle_ElementComboBoxStatutCritere _GrilleDeControle_StatutSelectionne;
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
                SetProperty(ref _GrilleDeControle_StatutSelectionne, value);
                OnPropertyChanged(nameof(GrilleDeControle_LesCriteres));
            }
        }
    }

    List<GrilleDeControle_ElementComboBoxResponse> _GrilleDeControle_LesReponses;
    public List<GrilleDeControle_ElementComboBoxResponse> GrilleDeControle_LesReponses
    {
        get
        {
            if (_GrilleDeControle_LesReponses is null)
            {
                _GrilleDeControle_LesReponses = new List<GrilleDeControle_ElementComboBoxResponse>() {
                    new GrilleDeControle_ElementComboBoxResponse{ Libelle = "Tous", Valeur = eEtatReponse.Jamais},
                    new GrilleDeControle_ElementComboBoxResponse{ Libelle = "Acquis", Valeur = eEtatReponse.Oui},
                    new GrilleDeControle_ElementComboBoxResponse{ Libelle = "Non acquis", Valeur = eEtatReponse.Non},
                    new GrilleDeControle_ElementComboBoxResponse{ Libelle = "Non répondu", Valeur = eEtatReponse.NonApplicable}
                };
                GrilleDeControle_ReponseSelectionnee = _GrilleDeControle_LesReponses[0];
            }
            return _GrilleDeControle_LesReponses;
        }
    }

    GrilleDeControle_ElementComboBoxResponse _GrilleDeControle_ReponseSelectionnee;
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
                SetProperty(ref _GrilleDeControle_ReponseSelectionnee, value);
                OnPropertyChanged(nameof(GrilleDeControle_LesCriteres));
            }
        }
    }

    ObservableCollection<IInfoCritere> _GrilleDeControle_LesCriteres;
    public ObservableCollection<IInfoCritere> GrilleDeControle_LesCriteres
    {
        get 
         { 
            // Each read of the property refilters the criteria in place, so the grid shows the
            // current filter. Any sort applied by a header click is lost on the next read.
            RefreshGrilleDeControle_LesCriteres();
            return _GrilleDeControle_LesCriteres;
        }
    }
    void RefreshGrilleDeControle_LesCriteres()
    {
        IEnumerable<IInfoCritere> c = Criteres.Select(x => x.Value);

        // The statut filter dereferences the selected status directly, so it must be set first.
        // Reading GrilleDeControle_LesStatuts sets it.
        if (GrilleDeControle_StatutSelectionne.Valeur is eStatutCritere.Obligatoire or eStatutCritere.Optionel or eStatutCritere.NonApplicable)
        {
            c = c.Where(x => x.Statut == GrilleDeControle_StatutSelectionne.Valeur);
        }
        if (GrilleDeControle_ReponseSelectionnee?.Valeur == eEtatReponse.Oui)
        {
            // "Acquis" keeps only Resultat true, "Non acquis" only false, and "Non répondu" only
            // null.
            c = c.Where(x => x.Resultat.GetValueOrDefault());
        }
         if (GrilleDeControle_ReponseSelectionnee?.Valeur == eEtatReponse.Non)
        {
            c = c.Where(x => x.Resultat == false);
        }
        if (GrilleDeControle_ReponseSelectionnee?.Valeur == eEtatReponse.NonApplicable)
        {
            c = c.Where(x => !x.Resultat.HasValue);
        }
        // The same ObservableCollection instance is kept and its items refreshed, so the data grid
        // binding stays attached.
        if (_GrilleDeControle_LesCriteres is null)
        {
            _GrilleDeControle_LesCriteres = new ObservableCollection<IInfoCritere>(c);
        }
        else
        {
            _GrilleDeControle_LesCriteres.Clear();
            foreach (var element in c)
            {
                _GrilleDeControle_LesCriteres.Add(element);
            }
        }
    }
    public IMvxCommand EditerAnnexeGrilleControleCommand
    {
        get => new MvxAsyncCommand(() => SafeExecuteAsync(OnEditerAnnexeGrilleControle,"EditerAnnexeGrilleControleCommand"));
    }

    private async Task OnEditerAnnexeGrilleControle()
    {
        // The filtered document is built on the server from saved data, so it is refused while
        // edits are still pending.
        if (IsMajEnCours)
        {
            UserDialogsExtensions.Toast("Les modifications n'ont pas été enregistrées", UserDialogsExtensions.eToastType.Information);
            return;
        }
        if (GrilleDeControle_LesCriteres.Count == 0)
        {
            UserDialogsExtensions.Toast("Le tableau est vide", UserDialogsExtensions.eToastType.Information);
            return;
        }
        // The URL carries the visit id and the numeric names of both filter enums. Example: "Tous"
        // as the status sends "-1".
        var url = ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, "/api/Document/GrilleControleFiltree"), _visiteViewModel.Visite.VisiteID.ToString()), GrilleDeControle_StatutSelectionne.Valeur.ToString()), GrilleDeControle_ReponseSelectionnee.Valeur.ToString());
        
        await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
    }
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
    #region Tri Datagrid

    public IMvxCommand HeaderNumeroClicCommand => new MvxCommand(OnHeaderNumeroClic);
    string _currentSortColumn = "";
    private bool _isNumeroSortAscending = true;

    private void OnHeaderNumeroClic()
    {
        // Each click flips the direction before sorting. Because the flag starts at true, the
        // first click sorts in descending order.
        _isNumeroSortAscending = !_isNumeroSortAscending;

        _currentSortColumn = "Numero";
        // The sort is copied to a list before Clear, because OrderBy is lazy and would otherwise
        // enumerate the collection being cleared.
        var tri = _isNumeroSortAscending ? _GrilleDeControle_LesCriteres.OrderBy(c => c.Numero).ToList() : _GrilleDeControle_LesCriteres.OrderByDescending(c => c.Numero).ToList();
        _GrilleDeControle_LesCriteres.Clear();

        foreach (var a in tri)
        {
            _GrilleDeControle_LesCriteres.Add(a);
        }

        // All direction indicators are raised, so the previously sorted column loses its arrow.
        OnPropertyChanged(nameof(NumeroSortDirection));
        OnPropertyChanged(nameof(IntituleSortDirection));
        OnPropertyChanged(nameof(StatutSortDirection));
        OnPropertyChanged(nameof(PointsCriteresSortDirection));
        OnPropertyChanged(nameof(PointsAcquisSortDirection));
        OnPropertyChanged(nameof(ValidationSortDirection));
        OnPropertyChanged(nameof(CommentaireSortDirection));
        OnPropertyChanged(nameof(AutresObservationsSortDirection));
    }
    public bool? NumeroSortDirection
    {
        get
        {
            if (_currentSortColumn == "Numero")
                return _isNumeroSortAscending;
            return null;
        }
    }

    public IMvxCommand HeaderIntituleClicCommand => new MvxCommand(OnHeaderIntituleClic);
    private bool _isIntituleSortAscending = true;

    private void OnHeaderIntituleClic()
    {
        _isIntituleSortAscending = !_isIntituleSortAscending;

        _currentSortColumn = "Intitule";
        // Leading spaces are trimmed so that indented labels sort with the others. A null label
        // sorts as the empty string.
        var tri = _isIntituleSortAscending ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList() : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.Critere?.Libelle ?? "").TrimStart()).ToList();
        _GrilleDeControle_LesCriteres.Clear();

        foreach (var a in tri)
        {
            _GrilleDeControle_LesCriteres.Add(a);
        }
   


        OnPropertyChanged(nameof(NumeroSortDirection));
        OnPropertyChanged(nameof(IntituleSortDirection));
        OnPropertyChanged(nameof(StatutSortDirection));
        OnPropertyChanged(nameof(PointsCriteresSortDirection));
        OnPropertyChanged(nameof(PointsAcquisSortDirection));
        OnPropertyChanged(nameof(ValidationSortDirection));
        OnPropertyChanged(nameof(CommentaireSortDirection));
        OnPropertyChanged(nameof(AutresObservationsSortDirection));
    }
    public bool? IntituleSortDirection
    {
        get
        {
            if (_currentSortColumn == "Intitule")
                return _isIntituleSortAscending;
            return null;
        }
    }

    public IMvxCommand HeaderStatutClicCommand => new MvxCommand(OnHeaderStatutClic);
    private bool _isStatutSortAscending = true;

    private void OnHeaderStatutClic()
    {
        _isStatutSortAscending = !_isStatutSortAscending;

        _currentSortColumn = "Statut";
        var tri = _isStatutSortAscending ? _GrilleDeControle_LesCriteres.OrderBy(c => c.Statut).ToList() : _GrilleDeControle_LesCriteres.OrderByDescending(c => c.Statut).ToList();
        _GrilleDeControle_LesCriteres.Clear();

        foreach (var a in tri)
        {
            _GrilleDeControle_LesCriteres.Add(a);
        }

        OnPropertyChanged(nameof(NumeroSortDirection));
        OnPropertyChanged(nameof(IntituleSortDirection));
        OnPropertyChanged(nameof(StatutSortDirection));
        OnPropertyChanged(nameof(PointsCriteresSortDirection));
        OnPropertyChanged(nameof(PointsAcquisSortDirection));
        OnPropertyChanged(nameof(ValidationSortDirection));
        OnPropertyChanged(nameof(CommentaireSortDirection));
        OnPropertyChanged(nameof(AutresObservationsSortDirection));
    }
    public bool? StatutSortDirection
    {
        get
        {
            if (_currentSortColumn == "Statut")
                return _isStatutSortAscending;
            return null;
        }
    }

    public IMvxCommand HeaderPointsCriteresClicCommand => new MvxCommand(OnHeaderPointsCriteresClic);
    private bool _isPointsCriteresSortAscending = true;

    private void OnHeaderPointsCriteresClic()
    {
        _isPointsCriteresSortAscending = !_isPointsCriteresSortAscending;

        _currentSortColumn = "PointsCriteres";
        var tri = _isPointsCriteresSortAscending ? _GrilleDeControle_LesCriteres.OrderBy(c => c.NbPoints).ToList() : _GrilleDeControle_LesCriteres.OrderByDescending(c => c.NbPoints).ToList();
        _GrilleDeControle_LesCriteres.Clear();

        foreach (var a in tri)
        {
            _GrilleDeControle_LesCriteres.Add(a);
        }
        OnPropertyChanged(nameof(NumeroSortDirection));
        OnPropertyChanged(nameof(IntituleSortDirection));
        OnPropertyChanged(nameof(StatutSortDirection));
        OnPropertyChanged(nameof(PointsCriteresSortDirection));
        OnPropertyChanged(nameof(PointsAcquisSortDirection));
        OnPropertyChanged(nameof(ValidationSortDirection));
        OnPropertyChanged(nameof(CommentaireSortDirection));
        OnPropertyChanged(nameof(AutresObservationsSortDirection));
    }
    public bool? PointsCriteresSortDirection
    {
        get
        {
            if (_currentSortColumn == "PointsCriteres")
                return _isPointsCriteresSortAscending;
            return null;
        }
    }

    public IMvxCommand HeaderPointsAcquisClicCommand => new MvxCommand(OnHeaderPointsAcquisClic);

    private bool _isPointsAcquisSortAscending = true;

    private void OnHeaderPointsAcquisClic()
    {
        _isPointsAcquisSortAscending = !_isPointsAcquisSortAscending;

        _currentSortColumn = "PointsAcquis";
        var tri = _isPointsAcquisSortAscending ? _GrilleDeControle_LesCriteres.OrderBy(c => c.PointsObtenus).ToList() : _GrilleDeControle_LesCriteres.OrderByDescending(c => c.PointsObtenus).ToList();
        _GrilleDeControle_LesCriteres.Clear();

        foreach (var a in tri)
        {
            _GrilleDeControle_LesCriteres.Add(a);
        }

        OnPropertyChanged(nameof(NumeroSortDirection));
        OnPropertyChanged(nameof(IntituleSortDirection));
        OnPropertyChanged(nameof(StatutSortDirection));
        OnPropertyChanged(nameof(PointsCriteresSortDirection));
        OnPropertyChanged(nameof(PointsAcquisSortDirection));
        OnPropertyChanged(nameof(ValidationSortDirection));
        OnPropertyChanged(nameof(CommentaireSortDirection));
        OnPropertyChanged(nameof(AutresObservationsSortDirection));
    }
    public bool? PointsAcquisSortDirection
    {
        get
        {
            if (_currentSortColumn == "PointsAcquis")
                return _isPointsAcquisSortAscending;
            return null;
        }
    }

    public IMvxCommand HeaderValidationClicCommand => new MvxCommand(OnHeaderValidationClic);
    private bool _isValidationSortAscending = true;

    private void OnHeaderValidationClic()
    {

    }
    public bool? ValidationSortDirection
    {
        get
        {
            if (_currentSortColumn == "Validation")
                return _isValidationSortAscending;
            return null;
        }
    }

    public IMvxCommand HeaderCommentaireClicCommand => new MvxCommand(OnHeaderCommentaireClic);
    private bool _isCommentaireSortAscending = true;

    private void OnHeaderCommentaireClic()
    {
        _isCommentaireSortAscending = !_isCommentaireSortAscending;

        _currentSortColumn = "Commentaire";
        var tri = _isCommentaireSortAscending ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.Commentaire??"").TrimStart()).ToList() : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.Commentaire ?? "").TrimStart()).ToList();
        _GrilleDeControle_LesCriteres.Clear();

        foreach (var a in tri)
        {
            _GrilleDeControle_LesCriteres.Add(a);
        }

        OnPropertyChanged(nameof(NumeroSortDirection));
        OnPropertyChanged(nameof(IntituleSortDirection));
        OnPropertyChanged(nameof(StatutSortDirection));
        OnPropertyChanged(nameof(PointsCriteresSortDirection));
        OnPropertyChanged(nameof(PointsAcquisSortDirection));
        OnPropertyChanged(nameof(ValidationSortDirection));
        OnPropertyChanged(nameof(CommentaireSortDirection));
        OnPropertyChanged(nameof(AutresObservationsSortDirection));
    }
    public bool? CommentaireSortDirection
    {
        get
        {
            if (_currentSortColumn == "Commentaire")
                return _isCommentaireSortAscending;
            return null;
        }
    }

    public IMvxCommand HeaderAutresObservationsClicCommand => new MvxCommand(OnHeaderAutresObservationsClic);
    private bool _isAutresObservationsSortAscending = true;

    private void OnHeaderAutresObservationsClic()
    {
        _isAutresObservationsSortAscending = !_isAutresObservationsSortAscending;

        _currentSortColumn = "AutresObservations";
        var tri = _isAutresObservationsSortAscending ? _GrilleDeControle_LesCriteres.OrderBy(c => (c.AutresObservations ?? "").TrimStart()).ToList() : _GrilleDeControle_LesCriteres.OrderByDescending(c => (c.AutresObservations ?? "").TrimStart()).ToList();
        _GrilleDeControle_LesCriteres.Clear();

        foreach (var a in tri)
        {
            _GrilleDeControle_LesCriteres.Add(a);
        }

        OnPropertyChanged(nameof(NumeroSortDirection));
        OnPropertyChanged(nameof(IntituleSortDirection));
        OnPropertyChanged(nameof(StatutSortDirection));
        OnPropertyChanged(nameof(PointsCriteresSortDirection));
        OnPropertyChanged(nameof(PointsAcquisSortDirection));
        OnPropertyChanged(nameof(ValidationSortDirection));
        OnPropertyChanged(nameof(CommentaireSortDirection));
        OnPropertyChanged(nameof(AutresObservationsSortDirection));
    }
    public bool? AutresObservationsSortDirection
    {
        get
        {
            if (_currentSortColumn == "AutresObservations")
                return _isAutresObservationsSortAscending;
            return null;
        }
    }
    #endregion
    #endregion
    #region Résultats
    /// <summary>
    /// The owner is shown when present, otherwise the representative. Empty parts leave spaces that
    /// Trim removes only at the ends.
    /// </summary>
    public string NomProprietaire => ( Meuble.Proprietaire == null ? $"{Meuble.Mandataire?.ContRaisonSociale} {Meuble.Mandataire?.ContNom?.ToUpper()} {Meuble.Mandataire?.ContPrenom}" : $"{Meuble.Proprietaire?.ContRaisonSociale} {Meuble.Proprietaire?.ContNom?.ToUpper()} {Meuble.Proprietaire?.ContPrenom}").Trim();

    public string Adresse => $"{Meuble?.MeubAdresse1} {Meuble?.MeubAdresse2} - {Meuble?.MeubCodePostal} {Meuble?.Commune?.CommNom}";

    public string DateVisite {
        get => Visite.VisiDate.HasValue ? Visite.VisiDate.Value.ToString("dd/MM/yyyy") : "";
        set
        {
            var cultureInfo = new System.Globalization.CultureInfo("fr-FR");
            // The date is parsed with the fr-FR culture, so "03/04/2024" means 3 April. Text that
            // does not parse leaves the stored date unchanged.
            bool parsed = DateTime.TryParse(value, cultureInfo, System.Globalization.DateTimeStyles.None, out DateTime d);
            if(parsed)
            {
                Visite.VisiDate = d;
                RaisePropertyChanged(() => IsRequiredDateVsiteSet);
            }
        }
    }

    public int ClassementDemande => Categorie;
    public string VersionVisite => "V" + _version.ToString();
    public string NomMenuGeneralites => "Généralités";
    public string NomMenuPieces => "Pièces";
    public string NomMenuEquipements => "Équipements";

    public string NomMenuServices => "Services";
    PieceViewModel _PieceSelectionnee;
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
            var pieces = PiecesVisibles;
            // With no visible room the indicator stays false.
            bool ok = pieces.Count > 0;
            foreach (var piece in pieces)
            {
                ok = ((PieceViewModel)piece).ListeChapitres.All(x => x.EstComplet);
                if (!ok)
                    break;
            }

            return ok;
        }
    }

    public void SelectOngletPieceAInspecter(IPiece pieceViewModel)
    {
        // Exactly one room tab is marked selected, or none when the argument is not in the list.
        _pieces.ForEach(x => ((PieceViewModel)x).IsPieceAInspecterSelected = x == pieceViewModel);
        PieceSelectionnee = pieceViewModel as PieceViewModel;
        ResetScroll();
    }

    public void ResetScroll()
    {
        if (ResetScrollView != null)
            ResetScrollView();
    }
    public Func<Task> ResetScrollView { get; set; }

    #region Résultats
    public void LoadResultats()
    {
        // Results are recomputed by the engine each time the results tab is opened.
        Resultat = CMoteur.Instance.CalculerDonneeResultat(LaVisite, this);
    }
    DonneeResultat _Resultat;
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
                SetProperty(ref _Resultat, value);
            }
        }
    }
    #endregion

    #endregion
    #region Services
    List<ChapitreViewModel> _ListeChapitresServices;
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
                SetProperty(ref _ListeChapitresServices, value);
            }
        }
    }
    public bool Services_Indicateur
    {
        get
        {
            // Same rule as for equipment, applied to the service criteria.
            var c = GetCriteresServices().ToList();
            var o = c.All(x => ((VisiteViewModel)Visite).EstRenseigne(x as CritereViewModel, false));
            return o;
        }
    }
    #endregion

    #region Suivi Admin

    public bool SuiviAdmin_IsClassement
    {
        get => LaVisite.VisiType == eTypeVisite.Classement;
        set
        {
            if (value)
            {
                LaVisite.VisiType = eTypeVisite.Classement;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_IsAccompagnement
    {
        get => LaVisite.VisiType == eTypeVisite.Accompagnement;
        set
        {
            if (value)
            {
                LaVisite.VisiType = eTypeVisite.Accompagnement;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_IsPremiereDemande
    {
        get => LaVisite.VisiClassementNature == 1;
        set
        {
            if (value && LaVisite.VisiClassementNature != 1)
            {
                LaVisite.VisiClassementNature = 1;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_IsRenouvellement
    {
        get => LaVisite.VisiClassementNature == 2;
        set
        {
            if (value && LaVisite.VisiClassementNature != 2)
            {
                LaVisite.VisiClassementNature = 2;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_EtatEstAFaire
    {
        get => LaVisite.VisiStatut == eStatutVisite.AFaire;
        set
        {
            if (value && LaVisite.VisiStatut != eStatutVisite.AFaire)
            {
                LaVisite.VisiStatut = eStatutVisite.AFaire;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_EtatEstEnCours
    {
        get => LaVisite.VisiStatut == eStatutVisite.EnCours;
        set
        {
            if (value && LaVisite.VisiStatut != eStatutVisite.EnCours)
            {
                LaVisite.VisiStatut = eStatutVisite.EnCours;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_EtatEstTermine
    {
        get => LaVisite.VisiStatut == eStatutVisite.Termine;
        set
        {
            if (value && LaVisite.VisiStatut != eStatutVisite.Termine)
            {
                LaVisite.VisiStatut = eStatutVisite.Termine;
                // Moving to Termine also stamps the Annexe 3 sending date with the current local
                // time.
                LaVisite.VisiDateEnvoiAnnexe3 = DateTime.Now;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }


    List<ComboBoxHelper.ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;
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

    ComboBoxHelper.ElementListeTechnicien _SuiviAdmin_TechnicienSelectionne;

    public ComboBoxHelper.ElementListeTechnicien SuiviAdmin_TechnicienSelectionne
    {
        get
        {
            if (SuiviAdmin_ListeTechniciens != null)
                return SuiviAdmin_ListeTechniciens.FirstOrDefault(x => x.TechnicienId == LaVisite.UtilisateurID);
            return null;
        }
        set
        {
            if (value != null && LaVisite.UtilisateurID != value.TechnicienId)
            {
                LaVisite.UtilisateurID = value.TechnicienId;
                SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                RaisePropertyChangedWithTrace(() => FormulaireOK);
                RaisePropertyChanged(() => IsRequiredTechnicienSet);
            }
        }
    }

    List<SuiviAdmin_ElementComboBoxLesClassements> _SuiviAdmin_LesClassements;
    public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassements
    {
        get
        {
            if (_SuiviAdmin_LesClassements is null)
            {
                _SuiviAdmin_LesClassements = new List<SuiviAdmin_ElementComboBoxLesClassements>();
                Enumerable.Range(1, 5).ForEach(x =>
                {
                    _SuiviAdmin_LesClassements.Add(new SuiviAdmin_ElementComboBoxLesClassements{ Libelle = x.ToString(), Value = x });
                });
                // The list order is blank (null), "Non classé" (0), then 1 to 5. The
                // requested-classification list below drops 0 and keeps the blank.
                _SuiviAdmin_LesClassements.Insert(0, new SuiviAdmin_ElementComboBoxLesClassements { Libelle = " ", Value = null });
                _SuiviAdmin_LesClassements.Insert(1, new SuiviAdmin_ElementComboBoxLesClassements { Libelle = "Non classé", Value = 0 });
            }
            return _SuiviAdmin_LesClassements;
        }
    }

    SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementEnCoursSelectionne;
    public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementEnCoursSelectionne
    {
        get
        {
            if (SuiviAdmin_LesClassements != null)
                return SuiviAdmin_LesClassements.FirstOrDefault(x => x.Value == LaVisite.VisiClassementEnCours);
            return null;
        }
        set
        {
            if (value != null && LaVisite.VisiClassementEnCours != value.Value)
            {
                LaVisite.VisiClassementEnCours = value.Value;
                SetProperty(ref _SuiviAdmin_ClassementEnCoursSelectionne, value);
                RaisePropertyChangedWithTrace(() => FormulaireOK);
                RaisePropertyChanged(() => IsRequiredClassementEnCoursSet);
            }
        }
    }

    SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementDemandeSelectionne;

    public int SuiviAdmin_ClassementObtenu
    {
        get
        {
            if (LaVisite.VisiClassement != null)
                return LaVisite.VisiClassement.Value;
            else
                return 0;
        }
    }
    /// <summary>
    /// The blank entry (null) is kept and the "Non classé" entry (0) is removed, because 0 is not a
    /// valid requested classification.
    /// </summary>
    public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassementsHorsEnCours => SuiviAdmin_LesClassements.Where(x => (x.Value == null) || (x.Value != 0)).ToList();
    public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementDemandeSelectionne
    {
        get
        {
            if (SuiviAdmin_LesClassementsHorsEnCours != null)
                return SuiviAdmin_LesClassementsHorsEnCours.FirstOrDefault(x => x.Value == LaVisite.VisiClassementDemande);
            return null;
        }
        set
        {
            if (value != null && LaVisite.VisiClassementDemande != value.Value)
            {
                LaVisite.VisiClassementDemande = value.Value;
                // The classification is written to the visit before NotifierChangementClassement,
                // since that method reads it back to rebuild statuses.
                NotifierChangementClassement();
                SetProperty(ref _SuiviAdmin_ClassementDemandeSelectionne, value);
                RaisePropertyChanged(() => ClassementRempli);
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public int? SuiviAdmin_CapaciteDemande
    {
        get => LaVisite.VisiCapaciteDemandee;
        set
        {
            if (LaVisite.VisiCapaciteDemandee != value)
            {
                LaVisite.VisiCapaciteDemandee = value;
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public string SuiviAdmin_DateCreation
        => _visiteViewModel.Visite.VisiDateCreation.HasValue ? _visiteViewModel.Visite.VisiDateCreation.Value.ToString("dd/MM/yyyy") : "";

    public string SuiviAdmin_DateEmissionDoc
    {
        get
        {
            return LaVisite.VisiDateEmissionDoc.HasValue ? LaVisite.VisiDateEmissionDoc.Value.ToString("dd/MM/yyyy") : "";
        }
        set
        {
        }
    }

    public string SuiviAdmin_NumeroDossier
    {
        get => LaVisite.VisiNumeroDossier;
    }

    public string SuiviAdmin_DateEnvoiAnnexe3
    {
        get
        {
            return LaVisite.VisiDateEnvoiAnnexe3.HasValue ? LaVisite.VisiDateEnvoiAnnexe3.Value.ToString("dd/MM/yyyy") : "";
        }
        set
        {
        }
    }

    public bool SuiviAdmin_ReponseEstAcceptee
    {
        get => LaVisite.VisiReponseProprietaire.HasValue ? LaVisite.VisiReponseProprietaire.Value : false;
        set
        {
            if (LaVisite.VisiReponseProprietaire != true && value)
            {
                LaVisite.VisiReponseProprietaire = true;
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_ReponseEstRefusee
    {
        get => LaVisite.VisiReponseProprietaire.HasValue ? !LaVisite.VisiReponseProprietaire.Value : false;
        set
        {
            if (LaVisite.VisiReponseProprietaire != false && value)
            {
                LaVisite.VisiReponseProprietaire = false;
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                RaisePropertyChangedWithTrace(() => SuiviAdmin_ReponseEstRefusee);
            }
        }
    }
    #endregion

    public bool EstGrilleVelo
    {
        get => false;
    }
}
