/*
 * Declares async save, create, list and delete for TypeProduit, where delete reports a bool
 * instead of an eErreurSuppression code.
 */
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

internal interface ITypeProduitManager
{
    Task<TypeProduit> Enregistrer(TypeProduit oTypeProduit);

    Task<TypeProduit> Creer(TypeProduit oTypeProduit);

    Task<List<TypeProduit>> GetList();
    Task<bool> Supprimer(TypeProduit oTypeProduit);
}
