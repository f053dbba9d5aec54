/*
 * Holds a postal code and a name for filtering communes.
 */
namespace Jalvoto.Glam.Models.DTO;

public class CriteresCommune
{
    public string CodePostal { get; set; }
    public string nom { get; set; }
}
