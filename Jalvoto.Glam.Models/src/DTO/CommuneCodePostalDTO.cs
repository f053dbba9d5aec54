namespace Jalvoto.Glam.Models.DTO;

/// <summary>
/// DTO OBSOLETE ne plus utiliser
/// </summary>
public class CommuneCodePostalDTO
{
    /// <summary>
    /// Keep in place only for existing callers.
    /// </summary>
    public string CodePostal { get; set; }
    public string CommNom { get; set; }
    public string CommuneID { get; set; }
}
