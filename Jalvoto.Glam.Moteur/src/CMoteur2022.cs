/*
 * Scores a dwelling's inspection result against numbered criteria loaded from an XML file next to
 * the assembly, and keeps a per-category status table on each shared Critere definition. Callers
 * report changes through the Notifier methods. A question change rewrites StatutParCategorie for
 * the criteria that depend on it, and MAJStatut then copies the entry for res.Categorie onto the
 * result. NotifierChangementCritere recomputes the points each criterion earns, and
 * ActualiserResultat totals them. A room change recomputes surfaces, the sub-criteria A to E of
 * criterion 0, criterion 1 and criterion 2 with their generated comments. Several rules choose
 * between two variants by comparing a date on the result with DATEPATCH_1 or DATEPATCH_2.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Jalvoto.Glam.Moteur
{
    /// <summary>
    /// Holds the criterion definitions and question descriptors and applies every rule. Instance
    /// shares one engine, but the constructor is public, so separate engines with their own
    /// definitions can also exist.
    /// </summary>
    public class CMoteur2022
    {
        /// <summary>
        /// Cleanliness thresholds returned by GetSeuilEtatProprete: SEUIL_1_2_3 applies to
        /// categories up to 3 and SEUIL_4_5 above.
        /// </summary>
        public const int SEUIL_1_2_3 = 3;
        public const Double SEUIL_4_5 = 3.5;
        /// <summary>
        /// Criterion definitions keyed by Numero. The MAJStatut methods rewrite their
        /// StatutParCategorie tables and read them back for res.Categorie, so every result handled
        /// by the same engine sees the most recent writes.
        /// </summary>
        public Dictionary<int, Critere> _Criteres { get; private set; } = new Dictionary<int, Critere>();
        /// <summary>
        /// Question descriptors searched by RechercherQuestion through their Type; the constructor
        /// fills the list once.
        /// </summary>
        private readonly List<Question> _Questions = new List<Question>();

        // Questions
        private readonly Question<int> QC0_NbPiecesHabitable;
        private readonly Question<int> QC1_NbPersonnes;
        private readonly Question<eTypeLogement> QC2_TypeMeuble;
        private readonly Question<int> QC3_Etage;
        private readonly Question<bool> QC4_DomTom;
        private readonly Question<bool> QC5_ContraintesAscenceurs;
        private readonly Question<bool> QC6_ContraintesParkingProximite;
        private readonly Question<bool> QC6_ContraintesParkingPrivatif;
        private readonly Question<bool> QC7_Internet;
        private readonly Question<bool> QC9_TriSelectif;
        private readonly Question<bool> QC10_Sejour;
        private readonly Question<bool> QC11_Sport;
        /// <summary>
        /// Raised by NotifierChangementPiece and consumed by the criterion 41 branch of
        /// NotifierChangementCritere, which clears it after re-assigning the values of criteria 41
        /// and 45 once.
        /// </summary>
        private bool _evalCritere41;

        /// <summary>
        /// Cutoffs for the dated rule variants. MAJStatut18, MAJStatut19 and MAJStatut91 compare
        /// SuiviAdmin_DateEmissionDoc with DATEPATCH_1. The bathroom list and MajDonnesCritere2
        /// compare SuiviAdmin_DateCreation with DATEPATCH_2. A date that does not parse always
        /// selects the fallback variant.
        /// </summary>
        private System.DateTime DATEPATCH_1 = new System.DateTime(2022, 03, 01);
        private System.DateTime DATEPATCH_2 = new System.DateTime(2022, 06, 20);

        /// <summary>
        /// Regex fragments substituted into the escaped comment templates. REGEX_DOUBLE matches any
        /// run of digits, signs, dots and commas, including an empty one, so a number written with
        /// either decimal separator still matches. REGEX_INFSUP matches the single comparison
        /// symbol in the second line of criterion 2.
        /// </summary>
        const string REGEX_DOUBLE = "[\\-\\+0-9.,]*";
        const string REGEX_INFSUP = "[<>]";

        /// <summary>
        /// Comment templates for criteria 1 and 2. They are used to write new comments, and after
        /// Wrap and string.Format with the fragments above they become patterns that find and
        /// rewrite the numbers in an existing comment.
        /// </summary>
        const string COMMENTAIRE_CRITERE1_1 = "Surface de référence à respecter : {0} m2";
        const string COMMENTAIRE_CRITERE1_2 = "Surface habitable (hors sanitaires) relevée : {0} m2";
        const string COMMENTAIRE_CRITERE2_1 = "Surface de référence majorée de {0}% : +{1} point(s)";
        const string COMMENTAIRE_CRITERE2_2 = "Surface habitable (hors sanitaires) relevée {0}";

        /// <summary>
        /// Loads every criterion from XML/Criteres2022.xml under the directory of the executing
        /// assembly. A missing file throws, and two criteria with the same Numero make
        /// Dictionary.Add throw.
        /// </summary>
        public CMoteur2022()
        {
            var oCriteres = XMLHelper.DeserializeXML<Criteres>(
                File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XML", "Criteres2022.xml")))
                .Items;
            foreach (var oCritere in oCriteres)
            {
                _Criteres.Add(oCritere.Numero, oCritere);
            }

            // Each descriptor is tagged with its eQuestion so that RechercherQuestion can find it.
            // QC11_Sport is tagged eQuestion.Question18, so it is found under that type.
            QC0_NbPiecesHabitable = new Question<int>() { Type = eQuestion.QC0_NbPiecesHabitable };
            QC1_NbPersonnes = new Question<int>() { Type = eQuestion.QC1_NbPersonnes };
            QC2_TypeMeuble = new Question<eTypeLogement>() { Type = eQuestion.QC2_TypeMeuble };
            QC3_Etage = new Question<int>() { Type = eQuestion.QC3_Etage };
            QC4_DomTom = new Question<bool>() { Type = eQuestion.QC4_DomTom };
            QC5_ContraintesAscenceurs = new Question<bool>() { Type = eQuestion.QC5_ContraintesAscenceurs };
            QC6_ContraintesParkingProximite = new Question<bool>() { Type = eQuestion.QC6_ContraintesParkingProximite };
            QC6_ContraintesParkingPrivatif = new Question<bool>() { Type = eQuestion.QC6_ContraintesParkingPrivatif };
            QC7_Internet = new Question<bool>() { Type = eQuestion.QC7_Internet };
            QC9_TriSelectif = new Question<bool>() { Type = eQuestion.QC9_TriSelectif };
            QC10_Sejour = new Question<bool>() { Type = eQuestion.QC10_Sejour };
            QC11_Sport = new Question<bool>() { Type = eQuestion.Question18 };
            // Registration order matters only to RechercherQuestion, which returns the first
            // descriptor whose type matches.
            this._Questions.Add(QC0_NbPiecesHabitable);
            this._Questions.Add(QC1_NbPersonnes);
            this._Questions.Add(QC2_TypeMeuble);
            this._Questions.Add(QC3_Etage);
            this._Questions.Add(QC4_DomTom);
            this._Questions.Add(QC5_ContraintesAscenceurs);
            this._Questions.Add(QC6_ContraintesParkingProximite);
            this._Questions.Add(QC6_ContraintesParkingPrivatif);
            this._Questions.Add(QC7_Internet);
            this._Questions.Add(QC9_TriSelectif);
            this._Questions.Add(QC10_Sejour);
            this._Questions.Add(QC11_Sport);
        }

        /// <summary>
        /// Backing store for Instance. Its setter is public, so a caller can replace the shared
        /// engine or set it to null; the next read of Instance then builds a new engine.
        /// </summary>
        public static CMoteur2022 _Instance { get; set; }

        /// <summary>
        /// Creates the engine on first access, which is when the criteria XML is read.
        /// </summary>
        public static CMoteur2022 Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new CMoteur2022();
                }
                return _Instance;
            }
        }

        #region Méthodes générales

        /// <summary>
        /// Snapshot of the definitions in dictionary order. The array is new on each call but holds
        /// references to the same Critere objects, so changes through it reach the engine.
        /// </summary>
        private Critere[] CriteresToArray()
        {
            return _Criteres.Values.ToArray();
        }

        public Critere[] Criteres => this.CriteresToArray();

        /// <summary>
        /// Si l'état de propreté est applicable au critère
        /// </summary>
        /// <param name="numeroCritere">Numéro critère</param>
        /// <returns>Si le critère est un critère de propreté</returns>
        public bool EstCritereEtatProprete(int numeroCritere)
        {
            // Cleanliness criteria are the contiguous range 95 to 99 inclusive, the same numbers
            // that GetCriteresEtatProprete hands out.
            return numeroCritere >= 95 && numeroCritere <= 99;
        }

        /// <summary>
        /// Obtient les critères de l'état de propreté en fonction du type de la pièce
        /// </summary>
        /// <param name="type">Type de la pièce</param>
        /// <returns></returns>
        public int[] GetCriteresEtatProprete(eTypePiece type)
        {
            // Interieur counts as both a bedroom and a kitchen. The union of their lists, {96, 97,
            // 98} and {96, 97}, gives {96, 97, 98}.
            if (type == eTypePiece.Interieur)
            {
                return this.GetCriteresEtatProprete(eTypePiece.Chambre).Union(this.GetCriteresEtatProprete(eTypePiece.Cuisine)).Distinct().ToArray();
            }

            switch (type)
            {
                case eTypePiece.Cuisine:
                case eTypePiece.Piece:
                    return new int[] { 96, 97 };
                case eTypePiece.Chambre:
                case eTypePiece.Interieur2:
                    return new int[] { 96, 97, 98 };

                case eTypePiece.Exterieur:
                    return new int[] { 96, 97, 99 };

                case eTypePiece.SalleDeBain:
                    return new int[] { 95, 96, 97 };

                case eTypePiece.SalleDeBainCommune:
                    return new int[] { 95, 96 };

                // Types without a case, such as Autre, get no cleanliness criteria.
                default:
                    return new int[] { };
            }
        }

        public int[] GetCriteresGeneraux(IPiece piece)
        {
            // Passes the piece's own EstHabitable flag, which changes the answer only for
            // eTypePiece.Piece.
            return this.GetCriteresGeneraux(piece.Type, piece.EstHabitable);
        }

        private int[] GetCriteresGeneraux(eTypePiece type, bool estPiecehabitation)
        {
            if (type == eTypePiece.Interieur)
            {
                // Interieur merges the bedroom and kitchen lists. Both lists are {3, 4, 14, 15,
                // 16, 23, 24}, so the union equals that list.
                return this.GetCriteresGeneraux(eTypePiece.Chambre, estPiecehabitation).Union(this.GetCriteresGeneraux(eTypePiece.Cuisine, estPiecehabitation)).Distinct().ToArray();
            }

            switch (type)
            {
                case eTypePiece.Chambre:
                case eTypePiece.Cuisine:
                    return new int[] { 3, 4, 14, 15, 16, 23, 24 };

                case eTypePiece.Interieur2:
                    return new int[] { 3, 4, 14, 15, 16 };

                case eTypePiece.SalleDeBain:
                    return new int[] { 3, 4, 16 };

                case eTypePiece.Piece:
                    // A generic room gains criteria 23 and 24 only when it is habitable; otherwise
                    // it gets the same three criteria as a bathroom.
                    return estPiecehabitation ? new int[] { 3, 4, 16, 23, 24 } : new int[] { 3, 4, 16 };

                case eTypePiece.Exterieur:
                    return new int[] { 3, 4 };

                case eTypePiece.SalleDeBainCommune:
                    return new int[] { 4 };

                default:
                    return new int[] { };
            }
        }

        public int[] GetCriteresSpecifiques(IPiece piece, IResultat res)
        {
            // The private overload takes the type separately so that Interieur can recurse as
            // Chambre and as Cuisine with the same piece and result.
            return this.GetCriteresSpecifiques(piece, piece.Type, res);
        }

        private int[] GetCriteresSalleDeBain_base(IPiece piece, IResultat res)
        {
            // Used when SuiviAdmin_DateCreation is a parsable date before DATEPATCH_2. The first
            // bathroom in res.Pieces gets every criterion from 37 to 55, and any later bathroom
            // loses 37 to 41. Example: with two bathrooms, the second one gets 42 to 55.
            int[] questRef = Range(37, 55);
            int[] questExclues = new int[] { };
            // Reference comparison: the piece must be the very object that comes first among the
            // bathrooms. When the list holds no bathroom, the inner check fails as well and
            // nothing is excluded.
            if (piece != res.Pieces.FirstOrDefault(p => p.Type == eTypePiece.SalleDeBain))
            {
                if (res.Pieces.Any(p => p.Type == eTypePiece.SalleDeBain))
                {
                    questExclues = new int[] { 37, 38, 39, 40, 41 };
                }
            }
            return questRef.Where(i => !(questExclues.Any(i2 => i == i2))).ToArray();
        }

        private int[] GetCriteresSalleDeBain_20220523(IPiece piece, IResultat res)
        {
            // Criterion 42 is always removed. A bathroom that is not the first also loses 37 to
            // 41. The first bathroom, or any piece when the list has no bathroom, loses 43 to 45
            // instead. Example: the first bathroom gets 37 to 41 and 46 to 55; a second one gets
            // 43 to 55.
            int[] questRef = Range(37, 55);
            int[] questExclues = new int[] { 42 };
            if (piece != res.Pieces.FirstOrDefault(p => p.Type == eTypePiece.SalleDeBain) && res.Pieces.Any(p => p.Type == eTypePiece.SalleDeBain))
            {
                questExclues = questExclues.Concat(new int[] { 37, 38, 39, 40, 41 }).ToArray();
            }
            else
            {
                questExclues = questExclues.Concat(new int[] { 43, 44, 45 }).ToArray();
            }

            return questRef.Where(i => !(questExclues.Any(i2 => i == i2))).ToArray();
        }

        private int[] GetCriteresSpecifiques(IPiece piece, eTypePiece typePiece, IResultat res)
        {
            if (typePiece == eTypePiece.Interieur)
            {
                // Union keeps the bedroom numbers first, so the result is 28 to 36 followed by 25,
                // 26 and 27.
                return this.GetCriteresSpecifiques(piece, eTypePiece.Chambre, res).Union(this.GetCriteresSpecifiques(piece, eTypePiece.Cuisine, res)).Distinct().ToArray();
            }

            switch (typePiece)
            {
                case eTypePiece.Cuisine:
                    return new int[] { 25, 26, 27 };

                case eTypePiece.Exterieur:
                    return new int[] { 25, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76 };

                case eTypePiece.Chambre:
                case eTypePiece.Interieur2:
                    return new int[] { 28, 29, 30, 31, 32, 33, 34, 35, 36 };

                case eTypePiece.SalleDeBain:
                    // Picks the bathroom variant from SuiviAdmin_DateCreation. Only a parsable
                    // date before DATEPATCH_2 selects GetCriteresSalleDeBain_base. An empty or
                    // unparsable value falls to the second entry, whose condition is always true,
                    // so FirstOrDefault never yields null here.
                    var bNew = DateTime.TryParse(res.SuiviAdmin_DateCreation, out var newDate);
                    var subroutines = new List<Tuple<bool,Func<IPiece, IResultat, int[]>>>();
                    subroutines.Add(Tuple.Create<bool, Func<IPiece, IResultat, int[]>>(bNew && newDate < DATEPATCH_2, GetCriteresSalleDeBain_base));
                    subroutines.Add(Tuple.Create<bool, Func<IPiece, IResultat, int[]>>(true, GetCriteresSalleDeBain_20220523));
                    return subroutines.FirstOrDefault(x => x.Item1)?.Item2(piece, res);


                case eTypePiece.SalleDeBainCommune:
                    // Shared bathrooms: the first one in res.Pieces gets 41 and 42. Any later one
                    // gets none, because both numbers are excluded.
                    int[] questRef = new int[] { 41, 42 };
                    int[] questExclues = new int[] { };
                    if (piece != res.Pieces.FirstOrDefault(p => p.Type == eTypePiece.SalleDeBainCommune))
                    {
                        if (res.Pieces.Any(p => p.Type == eTypePiece.SalleDeBainCommune))
                        {
                            questExclues = new int[] { 41, 42 };
                        }
                    }
                    return questRef.Where(i => !(questExclues.Any(i2 => i == i2))).ToArray();


                case eTypePiece.Piece:
                    // A generic room has no specific criteria; its general ones come from
                    // GetCriteresGeneraux.
                    return new int[] { };

                default:
                    return new int[] { };
            }
        }

        /// <summary>
        /// Modifie la valeur s'il est exclu
        /// </summary>
        /// <param name="critere"></param>
        private void ModificationSiExclu(IInfoCritere<bool> critere)
        {
            // Only excluded criteria change. An Obligatoire criterion answered true is forced to
            // false. Under any other status, an entered value is reset to null. A null Valeur is
            // left alone in both cases.
            if (critere.EstExclu)
            {
                if (critere.Statut == eStatutCritere.Obligatoire)
                {
                    if (critere.Valeur != null)
                    {
                        if (critere.Valeur.Value)
                        {
                            critere.Valeur = false;
                        }
                    }
                }
                else
                {
                    if (critere.Valeur != null)
                    {
                        critere.Valeur = null;
                    }
                }
            }
        }

        /// <summary>
        /// Numéros Critères: 43 et 44
        /// </summary>
        /// <param name="res"></param>
        public void AffecterValeursCriteres43Et44(IResultat res)
        {
            var oInfoCritere43 = res.GetInfoCritere<bool>(43);
            var oInfoCritere44 = res.GetInfoCritere<bool>(44);

            // Both criteria are excluded exactly when the result has one bathroom. With none or
            // several they stay included, and ModificationSiExclu then adjusts any value already
            // entered.
            oInfoCritere43.EstExclu = res.Pieces.Count(p => p.Type == eTypePiece.SalleDeBain) == 1;
            oInfoCritere44.EstExclu = res.Pieces.Count(p => p.Type == eTypePiece.SalleDeBain) == 1;

            this.ModificationSiExclu(oInfoCritere43);
            this.ModificationSiExclu(oInfoCritere44);

        }


        /// <summary>
        /// Numéro Critere: 42
        /// </summary>
        /// <param name="res"></param>
        public void AffecterValeursCriteres42(IResultat res)
        {
            var oInfoCritere42 = res.GetInfoCritere<bool>(42);
            // With no shared bathroom, or a null Pieces list counted as zero, criterion 42 is
            // marked failed. Otherwise its result is left unchanged.
            if ((res.Pieces?.Count(x => x.Type == eTypePiece.SalleDeBainCommune) ?? 0) == 0)
            {
                oInfoCritere42.Resultat = false;
            }
        }

        /// <summary>
        /// Obtient les critères des équipements
        /// </summary>
        /// <returns></returns>
        public int[] GetCriteresEquipements()
        {
            // Fixed list of equipment criteria, grouped by the inline labels. The numbers are not
            // contiguous, so they are written out instead of being built with Range.
            return new int[]
            {
                   5,6,7,8,9,10,11,12,13, // Psiscine
                   17,18,19,20,21,22, // ChambreEnfant
                   77,78,79,80,81,82,83,84,85,86, // Multimedia
                   87,88,89,90,91,92,93,94 // Bien être
            };
        }

        /// <summary>
        /// Obtient les critères des services
        /// </summary>
        /// <returns></returns>
        public int[] GetCriteresServices()
        {
            // Services are criteria 100 to 133 inclusive, 34 numbers in all.
            return Range(100, 133);
        }

        /// <summary>
        /// Si la piece peut être habitée
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Retourne vrai si le bool est null c'est une cuisine ouverte</returns>
        public bool? EstHabitable(eTypePiece type)
        {
            // Piece returns null so that habitability is decided room by room. Every type not
            // listed here, such as Chambre, Cuisine or Interieur, is habitable.
            switch (type)
            {
                case eTypePiece.Exterieur:
                case eTypePiece.SalleDeBain:
                case eTypePiece.SalleDeBainCommune:
                case eTypePiece.Autre:
                case eTypePiece.Interieur2: return false;
                case eTypePiece.Piece: return null; // Exception pour les cuisines ouvertes :
                default: return true;
            }
        }

        /// <summary>
        /// Si la piece est une piece de couchage
        /// </summary>
        /// <param name="type">type de la piece</param>
        /// <returns></returns>
        public bool EstCouchage(eTypePiece type)
        {
            // These are the same three types that NotifierChangementPiece sums beds over for
            // sub-criteria D and E.
            switch (type)
            {
                case eTypePiece.Interieur:
                case eTypePiece.Chambre:
                case eTypePiece.Interieur2:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Détermine si une pièce doit être visible
        /// </summary>
        /// <param name="piece">Piece</param>
        /// <param name="res">Resultat</param>
        /// <returns></returns>
        public bool EstVisible(IPiece piece, IResultat res)
        {
            // Only a bathroom or shared bathroom that is not the first of its type can be hidden;
            // the first one is always shown.
            if (piece.Type == eTypePiece.SalleDeBain || piece.Type == eTypePiece.SalleDeBainCommune)
            {
                if (piece != res.Pieces.FirstOrDefault(p => p.Type == piece.Type))
                {
                    // A later bathroom stays visible when the Question2_TypeLogement answer is at
                    // least 7, or at least 5 in category 5. Example: an answer of 6 hides a second
                    // bathroom in category 3 but shows it in category 5. A null answer makes the
                    // lifted comparison false, so the room stays visible.
                    var nb = 7;
                    if(res.Categorie == 5)
                    {
                        nb = 5;
                    }

                    if (res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat < nb)
                    {
                        return false;
                    }
                }
            }

            if (piece.Type == eTypePiece.Autre)
            {
                // Autre rooms are never shown.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Obtient le seuil pour un état de propreté 
        /// </summary>
        /// <param name="res">Resultat</param>
        /// <returns></returns>
        public Double GetSeuilEtatProprete(IResultat res)
        {
            // Categories above 3 use 3.5. Any other category, including 0 or an unset one, uses 3.
            return Convert.ToDouble((res.Categorie > 3) ? SEUIL_4_5 : SEUIL_1_2_3);
        }

        public float GetSeuilCritere(int numeroCritere, IResultat res)
        {
            // Only criterion 57 has a threshold; any other number throws ArgumentException.
            if (numeroCritere == 57)
            {
                var oQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat;
                // Categories up to 2 with a Question2_TypeLogement answer of 4 or less need 2.
                // Otherwise criterion 58 decides: 3 when it is met, 4 when it is false or
                // unanswered. Example: category 3, an answer of 6 and criterion 58 met give a
                // threshold of 3.
                if (res.Categorie <= 2 && oQ2 != null && oQ2 <= 4)
                {
                    return 2;
                }
                else
                {
                    return res.GetInfoCritere(58).Resultat == true ? 3 : 4;
                }
            }

            throw new ArgumentException("Numéro de critère invalide", nameof(numeroCritere));
        }

        /// <summary>
        /// Notifier le moteur d'un changement critère
        /// avec par défaut :
        /// Demande la vérif des valeurs par le moteur
        /// Demande l'actualisation des résultats
        /// </summary>
        /// <param name="numeroCritere">N° Critère</param>
        /// <param name="res">Resultat</param>
        /// <param name="traitement">Si la notif demande un traitement ou changement de valeur</param>
        /// <param name="avecActualisation">Avec actualisation des résultats</param>
        /// <param name="lorsAjoutPiece">Lors de l'ajout d'une piece ?</param>
        public void NotifierChangementCritere(int numeroCritere, IResultat res, bool traitement = true, bool avecActualisation = true, bool lorsAjoutPiece = false)
        {
            var oInfoCritere = res.GetInfoCritere(numeroCritere);
            var oTempo = oInfoCritere;

            // The processing switch runs only when traitement is true. After it, the criterion's
            // points are always recomputed, and totals are refreshed whenever avecActualisation is
            // true.
            if (traitement)
            {
                switch (numeroCritere)
                {
                    case 41:
                        // Runs once per NotifierChangementPiece: the flag is raised there and
                        // cleared here. Assigning each ValeurAsString to itself re-runs whatever
                        // its setter does for criteria 41 and 45 without changing the text.
                        // NotifierChangementPiece notifies 41 with traitement false, so this
                        // branch waits for a later notification of 41 with traitement true.
                        if (this._evalCritere41)
                        {
                            this._evalCritere41 = false;
                            oInfoCritere.ValeurAsString = oInfoCritere.ValeurAsString;
                            var oInfoCriter45 = res.GetInfoCritere(45);
                            oInfoCriter45.ValeurAsString = oInfoCriter45.ValeurAsString;
                        }
                        break;
                    case 42:
                        // Applies only when a room type change is being reported. If the result
                        // now has exactly one shared bathroom, the entered value of 42 is cleared.
                        // The cast assumes that criterion 42 holds a bool value.
                        if (lorsAjoutPiece)
                        {
                            var oInfoCritere42 = (IInfoCritere<bool>)oInfoCritere;
                            if (res.Pieces.Count(x => x.Type == eTypePiece.SalleDeBainCommune) == 1)
                            {
                                oInfoCritere42.Valeur = null;
                            }
                        }
                        break;

                    case 57:
                        // Criterion 57 holds a number compared with GetSeuilCritere. For example,
                        // a value of 3.5 against a threshold of 3 sets the result to true. Without
                        // a value the result becomes null, which earns no points below.
                        var oInfoCritere57 = (IInfoCritere<float>)oInfoCritere;
                        if (oInfoCritere57.Valeur != null)
                        {
                            oInfoCritere57.Resultat = oInfoCritere57.Valeur >= GetSeuilCritere(numeroCritere, res);
                        }
                        else
                        {
                            oInfoCritere57.Resultat = null;
                        }
                        break;

                    case 58:
                        // A change to 58 can move the threshold of 57 between 3 and 4, so 57 is
                        // re-evaluated first. The points and refresh for 58 itself then follow as
                        // usual.
                        this.NotifierChangementCritere(57, res, traitement, avecActualisation);
                        break;
                }
            }

            // A met criterion keeps points already granted, such as the variable points
            // MajDonnesCritere2 sets for criterion 2. Otherwise it receives its NbPoints. An unmet
            // or unanswered criterion earns 0. Example: NbPoints 2, PointsObtenus 0 and Resultat
            // true give 2.
            if (oTempo.Resultat != null && oTempo.Resultat.Value)
            {
                oTempo.PointsObtenus = oTempo.PointsObtenus > 0 ? oTempo.PointsObtenus : oTempo.NbPoints;
            }
            else
            {
                oTempo.PointsObtenus = 0;
            }

            if (avecActualisation)
            {
                this.ActualiserResultat(res);
            }
        }

        /// <summary>
        /// Notification du changement d'une question
        /// </summary>
        /// <param name="typeQuestion">Type de question</param>
        /// <param name="res">Resultat</param>
        public void NotifierChangementQuestion(eQuestion typeQuestion, IResultat res)
        {
            // Each question drives the statuses of the criteria it governs. Totals are refreshed
            // once at the end whichever case ran; an unhandled question only triggers that
            // refresh.
            switch (typeQuestion)
            {
                case eQuestion.Question12:
                    this.MAJStatut26(res);
                    break;

                case eQuestion.Question3:
                    this.MAJStatut27(res);
                    break;

                // The Question2_TypeLogement answer feeds many rules, so every dependent status,
                // the exclusion of 43 and 44, the threshold of 57 and the reference surfaces are
                // recomputed. Order matters here: MAJStatut43 and MAJStatut44 set the statuses
                // that ModificationSiExclu reads during AffecterValeursCriteres43Et44.
                // NotifierChangementPiece never reads its piece argument, so null is accepted.
                case eQuestion.Question2_TypeLogement:
                    this.MAJStatut18(res);
                    this.MAJStatut19(res);
                    this.MAJStatut43(res);
                    this.MAJStatut44(res);
                    this.AffecterValeursCriteres43Et44(res);
                    this.MAJStatut45(res);
                    this.NotifierChangementCritere(57, res);
                    this.MAJStatut72(res);
                    this.MAJStatut73(res);
                    this.NotifierChangementPiece(null, res);
                    break;

                case eQuestion.Question4:
                // Questions 4 and 6 together decide both criteria 77 and 78, so a change to either
                // one recomputes both.
                case eQuestion.Question6:
                    this.MAJStatut77(res);
                    this.MAJStatut78(res);
                    break;

                case eQuestion.Question5:
                    // Question 5 alone governs criterion 16, and it governs criterion 19 together
                    // with Question2_TypeLogement.
                    this.MAJStatut16(res);
                    this.MAJStatut19(res);
                    break;

                case eQuestion.Question7:
                    this.MAJStatut79(res);
                    break;

                case eQuestion.Question8:
                    this.MAJStatut80(res);
                    break;

                case eQuestion.Question9:
                    this.MAJStatut7(res);
                    break;

                case eQuestion.Question16:
                    this.MAJStatut6(res);
                    break;

                case eQuestion.Question17:
                    this.MAJStatut5(res);
                    break;

                case eQuestion.Question11:
                    this.MAJStatut128(res);
                    break;

                case eQuestion.Question14:
                    this.MAJStatut15(res);
                    break;

                case eQuestion.Question15:
                    this.MAJStatut17(res);
                    break;

                case eQuestion.Question18:
                    this.MAJStatut91(res);
                    break;
            }

            this.ActualiserResultat(res);
        }

        private void MAJStatut5(IResultat res)
        {
            // A true answer to Question17 makes criterion 5 NA in every category. A false or
            // missing answer makes it Facultatif everywhere. MAJStatut then copies the entry for
            // res.Categorie onto the result.
            var bQ17 = res.GetInfoQuestion<bool>(eQuestion.Question17).Resultat ?? default(bool);
            var oCritere5 = this._Criteres[5];
            if (bQ17)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere5.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere5.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere5.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere5.StatutParCategorie[3] = eStatutCritere.Facultatif;
                oCritere5.StatutParCategorie[4] = eStatutCritere.Facultatif;
                oCritere5.StatutParCategorie[5] = eStatutCritere.Facultatif;
            }
            this.MAJStatut(oCritere5.Numero, res);
        }

        private void MAJStatut6(IResultat res)
        {
            // Follows the same pattern for criterion 6 and Question16. When the criterion applies,
            // it is Facultatif only in category 1 and Obligatoire in categories 2 to 5.
            var bQ16 = res.GetInfoQuestion<bool>(eQuestion.Question16).Resultat ?? default(bool);
            var oCritere6 = this._Criteres[6];
            if (bQ16)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere6.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere6.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere6.StatutParCategorie[2] = eStatutCritere.Obligatoire;
                oCritere6.StatutParCategorie[3] = eStatutCritere.Obligatoire;
                oCritere6.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                oCritere6.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }
            this.MAJStatut(oCritere6.Numero, res);
        }

        private void MAJStatut7(IResultat res)
        {
            // Criterion 7 follows Question9: a true answer makes it NA, otherwise it is Facultatif
            // in every category.
            var bQ9 = res.GetInfoQuestion<bool>(eQuestion.Question9).Resultat ?? default(bool);
            var oCritere7 = this._Criteres[7];
            if (bQ9)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere7.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere7.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere7.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere7.StatutParCategorie[3] = eStatutCritere.Facultatif;
                oCritere7.StatutParCategorie[4] = eStatutCritere.Facultatif;
                oCritere7.StatutParCategorie[5] = eStatutCritere.Facultatif;
            }
            this.MAJStatut(oCritere7.Numero, res);
        }

        private void MAJStatut15(IResultat res)
        {
            // Criterion 15 follows Question14: a true answer makes it NA, otherwise it is
            // Facultatif in categories 1 to 3 and Obligatoire in 4 and 5.
            var bQ14 = res.GetInfoQuestion<bool>(eQuestion.Question14).Resultat ?? default(bool);
            var oCritere15 = this._Criteres[15];
            if (bQ14)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere15.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere15.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere15.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere15.StatutParCategorie[3] = eStatutCritere.Facultatif;
                oCritere15.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                oCritere15.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }
            this.MAJStatut(oCritere15.Numero, res);
        }

        private void MAJStatut16(IResultat res)
        {
            // Criterion 16 reads its question the other way round: a false or missing Question5
            // answer makes it Obligatoire everywhere, and only a true answer makes it NA.
            var bQ5 = res.GetInfoQuestion<bool>(eQuestion.Question5).Resultat ?? default(bool);
            var oCritere16 = this._Criteres[16];
            if (!bQ5)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere16.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere16.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            this.MAJStatut(oCritere16.Numero, res);
        }

        private void MAJStatut17(IResultat res)
        {
            // Criterion 17 follows Question15: a true answer makes it NA, otherwise it is
            // Obligatoire only in category 5.
            var bQ15 = res.GetInfoQuestion<bool>(eQuestion.Question15).Resultat ?? default(bool);
            var oCritere17 = this._Criteres[17];
            if (bQ15)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere17.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere17.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere17.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere17.StatutParCategorie[3] = eStatutCritere.Facultatif;
                oCritere17.StatutParCategorie[4] = eStatutCritere.Facultatif;
                oCritere17.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }
            this.MAJStatut(oCritere17.Numero, res);
        }

        private void MAJStatut18_20220301(IResultat res)
        {
            // Variant for documents not dated before DATEPATCH_1; a missing answer reads as 0.
            // Below 4, criterion 18 is NA in categories 1 and 2 and Facultatif in 3 to 5. From 4
            // upward it is Obligatoire from category 3.
            var oQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);
            var oCritere18 = this._Criteres[18];
            if (oQ2 < 4)
            {
                oCritere18.StatutParCategorie[1] = eStatutCritere.NA;
                oCritere18.StatutParCategorie[2] = eStatutCritere.NA;
                oCritere18.StatutParCategorie[3] = eStatutCritere.Facultatif;
                oCritere18.StatutParCategorie[4] = eStatutCritere.Facultatif;
                oCritere18.StatutParCategorie[5] = eStatutCritere.Facultatif;
            }
            else
            {
                oCritere18.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere18.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere18.StatutParCategorie[3] = eStatutCritere.Obligatoire;
                oCritere18.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                oCritere18.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }
            this.MAJStatut(oCritere18.Numero, res);
        }

        /// <summary>
        /// Older rules: a value below 4 sets every category to NA.
        /// </summary>
        private void MAJStatut18_base(IResultat res)
        {
            var oQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);
            var oCritere18 = this._Criteres[18];
            // Example: an answer of 3 in category 4 gives NA here but Facultatif in the variant
            // MAJStatut18 picks otherwise.
            if (oQ2 < 4)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere18.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere18.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere18.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere18.StatutParCategorie[3] = eStatutCritere.Obligatoire;
                oCritere18.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                oCritere18.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }
            this.MAJStatut(oCritere18.Numero, res);
        }

        private void MAJStatut18(IResultat res)
        {
            // Dispatches on SuiviAdmin_DateEmissionDoc. Only a parsable date earlier than
            // DATEPATCH_1 selects MAJStatut18_base; an empty or unparsable value falls to the
            // always-true second entry. DateTime.TryParse reads the text with the current culture.
            var bNew = DateTime.TryParse(res.SuiviAdmin_DateEmissionDoc, out var newDate);
            var subroutines = new List<Tuple<bool, Action<IResultat>>>();
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(bNew && newDate < DATEPATCH_1, MAJStatut18_base));
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(true, MAJStatut18_20220301));
            subroutines.FirstOrDefault(x => x.Item1)?.Item2(res);
        }

        private void MAJStatut19_20220301(IResultat res)
        {
            // When Question5 is true, criterion 19 is NA everywhere. Otherwise, an answer below 6
            // leaves it Facultatif in categories 4 and 5 only, and 6 or more gives Facultatif up
            // to category 3 and Obligatoire in 4 and 5.
            var bQ5 = res.GetInfoQuestion<bool>(eQuestion.Question5).Resultat ?? default(bool);
            var oQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);

            Critere oCritere19 = this._Criteres[19];
            if (bQ5)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere19.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else if (oQ2 < 6)
            {
                oCritere19.StatutParCategorie[1] = eStatutCritere.NA;
                oCritere19.StatutParCategorie[2] = eStatutCritere.NA;
                oCritere19.StatutParCategorie[3] = eStatutCritere.NA;
                oCritere19.StatutParCategorie[4] = eStatutCritere.Facultatif;
                oCritere19.StatutParCategorie[5] = eStatutCritere.Facultatif;
            }
            else
            {
                oCritere19.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere19.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere19.StatutParCategorie[3] = eStatutCritere.Facultatif;
                oCritere19.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                oCritere19.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }
            this.MAJStatut(oCritere19.Numero, res);
        }

        private void MAJStatut19_base(IResultat res)
        {
            var bQ5 = res.GetInfoQuestion<bool>(eQuestion.Question5).Resultat ?? default(bool);
            var oQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);

            Critere oCritere19 = this._Criteres[19];
            // Here an answer below 6 makes criterion 19 NA in every category. Example: Question5
            // false and an answer of 5 in category 4 give NA in this variant but Facultatif in the
            // other one.
            if (bQ5 || oQ2 < 6)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere19.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere19.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere19.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere19.StatutParCategorie[3] = eStatutCritere.Facultatif;
                oCritere19.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                oCritere19.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }
            this.MAJStatut(oCritere19.Numero, res);
        }

        private void MAJStatut19(IResultat res)
        {
            // Same date dispatch as MAJStatut18, here between the two criterion 19 variants.
            var bNew = DateTime.TryParse(res.SuiviAdmin_DateEmissionDoc, out var newDate);
            var subroutines = new List<Tuple<bool, Action<IResultat>>>();
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(bNew && newDate < DATEPATCH_1, MAJStatut19_base));
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(true, MAJStatut19_20220301));
            subroutines.FirstOrDefault(x => x.Item1)?.Item2(res);
        }


        private void MAJStatut26(IResultat res)
        {
            // Criterion 26 applies only when Question12 is true. A false or missing answer makes
            // it NA everywhere, and MAJStatut then clears its result.
            var bQ12 = res.GetInfoQuestion<bool>(eQuestion.Question12).Resultat ?? default(bool);
            var oCritere26 = this._Criteres[26];
            if (!bQ12)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere26.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere26.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                }
            }
            this.MAJStatut(oCritere26.Numero, res);
        }

        private void MAJStatut27(IResultat res)
        {
            // A Studio answer to Question3 makes criterion 27 NA, and any other value makes it
            // Obligatoire. An unanswered question is read as the enum's default value.
            var oQ3 = res.GetInfoQuestion<eTypeLogement>(eQuestion.Question3).Resultat ?? default(eTypeLogement);
            var oCritere27 = this._Criteres[27];
            if (oQ3 == eTypeLogement.Studio)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere27.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere27.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                }
            }
            this.MAJStatut(oCritere27.Numero, res);
        }

        private void MAJStatut43(IResultat res)
        {
            var iQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);
            var iCritere43 = this._Criteres[43];

            // Criterion 43 is NA in categories 1 to 4 for answers up to 6, and in category 5 for
            // answers up to 4; above those limits it is Obligatoire everywhere. Example: an answer
            // of 6 gives NA in category 3 but Obligatoire in category 5. Any other category leaves
            // the table as it was.
            switch (res.Categorie)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    if (iQ2 <= 6)
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere43.StatutParCategorie[i] = eStatutCritere.NA;
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere43.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                        }
                    }
                    break;
                case 5:
                    if (iQ2 <= 4)
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere43.StatutParCategorie[i] = eStatutCritere.NA;
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere43.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                        }
                    }
                    break;
            }

            this.MAJStatut(iCritere43.Numero, res);
        }

        private void MAJStatut44(IResultat res)
        {
            var iQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);
            var iCritere44 = this._Criteres[44];

            // Same thresholds as MAJStatut43, applied to criterion 44.
            switch (res.Categorie)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    if (iQ2 <= 6)
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere44.StatutParCategorie[i] = eStatutCritere.NA;
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere44.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                        }
                    }
                    break;

                case 5:
                    if (iQ2 <= 4)
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere44.StatutParCategorie[i] = eStatutCritere.NA;
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere44.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                        }
                    }
                    break;
            }


            this.MAJStatut(iCritere44.Numero, res);
        }

        private void MAJStatut45(IResultat res)
        {
            var iQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);
            var iCritere45 = this._Criteres[45];

            // Same thresholds again, applied to criterion 45.
            switch (res.Categorie)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    if (iQ2 <= 6)
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere45.StatutParCategorie[i] = eStatutCritere.NA;
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere45.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                        }
                    }
                    break;

                case 5:
                    if (iQ2 <= 4)
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere45.StatutParCategorie[i] = eStatutCritere.NA;
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            iCritere45.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                        }
                    }
                    break;
            }


            this.MAJStatut(iCritere45.Numero, res);
        }

        private void MAJStatut72(IResultat res)
        {
            var iQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);
            var iCritere72 = this._Criteres[72];

            // Only the first and last branches write every category. The middle two write one or
            // two entries and leave the rest as set earlier. An answer of 1 in categories 1 to 3
            // is caught here first, so the next branch sees only answers of 3 or less other than
            // 1. Example: an answer of 2 in category 3 sets only category 3 to Facultatif, and an
            // answer of 1 in category 4 sets 4 and 5 to Facultatif.
            if (iQ2 == 1 && (res.Categorie == 1 || res.Categorie == 2 || res.Categorie == 3))
            {
                for (int i = 1; i <= 5; i++)
                {
                    iCritere72.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else if (iQ2 <= 3 && res.Categorie == 3)
            {
                iCritere72.StatutParCategorie[3] = eStatutCritere.Facultatif;
            }
            else if (iQ2 == 1 && (res.Categorie == 5 || res.Categorie == 4))
            {
                iCritere72.StatutParCategorie[4] = eStatutCritere.Facultatif;
                iCritere72.StatutParCategorie[5] = eStatutCritere.Facultatif;
            }
            else
            {
                iCritere72.StatutParCategorie[1] = eStatutCritere.Facultatif;
                iCritere72.StatutParCategorie[2] = eStatutCritere.Facultatif;
                iCritere72.StatutParCategorie[3] = eStatutCritere.Facultatif;
                iCritere72.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                iCritere72.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }

            this.MAJStatut(iCritere72.Numero, res);
        }

        private void MAJStatut73(IResultat res)
        {
            var iQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat ?? default(int);
            var iCritere73 = this._Criteres[73];

            // Criterion 73 is NA for answers of 3 or less, including a missing answer read as 0.
            // Otherwise it is Facultatif in categories 1 and 2 and Obligatoire from category 3.
            if (iQ2 <= 3)
            {
                for (int i = 1; i <= 5; i++)
                {
                    iCritere73.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                iCritere73.StatutParCategorie[1] = eStatutCritere.Facultatif;
                iCritere73.StatutParCategorie[2] = eStatutCritere.Facultatif;
                iCritere73.StatutParCategorie[3] = eStatutCritere.Obligatoire;
                iCritere73.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                iCritere73.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }

            this.MAJStatut(iCritere73.Numero, res);
        }


        /// <summary>
        ///  Modification statuts critères ascenseurs/emplacements de parking
        /// </summary>
        private void MAJStatut77(IResultat res)
        {
            var bQ6 = res.GetInfoQuestion<bool>(eQuestion.Question6).Resultat ?? default(bool);
            var iQ4 = res.GetInfoQuestion<int>(eQuestion.Question4).Resultat ?? default(int);
            var oCritere77 = this._Criteres[77];

            // When Question6 is false or unanswered, only categories 1 and 2 are written, from the
            // Question4 count: 0 gives NA, 1 to 3 give Facultatif, and anything else gives
            // Obligatoire. Categories 3 to 5 keep their previous entries. A true Question6 makes
            // the criterion NA everywhere.
            if (!bQ6)
            {
                if (iQ4 == 0)
                {
                    oCritere77.StatutParCategorie[1] = eStatutCritere.NA;
                    oCritere77.StatutParCategorie[2] = eStatutCritere.NA;
                }
                else if (iQ4 >= 1 && iQ4 <= 3)
                {
                    oCritere77.StatutParCategorie[1] = eStatutCritere.Facultatif;
                    oCritere77.StatutParCategorie[2] = eStatutCritere.Facultatif;
                }
                else
                {
                    oCritere77.StatutParCategorie[1] = eStatutCritere.Obligatoire;
                    oCritere77.StatutParCategorie[2] = eStatutCritere.Obligatoire;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere77.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }

            this.MAJStatut(oCritere77.Numero, res);
        }

        private void MAJStatut78(IResultat res)
        {
            var bQ6 = res.GetInfoQuestion<bool>(eQuestion.Question6).Resultat ?? default(bool);
            var iQ4 = res.GetInfoQuestion<int>(eQuestion.Question4).Resultat ?? default(int);
            var oCritere78 = this._Criteres[78];

            // Unlike criterion 77, every category is written. With Question6 false, a Question4
            // count of 0 gives NA and 1 or 2 give Facultatif. Any other count gives Facultatif in
            // categories 1 and 2 and Obligatoire from 3.
            if (!bQ6)
            {
                if (iQ4 == 0)
                {
                    for (int i = 1; i <= 5; i++)
                    {
                        oCritere78.StatutParCategorie[i] = eStatutCritere.NA;
                    }
                }
                else if (iQ4 >= 1 && iQ4 <= 2)
                {
                    for (int i = 1; i <= 5; i++)
                    {
                        oCritere78.StatutParCategorie[i] = eStatutCritere.Facultatif;
                    }
                }
                else
                {
                    oCritere78.StatutParCategorie[1] = eStatutCritere.Facultatif;
                    oCritere78.StatutParCategorie[2] = eStatutCritere.Facultatif;
                    oCritere78.StatutParCategorie[3] = eStatutCritere.Obligatoire;
                    oCritere78.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                    oCritere78.StatutParCategorie[5] = eStatutCritere.Obligatoire;

                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere78.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }

            this.MAJStatut(oCritere78.Numero, res);
        }

        private void MAJStatut79(IResultat res)
        {
            var bQ7 = res.GetInfoQuestion<bool>(eQuestion.Question7).Resultat ?? default(bool);
            var oCritere79 = this._Criteres[79];
            // Criterion 79 is NA when Question7 is true, otherwise Obligatoire everywhere.
            if (bQ7)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere79.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere79.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                }
            }

            this.MAJStatut(oCritere79.Numero, res);
        }

        private void MAJStatut80(IResultat res)
        {
            var bQ8 = res.GetInfoQuestion<bool>(eQuestion.Question8).Resultat ?? default(bool);
            var oCritere80 = this._Criteres[80];
            // Criterion 80 is NA when Question8 is true, otherwise Facultatif in categories 1 and
            // 2 and Obligatoire from 3.
            if (bQ8)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere80.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                oCritere80.StatutParCategorie[1] = eStatutCritere.Facultatif;
                oCritere80.StatutParCategorie[2] = eStatutCritere.Facultatif;
                oCritere80.StatutParCategorie[3] = eStatutCritere.Obligatoire;
                oCritere80.StatutParCategorie[4] = eStatutCritere.Obligatoire;
                oCritere80.StatutParCategorie[5] = eStatutCritere.Obligatoire;
            }

            this.MAJStatut(oCritere80.Numero, res);
        }

        private void MAJStatut91_base(IResultat res)
        {
            var bQ18 = res.GetInfoQuestion<bool>(eQuestion.Question18).Resultat ?? default(bool);
            var oCritere91 = this._Criteres[91];
            // In this variant a true Question18 makes criterion 91 NA, and a false or missing
            // answer makes it Facultatif.
            if (bQ18)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere91.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere91.StatutParCategorie[i] = eStatutCritere.Facultatif;
                }
            }

            this.MAJStatut(oCritere91.Numero, res);
        }
        private void MAJStatut91_20220301(IResultat res)
        {
            var bQ18 = res.GetInfoQuestion<bool>(eQuestion.Question18).Resultat ?? default(bool);
            var oCritere91 = this._Criteres[91];
            // This variant maps the answer the other way: a true Question18 makes criterion 91
            // Facultatif, and a false or missing answer makes it NA.
            if (bQ18)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere91.StatutParCategorie[i] = eStatutCritere.Facultatif;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere91.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }

            this.MAJStatut(oCritere91.Numero, res);
        }
        private void MAJStatut91(IResultat res)
        {
            // Chooses between the two criterion 91 variants from SuiviAdmin_DateEmissionDoc and
            // DATEPATCH_1, as MAJStatut18 does.
            var bNew = DateTime.TryParse(res.SuiviAdmin_DateEmissionDoc, out var newDate);
            var subroutines = new List<Tuple<bool, Action<IResultat>>>();
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(bNew && newDate < DATEPATCH_1, MAJStatut91_base));
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(true, MAJStatut91_20220301));
            subroutines.FirstOrDefault(x => x.Item1)?.Item2(res);
        }

        private void MAJStatut128(IResultat res)
        {
            var bQ11 = res.GetInfoQuestion<bool>(eQuestion.Question11).Resultat ?? default(bool);
            var oCritere128 = this._Criteres[128];
            // Criterion 128 applies only when Question11 is true; otherwise it is NA everywhere.
            if (!bQ11)
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere128.StatutParCategorie[i] = eStatutCritere.NA;
                }
            }
            else
            {
                for (int i = 1; i <= 5; i++)
                {
                    oCritere128.StatutParCategorie[i] = eStatutCritere.Obligatoire;
                }
            }

            this.MAJStatut(oCritere128.Numero, res);
        }

        /// <summary>
        /// Notifier une modification d'un type de piece
        /// </summary>
        /// <param name="piece">Piece</param>
        /// <param name="res">Resultat</param>
        public void NotifierChangementTypePiece(IPiece piece, IResultat res)
        {
            // Only a room becoming a shared bathroom matters here. Criterion 42 is then
            // re-processed in room-addition mode, so its value is cleared when this is the only
            // shared bathroom.
            if (piece.Type == eTypePiece.SalleDeBainCommune)
            {
                this.NotifierChangementCritere(42, res, lorsAjoutPiece:true);
            }
        }


        /// <summary>
        /// Notifier une modification (ajout/modif/sup) piece
        /// </summary>
        /// <param name="piece">Piece</param>
        /// <param name="res">Resultat</param>
        public void NotifierChangementPiece(IPiece piece, IResultat res)
        {
            // Nothing is recomputed for a result without rooms, so its surfaces and sub-criteria
            // keep their previous values.
            if (!res.Pieces.Any()) return;

            // Raises the flag consumed by the criterion 41 branch. The call below passes
            // traitement false, so it only recomputes the points of 41 and the totals.
            this._evalCritere41 = true;
            this.NotifierChangementCritere(41, res, false);
            this.AffecterValeursCriteres42(res);
            this.AffecterValeursCriteres43Et44(res); // Ceci est pour les critères 43-44

            // The total and habitable surfaces come from the room list. The count of habitable
            // rooms is then written back as the answer to Question0_NbPiecesHabitable.
            res.SurfaceMeuble = CSurfaceHelper.CalculerSurface(res.Pieces);
            res.SurfaceHabitable = CSurfaceHelper.CalculerSurfaceHabitable(res.Pieces);

            var iNbPiecesHabitables = res.Pieces.Count(_piece => _piece.EstHabitable);
            res.GetInfoQuestion<int>(eQuestion.Question0_NbPiecesHabitable).Resultat = iNbPiecesHabitables;

            var iCategorie = res.Categorie;
            var oQ2 = res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat;
            var oQ3 = res.GetInfoQuestion<eTypeLogement>(eQuestion.Question3).Resultat;

            // The reference surface depends on the category, the Question2_TypeLogement answer and
            // the habitable-room count, and is rounded to one decimal. The last argument selects
            // the value stored in SurfaceReferenceAvecTolerance10. Without an answer,
            // SurfaceReference becomes 0 and SurfaceReferenceAvecTolerance10 is not written.
            res.SurfaceReference = 0;
            if (oQ2 != null)
            {
                res.SurfaceReference = this.Arrondir1((double)CSurface2022Helper.CalculerSurfaceReference(iCategorie, Convert.ToInt32(oQ2.Value), iNbPiecesHabitables, false));
                res.SurfaceReferenceAvecTolerance10 = this.Arrondir1((double)CSurface2022Helper.CalculerSurfaceReference(iCategorie, Convert.ToInt32(oQ2.Value), iNbPiecesHabitables, true));
            }

            // The markup thresholds are rounded multiples of the reference. Example: a reference
            // of 23.1 gives 28.875 for the +25% value, stored as 28.9. A reference of 0 gives 0
            // for all four.
            res.SurfaceReferencePlus25Pourcent = this.Arrondir1(res.SurfaceReference * 1.25);
            res.SurfaceReferencePlus50Pourcent = this.Arrondir1(res.SurfaceReference * 1.5);
            res.SurfaceReferencePlus75Pourcent = this.Arrondir1(res.SurfaceReference * 1.75);
            res.SurfaceReferencePlus100Pourcent = this.Arrondir1(res.SurfaceReference * 2);

            // Sub-criterion A: any Question3 answer other than Studio, including none, passes. A
            // studio passes only when its first kitchen or Interieur room has at least 9 m2 and
            // the first Exterieur room has a surface above 0, or at least 12 m2 when that surface
            // is 0. Example: a 10 m2 kitchen passes with a 5 m2 outdoor room but fails with 0.
            // Without any Exterieur room both tests fail.
            var bCacheCuisinePresent = false;
            if (oQ3 != eTypeLogement.Studio)
            {
                bCacheCuisinePresent = true;
            }

            if (!bCacheCuisinePresent)
            {
                var cuissine = res.Pieces.FirstOrDefault(_piece => _piece.Type == eTypePiece.Cuisine || _piece.Type == eTypePiece.Interieur);
                var piecesJour = res.Pieces.FirstOrDefault(_piece => _piece.Type == eTypePiece.Exterieur);
                if (cuissine != null && cuissine.Surface >= 9 && piecesJour != null && piecesJour.Surface > 0)
                {
                    bCacheCuisinePresent = true;
                }
                if (!bCacheCuisinePresent && cuissine != null && cuissine.Surface >= 12 && piecesJour != null && piecesJour.Surface == 0)
                {
                    bCacheCuisinePresent = true;
                }
            }
            // The sub-criteria are stored on criterion 0 under the letters A to E, as bool text
            // (True or False).
            res.GetInfoCritere(0, "A").ValeurAsString = bCacheCuisinePresent.ToString();
            // Sub-criterion B needs every bedroom to reach the category minimum, and it is true
            // when there is no bedroom. bSurfaceChambresMinimum tests only the smallest bedroom,
            // with 0 standing for none, and is compared further down with the recorded result.
            var chambres = res.Pieces.Where(_piece => _piece.Type == eTypePiece.Chambre).ToList();
            double dSurfaceChambreMiniPourTous = (chambres.Count == 0) ? 0 : chambres.Min(_piece => _piece.Surface);
            var bSurfaceChambresMinimum = CSurface2022Helper.SurfaceMinimaleRespectee(iCategorie, dSurfaceChambreMiniPourTous);
            var bSurfaceChambresMinimum2 = true;
            foreach (var p in chambres)
            {
                bSurfaceChambresMinimum2 = bSurfaceChambresMinimum2 && CSurface2022Helper.SurfaceMinimaleRespectee(iCategorie, p.Surface);
            }
            res.GetInfoCritere(0, "B").ValeurAsString = bSurfaceChambresMinimum2.ToString();

            // Sub-criterion C: each bedroom or Interieur room must reach the category minimum plus
            // a per-person amount for each bed beyond two. Example: if the helpers return 9 and 3,
            // a room with 4 beds needs 9 + 2 × 3 = 15, and a room with 1 bed needs 9.
            var listChambresAndSalon = res.Pieces.Where(_piece => _piece.Type == eTypePiece.Chambre || _piece.Type == eTypePiece.Interieur).ToList();
            var bParentagesSansEnfants = true;
            foreach (var p in listChambresAndSalon)
            {
                var dSurfaceMinimale = CSurface2022Helper.SurfaceMinimale(iCategorie) + Math.Max(0, p.NbCouchages - 2) * CSurface2022Helper.SurfaceMinimaleParPersParPiece(iCategorie);
                var dSurface = p.Surface;
                if (bParentagesSansEnfants && dSurface < dSurfaceMinimale)
                {
                    bParentagesSansEnfants = false;
                }
            }
            res.GetInfoCritere(0, "C").ValeurAsString = bParentagesSansEnfants.ToString();

            // Sub-criteria D and E: no sleeping room may exceed the category's maximum number of
            // beds, and the total number of beds must equal the Question2_TypeLogement answer,
            // with a missing answer counting as 0. Example: rooms with 2 and 3 beds pass E only
            // for an answer of 5.
            var pieceCouchage = res.Pieces.Where(_piece => _piece.Type == eTypePiece.Chambre || _piece.Type == eTypePiece.Interieur || _piece.Type == eTypePiece.Interieur2).ToList();
            bool bPropCapaciteCouchageMaximalRespectee = true;
            bool bPropEffectifRespecte = true;
            int iNbCouchage = 0;
            foreach (var p in pieceCouchage)
            {
                bPropCapaciteCouchageMaximalRespectee = bPropCapaciteCouchageMaximalRespectee && p.NbCouchages <= CSurface2022Helper.NombreCouchageMaximal(iCategorie);
                iNbCouchage += p.NbCouchages;
            }
            bPropEffectifRespecte = iNbCouchage == (oQ2 ?? 0);
            // A result with no beds still passes E when its main visit is finished and dated
            // before a fixed cutoff. A missing visit date reads as DateTime.MinValue, so it also
            // counts as before the cutoff.
            if (iNbCouchage == 0)
            {
                if (res.Visite.VisitePrincipale != null && res.Visite.VisitePrincipale.EtatEstTermine)
                {
                    if (res.Visite.VisiDate.GetValueOrDefault() < new System.DateTime(2012, 07, 01))
                    {
                        bPropEffectifRespecte = true;
                    }
                }
            }
            res.GetInfoCritere(0, "D").ValeurAsString = bPropCapaciteCouchageMaximalRespectee.ToString();
            res.GetInfoCritere(0, "E").ValeurAsString = bPropEffectifRespecte.ToString();

            // The overall result of criterion 0 is false when unanswered; it is the value
            // criterion 1 relies on.
            var detailPropSurfaceMin = res.GetInfoCritere(0).Resultat ?? default(bool);

            // When this result, the smallest-bedroom test and SurfaceMinimaleRespecteeAvantEvol
            // disagree, a finished main visit keeps the value stored on the visit. If none was
            // recorded, the SurfaceMinimaleRespecteeAvantEvol value is stored first. Whatever
            // value is finally used is always written back to the visit.
            var logiqueAvantEvolPropSurfaceMin = CSurface2022Helper.SurfaceMinimaleRespecteeAvantEvol(iCategorie, dSurfaceChambreMiniPourTous);
            var verifHelper = detailPropSurfaceMin != bSurfaceChambresMinimum || bSurfaceChambresMinimum != logiqueAvantEvolPropSurfaceMin;
            if (verifHelper)
            {
                if (res.Visite.VisitePrincipale != null && res.Visite.VisitePrincipale.EtatEstTermine)
                {
                    if (!res.Visite.SurfaceMinimaleRespectee.HasValue)
                    {
                        res.Visite.SurfaceMinimaleRespectee = logiqueAvantEvolPropSurfaceMin;
                    }
                    detailPropSurfaceMin = res.Visite.SurfaceMinimaleRespectee.GetValueOrDefault();
                }
            }
            res.Visite.SurfaceMinimaleRespectee = detailPropSurfaceMin;

            // Criterion 1 passes when the habitable surface reaches the tolerant reference and the
            // minimum-surface result holds; a null surface makes the comparison false.
            // AffecterResultat also recomputes the points and totals before the comments are
            // refreshed.
            this.AffecterResultat(1, res, (res.SurfaceHabitable >= res.SurfaceReferenceAvecTolerance10 && detailPropSurfaceMin));
            this.RenseignerCommentaireCritere1(res);
            this.RenseignerCommentaireCritere2(res);
            this.ActualiserResultat(res);
        }

        public string Wrap(string input)
        {
            // Escapes what the templates contain that a regex would misread: parentheses, plus
            // signs, and spaces, which become \s. Braces are left alone, so string.Format can
            // still fill the placeholders afterwards. Example: +{1} point(s) becomes
            // \+{1}\spoint\(s\).
            return input.Replace("(", "\\(").Replace(")", "\\)").Replace(" ", "\\s").Replace("+", "\\+");
        }

        public bool CheckMatch(string input, string pattern)
        {
            // Searches anywhere in the input; the pattern does not have to match the whole
            // comment.
            return Regex.IsMatch(input, pattern, RegexOptions.Multiline);
        }

        public void RenseignerCommentaireCritere1(IResultat res)
        {
            IInfoCritere critere = res.GetInfoCritere(1);
            // An empty comment is replaced by the two template lines joined with CRLF. A comment
            // that still contains either template line has both numbers rewritten in place, and
            // the criterion value is set to the reference surface. A freely typed comment
            // containing neither line is left untouched.
            if (String.IsNullOrEmpty(critere.Commentaire))
            {
                critere.Commentaire = string.Format(COMMENTAIRE_CRITERE1_1, res.SurfaceReference) + "\r\n" +
                    string.Format(COMMENTAIRE_CRITERE1_2, res.SurfaceHabitable);
            }
            else
            {
                // Example: a line reading Surface de référence à respecter : 20,5 m2 matches the
                // wrapped pattern, because REGEX_DOUBLE accepts 20,5, and the replacement writes
                // the current SurfaceReference in its place.
                if (CheckMatch(critere.Commentaire, string.Format(Wrap(COMMENTAIRE_CRITERE1_1), REGEX_DOUBLE)) ||
                    CheckMatch(critere.Commentaire, string.Format(Wrap(COMMENTAIRE_CRITERE1_2), REGEX_DOUBLE)))
                {
                    critere.ValeurAsString = res.SurfaceReference.ToString();
                    critere.Commentaire = Regex.Replace(critere.Commentaire,
                        string.Format(Wrap(COMMENTAIRE_CRITERE1_1), REGEX_DOUBLE), string.Format(COMMENTAIRE_CRITERE1_1, res.SurfaceReference), RegexOptions.Multiline
                        );
                    critere.Commentaire = Regex.Replace(critere.Commentaire,
                        string.Format(Wrap(COMMENTAIRE_CRITERE1_2), REGEX_DOUBLE), string.Format(COMMENTAIRE_CRITERE1_2, res.SurfaceHabitable), RegexOptions.Multiline
                        );
                }
            }
        }
        private void MajDonnesCritere2_base(IResultat res)
        {
            // Points come from the markup of the habitable surface over the reference surface,
            // with missing surfaces read as 0. This variant also writes them into the NbPoints of
            // the Critere attached to the result's criterion 2.
            var iPoints = CSurface2022Helper.CalculerPointsSupplementaires(CSurface2022Helper.CalculerMajoration(res.SurfaceReference ?? 0, res.SurfaceHabitable ?? 0));
            var oCritere = res.GetInfoCritere(2);
            oCritere.Resultat = iPoints > 0;
            oCritere.Critere.NbPoints = iPoints;
            oCritere.PointsObtenus = ((oCritere.Resultat ?? default(bool)) ? iPoints : 0);
        }

        private void MajDonnesCritere2_20220523(IResultat res)
        {
            // Same computation, without touching NbPoints. A markup that yields 0 points leaves
            // criterion 2 unmet with 0 points obtained.
            var iPoints = CSurface2022Helper.CalculerPointsSupplementaires(CSurface2022Helper.CalculerMajoration(res.SurfaceReference ?? 0, res.SurfaceHabitable ?? 0));
            var oCritere = res.GetInfoCritere(2);
            oCritere.Resultat = iPoints > 0;
            oCritere.PointsObtenus = ((oCritere.Resultat ?? default(bool)) ? iPoints : 0);
        }
        public void MajDonnesCritere2(IResultat res)
        {
            // A parsable SuiviAdmin_DateCreation before DATEPATCH_2 selects the variant that
            // writes NbPoints; any other value selects the second one.
            var bNew = DateTime.TryParse(res.SuiviAdmin_DateCreation, out var newDate);
            var subroutines = new List<Tuple<bool, Action<IResultat>>>();
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(bNew && newDate < DATEPATCH_2, MajDonnesCritere2_base));
            subroutines.Add(Tuple.Create<bool, Action<IResultat>>(true, MajDonnesCritere2_20220523));
            subroutines.FirstOrDefault(x => x.Item1)?.Item2(res);
        }
        public void RenseignerCommentaireCritere2(IResultat res)
        {
            // Nothing happens until there is a positive reference surface and the habitable
            // surface is known.
            if (res.SurfaceReference > 0 && res.SurfaceHabitable != null)
            {
                var dMajoration = CSurface2022Helper.CalculerMajoration(res.SurfaceReference ?? 0, res.SurfaceHabitable ?? 0);
                var iPoints = CSurface2022Helper.CalculerPointsSupplementaires(dMajoration);
                
                var critere = res.GetInfoCritere(2);
                // The symbol is read before MajDonnesCritere2 updates the result, so it reflects
                // criterion 2 as it stood on entry: > when it was met, < otherwise, including when
                // unanswered.
                var sInfSup = ((critere.Resultat ?? false) ? ">" : "<");

                MajDonnesCritere2(res);
                // Once the main visit is finished, the points are still updated but the comment is
                // no longer changed.
                if (res.Visite.VisitePrincipale != null && res.Visite.VisitePrincipale.EtatEstTermine)
                {
                    return;
                }

                if (String.IsNullOrEmpty(critere.Commentaire))
                {
                    critere.Commentaire = string.Format(COMMENTAIRE_CRITERE2_1, dMajoration, iPoints) + "\r\n" +
                        string.Format(COMMENTAIRE_CRITERE2_2, sInfSup);
                }
                else
                {
                    // Only comments that still contain one of the template lines are rewritten.
                    // The first pattern has two number slots, both filled with REGEX_DOUBLE, and
                    // the second matches either comparison symbol. As for criterion 1, the
                    // criterion value is set to the reference surface.
                    if (CheckMatch(critere.Commentaire, string.Format(Wrap(COMMENTAIRE_CRITERE2_1), REGEX_DOUBLE, REGEX_DOUBLE)) ||
                        CheckMatch(critere.Commentaire, string.Format(Wrap(COMMENTAIRE_CRITERE2_2), REGEX_INFSUP)))
                    {
                        var sRegexCommentaire = string.Format(Wrap(COMMENTAIRE_CRITERE2_1), REGEX_DOUBLE, REGEX_DOUBLE);
                        var sCommenatireFinal = string.Format(COMMENTAIRE_CRITERE2_1, dMajoration, iPoints);
                        critere.ValeurAsString = res.SurfaceReference.ToString();                        
                        critere.Commentaire = Regex.Replace(critere.Commentaire,
                            sRegexCommentaire, sCommenatireFinal, RegexOptions.Multiline
                            );
                        critere.Commentaire = Regex.Replace(critere.Commentaire,
                            string.Format(Wrap(COMMENTAIRE_CRITERE2_2), REGEX_INFSUP), string.Format(COMMENTAIRE_CRITERE2_2, sInfSup), RegexOptions.Multiline
                            );
                    }
                }
            }
        }

        public void NotifierChangementCategorie(IResultat res)
        {
            // A category change clears the entered values of these criteria and recomputes the
            // statuses of 18 and 72. It then re-scores cleanliness criteria 95 to 99 without
            // processing, which recomputes their points, and refreshes the totals.
            var ids = new[] { 18, 19, 23, 26, 28, 30, 31, 39, 41, 44, 51, 105, 106, 107, 108, 109 };
            foreach (var oCritere in ids)
            {
                res.GetInfoCritere(oCritere).ValeurAsString = null;
            }
            this.MAJStatut18(res);
            this.MAJStatut72(res);

            foreach (var oCritere in Range(95, 99))
            {
                this.NotifierChangementCritere(oCritere, res, false);
            }

            this.ActualiserResultat(res);
        }

        public void TraiterChangementStatut(IResultat res, IInfoCritere critere, eStatutCritere ancienStatut)
        {
            //Si le critère est passer de NA à Obligatoire ou Facultatif : on efface le commentaire
            if (ancienStatut == eStatutCritere.NA && critere.Statut != eStatutCritere.NA)
                critere.Commentaire = null;

            // Receives the status the criterion had before. Leaving NA erases the comment.
            // Entering or staying in NA writes the explanation for the criteria that have one.
            // Criteria 24 and 25, and any number without a case, keep their comment.
            if (critere.Statut == eStatutCritere.NA)
            {
                switch (critere.Numero)
                {
                    case 24:
                    case 25:
                        break;
                    case 59:
                        critere.Commentaire = "Critère non applicable en catégorie 3,4,5*";
                        break;
                    case 6:
                        critere.Commentaire = "Critère non applicable car il existe une impossibilité technique d'accès à internet haut débit";
                        break;
                    case 16:
                        critere.Commentaire = "Critère non applicable car le meublé est situé dans les DOM-TOM";
                        break;
                    case 23:
                        critere.Commentaire = "Critère non applicable dans cette catégorie";
                        break;

                    case 26:
                        critere.Commentaire = "Critère non applicable car le logement n'est pas équipé d'un séjour";
                        break;

                    case 27:
                        critere.Commentaire = "Critère non applicable en studio";
                        break;

                    case 39:
                        critere.Commentaire = "Critère non applicable en 4 et 5*";
                        break;

                    case 43:
                    case 44:
                    case 45:
                        // The message follows the same category split as MAJStatut43 to
                        // MAJStatut45; a category outside 1 to 5 writes nothing.
                        switch (res.Categorie)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                                critere.Commentaire = "Critère non applicable pour les logements de moins de 7 personnes en catégorie 1,2,3,4*";
                                break;
                            case 5:
                                critere.Commentaire = "Critère non applicable pour les logements de moins de 5 personnes en catégorie 5*";
                                break;
                        }
                        break;

                    case 77:
                        // In categories 1 and 2 the message depends on Question6. A false or
                        // missing answer, or a missing question, gives the ground-floor text; a
                        // true answer gives the lift-constraint text.
                        switch (res.Categorie)
                        {
                            case 1:
                            case 2:
                                var oQuestion6 = res.GetInfoQuestion<bool>(eQuestion.Question6);
                                if (!(oQuestion6?.Resultat ?? false))
                                {
                                    critere.Commentaire = "Critère non applicable pour les logements situés en rez-de-chaussée";
                                }
                                else
                                {
                                    critere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales ou architecturales pour les ascenseurs";
                                }
                                break;

                            case 3:
                            case 4:
                            case 5:
                                critere.Commentaire = "Critère non applicable en catégorie 3,4,5*";
                                break;
                        }
                        break;

                    case 78:
                        var oQuestion62 = res.GetInfoQuestion<bool>(eQuestion.Question6);
                        if (!(oQuestion62?.Resultat ?? false))
                        {
                            critere.Commentaire = "Critère non applicable pour les logements situés en rez-de-chaussée";
                        }
                        else
                        {
                            critere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales ou architecturale pour les ascenseurs";
                        }
                        break;
                    case 79:
                        critere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales pour les emplacements de parking à proximité";
                        break;

                    case 80:
                        critere.Commentaire = "Critère non applicable car le logement est soumis à des contraintes locales pour les emplacements de parking privatif";
                        break;

                    case 116:
                        critere.Commentaire = "Critère non applicable pour les logements non équipés pour l'accueil des personnes atteintes d'un handicap";
                        break;

                    case 128:
                        critere.Commentaire = "Critère non applicable car aucun système de tri sélectif n'a été mis en place";
                        break;

                }
            }
        }

        #endregion Méthodes générales

        #region Méthodes internes

        private static int[] Range(int first, int last)
        {
            // Inclusive range: Range(37, 55) yields the 19 numbers from 37 to 55. A last value of
            // first - 1 gives an empty array, and anything lower gives a negative count, which
            // makes Enumerable.Range throw.
            return Enumerable.Range(first, (last - first) + 1).ToArray();
        }

        public Critere RechercherCritere(int numeroCritere)
        {
            // Throws KeyNotFoundException for a number that was not loaded from the XML.
            return this._Criteres[numeroCritere];
        }

        public Question<TValue> RechercherQuestion<TValue>(eQuestion typeQuestion) where TValue : struct
        {
            // First throws when no descriptor has the type, and the cast throws when TValue
            // differs from the descriptor's value type.
            return (Question<TValue>)(_Questions.First(oQuest => oQuest.Type == typeQuestion) as Question);
        }

        public void ActualiserResultat(IResultat res)
        {
            // Totals are rebuilt from scratch over every loaded criterion. Obligatoire and
            // ObligatoireCumulPossible count as mandatory and Facultatif as optional; any other
            // status, such as NA or None, is ignored. Earned points come from the result and
            // possible points from the definition. Example: two mandatory criteria worth 2 and 3,
            // with only the first met, give 2 of 5 mandatory points.
            var iNbCriteresObligatoires = 0;
            var iNbPointsObligatoires = 0;
            var iNbPointsObligatoiresPossibles = 0;
            var iNbCriteresOptionnels = 0;
            var iNbPointsOptionnels = 0;
            var iNbPointsOptionnelsPossibles = 0;

            foreach (Critere oCritere in this._Criteres.Values)
            {
                IInfoCritere oInfoCritere = res.GetInfoCritere(oCritere.Numero);

                switch (oInfoCritere.Statut)
                {
                    case eStatutCritere.Obligatoire:
                    case eStatutCritere.ObligatoireCumulPossible:
                        iNbCriteresObligatoires += 1;
                        iNbPointsObligatoires += oInfoCritere.PointsObtenus;
                        iNbPointsObligatoiresPossibles += oCritere.NbPoints;
                        break;

                    case eStatutCritere.Facultatif:
                        iNbCriteresOptionnels += 1;
                        iNbPointsOptionnels += oInfoCritere.PointsObtenus;
                        iNbPointsOptionnelsPossibles += oCritere.NbPoints;
                        break;
                }
            }

            res.NbCriteresObligatoires = iNbCriteresObligatoires;
            res.NbPointsObligatoires = iNbPointsObligatoires;
            res.NbPointsObligatoiresPossibles = iNbPointsObligatoiresPossibles;
            res.NbCriteresOptionnels = iNbCriteresOptionnels;
            res.NbPointsOptionnels = iNbPointsOptionnels;
            res.NbPointsOptionnelsPossibles = iNbPointsOptionnelsPossibles;
        }

        private void MAJStatut(int numeroCritere, IResultat res, eStatutCritere value = eStatutCritere.None)
        {
            // Without an explicit status, the definition's entry for the result's category is
            // used. With a category of 0 or below, the status stays None, which ActualiserResultat
            // does not count.
            if (value == eStatutCritere.None && res.Categorie > 0)
            {
                value = this._Criteres[numeroCritere].StatutParCategorie[res.Categorie];
            }

            var oCritere = res.GetInfoCritere(numeroCritere);
            oCritere.Statut = value;

            //Effacer les données dependante du statut
            if (value == eStatutCritere.NA)
            {
                // An NA criterion loses its result and its entered value, which also zeroes its
                // points and refreshes totals. Under any other status, the current result is
                // assigned to itself so that any logic in its setter runs again with the new
                // status.
                this.AffecterResultat(numeroCritere, res, null);
            }
            else
            {
                oCritere.Resultat = oCritere.Resultat;
            }
        }

        private void AffecterResultat(int numeroCritere, IResultat res, bool? value)
        {
            res.GetInfoCritere(numeroCritere).Resultat = value;

            // Writing null also clears the entered text. NotifierChangementCritere is then called
            // without processing, so only the points and totals follow the new result.
            if (!value.HasValue)
            {
                res.GetInfoCritere(numeroCritere).ValeurAsString = "";
            }
            this.NotifierChangementCritere(numeroCritere, res, false);
        }

        private double? Arrondir1(double? d)
        {
            if (d.HasValue)
            {
                // Rounds to one decimal with Math.Round's default rule, which sends midpoints to
                // the even digit; null passes through unchanged.
                d = Math.Round(d.Value, 1);
            }
            return d;
        }

        public bool CalculerResultat(Jalvoto.Glam.Models.Visite visite, IResultat result)
        {
            var oDonneeResultat = DonneeResultat.CalculerPoints(
                visite,
                this._Criteres.Select(x => x.Value).ToList(),
                result.GetAllCriteres()
                );

            // Passes only when NombrePointsObligatoiresRespectes, NombrePointsALaCarteRespectes
            // and NombrePointsObligatoiresNonCompensableRespectes, all computed by
            // DonneeResultat.CalculerPoints, are true.
            return oDonneeResultat.NombrePointsObligatoiresRespectes && oDonneeResultat.NombrePointsALaCarteRespectes && oDonneeResultat.NombrePointsObligatoiresNonCompensableRespectes;
        }

        public DonneeResultat CalculerDonneeResultat(Jalvoto.Glam.Models.Visite visite, IResultat result)
        {
            // Runs the same computation as CalculerResultat but returns the whole DonneeResultat
            // instead of the combined flag.
            return DonneeResultat.CalculerPoints(
                visite,
                this._Criteres.Select(x => x.Value).ToList(),
                result.GetAllCriteres()
                );
        }
        #endregion Méthodes internes
    }
}
