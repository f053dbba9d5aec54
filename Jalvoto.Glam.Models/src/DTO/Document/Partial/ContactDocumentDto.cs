/*
 * Holds a contact's name, address, phones and email for document output, and adds two read-only
 * properties that join name parts and address parts.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    public class ContactDocumentDto
    {
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public string Civilite { get; set; }
        public string Adresse1 { get; set; }
        public string Adresse2 { get; set; }
        public string Adresse3 { get; set; }
        public string Commune { get; set; }
        public string Pays { get; set; }
        public string Telephone { get; set; }
        public string Portable { get; set; }
        public string Email { get; set; }
        public string CodePostal { get; set; }
        /// <summary>
        /// Joins the three address lines with spaces. Trim removes only the outer spaces, so blank
        /// middle lines leave gaps inside the text.
        /// </summary>
        public string Adresse => $"{Adresse1}  {Adresse2} {Adresse3}".Trim();
        /// <summary>
        /// First name, then last name. A null part becomes empty, so a space is still left.
        /// </summary>
        public string NomComplet => Prenom + " " + Nom;
        public string RaisonSociale { get; set; }
    }
}
