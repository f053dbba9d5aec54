/*
 * Defines two label-and-identifier pairs for list items: one with a nullable Guid identifier and
 * one with an int identifier.
 */
using System;

namespace Jalvoto.Glam.Models
{
    public class ElementListe
    {
        public string? Libelle { get; set; }
        public Guid? Id { get; set; }
    }

    public class ElementListeInt
    {
        public string? Libelle { get; set; }
        public int Id { get; set; }
    }
}
