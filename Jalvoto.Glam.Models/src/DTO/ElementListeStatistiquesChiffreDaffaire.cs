/*
 * Wraps a group of StatsDto rows and keeps the group's key as a product type.
 * ElementListeStatistiques compares Type_product with each row's PROD_Type.
 */
using System.Linq;
using Jalvoto.Glam.Models.DTO.Stats;

namespace Jalvoto.Glam.Models.DTO
{
    public class ElementListeStatistiquesChiffreDaffaire
    {
        private readonly IGrouping<string, StatsDto> Stats;
        private string typeproduct;



        public ElementListeStatistiquesChiffreDaffaire(IGrouping<string, StatsDto> stats)
        {
            this.Stats = stats;


            // A null group or null key leaves the product type null.
            typeproduct = this.Stats?.Key?.ToString();
            InitStatistique();


        }
        /// <summary>
        /// Leaves Stats null; the product type can only be filled in through the setter.
        /// </summary>
        public ElementListeStatistiquesChiffreDaffaire()
        {

            InitStatistique();


        }

        public string Type_product
        {
            get
            {
               
                return typeproduct;
            }
            set
            {
                if (typeproduct != value)
                {
                    typeproduct = value;
                }
            }
        }       
        
        /// <summary>
        /// Has an empty body, so both constructors store only the key.
        /// </summary>
        private void InitStatistique()
        {

           
            
        }
    }
}
