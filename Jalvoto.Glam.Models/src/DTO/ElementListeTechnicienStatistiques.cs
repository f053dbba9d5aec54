/*
 * Wraps a group of StatsDto rows and keeps the group's key as a technician name.
 * ElementListeStatistiques counts the rows whose VISI_NomPrenomTechnicien equals TechnitienStats.
 */
using System.Linq;
using Jalvoto.Glam.Models.DTO.Stats;

namespace Jalvoto.Glam.Models.DTO
{
    public class ElementListeTechnicienStatistiques
    {
        private readonly IGrouping<string, StatsDto> Stats;
        private string technicien;

        public ElementListeTechnicienStatistiques(IGrouping<string, StatsDto> stats)
        {
            this.Stats = stats;

            // A null group or null key leaves the name null.
            technicien = this.Stats?.Key?.ToString();
            InitStatistique();

        }
        /// <summary>
        /// Leaves Stats null; the name is set through TechnitienStats.
        /// </summary>
        public ElementListeTechnicienStatistiques()
        {

            InitStatistique();

        }
        public string TechnitienStats
        {
            get
            {
               
                return technicien;
            }
            set
            {
                if (technicien != value)
                {
                    technicien = value;
                }
            }
        }
        
        
        /// <summary>
        /// Has an empty body and computes nothing.
        /// </summary>
        private void InitStatistique()
        {

           
            
        }




    }
}
