/*
 * Holds one flat statistics row. Its fields are grouped by prefix into owner (PROP), agent (MAND),
 * furnished property (MEUB), visit (VISI) and product (PROD). ElementListeStatistiques reads
 * MEUB_ClassementEnCours, VISI_NomPrenomTechnicien, PROD_Type and PROD_MontantRegle from it.
 */
using System;

namespace Jalvoto.Glam.Models.DTO.Stats
{
    public class StatsDto
    {
        public string PROP_Titre { get; set; }
        public string PROP_Nom { get; set; }
        public string PROP_Prenom { get; set; }
        public string PROP_RaisonSociale { get; set; }
        public string MAND_RaisonSociale { get; set; }
        public string MAND_Nom { get; set; }
        public string MEUB_Adresse1 { get; set; }
        public string MEUB_Adresse2 { get; set; }
        public string MEUB_Adresse3 { get; set; }
        public string MEUB_CodePostal { get; set; }
        public string MEUB_Commune { get; set; }
        /// <summary>
        /// Values 1 to 5 and 6 are counted by the Cate properties; null and any other value are not
        /// counted.
        /// </summary>
        public int? MEUB_ClassementEnCours { get; set; }
        public DateTime? MEUB_DateClassement { get; set; }
        public string MEUB_NumeroClassement { get; set; }
        /// <summary>
        /// Not nullable, so it defaults to 0.
        /// </summary>
        public int MEUB_NombrePersonnes { get; set; }  // Capacité
        public string MEUB_Type { get; set; }
        public string MEUB_NombrePieces { get; set; }  // Nbpieces
        public string MEUB_Surface { get; set; }
        public string MEUB_Territoire { get; set; }
        public string MEUB_OfficeTourisme { get; set; }
        public string MEUB_AdherentOT { get; set; }
        /// <summary>
        /// Compared by exact string equality with TechnitienStats.
        /// </summary>
        public string VISI_NomPrenomTechnicien { get; set; }
        /// <summary>
        /// Compared by exact string equality with Type_product.
        /// </summary>
        public string PROD_Type { get; set; }
        public string PROD_EstFacturee { get; set; }
        public DateTime? PROD_DateFacture { get; set; }
        public string PROD_NumeroFacture { get; set; }
        /// <summary>
        /// Invoice amounts are kept as strings here.
        /// </summary>
        public string PROD_FactureMontantHT { get; set; }
        public string PROD_FactureMontantTTC { get; set; }
        public string PROD_EstInternet { get; set; }
        public string PROD_StatutReglement { get; set; }
        /// <summary>
        /// An int, and the only amount that InitStatistique sums.
        /// </summary>
        public int PROD_MontantRegle { get; set; }
        public string PROD_ModePaiement { get; set; }
        public string PROD_NumeroPiece { get; set; }
    }

   
}
