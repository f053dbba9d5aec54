/*
 * Exposes a visit's administrative follow-up fields and its list of versions to the view. Most
 * admin properties read and write straight through to _visiteViewModel.Visite, with no state of
 * their own, and after a change they raise notifications for dependent flags such as FormulaireOK
 * so bindings re-evaluate. The version part fills Versions from what VisiteManager returns for the
 * visit's reference, or for the visit's own id. It creates a new version by copying the current
 * visit through reflection and saving it. It switches the screen to a chosen version by reloading
 * it and rebuilding _VisiteMoteur and its models.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesSites;
using Jalvoto.Glam.Navigation.LesSites;
using System.Dynamic;
using Jalvoto.Glam.Models.Enums;
using System.Reflection;
using Xamarin.Forms.Internals;
using Jalvoto.Glam.Mobile.Core.Helpers;
using static Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Entity;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.XML;
using Compare.Utils;
using Jalvoto.Glam.Mobile.Core.Extension;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Models.Visite>, IResultat
    {
        #region Admin

        #region Etat de la visite
        /// <summary>
        /// The three status properties act as a radio group over VisiStatut. Each getter is true
        /// only for its own status. A setter reacts only to true when the status differs, handing
        /// the change to ModifierEtat. Assigning false is ignored, so unticking an option never
        /// clears the status.
        /// </summary>
        public bool SuiviAdmin_EtatEstAFaire
        {
            get => _visiteViewModel.Visite.VisiStatut == eStatutVisite.AFaire;
            set
            {
                if (value && _visiteViewModel.Visite.VisiStatut != eStatutVisite.AFaire)
                {
                    ModifierEtat(eStatutVisite.AFaire);
                }
            }
        }
        public bool SuiviAdmin_EtatEstEnCours
        {
            get => _visiteViewModel.Visite.VisiStatut == eStatutVisite.EnCours;
            set
            {
                if (value && _visiteViewModel.Visite.VisiStatut != eStatutVisite.EnCours)
                {
                    ModifierEtat(eStatutVisite.EnCours);
                }
            }
        }
        /// <summary>
        /// Also drives SuiviAdmin_DateValidationModifiable, which mirrors this value.
        /// </summary>
        public bool SuiviAdmin_EtatEstTermine
        {
            get => _visiteViewModel.Visite.VisiStatut == eStatutVisite.Termine;
            set
            {
                if (value && _visiteViewModel.Visite.VisiStatut != eStatutVisite.Termine)
                {
                    ModifierEtat(eStatutVisite.Termine);
                }
            }
        }
        #endregion



        #region Technicien


        /// <summary>
        /// The inequality test compares list references, so assigning the same list instance again
        /// raises no notification.
        /// </summary>
        public List<ElementListeTechnicien> SuiviAdmin_ListeTechniciens
        {
            get => _SuiviAdmin_ListeTechniciens;
            set
            {
                if (_SuiviAdmin_ListeTechniciens != value)
                {
                    SetProperty(ref _SuiviAdmin_ListeTechniciens, value);
                }
            }
        }
        /// <summary>
        /// The selection is not stored. The getter looks it up by the visit's UtilisateurID, so it
        /// follows the visit after a reload. It returns null when the list is not loaded or holds
        /// no matching technician. The setter ignores null and writes the id into the visit before
        /// notifying; the getter never reads the backing field it sets.
        /// </summary>
        public ElementListeTechnicien SuiviAdmin_TechnicienSelectionne
        {
            get
            {
                if (SuiviAdmin_ListeTechniciens != null)
                {
                    return SuiviAdmin_ListeTechniciens.FirstOrDefault(x => x.TechnicienId == _visiteViewModel.Visite.UtilisateurID);
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (_visiteViewModel.Visite.UtilisateurID != value.TechnicienId)
                    {
                        _visiteViewModel.Visite.UtilisateurID = value.TechnicienId;
                        SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                        RaisePropertyChanged(() => IsRequiredTechnicienSet);

                        RaisePropertyChangedWithTrace(() => FormulaireOK);
                    }
                }
            }
        }
        #endregion



        #region Classement actuel
        /// <summary>
        /// Built once and cached. Range(1, 5) yields 1 to 5, then the blank entry (null) goes to
        /// index 0 and Non classé (0) to index 1. That gives seven entries ordered null, 0, 1, 2,
        /// 3, 4, 5.
        /// </summary>
        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassements
        {
            get
            {
                if (_SuiviAdmin_LesClassements == null)
                {
                    _SuiviAdmin_LesClassements = new List<SuiviAdmin_ElementComboBoxLesClassements>();
                    Enumerable.Range(1, 5).ForEach(x =>
                    {
                        _SuiviAdmin_LesClassements.Add(new SuiviAdmin_ElementComboBoxLesClassements { Libelle = x.ToString(), Value = x });
                    });
                    _SuiviAdmin_LesClassements.Insert(0, new SuiviAdmin_ElementComboBoxLesClassements { Libelle = " ", Value = null });
                    _SuiviAdmin_LesClassements.Insert(1, new SuiviAdmin_ElementComboBoxLesClassements { Libelle = "Non classé", Value = 0 });
                }
                return _SuiviAdmin_LesClassements;
            }
        }
        public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementEnCoursSelectionne
        {
            get
            {
                if (SuiviAdmin_LesClassements != null)
                {
                    // Matches on the nullable value, so a visit with no current ranking selects
                    // the blank entry rather than nothing.
                    return SuiviAdmin_LesClassements.FirstOrDefault(x => x.Value == _visiteViewModel.Visite.VisiClassementEnCours);
                }
                return null;
            }
            set
            {
                // A null item is ignored, but the blank entry is a real item whose null Value
                // clears VisiClassementEnCours.
                if (value != null)
                {
                    if (_visiteViewModel.Visite.VisiClassementEnCours != value.Value)
                    {
                        _visiteViewModel.Visite.VisiClassementEnCours = value.Value;
                        SetProperty(ref _SuiviAdmin_ClassementEnCoursSelectionne, value);
                        RaisePropertyChanged(() => IsRequiredClassementEnCoursSet);
                        RaisePropertyChangedWithTrace(() => FormulaireOK);
                    }
                }
            }
        }
        #endregion

        #region Classement obtenu
        /// <summary>
        /// Read-only; an unset ranking shows as 0, the same number the Non classé entry uses.
        /// </summary>
        public int SuiviAdmin_ClassementObtenu
        {
            get
            {
                if (_visiteViewModel.Visite.VisiClassement != null)
                {
                    return _visiteViewModel.Visite.VisiClassement.Value;
                }
                return 0;
            }
        }
        #endregion

        #region Classement demandé
        public List<SuiviAdmin_ElementComboBoxLesClassements> SuiviAdmin_LesClassementsHorsEnCours
        {
            get
            {
                // Drops only the Non classé entry, giving null, 1, 2, 3, 4, 5. A new list is built
                // on each read, but its items are the cached instances, so they still compare
                // equal to the current selection.
                return SuiviAdmin_LesClassements.Where(x => x.Value == null || x.Value != 0).ToList();
            }
        }
        public SuiviAdmin_ElementComboBoxLesClassements SuiviAdmin_ClassementDemandeSelectionne
        {
            get
            {
                if (SuiviAdmin_LesClassementsHorsEnCours != null)
                {
                    return SuiviAdmin_LesClassementsHorsEnCours.FirstOrDefault(x => x.Value == _visiteViewModel.Visite.VisiClassementDemande);
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // NotifierChangementClassement runs once the visit holds the new value, before
                    // the selection and ClassementRempli notifications.
                    if (_visiteViewModel.Visite.VisiClassementDemande != value.Value)
                    {
                        _visiteViewModel.Visite.VisiClassementDemande = value.Value;
                        NotifierChangementClassement();
                        SetProperty(ref _SuiviAdmin_ClassementDemandeSelectionne, value);
                        RaisePropertyChanged(() => ClassementRempli);
                        RaisePropertyChangedWithTrace(() => FormulaireOK);
                    }
                }
            }
        }
        #endregion

        #region Capacité demandé
        /// <summary>
        /// Writes through to the visit; only FormulaireOK is notified, not this property itself.
        /// </summary>
        public int? SuiviAdmin_CapaciteDemande
        {
            get
            {
                return _visiteViewModel.Visite.VisiCapaciteDemandee;
            }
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

        #region Date de création

        /// <summary>
        /// Read-only; formatted day/month/year, or empty when the visit has no creation date.
        /// </summary>
        public string SuiviAdmin_DateCreation
        {
            get
            {
                if (_visiteViewModel.Visite.VisiDateCreation != null)
                {
                    return _visiteViewModel.Visite.VisiDateCreation.Value.ToString("dd/MM/yyyy");
                }
                return "";
            }
        }
        #endregion

        #region Date d'émission du document

        public string SuiviAdmin_DateEmissionDoc
        {
            get
            {
                if (_visiteViewModel.Visite.VisiDateEmissionDoc != null)
                {
                    return _visiteViewModel.Visite.VisiDateEmissionDoc.Value.ToString("dd/MM/yyyy");
                }
                return "";
            }
            set
            {
                // Text that does not parse as a fr-FR date, day before month, is dropped and the
                // visit keeps its previous date; for example 05/03/2024 becomes 5 March 2024.
                var ci = new System.Globalization.CultureInfo("fr-FR");
                DateTime outputDate;
                if (DateTime.TryParse(value, ci, System.Globalization.DateTimeStyles.None, out outputDate))
                {
                    // Compares the stored date rendered as dd/MM/yyyy with the raw input text. So
                    // 5/3/2024 differs from 05/03/2024 and is written again even though it is the
                    // same day. A null stored date always counts as different.
                    if (_visiteViewModel.Visite.VisiDateEmissionDoc?.ToString("dd/MM/yyyy") != value)
                    {
                        _visiteViewModel.Visite.VisiDateEmissionDoc = outputDate;
                        // Setting an emission date also overwrites SuiviAdmin_DateEnvoiAnnexe3
                        // with the same text through its setter.
                        SuiviAdmin_DateEnvoiAnnexe3 = value;
                        RaisePropertyChangedWithTrace(() => SuiviAdmin_DateEmissionDoc);
                    }
                }
            }
        }
        #endregion

        #region Numéro de dossier

        public string SuiviAdmin_NumeroDossier
        {
            get
            {
                return _visiteViewModel.Visite.VisiNumeroDossier;
            }
            set
            {
                if (_visiteViewModel.Visite.VisiNumeroDossier != value)
                {
                    _visiteViewModel.Visite.VisiNumeroDossier = value;
                    RaisePropertyChangedWithTrace(() => SuiviAdmin_NumeroDossier);
                }
            }
        }
        #endregion

        #region Date d'envoi de document

        public string SuiviAdmin_DateEnvoiAnnexe3
        {
            get
            {
                if (_visiteViewModel.Visite.VisiDateEnvoiAnnexe3 != null)
                {
                    return _visiteViewModel.Visite.VisiDateEnvoiAnnexe3.Value.ToString("dd/MM/yyyy");
                }
                return "";
            }
            set
            {
                var ci = new System.Globalization.CultureInfo("fr-FR");
                DateTime outputDate;
                // Unlike the emission date, any parsable value is written and notified even when
                // it equals the stored date; unparsable text is dropped.
                if (DateTime.TryParse(value, ci, System.Globalization.DateTimeStyles.None, out outputDate))
                {
                    _visiteViewModel.Visite.VisiDateEnvoiAnnexe3 = outputDate;
                    RaisePropertyChangedWithTrace(() => SuiviAdmin_DateEnvoiAnnexe3);
                }
            }
        }
        #endregion


        #region Réponse proprio

        /// <summary>
        /// VisiReponseProprietaire is tri-state: true means accepted, false refused, and null
        /// leaves both properties false. Each setter acts only on true and only when the answer
        /// changes. Assigning false is ignored, so the pair behaves as radio buttons and the answer
        /// cannot return to null from here.
        /// </summary>
        public bool SuiviAdmin_ReponseEstAcceptee
        {
            get => _visiteViewModel.Visite.VisiReponseProprietaire == true;
            set
            {
                if (_visiteViewModel.Visite.VisiReponseProprietaire != true && value == true)
                {
                    _visiteViewModel.Visite.VisiReponseProprietaire = true;
                    // Both options are notified because setting one flips the other; the
                    // generation flags and FormulaireOK are re-raised with the answer.
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                    RaisePropertyChanged(() => PeutGenererAnnexe3);
                    RaisePropertyChanged(() => PeutGenererNumeroDossier);
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        public bool SuiviAdmin_ReponseEstRefusee
        {
            get => _visiteViewModel.Visite.VisiReponseProprietaire == false;
            set
            {
                if (_visiteViewModel.Visite.VisiReponseProprietaire != false && value == true)
                {
                    _visiteViewModel.Visite.VisiReponseProprietaire = false;
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstAcceptee);
                    RaisePropertyChanged(() => SuiviAdmin_ReponseEstRefusee);
                    RaisePropertyChanged(() => PeutGenererAnnexe3);
                    RaisePropertyChanged(() => PeutGenererNumeroDossier);
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }
        #endregion

        #region date de validation
        /// <summary>
        /// Editable only while the visit status is Termine.
        /// </summary>
        public bool SuiviAdmin_DateValidationModifiable => SuiviAdmin_EtatEstTermine;
        #endregion

        public bool EstGrilleVelo => false;

        #endregion

        public VisiteViewModel VersionPrincipale { get; set; }

        #region Versions
        /// <summary>
        /// Rebuilds Versions for this visit. The real id is used when it is not Guid.Empty,
        /// otherwise the provisional one. The list is fetched by the reference id when one exists,
        /// otherwise by the visit's own id.
        /// </summary>
        public async Task InitVersions()
        {
            // GetValueOrDefault turns a null VisiteReferenceID into Guid.Empty, so both null and
            // empty fall back to the provisional reference, which may itself be null.
            var visiteReferenceId = _visiteViewModel.Visite.VisiteReferenceID.GetValueOrDefault() != Guid.Empty ? _visiteViewModel.Visite.VisiteReferenceID : _visiteViewModel.Visite.VisiteReferenceIDProvisoire;
            var visiteId = _visiteViewModel.Visite.VisiteID != Guid.Empty ? _visiteViewModel.Visite.VisiteID : _visiteViewModel.Visite.VisiteIDProvisoire;
            var lesVersions = visiteReferenceId.HasValue ? await VisiteManager.GetVersions(Meuble, visiteReferenceId.Value) : await VisiteManager.GetVersions(Meuble, visiteId);
            var elementsListeVersion = lesVersions.Select(x =>
            {
                return new ElementListeVersionViewModel(this, x);
            }).OrderBy(x => x.VisiVersion).ToList();
            // Entries are ordered by VisiVersion, with unnumbered (null) versions first under LINQ
            // ordering. An empty result falls back to one entry built from the loaded
            // _VisiteMoteur, so the list always has at least one entry.
            if (!elementsListeVersion.Any())
            {
                elementsListeVersion.Add(new ElementListeVersionViewModel(this, _VisiteMoteur));
            }
            Versions = new ObservableCollection<ElementListeVersionViewModel>(elementsListeVersion);
        }

        /// <summary>
        /// Clears the final-version flag on the version marked final and saves; it does nothing
        /// when no version carries the flag. EstModifiable and each entry's notifications are then
        /// re-raised so bindings read the new state.
        /// </summary>
        private void BasculerVersionFinale()
        {
            var versionFinaleActuelle = Versions.FirstOrDefault(v => v.visite.VisiVersionFinale == true);
            if (versionFinaleActuelle == null)
            {
                return;
            }
            versionFinaleActuelle.visite.VisiVersionFinale = false;
            OnEnregistrer();
            RaisePropertyChanged(() => EstModifiable);
            foreach (var v in Versions)
            {
                v.ActualiserPropertyChanged();
            }
        }
        /// <summary>
        /// Builds a VisiteMoteur holding a shallow copy of visite. Each writable property of
        /// visite's runtime type is read from visite and set on the new object, so reference-typed
        /// values end up shared. The PropertyInfo objects come from visite's type, so the copy
        /// relies on VisiteMoteur exposing those same properties. Donnees starts with three empty
        /// lists.
        /// </summary>
        private VisiteMoteur VisiteMoteurFromVisite(Visite visite)
        {
            PropertyInfo[] oVisiteMoteurKeys = visite.GetType().GetProperties();
            var oVisite = new VisiteMoteur { Donnees = new VisiteDonnees { Criteres = new ListeVisiteDonneesCritere { Critere = new List<VisiteDonneesCritere>() }, Pieces = new ListeVisiteDonneesPiece { Pieces = new List<VisiteDonneesPiece>() }, Questions = new ListeVisiteDonneesQuestion { Question = new List<VisiteDonneesQuestion>() } } };
            // Serialises the on-screen visit's data before the copy, so when visite is that visit
            // its VisiDonnees carries the latest edits; it runs whichever visite is passed.
            _visiteViewModel.SerialiserDonnees(true);
            oVisiteMoteurKeys.Where(x => x.CanWrite).ForEach(x =>
            {
                x.SetValue(oVisite, x.GetValue(visite));
            });
            return oVisite;
        }
        /// <summary>
        /// Prepares, without saving, the copy of the current visit that becomes the next version.
        /// Versions must hold an entry numbered 1 or unnumbered, otherwise First throws.
        /// </summary>
        private VisiteMoteur NouvelleVersionVisite()
        {
            // The reference of every new version is the version numbered 1, not the one on screen,
            // so all versions point to the same root; a version with no number counts as 1.
            var lastVisite = Versions.First(x => x.VisiVersion.GetValueOrDefault(1) == 1);
            var oVisite = VisiteMoteurFromVisite(_visiteViewModel.Visite);
            // The empty real id and a fresh provisional id give the copy its own identity,
            // distinct from the visit it was copied from.
            oVisite.VisiteID = Guid.Empty;
            oVisite.VisiteIDProvisoire = GuidExtensions.NewGuid();
            oVisite.VisiteReferenceID = lastVisite.VisiteID;
            oVisite.VisiteReferenceIDProvisoire = lastVisite.VisiteIDProvisoire;
            // The next number is the highest plus one, with unnumbered versions counted as 1.
            // Versions 1, 2 and 3 give 4, and a lone unnumbered version gives 2.
            oVisite.VisiVersion = Versions.Max(x => x.VisiVersion.GetValueOrDefault(1)) + 1;
            // These criterion ids have their value and result flag cleared in a copy read from the
            // current visit's serialised data, so the new version starts without them while the
            // version it was taken from keeps its values.
            var criteresReinitialisees = new int[] { 18, 19, 26, 28, 30, 31, 39, 101, 59 };
            // Reads the data back from the XML in the VisiDonnees just copied, not from the copy's
            // Donnees.
            var donneesVersion = XMLHelper.DeserializeXML<VisiteDonnees>(oVisite.VisiDonnees);
            donneesVersion.Criteres.Critere.Where(x =>
            {
                return criteresReinitialisees.Contains(x.Id);
            }).ForEach(x =>
            {
                x.Valeur = null;
                x.ResultatHasValue = false;
            });
            // Re-serialised into VisiDonnees as one line: CR/LF pairs are removed and
            // backslash-escaped quotes become plain quotes.
            oVisite.VisiDonnees = XMLHelper.SerializeXML(donneesVersion).Replace("\r\n", "").Replace("\\\"", "\"");
            return oVisite;
        }

        /// <summary>
        /// Replaces the entry matching the current visit, by provisional or real id, with a fresh
        /// one built from the current visit at the same index. The order is kept and the
        /// ObservableCollection signals the change. Nothing happens when no entry matches.
        /// </summary>
        private void ActualiserVersionEnCours()
        {
            var i = Versions.IndexOf(x => x.VisiteID == _visiteViewModel.Visite.VisiteIDProvisoire || x.VisiteID == _visiteViewModel.Visite.VisiteID);
            if (i > -1)
            {
                Versions.RemoveAt(i);
                Versions.Insert(i, new ElementListeVersionViewModel(this, _visiteViewModel.Visite));
            }
        }

        /// <summary>
        /// Pushes the current visit into each entry, then gives every entry the root version, the
        /// one with no VisiteReferenceID. Versions must contain such an entry, otherwise visiteRef
        /// is null and reading its visite throws.
        /// </summary>
        private void ActualiserVersions()
        {
            Versions.ForEach(x =>
            {
                x.ActualiserVersion(_visiteViewModel.Visite);
            });
            var visiteRef = Versions.FirstOrDefault(x => x.VisiteReferenceID == null);
            Versions.ForEach(x =>
            {
                x.ActualiserReference(visiteRef.visite);
            });
        }

        /// <summary>
        /// A new MvxCommand is created on every read of the property.
        /// </summary>
        public IMvxCommand NouvelleVersionCommand
        {
            get
            {
                return new MvxCommand(NouvelleVersion);
            }
        }
        /// <summary>
        /// Confirms leaving the current tab, then builds and saves the copy and takes the ids the
        /// save returned. It appends the copy to Versions, then switches the screen to it. This
        /// busy text covers only the creation; SelectionnerVersion sets its own.
        /// </summary>
        private async void NouvelleVersion()
        {
            await ConfirmNavigationOnglet();
            ApplicationViewModel.Instance.BusyContent = "Création de la version";
            var oVisite = NouvelleVersionVisite();
            var visiteUpdated = await VisiteManager.Enregistrer(oVisite);
            oVisite.VisiteID = visiteUpdated.VisiteID;
            oVisite.VisiteIDProvisoire = visiteUpdated.VisiteIDProvisoire;
            Versions.Add(new ElementListeVersionViewModel(this, oVisite));
            ApplicationViewModel.Instance.BusyContent = null;
            // Selects by the real id when the save returned one, otherwise by the provisional id.
            var versionId = oVisite.VisiteID != Guid.Empty ? oVisite.VisiteID : oVisite.VisiteIDProvisoire;
            await SelectionnerVersion(versionId);
            await RaisePropertyChangedWithTrace(() => Versions);
        }
        public IMvxCommand SelectionnerVersionCommand
        {
            get
            {
                // The command parameter is the id of the version to display.
                return new MvxCommand<Guid>(async (x) => await SelectionnerVersion(x));
            }
        }
        /// <summary>
        /// Rebuilds the engine visit from a loaded version: the reflection copy first, then Donnees
        /// is replaced by the deserialised VisiDonnees, overwriting the copy's empty lists.
        /// Criteria, questions and data are re-initialised after that. Then every property is
        /// re-raised so bindings read the new version, before IsMajEnCours is cleared.
        /// </summary>
        private async Task ActualiserVisite(Models.Visite visite)
        {
            _VisiteMoteur = VisiteMoteurFromVisite(visite);
            _VisiteMoteur.Donnees = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);
            InitCritereModel();
            InitQuestionModel();
            InitDonnees();
            await RaiseAllPropertiesChanged();
            IsMajEnCours = false;
        }

        /// <summary>
        /// Loads the version whose VisiteID equals the given id and makes it the displayed visit,
        /// inside a thread-pool task. If no entry matches, or GetVisite yields no Visite, the
        /// current visit stays on screen. In every case NewProcessusGlam and the busy text are
        /// cleared at the end.
        /// </summary>
        private async Task SelectionnerVersion(Guid visiteId)
        {
            ApplicationViewModel.Instance.BusyContent = "Chargement de la version";
            await Task.Run(async () =>
            {

                var newVisite = Versions.FirstOrDefault(v => v.VisiteID == visiteId);
                if (newVisite != null)
                {
                    // The type pattern skips a null or non-Visite result.
                    if (await VisiteManager.GetVisite(newVisite.VisiteID, newVisite.VisiteIDProvisoire) is Models.Visite visite)
                    {
                        await ActualiserVisite(visite);
                    }
                }
                if (ApplicationViewModel.Instance != null)
                {
                    ApplicationViewModel.Instance.NewProcessusGlam = null;
                }
                ApplicationViewModel.Instance.BusyContent = null;
            });
        }
        public IMvxCommand SupprimerVersionCommand
        {
            get
            {
                // The command parameter is the id of the version to delete, passed to
                // SupprimerVersion.
                return new MvxCommand<Guid>(SupprimerVersion);
            }
        }
        #endregion
    }
}
