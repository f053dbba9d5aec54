/*
 * Scores a furnished dwelling, held in an IResultat, against criterion definitions that the
 * constructor loads from XML/Criteres.xml in the assembly's folder. Callers tell the engine when a
 * question answer, a room, a criterion value or the category changes. Each notification rewrites
 * the per-category status tables on the engine's own Critere objects, copies the status for the
 * result's category into the result through MAJStatut, and recomputes derived results such as the
 * surface criteria 1 to 5 and the threshold-based criteria. Results flow through AffecterResultat
 * into NotifierChangementCritere, which awards points and by default calls ActualiserResultat to
 * recount the totals. Because the status tables and the _evalCritere39 flag are fields of the
 * instance, every result handled by the same engine sees the changes left by earlier calls. The
 * GetCriteres methods list the criterion numbers that apply to each room type, the equipment and
 * the services.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Jalvoto.Glam.Models;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Models.Enums;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Jalvoto.Glam.Moteur
{
    /// <summary>
    /// Engine normally reached through Instance; its _Criteres tables are mutated during
    /// processing, so they carry state from one notification to the next.
    /// </summary>
    public class CMoteur
    {
        /// <summary>
        /// Cleanliness threshold returned by GetSeuilEtatProprete for categories 3 and below.
        /// </summary>
        public const int SEUIL_1_2_3 = 3;
        /// <summary>
        /// Cleanliness threshold returned by GetSeuilEtatProprete for categories above 3, so a
        /// score of 3.2 passes in category 2 but fails in category 4.
        /// </summary>
        public const double SEUIL_4_5 = 3.5;

        /// <summary>
        /// Question definitions built in the constructor and added to _Questions, where
        /// RechercherQuestion finds them by type; the value type of each must match the type
        /// argument callers pass.
        /// </summary>
        private Question<int> QC0_NbPiecesHabitable;
        private Question<int> QC1_NbPersonnes;
        private Question<eTypeLogement> QC2_TypeMeuble;
        private Question<int> QC3_Etage;
        private Question<bool> QC4_DomTom;
        private Question<bool> QC5_ContraintesAscenceurs;
        private Question<bool> QC6_ContraintesParkingProximite;
        private Question<bool> QC6_ContraintesParkingPrivatif;
        private Question<bool> QC7_Internet;
        private Question<bool> QC8_Handicape;
        private Question<bool> QC9_TriSelectif;
        private Question<bool> QC10_Sejour;
        
        /// <summary>
        /// Set by NotifierChangementPiece right before it notifies criterion 39, and cleared by
        /// NotifierChangementCritere, so the criterion 39 and 42 re-evaluation runs only once per
        /// room change and is skipped for other notifications.
        /// </summary>
        private bool _evalCritere39 = false;

        /// <summary>
        /// Capture group for a formatted number: digits with either dot or comma separators, so
        /// both "18.5" and "18,5" match, and the empty string that a null surface formats to also
        /// matches.
        /// </summary>
        private const string REGEX_DOUBLE = "([0-9.,]*)";
        /// <summary>
        /// Capture group for the single "&gt;" or "&lt;" that RenseignerCommentaireCritere2à5
        /// writes to show whether the measured surface meets the threshold.
        /// </summary>
        private const string REGEX_INFSUP = "([<>])";
        /// <summary>
        /// Each template serves two purposes: String.Format builds the comment line, and Wrap turns
        /// the same text into a regex that finds and replaces that line inside an existing comment.
        /// </summary>
        private const string COMMENTAIRE_CRITERE1_1 = "Surface de référence à respecter : {0} m2";
        private const string COMMENTAIRE_CRITERE1_2 = "Surface habitable (hors sanitaires) relevée : {0} m2";
        /// <summary>
        /// {0} takes the percentage and {1} the increased reference surface, as in "majorée de 25%
        /// à respecter : 22.5 m2".
        /// </summary>
        private const String COMMENTAIRE_CRITERE2à5_1 = "Surface de référence majorée de {0}% à respecter : {1} m2";
        private const String COMMENTAIRE_CRITERE2à5_2 = "Surface habitable (hors sanitaires) relevée {0}";

        /// <summary>
        /// Criterion definitions keyed by Numero. The MAJStatut* methods write their
        /// StatutParCategorie tables, and ActualiserResultat iterates all of them to compute
        /// totals.
        /// </summary>
        public readonly Dictionary<int, Critere> _Criteres = new Dictionary<int, Critere>();

        /// <summary>
        /// Lookup list for RechercherQuestion, filled once in the constructor.
        /// </summary>
        private List<Question> _Questions = new List<Question>();

        /// <summary>
        /// Backing store for Instance. Because it has a public setter, callers can replace the
        /// engine and Instance returns whatever was assigned.
        /// </summary>
        public static CMoteur _Instance { get;set;}
        /// <summary>
        /// Creates the engine on the first read if none has been assigned, which loads the XML at
        /// that point.
        /// </summary>
        public static CMoteur Instance 
        { get 
               {
                    if (_Instance == null)
                    {
                        _Instance = new CMoteur();
                    }
                    return _Instance;
                }     
        }

        public Critere[] Criteres
        {
            get
            {
                // Returns a new array copy of the definitions on each read; the Critere objects
                // themselves are shared, so changes made to them are visible to the engine.
                return this._Criteres.Values.ToArray();
            }
        }

        /// <summary>
        /// Any failure reading or deserialising the file propagates out of the constructor, so the
        /// engine cannot exist without its criterion definitions.
        /// </summary>
        public CMoteur()
        {
            // The path is resolved from the executing assembly's location, not from the working
            // directory, so the XML folder must be deployed next to the DLL.
            string sXml = File.ReadAllText( Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XML", "Criteres.xml"));
            Critere[] criteresAChercher = XMLHelper.DeserializeXML<Criteres>(sXml).Items.ToArray();
            
            foreach (Critere critereTrouve in criteresAChercher)
            {
                // Dictionary.Add throws on a repeated Numero, so the XML must give each criterion
                // a distinct number.
                _Criteres.Add(critereTrouve.Numero, critereTrouve);
            }

            // Each question's Type is the key that RechercherQuestion matches on; the two QC6
            // questions differ by type, so they do not collide.
            QC0_NbPiecesHabitable = new Question<int>() { Type = eQuestion.QC0_NbPiecesHabitable };
            QC1_NbPersonnes = new Question<int>() { Type = eQuestion.QC1_NbPersonnes };
            QC2_TypeMeuble = new Question<eTypeLogement>() { Type = eQuestion.QC2_TypeMeuble };
            QC3_Etage = new Question<int>() { Type = eQuestion.QC3_Etage };
            QC4_DomTom = new Question<bool>() { Type = eQuestion.QC4_DomTom };
            QC5_ContraintesAscenceurs = new Question<bool>() { Type = eQuestion.QC5_ContraintesAscenceurs };
            QC6_ContraintesParkingProximite = new Question<bool>() { Type = eQuestion.QC6_ContraintesParkingProximite };
            QC6_ContraintesParkingPrivatif = new Question<bool>() { Type = eQuestion.QC6_ContraintesParkingPrivatif };
            QC7_Internet = new Question<bool>() { Type = eQuestion.QC7_Internet };
            QC8_Handicape = new Question<bool>() { Type = eQuestion.QC8_Handicape };
            QC9_TriSelectif = new Question<bool>() { Type = eQuestion.QC9_TriSelectif };
            QC10_Sejour = new Question<bool>() { Type = eQuestion.QC10_Sejour };

            _Questions.Add(QC0_NbPiecesHabitable);
            _Questions.Add(QC1_NbPersonnes);
            _Questions.Add(QC2_TypeMeuble);
            _Questions.Add(QC3_Etage);
            _Questions.Add(QC4_DomTom);
            _Questions.Add(QC5_ContraintesAscenceurs);
            _Questions.Add(QC6_ContraintesParkingProximite);
            _Questions.Add(QC6_ContraintesParkingPrivatif);
            _Questions.Add(QC7_Internet);
            _Questions.Add(QC8_Handicape);
            _Questions.Add(QC9_TriSelectif);
            _Questions.Add(QC10_Sejour);
        }

        /// <summary>
        /// True for every number from CRITERE_81_ETAT_PROPRETE_ENTREE to
        /// CRITERE_85_ETAT_PROPRETE_CUISINE inclusive; NotifierChangementCritere applies the
        /// cleanliness threshold to the same range.
        /// </summary>
        public bool EstCritereEtatProprete(int numeroCritere)
        {
            if ((numeroCritere >= (int)eNumcriteres.CRITERE_81_ETAT_PROPRETE_ENTREE) && (numeroCritere <= (int)eNumcriteres.CRITERE_85_ETAT_PROPRETE_CUISINE))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cleanliness criteria that apply to a room type, or null for any type not
        /// listed, such as Terrasse, so callers must handle null.
        /// </summary>
        public int[] GetCriteresEtatProprete(eTypePiece type)
        {
            if (type == eTypePiece.Hall)
            {
                // A Hall counts as both bedroom and living room: the Couchage list (82, 83, 84)
                // combined with the Sejour list (82, 83) gives 82, 83, 84. Union already removes
                // duplicates, so Distinct adds nothing.
                return GetCriteresEtatProprete(eTypePiece.Couchage)
                    .Union(GetCriteresEtatProprete(eTypePiece.Sejour)).Distinct().ToArray();
            }

            if (type == eTypePiece.Sejour || type == eTypePiece.Entree)
            {
                return new int[]
                {
                    (int)eNumcriteres.CRITERE_82_ETAT_PROPRETE_CHAMBRE,
                    (int)eNumcriteres.CRITERE_83_ETAT_PROPRETE_SDE
                };
            }

            if (type == eTypePiece.Couchage || type == eTypePiece.Bureau)
            {
                return new int[] 
                            {
                                    (int)eNumcriteres.CRITERE_82_ETAT_PROPRETE_CHAMBRE,
                                    (int)eNumcriteres.CRITERE_83_ETAT_PROPRETE_SDE,
                                    (int)eNumcriteres.CRITERE_84_ETAT_PROPRETE_WC,
                            };
            }

            if (type == eTypePiece.CuisineCoinCuisine)
            {
                return new int[] 
                            {
                                    (int)eNumcriteres.CRITERE_82_ETAT_PROPRETE_CHAMBRE,
                                    (int)eNumcriteres.CRITERE_83_ETAT_PROPRETE_SDE,
                                    (int)eNumcriteres.CRITERE_85_ETAT_PROPRETE_CUISINE,
                            };
            }

            if (type == eTypePiece.SDE)
            {
                return new int[]
                {
                        (int)eNumcriteres.CRITERE_81_ETAT_PROPRETE_ENTREE,
                        (int)eNumcriteres.CRITERE_82_ETAT_PROPRETE_CHAMBRE,
                        (int)eNumcriteres.CRITERE_83_ETAT_PROPRETE_SDE
                };
            }

            if (type == eTypePiece.Veranda)
            {
                return new int[] 
                            {
                                    (int)eNumcriteres.CRITERE_81_ETAT_PROPRETE_ENTREE,
                                    (int)eNumcriteres.CRITERE_82_ETAT_PROPRETE_CHAMBRE
                            };
            }
            return null;

        }

        /// <summary>
        /// Uses the room's own EstHabitable flag, which matters only for Entree, where habitability
        /// decides whether criteria 17 and 26 are added.
        /// </summary>
        public int[] GetCriteresGeneraux(IPiece piece)
        {
            return GetCriteresGeneraux(piece.Type, piece.EstHabitable);
        }

        /// <summary>
        /// Returns the general criteria for a room type, or null for unlisted types such as
        /// Terrasse.
        /// </summary>
        private int[] GetCriteresGeneraux(eTypePiece type, bool estPiecehabitation)
        {
            if (type == eTypePiece.Hall)
            {
                // A Hall combines the Couchage and Sejour lists, which are the same here, so the
                // result is 6, 7, 17, 20, 26.
                return GetCriteresGeneraux(eTypePiece.Couchage, estPiecehabitation).Union(GetCriteresGeneraux(eTypePiece.Sejour, estPiecehabitation)).Distinct().ToArray();
            }

            // pas de 16 car traité spécifiquement

            if (type == eTypePiece.Sejour || type == eTypePiece.Couchage)
            {
                return new int[] 
                            {
                                (int)eNumcriteres.CRITERE_6_SURFACE_STANDARD,
                                (int)eNumcriteres.CRITERE_7_PLANTE,
                                (int)eNumcriteres.CRITERE_17_ILLUMINATION_NATURELLE_ADAPTEE,
                                (int)eNumcriteres.CRITERE_20_ACCESSIBILISE,
                                (int)eNumcriteres.CRITERE_26_CHAUFFAGE_SUFFISANT
                            };
            }
            
            if (type == eTypePiece.Bureau)
            {
                return new int[] 
                            {
                                (int)eNumcriteres.CRITERE_6_SURFACE_STANDARD,
                                (int)eNumcriteres.CRITERE_7_PLANTE,
                                (int)eNumcriteres.CRITERE_17_ILLUMINATION_NATURELLE_ADAPTEE,
                                (int)eNumcriteres.CRITERE_20_ACCESSIBILISE
                            };
            }

            if (type == eTypePiece.SDE)
            {
                return new int[]
                            {
                                (int)eNumcriteres.CRITERE_6_SURFACE_STANDARD,
                                (int)eNumcriteres.CRITERE_7_PLANTE,
                                (int)eNumcriteres.CRITERE_20_ACCESSIBILISE
                            };
            }

            // An entrance has no fixed habitability (EstHabitable returns null for it), so the
            // piece's flag chooses between the five-criterion list and the three-criterion list.
            if (type == eTypePiece.Entree)
            {
                if (estPiecehabitation)
                {
                    return new int[] 
                            {
                                (int)eNumcriteres.CRITERE_6_SURFACE_STANDARD,
                                (int)eNumcriteres.CRITERE_7_PLANTE,
                                (int)eNumcriteres.CRITERE_17_ILLUMINATION_NATURELLE_ADAPTEE,
                                (int)eNumcriteres.CRITERE_20_ACCESSIBILISE,
                                (int)eNumcriteres.CRITERE_26_CHAUFFAGE_SUFFISANT
                            };
                }
                else
                {
                    return new int[] 
                            {
                                (int)eNumcriteres.CRITERE_6_SURFACE_STANDARD,
                                (int)eNumcriteres.CRITERE_7_PLANTE,
                                (int)eNumcriteres.CRITERE_20_ACCESSIBILISE
                            };
                }
            }

            if (type == eTypePiece.CuisineCoinCuisine)
            {
                return new int[] 
                            {
                                (int)eNumcriteres.CRITERE_6_SURFACE_STANDARD ,
                                (int)eNumcriteres.CRITERE_7_PLANTE
                            };
            }

            if (type == eTypePiece.Veranda)
            {
                return new int[] 
                            {
                                    (int)eNumcriteres.CRITERE_7_PLANTE
                            };
            }

            return null;

        }


        /// <summary>
        /// Needs the result as well as the room, because for SDE and Veranda the criteria depend on
        /// whether the piece is the first of its type in res.Pieces.
        /// </summary>
        public int[] GetCriteresSpecifiques(IPiece piece, IResultat res)
        {
            return GetCriteresSpecifiques(piece, piece.Type, res);
        }

        /// <summary>
        /// Returns null for room types with no branch, such as Terrasse, and an empty array for
        /// Entree.
        /// </summary>
        private int[] GetCriteresSpecifiques(IPiece piece, eTypePiece typePiece, IResultat res)
        {
           
            if (typePiece == eTypePiece.Hall)
            {
                // For a Hall the result is the Couchage list (30 to 36) followed by the Sejour
                // list (27, 28), with duplicates removed.
                return GetCriteresSpecifiques(piece, eTypePiece.Couchage, res).Union(GetCriteresSpecifiques(piece, eTypePiece.Sejour, res)).Distinct().ToArray();
            }

            if (typePiece == eTypePiece.Sejour)
            {
                return new int[] 
                            {
                                (int)eNumcriteres.CRITERE_27_AGENCEMENT_FONCTIONNALITE,
                                (int)eNumcriteres.CRITERE_28_SEJOUR_COUCHAGE
                            };
            }

            if (typePiece == eTypePiece.CuisineCoinCuisine)
            {
                return new int[] 
                             {
                                (int)eNumcriteres.CRITERE_27_AGENCEMENT_FONCTIONNALITE,
                                (int)eNumcriteres.CRITERE_50_CUISINE_TAILLE,
                                (int)eNumcriteres.CRITERE_51_CUISINE_ECLAIRAGE_FORCE,
                                (int)eNumcriteres.CRITERE_52_CUISINE_VENTILEE,
                                (int)eNumcriteres.CRITERE_53_CUISINE_VENTILEE_ELECTRO,
                                (int)eNumcriteres.CRITERE_54_CUISINE_PLANRT_TRAVAIL,
                                (int)eNumcriteres.CRITERE_55_CUISINE_PLANRT_TRAVAIL_ELECTRO,
                                (int)eNumcriteres.CRITERE_56_CUISINE_POIGNEE,
                                (int)eNumcriteres.CRITERE_57_CUISINE_EVIER,
                                (int)eNumcriteres.CRITERE_58_CUISINE_REFRIGERATEUR,
                                (int)eNumcriteres.CRITERE_59_CUISINE_REFRIGERATEUR_CAPACITE,
                                (int)eNumcriteres.CRITERE_60_CUISINE_REFRIGERATEUR_CONGEL_CAPACITE,
                                (int)eNumcriteres.CRITERE_61_CUISINE_REFRIGERATEUR_CONGELATEUR,
                                (int)eNumcriteres.CRITERE_62_CUISINE_PLAQUES,
                                (int)eNumcriteres.CRITERE_63_CUISINE_USTENSILES,
                                (int)eNumcriteres.CRITERE_64_CUISINE_USTENSILES_PLUS_5,
                                (int)eNumcriteres.CRITERE_65_CUISINE_USTENSILES_PLUS_10,
                                (int)eNumcriteres.CRITERE_66_CUISINE_USTENSILES_PLUS_15
                            };
            }
                     
            if (typePiece == eTypePiece.Couchage || typePiece == eTypePiece.Bureau)
            {
                return new int[]
                            {
                                (int)eNumcriteres.CRITERE_30_SDE_SDECOMMUNE,
                                (int)eNumcriteres.CRITERE_31_SDE_SDECOMMUNE_2PERSO,
                                (int)eNumcriteres.CRITERE_32_SDE_SDECOMMUNE_2MIROIR,
                                (int)eNumcriteres.CRITERE_33_SDE_SDECOMMUNE_2ETAGERE,
                                (int)eNumcriteres.CRITERE_34_SDE_SDECOMMUNE_2RANGEMENT,
                                (int)eNumcriteres.CRITERE_35_SDE_SDECOMMUNE_4RANGEMENT,
                                (int)eNumcriteres.CRITERE_36_SDE_SDECOMMUNE_6RANGEMENT
                            };
            }

            if (typePiece == eTypePiece.SDE)
            {
                // Range is inclusive, so this covers every number from criterion 37's number up to
                // 49.
                int[] criteresTotaux = Range((int)eNumcriteres.CRITERE_37_ENTREE_DEGAGEMENT_VERANDA_ARMOIRE, 49).ToArray();
                int[] critereExclus;
                // Reference comparison with the first SDE in the list: only that room keeps 37, 38
                // and 39, and every other SDE keeps 40 and 41 instead.
                if (piece != res.Pieces.FirstOrDefault(p => p.Type == eTypePiece.SDE))
                {
                    critereExclus = new int[] {(int)eNumcriteres.CRITERE_37_ENTREE_DEGAGEMENT_VERANDA_ARMOIRE, (int)eNumcriteres.CRITERE_38_ENTREE_DEGAGEMENT_VERANDA_TAPIS, (int)eNumcriteres.CRITERE_39_ENTREE_DEGAGEMENT_PLUSIEURS};
                }
                else
                {
                    critereExclus = new int[] { (int)eNumcriteres.CRITERE_40_ENTREE_DEGAGEMENT_GRD_ARMOIRE_NB, (int)eNumcriteres.CRITERE_41_ENTREE_DEGAGEMENT_PORTEMANTEAU };
                }
                // Keeps the numbers of the range that are not in the exclusion list, in the
                // range's order.
                return criteresTotaux.Where(i => !critereExclus.Any(i2 => i == i2)).ToArray();
            }

            if (typePiece == eTypePiece.Veranda)
            {
                // Only the first veranda in res.Pieces gets criterion 39; any later veranda gets
                // an empty array.
                int[] criteresTotaux = new int[] { (int)eNumcriteres.CRITERE_39_ENTREE_DEGAGEMENT_PLUSIEURS };
                int[] critereExclus = new int[0];
                if (piece != res.Pieces.FirstOrDefault(p => p.Type == eTypePiece.Veranda))
                {
                    critereExclus = new int[] { (int)eNumcriteres.CRITERE_39_ENTREE_DEGAGEMENT_PLUSIEURS};
                }
                return criteresTotaux.Where(i => !critereExclus.Any(i2 => i == i2)).ToArray();
            }
           
            if (typePiece == eTypePiece.Entree)
            {
                return new int[0];
            }

            return null;

        }

        /// <summary>
        /// When the dwelling has exactly one SDE, criteria 40 and 41 are marked excluded and their
        /// values are reconciled; with zero or several SDEs, EstExclu becomes false and the values
        /// are left as they are.
        /// </summary>
        public void AffecterValeursCriteres40Et41( IResultat res)
        {
            // The empty string selects the criterion itself rather than a lettered sub-criterion,
            // the same convention used throughout this class.
            var critereEt = res.GetInfoCritere<bool>(Convert.ToInt32(eNumcriteres.CRITERE_40_ENTREE_DEGAGEMENT_GRD_ARMOIRE_NB),"");
            var critereOu = res.GetInfoCritere<bool>(Convert.ToInt32(eNumcriteres.CRITERE_41_ENTREE_DEGAGEMENT_PORTEMANTEAU), "");

            critereEt.EstExclu = res.Pieces.Count(p => p.Type == eTypePiece.SDE) == 1;
            critereOu.EstExclu = res.Pieces.Count(p => p.Type == eTypePiece.SDE) == 1;
            

            // An excluded criterion that still counts (Possible) cannot stay true and is set to
            // false, while one with any other status has its value cleared; a null value is left
            // null in both cases.
            if (critereEt.EstExclu)
            {
                if (critereEt.Statut == eStatutCritere.Possible)
                {
                    if (critereEt.Valeur != null)
                    {
                        if (critereEt.Valeur.Value == true)
                        {
                            critereEt.Valeur = false;
                        }
                    }
                }
                else
                {
                    if (critereEt.Valeur != null)
                    {
                        critereEt.Valeur = null;
                    }
                }
            }
            if (critereOu.EstExclu)
            {
                if (critereOu.Statut == eStatutCritere.Possible)
                {
                    if (critereOu.Valeur != null)
                    {
                        if (critereOu.Valeur.Value == true) critereOu.Valeur = false;
                    }
                }
                else
                {
                    if (critereOu.Valeur != null) critereOu.Valeur = null;
                }
            }
        }

        /// <summary>
        /// Fixed list of the equipment and building criteria that do not belong to a room.
        /// </summary>
        public int[] GetCriteresEquipements()
        {
            return new int[] 
                        {
                            (int)eNumcriteres.CRITERE_8_TV,
                            (int)eNumcriteres.CRITERE_9_HIFI,
                            (int)eNumcriteres.CRITERE_10_INTERNET,
                            (int)eNumcriteres.CRITERE_11_LAVE_VAISSELLE,
                            (int)eNumcriteres.CRITERE_12_LAVE_VAISSELLE_QUATRE,
                            (int)eNumcriteres.CRITERE_13_LAVE_VAISSELLE_HUIT,
                            (int)eNumcriteres.CRITERE_14_LAVE_VAISSELLE_DOSE,
                            (int)eNumcriteres.CRITERE_15_LAVE_LINGE,
                            (int)eNumcriteres.CRITERE_16_JUSTESOUS,

                            (int)eNumcriteres.CRITERE_21_ACCESS_HANDICAP,
                            (int)eNumcriteres.CRITERE_22_NB_ASCENSEUR,
                            (int)eNumcriteres.CRITERE_23_NB_PERS_PLUSAUXTAGE,
                            (int)eNumcriteres.CRITERE_24_JUSTESOUS_ABRI,
                            (int)eNumcriteres.CRITERE_25_ADJACENT_COMMERCE,

                            (int)eNumcriteres.CRITERE_67_EMPLACEMENTS_UN,
                            (int)eNumcriteres.CRITERE_68_EMPLACEMENTS_DEUX,
                            (int)eNumcriteres.CRITERE_69_PARKING_PROXIMITE,
                            (int)eNumcriteres.CRITERE_70_PARKING_PRIVATIF,
                            (int)eNumcriteres.CRITERE_71_ABRI,
                            (int)eNumcriteres.CRITERE_72_ABRI_VELOS,
                            (int)eNumcriteres.CRITERE_73_ABRI_MOTOS,
                            (int)eNumcriteres.CRITERE_74_ABRI_POUCHETTES,
                            (int)eNumcriteres.CRITERE_75_ABRI_OUTILLAGE,
                            (int)eNumcriteres.CRITERE_76_ABRI_CONGELATEUR,
                            (int)eNumcriteres.CRITERE_77_ABRI_REFRIGERATEUR,
                            (int)eNumcriteres.CRITERE_78_ABRI_MACHINE_A_LAVER,
                            (int)eNumcriteres.CRITERE_79_ABRI_MACHINE_A_LAVER_MANUELLE,
                            (int)eNumcriteres.CRITERE_80_ABRI_MACHINE_A_SECHER
                        };
        }

        public int[] GetCriteresServices()
        {
            // Inclusive range, so every number from criterion 86's number to criterion 112's
            // number is returned.
            return Range((int)eNumcriteres.CRITERE_86_INFO_TROUSSE_PREMIER_SECOURS, (int)eNumcriteres.CRITERE_112_LOGEMENT_PARTAGE).ToArray();
        }


        /// <summary>
        /// Tells whether a room type counts as habitable: false for kitchens, bathrooms, verandas,
        /// terraces and offices; null for Entree, which is decided per piece; true for every other
        /// type, including Hall, Sejour and Couchage.
        /// </summary>
        public bool? EstHabitable(eTypePiece type)
        {
            switch (type)
            {
                case eTypePiece.CuisineCoinCuisine:
                case eTypePiece.SDE:
                case eTypePiece.Veranda:
                case eTypePiece.Terrasse:
                case eTypePiece.Bureau:
                    return false;


                case eTypePiece.Entree:
                    return null;

            }

            return true;
        }

        /// <summary>
        /// Room types that can hold beds; these are the types counted in the occupancy checks of
        /// NotifierChangementPiece.
        /// </summary>
        public bool EstCouchage(eTypePiece type)
        {
            return (type == eTypePiece.Hall || type == eTypePiece.Couchage || type == eTypePiece.Bureau);
        }

        /// <summary>
        /// Decides whether a room is shown. Terrasse is never shown. Any SDE or Veranda other than
        /// the first of its type is hidden unless enough people are expected.
        /// </summary>
        public bool EstVisible(IPiece piece, IResultat res)
        {
            if (piece.Type == eTypePiece.SDE || piece.Type == eTypePiece.Veranda)
            {
                // Reference comparison: the first SDE or Veranda in res.Pieces is always visible.
                if (piece != res.Pieces.FirstOrDefault(p => p.Type == piece.Type))
                {
                    // With 6 people, a second SDE is hidden in category 4 (6 < 7) but shown in
                    // category 5 (6 ≥ 5).
                    int categorieMinimale = 7;
                    if (res.Categorie == 5)
                    {
                        categorieMinimale = 5;
                    }
                    // The answer is nullable. When no count has been entered, the comparison below
                    // is false, so the room stays visible.
                    var nbPersonnes = res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat;

                    if (nbPersonnes < categorieMinimale)
                        return false;
                }
            }
            if(piece.Type == eTypePiece.Terrasse)
            {
                return false;
            }
            return true;
        }

        public double GetSeuilEtatProprete(IResultat res)
        {
            // Categories 4 and 5 use 3.5, and all others, including 0, use 3.
            if (res.Categorie > 3)
                return Convert.ToDouble(SEUIL_4_5);
            return Convert.ToDouble(SEUIL_1_2_3);
        }



        /// <summary>
        /// ThresholdsForCriteria
        /// </summary>
        public float GetSeuilCritere(int numeroCritere, IResultat res)
        {
            // Criterion 51 is the only criterion with a threshold here; any other number throws
            // ArgumentException.
            if (numeroCritere == Convert.ToInt32(eNumcriteres.CRITERE_51_CUISINE_ECLAIRAGE_FORCE))
            {
                int? NbPersonnes = res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat;
                // A category of 2 or lower with at most 4 people gives 2: a 4-person category 2
                // dwelling needs 2, while the same dwelling with 5 people, or with no count
                // entered, needs 3.
                if ((res.Categorie <= 2) && NbPersonnes.HasValue && NbPersonnes.Value <= 4)
                {
                    return 2;  //seuil pour les criteres eclairage de la cuisine est differente selon la taille du meuble et la categorie meuble
                }
                return 3;
            }
            throw new ArgumentException("Numéro de critère invalide", "numeroCritere");
        }


        /// <summary>
        /// Recomputes derived results when traitement is true, then sets the points from Resultat
        /// and, when avecActualisation is true, recounts the totals. AffecterResultat calls this
        /// with traitement false, so only the points and the totals are updated.
        /// </summary>
        public void NotifierChangementCritere(int numeroCritere, IResultat res, bool traitement = true, bool avecActualisation = true)
        {
            // infoCriteretemp below is the same object as this one, so the points are written to
            // the instance whose result may just have been recomputed.
            var infoCritere = res.GetInfoCritere(numeroCritere, "");
            var infoCriteretemp = infoCritere;

            if (traitement)
            {
                switch (numeroCritere)
                {
                    case (int)eNumcriteres.CRITERE_39_ENTREE_DEGAGEMENT_PLUSIEURS:
                        // économisation de ressources
                        if (_evalCritere39 == false)
                            break;
                        _evalCritere39 = false;

                        // Setting the property to its current value matters only for what the
                        // property setter does on assignment.
                        infoCritere.ValeurAsString = infoCritere.ValeurAsString; // recalcul de l'exclusion pour le critère (42).
                        var criteretp = res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_42_ENTREE_DEGAGEMENT_DOUBLE_ARMOIRE_NB), "");
                        criteretp.ValeurAsString = criteretp.ValeurAsString; 
                        break;

                    case (int)eNumcriteres.CRITERE_51_CUISINE_ECLAIRAGE_FORCE:
                        
                        // Criterion 51 must be stored as a float-valued info, otherwise this cast
                        // throws InvalidCastException.
                        var infoCritereEclairage = (IInfoCritere<float>)infoCritere;
                        
                        // With the value at the threshold the result is true: 2.0 ≥ 2 passes. A
                        // missing value gives an unknown result rather than false.
                        if (infoCritereEclairage.Valeur != null)
                            infoCritereEclairage.Resultat = (infoCritereEclairage.Valeur.Value >= GetSeuilCritere(numeroCritere, res));
                        else
                            infoCritereEclairage.Resultat = null;
                        break;
                }

                // Récupère les seuils selon la catégorie sélectionnée pour les critères d'état de propreté
                if (numeroCritere <= (int)eNumcriteres.CRITERE_85_ETAT_PROPRETE_CUISINE && numeroCritere >= (int)eNumcriteres.CRITERE_81_ETAT_PROPRETE_ENTREE)
                {
                    // Criteria 81 to 85 must be double-valued infos for this cast to succeed.
                    var infoCritereProprete = (IInfoCritere<double>)infoCritere;

                    if (infoCritereProprete.Valeur != null)
                        infoCritereProprete.Resultat = (infoCritereProprete.Valeur.Value >= GetSeuilEtatProprete(res));
                    else
                        infoCritereProprete.Resultat = null;
                }

            }

            // Only a true result earns the full NbPoints; false and null both give 0.
            if (infoCriteretemp.Resultat == true)
            {
                infoCriteretemp.PointsObtenus = infoCriteretemp.NbPoints;
            }
            else
            {
                infoCriteretemp.PointsObtenus = 0;
            }

            // Callers that notify several criteria in a row can pass false and recount once at the
            // end.
            if (avecActualisation == true)
            {
                this.ActualiserResultat(res);
            }
            

        }


        /// <summary>
        /// Re-derives the statuses of the criteria that depend on the changed answer, then always
        /// recounts the totals. Question types without a case, such as QC0, only trigger the
        /// recount.
        /// </summary>
        public void NotifierChangementQuestion(eQuestion typeQuestion, IResultat res)
        {
            switch (typeQuestion)
            {
                case eQuestion.QC10_Sejour:
                this.MAJStatut28(res);
                break;
                case eQuestion.QC2_TypeMeuble:
                    this.MAJResultat16(res);
                    break;
                // The number of people drives several statuses, the kitchen lighting threshold,
                // and the reference surface. NotifierChangementPiece therefore runs last, so the
                // surface criteria use the new count.
                case eQuestion.QC1_NbPersonnes:
                    this.MAJStatut22(res);
                    this.MAJStatut23(res);
                    this.MAJStatut40(res);
                    this.MAJStatut41(res);
                    // Runs after the 40 and 41 statuses are set, because the value reconciliation
                    // depends on the current status of each criterion.
                    this.AffecterValeursCriteres40Et41(res);
                    this.MAJStatut42(res);
                    // traitement is true here, so the lighting result is recomputed against
                    // the new threshold before the points and the totals are refreshed.
                    this.NotifierChangementCritere((int)eNumcriteres.CRITERE_51_CUISINE_ECLAIRAGE_FORCE, res, true, true);
                    this.MAJStatut53(res);
                    this.MAJStatut54(res);
                    this.MAJStatut63(res);

                    // Passing null is allowed because NotifierChangementPiece never reads its
                    // piece argument.
                    this.NotifierChangementPiece(null, res);
                    break;
                case eQuestion.QC3_Etage:
                    this.MAJStatut67(res);
                    this.MAJStatut68(res);
                    break;
                case eQuestion.QC4_DomTom:
                    this.MAJStatut20(res);
                    break;
                case eQuestion.QC5_ContraintesAscenceurs:
                    this.MAJStatut67(res);
                    this.MAJStatut68(res);
                    break;
                case eQuestion.QC6_ContraintesParkingProximite:
                    this.MAJStatut69(res);
                    break;
                case eQuestion.QC6_ContraintesParkingPrivatif:
                    this.MAJStatut70(res);
                    break;
                case eQuestion.QC7_Internet:
                    this.MAJStatut10(res);
                    break;
                case eQuestion.QC8_Handicape:
                    this.MajStatut98(res);
                    break;
                case eQuestion.QC9_TriSelectif:
                    this.MAJStatut110(res);
                    break;

            }
            this.ActualiserResultat(res);
        }

        /// <summary>
        /// When the dwelling has no séjour, criterion 28 becomes NonApplicable in all five
        /// categories; otherwise it becomes Possible. MAJStatut then copies the entry for the
        /// result's category.
        /// </summary>
        private void MAJStatut28(IResultat res) //critere 28
        {
            var valeurChoixSejour = res.GetInfoQuestion<bool>(eQuestion.QC10_Sejour);
            // An unanswered question counts as false, which makes the criterion non-applicable.
            var valeurChoixSejourResultat = valeurChoixSejour.Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_28_SEJOUR_COUCHAGE]; //Niveau d'exigence critère 28
            
            if (valeurChoixSejourResultat == false)
            {
                for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                {
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;// les critère 28 sont non applicables par défaut
                }
                
            }
            else
            {
                for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                {
                    critere.StatutParCategorie[i] = eStatutCritere.Possible;// les critère 28 sont possibles par défaut
                }
                
            }
            this.MAJStatut(Convert.ToInt32(critere.Numero), res);
        }
         
        /// <summary>
        /// When the Internet question is answered true, criterion 10 becomes NonApplicable in all
        /// five categories. Otherwise it is PossibleOFFT in categories 1 to 3 and Possible in
        /// categories 4 and 5.
        /// </summary>
        private void MAJStatut10(IResultat res)
        {
            var choix = res.GetInfoQuestion<bool>(eQuestion.QC7_Internet);
            var choixResultat = choix.Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_10_INTERNET];
                       
            if (choixResultat)
            {
                for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                {
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                }
            }
            else
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.Possible;
            }

            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// For Maison the criterion 16 result is forced to true and its value string becomes
        /// "True"; for any other type, or no answer, nothing is written here.
        /// </summary>
        private void MAJResultat16(IResultat res) //critere 16
        {
            eTypeLogement? typeLogement = res.GetInfoQuestion<eTypeLogement>(eQuestion.QC2_TypeMeuble).Resultat;
            eTypeLogement type = typeLogement.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_16_JUSTESOUS];
            if (type == eTypeLogement.Maison)
            {
                // AffecterResultat already awards the points and recounts, so the value string is
                // set afterwards to match the forced result.
                this.AffecterResultat(critere.Numero, res, true);
                res.GetInfoCritere(critere.Numero, "").ValeurAsString = true.ToString();
            }
        }

        /// <summary>
        /// A true answer (DOM-TOM) makes criterion 20 non-applicable everywhere; false or
        /// unanswered makes it Possible everywhere.
        /// </summary>
        private void MAJStatut20(IResultat res)
        {
            var choix = res.GetInfoQuestion<bool>(eQuestion.QC4_DomTom);
            var choixResultat = choix.Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_20_ACCESSIBILISE];

            if (choixResultat == true)
            {
                for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
            }
            else
            {
                for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.Possible;
            }

            this.MAJStatut(critere.Numero, res);

        }

        /// <summary>
        /// Only categories 3 to 5 are rewritten: with 3 people or fewer (including no answer, read
        /// as 0) they become PossibleOFFT; with 4 or more they become Possible. Categories 1 and 2
        /// keep the entries they already had.
        /// </summary>
        private void MAJStatut22(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_22_NB_ASCENSEUR];
            
            if (NbPersonnes <= 3)
            {
                for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie3); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.PossibleOFFT;
            }
            else
            {
                for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie3); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.Possible;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Depends on both the people count and the result's category. Each of the first two
        /// branches rewrites a single category entry, and the last branch rewrites all five.
        /// </summary>
        private void MAJStatut23(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_23_NB_PERS_PLUSAUXTAGE];

            // The & on bools evaluates both sides but gives the same truth table as &&. Example: 4
            // people in category 4 makes only category 4 PossibleOFFT, while 6 people in category
            // 4 falls through and sets category 4 back to Possible.
            if (NbPersonnes <= 5 & res.Categorie == 4)
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.PossibleOFFT;
            }
            else if (NbPersonnes == 1 & res.Categorie == 5)
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.PossibleOFFT;
            }
            else
            {
                // Default layout: categories 1 to 3 PossibleOFFT and categories 4 and 5 Possible.
                // It also applies to category 5 with more than one person.
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.Possible;
            }

            this.MAJStatut(critere.Numero, res);

        }

        /// <summary>
        /// Category 1 to 4 dwellings with 6 people or fewer, and category 5 dwellings with 4 or
        /// fewer, make criterion 40 NonApplicable in every category; larger dwellings make it
        /// Possible everywhere. A category outside 1 to 5 leaves the table unchanged.
        /// </summary>
        private void MAJStatut40(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_40_ENTREE_DEGAGEMENT_GRD_ARMOIRE_NB];

            switch (res.Categorie)
            {
                case (int)eTypeCategorieMoteur.Categorie1:
                case (int)eTypeCategorieMoteur.Categorie2:
                case (int)eTypeCategorieMoteur.Categorie3:
                case (int)eTypeCategorieMoteur.Categorie4:
                    // Example: 6 people in category 3 gives NonApplicable, and 7 gives Possible;
                    // TraiterChangementStatut's comment for this case says "moins de 7 personnes".
                    if (NbPersonnes <= 6)
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        {
                            critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                        }
                    }else
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        {
                            critere.StatutParCategorie[i] = eStatutCritere.Possible;
                        }
                    }
                    break;
                // Category 5 uses a lower cutoff: 5 people already makes the criterion Possible.
                case (int)eTypeCategorieMoteur.Categorie5:
                    if (NbPersonnes <= 4)
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                            critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                    }else
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                            critere.StatutParCategorie[i] = eStatutCritere.Possible;
                    }
                    break;
                default:
                    break;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Same thresholds as MAJStatut40 (6 people in categories 1 to 4, 4 in category 5), applied
        /// to criterion 41.
        /// </summary>
        private void MAJStatut41(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_41_ENTREE_DEGAGEMENT_PORTEMANTEAU];

            switch (res.Categorie)
            {
                case (int)eTypeCategorieMoteur.Categorie1:
                case (int)eTypeCategorieMoteur.Categorie2:
                case (int)eTypeCategorieMoteur.Categorie3:
                case (int)eTypeCategorieMoteur.Categorie4:
                    if (NbPersonnes <= 6)
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        {
                            critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                        }
                    }
                    else
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        {
                            critere.StatutParCategorie[i] = eStatutCritere.Possible;
                        }
                    }
                    break;
                case (int)eTypeCategorieMoteur.Categorie5:
                    if (NbPersonnes <= 4)
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                            critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                    }
                    else
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                            critere.StatutParCategorie[i] = eStatutCritere.Possible;
                    }
                    break;
                default:
                    break;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Same thresholds as MAJStatut40, applied to criterion 42.
        /// </summary>
        private void MAJStatut42(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_42_ENTREE_DEGAGEMENT_DOUBLE_ARMOIRE_NB];

            switch (res.Categorie)
            {
                case (int)eTypeCategorieMoteur.Categorie1:
                case (int)eTypeCategorieMoteur.Categorie2:
                case (int)eTypeCategorieMoteur.Categorie3:
                case (int)eTypeCategorieMoteur.Categorie4:
                    if (NbPersonnes <= 6)
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        {
                            critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                        }
                    }
                    else
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        {
                            critere.StatutParCategorie[i] = eStatutCritere.Possible;
                        }
                    }
                    break;
                case (int)eTypeCategorieMoteur.Categorie5:
                    if (NbPersonnes <= 4)
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                            critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                    }
                    else
                    {
                        for (int i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                            critere.StatutParCategorie[i] = eStatutCritere.Possible;
                    }
                    break;
                default:
                    break;
            }
            this.MAJStatut(critere.Numero, res);
        }

        private void MAJVisibilite42(IResultat res)
        {
            for (int i = (int)eTypeCategorieMoteur.Categorie1; i <= (int)eTypeCategorieMoteur.Categorie5; i++)
            {
                foreach (var piece in res.Pieces)
                {
                }
            }
        }

        /// <summary>
        /// With 5 or more people, categories 1 and 2 become PossibleOFFT and categories 3 to 5 keep
        /// their entries. With fewer, categories 1 and 2 become Possible and categories 3 to 5
        /// NonApplicable.
        /// </summary>
        private void MAJStatut53(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_53_CUISINE_VENTILEE_ELECTRO];

            if (NbPersonnes >= 5)
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
            }
            else
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.NonApplicable;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.NonApplicable;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.NonApplicable;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Only categories 1 and 2 change: Possible with 5 or more people, PossibleOFFT with fewer
        /// or with no answer. Categories 3 to 5 keep their entries.
        /// </summary>
        private void MAJStatut54(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_54_CUISINE_PLANRT_TRAVAIL];

            if (NbPersonnes >= 5)
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.Possible;
            }
            else
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Like MAJStatut23, the first two branches each touch only the entries for the result's
        /// own category, and the last branch resets all five.
        /// </summary>
        private void MAJStatut63(IResultat res)
        {
            int NbPersonnes = (res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat).GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_63_CUISINE_USTENSILES];


            // Example: 3 people in category 3 makes category 3 PossibleOFFT; 1 person in category
            // 4 or 5 makes both categories 4 and 5 PossibleOFFT; 2 people in category 4 falls to
            // the default layout.
            if (NbPersonnes <= 3 & res.Categorie == 3)
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.PossibleOFFT;
            }
            else if (NbPersonnes == 1 & (res.Categorie == 5 | res.Categorie == 4))
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.PossibleOFFT;
            }
            else
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.Possible;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Lift constraints make criterion 67 non-applicable everywhere. Otherwise the floor sets
        /// categories 1 and 2 only: floor 0 NonApplicable, floors 1 to 3 PossibleOFFT, and anything
        /// else Possible. An unanswered floor counts as 0.
        /// </summary>
        private void MAJStatut67(IResultat res)
        {
            bool choixContraintesAscenseurs = res.GetInfoQuestion<bool>(eQuestion.QC5_ContraintesAscenceurs).Resultat.GetValueOrDefault();
            int ChoixEtage = res.GetInfoQuestion<int>(eQuestion.QC3_Etage).Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_67_EMPLACEMENTS_UN];

            if (choixContraintesAscenseurs == false)
            {
                if (ChoixEtage == 0)
                {
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.NonApplicable;
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.NonApplicable;
                }
                else if (ChoixEtage >= 1 & ChoixEtage <= 3)
                {
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
                }
                else
                {
                    // Reached for floor 4 and above, and also for a negative floor, since neither
                    // earlier test matches it.
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.Possible;
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.Possible;
                }
            }
            else
            {
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Without lift constraints: floor 0 makes criterion 68 NonApplicable everywhere, floors 1
        /// and 2 make it PossibleOFFT everywhere, and higher floors give PossibleOFFT in categories
        /// 1 and 2 and Possible in 3 to 5. Lift constraints make it NonApplicable everywhere.
        /// </summary>
        private void MAJStatut68(IResultat res)
        {
            bool choixContraintesAscenseurs = res.GetInfoQuestion<bool>(eQuestion.QC5_ContraintesAscenceurs).Resultat.GetValueOrDefault();
            int ChoixEtage = res.GetInfoQuestion<int>(eQuestion.QC3_Etage).Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_68_EMPLACEMENTS_DEUX];

            if (choixContraintesAscenseurs == false)
            {
                if (ChoixEtage == 0)
                {
                    for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
                }
                else if (ChoixEtage >= 1 & ChoixEtage <= 2)
                {
                    for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                        critere.StatutParCategorie[i] = eStatutCritere.PossibleOFFT;
                }
                else
                {
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.Possible;
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.Possible;
                    critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.Possible;
                }
            }
            else
            {
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
            }
            this.MAJStatut(Convert.ToInt32(critere.Numero), res);


        }

        /// <summary>
        /// A true answer (local parking constraints) makes criterion 69 NonApplicable everywhere;
        /// false or unanswered makes it Possible in all five categories.
        /// </summary>
        private void MAJStatut69(IResultat res)
        {
            bool choixParkingProximite = res.GetInfoQuestion<bool>(eQuestion.QC6_ContraintesParkingProximite).Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_69_PARKING_PROXIMITE];


            if (choixParkingProximite == true)
            {
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
            }
            else
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.Possible;
            }
            this.MAJStatut(critere.Numero, res);

        }

        /// <summary>
        /// A true answer makes criterion 70 NonApplicable everywhere; otherwise it is PossibleOFFT
        /// in categories 1 and 2 and Possible in 3 to 5.
        /// </summary>
        private void MAJStatut70(IResultat res)
        {
            bool choixParkingPrivatif = res.GetInfoQuestion<bool>(eQuestion.QC6_ContraintesParkingPrivatif).Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_70_PARKING_PRIVATIF];

            if (choixParkingPrivatif == true)
            {
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
            }
            else
            {
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie1)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie2)] = eStatutCritere.PossibleOFFT;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie3)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie4)] = eStatutCritere.Possible;
                critere.StatutParCategorie[Convert.ToInt32(eTypeCategorieMoteur.Categorie5)] = eStatutCritere.Possible;
            }
            this.MAJStatut(critere.Numero, res);
        }

        /// <summary>
        /// Criterion 98 applies only when the dwelling is equipped for disabled guests: false or
        /// unanswered gives NonApplicable everywhere, and true gives Possible everywhere.
        /// </summary>
        private void MajStatut98(IResultat res)
        {
            var critere = _Criteres[(int)eNumcriteres.CRITERE_98_ATTEST_CIVILE_LIT_MEDICALISE];
            bool choixHandicap = res.GetInfoQuestion<bool>(eQuestion.QC8_Handicape).Resultat.GetValueOrDefault();
            
            if (choixHandicap == false)
            {
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
            }
            else
            {
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.Possible;
            }

            

            this.MAJStatut(critere.Numero, res);
        }

        private void MAJStatut110(IResultat res)
        {
            bool choixTriSelectif = res.GetInfoQuestion<bool>(eQuestion.QC9_TriSelectif).Resultat.GetValueOrDefault();
            var critere = _Criteres[(int)eNumcriteres.CRITERE_110_TRI_SELECTIF_POUBELLES];

            // Each for loop is a single statement, so the else pairs with this if. Without sorting
            // the criterion is NonApplicable everywhere; with sorting it is Possible everywhere.
            if (choixTriSelectif == false)
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.NonApplicable;
            else
                for (var i = Convert.ToInt32(eTypeCategorieMoteur.Categorie1); i <= Convert.ToInt32(eTypeCategorieMoteur.Categorie5); i++)
                    critere.StatutParCategorie[i] = eStatutCritere.Possible;

            this.MAJStatut(critere.Numero, res);
        }


        public void NotifierChangementTypePiece(IPiece piece, IResultat res)
        {
            this.MAJVisibilite42(res);
        }


        /// <summary>
        /// Rebuilds everything that depends on the room list: criteria 39 to 41, the surfaces, the
        /// habitable room count, the sub-criteria A to E of criterion 0, and the surface criteria 1
        /// to 5. The piece argument is not read.
        /// </summary>
        public void NotifierChangementPiece(IPiece piece, IResultat res)
        {
            // With no rooms at all, nothing is recomputed and the totals are not refreshed.
            if (res.Pieces.Count() == 0)
            {
                return;
            }
            // Arms the one-shot flag so that the criterion 39 case in NotifierChangementCritere
            // runs for this call.
            _evalCritere39 = true;
            
            NotifierChangementCritere(Convert.ToInt32(eNumcriteres.CRITERE_39_ENTREE_DEGAGEMENT_PLUSIEURS), res, true, true);

            // Reconciles the values of criteria 40 and 41 with the SDE count that the new room
            // list may have changed.
            AffecterValeursCriteres40Et41(res);


            res.SurfaceMeuble = CSurfaceHelper.CalculerSurface(res.Pieces);
            res.SurfaceHabitable = CSurfaceHelper.CalculerSurfaceHabitable(res.Pieces);

            // Uses each piece's own EstHabitable flag, so an Entree counts when that flag is set.
            int nbPieceHabitables = res.Pieces.Where(_piece => _piece.EstHabitable).Count();

            //sur une nouvelle/supp piece,nb piece habitable change meme si categorie non changé
            res.GetInfoQuestion<int>(eQuestion.QC0_NbPiecesHabitable).Resultat = nbPieceHabitables; 

            int _categorie = res.Categorie;
            int? _nbPersonnes = res.GetInfoQuestion<int>(eQuestion.QC1_NbPersonnes).Resultat;
            eTypeLogement? _typeLogement = res.GetInfoQuestion<eTypeLogement>(eQuestion.QC2_TypeMeuble).Resultat;

            // Reset first so that, with no people count, the test below fails and the else branch
            // clears all reference surfaces and results.
            res.SurfaceReference = 0d;

            if (_nbPersonnes != null)
            {
                // Both values are rounded to one decimal by Arrondir1; the second call's last
                // argument asks the helper for the variant stored as
                // SurfaceReferenceAvecTolerance10, which criterion 1 compares against.
                res.SurfaceReference = Arrondir1(CSurfaceHelper.CalculerSurfaceReference(_categorie, Convert.ToInt32(_nbPersonnes), nbPieceHabitables, false));
                res.SurfaceReferenceAvecTolerance10 = Arrondir1(CSurfaceHelper.CalculerSurfaceReference(_categorie, Convert.ToInt32(_nbPersonnes), nbPieceHabitables, true));
            }


            // A helper result of 0 or null also goes to the else branch, just like a missing
            // people count.
            if (res.SurfaceReference > 0d)
            {
                // Example: a reference of 18.0 gives 22.5, 27.0, 31.5 and 36.0 for the +25%, +50%,
                // +75% and +100% thresholds used by criteria 2 to 5.
                res.SurfaceReferencePlus25Pourcent = Arrondir1(res.SurfaceReference * 1.25);
                res.SurfaceReferencePlus50Pourcent = Arrondir1(res.SurfaceReference * 1.50);
                res.SurfaceReferencePlus75Pourcent = Arrondir1(res.SurfaceReference * 1.75);
                res.SurfaceReferencePlus100Pourcent = Arrondir1(res.SurfaceReference * 2);
                              
                // Sub-criterion A is always true unless the dwelling is a Loft; an unanswered type
                // is not Loft, so it is also true.
                Boolean confortEntreeRespecte = false;
              
                // algo simplifié
                if (_typeLogement != eTypeLogement.Loft)
                {
                    confortEntreeRespecte = true;
                }

               
                if (!confortEntreeRespecte)
                {
                    // The first Sejour or Hall and the first kitchen are the only rooms checked.
                    var _pieceSejour = res.Pieces.Where(
                            (_piece) => _piece.Type == eTypePiece.Sejour || _piece.Type == eTypePiece.Hall).FirstOrDefault();
                    var _pieceCuisine = res.Pieces.Where(
                            (_piece) => _piece.Type == eTypePiece.CuisineCoinCuisine).FirstOrDefault();

                    // A loft passes with a living room of at least 9 m² and a kitchen of any
                    // positive surface. Example: 10 m² with a 4 m² kitchen passes, but 10 m² with
                    // a 0 m² kitchen must reach 12 m² under the next rule.
                    if (_pieceSejour != null && _pieceSejour.Surface >= 9d
                        && _pieceCuisine != null && _pieceCuisine.Surface > 0d)
                    {
                        confortEntreeRespecte = true;
                    }

                    // A loft with no kitchen piece at all fails both rules, because each rule
                    // needs a kitchen object.
                    if (!confortEntreeRespecte)
                        if (_pieceSejour != null && _pieceSejour.Surface >= 12d
                        && _pieceCuisine != null && _pieceCuisine.Surface == 0d)
                        {
                            confortEntreeRespecte = true;
                        }
                }

                // Sub-criteria are written as "True"/"False" strings on criterion 0 under the
                // letters A to E.
                res.GetInfoCritere(0, "A").ValeurAsString = confortEntreeRespecte.ToString();

                var listePiecesCoucha = res.Pieces.Where((_piece) => _piece.Type == eTypePiece.Couchage).ToList();

                // Smallest bedroom surface, or 0 when there are no bedrooms. It feeds
                // couchageMinimalRespecte and the pre-change check further down.
                double surfaceMinimaleCouchage = 0;
                if (listePiecesCoucha.Count == 0)
                    surfaceMinimaleCouchage = 0;
                else
                    surfaceMinimaleCouchage = listePiecesCoucha.Min((_piece) => _piece.Surface);

                Boolean couchageMinimalRespecte = CSurfaceHelper.SurfaceMinimaleRespectee(_categorie, surfaceMinimaleCouchage);

                // Sub-criterion B: every bedroom must meet the category minimum; with no bedrooms
                // the loop does not run and B is true.
                Boolean couchageMinimalRespecte2 = true;
                foreach (IPiece _piece in listePiecesCoucha)
                {
                    couchageMinimalRespecte2 = couchageMinimalRespecte2 && CSurfaceHelper.SurfaceMinimaleRespectee(_categorie, _piece.Surface);
                }

                res.GetInfoCritere(0, "B").ValeurAsString = couchageMinimalRespecte2.ToString();
               

                
                // Only Couchage and Hall rooms are checked for sub-criterion C.
                var _listePieces = res.Pieces.Where(
                            (_piece) => _piece.Type == eTypePiece.Couchage || _piece.Type == eTypePiece.Hall);


                Boolean confortCouchageRespecte = true;
                foreach (IPiece _piece in _listePieces)
                {
                    // Each bed beyond two adds 3 m². Example: with a category minimum of 9, a room
                    // with 4 beds needs 9 + 2×3 = 15 m², so a 14 m² room makes C false.
                    double surfaceMin = CSurfaceHelper.SurfaceMinimale(_categorie) + (Math.Max(0, _piece.NbCouchages - 2))*3;
                    double surfaceRelevee = _piece.Surface; 

                    if (confortCouchageRespecte && surfaceRelevee < surfaceMin)
                    {
                        confortCouchageRespecte = false;
                    }
                }

                res.GetInfoCritere(0, "C").ValeurAsString = confortCouchageRespecte.ToString();


                

                // Bureau rooms are included for the occupancy checks D and E but not for C.
                var _listePieces2 = res.Pieces.Where(
                            (_piece) => _piece.Type == eTypePiece.Couchage || _piece.Type == eTypePiece.Hall || _piece.Type == eTypePiece.Bureau);


                Boolean confortOccupationRespectee = true;
                Boolean confortOccupationCoherente = true;
                // Total beds across these rooms. Sub-criterion E is true only when this total
                // equals the people count: 4 beds for 4 people passes, 5 beds for 4 people fails.
                int nbPase = 0;
                foreach (IPiece _piece in _listePieces2)
                {
                    confortOccupationRespectee = confortOccupationRespectee
                        &&  _piece.NbCouchages <= CSurfaceHelper.NombreCouchageMaximal(_categorie);
                    nbPase += _piece.NbCouchages;
                }

                confortOccupationCoherente = nbPase == _nbPersonnes;

                // le calcul des réponses totales des couchages/séjour.... neccessite d'avoir fini ou réinitialisé la visite. On force la reponse à true sinon.
                if((nbPase == 0) && (res.Visite.VisitePrincipale != null) && res.Visite.VisitePrincipale.EtatEstTermine)
                {
                    // A missing visit date reads as DateTime.MinValue, which is before the cutoff,
                    // so E is forced true in that case too.
                    if(res.Visite.VisiDate.GetValueOrDefault() < new DateTime(2012, 7, 1) )
                    {
                        confortOccupationCoherente = true;
                    }
                }


                res.GetInfoCritere(0, "D").ValeurAsString = confortOccupationRespectee.ToString();
                res.GetInfoCritere(0, "E").ValeurAsString = confortOccupationCoherente.ToString();

                // Criterion 0's overall result is read back only after A to E have been written;
                // an unknown result counts as false.
                bool? surfaceHabitableMinRespecteC = res.GetInfoCritere(0, "").Resultat;
                Boolean surfaceHabitableMinRespecte = surfaceHabitableMinRespecteC.GetValueOrDefault();

                // Minimum-surface check from the helper's pre-change rule, applied to the smallest
                // bedroom surface.
                Boolean surfaceHabitableMinRespecteEvol = CSurfaceHelper.SurfaceMinimaleRespecteeAvantEvol(_categorie, surfaceMinimaleCouchage);

                // Surface minimale respectée enregistrée dans la visite pour faire un historique. Utile pour affichage récap des erreurs de saisie dans visites. 
                if (surfaceHabitableMinRespecte != couchageMinimalRespecte || couchageMinimalRespecte != surfaceHabitableMinRespecteEvol)
                {
                    // When the three checks disagree on a finished main visit, the value already
                    // stored on the visit wins; it is seeded from the pre-change rule only when
                    // nothing has been stored yet.
                    if ((res.Visite.VisitePrincipale != null) && res.Visite.VisitePrincipale.EtatEstTermine)
                    {
                        var _surfaceMinRespecteVisite = res.Visite.SurfaceMinimaleRespectee;
                        if(_surfaceMinRespecteVisite == null)
                        {
                            res.Visite.SurfaceMinimaleRespectee = surfaceHabitableMinRespecteEvol;
                        }
                        surfaceHabitableMinRespecte = res.Visite.SurfaceMinimaleRespectee.GetValueOrDefault();
                    }
                }

                // Written back on every run, so an unfinished visit always stores the value
                // computed from criterion 0.
                res.Visite.SurfaceMinimaleRespectee = surfaceHabitableMinRespecte;

                // Criterion 1 uses the toleranced reference, and criteria 2 to 5 use the increased
                // ones. Example: reference 18.0 and 28 m² habitable make criteria 2 (22.5) and 3
                // (27.0) true and criteria 4 (31.5) and 5 (36.0) false, provided the minimum
                // surface is respected.
                this.AffecterResultat(1, res, ((res.SurfaceHabitable >= res.SurfaceReferenceAvecTolerance10) && (surfaceHabitableMinRespecte)));

                this.AffecterResultat(2, res, ((res.SurfaceHabitable >= res.SurfaceReferencePlus25Pourcent) && (surfaceHabitableMinRespecte)));
                this.AffecterResultat(3, res, ((res.SurfaceHabitable >= res.SurfaceReferencePlus50Pourcent) && (surfaceHabitableMinRespecte)));
                this.AffecterResultat(4, res, ((res.SurfaceHabitable >= res.SurfaceReferencePlus75Pourcent) && (surfaceHabitableMinRespecte)));
                this.AffecterResultat(5, res, ((res.SurfaceHabitable >= res.SurfaceReferencePlus100Pourcent) && (surfaceHabitableMinRespecte)));
                
                // The comments are filled after AffecterResultat, because
                // RenseignerCommentaireCritere2à5 reads the result it has just set.
                RenseignerCommentaireCritere1(res);
                RenseignerCommentaireCritere2à5(res, 2, 25, res.SurfaceReferencePlus25Pourcent);
                RenseignerCommentaireCritere2à5(res, 3, 50, res.SurfaceReferencePlus50Pourcent);
                RenseignerCommentaireCritere2à5(res, 4, 75, res.SurfaceReferencePlus75Pourcent);
                RenseignerCommentaireCritere2à5(res, 5, 100, res.SurfaceReferencePlus100Pourcent);
            }
            else
            {
                // Without a positive reference, criteria 1 to 5 become unknown, which also clears
                // their value strings and sets their points to 0.
                res.SurfaceReference = null;
                res.SurfaceReferenceAvecTolerance10 = null;
                res.SurfaceReferencePlus25Pourcent = null;
                res.SurfaceReferencePlus50Pourcent = null;
                res.SurfaceReferencePlus75Pourcent = null;
                res.SurfaceReferencePlus100Pourcent = null;

                for (int i = 1; i <= 5; ++i)
                    this.AffecterResultat(i, res, null);
            }

            this.ActualiserResultat(res);
        }

        /// <summary>
        /// Turns a comment template into a regex by escaping parentheses and replacing each space
        /// with \s. The {n} placeholders are kept so String.Format can insert the capture groups
        /// afterwards.
        /// </summary>
        public string Wrap(String input)
        {
            // Example: "Surface de référence à respecter : {0} m2" becomes
            // "Surface\sde\sréférence\sà\srespecter\s:\s{0}\sm2", where {0} later becomes
            // ([0-9.,]*).
            return input.Replace("(", @"\(").Replace(")", @"\)").Replace(" ", @"\s");
        }

        public bool CheckMatch(string input, string pattern)
        {
            return Regex.IsMatch(input, pattern, RegexOptions.Multiline);
        }

        // Methode adapatée de RenseignerCommentaireCritere2à5 pour le critere 1.
        public void RenseignerCommentaireCritere1(IResultat res)
        { 
            // Unlike criteria 2 to 5, this comment is refreshed even when the main visit is
            // finished.
            var criteretexte = res.GetInfoCritere(1, "");
            // An empty comment gets both lines. Otherwise only lines matching a template are
            // rewritten with the current surfaces, and any other text the user added is kept.
            if (String.IsNullOrEmpty(criteretexte.Commentaire))
            {
                criteretexte.Commentaire = String.Format(COMMENTAIRE_CRITERE1_1, res.SurfaceReference)
                + Environment.NewLine + String.Format(COMMENTAIRE_CRITERE1_2, res.SurfaceHabitable);
            
            }
            else
            {
                // If neither template line is found, for example because the user rewrote them,
                // the comment is left untouched.
                if (CheckMatch(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE1_1), REGEX_DOUBLE))
                ||
                    CheckMatch(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE1_2), REGEX_DOUBLE))
                    )
                {
                    criteretexte.Commentaire =
                        Regex.Replace(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE1_1), REGEX_DOUBLE),
                                        String.Format(COMMENTAIRE_CRITERE1_1, res.SurfaceReference), RegexOptions.Multiline);

                    criteretexte.Commentaire =
                        Regex.Replace(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE1_2), REGEX_DOUBLE),
                                        String.Format(COMMENTAIRE_CRITERE1_2, res.SurfaceHabitable), RegexOptions.Multiline);
                }
           }
        }

        

        /// <summary>
        /// Builds or refreshes the comment of criterion i (2 to 5) with the percentage, the
        /// increased reference surface, and "&gt;" or "&lt;" for pass or fail. It does nothing once
        /// the main visit is finished.
        /// </summary>
        public void RenseignerCommentaireCritere2à5(IResultat res, int i, int pourcentage, Double? surfaceReference)
        {

            if ((res.Visite.VisitePrincipale != null) && res.Visite.VisitePrincipale.EtatEstTermine)
            {
                return;
            }

            var criteretexte = res.GetInfoCritere(i, ""); 
            // Resultat was set to a non-null bool by AffecterResultat just before this call in
            // NotifierChangementPiece, so .Value can be read here.
            String sup = res.GetInfoCritere(i, "").Resultat.Value ? ">" : "<";

            if (String.IsNullOrEmpty(criteretexte.Commentaire))
            {
                criteretexte.Commentaire = String.Format(COMMENTAIRE_CRITERE2à5_1, pourcentage, surfaceReference)
                    + "\r\n" + String.Format(COMMENTAIRE_CRITERE2à5_2, sup);
            }else{


                // Either line matching is enough for both replacements to run; each replacement
                // changes only its own line.
                if (CheckMatch(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE2à5_1), REGEX_DOUBLE, REGEX_DOUBLE))
                ||
                    CheckMatch(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE2à5_2), REGEX_INFSUP))
                    )
                {
                    criteretexte.Commentaire =
                        Regex.Replace(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE2à5_1), REGEX_DOUBLE, REGEX_DOUBLE),
                                        String.Format(COMMENTAIRE_CRITERE2à5_1, pourcentage, surfaceReference), RegexOptions.Multiline);

                    criteretexte.Commentaire =
                        Regex.Replace(criteretexte.Commentaire, String.Format(Wrap(COMMENTAIRE_CRITERE2à5_2), REGEX_INFSUP),
                                        String.Format(COMMENTAIRE_CRITERE2à5_2, sup), RegexOptions.Multiline);
                }
             }
        }

        /// <summary>
        /// A new category invalidates the answers to the listed criteria, so their values are
        /// cleared before the category-dependent statuses and the cleanliness results are
        /// recomputed.
        /// </summary>
        public void NotifierChangementCategorie(IResultat res)
        {
            
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_22_NB_ASCENSEUR), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_23_NB_PERS_PLUSAUXTAGE), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_26_CHAUFFAGE_SUFFISANT), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_28_SEJOUR_COUCHAGE), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_30_SDE_SDECOMMUNE), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_31_SDE_SDECOMMUNE_2PERSO), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_32_SDE_SDECOMMUNE_2MIROIR), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_38_ENTREE_DEGAGEMENT_VERANDA_TAPIS), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_39_ENTREE_DEGAGEMENT_PLUSIEURS), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_41_ENTREE_DEGAGEMENT_PORTEMANTEAU), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_46_ENTREE_DEGAGEMENT_VERANDA_ARMOIRE_EVOLUEE_PERSO_ADD4), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_90_EQUIP_MODE_EMPLOI_MES), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_91_EQUIP_MODE_EMPLOI_TV), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_92_EQUIP_MODE_EMPLOI_INTERNET), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_93_EQUIP_MODE_EMPLOI_SECURITE_INCENDIE), "").ValeurAsString = null;
            res.GetInfoCritere(Convert.ToInt32(eNumcriteres.CRITERE_94_EQUIP_MODE_EMPLOI_COOKING), "").ValeurAsString = null;

            // Of the MAJStatut methods, only 22 and 63 are rerun here, so the other status tables
            // keep the layout from their last run.
            this.MAJStatut22(res);
            this.MAJStatut63(res);
            // Range(81, 85) is inclusive, so all five cleanliness criteria are reprocessed.
            foreach (int numeroCritere in Range(81, 85))
            {
                // traitement is true, so cleanliness results are compared again with the new
                // threshold, and the points follow the recomputed results.
                this.NotifierChangementCritere(numeroCritere, res, true, true);
            }
            this.ActualiserResultat(res);
        }


        /// <summary>
        /// Keeps a criterion's comment consistent with its status. Leaving NonApplicable wipes the
        /// comment; being NonApplicable writes an explanation, chosen for the criteria listed
        /// below.
        /// </summary>
        public void TraiterChangementStatut(IResultat res, IInfoCritere critere, eStatutCritere ancienStatut)
        {

            // The wipe runs before the switch, so a criterion that stays NonApplicable after a
            // call still gets its explanation rewritten below.
            if (ancienStatut == eStatutCritere.NonApplicable && critere.Statut != eStatutCritere.NonApplicable)
            {
                critere.Commentaire = null;
            }

            if (critere.Statut == eStatutCritere.NonApplicable)
            {
                var infocritere = critere;
                switch (critere.Numero)
                {
                    case (int)eNumcriteres.CRITERE_8_TV:
                    case (int)eNumcriteres.CRITERE_53_CUISINE_VENTILEE_ELECTRO:

                        infocritere.Commentaire = "Critère non applicable en catégorie 3,4,5*";

                        break;

                    case (int)eNumcriteres.CRITERE_10_INTERNET:

                        infocritere.Commentaire = "Critère non applicable car il existe une impossibilité technique d'accès à internet haut débit";

                        break;

                    case (int)eNumcriteres.CRITERE_20_ACCESSIBILISE:
                        infocritere.Commentaire = "Critère non applicable car le meublé est situé dans les DOM-TOM";
                        break;

                    case (int)eNumcriteres.CRITERE_28_SEJOUR_COUCHAGE:

                        infocritere.Commentaire = "Critère non applicable car le logement n'est pas équipé d'un séjour";
                        break;

                    // The message follows the people thresholds of MAJStatut40 to MAJStatut42,
                    // which differ between categories 1 to 4 and category 5. Any other category
                    // leaves the comment as it is.
                    case (int)eNumcriteres.CRITERE_40_ENTREE_DEGAGEMENT_GRD_ARMOIRE_NB:
                    case (int)eNumcriteres.CRITERE_41_ENTREE_DEGAGEMENT_PORTEMANTEAU:
                    case (int)eNumcriteres.CRITERE_42_ENTREE_DEGAGEMENT_DOUBLE_ARMOIRE_NB:
                        switch (res.Categorie)
                        {
                            case (int)eTypeCategorieMoteur.Categorie1:
                            case (int)eTypeCategorieMoteur.Categorie2:
                            case (int)eTypeCategorieMoteur.Categorie3:
                            case (int)eTypeCategorieMoteur.Categorie4:
                                infocritere.Commentaire = "Critère non applicable pour les logements de moins de 7 personnes en catégorie 1,2,3,4*";
                                break;
                            case (int)eTypeCategorieMoteur.Categorie5:
                                infocritere.Commentaire = "Critère non applicable pour les logements de moins de 5 personnes en catégorie 5*";
                                break;
                        }
                        break;
                    case (int)eNumcriteres.CRITERE_67_EMPLACEMENTS_UN:
                        switch (res.Categorie)
                        {
                            case (int)eTypeCategorieMoteur.Categorie1:
                            case (int)eTypeCategorieMoteur.Categorie2:
                                // A missing question or an unanswered one reads as false, which
                                // selects the ground-floor message.
                                if (!(res.GetInfoQuestion<bool>(eQuestion.QC5_ContraintesAscenceurs)?.Resultat ?? false))
                                {
                                    infocritere.Commentaire = "Critère non applicable pour les logements situés en rez-de-chaussée";
                                }
                                else
                                {
                                    infocritere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales ou architecturales pour les ascenseurs";
                                }
                                break;
                            case (int)eTypeCategorieMoteur.Categorie3:
                            case (int)eTypeCategorieMoteur.Categorie4:
                            case (int)eTypeCategorieMoteur.Categorie5:
                                infocritere.Commentaire = "Critère non applicable en catégorie 3,4,5*";
                                break;
                        }
                        break;
                    // Unlike criterion 67, this message does not depend on the category.
                    case (int)eNumcriteres.CRITERE_68_EMPLACEMENTS_DEUX:
                        if (!(res.GetInfoQuestion<bool>(eQuestion.QC5_ContraintesAscenceurs)?.Resultat ?? false))
                        {
                            infocritere.Commentaire = "Critère non applicable pour les logements situés en rez-de-chaussée";
                        }
                        else
                        {
                            infocritere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales ou architecturale pour les ascenseurs";
                        }
                        break;

                    case (int)eNumcriteres.CRITERE_69_PARKING_PROXIMITE:
                        infocritere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales pour les emplacements de parking à proximité";

                        break;

                    case (int)eNumcriteres.CRITERE_70_PARKING_PRIVATIF:
                        infocritere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales pour les emplacements de parking privatif";
                        break;

                    case (int)eNumcriteres.CRITERE_98_ATTEST_CIVILE_LIT_MEDICALISE:
                        infocritere.Commentaire = "Critère non applicable pour les logements non équipés pour l'accueil des personnes atteintes d'un handicap";
                        break;

                    case (int)eNumcriteres.CRITERE_110_TRI_SELECTIF_POUBELLES:
                        infocritere.Commentaire = "Critère non applicable car aucun système de tri sélectif n'a été mis en place";
                        break;

                }
            }
        }

        /// <summary>
        /// Inclusive integer range: Range(81, 85) yields 81, 82, 83, 84, 85. If last is below first
        /// - 1, the count is negative and Enumerable.Range throws.
        /// </summary>
        private static int[] Range(int first, int last)
        {
            return Enumerable.Range(first, last - first + 1).ToArray();
        }


        /// <summary>
        /// Throws KeyNotFoundException for a number that was not in the XML.
        /// </summary>
        public Critere RechercherCritere(int numeroCritere)
        {
            return _Criteres[numeroCritere];
        }


        /// <summary>
        /// Throws InvalidOperationException if no question has that type, and InvalidCastException
        /// if TValue does not match: asking for QC4_DomTom as int fails because it is a
        /// Question&lt;bool&gt;.
        /// </summary>
        public Question<TValue> RechercherQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            return (Question<TValue>)_Questions.First(oQuest => oQuest.Type == typeQuestion);
            
        }


        /// <summary>
        /// Recomputes the six totals from scratch on each call. Only the Possible and PossibleOFFT
        /// statuses are counted, so NonApplicable criteria affect neither the points obtained nor
        /// the points possible.
        /// </summary>
        public void ActualiserResultat(IResultat res)
        {
            int nbCriteresObligatoires = 0;
            int nbPointsObligatoires = 0;
            int nbPointsObligatoiresPossibles = 0;
            int nbCriteresOptionnels = 0;
            int nbPointsOptionnels = 0;
            int nbPointsOptionnelPossibles = 0;

            foreach (Critere _critere in _Criteres.Values)
            {
                IInfoCritere infoCritere = res.GetInfoCritere(_critere.Numero, "");

                // Example: two Possible criteria worth 2 and 3 points, one of them met, give 2
                // criteria, 2 points obtained and 5 possible.
                if (infoCritere.Statut == eStatutCritere.Possible)
                {
                    nbCriteresObligatoires++;
                    nbPointsObligatoires += infoCritere.PointsObtenus;
                    // The points possible come from the definition, while the points obtained come
                    // from the result info that NotifierChangementCritere set.
                    nbPointsObligatoiresPossibles += _critere.NbPoints;
                }
                else if (infoCritere.Statut == eStatutCritere.PossibleOFFT)
                {
                    nbCriteresOptionnels++;
                    nbPointsOptionnels += infoCritere.PointsObtenus;
                    nbPointsOptionnelPossibles += _critere.NbPoints;
                }
            }

            res.NbCriteresObligatoires = nbCriteresObligatoires;
            res.NbPointsObligatoires = nbPointsObligatoires;
            res.NbPointsObligatoiresPossibles = nbPointsObligatoiresPossibles;
            res.NbCriteresOptionnels = nbCriteresOptionnels;
            res.NbPointsOptionnels = nbPointsOptionnels;
            res.NbPointsOptionnelsPossibles = nbPointsOptionnelPossibles;
        }

        /// <summary>
        /// Copies the status for the result's category from the criterion's table unless an
        /// explicit status is passed. A result with category 0 or below gets the enum's default
        /// status.
        /// </summary>
        private void MAJStatut(int numeroCritere, IResultat res, eStatutCritere value = default(eStatutCritere))
        {
            if ((value == default(eStatutCritere)) && (res.Categorie > 0))
            {
                value = _Criteres[numeroCritere].StatutParCategorie[res.Categorie];
            }

            IInfoCritere infoCritere = res.GetInfoCritere(numeroCritere, "");
            
            infoCritere.Statut = value;
            // A non-applicable criterion gets an unknown result; through AffecterResultat this
            // also clears its value string and sets its points to 0.
            if (value == eStatutCritere.NonApplicable)
            {
                this.AffecterResultat(numeroCritere, res, null);

            }
            else
            {
                // on force pour relancer l'affectation des valeurs entree degdement par def de resutl dans bCriteres
                // affecatation dépend de la def et des publications des sous criteres
                infoCritere.Resultat = infoCritere.Resultat;
            }
        }

        /// <summary>
        /// Sets the result, clears the value string when the result is unknown, then awards points
        /// and recounts totals through NotifierChangementCritere, without rerunning its threshold
        /// processing.
        /// </summary>
        private void AffecterResultat(int numeroCritere, IResultat res, bool? value)
        {
            res.GetInfoCritere(numeroCritere, "").Resultat = value;
            if (!value.HasValue)
            {
                res.GetInfoCritere(numeroCritere, "").ValeurAsString = "";
            }

            this.NotifierChangementCritere(numeroCritere, res, false);
        }

        /// <summary>
        /// Rounds to one decimal with Math.Round's default midpoint rule and lets null pass through
        /// unchanged; for example, 22.46 becomes 22.5.
        /// </summary>
        private double? Arrondir1(double? d)
        {

            if (d.HasValue)
            {
                d = Math.Round(d.Value, 1);
            }
            return d;
        }

        #region Resultat
        /// <summary>
        /// Passes when DonneeResultat reports both the obligatory and the à la carte point
        /// requirements as met; any other value of either flag gives false.
        /// </summary>
        public bool CalculerResultat(Visite visite, IResultat result)
        {
            // Scoring works on every loaded definition together with all of the result's criterion
            // infos, not only the criteria currently visible.
            DonneeResultat donneeRes = DonneeResultat.CalculerPoints(visite, _Criteres.Select(x => x.Value).ToList(), result.GetAllCriteres());
            return donneeRes.NombrePointsObligatoiresRespectes == true && donneeRes.NombrePointsALaCarteRespectes == true;
        }

        /// <summary>
        /// Same computation as CalculerResultat, returning the full breakdown instead of only the
        /// pass/fail outcome.
        /// </summary>
        public DonneeResultat CalculerDonneeResultat(Visite visite, IResultat result)
        {
            DonneeResultat donneeRes = DonneeResultat.CalculerPoints(visite, _Criteres.Select(x => x.Value).ToList(), result.GetAllCriteres());
            return donneeRes;
        }
        #endregion Resultat
    }
}
