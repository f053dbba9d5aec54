/*
 * Builds the full set of criterion view models for this result view model. InitCritereModel
 * assigns C001 through C243 in ascending order, and each constructor receives its own number and
 * this view model as its first two arguments. Numbers 1 to 172 use the CritereCommun* types: four
 * identical 31-number runs (1–31, 32–62, 63–93, 94–124), then a mostly
 * CritereCommunOuiNonViewModel stretch up to 172. Numbers 173 to 243 use the plain
 * CritereOuiNonViewModel, CritereCompositeOuiNonViewModel and CritereVideViewModel types.
 * Composite entries take a value from InitSousCritereModel called with the same number, combo
 * entries each get their own six-entry scale from "0" to "5", and every entry is created with
 * AfficherCouleurResultat set to false.
 */
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.ViewModels.Criteres;
using Jalvoto.Glam.Moteur.ViewsModels.Criteres;
using Jalvoto.Glam.MvxCommon.Criteres.ViewModels.Criters;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Kore.Tools;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Syncfusion.GridCommon.ScrollAxis;
using Syncfusion.DataSource.Events;
using System;
using System.Collections.Generic;
using System.Web;
using static Jalvoto.Glam.Models.Contextes;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Validation;
using Jalvoto.Glam.Resources;
using Acr.UserDialogs;
using Jalvoto.Glam.Moteur.ViewsModels.Criteria;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
    {
        #region Definition des criteres

        #region CATEGORIE Manager
        /// <summary>
        /// Creates and assigns all 243 criterion view models in one straight pass, with no
        /// branching or loops, so the outcome depends only on the numbers written here and on what
        /// InitSousCritereModel returns. Each number appears twice: in the field name and as the
        /// first constructor argument (C045 is built with 45). A criterion that is added or moved
        /// must have both changed together, or a field will carry another criterion's number. No
        /// statement here reads another C field directly. Each call replaces every field with a new
        /// object, and references taken before a later call keep pointing at the earlier instances.
        /// </summary>
        public void InitCritereModel()
        {

            // Numbers 1 to 5 open the first of four 31-number runs that share one layout. Each run
            // has five CritereCommunVideViewModel, fourteen CritereCommunOuiNonViewModel (6–19),
            // two combos (20–21) and six more CritereCommunOuiNonViewModel (22–27), then
            // composite, OuiNon, composite, OuiNon at 28–31. The runs starting at 32, 63 and 94
            // repeat this layout shifted by 31: the composite at 28 reappears at 59, 90 and 121.
            // Initializer values such as CommentairesIndependant are applied after the constructor
            // returns, so the constructor itself still sees their default values.
            C001 = new CritereCommunVideViewModel(1, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C002 = new CritereCommunVideViewModel(2, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C003 = new CritereCommunVideViewModel(3, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C004 differs from its neighbours only by ComprisCompletion = false. The same flag
            // sits on the fourth CritereCommunVideViewModel of every run (C035, C066, C097), so a
            // change here usually has to be made at those three positions too to keep the runs
            // alike.
            C004 = new CritereCommunVideViewModel(4, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false, ComprisCompletion = false };
            C005 = new CritereCommunVideViewModel(5, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // From 6 to 19 every entry is a CritereCommunOuiNonViewModel with the same three
            // constructor arguments (number, this, true) and the same initializer as the Vide
            // entries above; only the type and the number change. These entries never touch
            // AfficherNumero, so it keeps the type's own default. The combo and composite entries,
            // by contrast, set it to false on every layer.
            C006 = new CritereCommunOuiNonViewModel(6, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C007 = new CritereCommunOuiNonViewModel(7, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C008 = new CritereCommunOuiNonViewModel(8, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C009 = new CritereCommunOuiNonViewModel(9, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C010 = new CritereCommunOuiNonViewModel(10, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C011 = new CritereCommunOuiNonViewModel(11, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C012 = new CritereCommunOuiNonViewModel(12, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C013 = new CritereCommunOuiNonViewModel(13, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C014 = new CritereCommunOuiNonViewModel(14, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C015 = new CritereCommunOuiNonViewModel(15, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C016 = new CritereCommunOuiNonViewModel(16, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C017 = new CritereCommunOuiNonViewModel(17, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C018 = new CritereCommunOuiNonViewModel(18, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C019 = new CritereCommunOuiNonViewModel(19, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // A combo criterion is built in two layers that both carry 20. The inner
            // CritereComboViewModel holds the choices, and the outer CritereCommunComboViewModel
            // wraps it and also receives true and two nulls. The list pairs each label with the
            // float of the same digits, so picking "3" corresponds to 3f, and the scale runs from
            // 0f to 5f in steps of 1f. AfficherNumero and AfficherCouleurResultat are set to false
            // on both layers. A new list is allocated for each combo, so editing one scale does
            // not affect the others.
            C020 = new CritereCommunComboViewModel(20, this, new CritereComboViewModel(20, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            // C021 is identical to C020 except for its number, which must match in both the outer
            // and the inner constructor. The pair 20–21 is repeated at 51–52, 82–83 and 113–114.
            C021 = new CritereCommunComboViewModel(21, this, new CritereComboViewModel(21, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            // Entries 22 to 27 return to the plain CritereCommunOuiNonViewModel form, with
            // CommentairesIndependant set to true and no AfficherNumero override.
            C022 = new CritereCommunOuiNonViewModel(22, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C023 = new CritereCommunOuiNonViewModel(23, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C024 = new CritereCommunOuiNonViewModel(24, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C025 = new CritereCommunOuiNonViewModel(25, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C026 = new CritereCommunOuiNonViewModel(26, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C027 = new CritereCommunOuiNonViewModel(27, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // A composite is built inside out. InitSousCritereModel(28) is evaluated first,
            // because it is an argument, and its result goes into an inner
            // CritereCompositeOuiNonViewModel constructed with false. That inner object is then
            // wrapped by CritereCommunCompositeOuiNonViewModel, which takes true, false and two
            // nulls. Both layers use number 28, and both get AfficherNumero and
            // AfficherCouleurResultat set to false. Unlike the Vide and OuiNon Commun entries,
            // neither layer sets CommentairesIndependant.
            C028 = new CritereCommunCompositeOuiNonViewModel(28, this, new CritereCompositeOuiNonViewModel(28, this, false, InitSousCritereModel(28)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            // The single CritereCommunOuiNonViewModel at 29 separates the two composites of this
            // run, and the same gap shows at 60, 91 and 122.
            C029 = new CritereCommunOuiNonViewModel(29, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C030 follows the two-layer pattern of C028 with InitSousCritereModel(30). The
            // composite, OuiNon, composite, OuiNon tail at 28–31 closes each of the four runs.
            C030 = new CritereCommunCompositeOuiNonViewModel(30, this, new CritereCompositeOuiNonViewModel(30, this, false, InitSousCritereModel(30)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C031 = new CritereCommunOuiNonViewModel(31, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // Number 32 starts the second run, the layout of 1–31 shifted by 31. It has Vide at
            // 32–36, OuiNon at 37–50, combos at 51–52, OuiNon at 53–58 and composites at 59 and
            // 61.
            C032 = new CritereCommunVideViewModel(32, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C033 = new CritereCommunVideViewModel(33, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C034 = new CritereCommunVideViewModel(34, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C035 is the fourth Vide of the second run and carries ComprisCompletion = false,
            // matching C004 at the same position in the first run.
            C035 = new CritereCommunVideViewModel(35, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false, ComprisCompletion = false };
            C036 = new CritereCommunVideViewModel(36, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // Entries 37 to 50 are fourteen CritereCommunOuiNonViewModel, the same count as 6 to
            // 19, which keeps the combos of this run at 51 and 52.
            C037 = new CritereCommunOuiNonViewModel(37, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C038 = new CritereCommunOuiNonViewModel(38, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C039 = new CritereCommunOuiNonViewModel(39, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C040 = new CritereCommunOuiNonViewModel(40, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C041 = new CritereCommunOuiNonViewModel(41, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C042 = new CritereCommunOuiNonViewModel(42, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C043 = new CritereCommunOuiNonViewModel(43, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C044 = new CritereCommunOuiNonViewModel(44, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C045 = new CritereCommunOuiNonViewModel(45, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C046 = new CritereCommunOuiNonViewModel(46, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C047 = new CritereCommunOuiNonViewModel(47, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C048 = new CritereCommunOuiNonViewModel(48, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C049 = new CritereCommunOuiNonViewModel(49, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C050 = new CritereCommunOuiNonViewModel(50, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // The combos at 51 and 52 repeat the 0 to 5 scale used at 20 and 21. Each one gets its
            // own inner CritereComboViewModel and its own list, both built with the same number as
            // the outer wrapper.
            C051 = new CritereCommunComboViewModel(51, this, new CritereComboViewModel(51, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C052 = new CritereCommunComboViewModel(52, this, new CritereComboViewModel(52, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            // Entries 53 to 58 are six CritereCommunOuiNonViewModel, mirroring 22 to 27, so the
            // composites of this run land at 59 and 61.
            C053 = new CritereCommunOuiNonViewModel(53, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C054 = new CritereCommunOuiNonViewModel(54, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C055 = new CritereCommunOuiNonViewModel(55, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C056 = new CritereCommunOuiNonViewModel(56, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C057 = new CritereCommunOuiNonViewModel(57, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C058 = new CritereCommunOuiNonViewModel(58, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // InitSousCritereModel is called once with 59 here and once with 61 two lines below.
            // Each composite receives the result of the call for its own number, so a copied line
            // that keeps 28 or 30 would attach another criterion's result.
            C059 = new CritereCommunCompositeOuiNonViewModel(59, this, new CritereCompositeOuiNonViewModel(59, this, false, InitSousCritereModel(59)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C060 = new CritereCommunOuiNonViewModel(60, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C061 = new CritereCommunCompositeOuiNonViewModel(61, this, new CritereCompositeOuiNonViewModel(61, this, false, InitSousCritereModel(61)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C062 = new CritereCommunOuiNonViewModel(62, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // The third run begins at 63. It has Vide at 63–67 (ComprisCompletion false on 66),
            // OuiNon at 68–81, combos at 82–83, OuiNon at 84–89 and composites at 90 and 92.
            C063 = new CritereCommunVideViewModel(63, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C064 = new CritereCommunVideViewModel(64, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C065 = new CritereCommunVideViewModel(65, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C066 is the third run's copy of the C004 and C035 exception, the only Vide of this
            // run with ComprisCompletion set to false.
            C066 = new CritereCommunVideViewModel(66, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false, ComprisCompletion = false };
            C067 = new CritereCommunVideViewModel(67, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C068 = new CritereCommunOuiNonViewModel(68, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C069 = new CritereCommunOuiNonViewModel(69, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C070 = new CritereCommunOuiNonViewModel(70, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C071 = new CritereCommunOuiNonViewModel(71, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C072 = new CritereCommunOuiNonViewModel(72, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C073 = new CritereCommunOuiNonViewModel(73, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C074 = new CritereCommunOuiNonViewModel(74, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C075 = new CritereCommunOuiNonViewModel(75, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C076 = new CritereCommunOuiNonViewModel(76, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C077 = new CritereCommunOuiNonViewModel(77, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C078 = new CritereCommunOuiNonViewModel(78, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C079 = new CritereCommunOuiNonViewModel(79, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C080 = new CritereCommunOuiNonViewModel(80, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C081 = new CritereCommunOuiNonViewModel(81, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // Combos 82 and 83 use the same six-entry scale again, built fresh for each entry with
            // matching inner and outer numbers.
            C082 = new CritereCommunComboViewModel(82, this, new CritereComboViewModel(82, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C083 = new CritereCommunComboViewModel(83, this, new CritereComboViewModel(83, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C084 = new CritereCommunOuiNonViewModel(84, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C085 = new CritereCommunOuiNonViewModel(85, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C086 = new CritereCommunOuiNonViewModel(86, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C087 = new CritereCommunOuiNonViewModel(87, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C088 = new CritereCommunOuiNonViewModel(88, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C089 = new CritereCommunOuiNonViewModel(89, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // Composites 90 and 92 each call InitSousCritereModel with their own number before
            // their inner CritereCompositeOuiNonViewModel is constructed.
            C090 = new CritereCommunCompositeOuiNonViewModel(90, this, new CritereCompositeOuiNonViewModel(90, this, false, InitSousCritereModel(90)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C091 = new CritereCommunOuiNonViewModel(91, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C092 = new CritereCommunCompositeOuiNonViewModel(92, this, new CritereCompositeOuiNonViewModel(92, this, false, InitSousCritereModel(92)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C093 = new CritereCommunOuiNonViewModel(93, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // The fourth and last repeated run starts at 94. It has Vide at 94–98, OuiNon at
            // 99–112, combos at 113–114, OuiNon at 115–120 and composites at 121 and 123, ending
            // at 124.
            C094 = new CritereCommunVideViewModel(94, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C095 = new CritereCommunVideViewModel(95, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C096 = new CritereCommunVideViewModel(96, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C097 keeps the run pattern with ComprisCompletion = false on the fourth Vide. It is
            // the last CritereCommunVideViewModel built here; no Vide entry of any kind appears
            // again until C177.
            C097 = new CritereCommunVideViewModel(97, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false, ComprisCompletion = false };
            C098 = new CritereCommunVideViewModel(98, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C099 = new CritereCommunOuiNonViewModel(99, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C100 = new CritereCommunOuiNonViewModel(100, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C101 = new CritereCommunOuiNonViewModel(101, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C102 = new CritereCommunOuiNonViewModel(102, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C103 = new CritereCommunOuiNonViewModel(103, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C104 = new CritereCommunOuiNonViewModel(104, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C105 = new CritereCommunOuiNonViewModel(105, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C106 = new CritereCommunOuiNonViewModel(106, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C107 = new CritereCommunOuiNonViewModel(107, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C108 = new CritereCommunOuiNonViewModel(108, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C109 = new CritereCommunOuiNonViewModel(109, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C110 = new CritereCommunOuiNonViewModel(110, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C111 = new CritereCommunOuiNonViewModel(111, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C112 = new CritereCommunOuiNonViewModel(112, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // Combos 113 and 114 are the last two combo criteria. Across the four runs there are
            // eight, all with the same "0" to "5" scale.
            C113 = new CritereCommunComboViewModel(113, this, new CritereComboViewModel(113, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C114 = new CritereCommunComboViewModel(114, this, new CritereComboViewModel(114, this, new List<Tuple<string, float>>()
        {
                Tuple.Create("0", 0f),
                Tuple.Create("1", 1f),
                Tuple.Create("2", 2f),
                Tuple.Create("3", 3f),
                Tuple.Create("4", 4f),
                Tuple.Create("5", 5f),
        } )
            { AfficherNumero = false, AfficherCouleurResultat = false }, true, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            // Entries 115 to 120 are six CritereCommunOuiNonViewModel, mirroring 22–27, 53–58 and
            // 84–89.
            C115 = new CritereCommunOuiNonViewModel(115, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C116 = new CritereCommunOuiNonViewModel(116, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C117 = new CritereCommunOuiNonViewModel(117, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C118 = new CritereCommunOuiNonViewModel(118, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C119 = new CritereCommunOuiNonViewModel(119, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C120 = new CritereCommunOuiNonViewModel(120, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // Composites 121 and 123 complete the fourth run, and C124 is its last entry. From 125
            // onward the 31-number layout no longer repeats.
            C121 = new CritereCommunCompositeOuiNonViewModel(121, this, new CritereCompositeOuiNonViewModel(121, this, false, InitSousCritereModel(121)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C122 = new CritereCommunOuiNonViewModel(122, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C123 = new CritereCommunCompositeOuiNonViewModel(123, this, new CritereCompositeOuiNonViewModel(123, this, false, InitSousCritereModel(123)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C124 = new CritereCommunOuiNonViewModel(124, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // From 125 to 172 the entries are CritereCommunOuiNonViewModel, except for four
            // composites at 127, 146, 164 and 169 that use the same two-layer construction as
            // C028. This stretch has no Vide and no combo entries, and numbers 1 to 172 hold 132
            // OuiNon, 20 Vide, 12 composite and 8 combo criteria.
            C125 = new CritereCommunOuiNonViewModel(125, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C126 = new CritereCommunOuiNonViewModel(126, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C127 is the first composite outside the repeated runs, built exactly like C028 but
            // with 127 passed to both layers and to InitSousCritereModel.
            C127 = new CritereCommunCompositeOuiNonViewModel(127, this, new CritereCompositeOuiNonViewModel(127, this, false, InitSousCritereModel(127)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C128 = new CritereCommunOuiNonViewModel(128, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C129 = new CritereCommunOuiNonViewModel(129, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C130 = new CritereCommunOuiNonViewModel(130, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C131 = new CritereCommunOuiNonViewModel(131, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C132 = new CritereCommunOuiNonViewModel(132, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C133 = new CritereCommunOuiNonViewModel(133, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C134 = new CritereCommunOuiNonViewModel(134, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C135 = new CritereCommunOuiNonViewModel(135, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C136 = new CritereCommunOuiNonViewModel(136, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C137 = new CritereCommunOuiNonViewModel(137, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C138 = new CritereCommunOuiNonViewModel(138, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C139 = new CritereCommunOuiNonViewModel(139, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C140 = new CritereCommunOuiNonViewModel(140, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C141 = new CritereCommunOuiNonViewModel(141, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C142 = new CritereCommunOuiNonViewModel(142, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C143 = new CritereCommunOuiNonViewModel(143, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C144 = new CritereCommunOuiNonViewModel(144, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C145 = new CritereCommunOuiNonViewModel(145, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C146 is a composite with the same construction. Its number appears three times on
            // this line: outer constructor, inner constructor and InitSousCritereModel argument.
            C146 = new CritereCommunCompositeOuiNonViewModel(146, this, new CritereCompositeOuiNonViewModel(146, this, false, InitSousCritereModel(146)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C147 = new CritereCommunOuiNonViewModel(147, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C148 = new CritereCommunOuiNonViewModel(148, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C149 = new CritereCommunOuiNonViewModel(149, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C150 = new CritereCommunOuiNonViewModel(150, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C151 = new CritereCommunOuiNonViewModel(151, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C152 = new CritereCommunOuiNonViewModel(152, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C153 = new CritereCommunOuiNonViewModel(153, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C154 = new CritereCommunOuiNonViewModel(154, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C155 = new CritereCommunOuiNonViewModel(155, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C156 = new CritereCommunOuiNonViewModel(156, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C157 = new CritereCommunOuiNonViewModel(157, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C158 = new CritereCommunOuiNonViewModel(158, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C159 = new CritereCommunOuiNonViewModel(159, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C160 = new CritereCommunOuiNonViewModel(160, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C161 = new CritereCommunOuiNonViewModel(161, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C162 = new CritereCommunOuiNonViewModel(162, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C163 = new CritereCommunOuiNonViewModel(163, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C164 is the next composite in the 125–172 stretch, again with all three numbers kept
            // equal.
            C164 = new CritereCommunCompositeOuiNonViewModel(164, this, new CritereCompositeOuiNonViewModel(164, this, false, InitSousCritereModel(164)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C165 = new CritereCommunOuiNonViewModel(165, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C166 = new CritereCommunOuiNonViewModel(166, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C167 = new CritereCommunOuiNonViewModel(167, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C168 = new CritereCommunOuiNonViewModel(168, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // C169 is the last CritereCommunCompositeOuiNonViewModel. The later composites,
            // starting at 176, are built without the Commun wrapper.
            C169 = new CritereCommunCompositeOuiNonViewModel(169, this, new CritereCompositeOuiNonViewModel(169, this, false, InitSousCritereModel(169)) { AfficherNumero = false, AfficherCouleurResultat = false }, true, false, null, null) { AfficherNumero = false, AfficherCouleurResultat = false };
            C170 = new CritereCommunOuiNonViewModel(170, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C171 = new CritereCommunOuiNonViewModel(171, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            C172 = new CritereCommunOuiNonViewModel(172, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false };
            // From 173 on, the Commun wrappers are no longer used. CritereOuiNonViewModel takes
            // the number, this view model and true, and the initializer sets AfficherNumero and
            // AfficherCouleurResultat to false but not CommentairesIndependant. The 71 entries
            // from 173 to 243 split into 47 CritereOuiNonViewModel, 20
            // CritereCompositeOuiNonViewModel and 4 CritereVideViewModel.
            C173 = new CritereOuiNonViewModel(173, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C174 = new CritereOuiNonViewModel(174, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C175 = new CritereOuiNonViewModel(175, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            // C176 is a bare CritereCompositeOuiNonViewModel. It uses the constructor shape that
            // serves as the inner layer of the Commun composites (number, this, false,
            // InitSousCritereModel(176)), but it is assigned directly with no wrapper around it.
            C176 = new CritereCompositeOuiNonViewModel(176, this, false, InitSousCritereModel(176)) { AfficherNumero = false, AfficherCouleurResultat = false };
            // CritereVideViewModel's constructor takes only the number and this view model, with
            // no boolean. Each CritereVideViewModel here (177, 234, 242, 243) sets
            // ComprisCompletion to false, while no plain CritereOuiNonViewModel or
            // CritereCompositeOuiNonViewModel entry sets it at all.
            C177 = new CritereVideViewModel(177, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false };
            C178 = new CritereOuiNonViewModel(178, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C179 = new CritereOuiNonViewModel(179, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            // C180 is another bare composite, with the same construction as C176 and its own
            // number passed to InitSousCritereModel.
            C180 = new CritereCompositeOuiNonViewModel(180, this, false, InitSousCritereModel(180)) { AfficherNumero = false, AfficherCouleurResultat = false };
            // Numbers 181 to 201 form an unbroken run of 21 CritereOuiNonViewModel entries whose
            // arguments and initializers differ only by the number.
            C181 = new CritereOuiNonViewModel(181, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C182 = new CritereOuiNonViewModel(182, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C183 = new CritereOuiNonViewModel(183, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C184 = new CritereOuiNonViewModel(184, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C185 = new CritereOuiNonViewModel(185, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C186 = new CritereOuiNonViewModel(186, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C187 = new CritereOuiNonViewModel(187, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C188 = new CritereOuiNonViewModel(188, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C189 = new CritereOuiNonViewModel(189, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C190 = new CritereOuiNonViewModel(190, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C191 = new CritereOuiNonViewModel(191, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C192 = new CritereOuiNonViewModel(192, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C193 = new CritereOuiNonViewModel(193, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C194 = new CritereOuiNonViewModel(194, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C195 = new CritereOuiNonViewModel(195, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C196 = new CritereOuiNonViewModel(196, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C197 = new CritereOuiNonViewModel(197, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C198 = new CritereOuiNonViewModel(198, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C199 = new CritereOuiNonViewModel(199, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C200 = new CritereOuiNonViewModel(200, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C201 = new CritereOuiNonViewModel(201, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            // Numbers 202 to 219 are eighteen consecutive bare composites. Each argument is
            // evaluated before its constructor runs, so InitSousCritereModel is called once per
            // entry in ascending order, 202 first and 219 last.
            C202 = new CritereCompositeOuiNonViewModel(202, this, false, InitSousCritereModel(202)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C203 = new CritereCompositeOuiNonViewModel(203, this, false, InitSousCritereModel(203)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C204 = new CritereCompositeOuiNonViewModel(204, this, false, InitSousCritereModel(204)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C205 = new CritereCompositeOuiNonViewModel(205, this, false, InitSousCritereModel(205)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C206 = new CritereCompositeOuiNonViewModel(206, this, false, InitSousCritereModel(206)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C207 = new CritereCompositeOuiNonViewModel(207, this, false, InitSousCritereModel(207)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C208 = new CritereCompositeOuiNonViewModel(208, this, false, InitSousCritereModel(208)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C209 = new CritereCompositeOuiNonViewModel(209, this, false, InitSousCritereModel(209)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C210 = new CritereCompositeOuiNonViewModel(210, this, false, InitSousCritereModel(210)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C211 = new CritereCompositeOuiNonViewModel(211, this, false, InitSousCritereModel(211)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C212 = new CritereCompositeOuiNonViewModel(212, this, false, InitSousCritereModel(212)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C213 = new CritereCompositeOuiNonViewModel(213, this, false, InitSousCritereModel(213)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C214 = new CritereCompositeOuiNonViewModel(214, this, false, InitSousCritereModel(214)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C215 = new CritereCompositeOuiNonViewModel(215, this, false, InitSousCritereModel(215)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C216 = new CritereCompositeOuiNonViewModel(216, this, false, InitSousCritereModel(216)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C217 = new CritereCompositeOuiNonViewModel(217, this, false, InitSousCritereModel(217)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C218 = new CritereCompositeOuiNonViewModel(218, this, false, InitSousCritereModel(218)) { AfficherNumero = false, AfficherCouleurResultat = false };
            C219 = new CritereCompositeOuiNonViewModel(219, this, false, InitSousCritereModel(219)) { AfficherNumero = false, AfficherCouleurResultat = false };
            // Numbers 220 to 233 are fourteen CritereOuiNonViewModel entries with the same shape
            // as 181–201.
            C220 = new CritereOuiNonViewModel(220, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C221 = new CritereOuiNonViewModel(221, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C222 = new CritereOuiNonViewModel(222, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C223 = new CritereOuiNonViewModel(223, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C224 = new CritereOuiNonViewModel(224, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C225 = new CritereOuiNonViewModel(225, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C226 = new CritereOuiNonViewModel(226, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C227 = new CritereOuiNonViewModel(227, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C228 = new CritereOuiNonViewModel(228, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C229 = new CritereOuiNonViewModel(229, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C230 = new CritereOuiNonViewModel(230, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C231 = new CritereOuiNonViewModel(231, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C232 = new CritereOuiNonViewModel(232, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C233 = new CritereOuiNonViewModel(233, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            // C234 is a CritereVideViewModel placed between two OuiNon groups. Like C177, it sets
            // ComprisCompletion to false in its initializer.
            C234 = new CritereVideViewModel(234, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false };
            // Numbers 235 to 241 are seven CritereOuiNonViewModel entries, the last OuiNon
            // criteria assigned in this method.
            C235 = new CritereOuiNonViewModel(235, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C236 = new CritereOuiNonViewModel(236, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C237 = new CritereOuiNonViewModel(237, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C238 = new CritereOuiNonViewModel(238, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C239 = new CritereOuiNonViewModel(239, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C240 = new CritereOuiNonViewModel(240, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            C241 = new CritereOuiNonViewModel(241, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
            // C242 and C243 are the last two assignments, both CritereVideViewModel with
            // ComprisCompletion set to false. C243 is the highest number built here, and any entry
            // placed after it has to keep the field name and the constructor number equal, like
            // every line above.
            C242 = new CritereVideViewModel(242, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false };
            C243 = new CritereVideViewModel(243, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false };
        }

        #endregion
        #endregion
    }
}
