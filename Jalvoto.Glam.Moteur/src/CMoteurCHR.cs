/*
 * Loads the CHR criteria from XML/CriteresCHR.xml beside the executing assembly and keeps them
 * keyed by criterion number. It also holds fixed tables of sub-criterion labels and of criterion
 * numbers for pieces and common spaces. Callers reach one shared instance through Instance and ask
 * which criterion numbers apply to a room type or to common spaces, built from inclusive number
 * ranges. When rooms change, NotifierChangementPiece recomputes the furnished and reference
 * surfaces on the result before calling ActualiserResultat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Moteur
{
    public class CMoteurCHR
    {
        /// <summary>
        /// Criteria keyed by Numero, filled once by the constructor; a second criterion with the
        /// same number in the XML makes Dictionary.Add throw, so no instance is created.
        /// </summary>
        public Dictionary<int, Critere> _Criteres { get; private set; } = new Dictionary<int, Critere>();
        /// <summary>
        /// Label lists for criteria that have sub-choices, keyed by criterion number. Several keys
        /// share one array instance (28, 59, 90 and 121 all point at the same furniture list), so
        /// editing an array through one key changes it for every key.
        /// </summary>
        public Dictionary<int, string[]> _TextesSousCriteres { get; private set; } = new Dictionary<int, string[]>();

        public CMoteurCHR()
        {
            // The path is built from the assembly's own folder rather than the working directory,
            // so the XML subfolder must sit next to the DLL; a missing file makes File.ReadAllText
            // throw.
            var criteres = XMLHelper.DeserializeXML<Criteres>(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XML", "CriteresCHR.xml")));

            foreach (var c in criteres.Items)
            {
                _Criteres.Add(c.Numero, c);
            }
            InitTextesSousCriteres();
            InitCriteresVides();

        }
        public int[] _CriteresVidesPieces { get; private set; }
        public int[] _CriteresVidesEspacesCommuns { get; private set; }
        private void InitCriteresVides()
        {
            _CriteresVidesPieces = new int[] { 1, 2, 3, 4, 5, 32, 33, 34, 35, 36, 63, 64, 65, 66, 67, 94, 95, 96, 97, 98 };
            _CriteresVidesEspacesCommuns = new int[] { 177, 234, 242, 243 };
        }

        private void InitTextesSousCriteres()
        {
            var s1 = new string[] { "Table", "Chaise", "Fauteuil", "Banc", "Porte bagage", "Bureau", "Console", "Autres" };
            var s2 = new string[] { "Armoire", "Placard", "Etagères", "Penderie", "Commode", "Autres" };
            var s3 = new string[] { "Fenêtre(s)", "Ventilaton haute et basse", "VMC" };
            var s4 = new string[] { "Visuel", "Auditif", "Mental", "Moteur" };
            var s5 = new string[] { "Dans la chambre", "Chez le propriétaire" };
            var s6 = new string[] { "Dans la chambre", "Dans une salle commune", "Chez le propriétaire" };
            var s7 = new string[] { "Privatif", "Commun" };
            _TextesSousCriteres.Add(28, s1);
            _TextesSousCriteres.Add(30, s2);

            _TextesSousCriteres.Add(59, s1);
            _TextesSousCriteres.Add(61, s2);

            _TextesSousCriteres.Add(90, s1);
            _TextesSousCriteres.Add(92, s2);

            _TextesSousCriteres.Add(121, s1);
            _TextesSousCriteres.Add(123, s2);
            _TextesSousCriteres.Add(127, s3);
            _TextesSousCriteres.Add(146, s3);
            _TextesSousCriteres.Add(164, s3);
            _TextesSousCriteres.Add(169, s3);
            _TextesSousCriteres.Add(176, s4);
            _TextesSousCriteres.Add(180, s5);
            _TextesSousCriteres.Add(202, s6);
            _TextesSousCriteres.Add(203, s6);
            _TextesSousCriteres.Add(204, s6);
            _TextesSousCriteres.Add(205, s6);
            _TextesSousCriteres.Add(206, s6);
            _TextesSousCriteres.Add(207, s6);
            _TextesSousCriteres.Add(208, s6);
            _TextesSousCriteres.Add(209, s6);
            _TextesSousCriteres.Add(210, s6);
            _TextesSousCriteres.Add(211, s6);
            _TextesSousCriteres.Add(212, s6);
            _TextesSousCriteres.Add(213, s7);
            _TextesSousCriteres.Add(214, s7);
            _TextesSousCriteres.Add(215, s7);
            _TextesSousCriteres.Add(216, s7);
            _TextesSousCriteres.Add(217, s7);
            _TextesSousCriteres.Add(218, s7);
            _TextesSousCriteres.Add(219, s7);
        }

        public static CMoteurCHR? _Instance { get; set; }
        /// <summary>
        /// Builds the shared engine on first read, paying the XML load then; any value already
        /// assigned to _Instance is returned instead of building a new one.
        /// </summary>
        public static CMoteurCHR Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new CMoteurCHR();

                return _Instance;
            }
        }


        private Critere[] CriteresToArray()
        {
            return this._Criteres.Values.ToArray();
        }


        /// <summary>
        /// Each read copies the dictionary values into a new array, a snapshot that callers may
        /// reorder without touching _Criteres.
        /// </summary>
        public Critere[] Criteres
        {
            get
            {

                return this.CriteresToArray();
            }
        }


        /// <summary>
        /// Criterion numbers 173 through 242 inclusive, 70 values.
        /// </summary>
        public int[] GetCriteresEspaceCommuns()
        {
            return Range(173, 242);
        }

        /// <summary>
        /// Ranges are inclusive and may overlap between room types; unknown types get an empty
        /// array rather than an exception. Each CHR room category (double room, suites) is a
        /// bedroom.
        /// </summary>
        public int[] GetCriteresGeneraux(IPiece piece)
        {
            switch (piece.Type)
            {
                //Chambre
                case eTypePiece.CatCHR_1:
                case eTypePiece.CatCHR_2:
                case eTypePiece.CatCHR_3:
                case eTypePiece.CatCHR_4:
                case eTypePiece.CatCHR_5:
                case eTypePiece.CHAMBRE:
                    // 55 numbers: 31 from 1–31, 19 from 125–143 and 5 from 163–167; within this
                    // case the ranges don't overlap, so Concat adds no duplicates.
                    return Range(1, 31).Concat(Range(125, 143)).Concat(Range(163, 167)).ToArray();
                //Pièce à vivre
                case eTypePiece.PIECEAVIVRE:
                    return Range(32, 93).Concat(Range(125, 143)).Concat(Range(163, 167)).ToArray();
                //Pièce en option
                case eTypePiece.PIECEOPTIONNELLE:
                    return Range(32, 93).Concat(Range(125, 172)).ToArray();
                //salle de douche
                case eTypePiece.SALLEDOUCHE:
                    // Range(32, 143) already covers 125–143, so only 163–167 is added on top: 112
                    // + 5 = 117 numbers.
                    return Range(32, 143).Concat(Range(163, 167)).ToArray();
                //Coin cuisine
                case eTypePiece.COINCUISINE:
                    return Range(32, 172);
                default:
                    return new int[] { };
            }
        }

        public int[] GetCriteresSpecifiques(IPiece piece, IResultat res)
        {
            return GetCriteresSpecifiques(piece, piece.Type, res);
        }
        /// <summary>
        /// Takes the type apart from the piece so the CHAMBRE case can ask for other types'
        /// criteria with the same piece and result. PIECEAVIVRE and PIECEOPTIONNELLE both reach the
        /// default here, so a bedroom also gets an empty array.
        /// </summary>
        private int[] GetCriteresSpecifiques(IPiece piece, eTypePiece typePiece, IResultat res)
        {
            switch (typePiece)
            {
                case eTypePiece.CHAMBRE:

                    return (this.GetCriteresSpecifiques(piece, eTypePiece.PIECEAVIVRE, res)
                   .Union(this.GetCriteresSpecifiques(piece, eTypePiece.PIECEOPTIONNELLE, res)))
                   .Distinct()
                   .ToArray();

                default:
                    break;
            }
            return new int[] { };
        }

        public void NotifierChangementTypePiece(IPiece piece, IResultat res)
        {
        }

        /// <summary>
        /// With no pieces it returns at once, leaving both surfaces as they were and skipping the
        /// refresh. Otherwise the furnished surface is stored as computed, while the CHR reference
        /// surface is rounded to one decimal.
        /// </summary>
        public void NotifierChangementPiece(IPiece piece, IResultat res)
        {
            if (!res.Pieces.Any()) return;
            res.SurfaceMeuble = CSurfaceHelper.CalculerSurface(res.Pieces);

            res.SurfaceReference = Arrondir1(CSurfaceHelper.CalculerSurfaceReferenceCHR(res.Pieces));

            ActualiserResultat(res);
        }

        public void TraiterChangementStatut(IResultat res, IInfoCritere critere, eStatutCritere ancienStatut)
        {
        }
        /// <summary>
        /// Inclusive range with count last - first + 1: Range(1, 31) gives 31 values, Range(5, 4)
        /// gives none, and a last below first - 1 makes Enumerable.Range throw on the negative
        /// count.
        /// </summary>
        static int[] Range(int first, int last)
        {
            return Enumerable.Range(first, (last - first) + 1).ToArray();
        }
        public void ActualiserResultat(IResultat res)
        {

        }

        /// <summary>
        /// Refreshes the result only when avecActualisation is true, so several changes can be
        /// applied and refreshed once.
        /// </summary>
        public void NotifierChangementCritere(int numeroCritere, IResultat res, bool traitement = true, bool avecActualisation = true)
        {
            if (avecActualisation)
                this.ActualiserResultat(res);
        }
        /// <summary>
        /// Null passes through; otherwise Math.Round to one decimal with its default to-even
        /// midpoint rule, so 12.34 gives 12.3 and 12.25 gives 12.2.
        /// </summary>
        private double? Arrondir1(double? d)
        {
            if (d.HasValue)
                d = Math.Round(d.Value, 1);
            return d;
        }
    }
}
