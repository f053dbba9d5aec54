/*
 * Declares async save and delete of CInfoCommune records, where delete returns an
 * eErreurSuppression code.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

interface ICodePostalManager
{
    Task<CInfoCommune> Enregistrer(CInfoCommune commune);

    Task<eErreurSuppression> Supprimer(CInfoCommune commune);
}
