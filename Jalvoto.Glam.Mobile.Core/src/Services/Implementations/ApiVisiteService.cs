/*
 * Client for the visit API routes, built on the inherited Post and Get helpers. Methods that take
 * a criteria object send it with Post to a fixed route. Methods that take only identifiers build
 * the route by appending each value as a path segment and use Get. Every call awaits the helper
 * and returns its typed result unchanged.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
    public class ApiVisiteService : ApiServiceImpl<Visite>
    {
        public async Task<eErreurSuppression> Supprimer(CriteresVisiteSuppression CriteresVisiteSuppression)
        {
            return await Post<CriteresVisiteSuppression, eErreurSuppression>("/api/Visite/Supprimer", CriteresVisiteSuppression);
        }
        /// <summary>
        /// Extract and CancelExtract send the same criteria type to two different routes, and both
        /// return the affected visit.
        /// </summary>
        public async Task<Visite> Extract(CriteresVisiteExtraction criteresVisiteExtration)
        {
            return await Post<CriteresVisiteExtraction, Visite>("/api/Visite/Extract", criteresVisiteExtration);
        }

        public async Task<List<VisiteListDTO>> GetListVisiteAvecMeuble(CriteresVisiteAvecMeuble criteresVisiteAvecMeuble)
        {
            return await Post<CriteresVisiteAvecMeuble, List<VisiteListDTO>>("/api/Visite/GetListVisiteAvecMeuble", criteresVisiteAvecMeuble);
        }
        public async Task<Visite> Synchronize(CriteresVisiteSynchro CriteresVisiteSynchro)
        {
            return await Post<CriteresVisiteSynchro, Visite>("/api/Visite/Synchronize", CriteresVisiteSynchro);
        }

        public async Task<List<Visite>> GetVersions(CriteresVisiteVersion criteresVisiteVersion)
        {
            return await Post<CriteresVisiteVersion, List<Visite>>("/api/Visite/GetVersions", criteresVisiteVersion);
        }

        public async Task<Visite> CancelExtract(CriteresVisiteExtraction critereVisiteExtration)
        {
            return await Post<CriteresVisiteExtraction, Visite>("/api/Visite/CancelExtract", critereVisiteExtration);
        }

        public async Task<Visite> GenererNumeroDossier(Guid visiteId)
        {
            // The Guid is appended in its default hyphenated form, giving
            // /api/Visite/GenererNumeroDossier/{id}; the next two methods use the same pattern.
            return await Get<Visite>(string.Format("{0}/{1}", "/api/Visite/GenererNumeroDossier", visiteId));
        }

        public async Task<Visite> PasserVersionFinale(Guid visiteId)
        {
            return await Get<Visite>(string.Format("{0}/{1}", "/api/Visite/PasserVersionFinale", visiteId));
        }
        public async Task<Visite> AnnulerVersionFinale(Guid visiteId)
        {
            return await Get<Visite>(string.Format("{0}/{1}", "/api/Visite/AnnulerVersionFinale", visiteId));
        }
        public async Task<Visite> Reclasser(Guid visiteId, eGrilleVisite grille)
        {
            // The grid is sent as its integer value, not its name, so an enum member whose value
            // is 2 yields /api/Visite/Reclasser/{visiteId}/2.
            return await Get<Visite>(string.Format("{0}/{1}/{2}", "/api/Visite/Reclasser", visiteId, (int)grille));
        }

        public async Task<Visite> Dupliquer(Guid visiteId, Guid meubleId)
        {
            // The interpolated string is already complete. Since the Guids contain no braces,
            // string.Format finds no placeholders and returns it unchanged, giving
            // /api/Visite/Dupliquer/{visiteId}/{meubleId}.
            return await Get<Visite>(string.Format($"{"/api/Visite/Dupliquer"}/{visiteId}/{meubleId}"));
        }

        public async Task<List<VisiteListDTO>> GetListVisiteProprietaireOuMandataire(CritereVisiteProprietaireMandataire critereVisiteProprietaireMandataire)
        {
            // The route names the two roles in the opposite order from the method name.
            return await Post<CritereVisiteProprietaireMandataire, List<VisiteListDTO>>("/api/Visite/GetListVisiteMandataireOuProprietaire", critereVisiteProprietaireMandataire);
        }
    }
}
