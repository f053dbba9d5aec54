namespace Jalvoto.Glam.Models.DTO;

/// <summary>
/// How a filter value is matched against a field.
/// </summary>
public enum OperateurFilter
{
    Contains,
    Equals,
    // Other names the search screens give to the same two operators.
    Contient = Contains,
    Like = Contains,
    Egal = Equals,
    Equal = Equals,
    IsEqualTo = Equals
}
