/*
 * Holds a technician name taken from the key of a group of StatsDto records.
 * ElementListeStatistiquesViewModel counts a month's records whose VISI_NomPrenomTechnicien equals
 * TechnitienStats, one column per instance.
 */
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Stats;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques
{
    public class ElementListeTechnitienStatistiquesViewModel : BaseViewModel
    {
        private readonly IGrouping<string, StatsDto> Stats;
        private string technicien;

        public ElementListeTechnitienStatistiquesViewModel(IGrouping<string, StatsDto> stats)
        {
            Stats = stats;
            // A null group or a null key leaves the name null, as does the parameterless
            // constructor.
            technicien = Stats?.Key?.ToString();
            InitStatistique();
        }
        public ElementListeTechnitienStatistiquesViewModel()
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
                if (technicien == value) return;
                technicien = value;
            }

        }

        private void InitStatistique()
        {
            
        }

      


    }
    
}
