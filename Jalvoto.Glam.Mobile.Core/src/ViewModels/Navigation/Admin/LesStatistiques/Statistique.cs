/*
 * Plain data holder pairing a month label with an Avis count.
 */
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques
{
    public class Statistique
    {
        #region Properties
        public String Mois { get; set; }
        public int Avis { get; set; }
       
      

        #endregion
    }
}
