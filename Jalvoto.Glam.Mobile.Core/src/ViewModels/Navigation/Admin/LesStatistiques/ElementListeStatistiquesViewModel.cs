/*
 * Builds one month's statistics row from a group of StatsDto records keyed "MM/yyyy". It counts
 * records per MEUB_ClassementEnCours value from 1 to 6. The constructor takes the product-type and
 * technician column lists and runs InitStatistique once. That method fills string and int lists
 * with sums and counts per column. The *_OneByOne properties then hand these values out one per
 * read, so the view can bind the same property once per cell.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Stats;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques
{
    public class ElementListeStatistiquesViewModel : BaseViewModel
    {
        private readonly IGrouping<string, StatsDto> Stats;
        private List<ElementListeTechnitienStatistiquesViewModel> StatsTechnicien;
        public List<ElementListeStatistiquesChiffreDaffaire> StatsCA;
        private List<StatsDto> ListStatsCA;
        private int count_catTechn;
        private int count_visite;
        private int count_chiffreaffaire;
        private int count_chiffreaffairegraph;

        public List<string> ChiffreAffaire = new List<string>();
        public List<string> ChiffreAffaireGraph = new List<string>();
        public readonly List<int> _CatTechn = new List<int>();
        public readonly List<int> _VisiteTechn = new List<int>();
       
        
        public ElementListeStatistiquesViewModel(IGrouping<string, StatsDto> stats,List<ElementListeTechnitienStatistiquesViewModel> _statsTechnicien,
            List<ElementListeStatistiquesChiffreDaffaire> _statsChiffreAffaire)
           
        {
            
            // The group is copied to a list for indexed access in InitStatistique; a null group
            // throws here.
            ListStatsCA = stats.ToList();
            Stats = stats;
            StatsTechnicien = _statsTechnicien;
            StatsCA = _statsChiffreAffaire;
            InitStatistique();
        }

        public string Mois
        {
            // ParseExact throws FormatException if the key is not exactly two-digit month, slash,
            // four-digit year; "Y" then formats it with the current culture's year-month pattern.
            get => System.DateTime.ParseExact(Stats.Key, "MM/yyyy", CultureInfo.InvariantCulture).ToString("Y");
        }

        /// <summary>
        /// Each Cate property enumerates the whole group again on every read.
        /// </summary>
        public int Cate1 => Stats.Count(x => x.MEUB_ClassementEnCours == 1);
        public int Cate2 => Stats.Count(x => x.MEUB_ClassementEnCours == 2);
        public int Cate3 => Stats.Count(x => x.MEUB_ClassementEnCours == 3);
        public int Cate4 => Stats.Count(x => x.MEUB_ClassementEnCours == 4);
        public int Cate5 => Stats.Count(x => x.MEUB_ClassementEnCours == 5);
        public int CateAvis => Stats.Count(x => x.MEUB_ClassementEnCours == 6);
        /// <summary>
        /// Records whose MEUB_ClassementEnCours is outside 1–6 are not counted in the total.
        /// </summary>
        public int Catetotal => Cate1 + Cate2 + Cate3 + Cate4 + Cate5 + CateAvis;
        
        /// <summary>
        /// Cycles through ChiffreAffaire, one value per read, wrapping back to the start after the
        /// last one. With ["10","20"], reads return "10", "20", "10" and so on. An empty list (or
        /// an index past the end) resets the cursor and yields null. The three other OneByOne
        /// properties follow the same pattern with their own cursor.
        /// </summary>
        public string ChiffreAffaire_OneByOne
        {
            get
            {
                if (ChiffreAffaire.Count > count_chiffreaffaire)
                {
                    var valeur = ChiffreAffaire[count_chiffreaffaire++];
                    if (ChiffreAffaire.Count == count_chiffreaffaire) count_chiffreaffaire = 0;
                    return valeur;
                }
                count_chiffreaffaire = 0;
                return null;
            }
        }
        public string ChiffreAffaire_OneByOneGraph
        {
            get
            {
                if (ChiffreAffaireGraph.Count > count_chiffreaffairegraph)
                {
                    var valeur = ChiffreAffaireGraph[count_chiffreaffairegraph++];
                    if (ChiffreAffaireGraph.Count == count_chiffreaffairegraph) count_chiffreaffairegraph = 0;
                    return valeur;
                }
                count_chiffreaffairegraph = 0;
                return null;
            }
        }

        public string CatTechn_OneByOne
        {
            get
            {
                if (_CatTechn.Count > count_catTechn)
                {
                    var valeur = _CatTechn[count_catTechn++].ToString();
                    if (_CatTechn.Count == count_catTechn) count_catTechn = 0;
                    return valeur;
                }
                count_catTechn = 0;
                return null;
            }
        }


        public string VisiteTechn_OneByOne
        {
            get
            {
                if (_VisiteTechn.Count > count_visite)
                {
                    var valeur = _VisiteTechn[count_visite++].ToString();
                    if (_VisiteTechn.Count == count_visite) count_visite = 0;
                    return valeur;
                }
                count_visite = 0;
                return null;
            }
        }
        /// <summary>
        /// Must run after StatsCA and StatsTechnicien are assigned, since both loops index into
        /// them.
        /// </summary>
        private void InitStatistique()
        {
            var nombre = 0;
            var nombretotal = 0;
            for (var i = 0; i < StatsCA.Count; i++)
            {
                for (var j = 0; j < ListStatsCA.Count; j++)
                {
                    // Sums the settled amount of every record in this month whose product type
                    // matches the column's Type_product.
                    if (ListStatsCA[j].PROD_Type == StatsCA[i].Type_product)
                    {
                        nombre += ListStatsCA[j].PROD_MontantRegle;
                    }
                }
                
                // Each column's sum goes once into ChiffreAffaireGraph and twice into
                // ChiffreAffaire. With types A=100 and B=50, ChiffreAffaire becomes
                // 100,100,50,50,150,150 and the graph list becomes 100,50.
                ChiffreAffaireGraph.Add(nombre.ToString());
                ChiffreAffaire.Add(nombre.ToString());
                ChiffreAffaire.Add(nombre.ToString());
                nombretotal += nombre;
                // nombre is reset here because it accumulates across the inner loop for one column
                // only.
                nombre = 0;

            }
            ChiffreAffaire.Add(nombretotal.ToString());
            ChiffreAffaire.Add(nombretotal.ToString());
            
            // The total is reused as the technician total, so it is cleared before the second
            // pass.
            nombretotal = 0;
            // debut technicien stats
            for (var i = 0; i<StatsTechnicien.Count; i++)
            {
                // Count runs immediately, so the lambda reads StatsTechnicien[i] for the current
                // i.
                nombre = Stats.Count(x => x.VISI_NomPrenomTechnicien == StatsTechnicien[i].TechnitienStats);
                nombretotal += nombre;
                // Like the revenue lists, _CatTechn gets each technician's visit count twice plus
                // the total twice at the end, while _VisiteTechn gets each count once and no
                // total.
                _CatTechn.Add(nombre);
                _CatTechn.Add(nombre);
                _VisiteTechn.Add(nombre);
            }

            _CatTechn.Add(nombretotal);
            _CatTechn.Add(nombretotal);
        }

        
       

    }

    
}
