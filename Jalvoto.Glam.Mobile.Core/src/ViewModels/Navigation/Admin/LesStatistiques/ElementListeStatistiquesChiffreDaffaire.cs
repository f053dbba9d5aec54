/*
 * Holds the product type taken from the key of a group of StatsDto records.
 * ElementListeStatistiquesViewModel compares Type_product with each record's PROD_Type when it
 * sums amounts per product type.
 */
using System.Linq;
using System.Linq.Expressions;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Stats;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques
{
    public class ElementListeStatistiquesChiffreDaffaire : BaseViewModel
    {
        private readonly IGrouping<string, StatsDto> Stats;
        private string typeproduct;

        public ElementListeStatistiquesChiffreDaffaire(IGrouping<string, StatsDto> stats)
        {
            Stats = stats;
            // A null group or a null key leaves the type null; the parameterless constructor also
            // leaves it null until Type_product is set.
            typeproduct = Stats?.Key?.ToString();
            InitStatistique();
        }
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
                if (typeproduct == value) return;
                typeproduct = value;
            }

        }

        private void InitStatistique()
        {
            
        }

      


    }

    
}
