/*
 * Declares async operations on Visite entities: lists by two Guids or by a Meuble Guid, search by
 * CriteresVisite, fetch, delete, extract, synchronize and save.
 */
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager;

public interface IVisiteManager
{
    Task<List<VisiteListDTO>> GetListVisiteProprietaireOuMandataire(Guid ProprietaireID, Guid MandataireId);
    Task<List<VisiteListDTO>> GetListVisiteAvecMeuble(Guid MeubleID);
    Task<Visite> GetVisite(Guid VisiteId);
    Task<List<Visite>> GetVersions(Meuble oMeuble, Guid visiteReferenceID);
    Task<eErreurSuppression> Supprimer(Visite oVisite);
    Task<List<VisiteListDTO>> Rechercher(CriteresVisite critere);
    Task Extract(Guid VisiteId, Guid UtilisateurID);
    Task CancelExtract(Visite Visite);
    /// <summary>
    /// This is the only synchronous member, and entiteSeule is false when it is omitted.
    /// </summary>
    void DoDeleteLocal(Visite oVisite, bool entiteSeule = false);
    Task<Visite> Synchronize(Visite oVisite);
    Task<Visite> Enregistrer(Visite oVisite);
    /// <summary>
    /// These Guid-keyed actions, down to Dupliquer, each return a Visite rather than a bare Task.
    /// </summary>
    Task<Visite> GenererNumeroDossier(Guid visiteId);
    Task<Visite> PasserVersionFinale(Guid visiteId);

    Task<Visite> AnnulerVersionFinale(Guid visiteId);

    /// <summary>
    /// This call takes an eGrilleVisite value in addition to the visite Guid.
    /// </summary>
    Task<Visite> Reclasser(Guid visiteId, eGrilleVisite grilleVisite);

    Task<Visite> Dupliquer(Guid visiteId, Guid meubleId);
}
