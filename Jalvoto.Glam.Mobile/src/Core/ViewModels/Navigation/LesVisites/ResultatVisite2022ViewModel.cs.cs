/*
 * Holds the rating results of one visit as a bindable MVVM view model: numbered criterion view
 * models created in InitCritereModel, surface figures, the furnished unit, the commune and the
 * visible rooms. Several surface properties have no storage of their own and read and write the
 * values of criteria C001 and C002, so InitCritereModel must run before they are used.
 * ActualiserResultat pushes every criterion and every question to InstanceMoteur and then asks it
 * to recompute with this object. Lookups by criterion number or question type answer the engine's
 * requests, and GetCriteres builds the sorted list of criteria for one room, swapping shared
 * criteria for their per-room copies.
 */
using System.Runtime.CompilerServices;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel
        : BaseViewModel<Visite>
        , IResultat
    {
        #region Les critères

        /// <summary>
        /// The setter checks reference inequality before SetProperty, so assigning the same
        /// collection instance raises no notification; adding or removing items inside the
        /// collection is reported by the ObservableCollection itself, not by this property.
        /// </summary>
        public ObservableCollection<ElementListeVersionViewModel> Versions
        {
            get { return _versions; }
            set
            {
                if (_versions != value)
                {
                    SetProperty(ref _versions, value);
                }
            }
        }

        /// <summary>
        /// Besides SetProperty, the setter raises a second traced notification for the same
        /// property name whenever a different list instance is assigned; a List&lt;T&gt; reports no
        /// item changes, so the whole list must be replaced for bound views to refresh.
        /// </summary>
        public List<QuestionOuiNonViewModel> ListeQuestionsCriteres
        {
            get { return _ListeQuestionsCriteres; }
            set
            {
                if (_ListeQuestionsCriteres != value)
                {
                    SetProperty(ref _ListeQuestionsCriteres, value); RaisePropertyChangedWithTrace(() => ListeQuestionsCriteres);
                }
            }
        }

        #endregion

        #region Accès direct aux questions & critères

        //GEN - Question générales
        public QuestionNoteViewModel QGen_Capacites { get; set; }
        /// <summary>
        /// Plain auto-properties: assigning them raises no change notification, unlike the surface
        /// properties below.
        /// </summary>
        public QuestionNoteViewModel QGen_Etage { get; set; }
        public QuestionNoteViewModel QGen_NombrePiecesHabitables { get; set; }
        public QuestionEnumViewModel<eTypeLogement> QGen_TypeLogement { get; set; }

        /// <summary>
        /// Has no backing field: it reads and writes C001.Valeur, so it only works once
        /// InitCritereModel has assigned C001. The setter always notifies, even for an unchanged
        /// value, and also notifies SurfaceMajoree because that figure is derived from this one.
        /// </summary>
        public double? SurfaceReference { get => C001.Valeur; 
            set
            {
                C001.Valeur = value; 
                RaisePropertyChangedWithTrace(() => SurfaceReference); 
                RaisePropertyChangedWithTrace(() => SurfaceMajoree);
            }
        }

        /// <summary>
        /// Notifies only when the nullable value differs, so null to null or 12.5 to 12.5 raises
        /// nothing.
        /// </summary>
        public double? SurfaceMeuble
        {
            get => _SurfaceMeuble;
            set
            {
                if (_SurfaceMeuble != value)
                    SetProperty(ref _SurfaceMeuble, value);
            }
        }

        /// <summary>
        /// A stored value with its own backing field and the same equality-guarded notification;
        /// unlike SurfaceReference it is not read through a criterion.
        /// </summary>
        public double? SurfaceReferenceAvecTolerance10
        {
            get => _SurfaceReferenceAvecTolerance10;
            set
            {
                if (_SurfaceReferenceAvecTolerance10 != value)
                    SetProperty(ref _SurfaceReferenceAvecTolerance10, value);
            }
        }

        public double? SurfaceHabitable
        {
            get => _SurfaceHabitable;
            set
            {
                if (_SurfaceHabitable != value)
                {
                    // SurfaceMajoree is derived from this value, so its notification follows the
                    // SetProperty call; without it a bound display of the percentage would keep
                    // its old value.
                    SetProperty(ref _SurfaceHabitable, value); RaisePropertyChangedWithTrace(() => SurfaceMajoree);
                }
            }
        }

        /// <summary>
        /// Percentage by which the habitable surface exceeds the reference, rounded and clamped at
        /// zero. Example: habitable 45 and reference 30 give 45 / 30 = 1.5, then (1.5 - 1) * 100 =
        /// 50. A habitable surface below the reference gives a negative figure, clamped to 0. A
        /// missing or below-1 reference is replaced by 1 as divisor, so a missing reference with
        /// habitable 45 gives 4400; a missing habitable surface gives 0. Math.Round uses banker's
        /// rounding, so 12.5 becomes 12. Never null despite the nullable type.
        /// </summary>
        public double? SurfaceMajoree { get => Math.Max(0, Math.Round((SurfaceHabitable.GetValueOrDefault() / Math.Max(SurfaceReference.GetValueOrDefault(), 1) - 1) * 100));}
        /// <summary>
        /// All four SurfaceReferencePlus properties read and write the same C002.Valeur, so setting
        /// any one changes what the other three return, while each setter notifies only its own
        /// name. Like SurfaceReference they need C002 assigned by InitCritereModel.
        /// </summary>
        public double? SurfaceReferencePlus100Pourcent { get => C002.Valeur; 
            set { C002.Valeur = value; RaisePropertyChangedWithTrace(() => SurfaceReferencePlus100Pourcent);} }

        public double? SurfaceReferencePlus25Pourcent { get => C002.Valeur; 
            set { C002.Valeur = value; RaisePropertyChangedWithTrace(() => SurfaceReferencePlus25Pourcent);} }

        public double? SurfaceReferencePlus50Pourcent { get => C002.Valeur; 
            set { C002.Valeur = value; RaisePropertyChangedWithTrace(() => SurfaceReferencePlus50Pourcent);} }

        public double? SurfaceReferencePlus75Pourcent { get => C002.Valeur; 
            set { C002.Valeur = value; RaisePropertyChangedWithTrace(() => SurfaceReferencePlus75Pourcent);} }

        #endregion

        #region Accès directe aux résultats
        /// <summary>
        /// Exposes the _visiteViewModel field through the IVisite interface; having no setter, it
        /// raises no change notification.
        /// </summary>
        public IVisite Visite => _visiteViewModel;
        /// <summary>
        /// Meuble and Commune compare with !=, which is reference equality unless those types
        /// overload the operator, so assigning an equal but distinct object still notifies.
        /// </summary>
        public Meuble Meuble
        {
            get => _Meuble;
            set
            {
                if (_Meuble != value)
                {
                    SetProperty(ref _Meuble, value);
                }
            }
        }

        public CInfoCommune Commune
        {
            get => _Commune;
            set
            {
                if (_Commune != value)
                {
                    SetProperty(ref _Commune, value);
                }
            }
        }

        /// <summary>
        /// Calls PiecesVisible() on every read, so each access can build a new list; keep the
        /// result in a local when iterating it more than once.
        /// </summary>
        public List<IPiece> PiecesVisibles { get => PiecesVisible(); }

        #endregion

        #region Méthodes d'actualisation
        /// <summary>
        /// Order matters: every criterion and then every question is pushed to the engine before
        /// the final ActualiserResultat call, so the result is computed from the current state of
        /// all of them. The loops follow the enumeration order of Criteres and Questions.
        /// </summary>
        public void ActualiserResultat()
        {
            foreach (KeyValuePair<int, IInfoCritere> keyvaluepair in Criteres)
            {
                InstanceMoteur.NotifierChangementCritere(keyvaluepair.Key, this, true);
            }
            foreach (KeyValuePair<eQuestion, IInfoQuestion> keyvaluepair in Questions)
            {
                InstanceMoteur.NotifierChangementQuestion(keyvaluepair.Key, this);
            }
            // Runs last, after all per-criterion and per-question notifications have been sent for
            // this object.
            InstanceMoteur.ActualiserResultat(this);
        }

        /// <summary>
        /// Returns only the values, in the enumeration order of Criteres; the criterion numbers are
        /// dropped. A new list is built on each call.
        /// </summary>
        public List<IInfoCritere> GetAllCriteres()
        {
            return Criteres.Select(x=>x.Value).ToList();
        }

        /// <summary>
        /// Builds the criteria list for one room from a list of criterion numbers. A null list
        /// gives an empty result. Numbers are walked in ascending order and duplicates are kept, so
        /// a number listed twice appears twice. A shared criterion (EstCommun) is replaced by the
        /// room's own copy, which receives the shared Critere definition; when the room has no copy
        /// the number is dropped. Any other entry is added as it is.
        /// </summary>
        public List<IInfoCritere> GetCriteres(IPiece piece, List<int> extracteur)
        {
            if (extracteur == null)
                return new List<IInfoCritere>();

            //Tri des criteres en fonction de la piece
            List<IInfoCritere> criteres = new List<IInfoCritere>();
            // OrderBy sorts a new sequence and leaves the caller's list untouched, e.g. [12, 3, 7]
            // is walked as 3, 7, 12.
            foreach (int extract in extracteur.OrderBy(i => i))
            {
                // The as cast yields null when the entry is not a CritereViewModel; such a null
                // takes the else branch and is added to the result as null.
                CritereViewModel critTmp = Criteres?[extract] as CritereViewModel;
                if (critTmp != null && critTmp.EstCommun)
                {
                    // piece is cast directly to PieceViewModel, so any other IPiece implementation
                    // throws InvalidCastException as soon as a shared criterion is met.
                    CritereViewModel critTmpPiece = critTmp.GetCriterePiece((PieceViewModel)piece);
                    if (critTmpPiece != null)
                    {
                        // The room's copy gets the shared criterion's Critere before being added,
                        // so both carry the same definition.
                        critTmpPiece.Critere = critTmp.Critere;
                        criteres.Add(critTmpPiece);
                    }
                }
                else
                    criteres.Add(critTmp);
            }
            return criteres;
        }

        /// <summary>
        /// Merges the numbers from GetCriteresEtatProprete, GetCriteresGeneraux and
        /// GetCriteresSpecifiques for the room, treating a null array as empty. Union drops
        /// duplicates and the overload above sorts. Example: {3, 5}, {5, 1} and null give 3, 5, 1
        /// after Union, returned as the criteria for 1, 3, 5.
        /// </summary>
        public List<IInfoCritere> GetCriteres(IPiece piece)
        {
            int[] critEtat = InstanceMoteur.GetCriteresEtatProprete(piece.Type);
            int[] critGen = InstanceMoteur.GetCriteresGeneraux(piece);
            int[] critSpe = InstanceMoteur.GetCriteresSpecifiques(piece, this);
            int[] vide = new int[0];
            return GetCriteres(piece, (critEtat ?? vide).Union(critGen ?? vide).Union(critSpe ?? vide).ToList());
        }

        /// <summary>
        /// Numbers absent from Criteres fall back to GetSpecialCritere with the caller's suffix;
        /// numbers present ignore the suffix.
        /// </summary>
        public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
        {
            if (!Criteres.ContainsKey(numeroCritere))
            {
                return GetSpecialCritere(numeroCritere, suffix);
            }
            return Criteres[numeroCritere];
        }

        /// <summary>
        /// Returns null when the stored criterion does not implement IInfoCritere&lt;TValue&gt; for
        /// the requested TValue. For numbers outside Criteres the fallback receives an empty suffix
        /// rather than the suffix argument, unlike the non-generic overload.
        /// </summary>
        public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
        {
            if (Criteres.ContainsKey(numeroCritere))
            {
                return Criteres[numeroCritere] as IInfoCritere<TValue>;
            }
            return GetSpecialCritere(numeroCritere, "") as IInfoCritere<TValue>;
        }

        /// <summary>
        /// The suffix parameter is not used; an unknown question type returns null instead of
        /// throwing, so callers must check the result.
        /// </summary>
        public IInfoQuestion GetInfoQuestion(eQuestion type, string suffix = "")
        {
            if (!Questions.ContainsKey(type))
            {
                return null;
            }
            return Questions[type];
        }

        /// <summary>
        /// Returns null both when the type is absent and when the stored question does not
        /// implement IInfoQuestion&lt;TValue&gt;.
        /// </summary>
        public IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            if (Questions.ContainsKey(typeQuestion))
            {
                return Questions[typeQuestion] as IInfoQuestion<TValue>;
            }
            return null;
        }

        #endregion

        #region Critères
        /// <summary>
        /// Creates every criterion view model, assigns each to its field and passes this view model
        /// as owner. It must run before SurfaceReference or the SurfaceReferencePlus properties are
        /// used, since they go through C001 and C002. Calling it again replaces every criterion
        /// object with a new instance.
        /// </summary>
        public void InitCritereModel()
        {
            //0A - La surface minimum d'un logement 1 pièce pour 2 personnes est respectée
            //Règle de gestion : Vrai
            //- S'il ne s'agit pas d'un studio ou 
            //- S'il s'agit d'un studio et(le séjour ou le séjour avec couchage) est >= à 9m2 et la cuisine / coin cuisine > à 0 m2 ou
            //- S'il s'agit d'un studio donc la cuisine / coin cuisine est à 0 et le(le séjour ou le séjour avec couchage) est >= à 12m2
            C00A = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La surface minimum d'un logement 1 pièce pour 2 personnes est respectée"};

            //0B - La surface minimum de chaque chambre est respectée
            //Type de pièce concerné : Chambre uniquement, Les mezzanines et les séjours avec couchage sont exclus
            //La surface minimum est fonction de la catégorie : 7 m2 pour 1,2,3 *, 10m2 pour 4*, 12 m2 pour 5*

            C00B = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La surface minimum de chaque chambre est respectée" };

            //0C - La surface minimum de chaque chambre incluant la majoration par couchage supplémentaire est respectée
            //Type de pièce concerné : Chambre uniquement, on ne prend pas en compte le séjour avec couchage car pas de données de surface sur le séjour.
            //On prend la surface minimale de la catégorie + 3m2 par couchage supplémentaire au-delà des 2 premiers couchage.
            C00C = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La surface minimum incluant la majoration par couchage supplémentaire est respectée" };

            //0D - Le nombre de couchage « maximum » par pièce est respecté
            //Utilisation du terme maximum pour plus de clarté
            //Type de pièce concerné : Chambre, séjour avec couchage, mezzanine
            //Nb couchages de la pièces = au nombre de couchage max de la catégorie par pièce. Le nombre de couchage max par catégorie est de 4 pour 1à 4*, 3 pour 5*
            C00D = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "Le nombre de couchage maximal par pièce est respecté" };

            //0E - La capacité correspond au nombre de couchage renseigné 
            //Simple vérification sur le nombre de couchage et la capacité audité
            C00E = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La capacité correspond au nombre de couchage par pièce" };

            // C000 groups the five sub-checks C00A to C00E, all numbered 0; they stay reachable
            // through their own fields and as children of C000. Its status starts as Passable and
            // its Aide text repeats the rules in the comments above.
            C000 = new CritereSurface0ViewModel(0, this, new CritereOuiNonViewModel[] { C00A, C00B, C00C, C00D, C00E }) { Statut = eStatutCritere.Passable, 
                Critere = new Critere()
                {
                    LibelleCourt = "Respect des contraintes des pièces"
                    , Aide = 
@"0A - La surface minimum d'un logement 1 pièce pour 2 personnes est respectée
Règle de gestion : Vrai
- S'il ne s'agit pas d'un studio ou
- S'il s'agit d'un studio et (le séjour ou le séjour avec couchage) est >= à 9m2 et la cuisine / coin cuisine > à 0 m2 ou
- S'il s'agit d'un studio donc la cuisine / coin cuisine est à 0 et le (le séjour ou le séjour avec couchage) est >= à 12m2

0B - La surface minimum de chaque chambre est respectée
Type de pièce concerné : Chambre uniquement, Les mezzanines et les séjours avec couchage sont exclus
La surface minimum est fonction de la catégorie : 7 m2 pour 1,2,3 *, 10m2 pour 4*, 12 m2 pour 5*

0C - La surface minimum de chaque chambre incluant la majoration par couchage supplémentaire est respectée
Type de pièce concerné : Chambre uniquement, on ne prend pas en compte le séjour avec couchage car pas de données de surface sur le séjour.
On prend la surface minimale de la catégorie + 3m2 par couchage supplémentaire au-delà des 2 premiers couchage.

0D - Le nombre de couchage « maximum » par pièce est respecté
Utilisation du terme maximum pour plus de clarté
Type de pièce concerné : Chambre, séjour avec couchage, mezzanine
Nb couchages de la pièces = au nombre de couchage max de la catégorie par pièce. Le nombre de couchage max par catégorie est de 4 pour 1à 4*, 3 pour 5*

0E - La capacité correspond au nombre de couchage renseigné
Simple vérification sur le nombre de couchage et la capacité audité"
                }
            };

            // C001 and C002 are the surface criteria whose Valeur backs SurfaceReference and the
            // SurfaceReferencePlus properties.
            C001 = new CritereSurfaceViewModel(1, this);
            // C003 shares the line with C002; in every construction below, the first argument is
            // the criterion number and matches the digits of the field name.
            C002 = new CritereSurfaceViewModel(2, this); C003 = new CritereCommunOuiNonViewModel(3, this, true);
            C004 = new CritereCommunOuiNonViewModel(4, this, true);
            C005 = new CritereOuiNonViewModel(5, this, true);
            C006 = new CritereOuiNonViewModel(6, this, true);
            C007 = new CritereOuiNonViewModel(7, this, true);
            C008 = new CritereOuiNonViewModel(8, this, true);
            C009 = new CritereOuiNonViewModel(9, this, true);
            C010 = new CritereOuiNonViewModel(10, this, true);
            C011 = new CritereOuiNonViewModel(11, this, true);
            C012 = new CritereOuiNonViewModel(12, this, true);
            C013 = new CritereOuiNonViewModel(13, this, true);
            C014 = new CritereCommunOuiNonViewModel(14, this, true);
            C015 = new CritereCommunOuiNonViewModel(15, this, true);
            C016 = new CritereCommunOuiNonViewModel(16, this, true);
            C017 = new CritereOuiNonViewModel(17, this, true);
            C018 = new CritereOuiNonViewModel(18, this, true);
            C019 = new CritereOuiNonViewModel(19, this, true);
            C020 = new CritereOuiNonViewModel(20, this, true);
            // Composite criteria bundle unnumbered yes/no sub-items (number 0, AfficherNumero
            // false) under one numbered criterion: 21, 39, 44 and 64 have two each, 63 has ten and
            // 65 has twenty-two.
            C021 = new CritereCompositeOuiNonViewModel(21, this, true, 
                new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "Seau, balai, serpillière", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "Aspirateur ou équipement équivalent", AfficherNumero = false });
            C022 = new CritereOuiNonViewModel(22, this, true);
            C023 = new CritereCommunOuiNonViewModel(23, this, true);
            C024 = new CritereCommunOuiNonViewModel(24, this, true);
            // The third argument is false for 25, 26, 41 and 42 only, and true for every other
            // yes/no criterion and sub-item here.
            C025 = new CritereCommunOuiNonViewModel(25, this, false);
            C026 = new CritereCommunOuiNonViewModel(26, this, false);
            C027 = new CritereOuiNonViewModel(27, this, true);
            C028 = new CritereCommunOuiNonViewModel(28, this, true);
            C029 = new CritereCommunOuiNonViewModel(29, this, true);
            C030 = new CritereCommunOuiNonViewModel(30, this, true);
            C031 = new CritereCommunOuiNonViewModel(31, this, true);
            C032 = new CritereCommunOuiNonViewModel(32, this, true);
            C033 = new CritereCommunOuiNonViewModel(33, this, true);
            C034 = new CritereCommunOuiNonViewModel(34, this, true);
            C035 = new CritereCommunOuiNonViewModel(35, this, true);
            C036 = new CritereCommunOuiNonViewModel(36, this, true); 
            C037 = new CritereOuiNonViewModel(37, this, true);
            C038 = new CritereOuiNonViewModel(38, this, true);
            // 39 and 44 use the same two sub-item labels, but each call creates its own separate
            // sub-item instances.
            C039 = new CritereCompositeOuiNonViewModel(39, this, true, 
                new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "- Lavabo avec eau chaude", AfficherNumero = false}
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche", AfficherNumero = false });

            C040 = new CritereCommunOuiNonViewModel(40, this, true);
            C041 = new CritereCommunOuiNonViewModel(41, this, false);
            C042 = new CritereCommunOuiNonViewModel(42, this, false);
            C043 = new CritereOuiNonViewModel(43, this, true);
            C044 = new CritereCompositeOuiNonViewModel(44, this, true, 
                new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "- Lavabo avec eau chaude", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche", AfficherNumero = false });

            C045 = new CritereCommunOuiNonViewModel(45, this, true);
            C046 = new CritereCommunOuiNonViewModel(46, this, true);
            C047 = new CritereCommunOuiNonViewModel(47, this, true);
            C048 = new CritereCommunOuiNonViewModel(48, this, true);
            C049 = new CritereCommunOuiNonViewModel(49, this, true);
            C050 = new CritereCommunOuiNonViewModel(50, this, true);
            C051 = new CritereCommunOuiNonViewModel(51, this, true);
            C052 = new CritereCommunOuiNonViewModel(52, this, true);
            C053 = new CritereCommunOuiNonViewModel(53, this, true);
            C054 = new CritereCommunOuiNonViewModel(54, this, true);
            C055 = new CritereCommunOuiNonViewModel(55, this, true);
            C056 = new CritereOuiNonViewModel(56, this, true);
            // The combo maps labels to the numeric values 1 to 4; "4 ou +" stores 4, so any count
            // of four or more is recorded as 4.
            C057 = new CritereComboViewModel(57, this, 
                new List<Tuple<string, float>>()
                { 
                    new Tuple<string, float>("1", 1)
                    , new Tuple<string, float>("2", 2)
                    , new Tuple<string, float>("3", 3)
                    , new Tuple<string, float>("4 ou +", 4)
                });
            C058 = new CritereOuiNonViewModel(58, this, true);
            C059 = new CritereOuiNonViewModel(59, this, true);
            C060 = new CritereOuiNonViewModel(60, this, true);
            C061 = new CritereOuiNonViewModel(61, this, true);
            C062 = new CritereOuiNonViewModel(62, this, true);
            C063 = new CritereCompositeOuiNonViewModel(63, this, true, 
                new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 verres à eau", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 verre à vin", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 assiettes plates et 2 assiettes creuses", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 assiettes à dessert", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 grandes cuillères", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 petites cuillères", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 couteaux", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 fourchettes", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 bols", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 tasses ou mugs", AfficherNumero = false });
            C064 = new CritereCompositeOuiNonViewModel(64, this, true, 
                new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 coupe a champagne", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 verre à apéritif", AfficherNumero = false });
            C065 = new CritereCompositeOuiNonViewModel(65, this, true, 
                new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 saladier", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 plat allant au four", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "2 casseroles", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 poêle", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 fait-tout", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 tire-bouchon", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 décapsuleur", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 paire de ciseaux", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 planche à découper", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 couteau à pain", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 passoire", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 couvercle", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 essoreuse à salade", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 moule à tarte et/ou moule à gâteau", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 ouvre-boîte", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 économe", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 dessous de plat", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 verre doseur", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 louche", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 écumoire", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 spatule", AfficherNumero = false }
                , new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "1 fouet", AfficherNumero = false });
            C066 = new CritereOuiNonViewModel(66, this, true);
            C067 = new CritereOuiNonViewModel(67, this, true);
            C068 = new CritereOuiNonViewModel(68, this, true);
            C069 = new CritereOuiNonViewModel(69, this, true);
            C070 = new CritereOuiNonViewModel(70, this, true);
            C071 = new CritereOuiNonViewModel(71, this, true);
            C072 = new CritereOuiNonViewModel(72, this, true);
            C073 = new CritereOuiNonViewModel(73, this, true);
            C074 = new CritereOuiNonViewModel(74, this, true);
            C075 = new CritereOuiNonViewModel(75, this, true);
            C076 = new CritereOuiNonViewModel(76, this, true);
            C077 = new CritereOuiNonViewModel(77, this, true);
            C078 = new CritereOuiNonViewModel(78, this, true);
            C079 = new CritereOuiNonViewModel(79, this, true);
            C080 = new CritereOuiNonViewModel(80, this, true);
            C081 = new CritereOuiNonViewModel(81, this, true);
            C082 = new CritereOuiNonViewModel(82, this, true);
            C083 = new CritereOuiNonViewModel(83, this, true);
            C084 = new CritereOuiNonViewModel(84, this, true);
            C085 = new CritereOuiNonViewModel(85, this, true);
            C086 = new CritereOuiNonViewModel(86, this, true);
            C087 = new CritereOuiNonViewModel(87, this, true);
            C088 = new CritereOuiNonViewModel(88, this, true);
            C089 = new CritereOuiNonViewModel(89, this, true);
            C090 = new CritereOuiNonViewModel(90, this, true);
            C091 = new CritereOuiNonViewModel(91, this, true);
            C092 = new CritereOuiNonViewModel(92, this, true);
            C093 = new CritereOuiNonViewModel(93, this, true);
            C094 = new CritereOuiNonViewModel(94, this, true);
            // 95 to 99 are the last CritereCommunOuiNonViewModel instances; every criterion from
            // 100 to 133 is a plain CritereOuiNonViewModel.
            C095 = new CritereCommunOuiNonViewModel(95, this, true);
            C096 = new CritereCommunOuiNonViewModel(96, this, true);
            C097 = new CritereCommunOuiNonViewModel(97, this, true);
            C098 = new CritereCommunOuiNonViewModel(98, this, true);
            C099 = new CritereCommunOuiNonViewModel(99, this, true);
            C100 = new CritereOuiNonViewModel(100, this, true);
            C101 = new CritereOuiNonViewModel(101, this, true);
            C102 = new CritereOuiNonViewModel(102, this, true);
            C103 = new CritereOuiNonViewModel(103, this, true);
            C104 = new CritereOuiNonViewModel(104, this, true);
            C105 = new CritereOuiNonViewModel(105, this, true);
            C106 = new CritereOuiNonViewModel(106, this, true);
            C107 = new CritereOuiNonViewModel(107, this, true);
            C108 = new CritereOuiNonViewModel(108, this, true);
            C109 = new CritereOuiNonViewModel(109, this, true);
            C110 = new CritereOuiNonViewModel(110, this, true);
            C111 = new CritereOuiNonViewModel(111, this, true);
            C112 = new CritereOuiNonViewModel(112, this, true);
            C113 = new CritereOuiNonViewModel(113, this, true);
            C114 = new CritereOuiNonViewModel(114, this, true);
            C115 = new CritereOuiNonViewModel(115, this, true);
            C116 = new CritereOuiNonViewModel(116, this, true);
            C117 = new CritereOuiNonViewModel(117, this, true);
            C118 = new CritereOuiNonViewModel(118, this, true);
            C119 = new CritereOuiNonViewModel(119, this, true);
            C120 = new CritereOuiNonViewModel(120, this, true);
            C121 = new CritereOuiNonViewModel(121, this, true);
            C122 = new CritereOuiNonViewModel(122, this, true);
            C123 = new CritereOuiNonViewModel(123, this, true);
            C124 = new CritereOuiNonViewModel(124, this, true);
            C125 = new CritereOuiNonViewModel(125, this, true);
            C126 = new CritereOuiNonViewModel(126, this, true);
            C127 = new CritereOuiNonViewModel(127, this, true);
            C128 = new CritereOuiNonViewModel(128, this, true);
            C129 = new CritereOuiNonViewModel(129, this, true);
            C130 = new CritereOuiNonViewModel(130, this, true); 
            C131 = new CritereOuiNonViewModel(131, this, true);
            C132 = new CritereOuiNonViewModel(132, this, true);
            // C133 is the highest number created; the method assigns each number from 1 to 133
            // exactly once, plus the number-0 group C000 and its five sub-checks.
            C133 = new CritereOuiNonViewModel(133, this, true);
        }
        #endregion
    }
}
