/*
 * Adds to the Velo grid data an attestation PDF name, built from the dossier number and today's
 * date, and the inspector signature.
 */
using System;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class AttestationVeloDto : GrilleControleVeloDto
    {
        public override string FileName => $"AttestationVisite_{this.VisiNumeroDossier}_{DateTime.Today:dd-MM-yyyy}.pdf";
        public string SignatureInspecteur => this.SourceTechnicienOrganisme.UtilSignature;
    }
}
