/*
 * Builds statistics charts and exports for the current organisme over a date range and a chosen
 * statistic type. Changing a date, or switching the type after a first one was chosen, calls
 * OnGenererStats. That method builds criteria from those fields and fetches grouped statistics
 * from the API. It stores them in DonneesStats, which pushes them to the view through an action,
 * and in ListStatistique, which refreshes the six chart series Data to Data6, each rebuilt month
 * by month from one category. Export picks the method mapped to the selected type and sends it the
 * date range and organisme.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Stats;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Models.Helpers;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Acr.UserDialogs;
using MvvmCross.Commands;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesStatistiques.LesStatistiquesView")]
    public class LesStatistiquesViewModel : BaseViewModel<Statistique>
    {
        /// <summary>
        /// Created in the constructor before MethodesExport is filled, since the dictionary
        /// captures method groups bound to this instance.
        /// </summary>
        private IExportManager ExportManager;

        public bool ElementCreate = false;

        //variables
        private List<Statistique> _data = new List<Statistique>();
        /// <summary>
        /// Backing lists for Data2 to Data4; each getter replaces its list with a fresh one built
        /// from DonneesStats.
        /// </summary>
        private List<Statistique> _data2 = new List<Statistique>();
        private List<Statistique> _data3 = new List<Statistique>();
        private List<Statistique> _data4 = new List<Statistique>();

        private List<Statistique> _data5 = new List<Statistique>();
        private List<Statistique> _data6 = new List<Statistique>();

        /// <summary>
        /// Methode qui associe des méthodes à un export
        /// </summary>
        private Dictionary<eTypeStatistiqueGraphePivot, Func<CriteresExport, Task>> MethodesExport { get; set; }

        private readonly ApiStatsManager apiStatsManager = new ApiStatsManager();

        /// <summary>
        /// Holds the raw API result of the last generation; it is reset to an empty list at the
        /// start of each OnGenererStats call.
        /// </summary>
        private List<StatsDto> statS = new List<StatsDto>();

        public LesStatistiquesViewModel()
        {
            ElementCreate = false;
            ElementEnCreation = false;
            ExportManager = new ApiExportManager();

            // Only these three types have an export; OnExportStats checks ContainsKey, so any
            // other type shows a message instead of failing on the lookup.
            MethodesExport = new Dictionary<eTypeStatistiqueGraphePivot, Func<CriteresExport, Task>>
            {
                {eTypeStatistiqueGraphePivot.NombreIntervention, ExportManager.ExportStatistiquesVisitesTechnicien},
                {eTypeStatistiqueGraphePivot.ClassificationMeuble, ExportManager.ExportStatistiquesMeublesClasses},
                {eTypeStatistiqueGraphePivot.ChiffreAffaire, ExportManager.ExportStatistiquesChiffreDaffaire}
            };
        }

        public bool ElementChiffreDaffaire
        {
            get
            {
                // The three visibility flags stay false until OnGenererStats has run once and set
                // ElementEnCreation, and then show only the panel matching the selected type.
                return (TypeSelected != null &&
                        TypeSelected.Value == eTypeStatistiqueGraphePivot.ChiffreAffaire &&
                        ElementEnCreation);
            }
        }

        public bool ElementVisiteVisible
        {
            get
            {
                return (TypeSelected != null &&
                        TypeSelected.Value == eTypeStatistiqueGraphePivot.NombreIntervention &&
                        ElementEnCreation);
            }
        }

        public bool ElementMeubleVisible
        {
            get
            {
                return (TypeSelected != null &&
                        TypeSelected.Value == eTypeStatistiqueGraphePivot.ClassificationMeuble &&
                        ElementEnCreation);
            }
        }

        public List<ElementListeStatistiques> DonneesStats
        {
            get { return _donneesStats; }
            set
            {
                if (_donneesStats != value)
                {
                    this.SetProperty(ref _donneesStats, value);

                    // The view must assign ActionvueMiseAJourTableau before DonneesStats changes,
                    // because the action is invoked here without a null check; it receives the
                    // same list just stored.
                    ActionvueMiseAJourTableau(value);
                }
            }
        }

        public List<Statistique> Data
        {
            get
            {
                if (DonneesStats != null)
                {
                    // A new list is built on every read, pairing each row's Mois with its Cate1
                    // value; with three rows the series has three points in the same order. A null
                    // DonneesStats gives a null series.
                    _data = new List<Statistique>();

                    for (int i = 0; i < DonneesStats.Count; i++)
                    {
                        _data.Add(new Statistique {Mois = DonneesStats[i].Mois, Avis = DonneesStats[i].Cate1});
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
                    this.SetProperty(ref _data, value);
                    RaisePropertyChanged(() => Data);
                }
            }
        }

        /// <summary>
        /// Same rebuild as Data, but with each row's Cate2 value as Avis.
        /// </summary>
        public List<Statistique> Data2
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data2 = new List<Statistique>();

                    for (int a = 0; a < DonneesStats.Count; a++)
                    {
                        _data2.Add(new Statistique {Mois = DonneesStats[a].Mois, Avis = DonneesStats[a].Cate2});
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
                    this.SetProperty(ref _data2, value);
                    RaisePropertyChanged(() => Data2);
                }
            }
        }

        /// <summary>
        /// Same rebuild as Data, but with each row's Cate3 value as Avis.
        /// </summary>
        public List<Statistique> Data3
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data3 = new List<Statistique>();
                    for (int b = 0; b < DonneesStats.Count; b++)
                    {
                        _data3.Add(new Statistique {Mois = DonneesStats[b].Mois, Avis = DonneesStats[b].Cate3});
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
                    this.SetProperty(ref _data3, value);
                    RaisePropertyChanged(() => Data3);
                }
            }
        }

        /// <summary>
        /// Same rebuild as Data, but with each row's Cate4 value as Avis.
        /// </summary>
        public List<Statistique> Data4
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data4 = new List<Statistique>();
                    for (int c = 0; c < DonneesStats.Count; c++)
                    {
                        _data4.Add(new Statistique {Mois = DonneesStats[c].Mois, Avis = DonneesStats[c].Cate4});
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
                    this.SetProperty(ref _data4, value);
                    RaisePropertyChanged(() => Data4);
                }
            }
        }

        /// <summary>
        /// Same rebuild as Data, but with each row's Cate5 value as Avis.
        /// </summary>
        public List<Statistique> Data5
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data5 = new List<Statistique>();
                    for (int d = 0; d < DonneesStats.Count; d++)
                    {
                        _data5.Add(new Statistique {Mois = DonneesStats[d].Mois, Avis = DonneesStats[d].Cate5});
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
                    this.SetProperty(ref _data5, value);
                    RaisePropertyChanged(() => Data5);
                }
            }
        }

        /// <summary>
        /// Reads CateAvis, the sixth category (Avis Def.).
        /// </summary>
        public List<Statistique> Data6
        {
            get
            {
                if (DonneesStats != null)
                {
                    _data6 = new List<Statistique>();

                    for (int e = 0; e < DonneesStats.Count; e++)
                    {
                        _data6.Add(new Statistique {Mois = DonneesStats[e].Mois, Avis = DonneesStats[e].CateAvis});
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
                    this.SetProperty(ref _data6, value);
                    RaisePropertyChanged(() => Data6);
                }
            }
        }

        private Action<List<ElementListeStatistiques>> _actionvueMiseAJourTableau;
        private List<ElementListeStatistiques> _donneesStats;

        public Action<List<ElementListeStatistiques>> ActionvueMiseAJourTableau
        {
            get { return _actionvueMiseAJourTableau; }
            set
            {
                if (_actionvueMiseAJourTableau != value)
                {
                    this.SetProperty(ref _actionvueMiseAJourTableau, value);
                }
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The default range runs from one year before today to today, formatted with the
            // current culture's short date pattern. Both backing fields are still null here, so
            // these first assignments only store the values and do not generate statistics.
            var now = DateTime.Today;
            var currentDate = now.AddYears(-1);
            DateDebut = currentDate.ToString("d");
            currentDate = DateTime.Today;
            DateFin = currentDate.ToString("d");
        }

        private string _DateDebut;
        private string _DateFin;

        /// <summary>
        /// Set to true by the first OnGenererStats call and not reset here; it gates the three
        /// visibility flags.
        /// </summary>
        private bool ElementEnCreation;

        [Filter("DateDebut", OperateurFilter.Egal, true)]
        public string DateDebut
        {
            get { return _DateDebut; }
            set
            {
                // Only a change from an existing value regenerates the statistics; the first
                // value, set from null, just refreshes the visibility flags.
                if (_DateDebut != value && _DateDebut != null)
                {
                    this.SetProperty(ref _DateDebut, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                    OnGenererStats();
                }
                else if (_DateDebut != value)
                {
                    this.SetProperty(ref _DateDebut, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                }
            }
        }

        [Filter("DateFin", OperateurFilter.Egal, true)]
        public string DateFin
        {
            get { return _DateFin; }
            set
            {
                // Same rule as DateDebut: generation runs only when a non-null end date is
                // replaced.
                if (_DateFin != value && _DateFin != null)
                {
                    this.SetProperty(ref _DateFin, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                    OnGenererStats();
                }
                else if (_DateFin != value)
                {
                    this.SetProperty(ref _DateFin, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                }
            }
        }

        private List<ElementListeStatistique> stock;
        public List<ElementListeStatistique> Liste_Type
        {
            get
            {
                // Built once and cached, so every read returns the same three instances that the
                // picker and TypeSelected work with.
                if (this.stock == null)
                {
                    this.stock = new List<ElementListeStatistique>()
                    {
                        new ElementListeStatistique(){Libelle = "Meublés classés", Value = eTypeStatistiqueGraphePivot.ClassificationMeuble},
                        new ElementListeStatistique(){Libelle = "Visites par technicien", Value = eTypeStatistiqueGraphePivot.NombreIntervention},
                        new ElementListeStatistique(){Libelle = "Chiffre d'affaires", Value = eTypeStatistiqueGraphePivot.ChiffreAffaire}
                    };
                }

                return stock;
            }
        }
        private ElementListeStatistique Type_selec;

        public ElementListeStatistique TypeSelected
        {
            get { return Type_selec; }
            set
            {
                // Unlike the dates, the first type chosen from null does not generate statistics;
                // only switching from one type to another does, or the GenererStats command.
                if (Type_selec != value && Type_selec != null)
                {
                    this.SetProperty(ref Type_selec, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);

                    OnGenererStats();
                }
                else if (Type_selec != value)
                {
                    this.SetProperty(ref Type_selec, value);
                    RaisePropertyChanged(() => ElementVisiteVisible);
                    RaisePropertyChanged(() => ElementMeubleVisible);
                    RaisePropertyChanged(() => ElementChiffreDaffaire);
                }
            }
        }


        private ObservableCollection<ElementListeStatistiques> _ListStatistique;

        public ObservableCollection<ElementListeStatistiques> ListStatistique
        {
            get { return _ListStatistique; }
            set
            {
                if (_ListStatistique != value)
                {
                    // Raising Data to Data6 makes the chart series re-read and rebuild from
                    // DonneesStats, which OnGenererStats sets just before this property.
                    this.SetProperty(ref _ListStatistique, value);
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

        private CritereStatsDto GetCritereDto()
        {
            // The dates are passed on as ToFrenchDate returns them; OnGenererStats checks them for
            // null before calling the API.
            var dateDebut = DateDebut.ToFrenchDate();
            var dateFin = DateFin.ToFrenchDate();

            var critereStatsDto = new CritereStatsDto()
            {
                dateDebut = dateDebut,
                dateFin = dateFin,
                organismeID = ApplicationViewModel.Instance.CurrentOrganismeID
            };
            // With no type chosen, typeStat is left at its default, and OnGenererStats checks it
            // for null before calling the API.
            if (Type_selec != null)
            {
                critereStatsDto.typeStat = TypeSelected.Value;
            }

            return critereStatsDto;
        }

        public IMvxCommand GenererStats => new MvxCommand(OnGenererStats);

        public async void OnGenererStats()
        {
            statS = new List<StatsDto>();
            // A return inside the using block still disposes the loading dialog, so the dialog
            // closes when the criteria are incomplete.
            using (var loading = UserDialogs.Instance.Loading("Chargement des statistiques ...", null, null, true))
            {
                loading.Show();
                // ElementEnCreation is set and the flags are raised before the criteria check, so
                // the panel for the selected type shows even when no data is fetched.
                ElementEnCreation = true;
                RaisePropertyChanged(() => ElementVisiteVisible);
                RaisePropertyChanged(() => ElementMeubleVisible);
                RaisePropertyChanged(() => ElementChiffreDaffaire);
                var critereStat = GetCritereDto();
                // Generation needs both dates and a type; if any is missing, DonneesStats and
                // ListStatistique keep their previous values.
                if (critereStat.dateFin == null || critereStat.dateDebut == null || critereStat.typeStat == null)
                    return;
                statS = await apiStatsManager.GenererStatistiques(critereStat);

                // DonneesStats is set first because the change notifications raised by
                // ListStatistique make the Data series rebuild from it.
                DonneesStats = StatistiquesHelper.StatistiqueGroupe(statS);

                ListStatistique = new ObservableCollection<ElementListeStatistiques>(DonneesStats);
            }
        }

        public IMvxCommand ExportStats => new MvxCommand(OnExportStats);

        public async void OnExportStats()
        {
            // Export needs a type only to choose the method; the date range is not checked here.
            if (TypeSelected == null)
            {
                UserDialogsExtensions.Toast("Le type de statistique n'est pas répondu", UserDialogsExtensions.eToastType.Information);
                return;
            }

            if (!MethodesExport.ContainsKey(TypeSelected.Value))
            {
                UserDialogsExtensions.Toast("Aucune méthode d'export n'est associé a cette statistique", UserDialogsExtensions.eToastType.Information);
                return;
            }

            // The export criteria carry the date range and the current organisme but not the type,
            // which only selects the method.
            var criteriesExport = new CriteresExport()
            {
                DateDebut = DateDebut.ToFrenchDate(),
                DateFin = DateFin.ToFrenchDate(),
                OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID
            };

            await MethodesExport[TypeSelected.Value].Invoke(criteriesExport);
        }
    }
}
