using System;
using System.Collections.Generic;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Holds the checked boxes; each key must match ModificationCommuneDTO.Cle exactly.
    /// </summary>
    public class SelectionImportCommunesDTO
    {
        // clés "Type|CommuneID" des modifs cochées à appliquer
        public List<string> Cles { get; set; } = new();
    }

    /// <summary>
    /// One proposed change to a municipality, taken from an import.
    /// </summary>
    public class ModificationCommuneDTO
    {
        public eTypeModificationCommune Type { get; set; }
        public string TypeLibelle => Type.ToDisplayNameString(); // mémo dans l'extension d'enums
        public string CommuneID { get; set; }   // commune source
        public string Nom { get; set; }
        public List<string> CodesPostaux { get; set; } = new();
        /// <summary>
        /// Only meaningful for merges and deletions.
        /// </summary>
        public string CommuneCibleID { get; set; } // pour fusion/suppression
        public string Detail { get; set; }

        /// <summary>
        /// Rows of type AVerifier are listed but cannot be applied.
        /// </summary>
        public bool EstApplicable => Type != eTypeModificationCommune.AVerifier;

        // clé affichée par la case à cocher côté client
        public string Cle => $"{Type}|{CommuneID}";
    }
}
