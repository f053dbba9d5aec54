/*
 * Carries one file: its bytes, name, document type and the ID of the record it belongs to.
 */
using System;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO
{
    
    public class FichierDto
    {
        public eTypeDocument TypeDocument { get; set; }
        public string NomFichier { get; set; }
        public byte[] Data { get; set; }
        public Guid ParentId { get; set; }
    }
}
