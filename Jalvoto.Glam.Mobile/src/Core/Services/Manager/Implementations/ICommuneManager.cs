/*
 * Declares an internal contract that saves and deletes CInfoCommune records and looks them up by a
 * string id, by a cp string alone, or by cp with a Nom string.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

internal interface ICommuneManager
{
    Task<CInfoCommune> Enregistrer(CInfoCommune commune);

    Task<eErreurSuppression> Supprimer(CInfoCommune commune);

    Task<CInfoCommune> GetCommune(string communeID);
    Task<List<CInfoCommune>> GetCodePostal(string cp);
    Task<List<CInfoCommune>> GetInfosCommune(string cp, string Nom);
}
