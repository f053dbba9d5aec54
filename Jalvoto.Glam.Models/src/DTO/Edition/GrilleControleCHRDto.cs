/*
 * Exposes the header fields of a PDF control grid, computed from the visit, contacts and
 * organisation: dossier number, requester name, visit date, technician and structure. The room
 * list and the comment are set by the caller.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class GrilleControleCHRDto
    {
        public ContactDocumentDto? SourceMandataire { get; set; }
        public ContactDocumentDto? SourceProprietaire { get; set; }
        public Visite? SourceVisite { get; set; }
        public TechnicienOrganismeDocumentDto? SourceTechnicienOrganisme { get; set; }
        public List<PieceCHRDto>? Pieces { get; set; }

        /// <summary>
        /// Picks the owner when MeubNatureDemandeur is 1 and the agent otherwise. SourceVisite and
        /// its Meuble must be set, and Proprietaire may hold the agent's name.
        /// </summary>
        public ContactDocumentDto InfoDemandeur => (SourceVisite.Meuble.MeubNatureDemandeur != 1) ? SourceMandataire : SourceProprietaire;

        public virtual string FileName
        {
            get
            {
                return $"GrilleControleCHR_{VisiNumeroDossier}_{DateTime.Today.ToString("dd-MM-yyyy")}.pdf";
            }
        }

        public string? VisiNumeroDossier => SourceVisite?.VisiNumeroDossier;

        public string? Proprietaire => InfoDemandeur?.NomComplet;

        /// <summary>
        /// "d" is the current culture's short date pattern.
        /// </summary>
        public string? DateVisite => SourceVisite?.VisiDate?.ToString("d");

        public string? Technicien => SourceTechnicienOrganisme?.NomComplet;

        public string? Structure => SourceVisite.Meuble?.MeubAdresse1;
        public string? CommentairePointDeVigilance { get; set; }
    }
}
