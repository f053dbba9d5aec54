/*
 * Wraps the contact server calls: paged search and its total count, extraction and its
 * cancellation, synchronisation, deletion, lookup by id, the list of offices de tourisme and
 * saving. Each goes through the inherited Get or Post helper.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class ApiContactService : ApiServiceImpl<Contact>
{
    public async Task<List<ContactDTO>> ListerContact(CriteresContact model)
    {
        // ListerContact and RechercherContact post the same criteria to the same path.
        return await Post<CriteresContact, List<ContactDTO>>($"{"/api/Contact/RechercherContact"}", model);
    }

    public async Task<List<ContactDTO>> RechercherContact(CriteresContact model)
    {
        return await Post<CriteresContact, List<ContactDTO>>($"{"/api/Contact/RechercherContact"}", model);
    }

    public async Task<int> RechercherContactTotalResult(CriteresContact model)
    {
        // Posts the same criteria as the search but reads back a single int, the total for the
        // criteria rather than one page of contacts.
        return await Post<CriteresContact, int>($"{"/api/Contact/RechercherContactTotalResult"}", model);
    }


    public async Task<Contact> Extract(CriteresContactExtraction criteresContactExtration)
    {
        return await Post<CriteresContactExtraction, Contact>($"{"/api/Contact/Extract"}", criteresContactExtration);
    }

    public async Task<Contact> CancelExtract(CriteresContactExtraction criteresContactExtration)
    {
        return await Post<CriteresContactExtraction, Contact>($"{"/api/Contact/CancelExtract"}", criteresContactExtration);
    }

    public async Task<Contact> Synchronize(CriteresContactSynchro CriteresContactSynchro)
    {
        return await Post<CriteresContactSynchro, Contact>($"{"/api/Contact/Synchronize"}", CriteresContactSynchro);
    }

    public async Task<eErreurSuppression> Supprimer(CriteresContactSuppression CriteresContactSuppression)
    {
        // Deletion is a post here and returns an eErreurSuppression code rather than the contact.
        return await Post<CriteresContactSuppression, eErreurSuppression>($"{"/api/Contact/Supprimer"}", CriteresContactSuppression);
    }

    public async Task<Contact> GetContact(Guid ContactId)
    {
        return await Get<Contact>($"{"/api/Contact/GetContact"}/{ContactId}");
    }

    public async Task<List<Contact>> GetOTs()
    {
        // The path keeps a trailing slash and takes no id or criteria.
        return await Get<List<Contact>>($"{"/api/Contact/GetOfficesDeTourisme/"}");
    }

    public async Task<Contact> Enregistrer(Contact oContact)
    {
        return await Post<Contact, Contact>($"{"/api/Contact/Enregistrer"}", oContact);
    }

}
