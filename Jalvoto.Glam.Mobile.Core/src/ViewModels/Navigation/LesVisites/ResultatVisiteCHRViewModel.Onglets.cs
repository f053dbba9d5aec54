/*
 * Backs the tabs of a visit result screen and its administrative follow-up: cancelling a mobile
 * extraction, the general, rooms, common-spaces and control-grid tabs, and the status, technician,
 * capacity and commission fields. Every tab-click handler awaits ConfirmNavigationOnglet before it
 * sets that tab's visibility flag, so the switch only happens once the confirmation step returns.
 * Pieces is replaced with a new list rather than edited in place, and each room change is followed
 * by NotifierChangementPiece and change notifications so the tab indicators recompute. Status and
 * commission answer live on VisiteViewModel.Visite. Their boolean setters route through
 * ModifierEtat and ModifierReponseCommission, which write the value and re-raise every radio
 * button of the group.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Manager.Offline;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites.Validation;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
    {
        #region Commun
        /// <summary>
        /// Le bouton d'annulation de l'extraction est actif si
        /// l'utilisateur est technicien ET que l'on est en local
        /// ET que l'on a la visite pour faire l'annulation de l'extraction (EstOffline == true)
        /// </summary>
        public bool AnnulerExtractionActif => ApplicationViewModel.Instance.Session.User?.Profil == eProfilUtilisateur.Technicien
            && EstOffline 
            && !ApplicationViewModel.Instance.IsLocal;

        /// <summary>
        /// Returns text only when VisiExtraction is true and a date is set. A null flag counts as
        /// false through GetValueOrDefault, and anything else yields an empty string. The
        /// extracting user is looked up in the cached user list by VisiExtractionUtilisateurID. If
        /// no user matches, the trailing name is empty because the null-conditional result
        /// concatenates as nothing.
        /// </summary>
        public string InfosExtraction
        {
            get
            {
                if(LaVisite.VisiExtraction.GetValueOrDefault())
                {
                    if (LaVisite.VisiExtractionDate.HasValue)
                    {
                        var utilExtraction = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == LaVisite.VisiExtractionUtilisateurID);
                        return "Extrait le " + LaVisite.VisiExtractionDate.Value.ToString("dd/MM/yyy") + " par " + utilExtraction?.NomPrenom;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// A new command instance is built on each read of the property.
        /// </summary>
        public IMvxCommand AnnulerExtraction
        {
            get
            {
                return new MvxCommand(() => onAnnulerExtraction());
            }
        }

        /// <summary>
        /// If the visit is not synchronisable, an alert tells the user to cancel at the
        /// furnished-lodging level and nothing else happens. Otherwise a confirmation dialog runs,
        /// and CancelExtract is called and awaited only when the user accepts.
        /// </summary>
        void onAnnulerExtraction()
        {
            if(!EstSynchronisable)
            {
                UserDialogs.Instance.Alert("Vous devez annuler l'extraction au niveau du meublé");
                return;
            }
            UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Message = "Confirmez-vous l'annulation de la récupération en mode mobile de cette visite ?",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await VisiteManager.CancelExtract(LaVisite);
                    }
                    // Refusal stops here, so the local flags below are cleared only after
                    // CancelExtract has completed.
                    if (!result) return;
                    // Clearing both flags locally and raising the four dependent properties makes
                    // the bindings reread them, which hides the cancel button and empties the
                    // extraction text.
                    LaVisite.ExisteOffline = false;
                    LaVisite.VisiExtraction = false;
                    RaisePropertyChanged(() => EstModifiable);
                    RaisePropertyChanged(() => EstOffline);
                    RaisePropertyChanged(() => AnnulerExtractionActif);
                    RaisePropertyChanged(() => InfosExtraction);
                }
            });
        }
        #endregion

        #region TechnicienOnglet
        public string LibelleTechnicien
        {
            get
            {
                // Fixed label for the technician tab.
                return "Technicien";
            }
        }
        #endregion

        #region EspaceCommunOnglet

        /// <summary>
        /// Liste des chapitres propres à l'espace communs à curiger (KeyValuePair)
        /// </summary>
        public List<ChapitreViewModel> ListeChapitresEspaceCommuns
        {
            get => _ListeChapitresEspaceCommuns;
            set
            {
                if (_ListeChapitresEspaceCommuns == value) return;
                SetProperty(ref _ListeChapitresEspaceCommuns, value);
            }
        }


        public bool EspaceCommuns_Indicateur
        {
            // True when every common-space criterion is filled in according to
            // VisiteViewModel.EstRenseigne, with false as its second argument. If there are no
            // criteria, All returns true.
            get => GetCriteresEspaceCommuns().All(x => (Visite as VisiteViewModel).EstRenseigne(x as CritereViewModel, false));
        }
        #endregion EspaceCommunOnglet



        #region GeneraliteOnglet

        public bool Generalites_Indicateur
        {
            // The general tab counts as complete as soon as at least one room exists.
            get => this.Pieces.Count() > 0;
        }

        public IMvxCommand GeneraliteAjoutPieceCommand
        {
            get
            {
                return new MvxCommand(GeneraliteAjoutPiece);
            }
        }

        /// <summary>
        /// Ids are one more than the current maximum, and the first room gets 1. For example, rooms
        /// {1, 2, 5} give 6. Removing 5 then gives 3, so gaps below the maximum are never filled.
        /// </summary>
        private int GetNewPieceId()
        {
            if (this.Pieces.Count() == 0)
            {
                return 1;
            }
            return this.Pieces.Max(x => x.Id) + 1;
        }

        private void GeneraliteAjoutPiece()
        {
            // The id is computed before the copy is made, from the list as it stands.
            PieceViewModel pieceVM = new PieceViewModel(GetNewPieceId(), this);
            List<IPiece> tmpListePiece = this.Pieces.ToList();
            pieceVM.Type = eTypePiece.Autre;
            tmpListePiece.Add(pieceVM);
            // Pieces is reassigned with a new list instance instead of being mutated, so anything
            // bound to it sees a new collection.
            Pieces = tmpListePiece;
            // The added room is passed with true. Removal passes null and false.
            NotifierChangementPiece(pieceVM, true);
            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }


        public void SupprimerPiece(IPiece pieceVM)
        {
            // Removal matches on Id, not on reference, and builds a new list without that room.
            Pieces = this.Pieces.Where(x => x.Id != pieceVM.Id).ToList();
            // Only common criteria are asked to drop the deleted room.
            foreach (var critereVM in Criteres.Values)
            {
                if (critereVM.EstCommun)
                {
                    critereVM.SupprimerPiece(pieceVM as PieceViewModel);
                }
            }

            NotifierChangementPiece(null, false);
            RaisePropertyChanged(() => Pieces);
            RaisePropertyChanged(() => Generalites_Indicateur);
        }

        #endregion

        #region GrilleControleOnglet

        /// <summary>
        /// Pour le fonctionnement de la grille de contrôle, voir #15264
        /// </summary>
        public ElementListeInt GC_Chambre_Selectionnee
        {
            get => _GC_Chambre_Selectionnee;
            set
            {
                if (_GC_Chambre_Selectionnee == value) return;
                SetProperty(ref _GC_Chambre_Selectionnee, value);
                // GrilleDeControle_LesCriteres is rebuilt on each read, so raising it here makes
                // the grid reload for the newly chosen room.
                RaisePropertyChanged(() => GrilleDeControle_LesCriteres);

            }
        }

        /// <summary>
        /// Liste des éléments des chambres pour combo box
        /// </summary>
        public List<ElementListeInt> GC_Chambres
        {
            get
            {
                // Only PieceViewModel instances get an entry. The label joins id and menu name,
                // for example room 3 named Chambre gives "3-Chambre".
                var tmpList = new List<ElementListeInt>();
                foreach (var x in this.Pieces.OfType<PieceViewModel>())
                {
                    tmpList.Add(new ElementListeInt() { Libelle = $"{x.Id}-{x.NomMenu}", Id = x.Id });
                }
                return tmpList;
            }
        }

        public ObservableCollection<IInfoCritere> GrilleDeControle_LesCriteres
        {
            get
            {
                // A loading dialog is shown while the list is built and is disposed when the using
                // block ends, including on return.
                using (var notiff = UserDialogs.Instance.Loading("Chargement"))
                {
                    notiff.Show();

                    var list = new List<IInfoCritere>();
                    var tmpListePieces = this._pieces;
                    // A null selection or an Id of 0 or less means all rooms. Otherwise only the
                    // room with that Id is kept.
                    if ((GC_Chambre_Selectionnee != null) && (GC_Chambre_Selectionnee.Id > 0))
                    {
                        tmpListePieces = this._pieces.Where(x => x.Id == GC_Chambre_Selectionnee.Id).ToList();
                    }
                    foreach (var piece in tmpListePieces)
                    {
                        // Rooms keep their list order, and the criteria of each room are sorted by
                        // Numero.
                        foreach (IInfoCritere info in GetCriteres(piece).OrderBy(x => x.Numero))
                        {
                            if (!info.Resultat.HasValue)
                            {
                                // Criteria with no result are set to false on the criterion object
                                // itself, so reading this property changes visit data.
                                info.Resultat = false;
                            }
                            list.Add(info);
                        }
                    }
                    // A fresh collection is returned on each read, never a cached one.
                    return new ObservableCollection<IInfoCritere>(list);
                }
            }
        }


        public IMvxCommand EditerAnnexeGrilleControleCommand
        {
            get
            {
                return new MvxCommand(() => OnEditerAnnexeGrilleControle());
            }
        }

        private async Task OnEditerAnnexeGrilleControle()
        {
            // Reading GrilleDeControle_LesCriteres here rebuilds the whole list and shows the
            // loading dialog just to test for emptiness.
            if (GrilleDeControle_LesCriteres.Count() == 0)
            {
                UserDialogsExtensions.Toast("Le tableau est vide", UserDialogsExtensions.eToastType.Information);
                return;
            }
            // Appel de l'api pour récupérer le pdf   

            await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/GrilleControleCHRPDF").UriCombine(this.VisiteViewModel.Visite.VisiteID.ToString()));

        }

        #endregion

        #region CommonLesPiece
        /// <summary>
        /// Le nom du proprietaire à afficher dans ressource CircularImage
        /// </summary>
        public string NomProprietaire { get => Meuble?.Proprietaire?.ContPrenom + " " + Meuble?.Proprietaire?.ContNom; }

        /// <summary>
        /// Missing parts concatenate as empty strings but the separators stay. With every field
        /// null the result is "  -  ".
        /// </summary>
        public string Adresse { get => Meuble?.MeubAdresse1 + " " + Meuble?.MeubAdresse2 + " - " + Meuble?.MeubCodePostal + " " + Meuble?.Commune?.CommNom; }

        public string DateVisite
        {
            get
            {
                // An empty string stands for no date, which keeps the binding non-null.
                if (this.VisiteViewModel.Visite.VisiDate != null)
                {
                    return this.VisiteViewModel.Visite.VisiDate.Value.ToString("dd/MM/yyyy");
                }
                else
                {
                    return "";
                }

            }
            set
            {
                // Input is parsed with French culture, so day-first text such as 03/04 reads as 3
                // April.
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
                DateTime dt;
                // Text that cannot be parsed is ignored and leaves the stored date unchanged.
                if (DateTime.TryParse(value, provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    // Entering a valid date moves the visit to EnCours unless it is already
                    // Termine.
                    if (!SuiviAdmin_EtatEstTermine)
                    {
                        SuiviAdmin_EtatEstEnCours = true;
                    }
                    this.VisiteViewModel.Visite.VisiDate = dt;
                    RaisePropertyChanged(() => DateVisite);
                }
            }
        }


        public IMvxCommand GeneraliteOngletClickCommand
        {
            get
            {
                return new MvxCommand(GeneraliteOngletClick);
            }
        }

        /// <summary>
        /// This handler is async void, so the command returns before the confirmation finishes. The
        /// visibility flag is set afterwards.
        /// </summary>
        private async void GeneraliteOngletClick()
        {
            await ConfirmNavigationOnglet();
            IsGeneraliteVisible = true;
        }

        public IMvxCommand LesPiecesOngletClickCommand
        {
            get
            {
                return new MvxCommand(LesPiecesOngletClick);
            }
        }

        private async void LesPiecesOngletClick()
        {
            await ConfirmNavigationOnglet();
            IsLesPiecesVisible = true;
            // When rooms exist, the first one is selected through its own command, so the rooms
            // tab opens on a room.
            if (_pieces.Any())
            {
                var defaultItem = this._pieces.ElementAt(0) as PieceViewModel;
                defaultItem.SelectOngletPieceAInspecterCommand.Execute(null);
            }
        }

        public IMvxCommand LesEspacesCommunOngletClickCommand
        {
            get
            {
                return new MvxCommand(LesEspacesCommunOngletClick);
            }
        }

        private async void LesEspacesCommunOngletClick()
        {
            await ConfirmNavigationOnglet();
            IsLesEspacesCommunVisible = true;
        }

        public IMvxCommand GrilleDeControleClickCommand
        {
            get
            {
                return new MvxCommand(GrilleDeControleClick);
            }
        }

        private async void GrilleDeControleClick()
        {
            await ConfirmNavigationOnglet();

            // Ici le rafraichissement des données se baisaient sur _grilleDeControle_LesCriteres dont
            // on avait fait un object indépendant (voir en bas GrilleDeControle_LesCriteres).
            // Problème : il ne prenait pas en comte les rafraichissements
            // De plus la collection _grilleDeControle_LesCriteres n'existait pas, il à fallu se baser sur toutes les pieces pour reconstituer.
            await RaisePropertyChanged(() => GrilleDeControle_LesCriteres);
            // The tab is shown only after the criteria list has been re-announced.
            IsGrilleDeControleVisible = true;
        }

        public string NomMenuGeneralites
        {
            get
            {
                // Full label above 1000 units of width, otherwise a single letter. At exactly 1000
                // the short form "G" is used. The two menu names below follow the same threshold.
                const int xlargeDesktopScreensMinWidth = 1000;
                if (widthView > xlargeDesktopScreensMinWidth)
                {
                    return "Généralités";
                }
                return "G";
            }
        }

        public string NomMenuPieces
        {
            get
            {
                // Same threshold as NomMenuGeneralites.
                const int xlargeDesktopScreensMinWidth = 1000;
                if (widthView > xlargeDesktopScreensMinWidth)
                {
                    return "Pièces";
                }
                return "P";
            }
        }
        public string NomMenuEspacesCommun
        {
            get
            {
                // Same threshold as NomMenuGeneralites.
                const int xlargeDesktopScreensMinWidth = 1000;
                if (widthView > xlargeDesktopScreensMinWidth)
                {
                    return "Espaces communs";
                }
                return "E";
            }
        }


        public PieceViewModel PieceSelectionnee
        {
            get => _PieceSelectionnee;

            set
            {
                if (_PieceSelectionnee == value) return;
                SetProperty(ref _PieceSelectionnee, value);
            }
        }

        public bool Pieces_Indicateur
        {
            get
            {
                List<IPiece> pieces = this.Pieces;
                // With no rooms the indicator is false.
                bool indicateurValide = pieces.Any();

                // Each room must have all its chapters complete, and the loop stops at the first
                // room that fails. A null room, or one with no chapter list, keeps the value from
                // the previous room. An empty chapter list counts as complete.
                foreach (PieceViewModel p in pieces)
                {
                    // Vérifier si les C du C de la Pièce sont complet
                    if (p != null && p.ListeChapitres != null)
                    {
                        indicateurValide = p.ListeChapitres.All(x => x.EstComplet);
                    }
                    if (!indicateurValide) break;
                };
                return indicateurValide;
            }
        }

        #endregion LesPiecesOnglet

        
        #region Général

        public void SelectOngletPieceAInspecter(IPiece pieceViewModel)
        {
            // Only the room equal by reference to the argument is flagged as selected, and all
            // others are cleared.
            _pieces.ForEach(x => (x as PieceViewModel).IsPieceAInspecterSelected = (x) == pieceViewModel);
          
            // PieceSelectionnee becomes null if the argument is not a PieceViewModel.
            PieceSelectionnee = pieceViewModel as PieceViewModel;
            ResetScroll();
        }

        public void ResetScroll()
        {
            // The view supplies ResetScrollView. The returned Task is not awaited, and nothing
            // happens when no delegate is set.
            if (ResetScrollView != null) ResetScrollView();
        }

        public Func<Task> ResetScrollView { get; set; }
        #endregion

        #region Général ONGLETS
        /// <summary>
        /// The three status booleans act as one radio group. Setting one true changes the status
        /// only if it differs. Setting false is ignored, so unchecking a button never clears the
        /// status.
        /// </summary>
        public bool SuiviAdmin_EtatEstAFaire
        {
            get
            {
                return this.VisiteViewModel.Visite.VisiStatut == eStatutVisite.AFaire;
            }
            set
            {
                if (value && this.VisiteViewModel.Visite.VisiStatut != eStatutVisite.AFaire)
                {
                    ModifierEtat(eStatutVisite.AFaire);
                }
            }
        }

        public bool SuiviAdmin_EtatEstEnCours
        {
            get
            {
                return this.VisiteViewModel.Visite.VisiStatut == eStatutVisite.EnCours;
            }
            set
            {
                if (value && this.VisiteViewModel.Visite.VisiStatut != eStatutVisite.EnCours)
                {
                    ModifierEtat(eStatutVisite.EnCours);
                }
            }
        }

        public bool SuiviAdmin_EtatEstTermine
        {
            get
            {
                return this.VisiteViewModel.Visite.VisiStatut == eStatutVisite.Termine;
            }
            set
            {
                if (value && this.VisiteViewModel.Visite.VisiStatut != eStatutVisite.Termine)
                {
                    ModifierEtat(eStatutVisite.Termine);
                }
            }
        }

        private async void ModifierEtat(eStatutVisite? statut)
        {
            // Leaving Termine needs confirmation. On refusal, all three buttons are re-raised so
            // the UI snaps back to the stored status, and nothing is written.
            if (statut != eStatutVisite.Termine && SuiviAdmin_EtatEstTermine)
            {
                var result = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de l'état Terminé");
                if (!result)
                {
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
                    return;
                }
            }
            // Chaque appel à cette fonction ne modifie qu'un radio bouton   
            this.VisiteViewModel.Visite.VisiStatut = statut;
            await RaisePropertyChanged(() => EstModifiable); // pour détection si le d'inspection passe bien à "Terminer"
            await RaisePropertyChanged(() => SuiviAdmin_NumeroDossier); // pour détection si le numéro de folio est bien visible si l'éxpert opens en mode Commission
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
            // Pieces are notified with null and false, as on removal, so room-dependent state
            // refreshes after a status change.
            NotifierChangementPiece(null, false);
            await RaisePropertyChangedWithTrace(() => FormulaireOK);
        }

        private void UpdateVersions()
        {
            // Does nothing when Versions is null. Otherwise each version refreshes its own
            // bindings.
            ObservableCollection<ElementListeVersionCHRViewModel> versions = Versions;
            if (versions == null)
                return;

            versions.ForEach(v => v.ActualiserPropertyChanged());
        }

        private async void ModifierReponseCommission(eReponseCommission? reponse)
        {
            // Chaque appel à cette fonction ne modifie qu'un radio bouton   
            this.VisiteViewModel.Visite.VisiReponseCommission = reponse;
            await RaisePropertyChanged(() => SuiviAdmin_ReponseCommissionFavorable);
            await RaisePropertyChanged(() => SuiviAdmin_ReponseCommissionDefavorable);
            await RaisePropertyChanged(() => EstVersionFinaleSansReponseCommission);
            UpdateVersions();
            // Si on met par exemple une réponse commission alors que l'état est "A faire", on passe en terminé
            if (reponse != null)
            {
                // Any non-null answer forces Termine. ModifierEtat is async void and is not
                // awaited. If the visit is already Termine, no confirmation is shown and the
                // buttons are just re-raised.
                ModifierEtat(eStatutVisite.Termine);
            }
        }


        public List<ComboBoxHelper.ElementListeTechnicien> SuiviAdmin_ListeTechniciens
        {
            get => _SuiviAdmin_ListeTechniciens;
            set
            {
                if (_SuiviAdmin_ListeTechniciens == value) return;
                SetProperty(ref _SuiviAdmin_ListeTechniciens, value);
            }
        }

        public ComboBoxHelper.ElementListeTechnicien SuiviAdmin_TechnicienSelectionne
        {
            get
            {
                if (SuiviAdmin_ListeTechniciens != null)
                {
                    // Null when the list is not loaded or when no technician matches the visit's
                    // UtilisateurID.
                    return SuiviAdmin_ListeTechniciens.FirstOrDefault(x => x.TechnicienId == this.VisiteViewModel.Visite.UtilisateurID);
                }
                return null;
            }
            set
            {
                // Null selections and reselecting the current technician are ignored. Only a real
                // change writes UtilisateurID and refreshes IsRequiredTechnicienSet and
                // FormulaireOK.
                if (value != null)
                {
                    if (this.VisiteViewModel.Visite.UtilisateurID != value.TechnicienId)
                    {
                        this.VisiteViewModel.Visite.UtilisateurID = value.TechnicienId;
                        SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                        RaisePropertyChanged(() => IsRequiredTechnicienSet);
                        RaisePropertyChangedWithTrace(() => FormulaireOK);
                    }
                }
            }
        }


        public int? SuiviAdmin_CapaciteDemande
        {
            get
            {
                return this.VisiteViewModel.Visite.VisiCapaciteDemandee;
            }
            set
            {
                // Notifications are raised only when the value actually changes, and FormulaireOK
                // is re-evaluated first.
                if (this.VisiteViewModel.Visite.VisiCapaciteDemandee != value)
                {
                    this.VisiteViewModel.Visite.VisiCapaciteDemandee = value;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                    RaisePropertyChanged(() => SuiviAdmin_CapaciteDemande);
                }
            }
        }

        public string SuiviAdmin_NumeroDossier
        {
            get
            {
                return this.VisiteViewModel.Visite.VisiNumeroDossier;
            }
            set
            {
                // Only a different value is written. The traced notification lets dependent
                // bindings such as the commission view reread the number.
                if (this.VisiteViewModel.Visite.VisiNumeroDossier != value)
                {
                    this.VisiteViewModel.Visite.VisiNumeroDossier = value;
                    RaisePropertyChangedWithTrace(() => SuiviAdmin_NumeroDossier);
                }
            }
        }


        public bool SuiviAdmin_ReponseCommissionFavorable
        {
            get
            {
                return this.VisiteViewModel.Visite.VisiReponseCommission == eReponseCommission.Favorable;
            }
            set
            {
                // Same radio pattern as the status: true selects the answer through
                // ModifierReponseCommission, and false is ignored.
                if (value && this.VisiteViewModel.Visite.VisiReponseCommission != eReponseCommission.Favorable)
                {
                    ModifierReponseCommission(eReponseCommission.Favorable);
                }
            }
        }

        public bool SuiviAdmin_ReponseCommissionDefavorable
        {
            get
            {
                return this.VisiteViewModel.Visite.VisiReponseCommission == eReponseCommission.Defavorable;
            }
            set
            {
                // Same radio pattern as SuiviAdmin_ReponseCommissionFavorable.
                if (value && this.VisiteViewModel.Visite.VisiReponseCommission != eReponseCommission.Defavorable)
                {
                    ModifierReponseCommission(eReponseCommission.Defavorable);
                }
            }
        }

        public string SuiviAdmin_DateEnvoiCommission
        {
            get
            {
                if (this.VisiteViewModel.Visite.VisiDateEnvoiCommission != null)
                {
                    return this.VisiteViewModel.Visite.VisiDateEnvoiCommission.Value.ToString("dd/MM/yyyy");
                }
                else
                {
                    return "";
                }

            }
            set
            {
                // Parsed with French culture. Invalid text leaves the date unchanged, and unlike
                // DateVisite no change notification is raised and the status is untouched.
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
                DateTime dt;
                if (DateTime.TryParse(value, provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    this.VisiteViewModel.Visite.VisiDateEnvoiCommission = dt;
                }
            }
        }

        public string SuiviAdmin_DateValidationCommission
        {
            get
            {
                if (this.VisiteViewModel.Visite.VisiDateValidationCommission != null)
                {
                    return this.VisiteViewModel.Visite.VisiDateValidationCommission.Value.ToString("dd/MM/yyyy");
                }
                else
                {
                    return "";
                }

            }
            set
            {
                // Same parsing rules as SuiviAdmin_DateEnvoiCommission: French culture, invalid
                // text ignored, no notification raised.
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("fr-FR");
                DateTime dt;
                if (DateTime.TryParse(value, provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    this.VisiteViewModel.Visite.VisiDateValidationCommission = dt;
                }
            }
        }
        #endregion

    }
}
