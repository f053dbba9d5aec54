/*
 * Output formats for a report, numbered 1 to 3, with matching display labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eRapportFormatSortie
    {
        [Display(Name = "Excel")]
        Excel = 1,
        [Display(Name = "TIF")]
        TIF = 2,
        [Display(Name = "RTF")]
        RTF = 3
    }
}
