/*
 * Complaint source, with Aucun at 0 and the two sources at 1 and 2.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeReclamation 
    {
        Aucun = 0,
        ProprietaireMandataire,
        Client
    }
}
