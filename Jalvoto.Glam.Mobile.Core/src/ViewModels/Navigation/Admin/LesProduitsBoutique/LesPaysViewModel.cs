/*
 * Lists countries taken from the thesaurus so an admin can toggle each one's visibility and save
 * it row by row. LesPaysViewModel creates the thesaurus manager on Initialize, searches with
 * default country criteria and wraps each result in an ElementListePaysViewModel. Each row exposes
 * label and code read-only, marks itself changed when Visible is toggled, and saves its own record
 * through its own ApiThesaurus instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System.Threading.Tasks;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Thesaurus;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Acr.UserDialogs;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique
{

    public class ElementListePaysViewModel : BaseViewModel
    {
        #region Manager
        IThesaurusManager ThesaurusManager { get; set; }
        LesPaysViewModel Parent { get; set; }
        Thesaurus Thesaurus { get; set; }
        #endregion

        #region Properties
        public string Libelle
        {
            get { return Thesaurus.ThesLibelle; }
        }

        public string Code
        {
            get { return Thesaurus.ThesCode; }
        }

        /// <summary>
        /// A null ThesVisible reads as false. The setter compares the nullable field with the new
        /// bool, so writing false over null counts as a change: it stores false and sets
        /// HasChanged.
        /// </summary>
        public bool Visible
        {
            get { return Thesaurus.ThesVisible.GetValueOrDefault(); }
            set
            {
                if (Thesaurus.ThesVisible != value)
                {
                    Thesaurus.ThesVisible = value;
                    HasChanged = true;
                    RaisePropertyChanged(() => Visible);
                }
            }
        }

        /// <summary>
        /// This setter raises a notification on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool HasChanged {
            get
            {
                return _HasChanged;
            }
            set
            {
                _HasChanged = value;
                RaisePropertyChanged(() => HasChanged);
            }
        }
        private bool _HasChanged;
        #endregion

        #region Constructor
        public ElementListePaysViewModel(LesPaysViewModel parent, Thesaurus thesaurus)
        {
            Parent = parent;

            Thesaurus = thesaurus;

            ThesaurusManager = new ApiThesaurus();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sends the wrapped Thesaurus to the manager's Enregistrer while a loading dialog shows;
        /// the dialog closes when the call returns.
        /// </summary>
        private async Task SaveThesaurus()
        {
            using (UserDialogs.Instance.Loading("Enregistrement"))
            {
                
                await ThesaurusManager.Enregistrer(Thesaurus);
            }
        }
        #endregion

        #region Commands

        public IMvxCommand EnregistrerThesaurusCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(async () => await ModifierThesaurus());
            }
        }
        /// <summary>
        /// HasChanged is cleared only after the save completes, so the row still shows as changed
        /// while the request is in flight.
        /// </summary>
        private async Task ModifierThesaurus()
        {
            await SaveThesaurus();

            HasChanged = false;
        }

        #endregion
    }

    [Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesPays.LesPaysView")]
    public class LesPaysViewModel : BaseViewModel<TypeProduit>
    {
        #region Properties
        private IThesaurusManager ThesaurusManager { get; set; }

        public ObservableCollection<ElementListePaysViewModel> ListePays
        {
            get { return _ListePays; }
            set
            {
                if (_ListePays != value)
                {
                    SetProperty(ref _ListePays, value);
                }
            }
        }
        private ObservableCollection<ElementListePaysViewModel> _ListePays;
        #endregion

        #region Methods

        /// <summary>
        /// The manager must be assigned before LoadPays runs, because LoadPays uses it immediately.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            ThesaurusManager = new ApiThesaurus();

            await LoadPays();
        }

        public async Task LoadPays()
        {
            using (UserDialogs.Instance.Loading("Chargement"))
            {
                // Passes a new CriteresThesaurusPays with its default values and sets no criteria.
                var criteres = new CriteresThesaurusPays();
                var ApiReponse = await ThesaurusManager.RecherchePays(criteres);

                    // Select is lazy. The rows are built when the ObservableCollection constructor
                    // enumerates the query, and each one gets this view model as parent.
                    var query = ApiReponse.Select(x => new ElementListePaysViewModel(this, x));

                    ListePays = new ObservableCollection<ElementListePaysViewModel>(query);
            }
        }
        #endregion
    }
}
