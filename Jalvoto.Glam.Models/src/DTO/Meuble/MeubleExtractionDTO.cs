/*
 * A flat Meuble row for extraction. It holds the id, three address lines, postcode, room count,
 * area, capacity, floor, notes, phone, number, territory label and commune name. Every field
 * except MeubleID is nullable.
 */
using System;


namespace Jalvoto.Glam.Models.DTO.Meuble
{
    public class MeubleExtractionDTO
    {
        public Guid MeubleID { get; set; }
        public string? MeubAdresse1 { get; set; }
        public string? MeubAdresse2 { get; set; }
        public string? MeubAdresse3 { get; set; }
        public string? MeubCodePostal { get; set; }
        public int? MeubNbPieces { get; set; }
        public double? MeubSurface { get; set; }
        public int? MeubNbPersonnes { get; set; }
        public int? MeubEtage { get; set; }
        public string? MeubObservations { get; set; }
        public string? MeubTelephone { get; set; }
        public string? MeubNumeroMeuble { get; set; }
        public string? TerriLibelle { get; set; }
        public string? CommNom { get; set; }
    }
}
