/*
 * Drives the statistics screen: the user picks a statistic type and a start and end date,
 * statistics are fetched from the API for the current organism and grouped into rows, and the
 * selected type can be exported through its own export method. Changing the type or a date after
 * it already had a value runs GenererStats again, while the first assignment only stores it.
 * Results flow from OnGenererStats into DonneesStats, which hands them to a view callback, and
 * into ListStatistique, whose setter raises notifications for the six Data series. Each Data
 * property rebuilds a month/value list from one category column of DonneesStats. The three
 * visibility flags combine the selected type with ElementEnCreation.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Stats;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Models.Helpers;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Helpers;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesStatistiques.LesStatistiquesView")]
    public class LesStatistiquesViewModel : BaseViewModel<Statistique>
    {
        /// <summary>
        /// Created in the constructor and used only through the delegates stored in MethodesExport.
        /// </summary>
        private IExportManager ExportManager;

        public bool ElementCreate = false;

        private readonly ApiStatsManager apiStatsManager;

        /// <summary>
        /// Holds the raw API result of the last generation; it is emptied at the start of each
        /// OnGenererStats.
        /// </summary>
        private List<StatsDto> statS;
        #region Declaration des DTO
        /// <summary>
        /// Set to true by OnGenererStats, which happens before its criteria check. Until then, the
        /// three visibility flags stay false whatever type is selected.
        /// </summary>
        private bool ElementEnCreation = false;

        private List<ElementListeStatistiques> _donneesStats;

        /// <summary>
        /// Callback supplied by the view and invoked with each new DonneesStats value so the view
        /// can redraw its table.
        /// </summary>
        private Action<List<ElementListeStatistiques>> _actionvueMiseAJourTableau;

        /// <summary>
        /// Mapping of Enum statistic types to their corresponding export methods
        /// </summary>
        private Dictionary<eTypeStatistiqueGraphePivot, Func<CriteresExport, Task>> MethodesExport { get; set; }
        #endregion

        #region Les différents data
        private List<Statistique> _data = new List<Statistique>();
        /// <summary>
        /// Recomputed on every read from DonneesStats, pairing each row's Mois with its Cate1
        /// value. It returns null before any statistics exist. The stored field only keeps the last
        /// computed list, so a value given to the setter is replaced on the next read. Example:
        /// rows (Jan, Cate1 3) and (Feb, Cate1 5) give [(Jan, 3), (Feb, 5)].
        /// </summary>
        public List<Statistique> Data
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data = new List<Statistique>();
                    for (int i = 0; i < DonneesStats.Count; i++)
                    {
                        _data.Add(new Statistique { Mois = DonneesStats[i].Mois, Avis = DonneesStats[i].Cate1 });
                    }
                    return _data;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_data != value)
                {
                    SetProperty(ref _data, value);
                    RaisePropertyChanged(() => Data);
                }
            }
        }

        private List<Statistique> _data2 = new List<Statistique>();
        /// <summary>
        /// Same construction as Data, taking each row's Cate2 value.
        /// </summary>
        public List<Statistique> Data2
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data2 = new List<Statistique>();
                    for (int i = 0; i < DonneesStats.Count; i++)
                    {
                        _data2.Add(new Statistique { Mois = DonneesStats[i].Mois, Avis = DonneesStats[i].Cate2 });
                    }
                    return _data2;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_data2 != value)
                {
                    SetProperty(ref _data2, value);
                    RaisePropertyChanged(() => Data2);
                }
            }
        }

        private List<Statistique> _data3 = new List<Statistique>();
        /// <summary>
        /// Same construction as Data, taking each row's Cate3 value.
        /// </summary>
        public List<Statistique> Data3
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data3 = new List<Statistique>();
                    for (int i = 0; i < DonneesStats.Count; i++)
                    {
                        _data3.Add(new Statistique { Mois = DonneesStats[i].Mois, Avis = DonneesStats[i].Cate3 });
                    }
                    return _data3;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_data3 != value)
                {
                    SetProperty(ref _data3, value);
                    RaisePropertyChanged(() => Data3);
                }
            }
        }

        private List<Statistique> _data4 = new List<Statistique>();
        /// <summary>
        /// Same construction as Data, taking each row's Cate4 value.
        /// </summary>
        public List<Statistique> Data4
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data4 = new List<Statistique>();
                    for (int i = 0; i < DonneesStats.Count; i++)
                    {
                        _data4.Add(new Statistique { Mois = DonneesStats[i].Mois, Avis = DonneesStats[i].Cate4 });
                    }
                    return _data4;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_data4 != value)
                {
                    SetProperty(ref _data4, value);
                    RaisePropertyChanged(() => Data4);
                }
            }
        }

        private List<Statistique> _data5 = new List<Statistique>();
        /// <summary>
        /// Same construction as Data, taking each row's Cate5 value.
        /// </summary>
        public List<Statistique> Data5
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data5 = new List<Statistique>();
                    for (int i = 0; i < DonneesStats.Count; i++)
                    {
                        _data5.Add(new Statistique { Mois = DonneesStats[i].Mois, Avis = DonneesStats[i].Cate5 });
                    }
                    return _data5;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_data5 != value)
                {
                    SetProperty(ref _data5, value);
                    RaisePropertyChanged(() => Data5);
                }
            }
        }

        private List<Statistique> _data6 = new List<Statistique>();
        /// <summary>
        /// Same construction as Data, over the column named in the loop below.
        /// </summary>
        public List<Statistique> Data6
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data6 = new List<Statistique>();
                    for (int i = 0; i < DonneesStats.Count; i++)
                    {
                        // Reads CateAvis, the sixth category column (Avis Def.).
                        _data6.Add(new Statistique { Mois = DonneesStats[i].Mois, Avis = DonneesStats[i].CateAvis });
                    }
                    return _data6;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_data6 != value)
                {
                    SetProperty(ref _data6, value);
                    RaisePropertyChanged(() => Data6);
                }
            }
        }
        #endregion

        public LesStatistiquesViewModel()
        {
            this.apiStatsManager = new ApiStatsManager();
            ExportManager = new ApiExportManager();
            ElementCreate = false;
            ElementEnCreation = false;

            // Only these three types have an export method, and OnExportStats checks this
            // dictionary before invoking one. The delegates are bound to the ExportManager
            // instance created just above, so that field must be assigned first.
            MethodesExport = new Dictionary<eTypeStatistiqueGraphePivot, Func<CriteresExport, Task>>
        {
            { eTypeStatistiqueGraphePivot.VisitesParTechnicien,ExportManager.ExportStatistiquesVisitesTechnicien},
            {eTypeStatistiqueGraphePivot.MeublesClasses,ExportManager.ExportStatistiquesMeublesClasses},
            {eTypeStatistiqueGraphePivot.CA,ExportManager.ExportStatistiquesChiffreDaffaire}
        };
        }

        /// <summary>
        /// Each of the three flags is true only when its type is selected and a generation has been
        /// started, so at most one of them is true at a time.
        /// </summary>
        public bool ElementChiffreDaffaire
        {
            get
            {
                return TypeSelected != null && TypeSelected.Value == eTypeStatistiqueGraphePivot.CA && ElementEnCreation;
            }
        }
        public bool ElementVisiteVisible
        {
            get
            {
                return TypeSelected != null && TypeSelected.Value == eTypeStatistiqueGraphePivot.VisitesParTechnicien && ElementEnCreation;
            }
        }

        public bool ElementMeubleVisible
        {
            get
            {
                return TypeSelected != null && TypeSelected.Value == eTypeStatistiqueGraphePivot.MeublesClasses && ElementEnCreation;
            }
        }

        public List<ElementListeStatistiques> DonneesStats
        {
            get
            {
                return _donneesStats;
            }
            set
            {
                if (_donneesStats != value)
                {
                    SetProperty(ref _donneesStats, value);
                    // The view callback is invoked without a null check, so the view has to set
                    // ActionvueMiseAJourTableau before statistics are generated.
                    ActionvueMiseAJourTableau(value);
                }
            }
        }

        public Action<List<ElementListeStatistiques>> ActionvueMiseAJourTableau
        {
            get
            {
                return _actionvueMiseAJourTableau;
            }
            set
            {
                if (_actionvueMiseAJourTableau != value)
                {
                    SetProperty(ref _actionvueMiseAJourTableau, value);
                }
            }
        }

        private string _DateDebut;
        [Filter("DateDebut", OperateurFilter.Equal)]
        public string DateDebut
        {
            get
            {
                return _DateDebut;
            }
            // Only a change made after a first value triggers generation. The first assignment,
            // done by Initialize, just stores the date and refreshes the flags, and assigning the
            // same date does nothing.
            set
            {
                // The setter is not on a UI dialog path: generation is started through the
                // GenererStats command, which reports any exception it throws.
                if (_DateDebut != value && _DateDebut != null)
                {
                    SetProperty(ref _DateDebut, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                    GenererStats.Execute();
                }
                else if (_DateDebut != value)
                {
                    SetProperty(ref _DateDebut, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                }
            }
        }

        private string _DateFin;
        [Filter("DateFin", OperateurFilter.Equal)]
        public string DateFin
        {
            get
            {
                return _DateFin;
            }
            set
            {
                // Same rule as DateDebut: a change away from a non-null value regenerates the
                // statistics, while the first value is only stored.
                if (_DateFin != value && _DateFin != null)
                {
                    SetProperty(ref _DateFin, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                    GenererStats.Execute();
                }
                else if (_DateFin != value)
                {
                    SetProperty(ref _DateFin, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                }
            }
        }
        private List<Helpers.ComboBoxHelper.ElementListeStatistique> stock;
        /// <summary>
        /// Built once on the first read and kept in stock. Libelle is the text shown to the user,
        /// and Value is the enum sent to the API and used as the export key.
        /// </summary>
        public List<Helpers.ComboBoxHelper.ElementListeStatistique> Liste_Type
        {
            get
            {
                //Liste des type avec le label ainsi que la valeur
                if (stock == null)
                {
                    stock = new List<Helpers.ComboBoxHelper.ElementListeStatistique>
                    {
                        new Helpers.ComboBoxHelper.ElementListeStatistique{Libelle = "Meublés classés",Value = eTypeStatistiqueGraphePivot.MeublesClasses},
                        new Helpers.ComboBoxHelper.ElementListeStatistique{Libelle = "Visites par technicien",Value = eTypeStatistiqueGraphePivot.VisitesParTechnicien},
                        new Helpers.ComboBoxHelper.ElementListeStatistique{Libelle = "Chiffre d'affaires",Value = eTypeStatistiqueGraphePivot.CA,}
                    };
                }

                return stock;
            }
        }
        private Helpers.ComboBoxHelper.ElementListeStatistique Type_selec;
        public Helpers.ComboBoxHelper.ElementListeStatistique TypeSelected
        {
            get
            {
                return Type_selec;
            }
            set
            {
                // Same rule as the dates: the first type chosen only refreshes the visibility
                // flags. Statistics are generated from the next change onward, or when
                // GenererStats is run directly.
                if (Type_selec != value && Type_selec != null)
                {
                    SetProperty(ref Type_selec, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                    GenererStats.Execute();
                }
                else if (Type_selec != value)
                {
                    SetProperty(ref Type_selec, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                }

            }
        }

        private ObservableCollection<ElementListeStatistiques> _ListStatistique;

        public ObservableCollection<ElementListeStatistiques> ListStatistique
        {
            get
            {
                return _ListStatistique;
            }
            set
            {
                if (_ListStatistique != value)
                {
                    SetProperty(ref _ListStatistique, value);
                    // Besides the list itself, the six Data series are notified because they are
                    // derived from DonneesStats, which OnGenererStats assigns just before this
                    // list.
                    RaisePropertyChanged(() => ListStatistique);
                    RaisePropertyChanged(() => Data);
                    RaisePropertyChanged(() => Data2);
                    RaisePropertyChanged(() => Data3);
                    RaisePropertyChanged(() => Data4);
                    RaisePropertyChanged(() => Data5);
                    RaisePropertyChanged(() => Data6);
                }
            }
        }

        public override async Task Initialize()
        {

            await base.Initialize();
            // Dates are stored as text in the current culture's short date format ("d") and parsed
            // back with ToFrenchDate in GetCritereDto. Both fields are still null when these lines
            // run, so neither assignment triggers generation. The default range runs from one year
            // ago to today.
            DateDebut = DateTime.Today.AddYears(-1).ToString("d");
            DateFin = DateTime.Today.ToString("d");
        }

        /// <summary>
        /// Builds the API criteria from the two date strings, the current organism and, when one is
        /// chosen, the statistic type. Without a type, typeStat is left unset, which OnGenererStats
        /// detects.
        /// </summary>
        private CritereStatsDto GetCritereDto()
        {
            DateTime? dateDeb = DateDebut.ToFrenchDate();
            DateTime? dateEnd = DateFin.ToFrenchDate();
            CritereStatsDto critereDTO = new()
            {
                dateDebut = dateDeb,
                dateFin = dateEnd,
                organismeID = ApplicationViewModel.Instance.CurrentOrganismeID,
            };
            if (Type_selec != null)
            {

                critereDTO.typeStat = TypeSelected.Value;
            }

            return critereDTO;
        }
        /// <summary>
        /// A new command object is built on each read, so every setter calling Execute gets a fresh
        /// command wrapped in SafeExecuteAsync.
        /// </summary>
        public IMvxCommand GenererStats => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await OnGenererStats(), nameof(GenererStats)));
        public async Task OnGenererStats()
        {
            statS = new List<StatsDto>();
            UserDialogsExtensions.ShowLoading("Chargement");
            // This is set before the criteria check, so the matching visibility flag turns on even
            // when the request is then skipped.
            ElementEnCreation = true;
            RaisePropertyChanged(() => ElementVisiteVisible);
            RaisePropertyChanged(() => ElementMeubleVisible);
            RaisePropertyChanged(() => ElementChiffreDaffaire);
            var critereStatsDto = GetCritereDto();
            // When a date or the type is missing, the indicator is closed and the previous
            // DonneesStats and ListStatistique are kept.
            if (!critereStatsDto.dateFin.HasValue || !critereStatsDto.dateDebut.HasValue || !critereStatsDto.typeStat.HasValue)
            {
                await UserDialogsExtensions.EndingLoading();
                return;
            }
            try
            {
                statS = await apiStatsManager.GenererStatistiques(critereStatsDto);
                // The raw StatsDto list is grouped into rows by StatistiquesHelper. Assigning
                // DonneesStats calls the view callback, and then ListStatistique raises the
                // notifications for the Data series.
                DonneesStats = StatistiquesHelper.StatistiqueGroupe(statS);
                ListStatistique = new ObservableCollection<ElementListeStatistiques>(DonneesStats);
            }
            finally
            {
                // Being in finally, the indicator is closed even if the API call throws; the
                // exception still propagates out to SafeExecuteAsync.
                await UserDialogsExtensions.EndingLoading();
            }
        }

        #region Export commands
        public IMvxCommand ExportStats => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await OnExportStats(), nameof(ExportStats)));
        /// <summary>
        /// Needs a selected type that has an entry in MethodesExport, and shows an informational
        /// toast for each missing case. Otherwise it builds export criteria from the same dates and
        /// the current organism and runs the mapped method. Example: with CA selected,
        /// ExportStatistiquesChiffreDaffaire is invoked.
        /// </summary>
        public async Task OnExportStats()
        {
            if (TypeSelected is null)
            {
                UserDialogsExtensions.Toast("Le type de statistique n'est pas répondu", UserDialogsExtensions.eToastType.Information);
                return;
            }
            // All three types offered by Liste_Type have an entry, so this guard only stops a type
            // that did not come from that list.
            if (!MethodesExport.ContainsKey(TypeSelected.Value))
            {
                UserDialogsExtensions.Toast("Aucune méthode d'export n'est associé a cette statistique", UserDialogsExtensions.eToastType.Information);
                return;
            }

            // The statistic type is not part of these criteria; it only selects which export
            // delegate runs.
            CriteresExport criteresExport = new()
            {
                DateDebut = DateDebut.ToFrenchDate(),
                DateFin = DateFin.ToFrenchDate(),
                OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID
            };

            await MethodesExport[TypeSelected.Value].Invoke(criteresExport);
        }
        #endregion
    }
}
