/*
 * Drives the admin export screen: the user picks an export type and an optional date range, and
 * the chosen type is dispatched to an IExportManager method. That method receives a CriteresExport
 * built from those dates and the session's organisation. Initialize must run before any export,
 * since it creates the manager, the dispatch table and the default range. Dates are held as
 * nullable DateTime and exposed to the view as strings.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesExports
{
    using Jalvoto.Glam.Models.DTO;
    using Jalvoto.Glam.Models.Enums;
    using Jalvoto.Glam.Mobile.Core.Attributes;
    using Jalvoto.Glam.Mobile.Core.Helpers;
    using static Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper;
    using Jalvoto.Glam.Mobile.Core.Services.Manager;
    using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
    using MvvmCross.Commands;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading.Tasks;

    /// <summary>
    /// Empty type used only as the navigation parameter of LesExportsViewModel.
    /// </summary>
    public class Export { }

    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesExports.LesExportsView")]
    public class LesExportsViewModel : BaseViewModel<Export>
    {
        // Service ajouté à la main
        private IExportManager ExportManager;

        // Dictionnaire des méthodes d'export associées aux TypeExport
        private Dictionary<eTypeExport, Func<CriteresExport, Task>> MethodesExport { get; set; }

        private List<ElementListeExport> _ListeExports;

        public override async Task Initialize()
        {
            await base.Initialize();

            // Writes the backing fields directly, so no change notification is raised for these
            // defaults; the range starts exactly one year before today and ends today, both at
            // midnight.
            this._DateDebut = DateTime.Today.AddYears(-1);
            this._DateFin = DateTime.Today;
            this.ListeExports = ComboBoxHelper.GetExports();

            this.ExportManager = new ApiExportManager();
            // Each entry binds a method group of the manager just created, so replacing
            // ExportManager later would not change which instance these delegates call.
            this.MethodesExport = new Dictionary<eTypeExport, Func<CriteresExport, Task>>
            {
                { eTypeExport.Prestataires, this.ExportManager.ExportPrestataires },
                { eTypeExport.Etablissements, this.ExportManager.ExportEtablissement },
                { eTypeExport.Visites, this.ExportManager.ExportVisites }
            };
        }


        #region - Propriétés de binding

        private DateTime? _DateDebut { get; set; }
        public string DateDebut
        {
            get
            {
                if (_DateDebut == null) return null;
                // The getter formats with the current culture's short date pattern, while the
                // setter below only accepts dd/MM/yyyy.
                return _DateDebut.Value.ToString("d");
            }
            set
            {
                // An empty or blank entry clears the date, which then goes to the export criteria
                // as null.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this._DateDebut = null;
                    RaisePropertyChanged(() => DateDebut);
                }
                else
                {
                    var frcult = new CultureInfo("fr-FR");

                    // Text that does not match dd/MM/yyyy exactly, such as "5/3/24", leaves the
                    // previous date in place and raises nothing.
                    if (DateTime.TryParseExact(value,
                        "dd/MM/yyyy",
                        frcult,
                        DateTimeStyles.None,
                        out var date))
                    {
                        _DateDebut = date;
                        RaisePropertyChanged(() => DateDebut);
                    }
                }
            }
        }

        private DateTime? _DateFin { get; set; }
        public string DateFin
        {
            get
            {
                if (_DateFin == null) return null;
                return _DateFin.Value.ToString("d");
            }
            set
            {
                // Same rules as DateDebut: blank clears the date, an exact dd/MM/yyyy string
                // replaces it, and anything else is ignored.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this._DateFin = null;
                    RaisePropertyChanged(() => DateFin);
                }
                else
                {
                    var frcult = new CultureInfo("fr-FR");

                    if (DateTime.TryParseExact(value,
                        "dd/MM/yyyy",
                        frcult,
                        DateTimeStyles.None,
                        out var date))
                    {
                        _DateFin = date;
                        RaisePropertyChanged(() => DateFin);
                    }
                }
            }
        }

        private ElementListeExport _ExportSelectionne { get; set; }
        public ElementListeExport ExportSelectionne
        {
            get => _ExportSelectionne;
            set
            {
                _ExportSelectionne = value;
                RaisePropertyChanged(() => ExportSelectionne);
            }
        }

        public List<ElementListeExport> ListeExports
        {
            get => _ListeExports;
            set
            {
                // Only a different list instance raises a change; mutating the current list in
                // place does not notify.
                if (_ListeExports != value)
                    SetProperty(ref _ListeExports, value);
            }
        }
        #endregion

        #region - Commandes de binding

        /// <summary>
        /// A new command object is built on each read of this property.
        /// </summary>
        public IMvxCommand OnExportCommand => new MvxCommand(async () => await this.OnExport());

        private async Task OnExport()
        {
            // Returns without any message when no export is chosen or when its type has no entry
            // in MethodesExport.
            if (this.ExportSelectionne == null)
                return;

            if (!this.MethodesExport.ContainsKey(this.ExportSelectionne.TypeExport))
                return;

            // Création du DTO des critères de filtre
            var dtoCritereFiltre = new CriteresExport
            {
                OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
                DateDebut = this._DateDebut,
                DateFin = this._DateFin
            };
            // The dates are passed as the nullable backing values, not the formatted strings, and
            // the delegate's task is awaited so its failures surface here.
            await this.MethodesExport[ExportSelectionne.TypeExport].Invoke(dtoCritereFiltre);
        }
        #endregion
    }
}
