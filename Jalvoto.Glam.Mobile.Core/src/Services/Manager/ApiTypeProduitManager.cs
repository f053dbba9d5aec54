/*
 * Maps each type-produit operation onto a single call of the generic ApiServiceImpl<TypeProduit>
 * and returns the service result directly. Creation and update are separate methods, so the caller
 * decides which one applies instead of the id deciding.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    class ApiTypeProduitManager : BaseManager, ITypeProduitManager
    {
        public async Task<TypeProduit> Creer(TypeProduit oTypeProduit)
        {
            return await new ApiServiceImpl<TypeProduit>().ApiCreate(oTypeProduit);
        }

        public async Task<TypeProduit> Enregistrer(TypeProduit oTypeProduit)
        {
            return await new ApiServiceImpl<TypeProduit>().ApiUpdate(oTypeProduit);
        }

        public async Task<List<TypeProduit>> GetList()
        {
            return await new ApiServiceImpl<TypeProduit>().ApiGetList();
        }

        public async Task<TypeProduit> GetTypeProduit(Guid territoire)
        {
            // The Guid parameter is passed in its string form to identify which type produit to
            // fetch.
            return await new ApiServiceImpl<TypeProduit>().ApiGet(territoire.ToString());
        }

        public async Task<bool> Supprimer(TypeProduit oTypeProduit)
        {
           // Deletes by the string form of TypeProduitID and returns the boolean that the service
           // reports.
           return await new ApiServiceImpl<TypeProduit>().ApiDelete(oTypeProduit.TypeProduitID.ToString());
        }
    }
}
