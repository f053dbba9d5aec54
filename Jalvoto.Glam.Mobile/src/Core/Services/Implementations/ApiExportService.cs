/*
 * Starts server-side exports by building a URL and handing it to the MAUI browser API, so the file
 * is fetched by a browser rather than by the app's API client. The Export methods differ only in
 * their endpoint path. They share GenererUrlExport, which adds the session organisation and any
 * date filters as query parameters. Each task finishes once the browser is launched and returns no
 * export data.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class ApiExportService : ApiServiceImpl<Visite>
{
    /// <summary>
    /// The organisation id comes from the application session, not from the criteria, and is always
    /// the first query parameter, so each date parameter after it can start with an ampersand.
    /// </summary>
    private string GenererUrlExport(CriteresExport model, string baseUrlExport)
    {
        var urlAvecOrga = ExtensionGlam.UriCombine(ApplicationViewModel.Instance.Dns, baseUrlExport)
           + $"?OrganismeId={ApplicationViewModel.Instance.Session.OrganismeID}";

        // Each date bound is added only when set and is written as a four-digit year, two-digit
        // month and two-digit day joined by hyphens. With no bound set, the URL carries only
        // OrganismeId.
        var urlAvecDates = urlAvecOrga
           + (model.DateDebut == null ? string.Empty : "&DateDebut=" + model.DateDebut?.ToString("yyyy-MM-dd"))
           + (model.DateFin == null ? string.Empty : "&DateFin=" + model.DateFin?.ToString("yyyy-MM-dd"));

        //Pour le cas ou l'on une période pour la date de facture
        var urlAvecDatesFacture = urlAvecDates
           + (model.DateFactureDebut == null ? string.Empty : "&dateFactureDebut=" + model.DateFactureDebut?.ToString("yyyy-MM-dd"))
           + (model.DateFactureFin == null ? string.Empty : "&dateFactureFin=" + model.DateFactureFin?.ToString("yyyy-MM-dd"));

        // The returned URL may carry both the visit-date pair and the invoice-date pair; the
        // invoice keys start in lower case (dateFactureDebut, dateFactureFin).
        return urlAvecDatesFacture;
    }

    public async Task ExportPrestataires(CriteresExport model)
    {
        // SystemPreferred lets the platform choose its preferred browser, in-app or system, to
        // open the URL.
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportPrestataires"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }

    public async Task ExportEtablissements(CriteresExport model)
    {
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportEtablissements"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }

    public async Task ExportVisites(CriteresExport model)
    {
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportVisites"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }

    public async Task ExportStatistiquesVisitesTechnicien(CriteresExport model)
    {
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportStatistiquesVisitesTechnicien"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }

    public async Task ExportStatistiquesMeublesClasses(CriteresExport model)
    {
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportStatistiquesMeublesClasses"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }

    public async Task ExportStatistiquesChiffreDaffaire(CriteresExport model)
    {
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportStatistiquesChiffreDaffaire"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }

    public async Task ExportFacturesVisites(CriteresExport model)
    {
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportFacturesVisites"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }

    /// <summary>
    /// Export des factures avec filtres de période
    /// </summary>
    public async Task ExportFactures(CriteresExport model)
    {
        await Microsoft.Maui.ApplicationModel.Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportFactures"), Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
    }
}
