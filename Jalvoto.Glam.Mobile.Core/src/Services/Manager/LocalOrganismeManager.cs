/*
 * Implements IOrganismeManager without providing any organisation operation: every member throws
 * NotImplementedException, so any call through this class fails at run time.
 */
using System;
using System.Collections.Generic;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal class LocalOrganismeManager : IOrganismeManager
    {
        public void Enregistrer(Organisme oOrganisme)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws before any argument is read, so no invoice or export state is touched.
        /// </summary>
        public void ExporterFactures(Guid organismeID, eTypeExportFacture typeExport, bool nonExporteesSeulement, DateTime? factureDu, DateTime? factureAu, long exportNumerosTiers)
        {
            throw new NotImplementedException();
        }

        public void GenererNumeroFacture(Guid organismeID, bool estFacture, Guid clientID)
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
        /// GetOrganisme is not async, so the exception is raised at the call itself, before the
        /// caller receives a Task to await.
        /// </summary>
        public System.Threading.Tasks.Task<Organisme> GetOrganisme(Guid organismeID)
        {
            throw new NotImplementedException();
        }

        public void Supprimer(Organisme oOrga)
        {
            throw new NotImplementedException();
        }
    }
}
