/*
 * Describes one room with its type, area in square metres, habitability and bed count. It adds
 * display strings for the type, the name and the habitable flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Jalvoto.Glam.Models.Helpers;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    public class PieceDto
    {
        public int Id { get; set; }

        public eTypePiece Type { get; set; }
        public string TypeString => EnumHelper.GetAttributeOfType<DisplayAttribute>(Type).Name;
        // Surface en M2
        public float Surface { get; set; }
        /// <summary>
        /// Uses the type's display name when Nom is null, empty or whitespace.
        /// </summary>
        public string NomPiece => string.IsNullOrWhiteSpace(Nom) ? TypeString : Nom;

        public string Nom { get; set; }
        public bool EstHabitable { get; set; }
        public string EstHabitableString => EstHabitable ? "Oui" : "Non";
        public int NbCouchages { get; set; }
    }
}
