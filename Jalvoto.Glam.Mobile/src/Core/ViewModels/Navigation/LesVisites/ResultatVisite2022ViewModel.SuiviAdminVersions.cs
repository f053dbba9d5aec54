/*
 * Holds a visit's administrative follow-up fields and manages the visit's versions. The follow-up
 * properties read and write directly on `_visiteViewModel.Visite`, then raise change notifications
 * for the flags that depend on them, such as `FormulaireOK`. Versions are loaded into `Versions`
 * by reference id. A new version is a reflection copy of the current visit with some criteria
 * cleared, saved through `VisiteManager` and then selected. Selecting a version rebuilds
 * `_VisiteMoteur` and its criterion and question models from that version's serialized data.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Dispatching;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net.Mail;
using System.Reflection;
using System.Windows.Input;
using Syncfusion.Maui.Data;
using Clipboard = Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard;
using XMLHelper = Jalvoto.Glam.Moteur.Helpers.XMLHelper;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat {
    /// <summary>
    /// Works as one of a radio pair with `SuiviAdmin_EtatEstTermine`: only a `true` value that
    /// differs from the current status calls `ModifierEtat`, and `false` is ignored.
    /// </summary>
    public bool SuiviAdmin_EtatEstEnCours {
        get => _visiteViewModel.Visite.VisiStatut == eStatutVisite.EnCours;
        set {
            if (value) {
                if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.EnCours) {
                    ModifierEtat(eStatutVisite.EnCours);
                }
            }
        }
    }

    public bool SuiviAdmin_EtatEstTermine {
        get => _visiteViewModel.Visite.VisiStatut == eStatutVisite.Termine;
        set {
            if (value) {
                if (_visiteViewModel.Visite.VisiStatut != eStatutVisite.Termine) {
                    ModifierEtat(eStatutVisite.Termine);
                }
            }
        }
    }

    /// <summary>
    /// `SetProperty` runs only when a different list reference is assigned.
    /// </summary>
    public List<ComboBoxHelper.ElementListeTechnicien> SuiviAdmin_ListeTechniciens {
        get => _SuiviAdmin_ListeTechniciens;
        set {
            if (_SuiviAdmin_ListeTechniciens != value) {
                SetProperty(ref _SuiviAdmin_ListeTechniciens, value);
            }
        }
    }

    /// <summary>
    /// The getter looks up the entry matching `UtilisateurID`, so it returns `null` when the list
    /// is not loaded or has no match. It does not read `_SuiviAdmin_TechnicienSelectionne`. A
    /// `null` value leaves the assigned technician unchanged.
    /// </summary>
    public ComboBoxHelper.ElementListeTechnicien SuiviAdmin_TechnicienSelectionne {
        get {
            return SuiviAdmin_ListeTechniciens?.FirstOrDefault(x =>
                x.TechnicienId == _visiteViewModel.Visite.UtilisateurID);
        }
        set {
            if (value != null) {
                if (_visiteViewModel.Visite.UtilisateurID != value.TechnicienId) {
                    _visiteViewModel.Visite.UtilisateurID = value.TechnicienId;
                    SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                    RaisePropertyChanged(() => IsRequiredTechnicienSet);
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }
    }

    /// <summary>
    /// Built once on first read. `Range` adds 1–5, `Insert(0)` puts the blank entry first, and
    /// `Insert(1)` puts "Non classé" second, giving values `[null, 0, 1, 2, 3, 4, 5]`.
    /// </summary>
    public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassements {
        get {
            if (_SuiviAdmin_LesClassements == null) {
                _SuiviAdmin_LesClassements = new List<SuiviAdmin_ElementComboBoxLesClassements>();
                Enumerable.Range(1, 5)
                    .ForEach(x => { _SuiviAdmin_LesClassements.Add(new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = x.ToString(), Value = x }); });

                _SuiviAdmin_LesClassements.Insert(0,
                    new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = " ", Value = null });
                _SuiviAdmin_LesClassements.Insert(1,
                    new SuiviAdmin_ElementComboBoxLesClassements() { Libelle = "Non classé", Value = 0 });
            }

            return _SuiviAdmin_LesClassements;
        }
    }

    /// <summary>
    /// The match is made on `Value`, so a visit with no current ranking selects the blank entry,
    /// whose value is `null`.
    /// </summary>
    public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementEnCoursSelectionne {
        get {
            if (SuiviAdmin_LesClassements != null) {
                return SuiviAdmin_LesClassements?.FirstOrDefault(x =>
                    x.Value == _visiteViewModel.Visite.VisiClassementEnCours);
            }

            return null;
        }
        set {
            if (value != null) {
                // The model is written and `NotifierChangementClassement` runs before the property
                // and required-field notifications. Selecting the same value again raises nothing.
                if (_visiteViewModel.Visite.VisiClassementEnCours != value.Value) {
                    _visiteViewModel.Visite.VisiClassementEnCours = value.Value;
                    NotifierChangementClassement();
                    SetProperty(ref _SuiviAdmin_ClassementEnCoursSelectionne, value);
                    RaisePropertyChanged(() => IsRequiredClassementEnCoursSet);
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }
    }

    /// <summary>
    /// A visit with no obtained ranking is shown as 0.
    /// </summary>
    public int SuiviAdmin_ClassementObtenu => _visiteViewModel.Visite.VisiClassement ?? 0;

    /// <summary>
    /// Drops "Non classé" (value 0) and keeps the blank entry and 1–5. A new list is built on each
    /// read.
    /// </summary>
    public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassementsHorsEnCours =>
        SuiviAdmin_LesClassements?.Where(x => x.Value != 0).ToList();

    /// <summary>
    /// Looked up in the list without 0, so a requested ranking of 0 would make this getter return
    /// `null`.
    /// </summary>
    public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementDemandeSelectionne {
        get {
            if (SuiviAdmin_LesClassementsHorsEnCours != null) {
                return SuiviAdmin_LesClassementsHorsEnCours?.FirstOrDefault(x =>
                    x.Value == _visiteViewModel.Visite.VisiClassementDemande);
            }

            return null;
        }
        set {
            if (value != null) {
                if (_visiteViewModel.Visite.VisiClassementDemande != value.Value) {
                    _visiteViewModel.Visite.VisiClassementDemande = value.Value;
                    NotifierChangementClassement();
                    SetProperty(ref _SuiviAdmin_ClassementDemandeSelectionne, value);
                    RaisePropertyChanged(() => ClassementRempli);
                    this.RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }
    }

    /// <summary>
    /// Assigning `null` clears the requested capacity. Only `FormulaireOK` is notified.
    /// </summary>
    public int? SuiviAdmin_CapaciteDemande {
        get => _visiteViewModel.Visite.VisiCapaciteDemandee;
        set {
            if (_visiteViewModel.Visite.VisiCapaciteDemandee != value) {
                _visiteViewModel.Visite.VisiCapaciteDemandee = value;
                this.RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }


    /// <summary>
    /// In the "dd/MM/yyyy" format, "/" becomes the current culture's date separator. An empty
    /// string means no creation date.
    /// </summary>
    public string SuiviAdmin_DateCreation =>
        _visiteViewModel.Visite.VisiDateCreation != null
            ? ((DateTime)_visiteViewModel.Visite.VisiDateCreation).ToString("dd/MM/yyyy")
            : "";

    public string SuiviAdmin_DateEmissionDoc {
        get => _visiteViewModel.Visite.VisiDateEmissionDoc != null
            ? ((DateTime)_visiteViewModel.Visite.VisiDateEmissionDoc).ToString("dd/MM/yyyy")
            : "";
        // Text is parsed with fr-FR rules, so the day comes before the month. Unparseable text is
        // dropped without a notification.
        set {
            CultureInfo provider = new CultureInfo("fr-FR");
            DateTime result;
            if (DateTime.TryParse(value, provider, DateTimeStyles.None, out result)) {
                // The stored date is compared in the same text form, so re-entering the same day
                // does nothing.
                if (_visiteViewModel.Visite.VisiDateEmissionDoc?.ToString("dd/MM/yyyy") != value) {
                    _visiteViewModel.Visite.VisiDateEmissionDoc = result;
                    // The same text is passed to the annex 3 send date, so that date follows each
                    // change of the emission date.
                    SuiviAdmin_DateEnvoiAnnexe3 = value;
                    this.RaisePropertyChangedWithTrace(() => SuiviAdmin_DateEmissionDoc);
                }
            }
        }
    }

    public string SuiviAdmin_NumeroDossier {
        get => _visiteViewModel.Visite.VisiNumeroDossier;
        set {
            if (_visiteViewModel.Visite.VisiNumeroDossier != value) {
                _visiteViewModel.Visite.VisiNumeroDossier = value;
                this.RaisePropertyChangedWithTrace(() => SuiviAdmin_NumeroDossier);
            }
        }
    }

    public string SuiviAdmin_DateEnvoiAnnexe3 {
        get => _visiteViewModel.Visite.VisiDateEnvoiAnnexe3 != null
            ? ((DateTime)_visiteViewModel.Visite.VisiDateEnvoiAnnexe3).ToString("dd/MM/yyyy")
            : "";
        set {
            CultureInfo provider = new CultureInfo("fr-FR");
            DateTime result;
            // There is no equality check here: every parseable value is written and notified.
            if (DateTime.TryParse(value, provider, DateTimeStyles.None, out result)) {
                _visiteViewModel.Visite.VisiDateEnvoiAnnexe3 = result;
                this.RaisePropertyChangedWithTrace(() => SuiviAdmin_DateEnvoiAnnexe3);
            }
        }
    }

    /// <summary>
    /// `VisiReponseProprietaire` has three states: `true`, `false` or `null`. While it is `null`,
    /// both flags read `false`. Only `true` is acted on, so this and `SuiviAdmin_ReponseEstRefusee`
    /// behave as radio buttons.
    /// </summary>
    public bool SuiviAdmin_ReponseEstAcceptee {
        get => _visiteViewModel.Visite.VisiReponseProprietaire == true;
        set {
            if (_visiteViewModel.Visite.VisiReponseProprietaire != true && value) {
                _visiteViewModel.Visite.VisiReponseProprietaire = true;
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                // The annex 3 and dossier number generation flags depend on the owner's answer, so
                // they are refreshed with it.
                RaisePropertyChanged(() => PeutGenererAnnexe3);
                RaisePropertyChanged(() => PeutGenererNumeroDossier);
                this.RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    public bool SuiviAdmin_ReponseEstRefusee {
        get => _visiteViewModel.Visite.VisiReponseProprietaire == false;
        set {
            if (_visiteViewModel.Visite.VisiReponseProprietaire != false && value) {
                _visiteViewModel.Visite.VisiReponseProprietaire = false;
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                RaisePropertyChanged(() => PeutGenererAnnexe3);
                RaisePropertyChanged(() => PeutGenererNumeroDossier);
                this.RaisePropertyChangedWithTrace(() => FormulaireOK);
            }
        }
    }

    /// <summary>
    /// The validation date can be edited only while the visit status is `Termine`.
    /// </summary>
    public bool SuiviAdmin_DateValidationModifiable => SuiviAdmin_EtatEstTermine;

    public bool EstGrilleVelo => false;

    public VisiteViewModel VersionPrincipale { get; set; }

    /// <summary>
    /// Loads every version of the visit into `Versions`, sorted by `VisiVersion`.
    /// </summary>
    public async Task InitVersions() {
        // Uses the reference id when it is set and not empty, and otherwise the provisional
        // reference id, which may be `null`.
        var refeId = _visiteViewModel.Visite.VisiteReferenceID.GetValueOrDefault() != Guid.Empty
            ? _visiteViewModel.Visite.VisiteReferenceID
            : _visiteViewModel.Visite.VisiteReferenceIDProvisoire;
        var visiteId = _visiteViewModel.Visite.VisiteID != Guid.Empty
            ? _visiteViewModel.Visite.VisiteID
            : _visiteViewModel.Visite.VisiteIDProvisoire;
        List<Visite> versions;
        // When no reference id is found, versions are looked up by the visit's own id (real, else
        // provisional).
        if (refeId != null) {
           versions  = await VisiteManager.GetVersions(Meuble, (Guid)refeId);
        }
        else {
            versions = await VisiteManager.GetVersions(Meuble, visiteId);
        }

        var items = versions
            .Select(x => new ElementListeVersionViewModel(this, x))
            .OrderBy(x => x.VisiVersion)
            .ToList();
        // When no version is returned, the current engine visit is listed alone, so `Versions` is
        // never empty after this call.
        if (!items.Any()) {
            items.Add(new ElementListeVersionViewModel(this, _VisiteMoteur));
        }

        Versions = new ObservableCollection<ElementListeVersionViewModel>(items);
    }

    /// <summary>
    /// Clears the final flag on the first version marked final, saves, and refreshes
    /// `EstModifiable` and every list element. Does nothing when no version is final.
    /// </summary>
    private void BasculerVersionFinale() {
        var finale = Versions.FirstOrDefault(v => v.visite.VisiVersionFinale.GetValueOrDefault());
        if (finale == null)
            return;

        finale.visite.VisiVersionFinale = false;
        OnEnregistrerAsync(); // persiste la modification
        RaisePropertyChanged(() => EstModifiable);

        foreach (var element in Versions) {
            element.ActualiserPropertyChanged();
        }
    }

    /// <summary>
    /// Copies every writable public property of the visit's runtime type onto a fresh
    /// `VisiteMoteur` through reflection.
    /// </summary>
    private VisiteMoteur VisiteMoteurFromVisite(Visite visite) {
        var properties = visite.GetType().GetProperties();
        var visiteMoteur = new VisiteMoteur {
            Donnees = new VisiteDonnees {
                Criteres = new ListeVisiteDonneesCritere() {
                    Critere = new List<VisiteDonneesCritere>()
                },
                Pieces = new ListeVisiteDonneesPiece {
                    Pieces = new List<VisiteDonneesPiece>()
                },
                Questions = new ListeVisiteDonneesQuestion {
                    Question = new List<VisiteDonneesQuestion>()
                }
            }
        };
        // remplacer les données de la visite
        _visiteViewModel.SerialiserDonnees(true); // pour s'assurer à jour
        // Reference-typed values are assigned, not cloned, so the copy shares them with the source
        // visit. `Donnees` is replaced too when it is a writable property of that type.
        properties
            .Where(x => x.CanWrite)
            .ForEach(x => x.SetValue(visiteMoteur, x.GetValue(visite)));
        return visiteMoteur;
    }

    /// <summary>
    /// Builds an unsaved new version from the current visit. The principal version is the element
    /// whose `VisiVersion` is 1 or `null`. `First` throws if there is none.
    /// </summary>
    private VisiteMoteur NouvelleVersionVisite() {
        // calcule les données de la version
        var versionPrincipale = Versions.First(x => (x.VisiVersion ?? 1) == 1);
        var visiteVersion = VisiteMoteurFromVisite(_visiteViewModel.Visite);

        // An empty `VisiteID` with a new provisional id marks the copy as not yet saved. It points
        // to the principal version through both reference ids.
        visiteVersion.VisiteID = Guid.Empty;
        visiteVersion.VisiteIDProvisoire = GuidExtensions.NewGuid();
        visiteVersion.VisiteReferenceID = versionPrincipale.VisiteID;
        visiteVersion.VisiteReferenceIDProvisoire = versionPrincipale.VisiteIDProvisoire;
        // `null` counts as version 1. With versions 1, 2 and 3 the new one gets 4.
        visiteVersion.VisiVersion = Versions.Max(x => x.VisiVersion ?? 1) + 1;

        // supprimer les données spécifiques version
        var criteresReinitialisees = new[] { 18, 19, 26, 28, 30, 31, 39, 101, 59 };
        // The reset is applied to a copy read from the current visit's serialised data, so the
        // source version keeps its values.
        var donneesVersion = XMLHelper.DeserializeXML<VisiteDonnees>(visiteVersion.VisiDonnees);
        // Each criterion whose id is in the list gets its value cleared and is marked as having no
        // result.
        donneesVersion.Criteres.Critere
            .Where(x =>
                criteresReinitialisees.Contains(x.Id))
            .ForEach(x => {
                x.Valeur = null;
                x.ResultatHasValue = false;
            });

        // Escaped `\"` sequences in the serialized XML are turned back into plain quotes before
        // storing.
        visiteVersion.VisiDonnees = XMLHelper.SerializeXML(donneesVersion).Replace("\\\"", "\"");
        return visiteVersion;
    }

    /// <summary>
    /// Replaces, at the same index, the list element whose `VisiteID` matches the current visit's
    /// real or provisional id, so the list order is kept. Nothing happens when no element matches.
    /// </summary>
    private void ActualiserVersionEnCours() {
        var foundIndex = -1;
        for (var index = 0; index < Versions.Count; index++) {
            var element = Versions[index];
            if (element.VisiteID == _visiteViewModel.Visite.VisiteIDProvisoire ||
                element.VisiteID == _visiteViewModel.Visite.VisiteID) {
                foundIndex = index;
                break;
            }
        }

        if (foundIndex > -1) {
            Versions.RemoveAt(foundIndex);
            Versions.Insert(foundIndex, new ElementListeVersionViewModel(this, _visiteViewModel.Visite));
        }
    }

    /// <summary>
    /// First pushes the current visit into every element. Then it passes every element the visit of
    /// the element that has no reference id.
    /// </summary>
    private void ActualiserVersions() {
        Versions.ForEach(x => { x.ActualiserVersion(_visiteViewModel.Visite); });
        var visiteRef = Versions.FirstOrDefault(x => x.VisiteReferenceID == null);
        Versions.ForEach(x => { x.ActualiserReference(visiteRef.visite); });
    }

    /// <summary>
    /// The `Guid` argument is ignored. Each read of either command property creates a new command.
    /// </summary>
    public ICommand NouvelleVersionCommand {
        get {
            return new Command<Guid>(async x => { await NouvelleVersion(); });
        }
    }

    public ICommand NouvelleVersionCommande {
        get {
            return new Command(async void () => { await NouvelleVersion(); });
        }
    }


    /// <summary>
    /// The order matters here: the tab navigation is confirmed, the copy is built and saved, and
    /// the ids returned by the save are copied back. Only then is the new version listed and
    /// selected by its real id, or its provisional one when the real id is empty.
    /// </summary>
    private async Task NouvelleVersion() {
        await ConfirmNavigationOnglet();
        ApplicationViewModel.Instance.BusyContent = "Création de la version";
        var oVisite = NouvelleVersionVisite();
        var visiteEnregistree = await VisiteManager.Enregistrer(oVisite);
        oVisite.VisiteID = visiteEnregistree.VisiteID;
        oVisite.VisiteIDProvisoire = visiteEnregistree.VisiteIDProvisoire;
        Versions.Add(new ElementListeVersionViewModel(this, oVisite));
        // The busy message is cleared here because `SelectionnerVersion` sets its own.
        ApplicationViewModel.Instance.BusyContent = null;
        var x = oVisite.VisiteID != Guid.Empty ? oVisite.VisiteID : oVisite.VisiteIDProvisoire;
        await SelectionnerVersion(x);
        await this.RaisePropertyChangedWithTrace(() => Versions);
    }

    public ICommand SelectionnerVersionCommand {
        get {
            return new Command<Guid>(async x => { await SelectionnerVersion(x); });
        }
    }

    /// <summary>
    /// Rebuilds the engine visit from `visite`, then replaces its `Donnees` with the deserialized
    /// `VisiDonnees` before the criterion, question and data initialisations that follow. After a
    /// full property refresh, `IsMajEnCours` is reset.
    /// </summary>
    private async Task ActualiserVisite(Visite visite) {
        _VisiteMoteur = VisiteMoteurFromVisite(visite);
        _VisiteMoteur.Donnees = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);
        InitCritereModel();
        InitQuestionModel();
        await InitDonneesAsync();
        await this.RaiseAllPropertiesChanged();
        IsMajEnCours = false;
    }

    /// <summary>
    /// Shows a loading message that the `finally` block clears even when no version matches the id
    /// or a step throws.
    /// </summary>
    private async Task SelectionnerVersion(Guid visiteId) {
        ApplicationViewModel.Instance.BusyContent = "Chargement de la version";
        try {
            await ConfirmNavigationOnglet();
            var visite = Versions.FirstOrDefault(x => x.VisiteID == visiteId);
            if (visite == null) return;
            // Before loading, the chosen version receives the current `Meuble` and the `Visite`
            // objects of all listed versions.
            visite.visite.Meuble = Meuble;
            visite.visite.Versions = Versions.Select(x => x.visite).ToList();
            // The load runs on a thread-pool thread, which waits synchronously for
            // `ActualiserVisite` to finish.
            await Task.Run(() => ActualiserVisite(visite.visite).GetAwaiter().GetResult());
        }
        finally {
            ApplicationViewModel.Instance.BusyContent = null;
        }
    }

    /// <summary>
    /// Passes the command's `Guid` parameter to `SupprimerVersion`.
    /// </summary>
    public ICommand SupprimerVersionCommand {
        get {
            return new Command<Guid>(async x => { await SupprimerVersion(x); });
        }
    }
}
