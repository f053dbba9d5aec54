/*
 * Groups a room's CHR criteria with its type, label and name, and exposes the criteria sorted by
 * Id along with the type's display name.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    public class PieceCHRDto
    {
        public List<CritereCHRDto> Criteres { get; set; }
        /// <summary>
        /// Builds a new list sorted by Id on every read. Criteres must not be null here.
        /// </summary>
        public List<CritereCHRDto> CriteresOrdonnes { get { return Criteres.OrderBy(x => x.Id).ToList(); } }
        public eTypePiece Type { get; set; }
        public string TypeString => EnumHelper.GetAttributeOfType<DisplayAttribute>(Type).Name;
        public string Libelle { get; set; }
        public string Nom { get; set; }
    }
}
