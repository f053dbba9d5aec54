/*
 * Extends the inspection grid data with attestation fields. These are the percentage of mandatory
 * points reached, a summary of criteria whose status differs from their category's initial status,
 * the list of unmet XONC criteria, the PDF file name and the inspector signature. Both texts are
 * built from Critere, which must be filled before either is read, since a null list throws.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class AttestationDto : GrilleControleDto
    {
        /// <summary>
        /// Once built, this text is never empty because it always carries its four labels.
        /// ConstruireSynthese therefore runs at most once, and later changes to Critere are not
        /// reflected.
        /// </summary>
        string? _synthese;
        public string PourcentagePoints => this.SourceResultat.PourcentagePointsObligatoireAtteints.ToString();

        public string SyntheseVisite
        {
            get
            {
                if (string.IsNullOrEmpty(_synthese))
                {
                    _synthese = ConstruireSynthese(this.Critere);
                }
                return _synthese;
            }
        }
        /// <summary>
        /// Uses today's date rather than the visit date, formatted day-month-year with dashes.
        /// </summary>
        public override string FileName => $"AttestationVisite_{this.VisiNumeroDossier}_{DateTime.Today:dd-MM-yyyy}.pdf";
        public string SignatureInspecteur => this.SourceTechnicienOrganisme.UtilSignature;

        /// <summary>
        /// Sorts criterion numbers into four comma-separated lists by comparing each current status
        /// with the category's initial one. Any other pair, such as an unchanged status, adds
        /// nothing.
        /// </summary>
        private string ConstruireSynthese(List<CritereDto> criteres)
        {   
            string criteresNA_X = "";
            string criteresNA_O = "";
            string criteresObligatoire = "";
            string criteresOptionels = "";
            foreach (CritereDto critere in criteres)
            {
                switch (critere.StatutValeur)
                {
                    // Example: criterion 4.2, NonApplicable in an Obligatoire category, yields
                    // "Critères X devenus NA : 4.2".
                    case eStatutCritere.NonApplicable:
                        if (critere.StatutInitialDeLaCategorie == eStatutCritere.Obligatoire)
                        {
                            criteresNA_X += (criteresNA_X == "" ? "" : ", ") + critere.Numero;
                        }
                        else if (critere.StatutInitialDeLaCategorie == eStatutCritere.Optionel)
                        {
                            criteresNA_O += (criteresNA_O == "" ? "" : ", ") + critere.Numero;
                        }
                        break;
                    case eStatutCritere.Obligatoire:
                        if (critere.StatutInitialDeLaCategorie == eStatutCritere.Optionel)
                        {
                            // criteresObligatoire collects O criteria that became X, and
                            // criteresOptionels collects X criteria that became O, matching the
                            // last two labels.
                            criteresObligatoire += (criteresObligatoire == "" ? "" : ", ") + critere.Numero;
                        }
                        break;
                    case eStatutCritere.Optionel:
                        if (critere.StatutInitialDeLaCategorie == eStatutCritere.Obligatoire)
                        {
                            criteresOptionels += (criteresOptionels == "" ? "" : ", ") + critere.Numero;
                        }
                        break;
                }
            }
            // Empty lists still print their labels, each on its own line using the platform
            // newline.
            return $"Critères X devenus NA : {criteresNA_X}" + Environment.NewLine +
                   $"Critères O devenus NA : {criteresNA_O}" + Environment.NewLine +
                   $"Critères X devenus O : {criteresOptionels}" + Environment.NewLine +
                   $"Critères O devenus X : {criteresObligatoire}";
        }
        /// <summary>
        /// Backing store for OncNonRespectes. Because it is public and settable, a non-empty value
        /// set here is returned instead of being built.
        /// </summary>
        public string _OncNonRespectes { get; set; }
        public string OncNonRespectes
        {
            get
            {
                if (string.IsNullOrEmpty(_OncNonRespectes))
                {
                    _OncNonRespectes = ConstruireOncNonRespectes(this.Critere);
                }
                return _OncNonRespectes;
            }
        }
        private string ConstruireOncNonRespectes(List<CritereDto> criteres)
        {
            StringBuilder criteresNonComp = new StringBuilder();
            foreach (CritereDto critere in criteres)
            {
                // Only ObligatoireNonCompensable criteria whose EstValide is exactly "Non" are
                // listed. Example: numbers 3 and 7 give "XONC non respectés : 3, 7".
                if (critere.StatutValeur == eStatutCritere.ObligatoireNonCompensable && critere.EstValide == "Non")
                {
                    // A separator goes in only after the first number.
                    if (criteresNonComp.ToString() != "") criteresNonComp.Append(", ");
                    criteresNonComp.Append($"{critere.Numero.ToString()}");
                }
            }
            return "XONC non respectés : " + criteresNonComp.ToString();
        }

    }
}
