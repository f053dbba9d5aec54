/*
 * Part of the visit result view model that covers the general tab, the administrative follow-up,
 * the extraction state and the equipment indicator of a visit. Most members are computed booleans
 * read by bindings. Setters and commands change the underlying Visite or criterion results and
 * then raise change notifications for each dependent property, so a new dependency must be added
 * to those raise lists. Document commands open server URLs in the browser, built from the
 * application host, a document path and the visit ID. Dossier-number generation goes through
 * ExecuterFonctionVisiteManager, which checks the edit state, calls the manager and reloads the
 * visit.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Microsoft.Maui.ApplicationModel;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {
        #region PROPERTIES 
        #region LesVisites_Container : onglet Equipements
        /// <summary>
        /// Equipment chapters shown on the equipment tab; the setter only calls SetProperty when a
        /// different list instance is assigned.
        /// </summary>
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
        #endregion LesVisites_Container : onglet Equipements

        #region SUIVI ADMIN : Commandes
        /// <summary>
        /// Each read of these command properties builds a new command. This one opens the control
        /// grid only when ValiderSaisieDateVisite returns true; for a visit ID the URL is the host
        /// combined with /api/Document/GrilleControle and then the ID.
        /// </summary>
        public IMvxCommand EditerGrilleControle => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            if(ValiderSaisieDateVisite())
            {
                var grilleUrl = ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/GrilleControle").UriCombine(_visiteViewModel.Visite.VisiteID.ToString());
                await Browser.OpenAsync(grilleUrl);
            }
        }, nameof(EditerGrilleControle)));

        /// <summary>
        /// Opens the decision document for the current visit, with no date check before it.
        /// </summary>
        public IMvxCommand EditerDecision => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            var decisionUrl = ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Decision").UriCombine(_visiteViewModel.Visite.VisiteID.ToString());
            await Browser.OpenAsync(decisionUrl);

        }, nameof(EditerDecision)));

        public IMvxCommand EditerAttestation => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            var attestationUrl = ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Attestation").UriCombine(_visiteViewModel.Visite.VisiteID.ToString());
            await Browser.OpenAsync(attestationUrl);

        }, nameof(EditerAttestation)));

        /// <summary>
        /// The "docx" segment is combined onto the ID string first, so the path ends with the ID
        /// and then docx.
        /// </summary>
        public IMvxCommand EditerCourrierAccompagnementWord => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            var courrierAccompagnementUrl = ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Courrier").UriCombine(
                                                _visiteViewModel.Visite.VisiteID.ToString().UriCombine("docx")
                                                );
            await Browser.OpenAsync(courrierAccompagnementUrl);

        }, nameof(EditerCourrierAccompagnementWord)));

        /// <summary>
        /// Same URL as the Word variant, but with "pdf" as the last segment.
        /// </summary>
        public IMvxCommand EditerCourrierAccompagnementPdf => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            var courrierAccompagnementUrl = ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Courrier").UriCombine(
                                                _visiteViewModel.Visite.VisiteID.ToString().UriCombine("pdf")
                                                );

            await Browser.OpenAsync(courrierAccompagnementUrl);

        }, nameof(EditerCourrierAccompagnementPdf)));

        public IMvxCommand EditerReleveSurface => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            var releveSurfaceUrl = ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/ReleveSurface").UriCombine(_visiteViewModel.Visite.VisiteID.ToString());
            await Browser.OpenAsync(releveSurfaceUrl);

        }, nameof(EditerReleveSurface)));
        #endregion

        /// <summary>
        /// Status changes are handled by the CMoteur2022 singleton, which gets this view model as
        /// the IResultat whose criteria it updates.
        /// </summary>
        public void TraiterChangementStatut(IInfoCritere? critere, eStatutCritere ancienStatut)
        {
            CMoteur2022.Instance.TraiterChangementStatut(this, critere, ancienStatut);
        }
        /// <summary>
        /// Room visibility is decided by the rules engine; res is passed through unchanged.
        /// </summary>
        public bool PieceVisible(IPiece piece, IResultat res)
        {
            return CMoteur2022.Instance.EstVisible(piece, res);
        }
        #endregion PROPERTIES

        #region  LOGIQUE STATUT ET ETAT DE LA VISITE 
        #region SUIVI ADMIN : LogiqueStatut

        /// <summary>
        /// The form is complete only when a requested classification, a technician and a current
        /// classification are all set.
        /// </summary>
        public bool FormulaireOK
        {
            get
            {
                return ClassementRempli && IsRequiredTechnicienSet && IsRequiredClassementEnCoursSet;
            }
        }

        public bool ClassementRempli
        {
            get { return _visiteViewModel?.Visite?.VisiClassementDemande != null; }
        }

        /// <summary>
        /// A null technician or one with an empty ID both count as not set.
        /// </summary>
        public bool IsRequiredTechnicienSet
        {
            get { return (SuiviAdmin_TechnicienSelectionne?.TechnicienId ?? Guid.Empty) != Guid.Empty; }
        }

        public bool IsRequiredClassementEnCoursSet
        {
            get { return SuiviAdmin_ClassementEnCoursSelectionne.Value.HasValue; }
        }

        /// <summary>
        /// C# gives ^ a higher precedence than &amp;&amp;, so the first term is (IsLocal ^
        /// !EstOffline): true on the local app with an offline visit, or on the server app with an
        /// online one. Example: IsLocal true and EstOffline true gives true ^ false = true. An
        /// editor may then change the state while it is in progress or to do, or finished without a
        /// dossier number; an administrator may always change it.
        /// </summary>
        public bool IsChangeEtatEnabled
        {
            get
            {
                return ((ApplicationViewModel.Instance.IsLocal ^ !EstOffline && ApplicationViewModel.Instance.EstRedacteur && (SuiviAdmin_EtatEstEnCours || SuiviAdmin_EtatEstAFaire || (SuiviAdmin_EtatEstTermine && SuiviAdmin_NumeroDossier == null))) || ApplicationViewModel.Instance.EstAdmin);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Uses the same local/offline XOR as IsChangeEtatEnabled, but is false for any finished
        /// visit, whoever the editor is.
        /// </summary>
        public bool EstModifiable => (ApplicationViewModel.Instance.IsLocal ^ !EstOffline && ApplicationViewModel.Instance.EstRedacteur && !SuiviAdmin_EtatEstTermine);

        #region Sync
        /// <summary>
        /// A visit counts as offline when it exists locally or is flagged as extracted; a null
        /// extraction flag counts as false.
        /// </summary>
        public bool EstOffline => LaVisite.ExisteOffline || LaVisite.VisiExtraction.GetValueOrDefault();

        /// <summary>
        /// Cancelling an extraction is offered only to administrators, only for offline visits and
        /// only outside the local app.
        /// </summary>
        public bool AnnulerExtractionActif => ApplicationViewModel.Instance.Session.User?.Profil == eProfilUtilisateur.Administrateur && EstOffline && !ApplicationViewModel.Instance.IsLocal;

        /// <summary>
        /// A visit with an empty MeubleID cannot be cancelled here; OnAnnulerExtractionAsync then
        /// asks the user to cancel at the furnished-lodging level.
        /// </summary>
        public bool EstSynchronisable
        {
            get
            {
                return LaVisite.MeubleID != Guid.Empty;
            }
        }

        /// <summary>
        /// Text is built only when the visit is flagged as extracted and has an extraction date.
        /// The user is looked up by ID in the cached list; if none matches, the name part is empty
        /// and the text ends with "par ".
        /// </summary>
        public string InfosExtraction
        {
            get
            {
                if (LaVisite.VisiExtraction == true)
                {
                    if (LaVisite.VisiExtractionDate.HasValue)
                    {
                        CInfoUtilisateur? utilisateur = CacheManager.GetListUtilisateur()
                            .FirstOrDefault(x => x.ID == LaVisite.VisiExtractionUtilisateurID);

                        return "Extrait le " + LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy") + " par " + utilisateur?.NomPrenom;
                    }
                }
                return "";
            }
        }

        public IMvxCommand AnnulerExtraction => new MvxAsyncCommand(OnAnnulerExtractionAsync);

        /// <summary>
        /// Aborts with a message when the visit cannot be synchronised, and does nothing if the
        /// user declines. After the cancel call, the local flags are reset and the dependent
        /// properties are raised.
        /// </summary>
        private Task OnAnnulerExtractionAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                if (!EstSynchronisable)
                {
                    await UserDialogsExtensions.ConfirmAsync("Vous devez annuler l'extraction au niveau du meublé");
                    return;
                }

                if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de la récupération en mode mobile de cette visite ?"))
                {
                    await VisiteManager.CancelExtract(LaVisite);
                }
                else return;

                // Sécurité : on force l'état, même si l'appel API a échoué
                LaVisite.ExisteOffline = false;
                // These flags are reset once the user has confirmed. The
                // bound properties are raised so that edit rights and the extraction banner
                // follow.
                LaVisite.VisiExtraction = false;
                RaisePropertyChanged(() => EstModifiable);
                RaisePropertyChanged(() => EstOffline);
                RaisePropertyChanged(() => AnnulerExtractionActif);
                RaisePropertyChanged(() => InfosExtraction);
            }, nameof(OnAnnulerExtractionAsync));
        }

        /// <summary>
        /// Computes nothing: it sets calculEffectue to false and returns false, so callers get "no
        /// calculation done" for any input.
        /// </summary>
        public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
        {
            calculEffectue = false;
            return false;
        }
        #endregion

        /// <summary>
        /// When the saved ID is Guid.Empty, the provisional ID is returned instead. A null view
        /// model or visit makes the comparison false and the null-conditional chain then returns
        /// null.
        /// </summary>
        public Guid? VisiteIDSelectionne()
        {
            return _visiteViewModel?.Visite?.VisiteID == Guid.Empty ? _visiteViewModel?.Visite?.VisiteIDProvisoire : _visiteViewModel?.Visite?.VisiteID;
        }
        /// <summary>
        /// After a size change the four menu labels are raised again so that bindings read their
        /// current values.
        /// </summary>
        public override void SizeAllocatedChanged(double width, double height)
        {
            base.SizeAllocatedChanged(width, height);
            RaisePropertyChanged(() => NomMenuGeneralites);
            RaisePropertyChanged(() => NomMenuPieces);
            RaisePropertyChanged(() => NomMenuEquipements);
            RaisePropertyChanged(() => NomMenuServices);
        }

        #region SUIVI ADMIN : VisiVersionFinale
        /// <summary>
        /// A null VisiVersionFinale reads as false.
        /// </summary>
        public bool SuiviAdmin_VersionFinale
        {
            get { return _visiteViewModel.Visite.VisiVersionFinale.GetValueOrDefault(); }
            set
            {
                // The flag is only written when it changes; while VisiVersionFinale is null, any
                // toggle stores the new value.
                if (_visiteViewModel.Visite.VisiVersionFinale != value)
                {
                    _visiteViewModel.Visite.VisiVersionFinale = value;
                    // These three generation flags all include the final-version flag, so they are
                    // raised before the property itself.
                    RaisePropertyChanged(() => PeutGenererNumeroDossier);
                    RaisePropertyChanged(() => PeutGenererDocuments);
                    RaisePropertyChanged(() => PeutGenererAnnexe3);
                    RaisePropertyChanged(() => SuiviAdmin_VersionFinale);
                }
            }
        }

        /// <summary>
        /// A dossier number can be requested only for a final, non-refused, online visit whose grid
        /// gives a positive result and that has no number yet; a null grid counts as a negative
        /// result.
        /// </summary>
        public bool PeutGenererNumeroDossier
        {
            get

            {
                return (!SuiviAdmin_ReponseEstRefusee
                        && (Resultat.Grille?.AvisResulat ?? false)
                        && string.IsNullOrEmpty(SuiviAdmin_NumeroDossier)
                        && SuiviAdmin_VersionFinale
                        && !EstOffline
                       );
            }
        }

        /// <summary>
        /// Runs with every default check, so unsaved edits or a missing emission date stop it
        /// before the manager is called.
        /// </summary>
        public IMvxCommand GenererNumeroDossierCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            await ExecuterFonctionVisiteManager(VisiteManager.GenererNumeroDossier);

            await RaisePropertyChanged(() => PeutGenererAnnexe3);
            await RaisePropertyChanged(() => PeutGenererDocuments);
            await RaisePropertyChanged(() => SuiviAdmin_DateValidationModifiable);


            // The error is read from the visit as it stands after the reload done in
            // ExecuterFonctionVisiteManager.
            if (!string.IsNullOrWhiteSpace(_visiteViewModel.Visite.ErreurNumeroDossierVisite))
                UserDialogsExtensions.Toast(_visiteViewModel.Visite.ErreurNumeroDossierVisite, UserDialogsExtensions.eToastType.Error);
        }, nameof(GenererNumeroDossierCommand)));
        #endregion

        /// <summary>
        /// The validation section is shown only for a finished visit.
        /// </summary>
        public bool SectionValidationVisible => SuiviAdmin_EtatEstTermine;
        /// <summary>
        /// Documents can be generated for a final version that can no longer be edited and is not
        /// offline.
        /// </summary>
        public bool PeutGenererDocuments
        {
            get
            {
                return (SuiviAdmin_VersionFinale
                    && !EstModifiable
                    && !EstOffline
                );
            }
        }

        /// <summary>
        /// Adds to PeutGenererDocuments a positive grid result and a non-blank dossier number.
        /// </summary>
        public bool PeutGenererAnnexe3
        {
            get
            {
                return (SuiviAdmin_VersionFinale
                    && !EstModifiable
                    && (Resultat.Grille?.AvisResulat ?? false)
                    && !string.IsNullOrWhiteSpace(SuiviAdmin_NumeroDossier)
                    && !EstOffline
                );
            }
        }

        #region Méthodes privées
        /// <summary>
        /// Each check can be turned off by the caller. The pending-edit check runs before the date
        /// check, so at most one warning toast is shown and false is returned.
        /// </summary>
        private bool VerifierEdition(bool avecModif = true, bool avecDate = true)
        {
            if (avecModif && IsMajEnCours)
            {
                UserDialogsExtensions.Toast("Veuillez enregistrer la visite auparavant", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            if (avecDate && string.IsNullOrWhiteSpace(SuiviAdmin_DateEmissionDoc))
            {
                UserDialogsExtensions.Toast("La date de décision de classement est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The action gets the current saved VisiteID, not the provisional one. BusyContent is set
        /// before the call and cleared only after the optional reload.
        /// </summary>
        private async Task ExecuterFonctionVisiteManager(Func<Guid, Task<Visite?>> action, bool actualiserVisite = true, bool verificationModifications = true, bool verificationDateEmission = true)
        {
            if (!VerifierEdition(verificationModifications, verificationDateEmission)) return;

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            var visiteEnregistree = await action(_visiteViewModel.Visite.VisiteID);

            // When the returned visit has a lodging with no owner but the current one has an
            // owner, that owner is copied onto the returned visit before the reload.
            if (visiteEnregistree != null && (visiteEnregistree.Meuble?.Proprietaire == null) && (_visiteViewModel.Visite.Meuble?.Proprietaire != null))
            {
                visiteEnregistree.Meuble!.Proprietaire = _visiteViewModel.Visite.Meuble.Proprietaire;
            }

            if (actualiserVisite && visiteEnregistree != null)
            {
                await ActualiserVisite(visiteEnregistree);
            }

            ApplicationViewModel.Instance.BusyContent = null;

        }
        #endregion

        #region BOUTON MAITRE --> VALIDER / ENREGISTRER UNE VISITE
        /// <summary>
        /// Always true, so the save button is never disabled by this view model.
        /// </summary>
        public bool PeutEnregistrer { get => true; }
        #endregion


        #region LesVisites_Container : onglet general 
        /// <summary>
        /// Text is built only when a last-update user is set. Calling ToString on a null nullable
        /// date gives an empty string, so the inner test is true only when a date exists.
        /// </summary>
        public string DerniereMaj
        {
            get
            {
                if (!string.IsNullOrEmpty(LaVisite.VisiMAJUtilisateur))
                {
                    if (!String.IsNullOrEmpty(LaVisite.VisiDateMAJ.ToString()))
                    {
                        return "Dernière mise à jour le " + LaVisite.VisiDateMAJ.Value.ToString("dd/MM/yyy") + " par " + LaVisite.VisiMAJUtilisateur;
                    }
                }
                return "";
            }
        }
        #region -- A -- sous visites capacite
        //si on choisit une question : suivant la capa on calcule ou non les agréments
        private void MiseAJourCriteresCapacite(int? val)
        {
            // Threshold is 5 for category 5 and 7 for any other category.
            int valeurCapa = _categorie == 5 ? 5 : 7;

            // At or above the threshold two sub-answers are required, otherwise the minimum is
            // cleared. Example: category 3 with capacity 7 gives 2, with 6 gives null. A null
            // capacity makes the comparison false, so the minimum is null.
            int? nombreMiniAvalider = val >= valeurCapa ? 2 : null;

            ModifierCritereSelonCapacite(C052, nombreMiniAvalider);
            ModifierCritereSelonCapacite(C055, nombreMiniAvalider);
        }

        private void ModifierCritereSelonCapacite(CritereCommunOuiNonViewModel critere, int? nombreMiniAValider)
        {
            // The minimum is set before the sub-value and value notifications, so those handlers
            // see the new rule.
            critere.ModifierNombreMiniAValider(nombreMiniAValider);
            critere.OnSousValeurChanged();
            critere.OnValeurChanged();
        }
        #endregion


        #region libelleTechnicien
        public string? LibelleTechnicien
        {
            get
            {
                return "Technicien";
            }
        }
        #endregion
        #endregion

        #region LesVisites_Container : onglet Equipements
        /// <summary>
        /// The cast assumes Visite is a VisiteViewModel whenever it is not null. With no equipment
        /// criteria, All returns true.
        /// </summary>
        public bool Equipements_Indicateur => GetCriteresEquipements().ToList().All(x => Visite != null && ((VisiteViewModel)Visite).EstRenseigne(x as CritereViewModel, false));
        #endregion

        #region GENERALITES
        /// <summary>
        /// Example: capacity "0" or "" gives false. Pieces is assumed non-null here because of the
        /// null-forgiving operator.
        /// </summary>
        public bool Generalites_Indicateur => int.TryParse(Generalites_Capacite, out int capa) && capa > 0 && (Generalites_IsMaison || Generalites_IsAppartement) && Pieces!.Count() > 0;
        /// <summary>
        /// Missing version or opinion values leave their parts empty, as in "V - ".
        /// </summary>
        public string? Generalites_InfosMenu => $"V{_visiteViewModel?.Visite?.VisiVersion} - {Resultat?.Grille?.AvisOrganisme}";

        public string? Generalites_Capacite
        {
            get
            {
                return QGen_Capacites?.ResultatAsString;
            }
            // A numeric value that differs from the stored result updates both fields and the
            // capacity rules. Any other non-empty text changes nothing.
            set
            {
                if (int.TryParse(value, out int valeurCapacite))
                {
                    if (QGen_Capacites.Resultat == null || QGen_Capacites.Resultat != valeurCapacite)
                    {
                        QGen_Capacites.Resultat = valeurCapacite;
                        QGen_Capacites.ResultatAsString = value;

                        //suivant la capa on calcule ou non les agréments
                        MiseAJourCriteresCapacite(valeurCapacite);
                    }
                }
                // An empty string fails TryParse, so valeurCapacite is 0 here and the capacity
                // rules clear the minimum. The stored numeric result is left as it was.
                if (value == "")
                {
                    MiseAJourCriteresCapacite(valeurCapacite);
                    QGen_Capacites.ResultatAsString = "";
                }
                // Raised on every set, including unchanged or rejected values.
                RaisePropertyChanged(() => Generalites_Capacite);
                RaisePropertyChanged(() => Generalites_Indicateur);
            }
        }

        public bool Generalites_IsMaison
        {
            get
            {
                return (QGen_TypeLogement.Resultat == eTypeLogement.Maison);
            }
            // Only a true assignment acts; setting false leaves the housing type as it is.
            set
            {
                if (value)
                {
                    if (QGen_TypeLogement.Resultat == null || QGen_TypeLogement.Resultat != eTypeLogement.Maison)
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

        /// <summary>
        /// Studio and loft are sub-types of apartment, so this reads true for all three.
        /// </summary>
        public bool Generalites_IsAppartement
        {
            get
            {
                return (QGen_TypeLogement.Resultat == eTypeLogement.Appartement || QGen_TypeLogement.Resultat == eTypeLogement.Studio || QGen_TypeLogement.Resultat == eTypeLogement.Loft);
            }
            set
            {
                if (value)
                {
                    // When the value is already studio or loft, a true assignment keeps that
                    // sub-type instead of resetting it to a plain apartment.
                    if (QGen_TypeLogement.Resultat == null || (QGen_TypeLogement.Resultat != eTypeLogement.Appartement && QGen_TypeLogement.Resultat != eTypeLogement.Studio && QGen_TypeLogement.Resultat != eTypeLogement.Loft))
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
                return (QGen_TypeLogement.Resultat == eTypeLogement.Studio);
            }
            set
            {
                if (value)
                {
                    if (QGen_TypeLogement.Resultat == null || (QGen_TypeLogement.Resultat != eTypeLogement.Studio))
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Studio;
                        RaisePropertyChanged(() => Generalites_IsMaison);
                        RaisePropertyChanged(() => Generalites_IsAppartement);
                        RaisePropertyChanged(() => Generalites_IsStudio);
                        RaisePropertyChanged(() => Generalites_IsLoft);
                        RaisePropertyChanged(() => Generalites_Indicateur);
                    }
                }
                else
                {
                    if (QGen_TypeLogement.Resultat == eTypeLogement.Studio)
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

        public bool Generalites_IsLoft
        {
            get
            {
                return (QGen_TypeLogement.Resultat == eTypeLogement.Loft);
            }
            set
            {
                if (value)
                {
                    if (QGen_TypeLogement.Resultat == null || (QGen_TypeLogement.Resultat != eTypeLogement.Loft))
                    {
                        QGen_TypeLogement.Resultat = eTypeLogement.Loft;
                        RaisePropertyChanged(() => Generalites_IsMaison);
                        RaisePropertyChanged(() => Generalites_IsAppartement);
                        RaisePropertyChanged(() => Generalites_IsStudio);
                        RaisePropertyChanged(() => Generalites_IsLoft);
                        RaisePropertyChanged(() => Generalites_Indicateur);
                    }
                }
                else
                {
                    if (QGen_TypeLogement.Resultat == eTypeLogement.Loft)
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
        #endregion
    }
}
