/*
 * Carries a surface survey to a PDF template and turns its rooms, reference surface and source
 * visit into display strings. Address, category and dossier number are read through SourceVisite
 * and its Meuble, so they follow whichever visit is attached. Each surface is rounded to one
 * decimal, then formatted with the ###.# pattern in the current culture, so 12.34 prints as 12.3.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;
using Jalvoto.Glam.Models.DTO.Edition;
using Jalvoto.Glam.Models.DTO.Document;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class ReleveSurfaceDto
    {
        public List<PieceDto> LignePiece { get; set; } = new List<PieceDto>();

        #region ParamRetenus des Surfaces

        public double SurfaceReferenceD { get; set; }
        
        #endregion

        #region Propriétés supplémentaires pour le template PDF

        public Visite? SourceVisite { get; set; }        
        public Models.Meuble? Meuble => SourceVisite?.Meuble;
        /// <summary>
        /// Falls back to 1 when no visit is attached or its requested classement is null.
        /// </summary>
        public int Categorie => SourceVisite?.VisiClassementDemande ?? 1;
        public int Capacite { get; set; }
        /// <summary>
        /// The date segment is today's date as dd-MM-yyyy; a null dossier number leaves an empty
        /// segment between the two underscores.
        /// </summary>
        public virtual string FileName => $"ReleveSurface_{VisiNumeroDossier}_{DateTime.Today.ToString("dd-MM-yyyy")}.pdf";
        #endregion
        #region Propriétés supplémentaires pour le template PDF
        public string CategorieDemandee => $"{Categorie}";
        public string CapaciteDemandee => $"{Capacite}";
        public string? MeubAdresse1 => this.Meuble?.MeubAdresse1;
        public string? MeubAdresse2 => this.Meuble?.MeubAdresse2;
        public string? MeubAdresse3 => this.Meuble?.MeubAdresse3;
        public string? MeubCodePostal => this.Meuble?.MeubCodePostal;
        public string? MeubVille => this.Meuble?.Commune?.CommNom;
        public string SurfaceReference => $"{Math.Round(SurfaceReferenceD, 1):###.#}";
        public string SurfaceMeuble => $"{Math.Round(LignePiece.Sum(x => x.Surface), 1):###.#}";
        /// <summary>
        /// Counts every room except SalleDeBain and WC, while SurfaceMeuble above sums them all.
        /// </summary>
        public string SurfaceHabitable => $"{Math.Round(LignePiece.Where(x => x.Type != Models.Enums.eTypePiece.SalleDeBain && x.Type != Models.Enums.eTypePiece.WC).Sum(x => x.Surface), 1):###.#}";
        public string SurfaceC001 => $"{Math.Round(SurfaceReferenceD, 1):###.#}";
        /// <summary>
        /// Scales the reference surface, so for 20 the C001 to C005 strings read 20, 25, 30, 35 and
        /// 40.
        /// </summary>
        public string SurfaceC002 => $"{Math.Round(SurfaceReferenceD * 1.25f, 1):###.#}";
        public string SurfaceC003 => $"{Math.Round(SurfaceReferenceD * 1.50f, 1):###.#}";
        public string SurfaceC004 => $"{Math.Round(SurfaceReferenceD * 1.75f, 1):###.#}";
        public string SurfaceC005 => $"{Math.Round(SurfaceReferenceD * 2.0f, 1):###.#}";
        #endregion
        #region Propriétés supplémentaires pour le template PDF
        public string? VisiNumeroDossier => SourceVisite?.VisiNumeroDossier;
        #endregion
    }
}
