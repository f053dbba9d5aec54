/*
 * Backs the general-information and administrative follow-up parts of a visit result screen.
 * Bindable properties read and write answers held in question objects (capacity, housing type,
 * floor) and on the visit entity, then raise change notifications for every property derived from
 * them, such as the green indicators and the document-generation permissions. Commands go through
 * ExecuterFonctionVisiteManager, which checks for unsaved changes and a decision date, shows a
 * busy message, calls the visit manager and refreshes the visit with what it returns. Rooms are
 * added or removed by assigning a new Pieces list and then notifying. Cancelling a mobile
 * extraction asks for confirmation before clearing the offline flags.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Entities;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.Models.Resultats;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Acr.UserDialogs;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Jalvoto.Glam.Mobile.Core.Messages;
using MvvmCross;
using Jalvoto.Glam.Moteur.PNC_2016;
using Xamarin.Essentials;
using Jalvoto.Glam.Mobile.Core.Services;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    /*==================================================== HERITAGE ====================================================*/
    public partial class ResultatVisite2022ViewModel
        : BaseViewModel<Visite>, IResultat
    {
        /*==================================================== Extraction Meublé ====================================================*/
        public string InfosExtraction
        {
            get
            {
                // The text appears only when the extraction flag is true and an extraction date is
                // set; in every other case the empty string is returned.
                if (LaVisite.VisiExtraction == true)
                {
                    if (LaVisite.VisiExtractionDate != null)
                    {
                        // The user is looked up in the cached user list by ID. If no user matches,
                        // the name is null and the text ends right after "par ".
                        var utilisateur = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == LaVisite.VisiExtractionUtilisateurID);
                        // The "yyy" year format pads the year to at least three digits, so a
                        // four-digit year prints in full.
                        return "Extrait le " + LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy") + " par " + utilisateur?.NomPrenom;
                    }
                }
                return "";
            }
        }
        public IMvxCommand AnnulerExtraction
        {
            get
            {
                // A new command instance is built each time the property is read.
                return new MvxCommand(() =>
                {
                    this.onAnnulerExtraction();
                });
            }
        }
        
        private void onAnnulerExtraction()
        {
            // When the visit is not synchronisable on its own, extraction can only be undone on
            // the furnished property, so the user gets an alert and nothing changes.
            if (EstSynchronisable)
            {
                UserDialogs.Instance.Confirm(new ConfirmConfig()
                {
                    Message = "Confirmez-vous l'annulation de la récupération en mode mobile de cette visite ?",
                    OnAction = async (result) =>
                    {
                        // The offline flags are cleared only when the user confirms, so the screen
                        // stays in extraction mode otherwise.
                        if (!result)
                            return;

                        // The local flags are cleared only after the manager call completes; if
                        // that call throws, the visit keeps its extraction state.
                        await VisiteManager.CancelExtract(LaVisite);
                        
                        LaVisite.ExisteOffline = false;
                        LaVisite.VisiExtraction = false;

                        // These four properties are derived from the offline and extraction flags,
                        // so they are re-notified after the flags change.
                        RaisePropertyChanged(() => EstModifiable);
                        RaisePropertyChanged(() => EstOffline);
                        RaisePropertyChanged(() => AnnulerExtractionActif);
                        RaisePropertyChanged(() => InfosExtraction);
                    }
                });
            }
            else
            {
                UserDialogs.Instance.Alert("Vous devez annuler l'extraction au niveau du meublé");
            }
        }

        // Ne doit rien faire normalement
        public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
        {
            // Ignores all its arguments. Callers always get false with calculEffectue false,
            // meaning no composite value was computed.
            calculEffectue = false;
            return false;

        }
        /*==================================================== IResultat ====================================================*/
        public Guid? VisiteIDSelectionne()
        {
            // Prefers VisiteID and falls back to VisiteIDProvisoire when VisiteID is null or
            // Guid.Empty. If the view model or its visit is null, the first test holds and the
            // result is null.
            return
             _visiteViewModel?.Visite?.VisiteID == null || _visiteViewModel?.Visite?.VisiteID == Guid.Empty
            ? _visiteViewModel?.Visite?.VisiteIDProvisoire
            : _visiteViewModel?.Visite?.VisiteID;
        }

        /*==================================================== VM ====================================================*/

        #region Overriden

        /*========== SizeAllocatedChanged ==========*/

        public override void SizeAllocatedChanged(double width, double height)
        {
            // After the base handling, the four menu label properties are re-notified so bindings
            // re-read them when the available size changes.
            base.SizeAllocatedChanged(width, height);

            RaisePropertyChanged(() => NomMenuGeneralites);
            RaisePropertyChanged(() => NomMenuPieces);
            RaisePropertyChanged(() => NomMenuEquipements);
            RaisePropertyChanged(() => NomMenuServices);
        }

        #endregion


        #region SuiviAdmin

        /*==================================================== SuiviAdmin ====================================================*/
        public bool SuiviAdmin_VersionFinale
        {
            get
            {
                // A null final-version flag reads as false.
                return _visiteViewModel.Visite.VisiVersionFinale ?? false;
            }
            set
            {
                // The flag is only written when it changes; while VisiVersionFinale is null, any
                // toggle stores the new value.
                if (_visiteViewModel.Visite.VisiVersionFinale != value)
                {
                    _visiteViewModel.Visite.VisiVersionFinale = value;
                    // The three generation permissions depend on the final-version flag, so they
                    // are re-evaluated whenever it changes.
                    RaisePropertyChanged(() => PeutGenererNumeroDossier);
                    RaisePropertyChanged(() => PeutGenererDocuments);
                    RaisePropertyChanged(() => PeutGenererAnnexe3);
                    RaisePropertyChanged(() => SuiviAdmin_VersionFinale);
                }
            }
        }

        /// <summary>
        /// All of these must hold: the response is not refused, the grid opinion is true (a null
        /// grid gives false), no dossier number exists yet, the visit is in final version, and it
        /// is not offline. Once a number is stored this becomes false.
        /// </summary>
        public bool PeutGenererNumeroDossier => !SuiviAdmin_ReponseEstRefusee && (Resultat.Grille?.AvisResulat == true && string.IsNullOrEmpty(SuiviAdmin_NumeroDossier)) && SuiviAdmin_VersionFinale && !EstOffline;


        // Commandes
        public IMvxCommand GenererNumeroDossierCommand
        {
            get { return new MvxCommand(async () =>
                {
                    // Both pre-checks are enabled. If one fails, the manager is not called, but
                    // the notifications and the error check below still run.
                    await ExecuterFonctionVisiteManager((visiteId) => VisiteManager.GenererNumeroDossier(visiteId), verificationDateEmission: true, verificationModifications: true);
                    await RaisePropertyChanged(() => PeutGenererAnnexe3);
                    await RaisePropertyChanged(() => PeutGenererDocuments);
                    await RaisePropertyChanged(() => SuiviAdmin_DateValidationModifiable);
                    // A non-blank error text on the visit is shown as an error toast after the
                    // generation attempt.
                    if (!string.IsNullOrWhiteSpace(_visiteViewModel.Visite.ErreurNumeroDossierVisite))
                    {
                        _visiteViewModel.Visite.ErreurNumeroDossierVisite.Toast(UserDialogsExtensions.eToastType.Error);
                    }
                }); }
        }

        public bool SectionValidationVisible => SuiviAdmin_EtatEstTermine;
        /// <summary>
        /// Documents can only be generated for a final, non-editable, online visit.
        /// </summary>
        public bool PeutGenererDocuments => SuiviAdmin_VersionFinale && !EstModifiable && !EstOffline;
        /// <summary>
        /// Requires a dossier number that is already present, which is the opposite of
        /// PeutGenererNumeroDossier. The two permissions are therefore never true together.
        /// </summary>
        public bool PeutGenererAnnexe3 => SuiviAdmin_VersionFinale && !EstModifiable && Resultat.Grille?.AvisResulat == true && !string.IsNullOrWhiteSpace(SuiviAdmin_NumeroDossier) && !EstOffline;


        #region Methodes
        /// <summary>
        /// Vérifie l'enregistrement et l'insertion des données nécessaires à la génération des documents. Envoi des messages d'erreur si besoin.
        /// </summary>
        private bool VerifierEdition(bool avecModif = true, bool avecDate = true)
        {
            // The unsaved-changes check runs before the date check, so only the first failing
            // condition shows its warning. With both flags false, the method always returns true.
            if (avecModif && this.IsMajEnCours)
            {
                "Veuillez enregistrer la visite auparavant".Toast(UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            if (avecDate && string.IsNullOrWhiteSpace(SuiviAdmin_DateEmissionDoc))
            {
                "La date de décision de classement est obligatoire".Toast(UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The action receives the visit's VisiteID. The refresh runs only when actualiserVisite is
        /// true and the action returned a non-null visit.
        /// </summary>
        private async Task ExecuterFonctionVisiteManager(Func<Guid, Task<Visite>> action, bool actualiserVisite = true, bool verificationModifications = true, bool verificationDateEmission = true)
        {
            if (!VerifierEdition(avecModif: verificationModifications, avecDate: verificationDateEmission))
                return;

            // The busy message is set before the awaited call and cleared after the optional
            // refresh.
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            var visiteId = _visiteViewModel.Visite.VisiteID;
            var visite = await action(visiteId);

            if (actualiserVisite && visite != null)
                await ActualiserVisite(visite);

            ApplicationViewModel.Instance.BusyContent = null;
        }

        public bool PeutEnregistrer
        {
            get
            {
                return true;
            }
        }
        public string DerniereMaj
        {
            get
            {
                // Nullable ToString gives an empty string when there is no value, so the second
                // test rules out a missing date before .Value is read.
                if (!string.IsNullOrEmpty(this.LaVisite.VisiMAJUtilisateur) && !string.IsNullOrEmpty(this.LaVisite.VisiDateMAJ.ToString()))
                {
                    return "Dernière mise à jour le " + this.LaVisite.VisiDateMAJ.Value.ToString("dd/MM/yyy") + " par " + this.LaVisite.VisiMAJUtilisateur;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion
        #endregion


        /*==================================================== ValeurChanged ====================================================*/
        #region Events

        private void MiseAJourCriteresCapacite(int? val)
        {
            // Category 5 uses a threshold of 5; every other category uses 7. For example, a
            // capacity of 6 in category 5 gives a minimum of 2, while the same capacity in another
            // category gives null. A null capacity also gives null, because the comparison is
            // false.
            var capaciteMin = _categorie == 5 ? 5 : 7;
            var nombreMiniAvalider = val >= capaciteMin ? (int?)2 : null;

            // Both criteria receive the same minimum number to validate.
            ModifierCritereSelonCapacite(C052, nombreMiniAvalider);
            ModifierCritereSelonCapacite(C055, nombreMiniAvalider);
        }
        private void ModifierCritereSelonCapacite(CritereCommunOuiNonViewModel critere, int? nombreMiniAvalider)
        {
            // The minimum is set before the two change handlers run, so both handlers see the new
            // threshold.
            critere.ModifierNombreMiniAValider(nombreMiniAvalider);
            critere.OnSousValeurChanged();
            critere.OnValeurChanged();
        }
        #endregion





        #region Générale

        /*==================================================== Generalites ====================================================*/
        public string LibelleTechnicien { get { return "Technicien"; } }

        // Utilisée pour la puce verte de "Général"
        public bool Generalites_Indicateur
        {
            get
            {
                // True only when the capacity text parses to a positive integer, a housing type is
                // chosen (Appartement also covers Studio and Loft), and at least one room exists.
                // For example, "0" or "abc" gives false.
                if (int.TryParse(this.Generalites_Capacite, out int intCapacite) && intCapacite > 0)
                {
                    if (this.Generalites_IsMaison || this.Generalites_IsAppartement)
                    {
                        return this.Pieces.Count() > 0;
                    }
                }
                return false;
            }
        }



        // Version 2022
        public string Generalites_InfosMenu { get { return string.Format("V{0} - {1}", _visiteViewModel.Visite.VisiVersion, Resultat?.Grille?.AvisOrganisme); } }
        public string Generalites_Capacite
        {
            get
            {
                return QGen_Capacites.ResultatAsString;
            }
            set
            {
                // Text that is neither an integer nor empty leaves the stored values unchanged.
                // The notifications at the end then make the binding re-read the previous string.
                if (int.TryParse(value, out int intValue))
                {
                    // Entering the same number again skips the update of the criteria thresholds.
                    if (QGen_Capacites.Resultat == null || QGen_Capacites.Resultat.Value != intValue)
                    {
                        QGen_Capacites.Resultat = intValue;
                        QGen_Capacites.ResultatAsString = value;

                        MiseAJourCriteresCapacite(QGen_Capacites.Resultat);
                    }
                }
                // Clearing the text removes the capacity-based minimums and the displayed string;
                // Resultat keeps its previous value. The indicator reads the string, so it becomes
                // false.
                if(value == "")
                {
                    MiseAJourCriteresCapacite(null);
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
                // Setting false does nothing here; the type only changes when another option is
                // set to true.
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
                // Studio and Loft count as kinds of apartment, so this reads true for any of the
                // three.
                return QGen_TypeLogement.Resultat == eTypeLogement.Appartement
                    || QGen_TypeLogement.Resultat == eTypeLogement.Studio
                    || QGen_TypeLogement.Resultat == eTypeLogement.Loft;
            }
            set
            {
                if (value == true)
                {
                    // Checking Appartement while Studio or Loft is already selected keeps that
                    // subtype instead of overwriting it.
                    if (QGen_TypeLogement.Resultat == null || (
                        QGen_TypeLogement.Resultat.Value != eTypeLogement.Appartement
                        && QGen_TypeLogement.Resultat.Value != eTypeLogement.Studio
                        && QGen_TypeLogement.Resultat.Value != eTypeLogement.Loft))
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
                else
                {
                    // Unchecking Studio falls back to Appartement, and only when Studio is the
                    // current value.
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
                else
                {
                    // Unchecking Loft falls back to Appartement in the same way, and only when
                    // Loft is the current value.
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


        public List<Generalite_ElementComboBoxEtages> Generalites_ListeEtages
        {
            get
            {
                // The list is built once and then cached. Its first entry has a null Value and a
                // blank label, and it stands for "no floor".
                if (_Generalites_ListeEtages == null)
                {
                    _Generalites_ListeEtages = new List<Generalite_ElementComboBoxEtages>()
                    {
                        new Generalite_ElementComboBoxEtages() { Libelle = " ", Value = null},
                        new Generalite_ElementComboBoxEtages() { Libelle = "Rez-de-chaussée", Value = 0},
                        new Generalite_ElementComboBoxEtages() { Libelle = "1er", Value = 1},
                        new Generalite_ElementComboBoxEtages() { Libelle = "2ème", Value = 2},
                        new Generalite_ElementComboBoxEtages() { Libelle = "3ème", Value = 3},
                        new Generalite_ElementComboBoxEtages() { Libelle = "4ème", Value = 4},
                        new Generalite_ElementComboBoxEtages() { Libelle = "5ème", Value = 5},
                        new Generalite_ElementComboBoxEtages() { Libelle = "6ème", Value = 6},
                        new Generalite_ElementComboBoxEtages() { Libelle = "7ème", Value = 7},
                        new Generalite_ElementComboBoxEtages() { Libelle = "8ème", Value = 8},
                        new Generalite_ElementComboBoxEtages() { Libelle = "9ème", Value = 9},
                        new Generalite_ElementComboBoxEtages() { Libelle = "10ème", Value = 10}
                    };
                }
                return _Generalites_ListeEtages;
            }
        }

        public Generalite_ElementComboBoxEtages Generalites_EtageSelectionne
        {
            get
            {
                // A null floor, or one outside 0–10, is shown as the blank first entry. For
                // example, a stored 12 displays blank but stays stored unchanged.
                if(QGen_Etage.Resultat == null || 
                    !Generalites_ListeEtages.Any(x => x.Value == QGen_Etage.Resultat))
                {
                    return Generalites_ListeEtages[0];
                }

                return Generalites_ListeEtages.First(x => x.Value == QGen_Etage.Resultat);
            }
            set
            {
                // A non-null selection is written only when it differs. A null selection clears
                // the stored floor.
                if(value != null && this.QGen_Etage.Resultat != value.Value)
                {
                    this.QGen_Etage.Resultat = value.Value;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }
                if(value == null)
                {
                    this.QGen_Etage.Resultat = null;
                    RaisePropertyChanged(() => Generalites_EtageSelectionne);
                }
            }
        }

        #endregion


        #region Pièces

        /*==================================================== Pieces ====================================================*/
        public int Generalites_NombrePiecesHabitables
        {
            get
            {
                // Only rooms whose EstHabitable is exactly true are counted; null counts as not
                // habitable.
                return this.Pieces.Count(x => x.EstHabitable == true);
            }
        }

        public IMvxCommand GeneraliteAjoutPieceCommand => new MvxCommand(GeneraliteAjoutPiece);

        private int GetNewPieceId()
        {
            // New IDs are the current maximum plus one. With rooms 1, 2, 3, removing 2 gives 4 as
            // the next ID, while removing 3 gives 3 again.
            if (Pieces.Count() == 0)
                return 1;

            return Pieces.Max(x => x.Id) + 1;
        }
        private void GeneraliteAjoutPiece()
        {
            var pieceVM = new PieceViewModel(GetNewPieceId(), this);

            // A copy of the list is extended and reassigned, so Pieces receives a new list
            // instance instead of being modified in place.
            var pieces = Pieces.ToList();
            pieceVM.EstModifiable = true;
            pieces.Add(pieceVM);
            Pieces = pieces;

            // The room's criteria are loaded after it has been added to the list and before the
            // change is announced.
            pieceVM.LoadCriteres();

            NotifierChangementPiece(pieceVM, true);

            this.RaisePropertyChanged(() => Pieces);
            this.RaisePropertyChanged(() => PiecesVisibles);
            this.RaisePropertyChanged(() => Generalites_Indicateur);


        }
        public void SupprimerPiece(IPiece pieceVM) // Rmq : Le cast en PieceViewModel ne semble pas marcher. J'ai donc utilisé l'id de la pièce
        {
            // Removes every room carrying that Id. Each shared criterion is then told about the
            // removal; the as-cast passes null when the object is not a PieceViewModel.
            Pieces = Pieces.Where(x => x.Id != pieceVM.Id).ToList();
            foreach (CritereViewModel critere in Criteres.Values)
            {
                if (critere.EstCommun)
                    critere.SupprimerPiece(pieceVM as PieceViewModel);
            }

            NotifierChangementPiece(null, false); //null au lieu de pieceVM car la pièce n'existe plus et si Visuel est activé, il y aura des erreurs

            this.RaisePropertyChanged(() => Pieces);
            this.RaisePropertyChanged(() => PiecesVisibles);
            this.RaisePropertyChanged(() => Generalites_Indicateur);


        }
        #endregion Pièces






        #region Equipement



        public bool Equipements_Indicateur
        {
            get
            {
                // True when every equipment criterion is filled in. With no equipment criteria,
                // All returns true.
                return GetCriteresEquipements().ToList().All(x => (Visite as VisiteViewModel).EstRenseigne(x as CritereViewModel, false));
            }
        }

        /// <summary>
        /// SetProperty stores the value and raises the change notification only when the new list
        /// differs from the current one.
        /// </summary>
        public List<ChapitreViewModel> ListeChapitresEquipements { get => _ListeChapitresEquipements; set => SetProperty(ref _ListeChapitresEquipements, value); }

        #endregion
    }
}
