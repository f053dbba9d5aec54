/*
 * Backs the support page: links to the support page and FAQ, shows the current window size, and
 * clears the cache date before returning to identification. For a connected supervisor it builds a
 * list of server targets: three fixed entries plus one per adherent returned by an API call on a
 * separate client. Selecting a target switches the app's Dns and API base URL and sends the user
 * back to identification as disconnected. The adherent entries are added asynchronously after the
 * constructor returns and are announced by a property change.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Net;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Glam;
using Jalvoto.Glam.Mobile.Core.ViewModels.ListItems;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Models.Enums;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
	[Navigation("Jalvoto.Glam.Mobile.Forms.Pages.SupportView")]
	public class SupportViewModel : BaseViewModel<Identification>
	{
		private ApiClient _apiclient;
		/// <summary>
		/// Created on the first read and reused after that.
		/// </summary>
		public ApiClient APIGlam0Client
		{
			get
			{
				if (_apiclient == null)
				{
					_apiclient = new ApiClient("https://glam0.appli.example/", 120);
				}
				return _apiclient;
			}
		}

		List<UtilsateurActifDto> utilSupport;

		private List<SupportBox> _liste_Type;
		/// <summary>
		/// The setter raises no change notification; ArgSupport raises it explicitly after filling
		/// the list.
		/// </summary>
		public List<SupportBox> Liste_Type
		{
			get { return _liste_Type; }
			set
			{
				if (value != _liste_Type)
				{
					_liste_Type = value;
				}
			}
		}

		private SupportBox Type_selec;
		/// <summary>
		/// Goes through SetProperty only when the value differs.
		/// </summary>
		public SupportBox TypeSelected
		{
			get { return Type_selec; }
			set
			{
				if (Type_selec != value)
				{
					SetProperty(ref Type_selec, value);
				}
			}
		}

		bool _supportVisible;
		/// <summary>
		/// Raises no change notification and is set only in the constructor.
		/// </summary>
		public bool SupportVisible
		{
			get
			{
				return _supportVisible;
			}
			set
			{
				if (value != _supportVisible)
				{
					_supportVisible = value;
				}
			}

		}

		public string AppDataDirectory
		{
			get
			{
				return FileSystem.AppDataDirectory;
			}
		}

		public IMvxCommand NoteCommand => new MvxCommand(async () => await ApplicationViewModel.Instance.OuvrirPageSupport());

		public IMvxCommand QuestionFrequenteCommand => new MvxCommand(async () => await Launcher.TryOpenAsync("https://support.appli.example/faq.html"));

		public IMvxCommand ViderLeCacheCommand => new MvxCommand(async () => await ViderLeCache());

		/// <summary>
		/// Recomputed on each read; SizeApplicationChanged raises its notification.
		/// </summary>
		public string AppSize
		{
			get { return $"{DeviceHelper.Width} x {DeviceHelper.Height} px"; }
		}
		public override void SizeApplicationChanged()
		{
			RaisePropertyChanged(() => AppSize);

			base.SizeApplicationChanged();
		}
		public SupportViewModel()
		{
			// Non-supervisors and users who are not connected get no list and a hidden support
			// section.
			if (ApplicationViewModel.Instance.UtilisateurConnecte && ApplicationViewModel.Instance.Session.IsSuperviseur)
			{

				_liste_Type = new List<SupportBox>();
				SupportVisible = true;
				_liste_Type.Add(new SupportBox { Libelle = "www.glam.local/", Dns = "http://www.glam.local/", Version = null, UtilEmail = "GlamLocal" });
				_liste_Type.Add(new SupportBox { Libelle = "glam0.appli.example/", Dns = "https://glam0.appli.example/", Version = null, UtilEmail = "Glam0" });
				_liste_Type.Add(new SupportBox { Libelle = "glampprod.editeur.example/", Dns = "https://glampprod.editeur.example/", Version = null, UtilEmail = "GlamProd" });
				// Started without awaiting, so the constructor returns with only the three fixed
				// entries.
				ArgSupport();
			}
			else
			{
				SupportVisible = false;
			}
		}

		private async void ArgSupport()
		{
			string stockAdherent = "";
			utilSupport = new List<UtilsateurActifDto>();
			utilSupport = await APIGlam0Client.GetAsync<List<UtilsateurActifDto>>("/api/Utilisateur/ListUtilisateur/6tm");
			if (utilSupport != null)
			{
				// Skips only consecutive duplicates, so adherents A, A, B, A yield three entries
				// A, B, A; grouping depends on the order the API returns.
				for (int i = 0; i < utilSupport.Count; i++)
				{
					if (stockAdherent != utilSupport[i].Adherent)
					{
						// Builds the host and label from the lowercased adherent; the version and
						// email come from the first row of each run.
						_liste_Type.Add(new SupportBox { Libelle = "glam" + utilSupport[i].Adherent.ToLower() + ".appli.example", Dns = "https://glam" + utilSupport[i].Adherent.ToLower() + ".appli.example", Version = utilSupport[i].VersionApp, UtilEmail = utilSupport[i].UtilEmail });
						stockAdherent = utilSupport[i].Adherent;
					}
				}

				await RaisePropertyChanged(() => Liste_Type);
			}
		}

		private async Task ViderLeCache()
		{
			ApplicationViewModel.Instance.Settings.DateActualisationCache = null;
			ApplicationViewModel.Instance.SaveSettings();
			await ApplicationViewModel.Instance.NaviguerVersIdentification();
		}

		public IMvxCommand ConnexionSupp => new MvxCommand(() => OnConnexionSupp());

		public async void OnConnexionSupp()
		{
			// Without a selection the command does nothing.
			if (TypeSelected != null)
			{
				// Changes the Dns and API base URL first, then marks the user disconnected and
				// clears the cache date before returning to identification.
				ApplicationViewModel.Instance.Dns = TypeSelected.Dns;
				ApplicationViewModel.Instance.APIClient.SetBaseUrl(Dns.Trim());
				ApplicationViewModel.Instance.SeDeconnecterEstVisible = false;
				ApplicationViewModel.Instance.UtilisateurConnecte = false;
				ApplicationViewModel.Instance.Settings.DateActualisationCache = null;
				ApplicationViewModel.Instance.SaveSettings();
				await ApplicationViewModel.Instance.NaviguerVersIdentification();
			}
		}

		public class SupportBox
		{
			public string Libelle { get; set; }
			public string Dns { get; set; }
			public string Version { get; set; }
			public string UtilEmail { get; set; }
		}
	}
}
