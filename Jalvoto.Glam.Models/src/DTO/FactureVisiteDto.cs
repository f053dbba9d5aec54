/*
 * Carries a visit's identifier together with its invoice link, case number, date, commune name and
 * the address lines of the furnished property.
 */
using System;
namespace Jalvoto.Glam.Models.DTO;

public class FactureVisiteDto
{
    public Guid VisiteID { get; set; }
    public string Denomination { get; set; }
    public Guid? VisiteReferenceID { get; set; }
    public bool? VisiVersionFinale { get; set; }
    /// <summary>
    /// Nullable, so a visit can be carried without any invoice.
    /// </summary>
    public Guid? FactureID { get; set; }
    public string CommNom { get; set; }
    public string MeubAdresse1 { get; set; }
    public string MeubAdresse2 { get; set; }
    public string VisiNumeroDossier { get; set; }
    public DateTime? VisiDate { get; set; }

}
