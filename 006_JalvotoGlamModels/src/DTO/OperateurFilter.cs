namespace Jalvoto.Glam.Models.DTO;

/// <summary>
/// How a filter value is matched against a field.
/// </summary>
public enum OperateurFilter
{
    Contains,
    Equals
}
