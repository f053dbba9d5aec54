/*
 * Defines the criterion view models behind the collective (CHR) visit result. There are combo
 * criteria that map labelled choices to float values, "common" criteria that copy a template
 * criterion once per piece and combine the per-piece values, and composites that average or vote
 * over child criteria. When a per-piece child changes, it calls its Parent's OnSousValeurChanged.
 * That recomputes the parent's Valeur or Resultat, often writes Resultat back onto each visible
 * child, and for yes/no criteria notifies ResultatViewModel. Visibility comes from
 * ResultatViewModel.PieceVisible, so children of hidden pieces drop out of every calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using System.Globalization;
using Omu.ValueInjecter;
using KellermanSoftware.CompareNetObjects;
using MvvmCross.Plugin.Json;
using Xamarin.Forms;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    /// <summary>
    /// Résultat collectif (CHR) des critères
    /// </summary>
    public partial class ResultatVisiteCHRViewModel
        : BaseViewModel<Visite>, IResultat
    {
    }

    /// <summary>
    /// Modèle et view model combo
    /// </summary>
    public class ElementComboBoxCritereViewModel
    {

        /// <summary>
        /// Retour de la checkBox
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// donnée surlaquelle on a cliqué
        /// </summary>
        public double Value { get; set; }
    }

    /// <summary>
    /// Modèle des critères combo - On prend un float
    /// </summary>
    public class CritereComboViewModel : CritereViewModel<float>
    {
        /// <summary>
        /// les valeurs
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="resultat"></param>
        /// <param name="valeurs"></param>
        public CritereComboViewModel(int numero, IResultat resultat, List<Tuple<string, float>> valeurs) 
            : base(numero, resultat)
        {
            // The list is kept by reference. LesValeurs and the lazily built combo items both read
            // from it.
            _valeurs = valeurs;
        }

        public override CritereViewModel DoClone()
        {
            // The clone gets the same values list object and copies only the display flags listed
            // below.
            return new CritereComboViewModel(Numero, ResultatViewModel, LesValeurs)
                       {
                           AfficherNumero = AfficherNumero,
                           CommentairesIndependant = CommentairesIndependant,
                           AfficherCouleurResultat = AfficherCouleurResultat,
                           ComprisCompletion = ComprisCompletion,
                       };
        }

        public override void OnValeurChanged()
        {
            base.OnValeurChanged();

            // Parent is assigned by CritereCommunViewModel, both on its template and on each
            // per-piece copy. This call makes the common criterion recompute whenever one piece's
            // combo changes.
            if (Parent != null)
            {
                Parent.OnSousValeurChanged();
            }
        }


        public override void OnSousValeurChanged()
        {
            base.OnSousValeurChanged();
        }

        /// <summary>
        /// Pairs of (label shown in the combo, value stored in Valeur).
        /// </summary>
        private List<Tuple<string, float>> _valeurs = null;
        /// <summary>
        /// Liste des valeurs de la combo
        /// </summary>
        public List<ElementComboBoxCritereViewModel> ListeElementComboBoxCritereViewModel
        {
            get
            {
                // The cache is rebuilt when it is null or empty. With an empty LesValeurs it stays
                // empty, so each read returns a new empty list.
                if (_ListeElementComboBoxCritereViewModel == null || _ListeElementComboBoxCritereViewModel.Count == 0)
                {
                    _ListeElementComboBoxCritereViewModel = new List<ElementComboBoxCritereViewModel>();
                    // Parser la liste des valeurs
                    LesValeurs.ForEach(x =>
                    {
                        // Item2 is widened from float to double. Widening is exact, so a later
                        // compare with the float Valeur still matches: 0.1f gives the same double
                        // on both sides.
                        _ListeElementComboBoxCritereViewModel.Add(new ElementComboBoxCritereViewModel()
                        {
                            Libelle = x.Item1,
                            Value = x.Item2
                        });
                    });

                }
                return _ListeElementComboBoxCritereViewModel;
            }
        }

        /// <summary>
        /// Lazily filled cache of the combo items, one per entry of LesValeurs, in the same order.
        /// </summary>
        private List<ElementComboBoxCritereViewModel> _ListeElementComboBoxCritereViewModel = null;
        /// <summary>
        /// Currently selected combo item, or null. It is compared by reference because the item
        /// class does not override Equals.
        /// </summary>
        private ElementComboBoxCritereViewModel _ElementComboBoxCritereViewModelSelectionne = null;
        /// <summary>
        /// Le List view modele à prendre en compte
        /// </summary>
        public ElementComboBoxCritereViewModel ElementComboBoxCritereViewModelSelectionne
        {
            get { return _ElementComboBoxCritereViewModelSelectionne; }
            set
            {
                // Only a different item reference goes further. A non-null item first pushes its
                // value, narrowed back to float, into Valeur, and then the selection is stored and
                // notified. Setting null clears the selection but leaves Valeur as it was.
                if (_ElementComboBoxCritereViewModelSelectionne != value)
                {
                    // On se charge de set la valeur du critère
                    if (value != null)
                        Valeur = ((float)value.Value);
                    SetProperty(ref _ElementComboBoxCritereViewModelSelectionne, value);
                }
            }
        }

        /// <summary>
        /// Renvoi les valeurs
        /// </summary>
        public List<Tuple<string, float>> LesValeurs
        {
            get
            {
                return _valeurs;
            }
        }

        public override string ValeurAsString
        {
            get 
            {
                // An unset value serialises to an empty string, not "0".
                if (!Valeur.HasValue)
                    return String.Empty;
                // Invariant culture keeps the decimal point as '.', so a value saved on one device
                // reads back the same on another.
                return Valeur.Value.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // The base setter is called first. An empty string, or one that does not parse,
                // leaves Valeur and the selection unchanged in this override.
                base.ValeurAsString = value;
                float d;
                // Thousands separators and exponents are accepted in invariant format, so
                // "1,000.5" parses to 1000.5 and "1e2" to 100.
                if (!String.IsNullOrEmpty(value) && float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                {
                    Valeur = d;
                    // The selection is restored by exact value match. If no item matches,
                    // FirstOrDefault gives null and the selection is cleared, while Valeur keeps
                    // the parsed number.
                    ElementComboBoxCritereViewModelSelectionne = ListeElementComboBoxCritereViewModel.FirstOrDefault(x => x.Value == Valeur);
                }
            }
        }
    }

    /// <summary>
    /// Modèle des critères communs - ETAT_PROPRETE
    /// </summary>
    public class CritereCommunEtatPropreteViewModel : CritereCommunViewModel<double, CritereEtatPropreteViewModel>
    {
        /// <summary>
        /// Critère commun Etat propreté
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="resultat"></param>
        public CritereCommunEtatPropreteViewModel(int numero, IResultat resultat)
            : base(numero, resultat, new CritereEtatPropreteViewModel(numero, resultat))
        {

        }

        public override CritereViewModel DoClone()
        {
            // Each per-piece child is deep-cloned. The template is not copied, because the
            // constructor builds a fresh one.
            return new CritereCommunEtatPropreteViewModel(Numero, ResultatViewModel) { Criteres = Criteres.Select(x => (CritereEtatPropreteViewModel)x.Clone()).ToList(), AfficherNumero = AfficherNumero, CommentairesIndependant = CommentairesIndependant, AfficherCouleurResultat = AfficherCouleurResultat, ComprisCompletion = ComprisCompletion };
        }

        public override void OnSousValeurChanged()
        {
            var criteres = GetCriteres();
            CritereViewModel<double>[] vmCritere = criteres;
            // The result is the rounded mean of the visible pieces' values, or null if any visible
            // piece has no value. For example 2.0, 3.0 and 3.5 give 8.5 / 3 = 2.83, which rounds
            // to 2.8.
            Valeur = CritereCompositeEtatPropreteViewModel.CalculerValeurComposite(vmCritere);
        }

    }

    /// <summary>
    /// Modèle des critères communs - NOTE
    /// </summary>
    public class CritereCommunNoteViewModel : CritereCommunViewModel<double, CritereNoteViewModel>
    {
        /// <summary>
        /// Critère commun Note
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="resultat"></param>
        /// <param name="modele"></param>
        public CritereCommunNoteViewModel(int numero, IResultat resultat, CritereNoteViewModel modele)
            : base(numero, resultat, modele)
        {
        }

        public override CritereViewModel DoClone()
        {
            // The template Modele is passed by reference, so the clone shares it with this
            // instance.
            return new CritereCommunNoteViewModel(Numero, ResultatViewModel,Modele) { Criteres = Criteres.Select(x => (CritereNoteViewModel)x.Clone()).ToList(), AfficherNumero = AfficherNumero, CommentairesIndependant = CommentairesIndependant, AfficherCouleurResultat = AfficherCouleurResultat, ComprisCompletion = ComprisCompletion };
        }

        public override void OnSousValeurChanged()
        {
            CritereViewModel<int>[] vmCritere = GetCriteres();
            // Integer notes are averaged as doubles and rounded to one decimal. For example 3, 4
            // and 4 give 11 / 3 = 3.67, which becomes 3.7. An empty set, or any missing note,
            // gives null.
            Valeur = CritereCompositeNoteViewModel.CalculerValeurComposite(vmCritere);
        }
    }

    /// <summary>
    /// Modèle des critères communs - Combo
    /// </summary>
    public class CritereCommunComboViewModel
        : CritereCommunViewModel<float, CritereComboViewModel> 
    {
        /// <summary>
        /// Optional threshold a child's value must reach to count as passing. When it is null, any
        /// child that has a value passes.
        /// </summary>
        private float? _valeurMiniAValider;

        /// <summary>
        /// _modeET and _nombreMiniAValider are inherited fields. modeET chooses between "all" (or
        /// "at least N" when a count is given) and "at least one".
        /// </summary>
        public CritereCommunComboViewModel(int numero, IResultat resultat, CritereComboViewModel modele, bool modeET = true, int? nombreMiniAValider = null, float? valeurMiniAValider = null)
            : base(numero, resultat, modele)
        {
            _modeET = modeET;
            _valeurMiniAValider = valeurMiniAValider;
            _nombreMiniAValider = nombreMiniAValider;
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCommunComboViewModel(Numero, ResultatViewModel, Modele, this._modeET, this._nombreMiniAValider, this._valeurMiniAValider) { Criteres = Criteres.Select(x => (CritereComboViewModel)x.Clone()).ToList(), AfficherNumero = AfficherNumero, CommentairesIndependant = CommentairesIndependant, AfficherCouleurResultat = AfficherCouleurResultat, ComprisCompletion = ComprisCompletion };
        }

        public override void OnSousValeurChanged()
        {
            // Only the children of visible pieces with a non-negative Id take part.
            var see = this.GetCriteres().ToList();

            //Si la seconde comparaison avec la valeur minimal a valider est nécessaire
            bool resultat1;

            if (_modeET)
            {
                if (!_nombreMiniAValider.HasValue)
                {
                    // Without a threshold a child passes when it has a value. With one, it passes
                    // when it has a value that is at least the threshold. All is true over an
                    // empty list, so with no visible pieces the result is true.
                    resultat1 = see.All(x => (!_valeurMiniAValider.HasValue ? x.Valeur.HasValue : x.Valeur.GetValueOrDefault() >= _valeurMiniAValider.GetValueOrDefault() && (x.Valeur.HasValue && _valeurMiniAValider.HasValue)));
                }
                else
                {
                    // With threshold 2 and values 3, 1 and null, only one child passes. The result
                    // is true when _nombreMiniAValider is 1 and false when it is 2.
                    var nbr = see.Count(x => (!_valeurMiniAValider.HasValue ? x.Valeur.HasValue : x.Valeur.GetValueOrDefault() >= _valeurMiniAValider.GetValueOrDefault() && (x.Valeur.HasValue && _valeurMiniAValider.HasValue)));
                    resultat1 = nbr >= _nombreMiniAValider.GetValueOrDefault() && _nombreMiniAValider.HasValue;
                }
            }
            else
            {
                // In "at least one" mode the same predicate is used. With no visible pieces this
                // gives false.
                resultat1 = see.Any(x => (!_valeurMiniAValider.HasValue ? x.Valeur.HasValue : x.Valeur.GetValueOrDefault() >= _valeurMiniAValider.GetValueOrDefault() && (x.Valeur.HasValue && _valeurMiniAValider.HasValue)));
            }
            

            // Only Resultat is set here. Valeur of the common combo is not recomputed by this
            // method.
            Resultat = resultat1;

            // Each visible child shows the overall pass or fail, not its own individual outcome.
            see.ForEach(x =>
                            {
                                x.Resultat = Resultat;
                            });

            // The base is notified after Resultat is set on this criterion and on every visible
            // child.
            base.OnSousValeurChanged();
            base.OnValeurChanged();
        }
    }

    /// <summary>
    /// Modèle des critères communs - Oui/NON
    /// </summary>
    public class CritereCommunOuiNonViewModel : CritereCommunViewModel<bool, CritereOuiNonViewModel>
    {
        /// <summary>
        /// Numbers of other common yes/no criteria whose per-piece answers join this criterion's
        /// vote.
        /// </summary>
        private List<int> _criteresLies;

        /// <summary>
        /// The template is a yes/no criterion that gets the same number and display flag.
        /// AjouterPiece clones it for each piece.
        /// </summary>
        public CritereCommunOuiNonViewModel(int numero, IResultat resultat, bool modeET = true, int? nombreMiniAValider = null,
        bool afficherNumero = true, List<int> criteresLies = null)
            : base(numero, resultat, new CritereOuiNonViewModel(numero, resultat, true) { AfficherNumero = afficherNumero })
        {
            // The flag is also set on this common criterion, not only on the template.
            AfficherNumero = afficherNumero;
            _modeET = modeET;
            _criteresLies = criteresLies;
            _nombreMiniAValider = nombreMiniAValider;
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCommunOuiNonViewModel(Numero, ResultatViewModel, _modeET, _nombreMiniAValider, AfficherNumero, _criteresLies) { Criteres = Criteres.Select(x => (CritereOuiNonViewModel)x.Clone()).ToList(), AfficherNumero = AfficherNumero, CommentairesIndependant = CommentairesIndependant, AfficherCouleurResultat = AfficherCouleurResultat, ComprisCompletion = ComprisCompletion };
        }

        public override void OnSousValeurChanged()
        {
            var criteres = this.GetCriteres();
            if (_criteresLies != null)
            {
                foreach (var critere in _criteresLies)
                {
                    // A linked number that resolves to nothing, or to another criterion type, is
                    // skipped without error.
                    var infoCritere = ResultatViewModel.GetInfoCritere(critere, "") as CritereCommunOuiNonViewModel;
                    if (infoCritere != null)
                    {
                        // The linked criterion's visible children are appended, so both sets vote
                        // together in a single calculation.
                        criteres = criteres.Concat(infoCritere.GetCriteres()).ToArray();
                    }
                }
            }

            CritereViewModel<bool>[] vmCritere = criteres as CritereViewModel<bool>[] ?? criteres.ToArray();
            // The combined answers are reduced with the same mode and minimum count as this
            // criterion.
            Valeur = CritereCompositeOuiNonViewModel.CalculerValeurComposite(this, vmCritere, _modeET, _nombreMiniAValider);
            Resultat = this.Valeur;

           // The result is written onto every child that voted, linked criteria's children
           // included, so they all show this criterion's outcome.
           criteres.ToList().ForEach(x =>
           {
               x.Resultat = this.Valeur;

           });

            // Notifies the result page through the number of the underlying Critere model, which
            // is reached via Critere rather than Numero.
            ResultatViewModel.OnSousValeurChanged(this.Critere.Numero);
        }

        public override void OnValeurChanged()
        {
            // Resultat mirrors Valeur before the base notification runs, so listeners see both
            // values agree.
            Resultat = Valeur;

            base.OnValeurChanged();
        }

        public void ModifierNombreMiniAValider(int? valeur)
        {
            // Only stores the new count. It takes effect at the next OnSousValeurChanged, and
            // clones made earlier keep their own value.
            this._nombreMiniAValider = valeur;
        }
    }

    /// <summary>
    /// Modèle des critères communs
    /// </summary>
    public abstract class CritereCommunViewModel<TValeur, TViewModel> : CritereCompositeViewModel<TValeur, TViewModel>
        where TValeur : struct, IComparable where TViewModel : CritereViewModel
    {
        /// <summary>
        /// Modèle du composite
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="resultat"></param>
        /// <param name="modele"></param>
        public CritereCommunViewModel(int numero, IResultat resultat, TViewModel modele)
            : base(numero, resultat, new TViewModel[] { })
        {
            // The template is the prototype that AjouterPiece clones. Making this criterion its
            // Parent means the template's changes also reach this criterion.
            Modele = modele;
            if (modele != null)
                modele.Parent = this;
        }

        /// <summary>
        /// Marks every subclass as a criterion shared across pieces.
        /// </summary>
        public override bool EstCommun => true;


        public override string LibelleCourt
        {
            get
            {
                return base.LibelleCourt;
            }

            set
            {
                // The short label is copied to the template and to the visible children. Children
                // of hidden pieces, or with a negative piece Id, keep their old label.
                base.LibelleCourt = value;
                Modele.LibelleCourt = value;

                foreach (var aa in GetCriteres())
                {
                    aa.LibelleCourt = value;
                }
            }
        }

        public TViewModel Modele { get; set; }

        public override void AjouterPiece(IPiece piece)
        {
            // The duplicate check covers all children, hidden ones included, so a piece can be
            // added only once.
            if (Criteres.Any(x => x.Piece.Id == piece.Id))
                return;
            // Each piece gets its own clone of the template, linked back to this criterion, and
            // the template's Critere model is shared with it when one is set.
            var duplique = (TViewModel)Modele.Clone();
            duplique.Piece = piece;
            duplique.Parent = this;
            duplique.AfficherCouleurResultat = AfficherCouleurResultat;
            duplique.ComprisCompletion = ComprisCompletion;
            if (Modele.Critere != null)
            {
                duplique.Critere = Modele.Critere;
            }
            Criteres.Add(duplique);
            // The new child computes its own value first. Then this criterion raises its value
            // change and recomputes from all of its visible children.
            duplique.OnSousValeurChanged();
            OnValeurChanged();
            OnSousValeurChanged();
        }

        public override CritereViewModel GetCriterePiece(PieceViewModel piece)
        {
            // Searches all children, including those of hidden pieces. The result is null when the
            // piece has none.
            return Criteres.FirstOrDefault(vm => vm.Piece.Id == piece.Id);
        }

        public override void SupprimerPiece(PieceViewModel piece)
        {
            var criterepiece = GetCriterePiece(piece);
            if (criterepiece == null)
                return;
            // After removal the aggregate is recomputed from the remaining visible children.
            Criteres.Remove((TViewModel)criterepiece);
            OnSousValeurChanged();
        }

        protected override TViewModel[] GetCriteres()
        {
            // Every aggregate in this document reads through this filter, so children of invisible
            // pieces, or with a negative Id, never affect a result.
            return base.GetCriteres().Where(c => ResultatViewModel.PieceVisible(c.Piece, ResultatViewModel) && !(c.Piece.Id < 0)).ToArray();
        }
    }

    /// <summary>
    /// Modèle des critères composites
    /// </summary>
    public class CritereCompositeEtatPropreteViewModel : CritereCompositeViewModel<double, CritereEtatPropreteViewModel>
    {
        public CritereCompositeEtatPropreteViewModel(int numero, IResultat resultat)
            : base(numero, resultat, new CritereEtatPropreteViewModel[] { })
        {

        }

        /// <summary>
        /// Calcul le résultat du critère composite
        /// </summary>
        /// <param name="criteres"></param>
        /// <returns></returns>
        public static double? CalculerValeurComposite(CritereViewModel<double>[] criteres)
        {
            // An empty array has no value to average, so it gives no value.
            if (!criteres.Any() || criteres.Any(q => !q.Valeur.HasValue))
                return null;
            // Récupération de la moyenne des valeurs
            return Math.Round(criteres.Sum(q => q.Valeur.Value) / criteres.Count(), 1);
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCompositeEtatPropreteViewModel(Numero, ResultatViewModel) { Criteres = Criteres.Select(x => (CritereEtatPropreteViewModel)x.Clone()).ToList(), AfficherNumero = AfficherNumero, CommentairesIndependant = CommentairesIndependant, AfficherCouleurResultat = AfficherCouleurResultat, ComprisCompletion = ComprisCompletion };
        }

        public override void OnSousValeurChanged()
        {
            var criteres = GetCriteres();
            CritereViewModel<double>[] vmCritere = criteres;
            // The composite takes the same mean as the common état-propreté criterion, but over
            // its own children.
            Valeur = CalculerValeurComposite(vmCritere);
        }
    }

    /// <summary>
    /// Modèle des critères composites - Note
    /// </summary>
    public class CritereCompositeNoteViewModel : CritereCompositeViewModel<double, CritereNoteViewModel>
    {
        public CritereCompositeNoteViewModel(int numero, IResultat resultat)
            : base(numero, resultat, new CritereNoteViewModel[] { })
        {

        }

        /// <summary>
        /// Calcul le résultat du critère composite
        /// </summary>
        /// <param name="criteres"></param>
        /// <returns></returns>
        public static double? CalculerValeurComposite(CritereViewModel<int>[] criteres)
        {
            // Null for an empty set, or when any child has no note, so a partial set never yields
            // an average.
            if (!criteres.Any() || criteres.Any(q => !q.Valeur.HasValue))
                return null;
            // Récupération de la moyenne des valeurs
            return Math.Round(((double)criteres.Sum(q => q.Valeur.Value)) / ((double)criteres.Count()), 1);
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCompositeNoteViewModel(Numero, ResultatViewModel) { Criteres = Criteres.Select(x => (CritereNoteViewModel)x.Clone()).ToList(), AfficherNumero = AfficherNumero, CommentairesIndependant = CommentairesIndependant, AfficherCouleurResultat = AfficherCouleurResultat, ComprisCompletion = ComprisCompletion };
        }

        public override void OnSousValeurChanged()
        {
            var criteres = GetCriteres();
            CritereViewModel<int>[] vmCritere = criteres;
            Valeur = CalculerValeurComposite(vmCritere);
        }
    }

    /// <summary>
    /// Modèle des critères composites - Surface 0
    /// </summary>
    public class CritereSurface0ViewModel : CritereCompositeOuiNonViewModel
    {
        /// <summary>
        /// Each read builds a new command that opens the information screen for this criterion.
        /// </summary>
        public override IMvxCommand OpenCommentaireCommand => new MvxCommand(OpenCommentaire);

        private void OpenCommentaire()
        {
            ResultatViewModel.OpenInfoCritere0(this);
        }

        public CritereSurface0ViewModel(int numero, IResultat resultat, params CritereOuiNonViewModel[] criteres)
            : base(numero, resultat, true, criteres)
        {
        }

        /// <summary>
        /// Hides the nullable base Valeur. Read through this type, a missing value is reported as
        /// false.
        /// </summary>
        public bool Valeur
        {
            get { return base.Valeur.GetValueOrDefault(); }
        }
    }

    /// <summary>
    /// Modèles des critères communs - Oui/Non composite
    /// </summary>
    public class CritereCommunCompositeOuiNonViewModel : CritereCommunViewModel<bool, CritereCompositeOuiNonViewModel>
    {
        /// <summary>
        /// Mode multicritère
        /// </summary>
        private bool _modeCommunET;
        /// <summary>
        /// Mode multicritère
        /// </summary>
        private bool _modeCompositeET;
        /// <summary>
        /// Minimum number of valid composites. When it is null, every composite must be valid in ET
        /// mode.
        /// </summary>
        private int? _nombreCommunMiniAValider = null;
        /// <summary>
        /// Minimum number of true answers inside each composite. When it is null, all answers must
        /// be true in ET mode.
        /// </summary>
        private int? _nombreCompositeMiniAValider = null;

        /// <summary>
        /// Critère multiple avec choix multiple
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="criteres"></param>
        /// <param name="resultat"></param>
        /// <param name="modeCommunET"></param>
        /// <param name="modeCompositeET"></param>
        /// <param name="nombreCommunMiniAValider">Le nombre de résultats en ET au niveau du critère commun</param>
        /// <param name="nombreCompositeMiniAValider">Le nombre de résultats en ET au niveau de chaque composite</param>
        public CritereCommunCompositeOuiNonViewModel(int numero,
            IResultat resultat,
            CritereCompositeOuiNonViewModel criteres,
            bool modeCommunET = true,
            bool modeCompositeET = true,
            int? nombreCommunMiniAValider = null,
            int? nombreCompositeMiniAValider = null)
            : base(numero, resultat, criteres)
        {
            // The template's sub-criteria also report to this common criterion directly, not only
            // through the template.
            criteres.Parent = this;
            criteres.Criteres.ForEach(c => c.Parent = this);
            _modeCommunET = modeCommunET;
            _modeCompositeET = modeCompositeET;
            _nombreCommunMiniAValider = nombreCommunMiniAValider;
            _nombreCompositeMiniAValider = nombreCompositeMiniAValider;
        }

        /// <summary>
        /// Returns null only when the list is empty or no composite has a value. Otherwise each
        /// composite is scored on its own and the scores are combined.
        /// </summary>
        public static bool? CalculerValeurComposite(CritereViewModel critereParent, List<CritereCompositeOuiNonViewModel> criteres, bool modeCommunET = true, bool modeCompositeET = true, int? nombreCommunMiniAValider = null, int? nombreCompositeMiniAValider = null)
        {
            if (!criteres.Any() || !criteres.Any(q => q.Valeur.HasValue))
                return null;

            var nbrValide = 0;

            // Si on a un composite, on calcul pour chaque composite les résultats
            foreach (var critereComposite in criteres)
            {
                bool valideComposite;

                // A missing answer counts as false. In ET mode without a count, a composite with
                // no sub-criteria is valid, because All holds over an empty list.
                valideComposite = modeCompositeET
                                      ? (!nombreCompositeMiniAValider.HasValue ? critereComposite.Criteres.All(q => q.Valeur.GetValueOrDefault()) : critereComposite.Criteres.Count(q => q.Valeur.GetValueOrDefault()) >= nombreCompositeMiniAValider.GetValueOrDefault() && nombreCompositeMiniAValider.HasValue)
                                      : critereComposite.Criteres.Any(q => q.Valeur.GetValueOrDefault());

                // Each composite is told whether it passed. This is a side effect of the
                // calculation.
                critereComposite.UpdatedCompositeValide(valideComposite);
                nbrValide += (valideComposite ? 1 : 0);
            }

            // L'ensemble des composite doivent être valide pour l'être au niveau du critère parent
            if (modeCommunET)
            {
                // With composites [true,true] and [true,false] in ET/ET mode, one is valid, so the
                // result is false. A common minimum of 1 makes it true. In composite OR mode both
                // are valid, so it is true.
                return !nombreCommunMiniAValider.HasValue ? nbrValide == criteres.Count : nbrValide >= nombreCommunMiniAValider.GetValueOrDefault() && nombreCommunMiniAValider.HasValue;
            }

            // In OR mode at the common level, one valid composite is enough.
            return nbrValide > 0;
        }

        public override CritereViewModel DoClone()
        {
            // Unlike the other common criteria, this one clones the template, so the copy does not
            // share it.
            return new CritereCommunCompositeOuiNonViewModel(Numero, ResultatViewModel, (CritereCompositeOuiNonViewModel)this.Modele.Clone(), this._modeCommunET, this._modeCompositeET, this._nombreCommunMiniAValider, this._nombreCompositeMiniAValider) { Criteres = Criteres.Select(x => (CritereCompositeOuiNonViewModel)x.Clone()).ToList(), AfficherNumero = AfficherNumero, CommentairesIndependant = CommentairesIndependant, AfficherCouleurResultat = AfficherCouleurResultat, ComprisCompletion = ComprisCompletion };
        }

        public override void OnSousValeurChanged()
        {
            var criteres = GetCriteres().ToList();
            // Reads only the visible composites before combining.
            Valeur = CalculerValeurComposite(this, criteres, _modeCommunET, _modeCompositeET, _nombreCommunMiniAValider, _nombreCompositeMiniAValider);
            // Mirrors Valeur into Resultat, then copies it onto every visible composite, then
            // notifies the result page and the base.
            OnValeurChanged();
            criteres.ToList().ForEach(x =>
            {
                x.Resultat = this.Valeur;

            });
            ResultatViewModel.OnSousValeurChanged(this.Critere.Numero);
            base.OnValeurChanged();
        }

        public override void OnValeurChanged()
        {
            Resultat = Valeur;

            base.OnValeurChanged();
        }

        #region Méthodes héritées de CritereViewModel

        public override string ValeurAsString
        {
            get
            {
                // Serialises as the children's own strings joined by ';', in the order of
                // Criteres, with hidden pieces included.
                return String.Join(";", ((Criteres.Select(c => c.ValeurAsString)).ToArray()));
            }
            set
            {
                base.ValeurAsString = value;
                // A null or empty value clears every child by giving it null.
                if (String.IsNullOrEmpty(value))
                {
                    foreach (var c in Criteres)
                    {
                        c.ValeurAsString = null;
                    }
                }
                else
                {
                    // Parts are assigned by position. With "a;b" and three children, the third is
                    // left untouched, and any extra parts are ignored.
                    var ss = value.Split(';');
                    var i = 0;
                    foreach (var c in Criteres)
                    {
                        if (i == ss.Length)
                            break;
                        c.ValeurAsString = ss[i];
                        i++;
                    }
                }
            }
        }

        public override bool HasCommentaire
        {
            get
            {
                return base.HasCommentaire;
            }
        }

        public override string Commentaire
        {
            get
            {
                return base.Commentaire;
            }

            set
            {
                base.Commentaire = value;
                // HasCommentaire is notified after the base setter, so views bound to it refresh
                // once the text changes.
                RaisePropertyChanged(() => HasCommentaire);
            }
        }

        #endregion
    }
}
