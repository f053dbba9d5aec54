/*
 * Runs the Facture list screen. Text search fields bound to the view are turned into a
 * CriteresFacture and passed to ApiFacturationManager.GetList, and each returned FactureListDTO is
 * wrapped in a FactureListItem placed in ListeFactures. Initialize must run before any search or
 * export, because it creates both managers and the table that maps each eTypeFactureGraphePivot to
 * an export method. The export commands check and parse the date strings themselves, build a
 * CriteresExport and dispatch it through that table. Each FactureListItem holds its parent and the
 * shared manager, so a deletion reuses the manager and then reruns the parent's search to refresh
 * the list.
 */
using System.Collections.Generic;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using System.Collections.ObjectModel;
using Acr.UserDialogs;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
    public class ElementListeProprietaires
    {
        public System.Guid ContID { get; set; }

        public string Libelle { get; set; }
    }

    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.LesFacturesView")]
    public class LesFacturesViewModel : BaseViewModel<Facture>
    {
        public bool PeutExporter => ResultatVisible;
        public const string CHAMP_OBLIGATOIRE_EXPORT = "champ obligatoire pour l'export";
        /// <summary>
        /// Each status tuple pairs a label with the bool? filter value; MoteurFactureRegle reads
        /// from this same application-wide list.
        /// </summary>
        public List<System.Tuple<string, bool?>> LesStatuts => ApplicationViewModel.Instance.LesStatutsFacture;

        public override async Task Initialize()
        {
            // The managers are created here and not in the constructor, so searching or exporting
            // before Initialize hits null references.
            _ApiFacturationManager = new ApiFacturationManager();
            ExportManager = new ApiExportManager();

            // The export commands look up the Factures and Visites keys here, so a key missing
            // from this table would throw KeyNotFoundException.
            MethodesExportFactures = new Dictionary<eTypeFactureGraphePivot, Func<CriteresExport, Task>>
            {
                {eTypeFactureGraphePivot.Factures, ExportManager.ExportFactures},
                {eTypeFactureGraphePivot.Visites, ExportManager.ExportFacturesVisites}
            };
            // The list starts empty, so the view can bind to it before the first search.
            this.ListeFactures = new ObservableCollection<FactureListItem>();
        }

        public bool _ResultatVisible;

		public bool ResultatVisible
        {
            get => _ResultatVisible;
            set
            {
                // The setters compare with the current value first, so PropertyChanged fires only
                // on a real change; the same pattern repeats for each search field.
                if (this.ResultatVisible != value)
                {
                    _ResultatVisible = value;
                    RaisePropertyChanged(() => this.ResultatVisible);
                }
            }
        }

		public string _MoteurNumero;

		public string MoteurNumero
        {
            get => _MoteurNumero;
            set
            {
                if (this.MoteurNumero != value)
                {
                    _MoteurNumero = value;
                    RaisePropertyChanged(() => this.MoteurNumero);
                }
            }
        }

		public string _MoteurClient;

		public string MoteurClient
        {
            get => _MoteurClient;
            set
            {
                if (this.MoteurClient != value)
                {
                    _MoteurClient = value;
                    RaisePropertyChanged(() => this.MoteurClient);
                }
            }
        }

        private string _MoteurFactureDu;

		public string MoteurFactureDu
        {
            get => _MoteurFactureDu;
            set
            {
                if (this.MoteurFactureDu != value)
                {
                    _MoteurFactureDu = value;
                    RaisePropertyChanged(() => this.MoteurFactureDu);
                }
            }
        }

		public string _MoteurFactureAu;

		public string MoteurFactureAu
        {
            get => _MoteurFactureAu;
            set
            {
                if (this.MoteurFactureAu != value)
                {
                    _MoteurFactureAu = value;
                    RaisePropertyChanged(() => this.MoteurFactureAu);
                }
            }
        }

        /// <summary>
        /// Unlike the search fields, this is a plain auto-property and raises no PropertyChanged
        /// when set.
        /// </summary>
        public bool ModeExportFacturesVisites
        {
            get;
            set;
        }

        private string _MoteurVisiteDu;

		public string MoteurVisiteDu
        {
            get => _MoteurVisiteDu;
            set
            {
                if (this.MoteurVisiteDu != value)
                {
                    _MoteurVisiteDu = value;
                    RaisePropertyChanged(() => this.MoteurVisiteDu);
                }
            }
        }

        private string _MoteurVisiteAu;

		public string MoteurVisiteAu
        {
            get => _MoteurVisiteAu;
            set
            {
                if (this.MoteurVisiteAu != value)
                {
                    _MoteurVisiteAu = value;
                    RaisePropertyChanged(() => this.MoteurVisiteAu);
                }
            }
        }

        /// <summary>
        /// Only the bool? part of the selected status is stored; the tuple is looked up again in
        /// LesStatutsFacture on each read.
        /// </summary>
        private bool? _MoteurFactureRegle;

		public System.Tuple<string, bool?> MoteurFactureRegle
        {
            get
            {
                // With a stored value, the first status whose Item2 matches is returned, or null
                // if none matches. With no stored value, the list's first entry is returned, so a
                // cleared filter shows that entry.
                if (_MoteurFactureRegle != null)
                    return  ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault(x => x.Item2 == _MoteurFactureRegle);
                else
                    return ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault();
            }
            set
            {
                // Tuple has no == or != overload, so this compares references with the list entry
                // the getter returns; assigning null stores null.
                if (this.MoteurFactureRegle != value)
                {
                    _MoteurFactureRegle = value?.Item2;
                    RaisePropertyChanged(() => this.MoteurFactureRegle);
                }
            }
        }
        private Dictionary<eTypeFactureGraphePivot, Func<CriteresExport, Task>> MethodesExportFactures { get; set; }

        private IExportManager ExportManager;
        private ApiFacturationManager _ApiFacturationManager;
        private ObservableCollection<FactureListItem> _ListeFactures;

        /// <summary>
        /// The default invoice range is the last month in current-culture short dates. Example: run
        /// on 15 March, it gives 15 February to 15 March. The fields are set directly, so no
        /// notification is raised.
        /// </summary>
        public LesFacturesViewModel()
        {
            this._MoteurFactureDu = DateTime.Now.AddMonths(-1).ToShortDateString();
            this._MoteurFactureAu = DateTime.Now.ToShortDateString();
        }

        /// <summary>
        /// Each read of a command property builds a new MvxCommand instance.
        /// </summary>
        public IMvxCommand ViderCritereCommand => new MvxCommand(ViderCritere);

        public IMvxCommand ClickSearchButtonCommand => new MvxCommand(ClickSearchButton);

        /// <summary>
        /// Restores the constructor's date defaults and clears the visit range; the null status
        /// makes MoteurFactureRegle read back as the first status.
        /// </summary>
        private void ViderCritere()
        {
            MoteurClient = "";
            MoteurFactureDu = DateTime.Now.AddMonths(-1).ToShortDateString();
            MoteurFactureAu = DateTime.Now.ToShortDateString();
            MoteurFactureRegle = null;
            MoteurNumero = "";
            MoteurVisiteAu = null;
            MoteurVisiteDu = null;
        }

        public void ClickSearchButton()
        {
            // The returned Task is not awaited, so this returns before the search completes and
            // ListeFactures is replaced later.
            VerifierInfos();
        }

        /// <summary>
        /// With the default flag the search always runs. With true, it runs only when both visit
        /// dates are non-empty; otherwise the current list stays.
        /// </summary>
        private async Task VerifierInfos(bool pourExportFacturesVisites = false)
        {
            if (!pourExportFacturesVisites || (!string.IsNullOrEmpty(MoteurVisiteDu) && !string.IsNullOrEmpty(MoteurVisiteAu)))
            {
                var result = await _ApiFacturationManager.GetList(GetCritereFacture());

                // Rows fill a fresh collection that then replaces ListeFactures, so the view gets
                // one property change rather than one collection event per row.
                ObservableCollection<FactureListItem> listTmp = new ObservableCollection<FactureListItem>();

                // Each row gets this view model and the shared manager, which it needs in order to
                // delete itself and trigger a refresh.
                result.ForEach(x => listTmp.Add(new FactureListItem(this, x, _ApiFacturationManager)));

                ListeFactures = listTmp;
            }
        }

        private void OnRechercherSuite()
        {

        }

        /// <summary>
        /// Each date string that DateTime.TryParse accepts in the current culture becomes a value;
        /// an empty, null or malformed string becomes a null criterion.
        /// </summary>
        public CriteresFacture GetCritereFacture()
        {
            DateTime? factureAu = null;
            DateTime? factureDu = null;
            DateTime? visiteAu = null;
            DateTime? visiteDu = null;

            if (DateTime.TryParse(MoteurFactureAu, out var factureAuTemp))
                factureAu = factureAuTemp;
            if (DateTime.TryParse(MoteurFactureDu, out var factureDuTemp))
                factureDu = factureDuTemp;
            if (DateTime.TryParse(MoteurVisiteAu, out var visiteAuTemp))
                visiteAu = visiteAuTemp;
            if (DateTime.TryParse(MoteurVisiteDu, out var visiteDuTemp))
                visiteDu = visiteDuTemp;

            // The raw _MoteurFactureRegle is passed rather than the getter, so an unset status
            // goes out as null. Both organisme IDs come from Session.OrganismeID.
            return new CriteresFacture
            {
                CritereClient = MoteurClient,
                CritereFactureAu = factureAu,
                CritereFactureDu = factureDu,
                CritereFactureRegle = _MoteurFactureRegle,
                CritereNumero = MoteurNumero,
                CritereVisiteAu = visiteAu,
                CritereVisiteDu = visiteDu,
                OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
                OrganismeIDVisite = ApplicationViewModel.Instance.Session.OrganismeID
            };
        }

        /// <summary>
        /// The setter compares references, so assigning the same collection instance again raises
        /// nothing.
        /// </summary>
        public ObservableCollection<FactureListItem> ListeFactures
        {
            get { return _ListeFactures; }
            set
            {
                if (_ListeFactures != value)
                {
                    _ListeFactures = value;
                    RaisePropertyChanged(() => ListeFactures);
                }
            }
        }



        public IMvxCommand Ajouter => new MvxCommand(async () => { await onAjouter(); });

        private async Task onAjouter()
        {
            // The new FactureDTO is dated now and takes its OrganismeID from Session.User, not
            // from the Session.OrganismeID that the searches use.
            await ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(new FactureDTO()
            {
                FactDate = DateTime.Now,
                OrganismeID = ApplicationViewModel.Instance.Session.User.OrganismeID,
            });
        }

        public IMvxCommand Exporter => new MvxCommand(OnExportFacture);

        public async void OnExportFacture()
        {
            // An empty string or the text of DateTime.MinValue counts as missing. Unparsable text
            // counts as incorrect. Either case shows a toast and exports nothing.
            if (string.IsNullOrEmpty(MoteurFactureAu) || string.IsNullOrEmpty(MoteurFactureDu) || MoteurFactureAu == DateTime.MinValue.ToString() || MoteurFactureDu == DateTime.MinValue.ToString())
            {
                UserDialogs.Instance.Toast(new ToastConfig("Date facture du/au obligatoire"));
                return;
            }
            else if (!DateTime.TryParse(MoteurFactureAu, out var dateFacturePar) || !DateTime.TryParse(MoteurFactureDu, out var dateFactureDu))
            {
                UserDialogs.Instance.Toast(new ToastConfig("Date facture du/au incorrecte"));
                return;
            }

            // The strings already validated above are parsed again here; the Du date becomes
            // DateDebut and the Au date becomes DateFin.
            DateTime.TryParse(MoteurFactureAu, out var result);
            DateTime.TryParse(MoteurFactureDu, out var result2);

            CriteresExport criteresExport = new CriteresExport
            {
                DateDebut = result2,
                DateFin = result,
                OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID
            };

            // This resolves to ExportManager.ExportFactures through the table built in Initialize.
            await MethodesExportFactures[eTypeFactureGraphePivot.Factures].Invoke(criteresExport);

        }

        public IMvxCommand ExporterFacturesVisites => new MvxCommand(OnExporterFacturesVisites);

        public async void OnExporterFacturesVisites()
        {
            // These are the same checks as in OnExportFacture, but here they apply to the visit
            // dates, which this export requires.
            if (string.IsNullOrEmpty(MoteurVisiteDu) || string.IsNullOrEmpty(MoteurVisiteAu) || MoteurVisiteDu == DateTime.MinValue.ToString() || MoteurVisiteAu == DateTime.MinValue.ToString())
            {
                UserDialogs.Instance.Toast(new ToastConfig("Date visite du/au obligatoire"));
                return;
            }
            else if (!DateTime.TryParse(MoteurVisiteDu, out DateTime dateDu) || !DateTime.TryParse(MoteurVisiteAu, out DateTime dateAu))
            {
                UserDialogs.Instance.Toast(new ToastConfig("Date visite du/au incorrecte"));
                return;
            }

            // The visit dates are known to parse. The invoice dates go through getDate, so an
            // empty or malformed invoice range is sent as null instead of blocking the export.
            CriteresExport criteresExport = new CriteresExport
            {
                DateDebut = getDate(MoteurVisiteDu),
                DateFin = getDate(MoteurVisiteAu),
                DateFactureDebut = getDate(MoteurFactureDu),
                DateFactureFin = getDate(MoteurFactureAu),
                OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID
            };

            // This resolves to ExportManager.ExportFacturesVisites.
            await MethodesExportFactures[eTypeFactureGraphePivot.Visites].Invoke(criteresExport);

        }

        /// <summary>
        /// Returns null whenever TryParse fails, which includes null and empty input.
        /// </summary>
        private DateTime? getDate(string sDate)
        {
            if (DateTime.TryParse(sDate, out var result))
                return result;
            return null;
        }
    }

    /// <summary>
    /// One row of ListeFactures: it shows FactureListDTO fields as display strings and carries the
    /// edit and delete rights and commands for that row.
    /// </summary>
    public class FactureListItem : BaseViewModel<Facture>
    {
        private FactureListDTO _FactureListDTO;
        private LesFacturesViewModel _parent;
        private ApiFacturationManager _apiFactureManager;

        public FactureListItem(LesFacturesViewModel parent, FactureListDTO factureListDto, ApiFacturationManager apiFactureManager)
        {
            _FactureListDTO = factureListDto;
            _apiFactureManager = apiFactureManager;
            _parent = parent;
        }

        public string FactDate
        {
            get
            {
                // Formatted as a short date in the current culture.
                return _FactureListDTO.FactDate.ToShortDateString();
            }
        }

        public string FactNumero
        {
            get
            {
                return _FactureListDTO.FactNumero;
            }
        }

        public string FactClient
        {
            get
            {
                return _FactureListDTO.FactClient;
            }
        }

        public string FactMontantTTC
        {
            get
            {
                // Formatted as currency in the current culture.
                return _FactureListDTO.FactMontantTTC.ToString("c");
            }
        }

        public bool EstModifiableHorsReglee
        {
            get
            {
                // A row with an empty FactureId is editable regardless of rights. Otherwise the
                // Facture must be unsettled (a null FactRegle counts as unsettled) and
                // EstRedacteur must be true.
                if (_FactureListDTO.FactureId == Guid.Empty)
                    return true;
                else
                    return (!(_FactureListDTO.FactRegle ?? false)) && ApplicationViewModel.Instance.EstRedacteur;
            }
        }

        public bool EstSupprimable
        {
            get
            {
                // Deletion needs an empty FactNumero, an unsettled FactRegle and EstRedacteur; any
                // row with a number returns false.
                if (string.IsNullOrEmpty(FactNumero))
                    if (!(_FactureListDTO.FactRegle ?? false))
                        return ApplicationViewModel.Instance.EstRedacteur;
                return false;
            }
        }

        public bool PasModifiableHorsReglee
        {
            get { return !EstModifiableHorsReglee; }
        }

        public IMvxCommand Modifier => new MvxCommand(async () => { await onModifier(); });

        private async Task onModifier()
        {
            // The DTO carries only this row's FactureId.
            await ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(new FactureDTO()
            {
                FactureID = this._FactureListDTO.FactureId
            });
        }

        public IMvxCommand Supprimer => new MvxCommand(() => { onSupprimer(); });

        private void onSupprimer()
        {
            // The deletion starts only from the confirm callback when the user accepts; declining
            // does nothing.
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = "Confirmez-vous la suppression de cette facture ?",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await OnSupprimerSuite();
                    }
                }
            });
        }

        private async Task OnSupprimerSuite()
        {
            ApplicationViewModel.Instance.BusyContent = "Suppression du contact...";
            try
            {
                await _apiFactureManager.Delete(this._FactureListDTO.FactureId);
            }
            catch (Exception)
            {
                // Any exception from Delete ends with this toast and is not rethrown.
                UserDialogs.Instance.Toast(new ToastConfig("Erreur lors de la suppression"));
            }
            finally
            {
                // The busy text is cleared whether or not the delete call throws.
                ApplicationViewModel.Instance.BusyContent = null;
                // The parent search reruns even after a failed delete, so ListeFactures is rebuilt
                // with fresh rows either way.
                _parent.ClickSearchButton();
            }
        }
    }
}
