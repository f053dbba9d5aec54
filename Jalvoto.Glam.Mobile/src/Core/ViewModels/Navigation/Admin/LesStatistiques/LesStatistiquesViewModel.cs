/*
 * Builds the rows of an admin statistics screen from StatsDto records grouped by a string key. Two
 * small view models each wrap one grouping and expose its key, one as a technician name and one as
 * a product type. ElementListeStatistiquesViewModel takes a grouping keyed by month plus lists of
 * both row kinds. Its constructor derives per-type amounts and per-technician record counts and
 * stores them in lists. Getters then hand out one stored value per read, so bindings that read
 * them in sequence walk each list in order.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models.DTO.Stats;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Extension;
using static Jalvoto.Glam.Mobile.Core.ViewModels.Base.BaseViewModel;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using System.Globalization;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques
{
    public class Statistique
    {
        public string Mois { get; set; }
        public int Avis { get; set; }
    }

    /// <summary>
    /// Holds one grouping whose key, possibly null, becomes TechnitienStats; the month view model
    /// matches each record's technician name against that value.
    /// </summary>
    public class ElementListeTechnitienStatistiquesViewModel : BaseViewModel
    {
        readonly IGrouping<string, StatsDto> Stats;

        string technicien;

        public ElementListeTechnitienStatistiquesViewModel(IGrouping<string, StatsDto> stats)
        {
            Stats = stats;
            technicien = Stats?.Key?.ToString();
            InitStatistique();
        }

        public ElementListeTechnitienStatistiquesViewModel()
        {

            InitStatistique();
        }


        public string TechnitienStats
        {
            get => technicien;
            set
            {
                if (technicien != value)
                {
                    technicien = value;
                }
            }
        }

        private void InitStatistique()
        {
        }
    }



    /// <summary>
    /// Same shape as the technician row, but the grouping key is read as a product type and
    /// compared with each record's PROD_Type.
    /// </summary>
    public class ElementListeStatistiquesChiffreDaffaire : BaseViewModel
    {
        readonly IGrouping<string, StatsDto> Stats;

        string typeproduct;
        public ElementListeStatistiquesChiffreDaffaire(IGrouping<string, StatsDto> stats)
        {
            Stats = stats;
            typeproduct = Stats?.Key?.ToString();
            InitStatistique();
        }

        public ElementListeStatistiquesChiffreDaffaire()
        {

            InitStatistique();
        }


        public string Type_product
        {
            get => typeproduct;
            set
            {
                if (typeproduct != value)
                {
                    typeproduct = value;
                }
            }
        }
        private void InitStatistique()
        {

        }


    }

    public class ElementListeStatistiquesViewModel : BaseViewModel
    {

        readonly List<ElementListeTechnitienStatistiquesViewModel> StatsTechnicien;

        public List<ElementListeStatistiquesChiffreDaffaire> StatsCA;
        readonly IGrouping<string, StatsDto> Stats;

        readonly List<StatsDto> ListStatsCA;
        /// <summary>
        /// Read cursors for the four OneByOne getters; each starts at 0 and belongs to exactly one
        /// list.
        /// </summary>
        private int count_catTechn = 0;
        private int count_visite = 0;
        private int count_chiffreaffaire = 0;
        private int count_chiffreaffairegraph = 0;
        public List<string> ChiffreAffaire = new List<string>();
        public List<string> ChiffreAffaireGraph = new List<string>();

        public readonly List<int> _CatTechn = new List<int>();
        public readonly List<int> _VisiteTechn = new List<int>();
        public ElementListeStatistiquesViewModel(IGrouping<string, StatsDto> stats, List<ElementListeTechnitienStatistiquesViewModel> _statsTechnicien, List<ElementListeStatistiquesChiffreDaffaire> _statsChiffreAffaire)
        {
            // The grouping is materialized once for the amount loop; ToList throws
            // ArgumentNullException if stats is null.
            ListStatsCA = stats.ToList();
            this.Stats = stats;
            StatsTechnicien = _statsTechnicien;
            StatsCA = _statsChiffreAffaire;
            // InitStatistique reads StatsCA and StatsTechnicien, so both must be assigned first; a
            // null list there throws when its Count is read.
            InitStatistique();
        }


        /// <summary>
        /// Parses the key with the exact pattern MM/yyyy and the invariant culture, then formats it
        /// with the current culture's year-month pattern; a key in any other shape makes ParseExact
        /// throw a FormatException.
        /// </summary>
        public string Mois { get => DateTime.ParseExact(this.Stats.Key, "MM/yyyy", CultureInfo.InvariantCulture).ToString("Y"); }

        /// <summary>
        /// Each property re-counts the grouping on every read: Cate1 to Cate5 match ranking values
        /// 1 to 5 and CateAvis matches 6. Catetotal adds the six counts, so records with any other
        /// ranking are left out of the total.
        /// </summary>
        public int Cate1 => this.Stats.Count(x => x.MEUB_ClassementEnCours == 1);
        public int Cate2 => this.Stats.Count(x => x.MEUB_ClassementEnCours == 2);
        public int Cate3 => this.Stats.Count(x => x.MEUB_ClassementEnCours == 3);
        public int Cate4 => this.Stats.Count(x => x.MEUB_ClassementEnCours == 4);
        public int Cate5 => this.Stats.Count(x => x.MEUB_ClassementEnCours == 5);
        public int CateAvis => this.Stats.Count(x => x.MEUB_ClassementEnCours == 6);
        public int Catetotal => (this.CateAvis + this.Cate1 + this.Cate2 + this.Cate3 + this.Cate4 + this.Cate5);


        /// <summary>
        /// Each read returns the next ChiffreAffaire entry and advances the cursor, wrapping to 0
        /// after the last entry; an empty list gives null. For "100", "100", "50" the reads return
        /// "100", "100", "50", then "100" again, so every binding that reads this property consumes
        /// one entry.
        /// </summary>
        public string ChiffreAffaire_OneByOne
        {
            get
            {
                if (ChiffreAffaire.Count > count_chiffreaffaire)
                {
                    var StatsAvis = ChiffreAffaire[count_chiffreaffaire++];
                    if (ChiffreAffaire.Count == count_chiffreaffaire)
                    {
                        count_chiffreaffaire = 0;
                    }
                    return StatsAvis;
                }
                count_chiffreaffaire = 0;
                return null;
            }

        }
        /// <summary>
        /// Same cursor pattern over ChiffreAffaireGraph, with its own counter.
        /// </summary>
        public string ChiffreAffaire_OneByOneGraph
        {
            get
            {
                if (ChiffreAffaireGraph.Count > count_chiffreaffairegraph)
                {
                    var StatsAvis = ChiffreAffaireGraph[count_chiffreaffairegraph++];
                    if (ChiffreAffaireGraph.Count == count_chiffreaffairegraph)
                    {
                        count_chiffreaffairegraph = 0;
                    }
                    return StatsAvis;
                }
                count_chiffreaffairegraph = 0;
                return null;
            }

        }
        /// <summary>
        /// Same cursor pattern over _CatTechn, converting each count to a string.
        /// </summary>
        public string CatTechn_OneByOne
        {
            get
            {
                if (_CatTechn.Count > count_catTechn)
                {
                    var StatsAvis = _CatTechn[count_catTechn++].ToString();
                    if (_CatTechn.Count == count_catTechn)
                    {
                        count_catTechn = 0;
                    }
                    return StatsAvis;
                }
                count_catTechn = 0;
                return null;
            }

        }

        /// <summary>
        /// Same cursor pattern over _VisiteTechn, converting each count to a string.
        /// </summary>
        public string VisiteTechn_OneByOne
        {
            get
            {
                if (_VisiteTechn.Count > count_visite)
                {
                    var StatsAvis = _VisiteTechn[count_visite++].ToString();
                    if (_VisiteTechn.Count == count_visite)
                    {
                        count_visite = 0;
                    }
                    return StatsAvis;
                }
                count_visite = 0;
                return null;
            }

        }
        /// <summary>
        /// Runs once from the constructor and only appends, so each list keeps the order of StatsCA
        /// or StatsTechnicien.
        /// </summary>
        private void InitStatistique()
        {
            int tonouveautotal = 0;
            int totalMensu = 0;
            // Sums PROD_MontantRegle over the month's records whose PROD_Type equals the row's
            // Type_product. Each amount goes once into ChiffreAffaireGraph and twice into
            // ChiffreAffaire, and the grand total is appended twice after the loop. With two types
            // summing 100 and 50, ChiffreAffaire is 100, 100, 50, 50, 150, 150 and
            // ChiffreAffaireGraph is 100, 50.
            for (int i = 0; i < StatsCA.Count; i++)
            {
                for (int j = 0; j < ListStatsCA.Count; j++)
                {
                    if (ListStatsCA[j].PROD_Type == StatsCA[i].Type_product)
                    {
                        tonouveautotal += ListStatsCA[j].PROD_MontantRegle;
                    }
                }
                this.ChiffreAffaireGraph.Add(tonouveautotal.ToString());
                this.ChiffreAffaire.Add(tonouveautotal.ToString());
                this.ChiffreAffaire.Add(tonouveautotal.ToString());
                totalMensu += tonouveautotal;
                // Reset so the next type starts its sum from zero instead of carrying the previous
                // type's amount.
                tonouveautotal = 0;
            }
            this.ChiffreAffaire.Add(totalMensu.ToString());
            this.ChiffreAffaire.Add(totalMensu.ToString());
            // Reset so the technician total below does not start from the revenue total.
            totalMensu = 0;
            for (int i = 0; i < StatsTechnicien.Count; i++)
            {

                // Counts the month's records whose VISI_NomPrenomTechnicien equals the row's name.
                // Each count goes twice into _CatTechn and once into _VisiteTechn, and _CatTechn
                // ends with the total twice. With counts 3 and 2, _CatTechn is 3, 3, 2, 2, 5, 5
                // and _VisiteTechn is 3, 2.
                tonouveautotal = this.Stats.Count(x => x.VISI_NomPrenomTechnicien == StatsTechnicien[i].TechnitienStats);
                totalMensu += tonouveautotal;
                this._CatTechn.Add(tonouveautotal);
                this._CatTechn.Add(tonouveautotal);

                this._VisiteTechn.Add(tonouveautotal);

            }

            this._CatTechn.Add(totalMensu);
            this._CatTechn.Add(totalMensu);
        }
    }
}
