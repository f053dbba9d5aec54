/*
 * Variant of GrilleControleDto that only renames the generated PDF to
 * GrilleVisite_<folder>_dd-MM-yyyy.pdf, keeping all inherited properties.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Helpers;
using System;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class GrilleVisiteDto : GrilleControleDto
    {
        public GrilleVisiteDto()
        {
        }
        public override string FileName => $"GrilleVisite_{VisiNumeroDossier}_{DateTime.Today.ToString("dd-MM-yyyy")}.pdf";
    }

}
