/*
 * A link entity that pairs one user with one Meuble through two key properties and exposes both
 * ends as navigations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class UtilisateurMeuble
    {
        [Key]
        public Guid UtlisateurID { get; set; }
        [Key]
        public Guid MeubleID { get; set; }


        public virtual Meuble Meuble { get; set; }
        public virtual Utilisateur Utlisateur { get; set; }
    }
}
