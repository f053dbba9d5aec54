/*
 * Describes one filter criterion: a field name, an operator, a flag, and the requested value as a
 * string.
 */
namespace Jalvoto.Glam.Models.DTO;

public class FiltreDTO
{
    public string NomChamp { get; set; }
    public OperateurFilter Operateur { get; set; }
    public bool Specific { get; set; }
    public string ValeurDemandee { get; set; }
}
