/*
 * Department code and name; Code "12" with Nom "Abc" gives Libelle "12 - Abc".
 */
namespace Jalvoto.Glam.Models.DTO;

public class DepartementDTO
{
    public string Code { get; set; }
    public string Nom { get; set; }
    public string Libelle => Code + " - " + Nom;
}
