/*
 * Forwards organisme requests to the server API through the shared APIClient held by
 * ApplicationViewModel.Instance. Writing and reading a memo both POST a CriteresMemo and get back
 * an Organisme; only the endpoint differs. Fetching a single organisme sends a GET on a path built
 * from the organisme id.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Organisme;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    class ApiOrganismeManager : IOrganismeManager
    {
        public async Task<Organisme> EcrireMemo(CriteresMemo criteresMemo)
        {
            // Posts the memo criteria to /api/Organisme/EnregistrerMemo and returns the Organisme
            // the server sends back.
            return await ApplicationViewModel.Instance.APIClient.PostAsync<CriteresMemo, Organisme>("/api/Organisme/EnregistrerMemo", criteresMemo);
        }

        public void Enregistrer(Organisme oOrganisme)
        {
            throw new NotImplementedException();
        }

        public void ExporterFactures(Guid organismeID, eTypeExportFacture typeExport, bool nonExporteesSeulement, DateTime? factureDu, DateTime? factureAu, long exportNumerosTiers)
        {
            throw new NotImplementedException();
        }

        public void GenererStatistiques(Guid organismeID, eTypeStatistiqueGraphePivot typeStat, DateTime dateDebut, DateTime dateFin)
        {
            throw new NotImplementedException();
        }

        public void GetInfosOrganismes()
        {
            throw new NotImplementedException();
        }

        public List<Organisme> GetList(string critereNom)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        ///     GetOrganisme
        /// </summary>
        /// <param name="organismeID"></param>
        public async Task<Organisme> GetOrganisme(Guid organismeID)
        {
            // Builds the request path from /api/Organisme and the text form of the id with
            // ExtensionGlam.UriCombine.
            return await ApplicationViewModel.Instance.APIClient.GetAsync<Organisme>(ExtensionGlam.UriCombine("/api/Organisme", organismeID.ToString()));
        }

        public async Task<Organisme> LireMemo(CriteresMemo criteresMemo)
        {
            // Uses the same request and response types as EcrireMemo but targets
            // /api/Organisme/LireMemo.
            return await ApplicationViewModel.Instance.APIClient.PostAsync<CriteresMemo, Organisme>("/api/Organisme/LireMemo", criteresMemo);
        }

        public void Supprimer(Organisme oOrga)
        {
            throw new NotImplementedException();
        }
    }
}
