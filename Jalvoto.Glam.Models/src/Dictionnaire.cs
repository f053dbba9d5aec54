/*
 * Describes one column of a named table: its column name, a label, a display order, three nullable
 * flags named for Proprietaire, Meuble and Visite, and a second order used for files.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Jalvoto.Glam.Models
{
    public class Dictionnaire
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public Guid DictionnaireID { get; set; }

        /// <summary>
        /// Table names are limited to 20 characters and column names and labels to 50.
        /// </summary>
        [StringLength(20)]
        public string DictTable { get; set; }

        [StringLength(50)]
        public string DictNomColonne { get; set; }

        [StringLength(50)]
        public string DictLibelle { get; set; }
        public int? DictNumeroOrdre { get; set; }

        public bool? DictSimplifieProprietaire { get; set; }
        public bool? DictSimplifieMeuble { get; set; }
        public bool? DictSimplifieVisite { get; set; }
        /// <summary>
        /// Kept apart from DictNumeroOrdre, so a column can have one order for display and another
        /// for files.
        /// </summary>
        public int? DictNumeroOrdreFichier { get; set; }
    }
}
