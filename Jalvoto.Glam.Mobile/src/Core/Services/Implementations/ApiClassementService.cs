/*
 * Wraps server calls for classements and two meuble operations. Each method builds a relative path
 * and passes it, with the expected reply type, to the inherited Get or Post helper.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class ApiClassementService : ApiServiceImpl<Classement>
{
    public async Task<List<Classement>> GetListAvecMeuble(CriteresListeClassementAvecMeuble criteresListeClassementAvecMeuble)
    {
        // Only MeubleID from the criteria goes into the path; nothing else in the criteria object
        // is sent.
        return await Get<List<Classement>>($"{"/api/Classement/GetListAvecMeuble"}/{criteresListeClassementAvecMeuble.MeubleID}");
    }

    public async Task<Classement> GetClassement(System.Guid classementID)
    {
        // Calls the Classement endpoint with the classement id and deserialises the reply as a
        // Classement.
        return await Get<Classement>($"{"/api/Classement/GetClassement"}/{classementID}");
    }

    public async Task<Classement> Enregistrer(Classement oClassement)
    {
        // Posts to the Classement save endpoint and expects a Classement back.
        return await Post<Classement, Classement>($"{"/api/Classement/Enregistrer"}", oClassement);
    }

    /// <summary>
    /// Synchronize and CancelExtract post to Meuble paths and return a Meuble, although the class
    /// is typed for Classement.
    /// </summary>
    public async Task<Meuble> Synchronize(CriteresMeubleSynchro CriteresMeubleSynchro)
    {
        return await Post<CriteresMeubleSynchro, Meuble>($"{"/api/Meuble/Synchronize"}", CriteresMeubleSynchro);
    }

    public async Task<Meuble> CancelExtract(CriteresMeubleExtraction critereMeubleExtration)
    {
        return await Post<CriteresMeubleExtraction, Meuble>($"{"/api/Meuble/CancelExtract"}", critereMeubleExtration);
    }

}
