/*
 * Backs a visit result screen and the criterion view models it shows. Tab handlers ask for
 * navigation confirmation before showing a panel. The admin tracking properties read and write
 * fields of VisiteViewModel.Visite directly. Status changes go through ModifierEtat, which may ask
 * the user before leaving Terminé and then raises the dependent notifications. A commission
 * response also routes through ModifierEtat. Combo criteria build their choice list from
 * label/value tuples and report each change to their parent, and the common criteria recompute
 * their own value or result from all their child criteria.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Data;
using MauiPopup;
using Syncfusion.Maui.Inputs;
using System.Globalization;
using Jalvoto.Glam.Mobile.Core.Attributes;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;


namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
    {

        #region Lot1

        #region LesEspacesCommun

        /// <summary>
        /// The panel becomes visible only after ConfirmNavigationOnglet completes; the work runs
        /// inside SafeExecuteAsync, tagged with this method's name.
        /// </summary>
        private Task LesEspacesCommunOngletClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();

                IsLesEspacesCommunVisible = true;
            }, nameof(LesEspacesCommunOngletClickAsync));
        }
                                
        #endregion
               

        /// <summary>
        /// Each read of the getter builds a new MvxAsyncCommand around the same handler.
        /// </summary>
        public IMvxCommand GrilleDeControleClickCommand
        {
            get
            {
                return new MvxAsyncCommand(GrilleDeControleClickAsync);
            }
        }
        /// <summary>
        /// Notifies GrilleDeControle_LesCriteres before setting IsGrilleDeControleVisible, so
        /// bindings read the criteria list before the grid is shown.
        /// </summary>
        private Task GrilleDeControleClickAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ConfirmNavigationOnglet();

                await RaisePropertyChanged(() => GrilleDeControle_LesCriteres);

                IsGrilleDeControleVisible = true;
            }, nameof(GrilleDeControleClickAsync));
        }

        #endregion

        /// <summary>
        /// Labels shorten to one letter unless widthView is strictly above 1000: a width of 1200
        /// gives "Généralités", while 1000 or 800 gives "G".
        /// </summary>
        public string NomMenuGeneralites => widthView > 1000 ? "Généralités" : "G";
        public string NomMenuPieces => widthView > 1000 ? "Pièces" : "P";
        public string NomMenuEspacesCommun => widthView > 1000 ? "Espaces communs" : "E";

        /// <summary>
        /// SetProperty runs only when the new piece is a different reference, so reassigning the
        /// same piece raises no notification.
        /// </summary>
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

        /// <summary>
        /// True only when at least one piece exists and every piece that has a chapter list has all
        /// chapters complete. An empty list gives false. A piece with a null list keeps the
        /// previous result, and an empty chapter list counts as complete. Example: two pieces, the
        /// first complete and the second with one incomplete chapter, give false and the loop stops
        /// there. Each entry must be a PieceViewModel or null for the foreach cast to succeed.
        /// </summary>
        public bool Pieces_Indicateur
        {
            get
            {
                List<IPiece> pieces = Pieces;
                bool result = pieces.Any();
                foreach (PieceViewModel item in pieces)
                {
                    if (item != null && item.ListeChapitres != null)
                    {
                        result = item.ListeChapitres.All((ChapitreViewModel x) => x.EstComplet);
                    }
                    if (!result)
                    {
                        break;
                    }
                }
                return result;
            }
        }

        public void SelectOngletPieceAInspecter(Jalvoto.Glam.Moteur.IPiece pieceViewModel)
        {
            // Marks only the piece that is the same reference as the argument and clears the flag
            // on all others. The null-forgiving cast requires every entry of _pieces to be a
            // PieceViewModel.
            this._pieces.ForEach((Jalvoto.Glam.Moteur.IPiece x) => (x as PieceViewModel)!.IsPieceAInspecterSelected = (x == pieceViewModel));
            PieceSelectionnee = (pieceViewModel as PieceViewModel);
            ResetScroll();
        }

        /// <summary>
        /// Does nothing if the view has not supplied ResetScrollView. The returned Task is not
        /// awaited, so this method returns before scrolling completes.
        /// </summary>
        public void ResetScroll()
        {
            if (ResetScrollView != null)
            {
                ResetScrollView();
            }
        }

        public Func<Task>? ResetScrollView { get; set; }

        #region Suivi

        /// <summary>
        /// Moving away from Terminé, including to a null status, first asks for confirmation. On
        /// refusal the three status flags are re-notified so bound selectors snap back to the
        /// unchanged status, and nothing is written.
        /// </summary>
        private async Task ModifierEtat(eStatutVisite? statut)
        {
            // Confirmation si l'état était terminé et on le modifie
            if (statut != eStatutVisite.Termine && SuiviAdmin_EtatEstTermine == true)
            {
                if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de l'état Terminé") == false)
                {
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
                    await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);
                    return;
                }
            }

            // After the status is written, everything that depends on it is notified: editability,
            // dossier number, the three flags, the pieces, and finally FormulaireOK.
            VisiteViewModel.Visite.VisiStatut = statut;            


            await RaisePropertyChanged(() => EstModifiable);

            await RaisePropertyChanged(() => SuiviAdmin_NumeroDossier);

            await RaisePropertyChanged(() => SuiviAdmin_EtatEstAFaire);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstEnCours);
            await RaisePropertyChanged(() => SuiviAdmin_EtatEstTermine);

            NotifierChangementPiece(null,false);

            await RaisePropertyChangedWithTrace(() => FormulaireOK);

        }

        /// <summary>
        /// The null-conditional call makes this a no-op when Versions is null; otherwise each
        /// version refreshes its own bindings.
        /// </summary>
        private void UpdateVersions()
        {
            Versions?.ForEach((ElementListeVersionCHRViewModel v) => v.ActualiserPropertyChanged());
        }

        /// <summary>
        /// The response is stored and notified before the status change. Any non-null response then
        /// forces Terminé, which never triggers the confirmation because the target is Terminé
        /// itself. A null response leaves the status as it is.
        /// </summary>
        private async Task ModifierReponseCommission(eReponseCommission? reponse)
        {
            VisiteViewModel.Visite.VisiReponseCommission = reponse;
            await RaisePropertyChanged(() => SuiviAdmin_ReponseCommissionFavorable);
            await RaisePropertyChanged(() => SuiviAdmin_ReponseCommissionDefavorable);
            await RaisePropertyChanged(() => EstVersionFinaleSansReponseCommission);

            UpdateVersions();

            if (reponse != null)
            {
                await ModifierEtat(eStatutVisite.Termine);
            }
        }

        /// <summary>
        /// The three status properties act like a radio group: only a true value that differs from
        /// the current status calls ModifierEtat, and false is ignored. The task is not awaited, so
        /// the setter returns before any confirmation dialog is answered.
        /// </summary>
        public bool SuiviAdmin_EtatEstAFaire
        {
            get
            {
                return VisiteViewModel.Visite.VisiStatut == eStatutVisite.AFaire;
            }
            set
            {
                if (value == true && VisiteViewModel.Visite.VisiStatut != eStatutVisite.AFaire)
                {
                    ModifierEtat(eStatutVisite.AFaire);
                }
            }
        }

        public bool SuiviAdmin_EtatEstEnCours
        {
            get
            {
                return VisiteViewModel.Visite.VisiStatut == eStatutVisite.EnCours;
            }
            set
            {
                if (value == true && VisiteViewModel.Visite.VisiStatut != eStatutVisite.EnCours)
                {
                    ModifierEtat(eStatutVisite.EnCours);
                }
            }
        }

        public bool SuiviAdmin_EtatEstTermine
        {
            get
            {
                return VisiteViewModel.Visite.VisiStatut == eStatutVisite.Termine;
            }
            set
            {
                if (value == true && VisiteViewModel.Visite.VisiStatut != eStatutVisite.Termine)
                {
                    ModifierEtat(eStatutVisite.Termine);
                }
            }
        }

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

        /// <summary>
        /// The getter looks up the list entry whose TechnicienId matches the visit's UtilisateurID.
        /// It returns null when the list is null or has no match, so the backing field written
        /// below is not what the getter returns.
        /// </summary>
        public ComboBoxHelper.ElementListeTechnicien SuiviAdmin_TechnicienSelectionne
        {
            get
            {
                if (SuiviAdmin_ListeTechniciens != null)
                {
                    return SuiviAdmin_ListeTechniciens.FirstOrDefault(x => x.TechnicienId == VisiteViewModel.Visite.UtilisateurID);
                }
                return null;
            }
            set
            {
                // Null or an already-assigned technician is ignored. Otherwise the ID is written
                // to the visit and the required-technician flag and FormulaireOK are re-evaluated.
                if (value != null && VisiteViewModel.Visite.UtilisateurID != value.TechnicienId)
                {
                    VisiteViewModel.Visite.UtilisateurID = value.TechnicienId;                                   
                    
                    SetProperty(ref _SuiviAdmin_TechnicienSelectionne, value);
                    RaisePropertyChanged(() => IsRequiredTechnicienSet);
                    RaisePropertyChangedWithTrace(() => FormulaireOK);
                }
            }
        }

        /// <summary>
        /// Null is an accepted value. FormulaireOK is re-evaluated before the property itself is
        /// notified.
        /// </summary>
        public int? SuiviAdmin_CapaciteDemande
        {
            get
            {
                return VisiteViewModel.Visite.VisiCapaciteDemandee;
            }
            set
            {
                if (VisiteViewModel.Visite.VisiCapaciteDemandee != value)
                {
                    VisiteViewModel.Visite.VisiCapaciteDemandee = value;
                    RaisePropertyChangedWithTrace(() => FormulaireOK);                    
                    RaisePropertyChanged(() => SuiviAdmin_CapaciteDemande);
                }
            }
        }

        /// <summary>
        /// Writes straight to the visit and notifies only when the text actually differs.
        /// </summary>
        public string SuiviAdmin_NumeroDossier
        {
            get
            {
                return VisiteViewModel.Visite.VisiNumeroDossier;
            }
            set
            {
                if (VisiteViewModel.Visite.VisiNumeroDossier != value)
                {
                    VisiteViewModel.Visite.VisiNumeroDossier = value;                                                              
                    RaisePropertyChangedWithTrace(() => SuiviAdmin_NumeroDossier);
                }
            }
        }

        /// <summary>
        /// Like the status flags, only a true value that changes the response has an effect.
        /// ModifierReponseCommission is started without being awaited.
        /// </summary>
        public bool SuiviAdmin_ReponseCommissionFavorable
        {
            get
            {
                return VisiteViewModel.Visite.VisiReponseCommission == eReponseCommission.Favorable;
            }
            set
            {
                if (value == true && VisiteViewModel.Visite.VisiReponseCommission != eReponseCommission.Favorable)
                {
                    ModifierReponseCommission(eReponseCommission.Favorable);
                }
            }
        }

        public bool SuiviAdmin_ReponseCommissionDefavorable
        {
            get
            {
                return VisiteViewModel.Visite.VisiReponseCommission == eReponseCommission.Defavorable;
            }
            set
            {
                if (value == true && VisiteViewModel.Visite.VisiReponseCommission != eReponseCommission.Defavorable)
                {
                    ModifierReponseCommission(eReponseCommission.Defavorable);
                }
            }
        }

        /// <summary>
        /// The getter formats day/month/year and gives an empty string when there is no date. The
        /// setter parses day-first French text. Empty or unparsable text leaves the stored date
        /// unchanged, so the date cannot be cleared through this property, and no change
        /// notification is raised.
        /// </summary>
        public string SuiviAdmin_DateEnvoiCommission
        {
            get
            {
                return VisiteViewModel.Visite.VisiDateEnvoiCommission.HasValue ? VisiteViewModel.Visite.VisiDateEnvoiCommission.Value.ToString("dd/MM/yyyy") : "";
            }
            set
            {
                var culture = new CultureInfo("fr-FR");

                if (DateTime.TryParse(value, culture, DateTimeStyles.None, out var result))
                    VisiteViewModel.Visite.VisiDateEnvoiCommission = result;
            }
        }

        /// <summary>
        /// Same parsing and formatting rules as the send date, applied to the validation date.
        /// </summary>
        public string SuiviAdmin_DateValidationCommission
        {
            get
            {
                return VisiteViewModel.Visite.VisiDateValidationCommission.HasValue ? VisiteViewModel.Visite.VisiDateValidationCommission.Value.ToString("dd/MM/yyyy") : "";
            }
            set
            {
                var culture = new CultureInfo("fr-FR");

                if (DateTime.TryParse(value, culture, DateTimeStyles.None, out var result))
                    VisiteViewModel.Visite.VisiDateValidationCommission = result;
            }
        }

        #endregion

    }

    #region ComboBox

    /// <summary>
    /// One entry of a criterion combo: the displayed label and the numeric value that selecting it
    /// assigns.
    /// </summary>
    public class ElementComboBoxCritereViewModel
    {
        public string Libelle { get; set; }
        public double Value { get; set; }
    }

    /// <summary>
    /// Criterion whose float value is picked from a fixed list of label/value tuples given at
    /// construction.
    /// </summary>
    public class CritereComboViewModel : CritereViewModel<float>
    {
        public CritereComboViewModel(int numero, IResultat resultat, List<Tuple<string, float>> valeurs) : base(numero, resultat)
        {
            _valeurs = valeurs;
        }

        /// <summary>
        /// The clone shares the same tuple list reference and copies the display and completion
        /// flags.
        /// </summary>
        public override CritereViewModel DoClone()
        {
            return new CritereComboViewModel(Numero, ResultatViewModel, LesValeurs)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion,                
            };
        }

        /// <summary>
        /// Runs the base handling first, then lets the parent common criterion recompute from all
        /// of its children.
        /// </summary>
        public override void OnValeurChanged()
        {
            base.OnValeurChanged();

            if (Parent != null)
            {
                //Contiendra la commposante commune qui elle même notifiera le modèle pour changement valeurs et/ou resultat !
                Parent.OnSousValeurChanged();
            }
        }

        public override void OnSousValeurChanged()
        {
            base.OnSousValeurChanged();
            //Permet ainsi au modèle de notifier les changements du resultat de la composante !
        }

        private List<ElementComboBoxCritereViewModel> _ListeElementComboBoxCritereViewModel;
        /// <summary>
        /// Built lazily from LesValeurs, converting each float to double. The list is rebuilt
        /// whenever it is null or empty, so an empty LesValeurs produces a new empty list on every
        /// read.
        /// </summary>
        public List<ElementComboBoxCritereViewModel> ListeElementComboBoxCritereViewModel
        {
            get
            {
                if (_ListeElementComboBoxCritereViewModel == null || _ListeElementComboBoxCritereViewModel.Count == 0)
                {
                    _ListeElementComboBoxCritereViewModel = new List<ElementComboBoxCritereViewModel>();
                    LesValeurs.ForEach(x => _ListeElementComboBoxCritereViewModel.Add(new ElementComboBoxCritereViewModel() { Libelle = x.Item1, Value = x.Item2 }));
                }

                return _ListeElementComboBoxCritereViewModel;
            }
        }

        private ElementComboBoxCritereViewModel _ElementComboBoxCritereViewModelSelectionne;
        public ElementComboBoxCritereViewModel ElementComboBoxCritereViewModelSelectionne
        {
            get
            {
                return _ElementComboBoxCritereViewModelSelectionne;
            }
            // Valeur is assigned before the selection is stored and notified. Selecting null
            // clears the selection but keeps the current Valeur.
            set
            {
                if (_ElementComboBoxCritereViewModelSelectionne != value)
                {
                    if (value != null)
                        Valeur = (float)value.Value;
                    SetProperty(ref _ElementComboBoxCritereViewModelSelectionne, value);
                }
            }
        }

        private List<Tuple<string, float>> _valeurs;
        public List<Tuple<string, float>> LesValeurs
        {
            get
            {
                return _valeurs;
            }
        }

        public override string ValeurAsString
        {
            // Formats with the invariant culture, so 2.5 becomes "2.5" on any device.
            get => Valeur == null ? string.Empty : Valeur.Value.ToString(CultureInfo.InvariantCulture);
            set
            {
                base.ValeurAsString = value;

                if (!string.IsNullOrEmpty(value))
                {
                    // The text is parsed with the invariant culture the getter writes, so "1.5"
                    // reads back as 1.5 whatever the device language. Empty or
                    // unparsable text leaves Valeur unchanged, although the base value has already
                    // been set.
                    if (float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var resultat))
                    {
                        Valeur = resultat;
                        // The match compares doubles widened from floats on both sides, so "0.1"
                        // finds the entry built from 0.1f. With no matching entry the selection
                        // becomes null while the parsed Valeur stays. A match re-assigns the same
                        // Valeur through the selection setter.
                        ElementComboBoxCritereViewModelSelectionne = ListeElementComboBoxCritereViewModel.FirstOrDefault(x => x.Value == (double?)Valeur);
                    }
                }
            }
        }
    }

    #endregion

    #region Mode commun

    #region EtatProprete

    /// <summary>
    /// Common criterion grouping cleanliness sub-criteria; its model is a new cleanliness criterion
    /// with the same number and result owner.
    /// </summary>
    public class CritereCommunEtatPropreteViewModel : CritereCommunViewModel<double, CritereEtatPropreteViewModel>
    {
        public CritereCommunEtatPropreteViewModel(int numero, IResultat resultat) : base(numero, resultat, new CritereEtatPropreteViewModel(numero, resultat)) { }

        /// <summary>
        /// Each child criterion is cloned individually, so the copy does not share children with
        /// the original.
        /// </summary>
        public override CritereViewModel DoClone()
        {
            return new CritereCommunEtatPropreteViewModel(Numero, ResultatViewModel)
            {                
                Criteres = Criteres.Select(x => (CritereEtatPropreteViewModel)x.Clone()).ToList(),
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion,
            };
        }

        /// <summary>
        /// Replaces Valeur with the composite computed from the current child criteria. Unlike the
        /// combo variant, it does not call the base handler.
        /// </summary>
        public override void OnSousValeurChanged()
        {
            var o = GetCriteres();
            CritereViewModel<double>[] res = o;
            Valeur = CritereCompositeEtatPropreteViewModel.CalculerValeurComposite(res);
        }                     

    }

    #endregion

    #region Note

    /// <summary>
    /// Common criterion grouping note sub-criteria around a model supplied by the caller.
    /// </summary>
    public class CritereCommunNoteViewModel : CritereCommunViewModel<double, CritereNoteViewModel>
    {
        public CritereCommunNoteViewModel(int numero, IResultat resultat, CritereNoteViewModel modele) : base(numero, resultat, modele) { }

        /// <summary>
        /// The clone reuses the same model instance but clones every child.
        /// </summary>
        public override CritereViewModel DoClone()
        {
            return new CritereCommunNoteViewModel(Numero, ResultatViewModel, Modele)
            {                
                Criteres = Criteres.Select(x => (CritereNoteViewModel)x.Clone()).ToList(),
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion,
            };
        }

        /// <summary>
        /// The composite is computed from the integer-valued children and stored as this
        /// criterion's double Valeur.
        /// </summary>
        public override void OnSousValeurChanged()
        {
            var o = GetCriteres();
            CritereViewModel<int>[] res = o;
            Valeur = CritereCompositeNoteViewModel.CalculerValeurComposite(res);
        }                      

    }

    #endregion

    #region Combo

    /// <summary>
    /// Common criterion that yields a pass/fail result from its combo children instead of a numeric
    /// value.
    /// </summary>
    public class CritereCommunComboViewModel : CritereCommunViewModel<float, CritereComboViewModel>
    {
        /// <summary>
        /// When set, a child counts as validated only if its value is at least this threshold.
        /// Otherwise any non-null value counts.
        /// </summary>
        private float? _valeurMiniAValider;
        private int? NombreMiniAValider { get; set; }

        /// <summary>
        /// Defaults give AND mode with no minimum count and no threshold. The count is used only in
        /// AND mode.
        /// </summary>
        public CritereCommunComboViewModel(int numero, IResultat resultat, CritereComboViewModel modele, bool modeET = true, int? nombreMiniAValider = null, float? valeurMiniAValider = null) : base(numero, resultat, modele)
        {
            _modeET = modeET;
            _valeurMiniAValider = valeurMiniAValider;
            NombreMiniAValider = nombreMiniAValider;
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCommunComboViewModel(Numero, ResultatViewModel, Modele, _modeET, NombreMiniAValider, _valeurMiniAValider)
            {                
                Criteres = Criteres.Select(x => (CritereComboViewModel)x.Clone()).ToList(),
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion,
            };
        }

        /// <summary>
        /// Example with children valued 1, 3 and null and a threshold of 2: OR mode gives true; AND
        /// with no count gives false; AND with a minimum of 1 gives true, since one child passes;
        /// AND with a minimum of 2 gives false. A null value fails the threshold test because the
        /// lifted comparison returns false. With no children, OR gives false, plain AND gives true,
        /// and the count test passes only for a minimum of 0 or less.
        /// </summary>
        public override void OnSousValeurChanged()
        {
            List<CritereComboViewModel> criteres = GetCriteres().ToList();

            bool? newResultat;

            if (!_modeET)
            {
                newResultat = criteres.Any(x => _valeurMiniAValider.HasValue ? x.Valeur >= _valeurMiniAValider : x.Valeur.HasValue);
            }
            else
            {
                if (!NombreMiniAValider.HasValue)
                    newResultat = criteres.All(x => _valeurMiniAValider.HasValue ? x.Valeur >= _valeurMiniAValider : x.Valeur.HasValue);
                else
                    newResultat = criteres.Count(x => _valeurMiniAValider.HasValue ? x.Valeur >= _valeurMiniAValider : x.Valeur.HasValue) >= NombreMiniAValider;
            }

            // Every child receives the common result, so all combos show the group outcome rather
            // than their own.
            Resultat = newResultat;
            criteres.ForEach(x => x.Resultat = Resultat);

            // The base handlers run only after the children have been updated, so the
            // notifications they send reflect the new results.
            base.OnSousValeurChanged(); //Pour forcer le resultat des criteres intenrres
            base.OnValeurChanged(); //Pour notifier le changement de resultat !

        }
    }

    #endregion

    #endregion
}
