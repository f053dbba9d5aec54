/*
 * Holds one typed piece of extraction data in serialized form, with an array of linked child
 * entries, so the data can form a tree.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models
{
    public class CInfoDonneeExtraction
    {
        public eTypeDonneeStat Type { get; set; }
        public String DonneeSerialized { get; set; }
        public CInfoDonneeExtraction[] DonneesLiees { get; set; }
    }
}
