/*
 * Drives the visit list screen. The constructor picks local or API managers once, the filter
 * combos are filled, and the filter properties are turned into a CriteresVisite that
 * VisiteManager.Rechercher uses to fill ListeVisites. Initialize sets up the combos and radio
 * buttons first, loads visits directly in local mode, and loads them again from the session's
 * saved search when there is one. The search button stores the criteria in the session through
 * SaveSearch, so coming back to the screen rebuilds the same filters with InitFromDto, which
 * reverses what getCritereDto produced. Opening a visit loads it with its Meuble, owner and XML
 * data into a VisiteMoteur, then navigates to the result view model that matches the visit's grid.
 */
using System.Collections.ObjectModel;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using MvvmCross.Commands;
using Microsoft.Maui.Controls.Internals;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Omu.ValueInjecter;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

/// <summary>
/// Holds both the search form state and the result list on one instance. Each
/// ElementListeVisiteViewModel it creates gets a reference back to it.
/// </summary>
[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LesVisitesView")]
public class LesVisitesViewModel
    : BaseViewModel<LesVisites>
{


    #region Initialisation

    /// <summary>
    /// Chosen once in the constructor. Every search, visit load and delete in this class goes
    /// through it, and it is handed to each list item.
    /// </summary>
    private readonly IVisiteManager VisiteManager;


    private readonly IContactManager ContactManager;


    /// <summary>
    /// Chosen together with the other two managers, so visits, contacts and Meubles in this view
    /// model come from the same source.
    /// </summary>
    private readonly IMeubleManager MeubleManager;

    /// <summary>
    /// ViewModel de LesVisites permettant de lister les visites enregistrées dans la base de données interne du terminal.
    /// </summary>
    public LesVisitesViewModel()
    {
        // The API managers are the default. The block below replaces all three at once when the
        // application runs in local mode.
        VisiteManager = new ApiVisiteManager();
        ContactManager = new ApiContactManager();
        MeubleManager = new ApiMeubleManager();

        if (ApplicationViewModel.Instance.IsLocal == true)
        {
            VisiteManager = new LocalVisiteManager();
            ContactManager = new LocalContactManager();
            MeubleManager = new LocalMeubleManager();
        }
    }

    /// <summary>
    /// Reads the application-wide flag on every get instead of a value captured at construction, so
    /// it follows later changes of IsLocal while the managers chosen in the constructor do not.
    /// </summary>
    public bool IsNotLocal{ get => !ApplicationViewModel.Instance.IsLocal; }


    public override async Task Initialize()
    {
        await base.Initialize();

        // The list binding gets an empty collection before any search. The collection stays empty
        // when neither load below runs.
        ListeVisites = new ObservableCollection<ElementListeVisiteViewModel>();

        UserDialogsExtensions.ShowLoading("Chargement des combobox !");
        // Sets the three "Tous" flags. Through its setter, IsClassementTous also checks the five
        // classement boxes.
        LoadRadioButtons();
        // Must finish before InitFromDto runs below. InitFromDto looks up saved values in
        // ListeTechniciens, ListeTerritoires, ListeCapacite and the enum lists, and FirstOrDefault
        // on a list that is still null would throw ArgumentNullException.
        await LoadCombos();
        await UserDialogsExtensions.EndingLoading();

        // si la connexion est local on charge les visites directement
        if (IsLocal == true)
        {
            // This call is awaited. When a saved search also exists, the filtered load below runs
            // after this unfiltered one, so it is the one that sets ListeVisites.
            await LoadVisites();
        } 

         // The session keeps the criteria stored by the last search-button click, so returning to
         // the screen repeats that search.
         if(ApplicationViewModel.Instance.Session.RechercheVisite.Count() > 0)
        {
            // Puts the saved criteria back into the filter properties, so the LoadVisites that
            // follows builds the same CriteresVisite through getCritereDto.
            InitFromDto(ApplicationViewModel.Instance.Session.RechercheVisite);
            await LoadVisites();
        }
    }

    /// <summary>
    /// Charger les visites.
    /// </summary>
    public async Task LoadVisites()
    {
        // Starts as an empty list. If Rechercher throws, no assignment happens, so the status
        // reads "0 Résultats" and the list is replaced by an empty one.
        List<VisiteListDTO> result = new List<VisiteListDTO>();

        UserDialogsExtensions.ShowLoading("Chargement des visites ...");


        try
        {
            // The criteria are read from the filter properties at the moment of the call, so
            // changes made while a search is running only affect the next search.
            result = await VisiteManager.Rechercher(getCritereDto());
        }
        catch (Exception e)
        {
            await UserDialogsExtensions.EndingLoading();
        }

        // For example, 12 DTOs give "12 Résultats". A null result interpolates as nothing and
        // gives " Résultats", and the ForEach below is skipped, which leaves an empty list.
        StatusMessage = $"{result?.Count()} Résultats";

        await UserDialogsExtensions.EndingLoading();

        UserDialogsExtensions.ShowLoading("Mise en ViewModel des visites ...");

        List<ElementListeVisiteViewModel> listVisite = new List<ElementListeVisiteViewModel>();
        // Each item receives this view model and the same three managers chosen in the
        // constructor, so the items read and write through the same local or API source as the
        // list.
        result?.ForEach(x =>
         {
             listVisite.Add(new ElementListeVisiteViewModel(this, x, VisiteManager, MeubleManager, ContactManager));
         });

        // A new collection replaces the old one instead of being refilled. The setter's reference
        // check then always passes, and bindings get a single change notification.
        ListeVisites = new ObservableCollection<ElementListeVisiteViewModel>(listVisite);

        await UserDialogsExtensions.EndingLoading();
    }

    #endregion

    #region Fiche visite

    /// <summary>
    /// Navigation vers la Visite
    /// </summary>
    /// <param name="VisiteID">Identifiant de la visite à afficher.</param>
    /// <param name="EstOfflineActif">Défini si le menu est offline actif ou non.</param>
    public async Task NavigateVisite(Guid VisiteID, bool EstOfflineActif = false)
    {
        // The try/finally below closes this indicator on every exit path, including the early
        // return when no visite is found.
        UserDialogsExtensions.ShowLoading("Chargement de la visite");
        try
        {

        //charger la visite  
        var visite = await VisiteManager.GetVisite(VisiteID);

        // With the offline flag, a copy read from the local store takes priority. When there is no
        // local copy, the visite read through VisiteManager is kept.
        if (EstOfflineActif == true)
        {
            // Creates a LocalVisiteManager whatever mode the screen is in. In local mode both
            // reads therefore hit the local store.
            var visiteLocal = await new LocalVisiteManager().GetVisite(VisiteID);

            if (visiteLocal != null)
            {
                visite = visiteLocal;
            }
        }

        // A visite that is not found leaves the list as it is.
        if (visite == null) { return; }
        // Takes the Meuble attached to the visite when there is one. Otherwise it is fetched by
        // MeubleID below.
        Meuble meuble = visite.Meuble;

        // comme Visite.Meuble est IgnoredAttribute
        if (meuble == null)
        {
            meuble = await MeubleManager.GetMeuble(visite.MeubleID);
        }

        // A commune must match both the Meuble's CommuneID and its postal code. When no cached
        // entry matches, null is what the result screen receives as Commune.
        CInfoCommune commune = CacheManager.Cache.LesCommunes.FirstOrDefault(x => x.ID == meuble.CommuneID && x.CodePostal == meuble.MeubCodePostal);

        //charger le meuble
        if (meuble.ProprietaireID != null)
        {
            // The owner is replaced only when a contact is found, so a Proprietaire already
            // attached to the Meuble is kept otherwise.
            Contact contact = await ContactManager.GetContact(meuble.ProprietaireID.Value);

            if (contact != null)
            {
                meuble.Proprietaire = contact;
            }
        }

        //désérialiser XML
        VisiteDonnees donnees = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);

        //charger la Moteur
        VisiteMoteur visiteMoteur = new VisiteMoteur();

        // InjectFrom copies the properties that have the same name and type from visite. The four
        // assignments after it come later so that the loaded values win over anything the copy set
        // for the same names.
        visiteMoteur = (VisiteMoteur)visiteMoteur.InjectFrom(visite);
        visiteMoteur.Donnees = donnees;
        visiteMoteur.Meuble = meuble;
        visiteMoteur.MeubleID = meuble.MeubleID;
        visiteMoteur.MeubleIDProvisoire = meuble.MeubleIDProvisoire;

        // The grid decides the result screen. 2022 and CHR each have their own view model, the
        // Accueil Vélo grids share ResultatVeloViewModel, and any other value, the 2011 grid included,
        // falls back to ResultatVisiteViewModel.
        switch (visite.VisiGrille)
        {
            case eGrilleVisite.Classement2022:
                {
                    ResultatVisite2022ViewModel resultVisite = new ResultatVisite2022ViewModel(visiteMoteur);
                    resultVisite.Commune=commune;
                    // Passes on the technician list that LoadCombos built, so the result screen
                    // gets the same entries as the search combo.
                    resultVisite.SuiviAdmin_ListeTechniciens = ListeTechniciens;
                    await ApplicationViewModel.Instance.Navigate(resultVisite);
                }
                break;
            case eGrilleVisite.GrilleCHR:
                {
                    ResultatVisiteCHRViewModel resultVisite = new ResultatVisiteCHRViewModel(visiteMoteur);
                    resultVisite.Commune = commune;
                    resultVisite.SuiviAdmin_ListeTechniciens = ListeTechniciens;
                    await ApplicationViewModel.Instance.Navigate(resultVisite);
                }
                break;

            case eGrilleVisite.GrilleAccueilVeloHebergements:
            case eGrilleVisite.GrilleAccueilVeloLoueurs:
            case eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme:
            case eGrilleVisite.GrilleAccueilVeloReparateurs:
            case eGrilleVisite.GrilleAccueilVeloRestaurants:
            case eGrilleVisite.GrilleAccueilVeloSitesTouristiques:
            case eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs:
            case eGrilleVisite.GrilleAccueilVeloHebergements2025:
            case eGrilleVisite.GrilleAccueilVeloLoueurs2025:
            case eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme2025:
            case eGrilleVisite.GrilleAccueilVeloReparateurs2025:
            case eGrilleVisite.GrilleAccueilVeloRestaurants2025:
            case eGrilleVisite.GrilleAccueilVeloSitesTouristiques2025:
            case eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs2025:
                {
                    ResultatVeloViewModel resultVisite = new ResultatVeloViewModel(visiteMoteur);
                    resultVisite.Commune = commune;
                    resultVisite.SuiviAdmin_ListeTechniciens = ListeTechniciens;
                    await ApplicationViewModel.Instance.Navigate(resultVisite);
                }
                break;

            default:
                {
                    ResultatVisiteViewModel resultVisite = new ResultatVisiteViewModel(visiteMoteur);
                    resultVisite.Commune = commune;
                    resultVisite.SuiviAdmin_ListeTechniciens = ListeTechniciens;
                    await ApplicationViewModel.Instance.Navigate(resultVisite);
                }
                break;
        }

        }
        finally
        {
            // The loading indicator is closed after navigation returns, or when an exception
            // occurs earlier in this method.
            await UserDialogsExtensions.EndingLoading();
        }
    }

    /// <summary>
    /// Supprimer la Visite
    /// </summary>
    /// <param name="idVisite">Identifiant de la visite à supprimer.</param>
    public async Task SupprimerVisiteAsync(Guid idVisite)
    {
        // Reads the visite by its ID first, because the manager's Supprimer takes the entity, not
        // the identifier.
        UserDialogsExtensions.ShowLoading("Suppression de la visite");



        //charger la visite  
        var visite = await VisiteManager.GetVisite(idVisite);

        // When no visite is found for the ID, nothing is deleted and no message is shown, but the
        // list is still reloaded below.
        if (visite != null)
            await VisiteManager.Supprimer(visite);

        LoadVisites();

        await UserDialogsExtensions.EndingLoading();
    }

    #endregion

    #region Recherche

    /// <summary>
    /// Contient la liste des visites.
    /// </summary>
    public ObservableCollection<ElementListeVisiteViewModel> ListeVisites
    {
        get => _ListeVisites;
        set
        {
            // Only compares references. A different collection with the same items still raises a
            // change.
            if (_ListeVisites != value)
                SetProperty(ref _ListeVisites, value);
        }
    }
    private ObservableCollection<ElementListeVisiteViewModel> _ListeVisites;

    /// <summary>
    /// Si la recherche avancée est étendue.
    /// </summary>
    public bool IsRechercheAvanceeExpanded
    {
        get => _IsRechercheAvanceeExpanded;
        set
        {
            if (_IsRechercheAvanceeExpanded != value)
            {
                SetProperty(ref _IsRechercheAvanceeExpanded, value);
                RaisePropertyChanged(() => IsRechercheAvanceeExpanded);
            }
        }
    }
    private bool _IsRechercheAvanceeExpanded;

    /// <summary>
    /// Command ToogleExpandRechercheAvancee
    /// </summary>
    public IMvxCommand ToogleExpandRechercheAvanceeCommand => new MvxCommand(ToogleExpandRechercheAvancee);

    /// <summary>
    /// Action : Tooggle du status d'expansion de la recherche avancée.
    /// </summary>
    private void ToogleExpandRechercheAvancee()
    {
        // Flips the flag through its setter, so the binding is notified each time the command
        // runs.
        this.IsRechercheAvanceeExpanded = !this.IsRechercheAvanceeExpanded;
    }

    /// <summary>
    /// Command ClickViderCriteres
    /// </summary>
    public IMvxCommand ClickViderCriteresCommand => new MvxCommand(ClickViderCriteres);

    /// <summary>
    /// Action : Clic sur Le boton VIDER LES FILTRES
    /// </summary>
    private void ClickViderCriteres()
    {
        // The text filters become empty strings, not null. getCritereDto passes them on as such
        // (after Trim for the first two).
        this.Prestataire = "";
        this.Denomination = "";
        this.CodePostal = "";
        this.Commune = "";
        // Through its setter this also checks all five IsClassement boxes.
        this.IsClassementTous = true;
        // Setting null also resets TerritoireID to Guid.Empty through the TerritoireSelectionne
        // setter.
        this.TerritoireSelectionne = null;
        this.CapaciteSelectionne = null;
        this.EtatVisiteSelectionnee = null;
        this.NatureVisiteSelectionne = null;
        this.TypeVisiteSelectionne = null;
        this.TypeDossierSelectionne = null;
        this.TechnicienSelectionne = null;
        this.VisiGrilleSelectionne = null;
        this.ReponseProprietaireTous = true;
        this.ExtraitTous = true;
        this.DateDebut = null;
        this.DateFin = null;

        // Unlike the search button, this does not call SaveSearch. The session keeps the previous
        // criteria for the next Initialize.
        LoadVisites();
    }

    /// <summary>
    /// Command ClickSearchButton
    /// </summary>
    public IMvxCommand ClickSearchButtonCommand => new MvxCommand(ClickSearchButton);

    /// <summary>
    /// Action : Clic sur le bouton Rechercher
    /// </summary>
    private void ClickSearchButton()
    {
        // Stores the criteria before loading, so the session holds exactly what this search used
        // and InitFromDto can restore it on the next visit to the screen.
        SaveSearch();
        LoadVisites();
    }

    // ---

    /// <summary>
    /// Charger les valeurs des combos.
    /// </summary>
    public async Task LoadCombos()
    {
        // TERRITOIRES
        List<CInfoTerritoire> listetemp = CacheManager.Cache.LesTerritoires.Where(x => x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value
                                                                                   || (x.OrganismeId == Guid.Empty)
                                                                             ).ToList();

        // Everything in this method runs synchronously, so the task is already complete when
        // Initialize awaits it. Kept territories are those of the session's organisme plus those
        // with an empty OrganismeId. Session.OrganismeID must have a value, or .Value throws. The
        // blank first entry lets the user pick no territory.
        var listeTerritoires = new List<ElementListeTerritoire>();
        listeTerritoires.Add(new ElementListeTerritoire()
        {
            Libelle = "",
            TerritoireId = Guid.Empty
        });
        listetemp.ForEach(x =>
        {
            listeTerritoires.Add(new ElementListeTerritoire()
            {
                Libelle = x.Nom,
                TerritoireId = x.ID
            });
        });

        this.ListeTerritoires = listeTerritoires;

        // CAPACITE
        var list = Enumerable.Range(1, 10).ToList<int>();
        var listeCapacite = new List<ElementListeCapacite>();

        // The capacity combo has 11 entries: this blank one with Value 0, then 1 to 10. Picking
        // the blank entry sends CritereCapacite 0, not null. Leaving the combo unselected sends
        // null.
        listeCapacite.Add(new ElementListeCapacite()
        {
            Libelle = "",
            Value = 0
        });

        list.ForEach(x =>
        {
            listeCapacite.Add(new ElementListeCapacite()
            {
                Libelle = x.ToString(),
                Value = x
            });
        });

        this.ListeCapacite = listeCapacite;


        // ETATS
        this.ListeEtatVisite = new List<ElementListeEtatVisite>();
        // The blank entry's "" fails long.TryParse in getCritereDto, so choosing it sets no status
        // criterion.
        this.ListeEtatVisite.Add(new ElementListeEtatVisite()
        {
            Libelle = "",
            ValueStatutVisite = ""
        });

        // Each Value string must parse as a long to reach the criteria in getCritereDto. It must
        // also equal the saved number's ToString for InitFromDto to find it again. For example,
        // "3" becomes 3 and then "3" again, while "03" would not round-trip.
        foreach (SelectListItem item in EnumExtension.InitSelectList(typeof(eStatutVisite)))
        {
            this.ListeEtatVisite.Add(new ElementListeEtatVisite()
            {
                Libelle = item.Text,
                ValueStatutVisite = item.Value
            });
        };


        // NATURES
        this.ListeNatureVisite = new List<ElementListeNatureVisite>();
        // Same blank-then-enum layout as the status combo, and the same parse and ToString
        // round-trip rules.
        this.ListeNatureVisite.Add(new ElementListeNatureVisite()
        {
            Libelle = "",
            ValueNatureVisite = ""
        });

        foreach (SelectListItem itemNV in EnumExtension.InitSelectList(typeof(eNatureVisite)))
        {
            this.ListeNatureVisite.Add(new ElementListeNatureVisite()
            {
                Libelle = itemNV.Text,
                ValueNatureVisite = itemNV.Value
            });
        };


        // TYPE
        this.ListeTypeVisite = new List<ElementListeTypeVisite>();
        // Same layout. The blank entry means no visit-type criterion.
        this.ListeTypeVisite.Add(new ElementListeTypeVisite()
        {
            Libelle = "",
            ValueTypeVisite = ""
        });

        foreach (SelectListItem itemTV in EnumExtension.InitSelectList(typeof(eTypeVisite)))
        {
            this.ListeTypeVisite.Add(new ElementListeTypeVisite()
            {
                Libelle = itemTV.Text,
                ValueTypeVisite = itemTV.Value
            });
        };


        // TYPE Dossier
        this.ListeTypeDossier = new List<ElementListeTypeDossier>();
        // Same layout. The blank entry means no dossier-type criterion.
        this.ListeTypeDossier.Add(new ElementListeTypeDossier()
        {
            Libelle = "",
            ValueTypeDossier = ""
        });

        foreach (SelectListItem itemTV in EnumExtension.InitSelectList(typeof(eTypeDossier)))
        {
            this.ListeTypeDossier.Add(new ElementListeTypeDossier()
            {
                Libelle = itemTV.Text,
                ValueTypeDossier = itemTV.Value
            });
        };

        // TECHNICIENS
        ListeTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
    }

    /// <summary>
    /// Permet d'initialiser les boutons radio.
    /// </summary>
    public void LoadRadioButtons()
    {
        // Only the "Tous" flags are set here. The Oui/Non flags keep their current values.
        this.IsClassementTous = true;
        this.ReponseProprietaireTous = true;
        this.ExtraitTous = true;
    }

    /// <summary>
    /// Obtenir la valeur du critere extrait depuis les booleans des radio buttons
    /// </summary>
    /// <returns>Valeur du critere</returns>
    private bool? AvecExtrait()
    {
        // Oui is checked before Non, so if both were true the criterion would be true. When
        // neither is set, the result is null and no extract criterion is sent.
        if (ExtraitOui)
        {
            return true;
        }

        if (ExtraitNon)
        {
            return false;
        }

        return null;
    }
    #endregion

    #region FILTRE

    /// <summary>
    /// Filtre sur le prestataire
    /// </summary>
    [Filter(nameof(VisiteListDTO.ProprietaireNom), OperateurFilter.Contient, false)]
    public String Prestataire
    {
        // getCritereDto sends this as CriterePrestataire after Trim, so surrounding spaces never
        // reach the search, for example " Gîte " becomes "Gîte".
        get => _Prestataire;
        set
        {
            if (_Prestataire != value)
                SetProperty(ref _Prestataire, value, "Prestataire");
        }
    }
    private String _Prestataire;

    /// <summary>
    /// Filtre sur la Dénomination
    /// </summary>
    [Filter(nameof(VisiteListDTO.DenominationRaisonSocial), OperateurFilter.Contient, false)]
    public String Denomination
    {
        // Also trimmed in getCritereDto before it becomes CritereDenomination.
        get => _Denomination;
        set
        {
            if (_Denomination != value)
                SetProperty(ref _Denomination, value, "Denomination");
        }
    }
    private String _Denomination;

    /// <summary>
    /// Filtre sur le Code postal
    /// </summary>
    [Filter(nameof(VisiteListDTO.CodePostal), OperateurFilter.Contient, false)]
    public String CodePostal
    {
        // Sent as CritereCodePostal exactly as typed, without trimming.
        get => _CodePostal;
        set
        {
            if (_CodePostal != value)
                SetProperty(ref _CodePostal, value, "CodePostal");
        }
    }
    private String _CodePostal;

    /// <summary>
    /// Filtre sur la commune
    /// </summary>
    [Filter(nameof(VisiteListDTO.Commune), OperateurFilter.Contient, false)]
    public String Commune
    {
        // Sent as CritereCommune exactly as typed. This is the text filter, unrelated to the
        // CInfoCommune that NavigateVisite looks up.
        get => _Commune;
        set
        {
            if (_Commune != value)
                SetProperty(ref _Commune, value, "Commune");
        }
    }
    private String _Commune;

    /// <summary>
    /// Filtre sur le numéro de dossier
    /// </summary>
    [Filter(nameof(VisiteListDTO.NumeroDossier), OperateurFilter.Contient, false)]
    public String NumeroDossier
    {
        // Restored from the saved criteria by InitFromDto and sent as CritereNumeroDossier as
        // typed.
        get => _NumeroDossier;
        set
        {
            if (_NumeroDossier != value)
                SetProperty(ref _NumeroDossier, value, "NumeroDossier");
        }
    }
    private String _NumeroDossier;

    /// <summary>
    /// Contient la liste des Territoires.
    /// </summary>
    public List<ElementListeTerritoire> ListeTerritoires
    {
        get => _ListeTerritoires;
        set
        {
            if (_ListeTerritoires != value)
                SetProperty(ref _ListeTerritoires, value);
        }
    }
    private List<ElementListeTerritoire> _ListeTerritoires;

    /// <summary>
    /// Elément selecitonné dans la liste des Territoires.
    /// </summary>
    public ElementListeTerritoire TerritoireSelectionne
    {
        get => _TerritoireSelectionne;
        set
        {
            if (_TerritoireSelectionne != value)
            {
                // Keeps TerritoireID in step with the selection before the change is raised. Null
                // gives Guid.Empty, and any entry gives its own TerritoireId.
                if (value == null)
                {
                    this.TerritoireID = Guid.Empty;
                }
                else
                {
                    this.TerritoireID = value.TerritoireId;
                }

                SetProperty(ref _TerritoireSelectionne, value);
            }
        }
    }
    private ElementListeTerritoire _TerritoireSelectionne;

    /// <summary>
    /// Filtre sur le Territoire
    /// </summary>
    [Filter(nameof(VisiteListDTO.TerritoireId), OperateurFilter.Egal, false)]
    Guid TerritoireID { get; set; }

    /// <summary>
    /// Encapsuleur Property
    /// Filtre sur le Territoire
    /// </summary>
    [Filter("TerritoireID", OperateurFilter.Egal, false)]
    public Guid? TerritoireIdSelectionne
    {
        // Null when nothing is selected. When the blank entry is selected, it returns that entry's
        // TerritoireId.
        get => this.TerritoireSelectionne?.TerritoireId;
    }

    public bool IsClassementTous
    {
        get => _IsClassementTous;
        set
        {
            if (_IsClassementTous != value)
            {
                // The cascade runs after the field is stored. Setting true checks all five boxes,
                // and setting false unchecks all five.
                SetProperty(ref _IsClassementTous, value);

                this.IsClassement1 = value;
                this.IsClassement2 = value;
                this.IsClassement3 = value;
                this.IsClassement4 = value;
                this.IsClassement5 = value;
            }
        }
    }
    private bool _IsClassementTous;
    public bool IsClassement1
    {
        get => _IsClassement1;
        set
        {
            if (_IsClassement1 != value)
            {
                SetProperty(ref _IsClassement1, value);

                // Writes the backing field directly instead of the property. Going through the
                // IsClassementTous setter would cascade false and uncheck the four other boxes the
                // user left checked.
                if (!value)
                {
                    this._IsClassementTous = false;
                    RaisePropertyChanged(() => IsClassementTous);
                }

                // When the fifth box gets checked again, "Tous" turns back on. For example: all
                // checked, uncheck box 3 gives Tous false, then recheck box 3 gives Tous true.
                if (this.IsClassement1 && this.IsClassement2 && this.IsClassement3 && this.IsClassement4 && this.IsClassement5)
                {
                    this._IsClassementTous = true;
                    RaisePropertyChanged(() => IsClassementTous);
                }
            }

        }
    }
    private bool _IsClassement1;
    public bool IsClassement2
    {
        get => _IsClassement2;
        set
        {
            if (_IsClassement2 != value)
            {
                SetProperty(ref _IsClassement2, value);

                // Same rule as IsClassement1: unchecking clears only the "Tous" field, and
                // checking the last box sets it again.
                if (!value)
                {
                    this._IsClassementTous = false;
                    RaisePropertyChanged(() => IsClassementTous);
                }
                if (this.IsClassement1 && this.IsClassement2 && this.IsClassement3 && this.IsClassement4 && this.IsClassement5)
                {
                    this._IsClassementTous = true;
                    RaisePropertyChanged(() => IsClassementTous);
                }
            }

        }
    }
    private bool _IsClassement2;
    public bool IsClassement3
    {
        get => _IsClassement3;
        set
        {
            if (_IsClassement3 != value)
            {
                SetProperty(ref _IsClassement3, value);

                if (!value)
                {
                    this._IsClassementTous = false;
                    RaisePropertyChanged(() => IsClassementTous);
                }

                if (this.IsClassement1 && this.IsClassement2 && this.IsClassement3 && this.IsClassement4 && this.IsClassement5)
                {
                    this._IsClassementTous = true;
                    RaisePropertyChanged(() => IsClassementTous);
                }
            }

        }
    }
    private bool _IsClassement3;
    public bool IsClassement4
    {
        get => _IsClassement4;
        set
        {
            if (_IsClassement4 != value)
            {
                SetProperty(ref _IsClassement4, value);

                if (!value)
                {
                    this._IsClassementTous = false;
                    RaisePropertyChanged(() => IsClassementTous);
                }

                if (this.IsClassement1 && this.IsClassement2 && this.IsClassement3 && this.IsClassement4 && this.IsClassement5)
                {
                    this._IsClassementTous = true;
                    RaisePropertyChanged(() => IsClassementTous);
                }
            }

        }
    }
    private bool _IsClassement4;
    public bool IsClassement5
    {
        get => _IsClassement5;
        set
        {
            if (_IsClassement5 != value)
            {
                SetProperty(ref _IsClassement5, value);

                if (!value)
                {
                    this._IsClassementTous = false;
                    RaisePropertyChanged(() => IsClassementTous);
                }

                if (this.IsClassement1 && this.IsClassement2 && this.IsClassement3 && this.IsClassement4 && this.IsClassement5)
                {
                    this._IsClassementTous = true;
                    RaisePropertyChanged(() => IsClassementTous);
                }
            }
        }
    }
    private bool _IsClassement5;

    /// <summary>
    /// Territory combo entry. InitFromDto finds it again by comparing TerritoireId with the Guid
    /// parsed from the saved criterion.
    /// </summary>
    public class ElementListeTerritoire
    {
        public String Libelle { get; set; }
        public Guid TerritoireId { get; set; }
    }


    /// <summary>
    /// Contient la liste des Capacité.
    /// </summary>
    public List<ElementListeCapacite> ListeCapacite
    {
        get => _ListeCapacite;
        set
        {
            if (_ListeCapacite != value)
                SetProperty(ref _ListeCapacite, value);
        }
    }
    private List<ElementListeCapacite> _ListeCapacite;

    /// <summary>
    /// Capacity combo entry. Value is what CritereCapacite receives, and what InitFromDto matches
    /// on.
    /// </summary>
    public class ElementListeCapacite
    {
        public String Libelle { get; set; }
        public int Value { get; set; }
    }

    public class ElementListeVisiGrille
    {
        public String Libelle { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// Contient la liste des Visites grilles.
    /// </summary>
    public List<ElementListeVisiGrille> ListeVisiGrille
    {
        get 
        {
            // Built lazily on the first read, with three entries whose Values are 0, 1 and 2.
            // There is no setter, so the list is never replaced and only the selection changes.
            if (_ListeVisiGrille == null)
            {
                _ListeVisiGrille = new List<ElementListeVisiGrille>();
                _ListeVisiGrille.Add(new ElementListeVisiGrille() { Libelle = "Grille meublés (Classement 2011)", Value = 0 });
                _ListeVisiGrille.Add(new ElementListeVisiGrille() { Libelle = "Grille meublés (Classement 2022)", Value = 1 });
                _ListeVisiGrille.Add(new ElementListeVisiGrille() { Libelle = "Grille CHR", Value = 2 });
            }

            return _ListeVisiGrille;
        }
     }
    private List<ElementListeVisiGrille> _ListeVisiGrille;

    /// <summary>
    /// Elément selecitonné dans la liste des Visites grilles.
    /// </summary>
    public ElementListeVisiGrille VisiGrilleSelectionne
    {
        get => _VisiGrilleSelectionne;
        set
        {
            if (_VisiGrilleSelectionne != value)
                SetProperty(ref _VisiGrilleSelectionne, value);
        }
    }
    private ElementListeVisiGrille _VisiGrilleSelectionne;

    /// <summary>
    /// Elément selecitonné dans la liste des Capacité.
    /// </summary>
    public ElementListeCapacite CapaciteSelectionne
    {
        get => _CapaciteSelectionne;
        set
        {
            // No side effects. The numeric value is derived on read by CapaciteValueSelectionne.
            if (_CapaciteSelectionne != value)
                SetProperty(ref _CapaciteSelectionne, value);
        }
    }
    private ElementListeCapacite _CapaciteSelectionne;

    /// <summary>
    /// Encapsuleur Property
    /// Filtre sur la valeur de la capacité.
    /// </summary>
    [Filter("VisiCapaciteDemandee", OperateurFilter.Egal, true)]
    public int? CapaciteValueSelectionne
    {
        // Null when no entry is selected, 0 for the blank entry, and otherwise 1 to 10.
        get => this.CapaciteSelectionne?.Value;
    }

    /// <summary>
    /// Encapsuleur Property
    /// Filtre sur la grille de visite.
    /// </summary>
    [Filter("VisiGrilleSelectionne", OperateurFilter.Egal, true)]
    public int? VisiGrilleValueSelectionne
    {
        // Null without a selection, or else 0, 1 or 2 from ListeVisiGrille.
        get => this.VisiGrilleSelectionne?.Value;
    }

    /// <summary>
    /// Filtre sur la date de  debut
    /// </summary>
    [Filter(nameof(VisiteListDTO.DateDebut), OperateurFilter.Egal, true)]
    public String DateDebut
    {
        // Kept as text. InitFromDto fills it with the "d" short date pattern of the current
        // culture, and getCritereDto reads it back through ToFrenchDate.
        get => _DateDebut;
        set
        {
            if (_DateDebut != value)
                SetProperty(ref _DateDebut, value, "DateDebut");
        }
    }
    private String _DateDebut;

    /// <summary>
    /// Filtre sur la date de fin.
    /// </summary>
    [Filter(nameof(VisiteListDTO.DateFin), OperateurFilter.Egal, true)]
    public String DateFin
    {
        get => _DateFin;
        set
        {
            if (_DateFin != value)
                SetProperty(ref _DateFin, value, "DateFin");
        }
    }
    private String _DateFin;

    /// <summary>
    /// Contient la liste des Etat de la visite.
    /// </summary>
    public List<ElementListeEtatVisite> ListeEtatVisite
    {
        get => _ListeEtatVisite;
        set
        {
            if (_ListeEtatVisite != value)
                SetProperty(ref _ListeEtatVisite, value);
        }
    }
    private List<ElementListeEtatVisite> _ListeEtatVisite;

    /// <summary>
    /// Elément selecitonné dans la liste des Etat de la visite.
    /// </summary>
    public ElementListeEtatVisite EtatVisiteSelectionnee
    {
        get => _EtatVisiteSelectionnee;
        set
        {
            if (_EtatVisiteSelectionnee != value)
                SetProperty(ref _EtatVisiteSelectionnee, value);
        }
    }
    private ElementListeEtatVisite _EtatVisiteSelectionnee;

    public class ElementListeEtatVisite
    {
        public String Libelle { get; set; }
        public String ValueStatutVisite { get; set; }
    }

    /// <summary>
    /// Encapsuleur Property
    /// Filtre sur le Statut de la visite.
    /// </summary>
    [Filter(nameof(VisiteListDTO.VisiEtat), OperateurFilter.Egal, true)]
    public String StatutEtatVisiteSelectionne
    {
        // Null without a selection. getCritereDto parses the same string into CritereEtat.
        get => this.EtatVisiteSelectionnee?.ValueStatutVisite;
    }

    /// <summary>
    /// Contient la liste des Nature de la visite.
    /// </summary>
    public List<ElementListeNatureVisite> ListeNatureVisite
    {
        get => _ListeNatureVisite;
        set
        {
            if (_ListeNatureVisite != value)
                SetProperty(ref _ListeNatureVisite, value);
        }
    }
    private List<ElementListeNatureVisite> _ListeNatureVisite;

    /// <summary>
    /// Elément selecitonné dans la liste des Nature de la visite.
    /// </summary>
    public ElementListeNatureVisite NatureVisiteSelectionne
    {
        get => _NatureVisiteSelectionne;
        set
        {
            if (_NatureVisiteSelectionne != value)
                SetProperty(ref _NatureVisiteSelectionne, value);
        }
    }
    private ElementListeNatureVisite _NatureVisiteSelectionne;

    public class ElementListeNatureVisite
    {
        public String Libelle { get; set; }
        public String ValueNatureVisite { get; set; }
    }

    /// <summary>
    /// Filtre sur la Nature de la visite.
    /// </summary>
    [Filter(nameof(VisiteListDTO.NatureVisite), OperateurFilter.Egal, true)]
    public String ValueNatureSelectionnee
    {
        // Null without a selection, and "" for the blank entry.
        get => this.NatureVisiteSelectionne?.ValueNatureVisite;
    }

    /// <summary>
    /// Contient la liste des Type de la visite.
    /// </summary>
    public List<ElementListeTypeVisite> ListeTypeVisite
    {
        get => _ListeTypeVisite;
        set
        {
            if (_ListeTypeVisite != value)
                SetProperty(ref _ListeTypeVisite, value);
        }
    }
    private List<ElementListeTypeVisite> _ListeTypeVisite;

    /// <summary>
    /// Elément selecitonné dans la liste des Type de la visite.
    /// </summary>
    public ElementListeTypeVisite TypeVisiteSelectionne
    {
        get => _TypeVisiteSelectionne;
        set
        {
            if (_TypeVisiteSelectionne != value)
                SetProperty(ref _TypeVisiteSelectionne, value);
        }
    }
    private ElementListeTypeVisite _TypeVisiteSelectionne;

    public class ElementListeTypeVisite
    {
        public String Libelle { get; set; }
        public String ValueTypeVisite { get; set; }
    }

    /// <summary>
    /// Filtre sur le Type de la visite.
    /// </summary>
    [Filter(nameof(VisiteListDTO.TypeVisite), OperateurFilter.Egal, true)]
    public String ValueTypeVisiteSelectionnee
    {
        get => this.TypeVisiteSelectionne?.ValueTypeVisite;
    }


    /// <summary>
    /// Contient la liste des Type de dossier.
    /// </summary>
    public List<ElementListeTypeDossier> ListeTypeDossier
    {
        get => _ListeTypeDossier;
        set
        {
            if (_ListeTypeDossier != value)
                SetProperty(ref _ListeTypeDossier, value);
        }
    }
    private List<ElementListeTypeDossier> _ListeTypeDossier;

    /// <summary>
    /// Elément selecitonné dans la liste des Type de dossier.
    /// </summary>
    public ElementListeTypeDossier TypeDossierSelectionne
    {
        get => _TypeDossierSelectionne;
        set
        {
            if (_TypeDossierSelectionne != value)
                SetProperty(ref _TypeDossierSelectionne, value);
        }
    }
    private ElementListeTypeDossier _TypeDossierSelectionne;

    public class ElementListeTypeDossier
    {
        public String Libelle { get; set; }
        public String ValueTypeDossier { get; set; }
    }

    /// <summary>
    /// GetCritreReponse does not read this flag. Only the three specific flags decide the
    /// criterion.
    /// </summary>
    public bool ReponseProprietaireTous
    {
        get => _ReponseProprietaireTous;
        set
        {
            if (_ReponseProprietaireTous != value)
            {
                SetProperty(ref _ReponseProprietaireTous, value);
            }
        }
    }
    private bool _ReponseProprietaireTous;

    [Filter(nameof(VisiteListDTO.ReponseProprietaireOui), OperateurFilter.Egal, true)]
    public bool ReponseProprietaireOui
    {
        get => _ReponseProprietaireOui;
        set
        {
            if (_ReponseProprietaireOui != value)
                SetProperty(ref _ReponseProprietaireOui, value);
        }
    }
    private bool _ReponseProprietaireOui;

    [Filter(nameof(VisiteListDTO.ReponseProprietaireNon), OperateurFilter.Egal, true)]
    public bool ReponseProprietaireNon
    {
        get => _ReponseProprietaireNon;
        set
        {
            if (_ReponseProprietaireNon != value)
                SetProperty(ref _ReponseProprietaireNon, value);
        }
    }
    private bool _ReponseProprietaireNon;

    [Filter(nameof(VisiteListDTO.ReponseProprietaireNonRenseignee), OperateurFilter.Egal, true)]
    public bool ReponseProprietaireNonRenseignee
    {
        get => _ReponseProprietaireNonRenseignee;
        set
        {
            if (_ReponseProprietaireNonRenseignee != value)
                SetProperty(ref _ReponseProprietaireNonRenseignee, value);
        }
    }
    private bool _ReponseProprietaireNonRenseignee;


    /// <summary>
    /// AvecExtrait does not read this flag. Only ExtraitOui and ExtraitNon decide the criterion.
    /// </summary>
    public bool ExtraitTous
    {
        get => _ExtraitTous;
        set
        {
            if (_ExtraitTous != value)
                SetProperty(ref _ExtraitTous, value);
        }
    }
    private bool _ExtraitTous;

    [Filter(nameof(VisiteListDTO.ExtraitOui), OperateurFilter.Egal, true)]
    public bool ExtraitOui
    {
        get => _ExtraitOui;
        set
        {
            if (_ExtraitOui != value)
                SetProperty(ref _ExtraitOui, value);
        }
    }
    private bool _ExtraitOui;

    [Filter(nameof(VisiteListDTO.ExtraitNon), OperateurFilter.Egal, true)]
    public bool ExtraitNon
    {
        get => _ExtraitNon;
        set
        {
            if (_ExtraitNon != value)
                SetProperty(ref _ExtraitNon, value);
        }
    }
    private bool _ExtraitNon;


    /// <summary>
    /// Contient la liste des Techniciens affectés.
    /// </summary>
    public List<ComboBoxHelper.ElementListeTechnicien> ListeTechniciens
    {
        get => _ListeTechniciens;
        set
        {
            // LoadCombos fills this list, and NavigateVisite passes the same instance to each
            // result screen.
            if (_ListeTechniciens != value)
                SetProperty(ref _ListeTechniciens, value);
        }
    }
    private List<ComboBoxHelper.ElementListeTechnicien> _ListeTechniciens;

    /// <summary>
    /// Elément selecitonné dans la liste des Techniciens affectés.
    /// </summary>
    public ComboBoxHelper.ElementListeTechnicien TechnicienSelectionne
    {
        get => _TechnicienSelectionne;
        set
        {
            if (_TechnicienSelectionne != value)
                SetProperty(ref _TechnicienSelectionne, value);
        }
    }
    private ComboBoxHelper.ElementListeTechnicien _TechnicienSelectionne;

    /// <summary>
    /// Filtre sur le technicien
    /// </summary>
    [Filter(nameof(VisiteListDTO.Technicien), OperateurFilter.Egal, true)]
    public String ValueTechnicienSelectionnee
    {
        // Uses Guid.ToString, the same text getCritereDto stores and InitFromDto parses back with
        // new Guid.
        get => this.TechnicienSelectionne?.TechnicienId.ToString();
    }

    /// <summary>
    /// Initialiser depuis un DTO
    /// </summary>
    /// <param name="criteres">DTO de critere</param>
    public void InitFromDto(CriteresVisite criteres)
    {
        // The text criteria are copied straight back. These four properties do not depend on the
        // combos being loaded.
        this.Denomination = criteres.CritereDenomination;
        this.Prestataire = criteres.CriterePrestataire;
        this.CodePostal = criteres.CritereCodePostal;
        this.Commune = criteres.CritereCommune;

        // A null extract criterion means "Tous". A value sets Oui and Non to opposite states, so
        // AvecExtrait returns the same value again. For example, true gives Oui true and Non
        // false, which returns true.
        if (criteres.CritereExtrait == null)
        {
            this.ExtraitTous = true;
        }
        else
        {
            this.ExtraitTous = false;
            this.ExtraitOui = criteres.CritereExtrait.Value;
            this.ExtraitNon = !criteres.CritereExtrait.Value;
        }

        if (criteres.CritereTechnicien != null)
        {
            // new Guid throws FormatException on malformed text. A technician no longer in the
            // list makes FirstOrDefault return null, which clears the selection.
            this.TechnicienSelectionne = this.ListeTechniciens.FirstOrDefault(x => x.TechnicienId == new Guid(criteres.CritereTechnicien));
        }

        if (criteres.CritereTerritoire != null)
        {
            // The territory is found by parsing the saved text back into a Guid. A missing entry
            // gives a null selection and resets TerritoireID to Guid.Empty.
            this.TerritoireSelectionne = this.ListeTerritoires.FirstOrDefault(x => x.TerritoireId == new Guid(criteres.CritereTerritoire));
        }

        // A null saved capacity matches no entry, since int equals null is false, so the selection
        // becomes null. A saved 0 selects the blank entry.
        this.CapaciteSelectionne = this.ListeCapacite.FirstOrDefault(x => x.Value == criteres.CritereCapacite);
        // Same rule: a null grid criterion leaves no grid selected.
        this.VisiGrilleSelectionne = this.ListeVisiGrille.FirstOrDefault(x => x.Value == criteres.CritereVisiteGrille);

        if (criteres.CritereDateDebut != null)
        {
            // Formats with the current culture's short date pattern, and getCritereDto reads the
            // text back through ToFrenchDate.
            this.DateDebut = ((DateTime)criteres.CritereDateDebut).ToString("d");
        }

        if (criteres.CritereDateFin != null)
        {
            this.DateFin = ((DateTime)criteres.CritereDateFin).ToString("d");
        }

        this.NumeroDossier = criteres.CritereNumeroDossier;
        // Each saved number is matched through its ToString against the combo Value strings. A
        // value with no matching entry clears the selection.
        this.NatureVisiteSelectionne = this.ListeNatureVisite.FirstOrDefault(x => x.ValueNatureVisite == criteres.CritereNature.ToString());
        this.TypeVisiteSelectionne = this.ListeTypeVisite.FirstOrDefault(x => x.ValueTypeVisite == criteres.CritereType.ToString());
        this.TypeDossierSelectionne = this.ListeTypeDossier.FirstOrDefault(x => x.ValueTypeDossier == criteres.CritereDossier.ToString());
        this.EtatVisiteSelectionnee = this.ListeEtatVisite.FirstOrDefault(x => x.ValueStatutVisite == criteres.CritereEtat.ToString());

        // "Tous" is on exactly when no owner-response criterion was saved.
        this.ReponseProprietaireTous = !criteres.CritereReponseProprietaire.HasValue;

        if (criteres.CritereReponseProprietaire.HasValue)
        {
            // Exactly one of the three flags becomes true, matching the order GetCritreReponse
            // checks, so the saved value comes back unchanged.
            this.ReponseProprietaireOui = criteres.CritereReponseProprietaire.Value == eCritereReponse.Oui;
            this.ReponseProprietaireNon = criteres.CritereReponseProprietaire.Value == eCritereReponse.Non;
            this.ReponseProprietaireNonRenseignee = criteres.CritereReponseProprietaire.Value == eCritereReponse.NonRenseignee;
        }
    }

    /// <summary>
    /// Enregistrer la recherche
    /// </summary>
    private void SaveSearch()
    {
        // Overwrites the whole previous search in the session. Initialize will restore these
        // criteria next time.
        ApplicationViewModel.Instance.Session.RechercheVisite = this.getCritereDto();
    }

    /// <summary>
    /// Obtenir la valeur du critere reponse proprietaire depuis les booleans des radio buttons
    /// </summary>
    /// <returns>Valeur du critere</returns>
    private eCritereReponse? GetCritreReponse()
    {
        // The flags are checked in the order Oui, Non, then NonRenseignee. When none is set, the
        // result is null, meaning no owner-response filter.
        if (ReponseProprietaireOui)
        {
            return eCritereReponse.Oui;
        }

        if (ReponseProprietaireNon)
        {
            return eCritereReponse.Non;
        }

        if (this.ReponseProprietaireNonRenseignee)
        {
            return eCritereReponse.NonRenseignee;
        }

        return null;
    }

    /// <summary>
    /// Retourner le critere de visite à partir des variables du ViewModel
    /// </summary>
    /// <returns>CritereVisite</returns>
    private CriteresVisite getCritereDto()
    {
        // Builds a fresh criteria object on each call, read from the current filter properties. It
        // is used both for the search and for the session copy.
        var criteres = new CriteresVisite();
        // The organisme comes from ApplicationViewModel.CurrentOrganismeID, not from the session
        // value that LoadCombos uses for territories.
        criteres.OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID;
        criteres.CriterePrestataire = this.Prestataire?.Trim();
        criteres.CritereDenomination = this.Denomination?.Trim();
        criteres.CritereExtrait = this.AvecExtrait();
        // ?. keeps the criterion null when no technician is selected. Otherwise it holds the Guid
        // text that InitFromDto parses back.
        criteres.CritereTechnicien = this.TechnicienSelectionne?.TechnicienId.ToString();
        criteres.CritereCodePostal = this.CodePostal;
        criteres.CritereCommune = this.Commune;
        criteres.CritereTerritoire = this.TerritoireSelectionne?.TerritoireId.ToString();
        // Null when nothing is selected, 0 for the blank entry, and otherwise 1 to 10.
        criteres.CritereCapacite = this.CapaciteSelectionne?.Value;
        criteres.CritereVisiteGrille = this.VisiGrilleSelectionne?.Value;
        // Both dates pass through ToFrenchDate, the counterpart of the "d" formatting in
        // InitFromDto.
        criteres.CritereDateDebut = this.DateDebut.ToFrenchDate();
        criteres.CritereDateFin = this.DateFin.ToFrenchDate();
        criteres.CritereNumeroDossier = this.NumeroDossier;
        criteres.CritereReponseProprietaire = this.GetCritreReponse();

        // No selection gives null and the blank entry gives "". Both fail TryParse and leave
        // CritereNature at its default. A Value of "3" sets 3.
        if (long.TryParse(this.NatureVisiteSelectionne?.ValueNatureVisite, out long natureVisite))
        {
            criteres.CritereNature = natureVisite;
        }

        if (long.TryParse(this.TypeVisiteSelectionne?.ValueTypeVisite, out long typeVisite))
        {
            criteres.CritereType = typeVisite;
        }

        if (long.TryParse(this.TypeDossierSelectionne?.ValueTypeDossier, out long typeDossier))
        {
            criteres.CritereDossier = typeDossier;
        }

        // Same parse rule for the status. CritereEtat is set only when the selected Value is a
        // valid long.
        if (long.TryParse(this.EtatVisiteSelectionnee?.ValueStatutVisite, out long statut))
        {
            criteres.CritereEtat = statut;
        }

        return criteres;
    }

    #endregion
}
