/*
 * Gathers what is needed to print one invoice: the invoice and organisation IDs, client identity
 * and address, invoice number and dates, totals, payment details, the organisation logo path and a
 * list of Ligne rows. Every amount and date is a string, so values arrive already formatted for
 * display and no arithmetic happens here.
 */
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models.DTO
{
    public class DonneesFactureDto
    {
        // [Obligatoire] Id de la facture a imprimer (Payload)
        public Guid FactureId { get; set; }

        // [Obligatoire] Id de l'organisme
        public Guid OrganismeId { get; set; }
        /// <summary>
        /// Holds one Ligne per printed row; it has no initialiser and starts null, so it must be
        /// filled before iterating.
        /// </summary>
        public List<Ligne> LigneFacture { get; set; }

        public string ClientNom { get; set; }
        public string ClientRaisonSociale { get; set; }
        public string ClientPrenom { get; set; }
        public int? TitreId { get; set; }
        public string ClientCivilite { get; set; }
        public string Adresse1 { get; set; }

        public string Adresse2 { get; set; }

        public string CodePostal { get; set; }

        public string Commune { get; set; }

        public string Cedex { get; set; }

        public string IdentifiantCompta { get; set; }

        public string TypeFacture { get; set; }

        // [Informative] Numero facture client
        public string NumeroFacture { get; set; }

        public string DateFacture { get; set; }

        public string DateEcheanceFacture { get; set; }

        public string TotalHT { get; set; }

        public string TotalTVA { get; set; }

        public string TotalTTC { get; set; }

        public string TauxTVA { get; set; }

        public string ReglementEffectue { get; set; }

        public string ResteARegler { get; set; }

        public string ConditionReglement { get; set; }

        public string ModePaiement { get; set; }
        public string Complement { get; set; }

        public string NumeroPiece { get; set; }

        // [Informative] Chemin du logo de l'organisme
        public string OrgaLogoOrganisme { get; set; }
    }

    /// <summary>
    /// A printed invoice row, with quantity, unit price and total held as text and an optional
    /// NumeroDecisionClassement.
    /// </summary>
    public class Ligne
    {
        public string LigneReference { get; set; }
        public string LigneLibelle { get; set; }
        public string LigneLibelleDetail { get; set; }
        public string LigneQuantite { get; set; }
        public string LignePUHT { get; set; }
        public string LigneTotalHT { get; set; }
        public string NumeroDecisionClassement { get; set; }
    }
}
