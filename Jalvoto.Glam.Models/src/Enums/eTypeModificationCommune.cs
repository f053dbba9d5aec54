/*
 * Kinds of change made to a commune, numbered from Ajout at 0 to AVerifier at 4, each with a
 * French label.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums;

public enum eTypeModificationCommune
{
    [Display(Name = "Ajout")]
    Ajout = 0,
    [Display(Name = "Mise à jour")]
    MiseAJour,
    [Display(Name = "Fusion")]
    Fusion,
    [Display(Name = "Suppression")]
    Suppression,
    [Display(Name = "À vérifier")]
    AVerifier
}
