/*
 * Holds the criteria and questions of a 2022-format visit result and connects them to the scoring
 * engine reached through InstanceMoteur. InitCritereModel builds criterion 0 with its five
 * sub-checks and the numbered criteria 1 to 133. InitQuestionModel builds the yes/no questions and
 * the general questions, and every one of these objects receives this view model. The surface
 * properties read and write the Valeur of C001 and C002, so those criteria must exist before the
 * properties are read or bound. ActualiserResultat pushes every entry of Criteres and Questions to
 * the engine and then asks it to recompute. GetCriteres, GetInfoCritere and GetInfoQuestion turn
 * numbers and question types back into these objects, and GetCriteres(piece) first asks the engine
 * which numbers apply to a piece.
 */
using Jalvoto.Glam.Models;
using System.Collections.Generic;
using MvvmCross;
using System.Linq;
using MvvmCross.ViewModels;
using Jalvoto.Glam.Mobile.Core.Utils;
using static Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites.ResultatViewModel;
using Jalvoto.Glam.Models.Enums;
using System;
using MvvmCross.Navigation;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur;
using Newtonsoft.Json;
using Jalvoto.Glam.UI.Helpers;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Itemsource;
using Jalvoto.Glam.Mobile.Core.Utils.MVxOverrides;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisite2022View")]
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {      
        /// <summary>
        /// General question for the dwelling type, created by InitQuestionModel with
        /// eQuestion.TypeLogement; it is null until that method has run.
        /// </summary>
        public QuestionEnumViewModel<eTypeLogement> QGen_TypeLogement { get; set; }
        /// <summary>
        /// Backed by criterion 1 rather than by a field, so this property and the criterion always
        /// hold the same value. Reading or writing it before InitCritereModel has created C001
        /// throws a NullReferenceException.
        /// </summary>
        public double? SurfaceReference
        {
            get => C001.Valeur;
            // Unlike the field-backed properties below, this setter has no equality test, so both
            // notifications fire on every assignment, even when the value is unchanged.
            set
            {
                C001.Valeur = value;
                RaisePropertyChangedWithTrace(() => SurfaceReference);
                // SurfaceMajoree is computed from this value, so bindings on it must be told to
                // re-read it as well.
                RaisePropertyChangedWithTrace(() => SurfaceMajoree);
            }
        }
        /// <summary>
        /// Field-backed value. The inequality test means an equal value is ignored, and SetProperty
        /// stores a new value and raises its change notification.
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
        /// Field-backed like SurfaceMeuble. Nothing in this part of the class reads or computes it;
        /// it is only stored and notified.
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
        /// <summary>
        /// Habitable surface is the numerator of SurfaceMajoree.
        /// </summary>
        public double? SurfaceHabitable
        {
            get => _SurfaceHabitable;
            set
            {
                if (_SurfaceHabitable != value)
                {
                    SetProperty(ref _SurfaceHabitable, value);
                    // This sits inside the inequality test, so SurfaceMajoree is re-notified only
                    // when the habitable surface actually changes.
                    RaisePropertyChangedWithTrace(() => SurfaceMajoree);
                }
            }
        }
        /// <summary>
        /// Percentage by which the habitable surface exceeds the reference surface, floored at
        /// zero. A null surface counts as 0 and the divisor is at least 1, so a missing or sub-1
        /// reference never divides by zero. Example: habitable 30 and reference 20 give 30/20 =
        /// 1.5, minus 1 = 0.5, times 100 = 50. Habitable 15 and reference 20 give -25, which is
        /// clamped to 0. Math.Round uses banker's rounding, so 12.5 becomes 12. The value is never
        /// null despite the nullable type.
        /// </summary>
        public double? SurfaceMajoree => (Math.Max(0,Math.Round(((SurfaceHabitable ?? 0) / Math.Max(SurfaceReference ?? 0,1) - 1) * 100)));
        public double? SurfaceReferencePlus100Pourcent 
        { 
            get => C002.Valeur;
            set 
            {
                C002.Valeur = value;
                RaisePropertyChangedWithTrace(() => SurfaceReferencePlus100Pourcent);                
            } 

        }
        public double? SurfaceReferencePlus25Pourcent 
        { 
            get => C002.Valeur;
            set 
            {
                C002.Valeur = value;
                RaisePropertyChangedWithTrace(() => SurfaceReferencePlus25Pourcent);                
            } 

        }
        public double? SurfaceReferencePlus50Pourcent 
        { 
            get => C002.Valeur;
            set 
            {
                C002.Valeur = value;
                RaisePropertyChangedWithTrace(() => SurfaceReferencePlus50Pourcent);                
            } 

        }
        public double? SurfaceReferencePlus75Pourcent 
        { 
            get => C002.Valeur;
            set 
            {
                C002.Valeur = value;
                RaisePropertyChangedWithTrace(() => SurfaceReferencePlus75Pourcent);                
            } 

        }
        /// <summary>
        /// Read-only access to the visit view model held in _visiteViewModel, exposed through the
        /// IVisite interface; there is no setter.
        /// </summary>
        public IVisite Visite
        {
            get => _visiteViewModel;
        }

        /// <summary>
        /// SetProperty stores the new Meuble and raises the change notification; assigning the same
        /// reference again does nothing.
        /// </summary>
        public Meuble Meuble
        {
            get => _Meuble;
            set
            {
                if (_Meuble != value)
                    SetProperty(ref _Meuble, value);
            }
        }

        /// <summary>
        /// Same pattern as Meuble: only a different CInfoCommune instance is stored and notified.
        /// </summary>
        public CInfoCommune Commune
        {
            get => _Commune;
            set
            {
                if (_Commune != value)
                    SetProperty(ref _Commune, value);
            }
        }

        /// <summary>
        /// Computed on every read by calling PiecesVisible(), so each access gets the result of a
        /// fresh call rather than a stored list.
        /// </summary>
        public List<IPiece> PiecesVisibles
        {
            get => PiecesVisible();
        }

        /// <summary>
        /// Signals every criterion, then every question, to the engine, and only then asks it to
        /// recompute the result for this view model. The recomputation therefore runs after all
        /// change notifications have been delivered. The cost grows with the number of entries in
        /// Criteres and Questions.
        /// </summary>
        public void ActualiserResultat()
        {

            // Criteres is keyed by criterion number. The engine receives the key rather than the
            // criterion object, together with this view model.
            foreach (var critere in Criteres)
            {
                // The third argument is passed as true on this bulk path; its effect depends on
                // the engine method.
                InstanceMoteur.NotifierChangementCritere(critere.Key, this, true);
            }

            // Questions is keyed by eQuestion, and each key is passed the same way, without the
            // extra flag.
            foreach (var question in Questions)
            {
                InstanceMoteur.NotifierChangementQuestion(question.Key, this);
            }
            // This final call is made once, after both loops, whatever the number of entries,
            // including when both collections are empty.
            InstanceMoteur.ActualiserResultat(this);
        }

        /// <summary>
        /// Builds a new list of every criterion value in Criteres, in its enumeration order. The
        /// caller can add to or remove from the list without changing Criteres itself.
        /// </summary>
        public List<IInfoCritere> GetAllCriteres()
        {
            return Criteres.Select(x => x.Value).ToList( );
        }

        /// <summary>
        /// Resolves a list of criterion numbers into criterion objects for one piece. Criteria
        /// marked EstCommun are replaced by their per-piece instance, while the others are returned
        /// as the shared object itself.
        /// </summary>
        public List<IInfoCritere> GetCriteres(IPiece piece, List<int> extracteur)
        {
            // A null number list means no criteria and yields an empty list rather than an
            // exception.
            if (extracteur == null)
            {
                return new List<IInfoCritere>();
            }
            var criteres = new List<IInfoCritere>();
            // Numbers are visited in ascending order, so the result follows criterion numbering
            // whatever order the caller supplied. A number listed twice yields two entries,
            // because OrderBy keeps duplicates.
            foreach (var i in extracteur.OrderBy(i => i))
            {
                // Each number is looked up in Criteres and cast with as, so the entry must be a
                // CritereViewModel for the EstCommun test to run.
                var criterePiece = Criteres?[i] as CritereViewModel;
                // For a shared criterion the piece is cast to PieceViewModel. A piece of another
                // type reaches GetCriterePiece as null.
                if (criterePiece.EstCommun)
                {
                    // Récupération du critère par pièce si existant
                    var _critereTemp = criterePiece.GetCriterePiece(piece as PieceViewModel);

                    // A shared criterion that has no per-piece instance for this piece is left out
                    // of the result entirely; the shared object is not added in its place.
                    if (_critereTemp != null)
                    {
                        // The per-piece instance is given the shared criterion's Critere
                        // definition before being returned, so it carries the same LibelleCourt
                        // and Aide.
                        _critereTemp.Critere = criterePiece.Critere;
                        criteres.Add(_critereTemp);
                    }
                }
                else
                {
                    // A non-shared criterion is the same object whatever the piece, so answering
                    // it for one piece answers it for every piece.
                    criteres.Add(criterePiece);
                }
            }
            return criteres;
        }

        /// <summary>
        /// Gathers the criterion numbers that apply to a piece from three engine calls:
        /// GetCriteresEtatProprete (keyed by the piece type only), GetCriteresGeneraux, and
        /// GetCriteresSpecifiques (which also receives this view model). It then resolves them with
        /// the overload above.
        /// </summary>
        public List<IInfoCritere> GetCriteres(IPiece piece)
        {
            var critereEtatPropretePieceTemp = InstanceMoteur.GetCriteresEtatProprete(piece.Type);
            var critereGeneralTemp = InstanceMoteur.GetCriteresGeneraux(piece);
            var critereSpecifiqueTemp = InstanceMoteur.GetCriteresSpecifiques(piece, this);

            // A source that returns null counts as empty. Union drops duplicates, so a number
            // reported by more than one source appears once. For example, {3, 5}, {5, 7} and null
            // give {3, 5, 7}.
            var critereATester = (critereEtatPropretePieceTemp ?? new int[0])
                .Union(critereGeneralTemp ?? new int[0])
                .Union(critereSpecifiqueTemp ?? new int[0]).ToList();

            // The order of the merged list does not matter here, because the overload sorts the
            // numbers ascending before resolving them.
            var criteres = GetCriteres(piece, critereATester);

            return criteres;
        }

        /// <summary>
        /// A number present in Criteres returns that entry directly, and the suffix is ignored. Any
        /// other number is handed to GetSpecialCritere together with the suffix, and that result is
        /// returned unchanged.
        /// </summary>
        public IInfoCritere GetInfoCritere(int numeroCritere, string suffix = "")
        {
            // The ContainsKey test keeps an unknown number from reaching the indexer.
            if (!Criteres.ContainsKey(numeroCritere))
                return GetSpecialCritere(numeroCritere, suffix);
            return Criteres[numeroCritere];
        }

        /// <summary>
        /// Typed lookup. The entry is cast with as, so a criterion whose value type differs from
        /// TValue yields null rather than an exception. The GetSpecialCritere fallback is cast the
        /// same way.
        /// </summary>
        public IInfoCritere<TValue> GetInfoCritere<TValue>(int numeroCritere, string suffix = "") where TValue : struct
        {
            if (Criteres.ContainsKey(numeroCritere))
                return Criteres[numeroCritere] as IInfoCritere<TValue>;
            return GetSpecialCritere(numeroCritere, "") as IInfoCritere<TValue>;
        }

        /// <summary>
        /// Returns null when no question of this type is present in Questions, so callers must
        /// handle a missing question.
        /// </summary>
        public IInfoQuestion GetInfoQuestion(Models.Enums.eQuestion type, string suffix = "")
        {
            if (!Questions.ContainsKey(type))
                return null;
            return Questions[type];
        }

        /// <summary>
        /// Works like the untyped lookup but adds an as cast, so both an unknown type and a
        /// question with another value type yield null.
        /// </summary>
        public IInfoQuestion<TValue> GetInfoQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            if (Questions.ContainsKey(typeQuestion))
                return Questions[typeQuestion] as IInfoQuestion<TValue>;
            return null;
        }

        /// <summary>
        /// Creates every criterion object and assigns it to its field, replacing whatever each
        /// field held before. Criterion 0 is built from five yes/no sub-checks, and criteria 1 to
        /// 133 each get their own field and number. The class chosen for each number decides how
        /// that criterion is answered: surface value, yes/no, CritereCommun yes/no, composite list
        /// of yes/no items, or choice list.
        /// </summary>
        public void InitCritereModel()
        {
            // The five sub-checks C00A to C00E all carry number 0 and are handed to the C000
            // constructor below. Each LibelleCourt is the label of one rule.
            C00A = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La surface minimum d'un logement 1 pièce pour 2 personnes est respectée" };
            C00B = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La surface minimum de chaque chambre est respectée" };
            C00C = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La surface minimum incluant la majoration par couchage supplémentaire est respectée" };
            C00D = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "Le nombre de couchage maximal par pièce est respecté" };
            C00E = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = "La capacité correspond au nombre de couchage par pièce" };
            // Criterion 0 starts with the status Respecté before any sub-check has been answered.
            // Its Critere definition is built inline here, and its help text sets out the rule for
            // each of the sub-checks 0A to 0E.
            C000 = new CritereSurface0ViewModel(0, this,C00A,C00B,C00C,C00D,C00E)
            {
                Statut = eStatutCritere.Respecté,
                Critere = new Critere
                {
                    LibelleCourt = "Respect des contraintes des pièces",
                    Aide = @"0A - La surface minimum d'un logement 1 pièce pour 2 personnes est respectée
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
            // Criteria 1 and 2 are surface criteria, and their Valeur is what the surface
            // properties at the top of this class read and write.
            C001 =
              new CritereSurfaceViewModel(numero: 1, resultatViewModel: this);
            C002 =
              new CritereSurfaceViewModel(numero: 2, resultatViewModel: this); 
            // CritereCommunOuiNonViewModel and CritereOuiNonViewModel are both created here with
            // estSupplement set to true; the class, not the flag, is what differs from one number
            // to the next.
            C003 =
              new CritereCommunOuiNonViewModel(numero: 3, resultatViewModel: this, estSupplement: true);
            C004 =
              new CritereCommunOuiNonViewModel(numero: 4, resultatViewModel: this, estSupplement: true);
            C005 =
              new CritereOuiNonViewModel(numero: 5, resultatViewModel: this, estSupplement: true);
            C006 =
              new CritereOuiNonViewModel(numero: 6, resultatViewModel: this, estSupplement: true);
            C007 =
              new CritereOuiNonViewModel(numero: 7, resultatViewModel: this, estSupplement: true);
            C008 =
              new CritereOuiNonViewModel(numero: 8, resultatViewModel: this, estSupplement: true);
            C009 =
              new CritereOuiNonViewModel(numero: 9, resultatViewModel: this, estSupplement: true);
            C010 =
              new CritereOuiNonViewModel(numero: 10, resultatViewModel: this, estSupplement: true);
            C011 =
              new CritereOuiNonViewModel(numero: 11, resultatViewModel: this, estSupplement: true);
            C012 =
              new CritereOuiNonViewModel(numero: 12, resultatViewModel: this, estSupplement: true);
            C013 =
              new CritereOuiNonViewModel(numero: 13, resultatViewModel: this, estSupplement: true);
            C014 =
              new CritereCommunOuiNonViewModel(numero: 14, resultatViewModel: this, estSupplement: true);
            C015 =
              new CritereCommunOuiNonViewModel(numero: 15, resultatViewModel: this, estSupplement: true);
            C016 =
              new CritereCommunOuiNonViewModel(numero: 16, resultatViewModel: this, estSupplement: true);
            C017 =
              new CritereOuiNonViewModel(numero: 17, resultatViewModel: this, estSupplement: true);
            C018 =
              new CritereOuiNonViewModel(numero: 18, resultatViewModel: this, estSupplement: true);
            C019 =
              new CritereOuiNonViewModel(numero: 19, resultatViewModel: this, estSupplement: true);
            C020 =
              new CritereOuiNonViewModel(numero: 20, resultatViewModel: this, estSupplement: true);
            // Criterion 21 is a composite. The items after estSupplement are its sub-criteria,
            // each numbered 0, with AfficherNumero set to false and its own LibelleCourt as its
            // label.
            C021 =
              new CritereCompositeOuiNonViewModel(numero: 21, resultatViewModel: this ,
              estSupplement:true ,            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "Seau, balai, serpillière", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "Aspirateur ou équipement équivalent", AfficherNumero = false } );
                                        
            C022 =
              new CritereOuiNonViewModel(numero: 22, resultatViewModel: this, estSupplement: true);
            C023 =
              new CritereCommunOuiNonViewModel(numero: 23, resultatViewModel: this, estSupplement: true);
            C024 =
              new CritereCommunOuiNonViewModel(numero: 24, resultatViewModel: this, estSupplement: true);
            // Criteria 25 and 26, and later 41 and 42, pass estSurChaqueEquipement instead of
            // estSupplement, so their estSupplement argument keeps its default value.
            C025 =
              new CritereCommunOuiNonViewModel(numero: 25, resultatViewModel: this, estSurChaqueEquipement: true);
            C026 =
              new CritereCommunOuiNonViewModel(numero: 26, resultatViewModel: this, estSurChaqueEquipement: true);
            C027 =
              new CritereOuiNonViewModel(numero: 27, resultatViewModel: this, estSupplement: true);
            C028 =
              new CritereCommunOuiNonViewModel(numero: 28, resultatViewModel: this, estSupplement: true);
            C029 =
              new CritereCommunOuiNonViewModel(numero: 29, resultatViewModel: this, estSupplement: true);
            C030 =
              new CritereCommunOuiNonViewModel(numero: 30, resultatViewModel: this, estSupplement: true);
            C031 =
              new CritereCommunOuiNonViewModel(numero: 31, resultatViewModel: this, estSupplement: true);
            C032 =
              new CritereCommunOuiNonViewModel(numero: 32, resultatViewModel: this, estSupplement: true);
            C033 =
              new CritereCommunOuiNonViewModel(numero: 33, resultatViewModel: this, estSupplement: true);
            C034 =
              new CritereCommunOuiNonViewModel(numero: 34, resultatViewModel: this, estSupplement: true);
            C035 =
              new CritereCommunOuiNonViewModel(numero: 35, resultatViewModel: this, estSupplement: true);
            C036 =
              new CritereCommunOuiNonViewModel(numero: 36, resultatViewModel: this, estSupplement: true);
            C037 =
              new CritereOuiNonViewModel(numero: 37, resultatViewModel: this, estSupplement: true);
            C038 =
              new CritereOuiNonViewModel(numero: 38, resultatViewModel: this, estSupplement: true);
            // Criteria 39 and 44 list the same two sub-items, but each builds its own
            // sub-criterion objects, so the two composites do not share instances.
            C039 =
              new CritereCompositeOuiNonViewModel(numero: 39, resultatViewModel: this ,
              estSupplement:true ,            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "- Lavabo avec eau chaude", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche", AfficherNumero = false } );
                                        
            C040 =
              new CritereCommunOuiNonViewModel(numero: 40, resultatViewModel: this, estSupplement: true);
            C041 =
              new CritereCommunOuiNonViewModel(numero: 41, resultatViewModel: this, estSurChaqueEquipement: true);
            C042 =
              new CritereCommunOuiNonViewModel(numero: 42, resultatViewModel: this, estSurChaqueEquipement: true);
            C043 =
              new CritereOuiNonViewModel(numero: 43, resultatViewModel: this, estSupplement: true);
            C044 =
              new CritereCompositeOuiNonViewModel(numero: 44, resultatViewModel: this ,
              estSupplement:true ,            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "- Lavabo avec eau chaude", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "- Douche ou baignoire équipée d’une douche avec pare douche", AfficherNumero = false } );
                                        
            C045 =
              new CritereCommunOuiNonViewModel(numero: 45, resultatViewModel: this, estSupplement: true);
            C046 =
              new CritereCommunOuiNonViewModel(numero: 46, resultatViewModel: this, estSupplement: true);
            C047 =
              new CritereCommunOuiNonViewModel(numero: 47, resultatViewModel: this, estSupplement: true);
            C048 =
              new CritereCommunOuiNonViewModel(numero: 48, resultatViewModel: this, estSupplement: true);
            C049 =
              new CritereCommunOuiNonViewModel(numero: 49, resultatViewModel: this, estSupplement: true);
            C050 =
              new CritereCommunOuiNonViewModel(numero: 50, resultatViewModel: this, estSupplement: true);
            C051 =
              new CritereCommunOuiNonViewModel(numero: 51, resultatViewModel: this, estSupplement: true);
            C052 =
              new CritereCommunOuiNonViewModel(numero: 52, resultatViewModel: this, estSupplement: true);
            C053 =
              new CritereCommunOuiNonViewModel(numero: 53, resultatViewModel: this, estSupplement: true);
            C054 =
              new CritereCommunOuiNonViewModel(numero: 54, resultatViewModel: this, estSupplement: true);
            C055 =
              new CritereCommunOuiNonViewModel(numero: 55, resultatViewModel: this, estSupplement: true);
            C056 =
              new CritereOuiNonViewModel(numero: 56, resultatViewModel: this, estSupplement: true);
            // Criterion 57 is a choice list rather than a yes/no criterion. Each tuple pairs the
            // label shown with its numeric value, so "4 ou +" maps to 4 and the other labels map
            // to their own digit.
            C057 =
             new CritereComboViewModel(numero: 57, resultatViewModel: this,
             listeValeurs: new List<Tuple<string, float>>()
             {
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4 ou +", 4f)
             });
            C058 =
              new CritereOuiNonViewModel(numero: 58, resultatViewModel: this, estSupplement: true);
            C059 =
              new CritereOuiNonViewModel(numero: 59, resultatViewModel: this, estSupplement: true);
            C060 =
              new CritereOuiNonViewModel(numero: 60, resultatViewModel: this, estSupplement: true);
            C061 =
              new CritereOuiNonViewModel(numero: 61, resultatViewModel: this, estSupplement: true);
            C062 =
              new CritereOuiNonViewModel(numero: 62, resultatViewModel: this, estSupplement: true);
            // Criteria 63, 64 and 65 are composites with ten, two and twenty-two sub-items
            // respectively. Every sub-item is numbered 0 and shows no number.
            C063 =
              new CritereCompositeOuiNonViewModel(numero: 63, resultatViewModel: this ,
              estSupplement:true ,            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 verres à eau", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 verre à vin", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 assiettes plates et 2 assiettes creuses", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 assiettes à dessert", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 grandes cuillères", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 petites cuillères", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 couteaux", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 fourchettes", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 bols", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 tasses ou mugs", AfficherNumero = false } );
                                        
            C064 =
              new CritereCompositeOuiNonViewModel(numero: 64, resultatViewModel: this ,
              estSupplement:true ,            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 coupe a champagne", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 verre à apéritif", AfficherNumero = false } );
                                        
            C065 =
              new CritereCompositeOuiNonViewModel(numero: 65, resultatViewModel: this ,
              estSupplement:true ,            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 saladier", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 plat allant au four", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "2 casseroles", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 poêle", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 fait-tout", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 tire-bouchon", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 décapsuleur", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 paire de ciseaux", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 planche à découper", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 couteau à pain", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 passoire", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 couvercle", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 essoreuse à salade", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 moule à tarte et/ou moule à gâteau", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 ouvre-boîte", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 économe", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 dessous de plat", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 verre doseur", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 louche", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 écumoire", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 spatule", AfficherNumero = false } , 
            new CritereOuiNonViewModel(numero:0,resultatViewModel: this) { LibelleCourt = "1 fouet", AfficherNumero = false } );
                                        
            // From 66 to 94, every criterion is a plain CritereOuiNonViewModel with estSupplement
            // set to true.
            C066 =
              new CritereOuiNonViewModel(numero: 66, resultatViewModel: this, estSupplement: true);
            C067 =
              new CritereOuiNonViewModel(numero: 67, resultatViewModel: this, estSupplement: true);
            C068 =
              new CritereOuiNonViewModel(numero: 68, resultatViewModel: this, estSupplement: true);
            C069 =
              new CritereOuiNonViewModel(numero: 69, resultatViewModel: this, estSupplement: true);
            C070 =
              new CritereOuiNonViewModel(numero: 70, resultatViewModel: this, estSupplement: true);
            C071 =
              new CritereOuiNonViewModel(numero: 71, resultatViewModel: this, estSupplement: true);
            C072 =
              new CritereOuiNonViewModel(numero: 72, resultatViewModel: this, estSupplement: true);
            C073 =
              new CritereOuiNonViewModel(numero: 73, resultatViewModel: this, estSupplement: true);
            C074 =
              new CritereOuiNonViewModel(numero: 74, resultatViewModel: this, estSupplement: true);
            C075 =
              new CritereOuiNonViewModel(numero: 75, resultatViewModel: this, estSupplement: true);
            C076 =
              new CritereOuiNonViewModel(numero: 76, resultatViewModel: this, estSupplement: true);
            C077 =
              new CritereOuiNonViewModel(numero: 77, resultatViewModel: this, estSupplement: true);
            C078 =
              new CritereOuiNonViewModel(numero: 78, resultatViewModel: this, estSupplement: true);
            C079 =
              new CritereOuiNonViewModel(numero: 79, resultatViewModel: this, estSupplement: true);
            C080 =
              new CritereOuiNonViewModel(numero: 80, resultatViewModel: this, estSupplement: true);
            C081 =
              new CritereOuiNonViewModel(numero: 81, resultatViewModel: this, estSupplement: true);
            C082 =
              new CritereOuiNonViewModel(numero: 82, resultatViewModel: this, estSupplement: true);
            C083 =
              new CritereOuiNonViewModel(numero: 83, resultatViewModel: this, estSupplement: true);
            C084 =
              new CritereOuiNonViewModel(numero: 84, resultatViewModel: this, estSupplement: true);
            C085 =
              new CritereOuiNonViewModel(numero: 85, resultatViewModel: this, estSupplement: true);
            C086 =
              new CritereOuiNonViewModel(numero: 86, resultatViewModel: this, estSupplement: true);
            C087 =
              new CritereOuiNonViewModel(numero: 87, resultatViewModel: this, estSupplement: true);
            C088 =
              new CritereOuiNonViewModel(numero: 88, resultatViewModel: this, estSupplement: true);
            C089 =
              new CritereOuiNonViewModel(numero: 89, resultatViewModel: this, estSupplement: true);
            C090 =
              new CritereOuiNonViewModel(numero: 90, resultatViewModel: this, estSupplement: true);
            C091 =
              new CritereOuiNonViewModel(numero: 91, resultatViewModel: this, estSupplement: true);
            C092 =
              new CritereOuiNonViewModel(numero: 92, resultatViewModel: this, estSupplement: true);
            C093 =
              new CritereOuiNonViewModel(numero: 93, resultatViewModel: this, estSupplement: true);
            C094 =
              new CritereOuiNonViewModel(numero: 94, resultatViewModel: this, estSupplement: true);
            // Criteria 95 to 99 use the CritereCommun yes/no class.
            C095 =
              new CritereCommunOuiNonViewModel(numero: 95, resultatViewModel: this, estSupplement: true);
            C096 =
              new CritereCommunOuiNonViewModel(numero: 96, resultatViewModel: this, estSupplement: true);
            C097 =
              new CritereCommunOuiNonViewModel(numero: 97, resultatViewModel: this, estSupplement: true);
            C098 =
              new CritereCommunOuiNonViewModel(numero: 98, resultatViewModel: this, estSupplement: true);
            C099 =
              new CritereCommunOuiNonViewModel(numero: 99, resultatViewModel: this, estSupplement: true);
            // From 100 to 133, every criterion is again a plain CritereOuiNonViewModel with
            // estSupplement set to true.
            C100 =
              new CritereOuiNonViewModel(numero: 100, resultatViewModel: this, estSupplement: true);
            C101 =
              new CritereOuiNonViewModel(numero: 101, resultatViewModel: this, estSupplement: true);
            C102 =
              new CritereOuiNonViewModel(numero: 102, resultatViewModel: this, estSupplement: true);
            C103 =
              new CritereOuiNonViewModel(numero: 103, resultatViewModel: this, estSupplement: true);
            C104 =
              new CritereOuiNonViewModel(numero: 104, resultatViewModel: this, estSupplement: true);
            C105 =
              new CritereOuiNonViewModel(numero: 105, resultatViewModel: this, estSupplement: true);
            C106 =
              new CritereOuiNonViewModel(numero: 106, resultatViewModel: this, estSupplement: true);
            C107 =
              new CritereOuiNonViewModel(numero: 107, resultatViewModel: this, estSupplement: true);
            C108 =
              new CritereOuiNonViewModel(numero: 108, resultatViewModel: this, estSupplement: true);
            C109 =
              new CritereOuiNonViewModel(numero: 109, resultatViewModel: this, estSupplement: true);
            C110 =
              new CritereOuiNonViewModel(numero: 110, resultatViewModel: this, estSupplement: true);
            C111 =
              new CritereOuiNonViewModel(numero: 111, resultatViewModel: this, estSupplement: true);
            C112 =
              new CritereOuiNonViewModel(numero: 112, resultatViewModel: this, estSupplement: true);
            C113 =
              new CritereOuiNonViewModel(numero: 113, resultatViewModel: this, estSupplement: true);
            C114 =
              new CritereOuiNonViewModel(numero: 114, resultatViewModel: this, estSupplement: true);
            C115 =
              new CritereOuiNonViewModel(numero: 115, resultatViewModel: this, estSupplement: true);
            C116 =
              new CritereOuiNonViewModel(numero: 116, resultatViewModel: this, estSupplement: true);
            C117 =
              new CritereOuiNonViewModel(numero: 117, resultatViewModel: this, estSupplement: true);
            C118 =
              new CritereOuiNonViewModel(numero: 118, resultatViewModel: this, estSupplement: true);
            C119 =
              new CritereOuiNonViewModel(numero: 119, resultatViewModel: this, estSupplement: true);
            C120 =
              new CritereOuiNonViewModel(numero: 120, resultatViewModel: this, estSupplement: true);
            C121 =
              new CritereOuiNonViewModel(numero: 121, resultatViewModel: this, estSupplement: true);
            C122 =
              new CritereOuiNonViewModel(numero: 122, resultatViewModel: this, estSupplement: true);
            C123 =
              new CritereOuiNonViewModel(numero: 123, resultatViewModel: this, estSupplement: true);
            C124 =
              new CritereOuiNonViewModel(numero: 124, resultatViewModel: this, estSupplement: true);
            C125 =
              new CritereOuiNonViewModel(numero: 125, resultatViewModel: this, estSupplement: true);
            C126 =
              new CritereOuiNonViewModel(numero: 126, resultatViewModel: this, estSupplement: true);
            C127 =
              new CritereOuiNonViewModel(numero: 127, resultatViewModel: this, estSupplement: true);
            C128 =
              new CritereOuiNonViewModel(numero: 128, resultatViewModel: this, estSupplement: true);
            C129 =
              new CritereOuiNonViewModel(numero: 129, resultatViewModel: this, estSupplement: true);
            C130 =
              new CritereOuiNonViewModel(numero: 130, resultatViewModel: this, estSupplement: true);
            C131 =
              new CritereOuiNonViewModel(numero: 131, resultatViewModel: this, estSupplement: true);
            C132 =
              new CritereOuiNonViewModel(numero: 132, resultatViewModel: this, estSupplement: true);
            C133 =
              new CritereOuiNonViewModel(numero: 133, resultatViewModel: this, estSupplement: true);
        }

        /// <summary>
        /// Builds the questions. Twelve yes/no questions go into ListeQuestionsCriteres in the
        /// order written, and four general questions are stored in their own fields. Each question
        /// receives this view model and an eQuestion value, the same kind of key that
        /// GetInfoQuestion looks up in Questions.
        /// </summary>
        public void InitQuestionModel()
        {
            // Assigning a new list replaces any earlier one. The libelle argument supplies the
            // label of each question.
            ListeQuestionsCriteres = new List<QuestionOuiNonViewModel>
            {

              new QuestionOuiNonViewModel(
              eQuestion.EspaceSejourPresent,
              resultatViewModel: this,
              libelle: "Espace séjour présent"),
              new QuestionOuiNonViewModel(
              eQuestion.TriSelectif,
              resultatViewModel: this,
              libelle: "Tri sélectif : mis en place dans la commune ou le bâtiment"),
              new QuestionOuiNonViewModel(
              eQuestion.PraticqueSport,
              resultatViewModel: this,
              libelle: "Localisation : présence d’un espace permettant la pratique d’un sport à proximité"),
              new QuestionOuiNonViewModel(
              eQuestion.MontagneOuArchipel,
              resultatViewModel: this,
              libelle: "Localisation : Saint Pierre et Miquelon ou Haute montagne"),
              new QuestionOuiNonViewModel(
              eQuestion.DromCom,
              resultatViewModel: this,
              libelle: "Localisation : DROM COM"),
              new QuestionOuiNonViewModel(
              eQuestion.TravauxAscenseurs,
              resultatViewModel: this,
              libelle: "Ascenseurs : contraintes locales ou architecturales"),
              new QuestionOuiNonViewModel(
              eQuestion.DoubleVitrage,
              resultatViewModel: this,
              libelle: "Double vitrage : contraintes locales ou architecturales"),
              new QuestionOuiNonViewModel(
              eQuestion.StationnementProximite,
              resultatViewModel: this,
              libelle: "Parking à proximité : contraintes locales"),
              new QuestionOuiNonViewModel(
              eQuestion.StationnementPrive,
              resultatViewModel: this,
              libelle: "Parking privé : contraintes locales"),
              new QuestionOuiNonViewModel(
              eQuestion.VeriferInternetFilaireImpossible,
              resultatViewModel: this,
              libelle: "Internet filaire : impossibilité technique"),
              new QuestionOuiNonViewModel(
              eQuestion.InternetWifiImpossible,
              resultatViewModel: this,
              libelle: "Internet wifi : impossibilité technique"),
              new QuestionOuiNonViewModel(
              eQuestion.TelephoneImpossible,
              resultatViewModel: this,
              libelle: "Téléphone : impossibilité technique")
            };

            // The number of habitable rooms, the capacity and the floor are note questions, while
            // the dwelling type uses an enum question over eTypeLogement.
            QGen_NombrePiecesHabitables = new QuestionNoteViewModel(eQuestion.NombrePiecesHabitables, resultatViewModel: this);
            QGen_Capacites = new QuestionNoteViewModel(eQuestion.Capacites, resultatViewModel: this);
            QGen_TypeLogement = new QuestionEnumViewModel<eTypeLogement>(eQuestion.TypeLogement, resultatViewModel: this);
            QGen_Etage = new QuestionNoteViewModel(eQuestion.Etage, resultatViewModel: this);
        }

        /// <summary>
        /// Only FormulaireOK is re-notified here. No criterion or question is sent to the engine;
        /// that is what ActualiserResultat does.
        /// </summary>
        public void NotifierChangementContenuVisite()
        {
            RaisePropertyChangedWithTrace(() => FormulaireOK);
        }
    }
}
