/*
 * Postal-code manager that forwards each call to a new ApiCodePostalService instance and returns
 * its awaited result.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal class ApiCodePostalManager: ICodePostalManager
    {
        public async Task<CInfoCommune> Enregistrer(CInfoCommune commune)
        {
            return await new ApiCodePostalService().Enregister(commune);       
        }

        public async Task<eErreurSuppression> Supprimer(CInfoCommune commune)
        {
            // Deletion sends only the commune's ID and postal code, not the whole object.
            return await new ApiCodePostalService().Supprimer(commune.ID,commune.CodePostal);
        }
    }
}
