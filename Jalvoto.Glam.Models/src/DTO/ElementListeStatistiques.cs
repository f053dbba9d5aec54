/*
 * Builds statistics for one group of StatsDto rows whose key is a month written as "MM/yyyy". The
 * Cate properties count the group's rows by current classification level each time they are read.
 * The constructor stores the group and two caller-supplied lists, one of product types and one of
 * technicians, then InitStatistique fills four value lists from them. The *_OneByOne properties
 * return one entry of those lists per read, moving a private cursor that wraps to 0 after the last
 * entry, so repeated reads walk through a list in order.
 */
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Models.DTO.Stats;

namespace Jalvoto.Glam.Models.DTO
{
    public class ElementListeStatistiques
    {

        /// <summary>
        /// Technician entries whose TechnitienStats values are matched against
        /// VISI_NomPrenomTechnicien. Their order sets the order of entries in _CatTechn and
        /// _VisiteTechn.
        /// </summary>
        public readonly List<ElementListeTechnicienStatistiques> StatsTechnicien;

        /// <summary>
        /// Product-type entries whose Type_product values are compared with PROD_Type. Their order
        /// sets the order of the revenue entries.
        /// </summary>
        public List<ElementListeStatistiquesChiffreDaffaire> StatsCA;
        /// <summary>
        /// The month's rows; Key must be in the exact "MM/yyyy" format for Mois to parse it.
        /// </summary>
        private readonly IGrouping<string, StatsDto> Stats;
        /// <summary>
        /// List copy of the group, scanned by index in InitStatistique.
        /// </summary>
        List<StatsDto> ListStatsCA = new();


        /// <summary>
        /// Two equal entries per technician, then the grand total twice. For example, technicians
        /// with 3 and 5 visits give 3, 3, 5, 5, 8, 8.
        /// </summary>
        public readonly List<int> _CatTechn = new List<int>()!;
        /// <summary>
        /// One summed amount per product type, in StatsCA order.
        /// </summary>
        public List<string> ChiffreAffaireGraph = new List<string>()!;
        /// <summary>
        /// Each product amount twice, then the total twice. For example, amounts 100 and 50 give
        /// 100, 100, 50, 50, 150, 150.
        /// </summary>
        public List<string> ChiffreAffaire = new List<string>()!;

        /// <summary>
        /// One visit count per technician, with no total entry.
        /// </summary>
        public readonly List<int> _VisiteTechn = new List<int>()!;



        public string Mois
        {
            get
            {
                // Parses the key with the invariant culture, then formats it with the "Y"
                // year-month pattern of the current culture. A key in any other format throws
                // FormatException.
                return System.DateTime.ParseExact(Stats.Key, "MM/yyyy", System.Globalization.CultureInfo.InvariantCulture).ToString("Y");
            }
        }

        public int Cate1 { get {

                // Rows with a null or out-of-range classification are counted by none of Cate1 to
                // CateAvis.
                return Stats.Count(x => x.MEUB_ClassementEnCours == 1);
                } 
        }
        public int Cate2 { get { return Stats.Count(x => x.MEUB_ClassementEnCours == 2); } }
        public int Cate3 { get { return Stats.Count(x => x.MEUB_ClassementEnCours == 3); } }
        public int Cate4 { get { return Stats.Count(x => x.MEUB_ClassementEnCours == 4); } }
        public int Cate5 { get { return Stats.Count(x => x.MEUB_ClassementEnCours == 5); } }

        /// <summary>
        /// Level 6 is counted on its own here rather than as a sixth Cate number.
        /// </summary>
        public int CateAvis { get { return Stats.Count(x => x.MEUB_ClassementEnCours == 6); } }
        public int Catetotal
        {
            get
            {
                // Counts only levels 1 to 6, so the result can be smaller than the number of rows
                // in the group.
                int Result = Cate1 + Cate2 + Cate3 + Cate4 + Cate5 + CateAvis;
                return Result;
            }
        }



        /// <summary>
        /// Read position for CatTechn_OneByOne, kept between reads on this instance.
        /// </summary>
        int count_catTechn = 0;

        /// <summary>
        /// With _CatTechn holding 3, 3, 5, 5, 8, 8, six reads return those values as strings and
        /// the cursor goes back to 0. A seventh read returns "3" again. An empty list returns null.
        /// </summary>
        public string CatTechn_OneByOne
        {
            get
            {
                string _rs;
                if (_CatTechn.Count > count_catTechn)
                {
                    _rs = _CatTechn[count_catTechn++].ToString();

                    // Wraps once the last entry has been returned, so the next read starts again
                    // at the first.
                    if (_CatTechn.Count == count_catTechn)

                    {
                        count_catTechn = 0;
                    }
                }
                else
                {
                    // Reached when the list has no entry at the cursor position, for example when
                    // the list is empty. The property resets the cursor and returns null.
                    count_catTechn = 0;
                    return null;
                }
                return _rs;
            }

        }



