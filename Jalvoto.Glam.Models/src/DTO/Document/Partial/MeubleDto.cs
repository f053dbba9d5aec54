/*
 * An internal set of strings that describe a Meuble for a document: trade name, address, postcode,
 * commune, phone, current and requested classification, and current and requested capacity.
 */
namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    internal class MeubleDto
    {
        public string DenominationCommercialeMeuble { get; set; }
        public string AdresseMeuble { get; set; }   
        public string CodePostalMeuble { get; set; }
        public string CommuneMeuble { get; set; }
        public string TelephoneMeuble { get; set; }
        public string ClassementActuelMeuble { get; set; }
        public string ClassementDemandeMeuble { get; set; }
        public string CapaciteDemandeeMeuble { get; set; }
        public string CapaciteMeuble { get; set; }
    }
}
