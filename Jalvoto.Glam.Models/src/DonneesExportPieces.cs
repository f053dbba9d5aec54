/*
 * Plain data carrier with no key or mapping attributes that pairs VisiteID and MeubleID with two
 * surface values as doubles and with the requested category, capacity and five surface values as
 * strings.
 */
using System;

namespace Jalvoto.Glam.Models
{
    public class DonneesExportPieces
    {
        public Guid VisiteID { get; set; }
        public Guid MeubleID { get; set; }
        public double SurfaceMeubleAsDouble { get; set; }
        public double SurfaceHabitableAsDouble { get; set; }
        public string CategorieDemandee { get; set; }
        public string CapaciteDemandee { get; set; }
        public string SurfaceC001 { get; set; }
        public string SurfaceC002 { get; set; }
        public string SurfaceC003 { get; set; }
        public string SurfaceC004 { get; set; }
        public string SurfaceC005 { get; set; }
    }
}