        /// <summary>
        /// Read position for ChiffreAffaire_OneByOneGraph; it follows the same wrap-around rules as
        /// CatTechn_OneByOne.
        /// </summary>
        int count_chiffreaffairegraph = 0;

        /// <summary>
        /// Returns one product amount per read and wraps after the last one; an empty list returns
        /// null.
        /// </summary>
        public string ChiffreAffaire_OneByOneGraph
        {
            get
            {
                string _rs;
                if (ChiffreAffaireGraph.Count > count_chiffreaffairegraph)
                {
                    _rs = ChiffreAffaireGraph[count_chiffreaffairegraph++];

                    if (ChiffreAffaireGraph.Count == count_chiffreaffairegraph)

                    {
                        count_chiffreaffairegraph = 0;
                    }
                }
                else
                {
                    count_chiffreaffairegraph = 0;
                    return null;
                }
                return _rs;
            }

        }

        /// <summary>
        /// Read position for ChiffreAffaire_OneByOne, kept independently of the graph cursor.
        /// </summary>
        int count_chiffreaffaire = 0;

        /// <summary>
        /// Walks the doubled amounts and then the two totals, in that order, wrapping after the
        /// final total.
        /// </summary>
        public string ChiffreAffaire_OneByOne
        {
            get
            {
                string _rs;
                if (ChiffreAffaire.Count > count_chiffreaffaire)
                {
                    _rs = ChiffreAffaire[count_chiffreaffaire++];

                    if (ChiffreAffaire.Count == count_chiffreaffaire)
                    {
                        count_chiffreaffaire = 0;
                    }
                }
                else
                {
                    count_chiffreaffaire = 0;
                    return null;
                }
                return _rs;
            }

        }



        /// <summary>
        /// Read position for VisiteTechn_OneByOne.
        /// </summary>
        int count_visite = 0;


        /// <summary>
        /// Returns one technician's visit count per read, in StatsTechnicien order, and wraps after
        /// the last one.
        /// </summary>
        public string VisiteTechn_OneByOne
        {
            get
            {
                string _rs;
                if (_VisiteTechn.Count > count_visite)
                {
                    _rs = _VisiteTechn[count_visite++].ToString();

                    if (_VisiteTechn.Count == count_visite)

                    {
                        count_visite = 0;
                    }
                }
                else
                {
                    count_visite = 0;
                    return null;
                }
                return _rs;
            }

        }


        /// <summary>
        /// Stats and ListStatsCA must be assigned before InitStatistique runs, because it reads
        /// both. A null group makes ToList throw.
        /// </summary>
        public ElementListeStatistiques(IGrouping<string, StatsDto> stats, List<ElementListeTechnicienStatistiques> _statsTechnicien, List<ElementListeStatistiquesChiffreDaffaire> _statsChiffreAffaire)
        {
            ListStatsCA = stats.ToList();
            this.Stats = stats;
            StatsTechnicien = _statsTechnicien;
            this.StatsCA = _statsChiffreAffaire;
            InitStatistique();

        }

       

        /// <summary>
        /// Runs two passes. The first builds revenue per product type; the second builds visit
        /// counts per technician.
        /// </summary>
        private void InitStatistique()
        {
            // on récupère les valeurs pour les produits en fonction des années chargées 

            int mtt = 0;
            int total = 0;
      
            // For each product type, this sums PROD_MontantRegle over rows whose PROD_Type is
            // exactly equal to it. A type with no matching rows adds "0".
            for (int i = 0; i < StatsCA.Count; i++)
            {
                
                for(int j = 0; j < ListStatsCA.Count; j++)
                {
                    if (ListStatsCA[j].PROD_Type == StatsCA[i].Type_product)
                    {
                        mtt = mtt + ListStatsCA[j].PROD_MontantRegle;
                    }
                }
               
                ChiffreAffaireGraph.Add(mtt.ToString());
                ChiffreAffaire.Add(mtt.ToString());
                ChiffreAffaire.Add(mtt.ToString()); // CA2
                total = total + mtt;
                // Resets the sum so that each product type starts from zero.
                mtt = 0; 
            }
            ChiffreAffaire.Add(total.ToString()); // CA1Total
            ChiffreAffaire.Add(total.ToString()); // CA2Total
            // Resets the total so the technician total does not include any revenue.
            total = 0;

            // on récupère les valeurs pour les techniciens en fonction des années chargées 
            for (int i = 0; i < StatsTechnicien.Count; i++)
            {
                // nombres de visite
                mtt = Stats.Count(x => x.VISI_NomPrenomTechnicien == StatsTechnicien[i].TechnitienStats);
                // Rows whose technician name matches no entry in StatsTechnicien are left out of
                // the total.
                total = total + mtt;
                // Ajout des valeurs
                _CatTechn.Add(mtt);
                _CatTechn.Add(mtt);
                _VisiteTechn.Add(mtt);
                
            }

            // Two copies of the total close the list, matching the two entries added per
            // technician.
            _CatTechn.Add(total); // CatTech1Total
            _CatTechn.Add(total); // CatTech2Total

        }




    }
}
