/*
 * Backs the invoice search screen. Filter fields hold their criteria as strings, GetCritereFacture
 * parses them into a CriteresFacture, and VerifierInfos fetches matching invoices and replaces
 * ListeFactures with new FactureListItem rows. Initialize must run before any search or export,
 * because it creates the facturation manager, the export manager and the table that maps each
 * export type to its call. The two exports check their date strings and show a toast instead of
 * calling the export manager when the dates are missing or unreadable. Each row keeps a reference
 * to this view model, so a deletion can start a new search.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.LesFacturesView")]
    public class LesFacturesViewModel : BaseViewModel<Facture>
    {
        #region Filtre
        /// <summary>
        /// Like the other filter properties, the setter raises a change notification only when the
        /// value actually differs.
        /// </summary>
        public bool ResultatVisible { get => _ResultatVisible;
            set { 
                if (ResultatVisible != value) {
                    _ResultatVisible = value;
                    RaisePropertyChanged(() => this.ResultatVisible);
                }
            
            } }
        public bool _ResultatVisible;

        public string MoteurNumero
        {
            get => _MoteurNumero;
            set { 
                    if (MoteurNumero != value ) {
                    _MoteurNumero = value;
                    RaisePropertyChanged(() => this.MoteurNumero);
                    }
                }
        }
        public string _MoteurNumero;


        public string MoteurClient {
            get => _MoteurClient;
            set
            {
                if (MoteurClient != value)
                {
                    _MoteurClient = value;
                    RaisePropertyChanged(() => this.MoteurClient);
                }
            }
        }
        public string _MoteurClient;

        public string MoteurFactureDu
        {
            get => _MoteurFactureDu;
            set
            {
                if (MoteurFactureDu != value)
                {
                    _MoteurFactureDu = value;
                    RaisePropertyChanged(() => this.MoteurFactureDu);
                }
            }
        }
        private string _MoteurFactureDu;


        public string MoteurFactureAu
        {
            get => _MoteurFactureAu;
            set
            {
                if (MoteurFactureAu != value)
                {
                    _MoteurFactureAu = value;
                    RaisePropertyChanged(() => this.MoteurFactureAu);
                }
            }
        }
        public string _MoteurFactureAu;

        /// <summary>
        /// Export is allowed exactly when the results are visible.
        /// </summary>
        public bool PeutExporter { get => ResultatVisible; }


        public bool ModeExportFacturesVisites {  get; set; }

        public string MoteurVisiteDu { 
            get => _MoteurVisiteDu;
            set { 
                if (MoteurVisiteDu != value)
                {
                    _MoteurVisiteDu = value;
                    RaisePropertyChanged(() => this.MoteurVisiteDu);
                }
        
        } }
		string _MoteurVisiteDu;

		public string MoteurVisiteAu
		{
			get => _MoteurVisiteAu;
			set
			{

				if (MoteurVisiteAu != value)
				{
                    _MoteurVisiteAu = value;
					RaisePropertyChanged(() => this.MoteurVisiteAu);
				}

			}
		}


		string _MoteurVisiteAu;

        public List<Tuple<string, bool?>> LesStatuts => ApplicationViewModel.Instance.LesStatutsFacture;

		private bool? _MoteurFactureRegle;

		/// <summary>
		/// The getter maps the stored bool? back to the first tuple in LesStatutsFacture whose
		/// Item2 matches it. With nothing stored, it returns the list's first tuple. The setter
		/// keeps only Item2, so setting null or a tuple whose Item2 is null both store null.
		/// </summary>
		public Tuple<string, bool?> MoteurFactureRegle
		{
			get => _MoteurFactureRegle.HasValue ?
				ApplicationViewModel.Instance.LesStatutsFacture.Where(x => x.Item2 == _MoteurFactureRegle).FirstOrDefault() : ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault();
			set
			{
				if (MoteurFactureRegle != value) { _MoteurFactureRegle = value?.Item2;
					RaisePropertyChanged(() => this.MoteurFactureRegle); }
			}
		}
		#endregion

		#region Facture
		public const string CHAMP_OBLIGATOIRE_EXPORT = "champ obligatoire pour l'export";

		private IExportManager ExportManager;
        /// <summary>
        /// Stays null until Initialize fills it, so both export methods depend on Initialize having
        /// run.
        /// </summary>
        private Dictionary<eTypeFactureGraphePivot, Func<CriteresExport, Task>> MethodesExportFactures { get; set; }


		/// <summary>
		/// The default invoice range runs from one month ago to today, as short-date strings in the
		/// current culture. AddMonths clamps to the last valid day, so the 31st of a month
		/// following a 30-day month gives the 30th. The fields are set directly, so no
		/// notifications are raised during construction.
		/// </summary>
		public LesFacturesViewModel()
        {
			DateTime sDate = DateTime.Now;
			sDate = sDate.AddMonths(-1);
            this._MoteurFactureDu = sDate.ToShortDateString();


		     sDate = DateTime.Now;


			this._MoteurFactureAu = sDate.ToShortDateString();
		}

		public override async Task Initialize()
        {
            _ApiFacturationManager = new ApiFacturationManager();
            ExportManager = new ApiExportManager();
            // Construction de la gestion d'appel des exports factures
            MethodesExportFactures = new Dictionary<eTypeFactureGraphePivot, Func<CriteresExport, Task>>
			{
                { eTypeFactureGraphePivot.FactureExportVisite, ExportManager.ExportFacturesVisites },
				{ eTypeFactureGraphePivot.FactureExport, ExportManager.ExportFactures }
			};

            // Starting with an empty collection gives bound views a list before the first search.
            ListeFactures = new ObservableCollection<FactureListItem>();



        }

        private ApiFacturationManager _ApiFacturationManager;

        private ObservableCollection<FactureListItem> _ListeFactures;

        public IMvxCommand ViderCritereCommand => new MvxCommand(ViderCritere);


        public IMvxCommand ClickSearchButtonCommand => new MvxCommand(ClickSearchButton);

        /// <summary>
        /// Assigns through the properties so the view is notified. The invoice dates go back to the
        /// same one-month default. A null status makes MoteurFactureRegle's getter show the first
        /// status. The visit dates become null.
        /// </summary>
        private void ViderCritere()
        {
            MoteurClient = "";

			DateTime sDate = DateTime.Now;
			sDate = sDate.AddMonths(-1);
			this.MoteurFactureDu = sDate.ToShortDateString();


			sDate = DateTime.Now;


			this.MoteurFactureAu = sDate.ToShortDateString();

			this.MoteurFactureRegle = null;

            MoteurNumero = "";

			this.MoteurVisiteAu= null;

			this.MoteurVisiteDu= null;
		}


        /// <summary>
        /// The search runs fire-and-forget through SafeExecuteAsync, which handles an exception in
        /// it, and the list is replaced whenever the call completes.
        /// </summary>
        public void ClickSearchButton()
        {
           // The task is discarded, so callers such as a row's delete continue without waiting for
           // the new list.
           _ = SafeExecuteAsync(() => VerifierInfos(false), nameof(ClickSearchButton));


        }
		/// <summary>
		/// A null, empty or unparseable date string becomes a null criterion, because TryParse
		/// returns false for it. The status is sent as the raw stored value, so when nothing was
		/// chosen the filter is null rather than the first status the picker shows. Both organism
		/// ids come from the session.
		/// </summary>
		public CriteresFacture GetCritereFacture()
		{
			DateTime? dateFactureAu = null;
			DateTime? dateFactureDu = null;
			DateTime? dateVisiteAu = null;
			DateTime? dateVisiteDu = null;

            
            if (DateTime.TryParse(MoteurFactureAu, out DateTime dateTmpFactureAu))
            {
			dateFactureAu = dateTmpFactureAu;
            }

			if (DateTime.TryParse(MoteurFactureDu, out DateTime dateTmpFactureDu))
			{
				dateFactureDu = dateTmpFactureDu;
			}

			if (DateTime.TryParse(MoteurVisiteAu, out DateTime dateTmpVisiteAu))
			{
				dateVisiteAu = dateTmpVisiteAu;
			}

			if (DateTime.TryParse(MoteurVisiteDu, out DateTime dateTmpVisiteDu))
			{
				dateVisiteDu = dateTmpVisiteDu ;
			}

			return
			new CriteresFacture
			{ CritereClient = MoteurClient, 
                CritereFactureAu = dateFactureAu,
            CritereFactureDu = dateFactureDu,
            CritereFactureRegle = _MoteurFactureRegle,
				CritereNumero = MoteurNumero,

                CritereVisiteAu = dateVisiteAu,
                CritereVisiteDu = dateVisiteDu,
			OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
			OrganismeIDVisite= ApplicationViewModel.Instance.Session.OrganismeID,
		};
            
        }

        /// <summary>
        /// With pourExportFacturesVisites false, as ClickSearchButton passes, the check always
        /// passes. With true, both visit dates must be non-empty.
        /// </summary>
        private async Task VerifierInfos(bool pourExportFacturesVisites)
        {
          
                if ((!pourExportFacturesVisites) || (!string.IsNullOrEmpty(MoteurVisiteDu) && !string.IsNullOrEmpty(MoteurVisiteAu)))
                {
                    List<FactureListDTO> liste = await _ApiFacturationManager.GetList(GetCritereFacture());

                // The results are built into a separate collection and assigned once, so the view
                // gets a single change notification instead of one per row.
                ObservableCollection<FactureListItem> listTmp
                        = new ObservableCollection<FactureListItem>();


                    liste.ForEach(x =>
                    {
                        // Every row shares this view model and the same manager instance.
                        listTmp.Add(new FactureListItem(this,x, _ApiFacturationManager));
                    });

                    ListeFactures = listTmp;
                }
		}
        private void OnRechercherSuite()
        {
            
        }
        public ObservableCollection<FactureListItem> ListeFactures
        {
            get
            {
                return this._ListeFactures;
            }
            set
            {
                if(this._ListeFactures != value)
                {
                    this._ListeFactures = value;
                    RaisePropertyChanged(() => ListeFactures);
                }
            }
        }
		#endregion

		public IMvxCommand Ajouter
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SafeExecuteAsync(async () =>
                    {
                        await onAjouter();
                    }, nameof(Ajouter));
                });
            }
        }

        private async Task onAjouter()
        {
            FactureDTO facture = new FactureDTO() { FactDate = DateTime.Now, OrganismeID = ApplicationViewModel.Instance.Session.User.OrganismeID };


            await ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(facture);
           
        }

        public IMvxCommand Exporter => new MvxAsyncCommand(() => OnExportFactureAsync());

		public Task OnExportFactureAsync()
		{
            return SafeExecuteAsync(async () =>
            {
                // An empty string, or one equal to DateTime.MinValue's default text, counts as
                // missing.
                if (string.IsNullOrEmpty(MoteurFactureAu) || string.IsNullOrEmpty(MoteurFactureDu) || MoteurFactureAu == DateTime.MinValue.ToString() || MoteurFactureDu == DateTime.MinValue.ToString())
                {
                    UserDialogsExtensions.Toast("Date facture du/au obligatoire", UserDialogsExtensions.eToastType.Information);
					return;
				}

                // Both strings must also parse; the second parse below cannot fail at this point
                // and only recovers the values.
                if (!DateTime.TryParse(MoteurFactureAu, out var _) || !DateTime.TryParse(MoteurFactureDu, out var _))
				{
					UserDialogsExtensions.Toast("Date facture du/au incorrecte", UserDialogsExtensions.eToastType.Information);
					return;
				}
				DateTime.TryParse(MoteurFactureAu, out var dateFactureAu);
				DateTime.TryParse(MoteurFactureDu, out var dateFactureDu);
				// Invoice dates map to DateDebut and DateFin: "du" is the start and "au" the end.
				CriteresExport criteresExport = new CriteresExport
				{
					DateDebut = dateFactureDu,
					DateFin = dateFactureAu,
					OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
				};
				
                // Export goes through the table built in Initialize rather than calling the
                // manager directly.
                await MethodesExportFactures[eTypeFactureGraphePivot.FactureExport](criteresExport);
			}, nameof(OnExportFactureAsync));
		}

		public IMvxCommand ExporterFacturesVisites => new MvxAsyncCommand(() => OnExporterFacturesVisitesAsync());

		public Task OnExporterFacturesVisitesAsync()
		{
			return SafeExecuteAsync(async () =>
			{
				// Same missing-date rule as the invoice export, applied to the visit dates.
				if (string.IsNullOrEmpty(MoteurVisiteDu) || string.IsNullOrEmpty(MoteurVisiteAu) || MoteurVisiteDu==DateTime.MinValue.ToString() || MoteurVisiteAu== DateTime.MinValue.ToString())
				{
					UserDialogsExtensions.Toast("Date visite du/au obligatoire", UserDialogsExtensions.eToastType.Information);
					return;
				}

                if (!DateTime.TryParse(MoteurVisiteDu, out var _) || !DateTime.TryParse(MoteurVisiteAu, out var _))
                {
                    UserDialogsExtensions.Toast("Date visite du/au incorrecte", UserDialogsExtensions.eToastType.Information);
                    return;
                }

                // The visit dates form the main range. The invoice dates are passed through
                // getDate, so an unreadable invoice date becomes null instead of blocking the
                // export.
                CriteresExport criteresExport = new CriteresExport
                {
                    DateDebut = getDate(MoteurVisiteDu),
                    DateFin = getDate(MoteurVisiteAu),
                    DateFactureDebut = getDate(MoteurFactureDu),
                    DateFactureFin = getDate(MoteurFactureAu),
                    OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
                };
				
                await MethodesExportFactures[eTypeFactureGraphePivot.FactureExportVisite](criteresExport);
			}, nameof(OnExporterFacturesVisitesAsync));
		}

		/// <summary>
		/// Returns null when the text does not parse, so an empty or null string gives null.
		/// </summary>
		private DateTime? getDate(string sDate)
		{
			if (DateTime.TryParse(sDate, out var date))
			{
				return date;
			}
            return null;
		}
	}
}
