/*
 * Carries only an email address.
 */
using  Jalvoto.Glam.Models.Enums;
using System.ComponentModel.DataAnnotations;
using Jalvoto.Glam.Models.Helpers;

namespace Jalvoto.Glam.Models.DTO.Utilisateur
{
    public class CritereActivationCompte
    {
        public string Email { get; set; }
    }
}
