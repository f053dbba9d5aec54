/*
 * Inspection criteria whose value is combined from child criteria. Yes/no composites follow AND,
 * OR or a minimum count of true answers, numeric composites average their children, and "common"
 * criteria keep one child per room, each cloned from a template model. When a child changes, the
 * parent's OnSousValeurChanged gathers its children and works out Valeur through a static
 * CalculerValeurComposite. The common yes/no variants then copy that value into the children's
 * Resultat and report the criterion number to ResultatViewModel. Common criteria grow and shrink
 * through AjouterPiece and SupprimerPiece, and they only count children whose room is visible and
 * has a non-negative Id.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    using System;
    using System.Collections.Generic;
    using Jalvoto.Glam.Models.Enums;
    using Jalvoto.Glam.Moteur;
    using Jalvoto.Glam.Moteur.Models;
    using MvvmCross.Commands;
    using System.Linq;

    /// <summary>
    /// Yes/no criterion shared across rooms. Each room gets a CritereOuiNonViewModel cloned from
    /// the template, and the rooms' answers are combined into one result, together with the answers
    /// of any linked common criteria.
    /// </summary>
    public class CritereCommunOuiNonViewModel : CritereCommunViewModel<bool, CritereOuiNonViewModel>
    {
        /// <summary>
        /// Criterion numbers whose visible room children join this criterion's own children in the
        /// calculation; null means there are none.
        /// </summary>
        private List<int> _criteresLies;
        /// <summary>
        /// The template gets this number and result, and its AfficherNumero is set like the
        /// parent's. modeET selects AND (true) or OR (false). In AND mode, a nombreMiniAValider
        /// value replaces "all true" with "at least that many true".
        /// </summary>
        public CritereCommunOuiNonViewModel(
            int numero,
            IResultat resultat,
            bool modeET = true,
            int? nombreMiniAValider = null,
            bool afficherNumero = true,
            List<int> criteresLies = null)
            : base(numero, resultat, new CritereOuiNonViewModel(numero, resultat, true) { AfficherNumero = afficherNumero })
        {
            AfficherNumero = afficherNumero;
            _modeET = modeET;
            _criteresLies = criteresLies;
            // Passed as the minimum count to CalculerValeurComposite; ModifierNombreMiniAValider
            // changes it later.
            ckm = nombreMiniAValider;
        }

        public override CritereViewModel DoClone()
        {
            // The clone keeps the number, result, mode, minimum count and linked criteria, so a
            // clone combines its rooms with the same rule.
            return new CritereCommunOuiNonViewModel(
                this.Numero, 
                this.ResultatViewModel,
                this._modeET,
                this.ckm,
                this.AfficherNumero,
                this._criteresLies) 
            { 
                Criteres = this.Criteres.Select(x => (CritereOuiNonViewModel)x.Clone()).ToList(),
                AfficherNumero = this.AfficherNumero,
                CommentairesIndependant = this.CommentairesIndependant,
                AfficherCouleurResultat = this.AfficherCouleurResultat,
                ComprisCompletion = this.ComprisCompletion,
            };
        }

        /// <summary>
        /// Recomputes the shared answer. The criterion's own visible children and the visible
        /// children of each linked criterion are combined by the composite yes/no rules, then every
        /// child in that set, linked ones included, receives the result as its Resultat. Example:
        /// in AND mode, own rooms [true, true] and a linked criterion's room [false] give false for
        /// all three.
        /// </summary>
        public override void OnSousValeurChanged()
        {
            var criteres = this.GetCriteres();
            if (this._criteresLies != null)
            {
                foreach (var critereNumero in this._criteresLies)
                {
                    // Only a CritereCommunOuiNonViewModel is accepted; a number that resolves to
                    // nothing or to another kind of criterion adds no children. The linked
                    // criterion's own GetCriteres applies, so its hidden rooms stay out.
                    var info_lies = this.ResultatViewModel.GetInfoCritere(critereNumero) as CritereCommunOuiNonViewModel;
                    if (info_lies != null)
                    {
                        criteres = criteres.Concat(info_lies.GetCriteres()).ToArray();
                    }
                }
            }

            // Array covariance reinterprets the array without building a new one, so the cast
            // succeeds only if the elements are CritereViewModel<bool> instances at run time.
            var critereEnfants = ((CritereViewModel<bool>[])criteres)!;
            // Goes through CritereCompositeOuiNonViewModel.CalculerValeurComposite, so
            // ResultatViewModel.CalculerValeurCompositeReel gets the first say before the
            // AND/OR/minimum rules apply.
            this.Valeur = CritereCompositeOuiNonViewModel.CalculerValeurComposite(this, critereEnfants, this._modeET, this.ckm);
            this.Resultat = this.Valeur;
            // Children of linked criteria are written as well, so they carry this criterion's
            // result until their own criterion recomputes and writes its value.
            critereEnfants.ToList().ForEach(x => x.Resultat = this.Valeur);
            // The report comes last, after Valeur and every child's Resultat are final.
            this.ResultatViewModel.OnSousValeurChanged(this.Critere.Numero);
        }

        public override void OnValeurChanged()
        {
            // Resultat is updated before the base handling runs, so the base sees the new value.
            this.Resultat = this.Valeur;
            base.OnValeurChanged();
        }
        /// <summary>
        /// Only stores the new minimum; nothing is recomputed until the next OnSousValeurChanged.
        /// Null returns AND mode to requiring every answer to be true.
        /// </summary>
        public void ModifierNombreMiniAValider(int? valeur)
        {
            this.ckm = valeur;
        }
    }

    /// <summary>
    /// Base for criteria repeated per room. A template Modele is cloned for each room added, and
    /// each clone has this criterion as Parent. Only children whose room is visible and has a
    /// non-negative Id take part in labels and calculations.
    /// </summary>
    public abstract class CritereCommunViewModel<TValeur, TViewModel> : CritereCompositeViewModel<TValeur, TViewModel>
        where TValeur : struct, System.IComparable
        where TViewModel : CritereViewModel
    {       
        /// <summary>
        /// The template may be null here, but AjouterPiece and the LibelleCourt setter use Modele
        /// without a check, so it must be set before either of them runs.
        /// </summary>
        public CritereCommunViewModel(int numero, IResultat resultat, TViewModel modele) : base(numero, resultat)
        {
            Modele = modele;

            if (modele != null)
            {
                modele.Parent = this;
            }
        }

        /// <summary>
        /// Marks this criterion as shared across rooms for code that branches on EstCommun.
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
                // The label is set on the template and on each visible child; children of hidden
                // rooms, or of rooms with a negative Id, keep the old label.
                base.LibelleCourt = value;

                this.Modele.LibelleCourt = value;

                foreach (var item in GetCriteres())
                {
                    item.LibelleCourt = value;
                }
            }
        }

        public TViewModel Modele { get; set; }

        /// <summary>
        /// Adds one child for a room. A room whose Id is already present, hidden or not, is
        /// ignored, so a second call has no effect. The child is a clone of Modele with its room,
        /// parent and display flags set. The child evaluates itself first, then this criterion
        /// handles its own value, and finally it recombines all its children.
        /// </summary>
        public override void AjouterPiece(IPiece piece)
        {
            if (Criteres.Any(x => x.Piece.Id == piece.Id))
            {
                return;
            }
            var critere = (TViewModel)this.Modele.Clone();
            critere.Piece = piece;
            critere.Parent = this;
            critere.AfficherCouleurResultat = this.AfficherCouleurResultat;
            critere.ComprisCompletion = this.ComprisCompletion;
            // When the template has a Critere, the clone is given that same Critere object.
            if (this.Modele.Critere != null)
            {
                critere.Critere = this.Modele.Critere;
            }
            Criteres.Add(critere);
            critere.OnSousValeurChanged();
            OnValeurChanged();
            OnSousValeurChanged();
        }

        /// <summary>
        /// Matches on room Id over all children, hidden rooms included, and returns null when none
        /// matches.
        /// </summary>
        public override CritereViewModel? GetCriterePiece(PieceViewModel piece)
        {
            return Criteres.FirstOrDefault(vm => vm.Piece.Id == piece.Id);
        }

        /// <summary>
        /// Removes the child for the room and recombines the remaining visible children; an unknown
        /// room does nothing.
        /// </summary>
        public override void SupprimerPiece(PieceViewModel piece)
        {
            var vm = (TViewModel)this.GetCriterePiece(piece);
            if (vm == null)
            {
                return;
            }

            Criteres.Remove(vm);
            this.OnSousValeurChanged();
        }

        protected override TViewModel[] GetCriteres()
        {
            // ResultatViewModel.PieceVisible decides visibility, and rooms with a negative Id are
            // dropped even when visible. Calculations and the label setter go through this filter,
            // while AjouterPiece's duplicate check and GetCriterePiece use the full Criteres list.
            return base.GetCriteres().Where(c => ResultatViewModel.PieceVisible(c.Piece, this.ResultatViewModel) && c.Piece.Id >= 0).ToArray();
        }
    }
 
    /// <summary>
    /// Composite whose Valeur is the mean of its CritereEtatPropreteViewModel children, rounded to
    /// one decimal.
    /// </summary>
    public class CritereCompositeEtatPropreteViewModel : CritereCompositeViewModel<double, CritereEtatPropreteViewModel>
    {
        public CritereCompositeEtatPropreteViewModel(
            int numero,
            IResultat resultat) : base(numero, resultat)
        {
        }

        /// <summary>
        /// Example: children 3.0, 4.0 and 4.0 sum to 11.0, and 11.0 / 3 is 3.666..., which rounds
        /// to 3.7. Math.Round with a digit count rounds midpoints to the even digit.
        /// </summary>
        public static double? CalculerValeurComposite(CritereViewModel<double>[] criteres)
        {
            // Any unanswered child makes the average null rather than averaging only the answered
            // ones; an empty array has no value to average, so it gives no value either.
            if (!criteres.Any() || criteres.Any(q => !q.Valeur.HasValue))
            {
                return null;
            }
            return Math.Round(criteres.Sum(q => q.Valeur.Value) / criteres.Count(), 1);
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCompositeEtatPropreteViewModel(this.Numero, this.ResultatViewModel) 
            { 
                Criteres = this.Criteres.Select(x => (CritereEtatPropreteViewModel)x.Clone()).ToList(),
                AfficherNumero = this.AfficherNumero,
                CommentairesIndependant = this.CommentairesIndependant,
                AfficherCouleurResultat = this.AfficherCouleurResultat,
                ComprisCompletion = this.ComprisCompletion,
            };
        }

        public override void OnSousValeurChanged()
        {
            // The covariant cast keeps the same array, so the children must be
            // CritereViewModel<double> at run time. Only Valeur is set here; the children's
            // Resultat is not touched and ResultatViewModel is not notified.
            var critereEnfants = ((CritereViewModel<double>[])this.GetCriteres())!;
            this.Valeur = CalculerValeurComposite(critereEnfants);
        }

    }

    /// <summary>
    /// Composite whose Valeur is the mean of integer child answers, rounded to one decimal. It
    /// stays null until every child is answered.
    /// </summary>
    public class CritereCompositeNoteViewModel : CritereCompositeViewModel<double, CritereNoteViewModel>
    {
        public CritereCompositeNoteViewModel(
            int numero,
            IResultat resultat) : base(numero, resultat)
        {
        }

        public static double? CalculerValeurComposite(CritereViewModel<int>[] criteres)
        {
            if (!criteres.Any() || criteres.Any(q => !q.Valeur.HasValue))
            {
                return null;
            }
            // The sum is cast to double before dividing. Without the cast, integer division would
            // turn children 3 and 4 into 7 / 2 = 3 instead of 3.5.
            return 
                Math.Round((double)criteres.Sum(q => q.Valeur.Value) / criteres.Count(), 1);
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCompositeNoteViewModel(this.Numero, this.ResultatViewModel) 
            { 
                Criteres = this.Criteres.Select(x => (CritereNoteViewModel)x.Clone()).ToList(),
                AfficherNumero = this.AfficherNumero,
                CommentairesIndependant = this.CommentairesIndependant ,
                AfficherCouleurResultat = this.AfficherCouleurResultat,
                ComprisCompletion = this.ComprisCompletion,
            };
        }

        public override void OnSousValeurChanged()
        {
            // Same pattern as the average above: the children must be CritereViewModel<int> at run
            // time, and only Valeur is updated.
            var critereEnfants = ((CritereViewModel<int>[])this.GetCriteres())!;
            this.Valeur = CalculerValeurComposite(critereEnfants);
        }

    }

    /// <summary>
    /// AND-mode yes/no composite. Its comment command calls ResultatViewModel.OpenInfoCritere0 with
    /// this criterion.
    /// </summary>
    public class CritereSurface0ViewModel : CritereCompositeOuiNonViewModel
    {
        public override IMvxCommand OpenCommentaireCommand
        {
            get
            {
                // A new command is built on each read, so two reads return two distinct instances.
                return new MvxCommand(() => OpenCommentaire());
            }
        }

        private void OpenCommentaire()
        {
            this.ResultatViewModel.OpenInfoCritere0(this);
        }

        public CritereSurface0ViewModel(
            int numero,
            IResultat resultat,
            params CritereOuiNonViewModel[] criteres) : base(numero, resultat, true, criteres)
        {
        }

        /// <summary>
        /// Hides the base Valeur. Code using this type sees false where no answer exists, while
        /// code holding it as a base type still gets the nullable value.
        /// </summary>
        public bool Valeur => base.Valeur ?? false;
    }

    /// <summary>
    /// Yes/no criterion shared across rooms, where each room answers a
    /// CritereCompositeOuiNonViewModel. The result is decided on two levels: first within each room
    /// by the composite mode and minimum, then across rooms by the common mode and minimum.
    /// </summary>
    public class CritereCommunCompositeOuiNonViewModel : CritereCommunViewModel<bool, CritereCompositeOuiNonViewModel>
    {
        /// <summary>
        /// True means every room must pass, or at least _nombreCommunMiniAValider rooms if that is
        /// set; false means one passing room is enough.
        /// </summary>
        private bool _modeCommunET;
        /// <summary>
        /// The same choice applied inside each room over its yes/no answers, with
        /// _nombreCompositeMiniAValider as the optional count.
        /// </summary>
        private bool _modeCompositeET;
        private int? _nombreCommunMiniAValider;
        private int? _nombreCompositeMiniAValider;

        public CritereCommunCompositeOuiNonViewModel(
            int numero,
            IResultat resultat,
            CritereCompositeOuiNonViewModel criteres,
            bool modeCommunET = true,
            bool modeCompositeET = true,
            int? nombreCommunMiniAValider = null,
            int? nombreCompositeMiniAValider = null)
            : base(numero, resultat, criteres)
        {
            criteres.Parent = this;
            // The template's own children also get this common criterion as Parent, rather than
            // the template composite.
            criteres.Criteres.ForEach(c => c.Parent = this);
            _modeCommunET = modeCommunET;
            _modeCompositeET = modeCompositeET;
            _nombreCommunMiniAValider = nombreCommunMiniAValider;
            _nombreCompositeMiniAValider = nombreCompositeMiniAValider;
        }

        /// <summary>
        /// Each room composite is judged from its bool children, with unanswered children counting
        /// as false. In AND mode all must be true, or at least the composite minimum; in OR mode
        /// one true answer suffices. The number of passing rooms then decides the result across
        /// rooms in the same way. Example: rooms [true, true], [true, false] and [true, true] give
        /// 2 passes out of 3, which is false for plain AND but true with a common minimum of 2 or
        /// in OR mode.
        /// </summary>
        public static bool? CalculerValeurComposite(
            CritereViewModel critereParent,
            List<CritereCompositeOuiNonViewModel> criteres,
            bool modeCommunET = true,
            bool modeCompositeET = true,
            int? nombreCommunMiniAValider = null,
            int? nombreCompositeMiniAValider = null)
        {
            // The result is null only when there are no rooms or no room composite has a Valeur of
            // its own. Once one does, the unanswered children of the others count as false.
            if (!criteres.Any() || !criteres.Any(q => q.Valeur.HasValue))
            {
                return null;
            }

            var valeurFinale = 0;
            foreach (var critere in criteres)
            {
                bool valeur;
                if (modeCompositeET)
                {
                    // OfType keeps only CritereViewModel<bool> children, so children of other
                    // kinds take no part at this level. The composite minimum is read only in AND
                    // mode.
                    valeur = nombreCompositeMiniAValider == null ? critere.Criteres.OfType<CritereViewModel<bool>>().All(q => q.Valeur ?? false) : critere.Criteres.OfType<CritereViewModel<bool>>().Count(q => q.Valeur ?? false) >= nombreCompositeMiniAValider;
                }
                else
                {
                    valeur = critere.Criteres.OfType<CritereViewModel<bool>>().Any(q => q.Valeur ?? false);
                }

                // Each room composite's ToutEstVrai is overwritten with the outcome of this rule,
                // which can differ from the room's own calculation.
                critere.UpdatedCompositeValide(valeur);
                valeurFinale = valeurFinale + (valeur ? 1 : 0);
            }

            if (modeCommunET)
            {
                // With a minimum of 2 and 3 passing rooms, 3 >= 2 gives true; without a minimum,
                // every room must pass.
                return nombreCommunMiniAValider == null? valeurFinale == criteres.Count: valeurFinale >= nombreCommunMiniAValider;
            }

            // OR across rooms; the common minimum is not read in this branch.
            return valeurFinale > 0;
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCommunCompositeOuiNonViewModel(this.Numero, this.ResultatViewModel, (CritereCompositeOuiNonViewModel)this.Modele.Clone(), this._modeCommunET, this._modeCompositeET, this._nombreCommunMiniAValider, this._nombreCompositeMiniAValider)
            {
                Criteres = this.Criteres.Select(x => (CritereCompositeOuiNonViewModel)x.Clone()).ToList(),
                AfficherNumero = this.AfficherNumero,
                CommentairesIndependant = this.CommentairesIndependant,
                AfficherCouleurResultat = this.AfficherCouleurResultat,
                ComprisCompletion = this.ComprisCompletion,
            };
        }

        /// <summary>
        /// Recombines the visible room composites and gives each one the shared result as Resultat.
        /// It then raises each one's ToutEstVrai and ToutEstFaux notifications before reporting the
        /// criterion number to ResultatViewModel.
        /// </summary>
        public override void OnSousValeurChanged()
        {
            var crits = GetCriteres().ToList();
            Valeur = CalculerValeurComposite(this, crits, _modeCommunET, _modeCompositeET, _nombreCommunMiniAValider, _nombreCompositeMiniAValider);
            crits.ToList().ForEach(x =>
            {
                x.Resultat = this.Valeur;
                x.NotifierResultatChange();
            });

            ResultatViewModel.OnSousValeurChanged(this.Critere.Numero);
        }

        public override void OnValeurChanged()
        {
            this.Resultat = this.Valeur;
            base.OnValeurChanged();
        }

        /// <summary>
        /// The value is the children's strings joined by ';' in Criteres order, hidden rooms
        /// included, so a stored value maps back to the children by position.
        /// </summary>
        public override string ValeurAsString
        {
            get
            {
                return string.Join(";", this.Criteres.Select(c => c.ValeurAsString).ToArray());
            }

            set
            {
                base.ValeurAsString = value;

                // A null or empty value clears every child's value.
                if (string.IsNullOrEmpty(value))
                {
                    foreach (var critere in Criteres)
                    {
                        critere.ValeurAsString = null;
                    }
                }
                else
                {
                    var valeurs = value.Split(';');
                    var index = 0;
                    foreach (var critere in Criteres)
                    {
                        // Values are assigned by position, and the loop stops when they run out.
                        // For example, "a;b" over three children sets the first two and leaves the
                        // third as it was. Values beyond the last child are ignored.
                        if (index == valeurs.Length)
                        {
                            return;
                        }

                        critere.ValeurAsString = valeurs[index];

                        index++;
                    }
                }
            }
        }

        public override bool HasCommentaire => base.HasCommentaire;
        public override string Commentaire
        {
            get
            {
                return base.Commentaire;
            }

            set
            {
                base.Commentaire = value;
                // Raising HasCommentaire here lets a binding on that flag refresh after the
                // comment text changes.
                RaisePropertyChanged(() => HasCommentaire);
            }
        }

    }
    /// <summary>
    /// Yes/no composite over any kind of child criterion. Bool children are used directly,
    /// eCritereOuiNonNa children are mapped to bool, and any other child contributes its Resultat.
    /// ToutEstVrai and ToutEstFaux expose the outcome.
    /// </summary>
    public class CritereCompositeOuiNonViewModel : CritereCompositeViewModel<bool, CritereViewModel>
    {
        /// <summary>
        /// Optional minimum number of true children. It is set only through the count constructor
        /// or DoClone, and it is read only in AND mode.
        /// </summary>
        int? _nombreMiniAValider;
        
        /// <summary>
        /// Backing value for ToutEstVrai. It is written by UpdatedCompositeValide, both from this
        /// class and from CritereCommunCompositeOuiNonViewModel.
        /// </summary>
        bool _compositeValide { get; set; }

        /// <summary>
        /// modeET true requires every child to be true; false requires only one.
        /// </summary>
        public CritereCompositeOuiNonViewModel(int numero, 
                                               IResultat resultat, 
                                               bool modeET, 
                                               params CritereViewModel[] criteres)
            : base(numero, resultat, criteres)
        {
            _modeET = modeET;
        }
        /// <summary>
        /// Count mode: AND is forced, and at least nombreMiniAValider true children are enough.
        /// </summary>
        public CritereCompositeOuiNonViewModel(int numero,
                                               IResultat resultat,
                                               int nombreMiniAValider,
                                               params CritereViewModel[] criteres)
            : base(numero, resultat, criteres)
        {
            _modeET = true;
            _nombreMiniAValider = nombreMiniAValider;
        }

        /// <summary>
        /// The rules apply in order. A result from ResultatViewModel.CalculerValeurCompositeReel
        /// wins when calculOk is true. Otherwise the result is null if no child is answered; AND
        /// with a minimum counts true answers, AND alone needs all true, and OR needs one true.
        /// Unanswered children count as not true, so [true, null, false] gives false in AND, true
        /// with a minimum of 1, and true in OR, while [null, null] gives null.
        /// </summary>
        public static bool? CalculerValeurComposite(
            CritereViewModel critereParent,
            CritereViewModel<bool>[] criteres,
            bool modeET = true,
            int? nombreMiniAValider = null)
        {
            var calcul = critereParent.ResultatViewModel.CalculerValeurCompositeReel(critereParent, criteres, out bool calculOk, true);
            if (calculOk)
            {
                return calcul;
            }

            if (!criteres.Any() || !criteres.Any(q => q.Valeur.HasValue))
            {
                return null;
            }

            if (modeET && nombreMiniAValider != null)
            {
                return criteres.Count(q => q.Valeur ?? false) >= nombreMiniAValider;
            }

            if (modeET)
            {
                return criteres.All(q => q.Valeur ?? false);
            }

            return criteres.Any(q => q.Valeur ?? false);
        }

        /// <summary>
        /// Both notifications are raised because ToutEstFaux reads ToutEstVrai.
        /// </summary>
        public void UpdatedCompositeValide(bool valeur)
        {
            _compositeValide = valeur;
            RaisePropertyChanged(() => ToutEstVrai);
            RaisePropertyChanged(() => ToutEstFaux);
        }

        /// <summary>
        /// Raises the same notifications without changing the flag; the common composite calls it
        /// after writing Resultat.
        /// </summary>
        public void NotifierResultatChange()
        {
            this.RaisePropertyChanged(() => ToutEstVrai);
            this.RaisePropertyChanged(() => ToutEstFaux);
        }

        public override CritereViewModel DoClone()
        {
            return new CritereCompositeOuiNonViewModel(
                this.Numero,
                this.ResultatViewModel,
                _modeET, 
                new CritereOuiNonViewModel[] { }) 
            {
                // The minimum count is copied, so a clone built from the count constructor keeps
                // the same rule.
                _nombreMiniAValider = this._nombreMiniAValider,
                Criteres = this.Criteres.Select(x => (CritereViewModel)x.Clone()).ToList(),
                AfficherNumero = this.AfficherNumero,
                CommentairesIndependant = this.CommentairesIndependant,
                AfficherCouleurResultat = this.AfficherCouleurResultat,
                ComprisCompletion = this.ComprisCompletion,
            };
        }

        /// <summary>
        /// Children are first turned into CritereViewModel&lt;bool&gt; values. Bool children are
        /// used as they are, while eCritereOuiNonNa children and all other children are represented
        /// by new objects. These new objects only feed the calculation; Criteres itself is not
        /// changed.
        /// </summary>
        public override void OnSousValeurChanged()
        {
            var critereEnfants = this.GetCriteres().Where(vm => vm != null).Select(vm =>
            {
                var op = vm as CritereViewModel<bool>;

                if (op != null)
                {
                    return op;
                }
                else if (vm is CritereViewModel<eCritereOuiNonNa> opNa)
                {
                    // eCritereOuiNonNa.Avecreserves maps to true, any other answer maps to false,
                    // and no answer maps to null. The other properties are copied from the child.
                    return new CritereViewModel<bool>(opNa.Numero, opNa.ResultatViewModel)
                    {
                        Valeur = opNa.Valeur == null ? null : opNa.Valeur == eCritereOuiNonNa.Avecreserves,
                        AfficherNumero = opNa.AfficherNumero,
                        CommentairesIndependant = opNa.CommentairesIndependant,
                        AfficherCouleurResultat = opNa.AfficherCouleurResultat,
                        ComprisCompletion = opNa.ComprisCompletion,
                        Critere = opNa.Critere,
                        Parent = opNa.Parent,
                        Piece = opNa.Piece,
                        Resultat = opNa.Resultat,
                        ResultatPourAffichage = opNa.ResultatPourAffichage,
                        EstModifie = opNa.EstModifie,
                        EstExclu = opNa.EstExclu,
                        LibelleCourt = opNa.LibelleCourt,
                        AutresObservations = opNa.AutresObservations,
                        ValeurAsString = opNa.Valeur == null ? null : (opNa.Valeur == eCritereOuiNonNa.Avecreserves).ToString()
                    };
                }

                // A child of any other type counts by its Resultat, so a child with a null
                // Resultat is treated as unanswered.
                return new CritereViewModel<bool>(vm.Numero, vm.ResultatViewModel)
                {
                    Valeur = vm.Resultat,
                    AfficherNumero = vm.AfficherNumero,
                    CommentairesIndependant = vm.CommentairesIndependant,
                    AfficherCouleurResultat = vm.AfficherCouleurResultat,
                    ComprisCompletion = vm.ComprisCompletion,
                    Critere = vm.Critere,
                    Parent = vm.Parent,
                    Piece = vm.Piece,
                    Resultat = vm.Resultat,
                    ResultatPourAffichage = vm.ResultatPourAffichage,
                    EstModifie = vm.EstModifie,
                    EstExclu = vm.EstExclu,
                    LibelleCourt = vm.LibelleCourt,
                    AutresObservations = vm.AutresObservations,
                    ValeurAsString = vm.Resultat == null? null : vm.Resultat.ToString()
                };


            }).ToArray();
            this.Valeur = CritereCompositeOuiNonViewModel.CalculerValeurComposite(this, critereEnfants, this._modeET, this._nombreMiniAValider);
            // A null Valeur is stored as false, so an undecided composite shows no ToutEstVrai,
            // and shows ToutEstFaux only if some child is explicitly false.
            this.UpdatedCompositeValide(this.Valeur ?? false);
        }

        public override void OnValeurChanged()
        {
            this.Resultat = this.Valeur;
            base.OnValeurChanged();
        }

        /// <summary>
        /// A new command is built on each read; it takes a bool and can always execute.
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand
        {
            get
            {
                return new MvxCommand<bool>((x) => this.MiseAJourValeur(x), x => true);
            }
        }

        /// <summary>
        /// Sets every non-null child to the given answer: yes/no types through their own EstVrai or
        /// EstFaux, other bool criteria through Valeur, and anything else through Resultat. Nothing
        /// happens when Statut is PasConcerne. The composite itself is not recomputed here; its
        /// value changes only if the children's setters lead to OnSousValeurChanged.
        /// </summary>
        private void MiseAJourValeur(bool valeur)
        {
            if (Statut == eStatutCritere.PasConcerne)
            {
                return;
            }
            foreach (var item in this.GetCriteres().Where(vm => vm != null).ToList())
            {
                // The specific yes/no types are tested before the general CritereViewModel<bool>
                // case, so they are set through EstVrai and EstFaux.
                if (item is CritereOuiNonViewModel op)
                {
                    if (valeur)
                    {
                        op.EstVrai = true;
                    }
                    else
                    {
                        op.EstFaux = true;
                    }
                }
                else if (item is CritereOuiNonNaViewModel opNA)
                {
                    if (valeur)
                    {
                        opNA.EstVrai = true;
                    }
                    else
                    {
                        opNA.EstFaux = true;
                    }
                }
                else if (item is CritereViewModel<bool> c)
                {
                    c.Valeur = valeur;
                }
                else
                {
                    item.Resultat = valeur;
                }
            }
        }

        /// <summary>
        /// Reflects the outcome last stored by UpdatedCompositeValide.
        /// </summary>
        public bool ToutEstVrai => _compositeValide;

        /// <summary>
        /// Always false when ToutEstVrai is true. Otherwise it is true when at least one non-null
        /// child, mapped as in OnSousValeurChanged, holds an explicit false. Example with the
        /// fallback AND rules: [true, false] gives ToutEstFaux true, while [true, null] gives
        /// neither flag, since null counts as not true but is not an explicit false.
        /// </summary>
        public bool ToutEstFaux
        {
            get
            {
                if (ToutEstVrai)
                {
                    return false;
                }
                return this.GetCriteres().Where(vm => vm != null).Select(vm =>
                {
                    var op = vm as CritereViewModel<bool>;

                    if (op != null)
                    {
                        return op;
                    }
                    else if (vm is CritereViewModel<eCritereOuiNonNa> opNa)
                    {
                        return new CritereViewModel<bool>(opNa.Numero, opNa.ResultatViewModel)
                        {
                            Valeur = opNa.Valeur == null ? null : opNa.Valeur == eCritereOuiNonNa.Avecreserves,
                        };
                    }

                    return new CritereViewModel<bool>(vm.Numero, vm.ResultatViewModel)
                    {
                        Valeur = vm.Resultat
                    };


                }).Any(x => x.Valeur.HasValue && !x.Valeur.Value);
            }
        }
    }
}
