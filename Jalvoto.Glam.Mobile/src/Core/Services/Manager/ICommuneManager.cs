/*
 * Declares three async lookups that return CInfoCommune data: one takes no arguments, one filters
 * by cp and Nom strings, and one fetches by a string id.
 */
using System.ComponentModel.Design;
using Serilog;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager;

public interface ICommuneManager
{
    Task<List<CInfoCommune>> LoadAllAvecCodePostal();
    Task<List<CInfoCommune>> GetInfosCommune(string cp, string Nom);
    Task<CInfoCommune> GetCommune(string CommuneId);
}
