/*
 * Opens server-generated export files in the device browser through Xamarin.Essentials. Each
 * public method passes its export route to GenererUrlExport, which adds the session's organisation
 * and any date bounds as query parameters. The browser then fetches that URL on its own, outside
 * the shared API client.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Jalvoto.Glam.Mobile.Core.Extension.ExtensionGlam;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiExportService : ApiServiceImpl<Visite>
	{
		/// <summary>
		/// Builds an absolute URL from the server address and the route, and always adds
		/// OrganismeId. Each date bound that is not null is added as yyyy-MM-dd; a null bound adds
		/// nothing. The two invoice bounds use lower-case parameter names.
		/// </summary>
		private string GenererUrlExport(CriteresExport model, string baseUrlExport)
		{
			var url = ApplicationViewModel.Instance.Dns.UriCombine(baseUrlExport) + $@"?OrganismeId={ApplicationViewModel.Instance.Session.OrganismeID}";

			url += model.DateDebut == null ? string.Empty : $@"&DateDebut={model.DateDebut?.ToString("yyyy-MM-dd")}";
			url += model.DateFin == null ? string.Empty : $@"&DateFin={model.DateFin?.ToString("yyyy-MM-dd")}";
			url += model.DateFactureDebut == null ? string.Empty : $@"&dateFactureDebut={model.DateFactureDebut?.ToString("yyyy-MM-dd")}";
			url += model.DateFactureFin == null ? string.Empty : $@"&dateFactureFin={model.DateFactureFin?.ToString("yyyy-MM-dd")}";

			return url;
		}

		public async Task ExportPrestataires(CriteresExport model)
		{
			// Completes once the browser has been asked to open the URL, not once the export has
			// downloaded.
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportPrestataires"));
		}

		public async Task ExportEtablissements(CriteresExport model)
		{
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportEtablissements"));
		}

		public async Task ExportVisites(CriteresExport model)
		{
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportVisites"));
		}

		public async Task ExportStatistiquesVisitesTechnicien(CriteresExport model)
		{
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportStatistiquesVisitesTechnicien"));
		}

		public async Task ExportStatistiquesMeublesClasses(CriteresExport model)
		{
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportStatistiquesMeublesClasses"));
		}

		public async Task ExportStatistiquesChiffreDaffaire(CriteresExport model)
		{
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportStatistiquesChiffreDaffaire"));
		}

		public async Task ExportFacturesVisites(CriteresExport model)
		{
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportFacturesVisites"));
		}

		public async Task ExportFactures(CriteresExport model)
		{
			await Browser.OpenAsync(GenererUrlExport(model, "/api/Export/ExportFactures"));
		}
	}
}
