/*
 * Declares internal async operations on Territoire entities: save, search by CriteresTerritoire,
 * delete returning an eErreurSuppression code, and fetch by Guid.
 */
using System;
using Serilog;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

internal interface ITerritoireManager
{
    Task<Territoire> Enregistrer(Territoire oTerritoire);

    Task<List<Territoire>> GetList(CriteresTerritoire criteres);

    Task<eErreurSuppression> Supprimer(Territoire oTerritoire);
    /// <summary>
    /// The parameter is a Guid, not a Territoire instance.
    /// </summary>
    Task<Territoire> GetTerritoire(Guid territoire);
}
