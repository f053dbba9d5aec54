/*
 * Order statuses numbered 1 to 4, each with the French label its Display attribute gives.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eStatutCommande
    {
        [Display(Name = "En cours")]
        EnCours = 1,
        [Display(Name ="Refusé")]
        Refuse = 2,
        [Display(Name ="Commandé")]
        Commande = 3,
        [Display(Name ="Facturé")]
        Facture = 4
    }
}
