/*
 * Pairs an order identifier with a Meuble identifier, with both properties marked as keys.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace Jalvoto.Glam.Models
{
    public class CommandeMeuble
    {
        [Key]
        public Guid CommandeID { get; set; }

        [Key]
        public Guid MeubleID { get; set; }
    }
}
