/*
 * Commission answer: favourable (1) or unfavourable (2), with French labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums;

public enum eReponseCommission
{
    [Display(Name = "Favorable")]
    Favorable = 1,
    [Display(Name = "Défavorable")]
    Defavorable
}
