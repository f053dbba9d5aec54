/*
 * Describes a commune with its postal codes and the counts of establishments, prestataires and
 * organismes tied to it.
 */
namespace Jalvoto.Glam.Models.DTO;

public class CommuneGestionDTO
{
    public string CommuneID { get; set; }
    public string CommNom { get; set; }
    public List<string> CodesPostaux { get; set; } = new();
    public int NbEtablissements { get; set; }
    public int NbPrestataires { get; set; }
    public int NbOrganismes { get; set; }
    /// <summary>
    /// True once any count is positive; e.g. 0 + 1 + 0 gives true.
    /// </summary>
    public bool EstUtilisee => NbEtablissements + NbPrestataires + NbOrganismes > 0;
}
