/*
 * Export targets numbered 1 to 3: providers, establishments and visits.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums;

public enum eTypeExport
{
    [Display(Name = "Prestataires")]
    Prestataires = 1,
    [Display(Name = "Etablissements")]
    Etablissements,
    [Display(Name = "Visites")]
    Visites
}
