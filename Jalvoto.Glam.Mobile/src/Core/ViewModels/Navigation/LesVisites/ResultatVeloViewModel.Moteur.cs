/*
 * Implements the result-engine side of the view-model and the final-version workflow. The lookup
 * methods expose Criteres and Questions by number or type. CalculerValeurCompositeReel gives two
 * numbered composite criteria their own rule. The state properties combine local or online mode,
 * the user's role, the extraction flags and the Termine status to decide what can be edited,
 * cancelled or generated. Passing to or cancelling the final version checks completeness and
 * required dates, calls the visit manager, then reloads through ActualiserVisite, which rebuilds
 * the engine model from the returned visit and reruns InitDonnees.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using MvvmCross.Commands;
using Syncfusion.Maui.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVeloViewModel
    {
        #region de la class CritereViewModel

        #region Surfaces
        private double? _SurfaceMeuble;
        public double? SurfaceMeuble
        {
            get { return _SurfaceMeuble; }
            set
            {
                if (_SurfaceMeuble != value)
                {
                    SetProperty(ref _SurfaceMeuble, value);
                }
            }
        }
        public double? SurfaceReference { get; set; }
        public double? SurfaceReferencePlus100Pourcent { get; set; }
        public double? SurfaceReferencePlus25Pourcent { get; set; }
        public double? SurfaceReferencePlus50Pourcent { get; set; }
        public double? SurfaceReferencePlus75Pourcent { get; set; }
        private double? _SurfaceReferenceAvecTolerance10;
        public double? SurfaceReferenceAvecTolerance10
        {
            get { return _SurfaceReferenceAvecTolerance10; }
            set
            {
                if (_SurfaceReferenceAvecTolerance10 != value)
                {
                    SetProperty(ref _SurfaceReferenceAvecTolerance10, value);
                }
            }
        }
        private double? _SurfaceHabitable;
        public double? SurfaceHabitable
        {
            get { return _SurfaceHabitable; }
            set
            {
                if (_SurfaceHabitable != value)
                {
                    SetProperty(ref _SurfaceHabitable, value);
                }
            }
        }


        #endregion


        #region de la class ResultaVeloViewModel

        public void ActualiserResultat()
        {
            MoteurVelo.ActualiserResultat(this);
        }

        public List<IInfoCritere> GetAllCriteres()
        {
            return Criteres.Select(x => x.Value).ToList();
        }

        public List<IInfoCritere> GetCriteres(eAttributCategorie Categorie)
        {
            List<IInfoCritere> criteres = new List<IInfoCritere>();

            // Returns a new list, so callers can change it without touching Criteres.
            criteres.AddRange(Criteres.Values.Where(x => x.Critere.Categorie == Categorie));

            return criteres;
        }

        public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
        {


            // Returns null for an unknown number.
            if (Criteres.ContainsKey(numeroCritere))
                return Criteres[numeroCritere];

            return null;
        }

        /// <summary>
        /// Indexes the dictionary directly, so an unknown number throws KeyNotFoundException, and
        /// an entry of another value type comes back null from the as cast.
        /// </summary>
        public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
        {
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

        public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
        {
            // calculEffectue tells the caller whether a special rule applied. For any number other
            // than 39 and 42, or for 42 when Pieces is null, it stays false and the returned false
            // is not a computed result. The category and rooms are read through the parent's
            // ResultatViewModel.
            int Categorie = (critereParent as CritereViewModel).ResultatViewModel.Categorie;
            List<IPiece> Pieces = (critereParent as CritereViewModel).ResultatViewModel.Pieces;
            calculEffectue = false;
            switch (critereParent.Numero)
            {
                case 39:

                    //Cas Douche 1 critère réél avec un ET selon catégorie
                    calculEffectue = true;
                    // For criterion 39, category 4 or below accepts any sub-criterion answered
                    // Oui. Above 4, the Oui must belong to a room of type SalleDeBain.
                    if (Categorie <= 4)
                        return criteres.Any(q => q.Valeur == true);
                    else
                        return criteres.Any(q => (q.Valeur == true && q.Piece.Type == eTypePiece.SalleDeBain));

                case 42:


                    //Cas critère vestiaire, si 2 critères oui pour vestiaire ou si  au moins 2 douches
                    if (Pieces != null)
                    {
                        calculEffectue = true;

                        // Criterion 42 adds Oui answers to the number of SalleDeBain rooms. One
                        // Oui plus one bathroom gives 2 and passes; no Oui and one bathroom gives
                        // 1 and fails.
                        return criteres.Count(q => q.Valeur == true) + Pieces.Count(p => p.Type == eTypePiece.SalleDeBain) >= 2;
                    }


                    return false;

                default:
                    return false;
            }
        }
        public string InfosExtraction
        {
            get
            {

                // Shown only for an extracted visit. The user is resolved from the cached user
                // list, and an unknown id leaves the name empty.
                if (LaVisite.VisiExtraction.GetValueOrDefault())
                {

                    var infosUtilisateurs = CacheManager.GetListUtilisateur();
                    var user = infosUtilisateurs.FirstOrDefault(x => x.ID == LaVisite.VisiExtractionUtilisateurID);
                    // The "yyy" specifier prints the year with at least three digits, so
                    // four-digit years appear in full.
                    return "Extrait le " + LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy") + " par " + user?.NomPrenom;
                }

                return "";

            }
        }

        public IMvxCommand AnnulerExtraction
        {
            get { return new MvxAsyncCommand<bool>((entiteSeule) => OnAnnulerExtractionAsync(entiteSeule)); }
        }

        private Task OnAnnulerExtractionAsync(bool entiteSeule)
        {
            return SafeExecuteAsync(async () =>
            {
                var confirm = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de cette visite ?");

                // Declining leaves the visit unchanged; the local flags are cleared only after the
                // server call.
                if (confirm)
                {
                    await VisiteManager.CancelExtract(LaVisite);
                }
                else
                {
                    return;
                }

                // The flags are cleared locally only after CancelExtract returns. An exception
                // from it leaves the method before they change.
                LaVisite.ExisteOffline = false;

                LaVisite.VisiExtraction = false;

                await RaisePropertyChanged(() => EstModifiable);
                await RaisePropertyChanged(() => EstOffline);
                await RaisePropertyChanged(() => AnnulerExtractionActif);
                await RaisePropertyChanged(() => InfosExtraction);
            }, "OnAnnulerExtractionAsync");
        }

        #endregion
        #endregion

        /// <summary>
        /// _version is set by InitDonnees and defaults to 1 when VisiVersion is null.
        /// </summary>
        public string VersionVisite => "V" + _version.ToString();
        /// <summary>
        ///  Nombre de points obtenus sur le nombre de critères obligatoires possibles
        /// </summary>
        public int NbCriteresObligatoires { get; set; }
        /// <summary>
        /// Nombre de points obligatoires possibles
        /// </summary>
        public int NbCriteresObligatoiresPossibles { get; set; }
        /// <summary>
        /// Nombre de critères optionnels obtenus sur le nombre de critères optionnels possibles
        /// </summary>
        public int NbCriteresOptionnels { get; set; }
        /// <summary>
        /// Nombre de critères optionnels possibles
        /// </summary>
        public int NbCriteresOptionnelsPossibles { get; set; }
        public string NomProprietaire
        {
            get
            {

                // Uses the owner when there is one, otherwise the agent. Missing parts become
                // empty strings and Trim removes only the outer spaces, so inner double spaces can
                // remain.
                return Meuble?.Proprietaire != null ? $"{Meuble.Proprietaire?.ContRaisonSociale} {Meuble.Proprietaire?.ContNom?.ToUpper()} {Meuble.Proprietaire?.ContPrenom}".Trim() :
                    $"{Meuble?.Mandataire?.ContRaisonSociale} {Meuble?.Mandataire?.ContNom?.ToUpper()} {Meuble?.Mandataire?.ContPrenom}".Trim();
            }
        }
        public string Adresse
        {
            get
            {
                // Missing parts still leave their separators, so " - " appears even without a
                // postal code.
                return
                    $"{Meuble?.MeubAdresse1} {Meuble?.MeubAdresse2} - {Meuble?.MeubCodePostal} {Meuble?.Commune?.CommNom}";
            }
        }

        public string DateVisite
        {
            get
            {
                return Visite.VisiDate.HasValue ? Visite.VisiDate.Value.ToString("dd/MM/yyyy") : "";
            }
            set
            {
                // The date is cleared first, so text that does not parse in French culture empties
                // the visit date instead of keeping the old one. IsRequiredDateVisiteSet, and with
                // it FormulaireOK, then turns false.
                Visite.VisiDate = null;

                if (DateTime.TryParse(value, new CultureInfo("fr-FR"), DateTimeStyles.None, out DateTime result) == true)
                    Visite.VisiDate = result;
            }
        }

        public int ClassementDemande
        {
            get { return Categorie; }
        }

        public string LibelleTechnicien
        {
            get { return "Technicien (Enquêteur 1)"; }
        }

        public string NomMenuGeneralites => "Généralités";
        public string NomMenuEligibilite => "Éligibilite";
        public string NomMenuPieces => "Pièces";
        public string NomMenuEquipements => "Équipements";
        public string NomMenuServices => "Services";
        public string NomMenuRestauration => "Restauration";

        /// <summary>
        /// exprime si la visite peut être modifiée
        /// </summary>
        public bool EstModifiable => (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur && !SuiviAdmin_EtatEstTermine;

        /// <summary>
        /// Changement d'état d'avancement possible (l'état terminé ne peut pas être remis en cours si un numéro de dossier a été attribué)
        /// </summary>
        public bool IsChangeEtatEnabled =>
            ((ApplicationViewModel.Instance.IsLocal ^ !EstOffline) &&
                    ApplicationViewModel.Instance.EstRedacteur &&
                    (SuiviAdmin_EtatEstEnCours ||
                        (SuiviAdmin_EtatEstAFaire || (SuiviAdmin_EtatEstTermine && SuiviAdmin_NumeroDossier == null))))
                    || ApplicationViewModel.Instance.EstAdmin;

        /// <summary>
        /// exprime si la visite est extraite (mode hors ligne)
        /// </summary>
        public bool EstOffline => (LaVisite.ExisteOffline || LaVisite.VisiExtraction == true);

        /// <summary>
        /// The (IsLocal ^ !EstOffline) test used above is true for a local session on an extracted
        /// visit, or for an online session on a visit that is not extracted. For example, online
        /// with an extracted visit gives false ^ false, which is false. Cancelling an extraction is
        /// offered only online, only to a Rédacteur, and only for an extracted visit.
        /// </summary>
        public bool AnnulerExtractionActif => (ApplicationViewModel.Instance.Session.User?.Profil).Value == eProfilUtilisateur.Rédacteur && EstOffline && !ApplicationViewModel.Instance.IsLocal;

        /// <summary>
        /// exprime si les documents peuvent être générés
        /// </summary>
        public bool PeutGenererDocuments => !EstModifiable && !EstOffline;

        /// <summary>
        /// seule une visite rattachée à un meuble peut être synchronisée
        /// </summary>
        public bool EstSynchronisable => (LaVisite.MeubleID != Guid.Empty);

        /// <summary>
        /// Combines only the Generalites, Equipements and Services indicators. VerifierEdition
        /// later runs the per-criterion test over every criterion.
        /// </summary>
        private bool EstValidee
        { get => Generalites_Indicateur && Equipements_Indicateur && Services_Indicateur; }

        /// <summary>
        /// Commande pour indiquer le passage à l'état final
        /// </summary>
        public IMvxCommand IndiquerVersionFinaleCommand
        {
            get { return new MvxAsyncCommand<Guid>(async (x) => { await SafeExecuteAsync(async () => { await IndiquerVersionFinale(); }, nameof(IndiquerVersionFinaleCommand)); }); }
        }

        /// <summary>
        /// Passer la version en cours à l'état final
        /// </summary>
        /// <returns></returns>        
        private async Task IndiquerVersionFinale()
        {
            // Checks run in this order: indicators, then the user's confirmation. MajStatutFinal
            // then runs VerifierEdition before any server call.
            if (!EstValidee)
            {
                UserDialogsExtensions.Toast("Cette version n'est pas finalisée : certains critères ne sont pas renseignés", UserDialogsExtensions.eToastType.Warning);
                return;
            }

            if (!await UserDialogsExtensions.ConfirmAsync("Confirmez-vous le passage de cette version à l'état final ? La visite ne sera plus modifiable, à moins de revenir à un état différent de Terminé."))
                return;

            await MajStatutFinal(true);

        }

        public IMvxCommand AnnulerVersionFinaleCommand
        {
            get { return new MvxAsyncCommand<Guid>(async (x) => { await SafeExecuteAsync(async () => { await AnnulerVersionFinale(); }, nameof(AnnulerVersionFinaleCommand)); }); }
        }

        private async Task AnnulerVersionFinale()
        {
            if (!await UserDialogsExtensions.ConfirmAsync("Confirmez-vous annuler le passage de cette version à l'état final ?"))
                return;

            await MajStatutFinal(false);
        }

        private async Task MajStatutFinal(bool bPassageEnVersionFinal)
        {
            // BusyContent is set only after the checks pass, so a refused check shows no busy
            // text.
            if (!VerifierEdition(bPassageEnVersionFinal))
                return;

            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            Visite visite;
            if (bPassageEnVersionFinal)
                visite = await VisiteManager.PasserVersionFinale(_visiteViewModel.Visite.VisiteID);
            else
                visite = await VisiteManager.AnnulerVersionFinale(_visiteViewModel.Visite.VisiteID);
            
            // A null return skips the reload and leaves the local status unchanged. Otherwise the
            // rebuilt _visiteViewModel takes the server's status.
            if (visite != null)
            {
                await ActualiserVisite(visite, false);
                _visiteViewModel.Visite.VisiStatut = visite.VisiStatut;
            }

            ApplicationViewModel.Instance.BusyContent = null;
            await RaisePropertyChanged(() => EstModifiable);
            await RaisePropertyChanged(() => IsChangeEtatEnabled);
            await RaisePropertyChanged(() => PeutGenererDocuments);

            await RaisePropertyChanged(() => SuiviAdmin_DateValidationModifiable);
            if (bPassageEnVersionFinal)
                await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
            else
                 await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
        }


        public bool SuiviAdmin_DateValidationModifiable => !SuiviAdmin_EtatEstTermine;
        private bool VerifierEdition(bool bPassageEnVersionFinal)
        {
            if (bPassageEnVersionFinal)
            {
               
                // In final mode every criterion must pass EstCritereComplet. Missing numbers are
                // joined with ", ", so criteria 3 and 17 give "3, 17". The remaining checks stop
                // at the first failure, each with its own toast.
                List<IInfoCritere> ee = Criteres.Values.Where(x => !EstCritereComplet(x)).ToList();
                if (ee.Any())
                {
                    string numeros = string.Join(", ", ee.Select(c => c.Numero));
                    UserDialogsExtensions.Toast("Certains critères ne sont pas remplis : " + numeros, UserDialogsExtensions.eToastType.Warning);
                    return false;
                }
            }
            
            if (IsMajEnCours)
            {
                UserDialogsExtensions.Toast("Veuillez enregistrer la visite auparavant", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            

            // The validation date is the document emission date. Both date checks apply only when
            // passing to the final version, and cancelling skips them.
            if (bPassageEnVersionFinal && string.IsNullOrWhiteSpace(SuiviAdmin_DateEmissionDoc))
            {
                UserDialogsExtensions.Toast("La date de validation est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            if (bPassageEnVersionFinal && string.IsNullOrEmpty(DateVisite))
            {
                UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            return true;
        }
        private bool EstCritereComplet(IInfoCritere critere)
        {
            // An Oui/Non/NA criterion is complete with a Resultat, or with none and status
            // NonApplicable. Any display type not handled below needs only a Resultat.
            switch ((eAttributAffichage)critere.Critere.Affichage)
            {

                case eAttributAffichage.NonDivisionnable_OuiNonNA:
                    if (critere.Resultat.HasValue)
                    {
                        return true;
                    }
                    else
                    {
                        return critere.Resultat == null && critere.Statut == eStatutCritere.NonApplicable;
                    }

                case eAttributAffichage.Divisionnable_OuiNon_ET_NC:
                case eAttributAffichage.Divisionnable_OuiNon_OU_NC:

                    if (critere.Resultat == null && critere.Statut == eStatutCritere.NonApplicable)
                        return true;

                    // For the NC composites, a value with '|' separators is complete when all
                    // parts are "NC" or "NonConcerne", or when no part is empty: "Oui|Non" passes,
                    // "Oui|" and "NC|" fail. A value without separators passes whenever it is
                    // non-empty.
                    if (critere.Resultat != null && !string.IsNullOrEmpty(critere.ValeurAsString))
                    {
                        if (critere.ValeurAsString.Contains("|"))
                        {
                            string[] vv = critere.ValeurAsString.Split('|');
                            if (vv.All(sc => sc == "NC" || sc == "NonConcerne"))
                            {
                                return true;
                            }
                            return vv.All(sc => !string.IsNullOrEmpty(sc));
                        }

                        return (critere.ValeurAsString.Trim('|').Length) > 0;
                    }
                    return false;

                default:
                    return (critere.Resultat != null);


            }
        }

        public bool IsRequiredDateVisiteSet => !string.IsNullOrEmpty(DateVisite);

        /// <summary>
        /// False when no technician is selected or the selected entry has an empty ID.
        /// </summary>
        public bool IsRequiredTechnicienSet => (SuiviAdmin_TechnicienSelectionne?.TechnicienId ?? Guid.Empty) != Guid.Empty;

        /// <summary>
        /// Saving needs only a visit date and a technician with a non-empty id. Criterion
        /// completeness is checked only when passing to the final version.
        /// </summary>
        public bool FormulaireOK => IsRequiredDateVisiteSet && IsRequiredTechnicienSet;

        public string DerniereMaj
        {
            get
            {
                // ToString on a null nullable date gives an empty string, so this test skips a
                // visit with no update date.
                if (string.IsNullOrEmpty(LaVisite.VisiMAJUtilisateur) == false)
                {
                    if (string.IsNullOrEmpty(LaVisite.VisiDateMAJ.ToString()) == false)
                    {
                        return "Dernière mise à jour le " + LaVisite.VisiDateMAJ.Value.ToString("dd/MM/yyy") + " par " + LaVisite.VisiMAJUtilisateur;
                    }
                }

                return "";
            }
        }
        #region Visibility

        private bool _IsRestaurationVisible = false;
        public bool IsRestaurationVisible
        {
            get { return _IsRestaurationVisible; }
            set
            {
                // ResetVisibility sets every panel flag false, this one included, before the new
                // value is stored, so only one panel is open at a time.
                if (_IsRestaurationVisible != value)
                {
                    if (value == true)
                        ResetVisibility();

                    SetProperty(ref _IsRestaurationVisible, value);
                }
            }
        }

        public bool IsOngletRestaurationVisible
        {
            get
            {
                // Only the two hébergement grids, 2022 and 2025, show the Restauration tab.
                return LaVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloHebergements || LaVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloHebergements2025;
            }
        }
        #endregion

        #region Commands


        public IMvxCommand RestaurationOngletClickCommand
        {
            get
            {
                return new MvxCommand(RestaurationOngletClick);

            }
        }

        /// <summary>
        ///     affichage de l'onglet Restauration
        /// </summary>

        private async void RestaurationOngletClick()
        {

            await ConfirmNavigationOnglet();
            IsRestaurationVisible = true;

        }

        #endregion
        /// <summary>
        /// En cas de visites simultanées, renvoie l'ID de la visite sélectionnée
        /// </summary>

        public Guid? VisiteIDSelectionne()
        {
            return _visiteViewModel?.Visite?.VisiteID;
        }

        /// <summary>
        /// Actualiser les données d'un visite         
        /// </summary>
        private async Task ActualiserVisite(Visite visite, bool bRefresh)
        {
            // 1) Mettre à jour les informations techniques de l'objet visite
            _VisiteMoteur = VisiteMoteurFromVisite(visite);

            // 2) Mettre à jour l'objet visite maître du moteur
            _VisiteMoteur.Donnees = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);

            // 3) Recharger
            await InitDonnees();

            // InitDonnees creates a new VisiteViewModel, so any reference held to the previous one
            // is stale after this call. A full property refresh happens only when bRefresh is set,
            // as SaveBusiness does.
            if (bRefresh)
                await RaiseAllPropertiesChanged();

            IsMajEnCours = false;
        }
        /// <summary>
        /// Crée le modèle moteur à partir du modèle visite
        /// </summary>

        private VisiteMoteur VisiteMoteurFromVisite(Visite visite)
        {
            // Mapper les propriétés techniques de l'entité de la visite sur le modèle moteur
            PropertyInfo[] visiteProps = visite.GetType().GetProperties();

            // The initializer gives the new model empty lists of criteria, rooms and questions.
            // ActualiserVisite then replaces Donnees with the data deserialized from VisiDonnees.
            VisiteMoteur visiteMoteur = new VisiteMoteur()
            {
                Donnees = new VisiteDonnees()
                {
                    Criteres = new ListeVisiteDonneesCritere() { Critere = new List<VisiteDonneesCritere>() },
                    Pieces = new ListeVisiteDonneesPiece() { Pieces = new List<VisiteDonneesPiece>() },
                    Questions = new ListeVisiteDonneesQuestion() { Question = new List<VisiteDonneesQuestion>() }
                }
            };


            _visiteViewModel.SerialiserDonnees(true);
            
            // Copies every writable public property of the runtime type of visite onto the new
            // model by reflection.
            visiteProps.Where(x => x.CanWrite).ForEach(x =>
            {
                x.SetValue(visiteMoteur, x.GetValue(visite));
            });

            return visiteMoteur;
        }
        /// <summary>
        /// Criterion 12 with its short label gives "12 - " followed by the label. With no criterion
        /// selected, the title is " - ".
        /// </summary>
        public string TitrePopup { get => $"{CurrentCritereViewModel?.Numero} - {CurrentCritereViewModel?.Critere?.LibelleCourt}"; }

    }
}
