/*
 * Outcome of analysing a commune import; Modifications starts as an empty list.
 */
namespace Jalvoto.Glam.Models.DTO;

public class AnalyseImportCommunesDTO
{
    public bool Succes { get; set; }
    public string Message { get; set; }
    public List<ModificationCommuneDTO> Modifications { get; set; } = new();
}
