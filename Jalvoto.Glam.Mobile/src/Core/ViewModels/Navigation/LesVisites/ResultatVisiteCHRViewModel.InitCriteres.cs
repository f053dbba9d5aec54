/*
 * Creates every criterion view model for this visit-result view model and stores each one in its
 * numbered property, C001 to C243, in ascending order. Each constructor receives the same number
 * as its property and the owning view model (`this`), so every criterion holds a reference back to
 * it. Numbers up to 172 use the "Commun" types, some of which wrap a drop-down list or a composite
 * whose sub-criteria come from InitSousCritereModel. Numbers from 173 on use the plain criterion
 * types. Object initializers then set the display flags: AfficherCouleurResultat is false on every
 * criterion, and ComprisCompletion is false on eight of them.
 */
using System;
using System.Collections.Generic;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Moteur.Models;


namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
{
    /// <summary>
    /// Assigns the properties from the lowest number to the highest. While one constructor runs,
    /// the properties with higher numbers still hold whatever they held before this call. Calling
    /// the method again builds a new object for every property and replaces the old one. Nothing
    /// here reads the previous objects, so any state they held is not carried over by this method.
    /// Each property is assigned exactly once per call, and its number always matches the first
    /// constructor argument, as in C020 receiving 20.
    /// </summary>
    public void InitCritereModel()
    {
        // Scratch variable for the option lists of the drop-down criteria: 20, 21, 51, 52, 82, 83,
        // 113 and 114. Before each of these it is set to a newly built list, so no two drop-downs
        // receive the same list object. Every list built here holds the same six label/value
        // pairs, "0" to 0.0f up to "5" to 5.0f.
        List<Tuple<string, float>> listeFlottant;
        // Scratch variable for a composite that is about to be wrapped in a
        // CritereCommunCompositeOuiNonViewModel. It is reassigned just before each wrapper is
        // built. Composites that are stored directly in their property (176, 180 and 202 to 219)
        // do not go through this variable.
        CritereCompositeOuiNonViewModel composite;

        // First block of empty-type criteria, numbers 1 to 5. The other blocks of this kind are 32
        // to 36, 63 to 67 and 94 to 98. Object initializer assignments run after the constructor
        // returns, so CommentairesIndependant = true and AfficherCouleurResultat = false override
        // any value the constructor sets. Every "Commun" empty and yes/no criterion in this method
        // gets this same pair of settings.
        C001 = new CritereCommunVideViewModel(1, this) { CommentairesIndependant = true,AfficherCouleurResultat =false };
        C002 = new CritereCommunVideViewModel(2, this) { CommentairesIndependant = true,AfficherCouleurResultat =false };
        C003 = new CritereCommunVideViewModel(3, this) { CommentairesIndependant = true,AfficherCouleurResultat =false };
        // Number 4 is the first of the eight criteria with ComprisCompletion set to false. The
        // others are 35, 66, 97, 177, 234, 242 and 243. Every other criterion leaves this property
        // at whatever value its type gives it. When you add a criterion, decide this flag
        // explicitly; if you leave it out, the type's value applies.
        C004 = new CritereCommunVideViewModel(4, this) { CommentairesIndependant = true,AfficherCouleurResultat =false, ComprisCompletion = false };
        C005 = new CritereCommunVideViewModel(5, this) { CommentairesIndependant = true,AfficherCouleurResultat =false };


        // First yes/no criterion. Every yes/no constructor in this method, "Commun" or plain, gets
        // true as its third argument. Every composite constructor gets false in that position.
        // Keep to this pattern when adding criteria of either kind.
        C006 = new CritereCommunOuiNonViewModel(6, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false, }; //--   Enfants de 8 à14 ans
        C007 = new CritereCommunOuiNonViewModel(7, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Femmes < 50 ans
        C008 = new CritereCommunOuiNonViewModel(8, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Homme de plus de 50a ns
        C009 = new CritereCommunOuiNonViewModel(9, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Jour de rushes/TU
        C010 = new CritereCommunOuiNonViewModel(10, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Nuit de WE et de bank holidays - Enfant
        C011 = new CritereCommunOuiNonViewModel(11, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Période d'épidémie ou de pandémie
        C012 = new CritereCommunOuiNonViewModel(12, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Période hivernale
        C013 = new CritereCommunOuiNonViewModel(13, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   WE ou Bank Holiday
        C014 = new CritereCommunOuiNonViewModel(14, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Zone contaminée
        C015 = new CritereCommunOuiNonViewModel(15, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Zone verte
        C016 = new CritereCommunOuiNonViewModel(16, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Zone verte avec arsenic
        C017 = new CritereCommunOuiNonViewModel(17, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Confirmé
        C018 = new CritereCommunOuiNonViewModel(18, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Etre en dessous d'une prime 0.24
        C019 = new CritereCommunOuiNonViewModel(19, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Intérimaire
        // Labels and values are kept in step, and each pair sits at the list index equal to its
        // value. For example, index 3 holds ("3", 3.0f), so a selection of "3" pairs with 3.0f.
        // This list is used only by the inner combo of number 20 on the next line.
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  TJM
        // Builds the drop-down in two layers. The inner CritereComboViewModel gets number 20, the
        // owner and the option list. The outer CritereCommunComboViewModel gets number 20 again,
        // the owner and that inner combo. Both layers set AfficherNumero and
        // AfficherCouleurResultat to false. Neither layer sets CommentairesIndependant, unlike the
        // yes/no and empty criteria around them, so drop-downs keep their type's value for it.
        C020 = new CritereCommunComboViewModel(20, this, new CritereComboViewModel(20, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  TJM visite moins cher
        C021 = new CritereCommunComboViewModel(21, this, new CritereComboViewModel(21, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        // Yes/no criteria 22 to 27 follow, all built the same way as 6 to 19.
        C022 = new CritereCommunOuiNonViewModel(22, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   CDI - Statut
        C023 = new CritereCommunOuiNonViewModel(23, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   RRP/VSR
        C024 = new CritereCommunOuiNonViewModel(24, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   TNR
        C025 = new CritereCommunOuiNonViewModel(25, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   SL
        C026 = new CritereCommunOuiNonViewModel(26, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   SR
        C027 = new CritereCommunOuiNonViewModel(27, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   ST
        // The argument InitSousCritereModel(28) is evaluated before the composite's constructor
        // runs, so the sub-criteria exist before the composite that receives them. The
        // sub-criteria request and the composite use the same number. If you change one, change
        // the other, or the composite gets sub-criteria built for a different number.
        composite = new CritereCompositeOuiNonViewModel(28, this, false, InitSousCritereModel(28)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C028 = new CritereCommunCompositeOuiNonViewModel(28, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   6.9 > 8.3
        C029 = new CritereCommunOuiNonViewModel(29, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   CT nb pour pièce solo
        // Reusing the composite local for number 30 is harmless to number 28, because C028's
        // wrapper was already given its own reference. Only the local is rebound.
        composite = new CritereCompositeOuiNonViewModel(30, this, false, InitSousCritereModel(30)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C030 = new CritereCommunCompositeOuiNonViewModel(30, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Disponibilités < 45j
        // Number 31 is a yes/no criterion placed between the composite pair of 30 and the empty
        // block that starts at 32.
        C031 = new CritereCommunOuiNonViewModel(31, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Secteur matin/après-midi
        // Second block of empty criteria, numbers 32 to 36. They have the same
        // CommentairesIndependant and AfficherCouleurResultat settings as 1 to 5.
        C032 = new CritereCommunVideViewModel(32, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };  //--   Soirée - Nuit
        C033 = new CritereCommunVideViewModel(33, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };
        C034 = new CritereCommunVideViewModel(34, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };  //--   TDR produit Bioquest (tests diagnostiques rapides)
        // ComprisCompletion is false here on 35, as on 4. The rest of this block keeps the type's
        // value.
        C035 = new CritereCommunVideViewModel(35, this) { CommentairesIndependant = true, AfficherCouleurResultat = false, ComprisCompletion = false }; //-- Non test concurrent COVID
        C036 = new CritereCommunVideViewModel(36, this) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //-- Préalerte COVID
        // Yes/no criteria 37 to 50 form one long run, each with the third argument true and the
        // same two initializer settings.
        C037 = new CritereCommunOuiNonViewModel(37, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Restaurant CHR
        C038 = new CritereCommunOuiNonViewModel(38, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Restaurant hors magasin
        C039 = new CritereCommunOuiNonViewModel(39, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Salon état des lieux
        C040 = new CritereCommunOuiNonViewModel(40, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Salon restauration (hors appel d'offres et options)
        C041 = new CritereCommunOuiNonViewModel(41, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Composites état des lieux avant nettoyage
        C042 = new CritereCommunOuiNonViewModel(42, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Composites CHR avant nettoyage
        C043 = new CritereCommunOuiNonViewModel(43, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Composites chambre hôtel
        C044 = new CritereCommunOuiNonViewModel(44, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Restaurant CHR Protocole Atlanta
        C045 = new CritereCommunOuiNonViewModel(45, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Restaurant Hors Magasin Protocole Atlanta
        C046 = new CritereCommunOuiNonViewModel(46, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Salon état des lieux Protocole Atlanta
        C047 = new CritereCommunOuiNonViewModel(47, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Salon restauration Protocole Atlanta
        C048 = new CritereCommunOuiNonViewModel(48, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - CHU,CHR,Hôtel Projet vitres en plexi
        C049 = new CritereCommunOuiNonViewModel(49, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - CHU,CHR Projet dépoussiérage de rideaux
        C050 = new CritereCommunOuiNonViewModel(50, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   COVID - Lavage classique CHU,CHR,Hôtel
        // Third and fourth drop-downs, 51 and 52. Each gets a newly built six-entry list in the
        // same way as 20 and 21.
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  Pression du link
        C051 = new CritereCommunComboViewModel(51, this, new CritereComboViewModel(51, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  Appréciation locative
        C052 = new CritereCommunComboViewModel(52, this, new CritereComboViewModel(52, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        // Yes/no run 53 to 58, separated from the next composite pair by nothing else.
        C053 = new CritereCommunOuiNonViewModel(53, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Charge locative par rapport au CA
        C054 = new CritereCommunOuiNonViewModel(54, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Durée du projet
        C055 = new CritereCommunOuiNonViewModel(55, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Honoraires
        C056 = new CritereCommunOuiNonViewModel(56, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Approvisionnement bio
        C057 = new CritereCommunOuiNonViewModel(57, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Bilan d'exploitation
        C058 = new CritereCommunOuiNonViewModel(58, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Certification HACCP
        // Composite 59 gets its sub-criteria from InitSousCritereModel(59) and is then wrapped on
        // the next line. The pair at 61 repeats the same two-step order.
        composite = new CritereCompositeOuiNonViewModel(59, this, false, InitSousCritereModel(59)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C059 = new CritereCommunCompositeOuiNonViewModel(59, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Certification ServSave
        C060 = new CritereCommunOuiNonViewModel(60, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   CVM positif (évaluation création d’offre)
        composite = new CritereCompositeOuiNonViewModel(61, this, false, InitSousCritereModel(61)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C061 = new CritereCommunCompositeOuiNonViewModel(61, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Découverte rentable (période d’essai)
        // Number 62 is a plain "Commun" yes/no criterion that sits between the composite pair of
        // 61 and the empty block 63 to 67.
        C062 = new CritereCommunOuiNonViewModel(62, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Devis créé en G series
        // Third block of empty criteria, 63 to 67. In this block only 66 has ComprisCompletion set
        // to false.
        C063 = new CritereCommunVideViewModel(63, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };  //--   Global (extraction globale)
        C064 = new CritereCommunVideViewModel(64, this) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //-- NPS (Net Promoteur Score)
        C065 = new CritereCommunVideViewModel(65, this) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //-- Potentiel Lead (consultation)
        C066 = new CritereCommunVideViewModel(66, this) { CommentairesIndependant = true, AfficherCouleurResultat = false, ComprisCompletion = false }; //-- Potentiel Price (estimatif)
        C067 = new CritereCommunVideViewModel(67, this) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //-- Volume consacré à la vente (en heures)
        // Yes/no run 68 to 81, with no composites or drop-downs in between.
        C068 = new CritereCommunOuiNonViewModel(68, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Consultation commerciale
        C069 = new CritereCommunOuiNonViewModel(69, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Enquête satisfaction envoyée de relation avec le client
        C070 = new CritereCommunOuiNonViewModel(70, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Fiche de suivi Devis
        C071 = new CritereCommunOuiNonViewModel(71, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Gestion concurrents
        C072 = new CritereCommunOuiNonViewModel(72, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Marge contractuelle positive
        C073 = new CritereCommunOuiNonViewModel(73, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Marge théorique contractuelle (1ere année)
        C074 = new CritereCommunOuiNonViewModel(74, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Marge théorique > 40%
        C075 = new CritereCommunOuiNonViewModel(75, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Marge théorique Tenue sur le PSL
        C076 = new CritereCommunOuiNonViewModel(76, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Public > 5 000 habitants
        C077 = new CritereCommunOuiNonViewModel(77, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Qualité des liasses comptables remises au client
        C078 = new CritereCommunOuiNonViewModel(78, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Référence x 100
        C079 = new CritereCommunOuiNonViewModel(79, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Référence déposée
        C080 = new CritereCommunOuiNonViewModel(80, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Référence l'ordre des opérations
        C081 = new CritereCommunOuiNonViewModel(81, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Référence prise en compte développement durable
        // Drop-downs 82 and 83, each with its own new list of the six pairs from "0" to "5".
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  Référence TJM
        C082 = new CritereCommunComboViewModel(82, this, new CritereComboViewModel(82, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  Respect de l'ordre des opérations
        C083 = new CritereCommunComboViewModel(83, this, new CritereComboViewModel(83, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        // Yes/no run 84 to 89, before the composite pair of 90.
        C084 = new CritereCommunOuiNonViewModel(84, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Rentabilité Slot Prépa (primes et pénalités)
        C085 = new CritereCommunOuiNonViewModel(85, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Rentabilité Slot Production (primes et pénalités)
        C086 = new CritereCommunOuiNonViewModel(86, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Rotation des clients en déplacement
        C087 = new CritereCommunOuiNonViewModel(87, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   RRPVSR acceptée
        C088 = new CritereCommunOuiNonViewModel(88, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   RRPVSR envoyée
        C089 = new CritereCommunOuiNonViewModel(89, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Tenue du PSL sur la DF
        // Composite 90 uses the same build-then-wrap order as 28. Number 91 is a plain yes/no
        // criterion, and composite 92 follows with the same two steps.
        composite = new CritereCompositeOuiNonViewModel(90, this, false, InitSousCritereModel(90)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C090 = new CritereCommunCompositeOuiNonViewModel(90, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Tenue du PSL sur la DF avec  - 8%
        C091 = new CritereCommunOuiNonViewModel(91, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Tenue du PSL sur la DF avec + 8%
        composite = new CritereCompositeOuiNonViewModel(92, this, false, InitSousCritereModel(92)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C092 = new CritereCommunCompositeOuiNonViewModel(92, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Tenue du PSL sur les VSR
        // Number 93 is yes/no. It ends the run before the fourth empty block.
        C093 = new CritereCommunOuiNonViewModel(93, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Ticket moyen
        // Fourth and last block of "Commun" empty criteria, 94 to 98. In this block 97 has
        // ComprisCompletion set to false.
        C094 = new CritereCommunVideViewModel(94, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };  //--   Tourisme HG
        C095 = new CritereCommunVideViewModel(95, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };  //--   Tourisme HG
        C096 = new CritereCommunVideViewModel(96, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };  //--   Tourisme TG
        C097 = new CritereCommunVideViewModel(97, this) { CommentairesIndependant = true, AfficherCouleurResultat = false, ComprisCompletion = false }; //-- Une offre avec un tirage au sort à corriger
        C098 = new CritereCommunVideViewModel(98, this) { CommentairesIndependant = true, AfficherCouleurResultat = false };  //--   Urinoir // test concurrent
        // Yes/no run 99 to 112, each one the same apart from its number.
        C099 = new CritereCommunOuiNonViewModel(99, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente ART
        C100 = new CritereCommunOuiNonViewModel(100, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente aucune
        C101 = new CritereCommunOuiNonViewModel(101, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE
        C102 = new CritereCommunOuiNonViewModel(102, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE + ONS
        C103 = new CritereCommunOuiNonViewModel(103, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time
        C104 = new CritereCommunOuiNonViewModel(104, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo
        C105 = new CritereCommunOuiNonViewModel(105, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++
        C106 = new CritereCommunOuiNonViewModel(106, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual
        C107 = new CritereCommunOuiNonViewModel(107, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++
        C108 = new CritereCommunOuiNonViewModel(108, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++Hygiene
        C109 = new CritereCommunOuiNonViewModel(109, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++Hygiene+Dyn+
        C110 = new CritereCommunOuiNonViewModel(110, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++Hygiene+Dyn+Dyn++
        C111 = new CritereCommunOuiNonViewModel(111, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Hygiene
        C112 = new CritereCommunOuiNonViewModel(112, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente ONS
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  Volume de pénalités
        C113 = new CritereCommunComboViewModel(113, this, new CritereComboViewModel(113, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        listeFlottant = new List<Tuple<string, float>> { Tuple.Create("0", 0.0f), Tuple.Create("1", 1.0f), Tuple.Create("2", 2.0f), Tuple.Create("3", 3.0f), Tuple.Create("4", 4.0f), Tuple.Create("5", 5.0f) }; //--  Volume de primes
        C114 = new CritereCommunComboViewModel(114, this, new CritereComboViewModel(114, this, listeFlottant) { AfficherNumero = false, AfficherCouleurResultat = false }) { AfficherNumero = false, AfficherCouleurResultat = false };
        // Yes/no run 115 to 120, ahead of the composite at 121.
        C115 = new CritereCommunOuiNonViewModel(115, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Ort
        C116 = new CritereCommunOuiNonViewModel(116, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente ServiPro
        C117 = new CritereCommunOuiNonViewModel(117, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente ServPanel
        C118 = new CritereCommunOuiNonViewModel(118, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente ST
        C119 = new CritereCommunOuiNonViewModel(119, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente SR
        C120 = new CritereCommunOuiNonViewModel(120, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente SL
        // Composite pairs 121, 123 and 127 each call InitSousCritereModel with their own number.
        // Yes/no criteria 122 and 124 to 126 sit between them.
        composite = new CritereCompositeOuiNonViewModel(121, this, false, InitSousCritereModel(121)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C121 = new CritereCommunCompositeOuiNonViewModel(121, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Sud-Ouest/Services Plus
        C122 = new CritereCommunOuiNonViewModel(122, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Optigiène
        composite = new CritereCompositeOuiNonViewModel(123, this, false, InitSousCritereModel(123)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C123 = new CritereCommunCompositeOuiNonViewModel(123, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Optiservices
        C124 = new CritereCommunOuiNonViewModel(124, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Environnement Propre
        C125 = new CritereCommunOuiNonViewModel(125, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Premium Clean
        C126 = new CritereCommunOuiNonViewModel(126, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Ultra Propre
        composite = new CritereCompositeOuiNonViewModel(127, this, false, InitSousCritereModel(127)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C127 = new CritereCommunCompositeOuiNonViewModel(127, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Optiservices (2013)
        // Yes/no run 128 to 145, built like every other "Commun" yes/no criterion in this method.
        C128 = new CritereCommunOuiNonViewModel(128, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Premium Clean (2013)
        C129 = new CritereCommunOuiNonViewModel(129, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Premium Clean
        C130 = new CritereCommunOuiNonViewModel(130, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Sud Pro
        C131 = new CritereCommunOuiNonViewModel(131, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Optigiène
        C132 = new CritereCommunOuiNonViewModel(132, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente BE Eco Propre X Fais Gagner Ta Planète
        C133 = new CritereCommunOuiNonViewModel(133, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Optiservices Green 
        C134 = new CritereCommunOuiNonViewModel(134, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente MCTM 
        C135 = new CritereCommunOuiNonViewModel(135, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Optigiène V10 
        C136 = new CritereCommunOuiNonViewModel(136, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Vente Premium V9 
        C137 = new CritereCommunOuiNonViewModel(137, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente Sécheur de Bottes 
        C138 = new CritereCommunOuiNonViewModel(138, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Vente SECUR+ SL classe 0 
        C139 = new CritereCommunOuiNonViewModel(139, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vente SECUR+ SR classe 1 
        C140 = new CritereCommunOuiNonViewModel(140, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Vente SECUR+ Presto 
        C141 = new CritereCommunOuiNonViewModel(141, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Vente SECUR+ Elite
        C142 = new CritereCommunOuiNonViewModel(142, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Vente SECUR+ Optiservices Green
        C143 = new CritereCommunOuiNonViewModel(143, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Vente SECUR Midur
        C144 = new CritereCommunOuiNonViewModel(144, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Vente VIRIS TG
        C145 = new CritereCommunOuiNonViewModel(145, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Votre contact
        // Composite 146 is built and wrapped like the earlier pairs. Yes/no criteria 147 to 163
        // follow it.
        composite = new CritereCompositeOuiNonViewModel(146, this, false, InitSousCritereModel(146)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C146 = new CritereCommunCompositeOuiNonViewModel(146, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Votre contact a-t-il changé pendant le projet?
        C147 = new CritereCommunOuiNonViewModel(147, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Propositions de nouvelles offres
        C148 = new CritereCommunOuiNonViewModel(148, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Prix très différents des concurrents
        C149 = new CritereCommunOuiNonViewModel(149, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   I.D.E.E (Intéressant,Doit changer,Est moins cher,E)
        C150 = new CritereCommunOuiNonViewModel(150, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Non réponse
        C151 = new CritereCommunOuiNonViewModel(151, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Non renvoyée
        C152 = new CritereCommunOuiNonViewModel(152, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Défaut de transmission/Consultation
        C153 = new CritereCommunOuiNonViewModel(153, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Défaut d’offre adéquate
        C154 = new CritereCommunOuiNonViewModel(154, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Refus de rencontre
        C155 = new CritereCommunOuiNonViewModel(155, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Refus pour réflexion => nouvelle relance possible
        C156 = new CritereCommunOuiNonViewModel(156, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Délai d’attente trop long
        C157 = new CritereCommunOuiNonViewModel(157, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Manque d’activités commerciales
        C158 = new CritereCommunOuiNonViewModel(158, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Manque de confiance
        C159 = new CritereCommunOuiNonViewModel(159, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Manque de précision de l’offre
        C160 = new CritereCommunOuiNonViewModel(160, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Visite sur site
        C161 = new CritereCommunOuiNonViewModel(161, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--  Entretien
        C162 = new CritereCommunOuiNonViewModel(162, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Devis créé à partir de l'offre TMD
        C163 = new CritereCommunOuiNonViewModel(163, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Opportunité
        // Composites 164 and 169 are the last to use the composite local and a "Commun" wrapper.
        // Yes/no criteria 165 to 168 sit between them, and 170 to 172 close the "Commun" range.
        composite = new CritereCompositeOuiNonViewModel(164, this, false, InitSousCritereModel(164)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C164 = new CritereCommunCompositeOuiNonViewModel(164, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Offre TMD
        C165 = new CritereCommunOuiNonViewModel(165, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Période idéale
        C166 = new CritereCommunOuiNonViewModel(166, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Période moyenne
        C167 = new CritereCommunOuiNonViewModel(167, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Période difficile
        C168 = new CritereCommunOuiNonViewModel(168, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Pas d’école, pas de littoral
        composite = new CritereCompositeOuiNonViewModel(169, this, false, InitSousCritereModel(169)) { AfficherNumero = false, AfficherCouleurResultat = false };
        C169 = new CritereCommunCompositeOuiNonViewModel(169, this, composite) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente TMD
        C170 = new CritereCommunOuiNonViewModel(170, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Votre Besoin d’une offre équilibrée n’est pas satisfait
        C171 = new CritereCommunOuiNonViewModel(171, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vous n’êtes pas convaincu(e) de la bonne fréquence d’entretien
        C172 = new CritereCommunOuiNonViewModel(172, this, true) { CommentairesIndependant = true, AfficherCouleurResultat = false }; //--   Vous n’êtes pas convaincu que la méthode d’entretien soit adaptée
        // From 173 on, criteria use the plain types with no "Commun" wrapper. The initializer sets
        // AfficherNumero to false, and CommentairesIndependant is not set at all, so it keeps its
        // type's value. The third constructor argument stays true for yes/no criteria.
        C173 = new CritereOuiNonViewModel(173, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Chargé de mission
        C174 = new CritereOuiNonViewModel(174, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Informations adhérents
        C175 = new CritereOuiNonViewModel(175, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Email
        // Composite 176 is stored directly in its property rather than wrapped. C176 must
        // therefore be a property whose type accepts a CritereCompositeOuiNonViewModel, unlike
        // C028 and the other wrapped numbers. Its sub-criteria come from
        // InitSousCritereModel(176), and it gets false as the third argument.
        C176 = new CritereCompositeOuiNonViewModel(176, this, false, InitSousCritereModel(176)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Préalerte adhérents
        // Plain empty criterion 177, with ComprisCompletion set to false. It is the first of four
        // plain empty criteria, together with 234, 242 and 243, and all four have that flag set to
        // false.
        C177 = new CritereVideViewModel(177, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false }; //--   Std
        C178 = new CritereOuiNonViewModel(178, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Approvisionnement bio
        C179 = new CritereOuiNonViewModel(179, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Bilan d'exploitation
        // Composite 180 is stored directly, in the same way as 176, between the yes/no criteria
        // 178, 179 and 181.
        C180 = new CritereCompositeOuiNonViewModel(180, this, false, InitSousCritereModel(180)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Certification Haccp
        // Yes/no run 181 to 201. Each one gets only its number, the owner, true, and the two
        // display flags.
        C181 = new CritereOuiNonViewModel(181, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   CVM (concurrents regionaux, locaux)
        C182 = new CritereOuiNonViewModel(182, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Déviation contractuelle
        C183 = new CritereOuiNonViewModel(183, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Devis créé en G series
        C184 = new CritereOuiNonViewModel(184, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Global (extraction globale)
        C185 = new CritereOuiNonViewModel(185, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   NPS (Net Promoteur Score)
        C186 = new CritereOuiNonViewModel(186, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Potentiel Lead (consultation)
        C187 = new CritereOuiNonViewModel(187, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
        C188 = new CritereOuiNonViewModel(188, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Volume consacré à la vente (en heures)
        C189 = new CritereOuiNonViewModel(189, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Consultation commerciale
        C190 = new CritereOuiNonViewModel(190, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Enquête satisfaction envoyée de relation avec le client
        C191 = new CritereOuiNonViewModel(191, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Fiche de suivi Devis
        C192 = new CritereOuiNonViewModel(192, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Gestion concurrents
        C193 = new CritereOuiNonViewModel(193, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Marge théorique > 40%
        C194 = new CritereOuiNonViewModel(194, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Marge théorique contractuelle (1ere année)
        C195 = new CritereOuiNonViewModel(195, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Marge théorique Tenue sur le PSL
        C196 = new CritereOuiNonViewModel(196, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Public > 5 000 habitants
        C197 = new CritereOuiNonViewModel(197, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
        C198 = new CritereOuiNonViewModel(198, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Référence x 100
        C199 = new CritereOuiNonViewModel(199, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Référence déposée
        C200 = new CritereOuiNonViewModel(200, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Référence TJM
        C201 = new CritereOuiNonViewModel(201, this, true) { AfficherNumero = false, AfficherCouleurResultat = false };
        // Composites 202 to 219 form one run. Each calls InitSousCritereModel with its own number,
        // so building this run makes eighteen separate sub-criteria requests in ascending order.
        // Across the whole method, thirty-two composites are built, each with its own request.
        C202 = new CritereCompositeOuiNonViewModel(202, this, false, InitSousCritereModel(202)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Respect de l'ordre des opérations
        C203 = new CritereCompositeOuiNonViewModel(203, this, false, InitSousCritereModel(203)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Tenue sur PSL
        C204 = new CritereCompositeOuiNonViewModel(204, this, false, InitSousCritereModel(204)) { AfficherNumero = false, AfficherCouleurResultat = false }; //-- Tenue du PSL sur les VSR
        C205 = new CritereCompositeOuiNonViewModel(205, this, false, InitSousCritereModel(205)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Rentabilité Slot Prépa (primes et pénalités)
        C206 = new CritereCompositeOuiNonViewModel(206, this, false, InitSousCritereModel(206)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Rentabilité Slot Production (primes et pénalités)
        C207 = new CritereCompositeOuiNonViewModel(207, this, false, InitSousCritereModel(207)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Rotation clients en déplacement
        C208 = new CritereCompositeOuiNonViewModel(208, this, false, InitSousCritereModel(208)) { AfficherNumero = false, AfficherCouleurResultat = false }; //-- RRPVSR acceptée
        C209 = new CritereCompositeOuiNonViewModel(209, this, false, InitSousCritereModel(209)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   RRPVSR envoyée
        C210 = new CritereCompositeOuiNonViewModel(210, this, false, InitSousCritereModel(210)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Tenue PSL sur DF
        C211 = new CritereCompositeOuiNonViewModel(211, this, false, InitSousCritereModel(211)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   DF. - 8$
        C212 = new CritereCompositeOuiNonViewModel(212, this, false, InitSousCritereModel(212)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   DF. + 8%
        C213 = new CritereCompositeOuiNonViewModel(213, this, false, InitSousCritereModel(213)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Ticket moyen
        C214 = new CritereCompositeOuiNonViewModel(214, this, false, InitSousCritereModel(214)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente ART
        C215 = new CritereCompositeOuiNonViewModel(215, this, false, InitSousCritereModel(215)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente aucune
        C216 = new CritereCompositeOuiNonViewModel(216, this, false, InitSousCritereModel(216)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE
        C217 = new CritereCompositeOuiNonViewModel(217, this, false, InitSousCritereModel(217)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS
        C218 = new CritereCompositeOuiNonViewModel(218, this, false, InitSousCritereModel(218)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time
        C219 = new CritereCompositeOuiNonViewModel(219, this, false, InitSousCritereModel(219)) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo
        // From 220 to 233 the criteria are plain yes/no again, with the third argument true.
        C220 = new CritereOuiNonViewModel(220, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++
        C221 = new CritereOuiNonViewModel(221, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual
        C222 = new CritereOuiNonViewModel(222, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++
        C223 = new CritereOuiNonViewModel(223, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++Hygiene
        C224 = new CritereOuiNonViewModel(224, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++Hygiene+Dyn+
        C225 = new CritereOuiNonViewModel(225, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente BE+ONS+ONS Time+Labo+Labo++Qual+Qual++Hygiene+Dyn+Dyn++
        C226 = new CritereOuiNonViewModel(226, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente hygiene
        C227 = new CritereOuiNonViewModel(227, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente ONS
        C228 = new CritereOuiNonViewModel(228, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Rentabilité Slot Prépa (primes et pénalités)
        C229 = new CritereOuiNonViewModel(229, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Ort
        C230 = new CritereOuiNonViewModel(230, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Servipro
        C231 = new CritereOuiNonViewModel(231, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente ServPanel
        C232 = new CritereOuiNonViewModel(232, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente ST
        C233 = new CritereOuiNonViewModel(233, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente SL
        // Empty criterion 234 is placed inside the yes/no run and has ComprisCompletion set to
        // false.
        C234 = new CritereVideViewModel(234, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false }; //--   Vente sud-ouest/servicesplus
        // Yes/no run 235 to 241 completes the plain yes/no criteria.
        C235 = new CritereOuiNonViewModel(235, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Optigiène
        C236 = new CritereOuiNonViewModel(236, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente optiservices
        C237 = new CritereOuiNonViewModel(237, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Environnement Propre
        C238 = new CritereOuiNonViewModel(238, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Premium Clean
        C239 = new CritereOuiNonViewModel(239, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Ultra Propre
        C240 = new CritereOuiNonViewModel(240, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Optiservices (2013)
        C241 = new CritereOuiNonViewModel(241, this, true) { AfficherNumero = false, AfficherCouleurResultat = false }; //--   Vente Premium Clean (2013)
        // The last two assignments, 242 and 243, are plain empty criteria with ComprisCompletion
        // set to false. Once 243 is assigned, the method returns, and every property from C001 to
        // C243 holds an object created in this call.
        C242 = new CritereVideViewModel(242, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false }; //-- PSL
        C243 = new CritereVideViewModel(243, this) { AfficherNumero = false, AfficherCouleurResultat = false, ComprisCompletion = false }; //--   Remarques
    }
}
