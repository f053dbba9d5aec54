/*
 * Drives the owners search page: it holds the search criteria, builds one
 * ElementListeProprietairesViewModel per contact returned, and offers commands to search, clear
 * criteria, expand advanced search and create a contact. The constructor picks API or local
 * contact and rental managers from the app mode and hands them to every row. Criteria are saved in
 * the session on search or clear and restored in Initialize, which then reloads results. Rows call
 * LoadProprietaires after changing data, so the whole list is rebuilt.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Models.Search;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;


namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.LesProprietairesView")]
    public class LesProprietairesViewModel : BaseViewModel<Contact>
    {
        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;
        /// <summary>
        /// API managers are the default and are replaced by local ones when the app runs in local
        /// mode; this must happen before any row is built.
        /// </summary>
        public LesProprietairesViewModel()
        {
            ContactManager = new ApiContactManager();
            MeubleManager = new ApiMeubleManager();

            Search = new SearchPrestatataireViewModel()
            {
                ListeTechniciens = GetListTechnicien()
            };

            if (ApplicationViewModel.Instance.IsLocal)
            {
                ContactManager = new LocalContactManager();
                MeubleManager = new LocalMeubleManager();
            }
        }

        /// <summary>
        /// Maps the organisation's cached technicians to id/label pairs for the search filter; the
        /// session user's OrganismeID must have a value.
        /// </summary>
        public List<ElementListe> GetListTechnicien()
        {
            List<CInfoUtilisateur> users = CacheManager.GetListTechnicien(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);

            List<ElementListe> ListeTechniciens = new List<ElementListe>();

            users.ForEach((x) =>
            {
                ListeTechniciens.Add(new ElementListe { Libelle = x.NomPrenom, Id = x.ID });
            });

            return ListeTechniciens;
        }

        public SearchPrestatataireViewModel Search { get; set; }

        /// <summary>
        /// Starts with an empty list so bindings never see null. In local mode the list is built at
        /// once, and saved session criteria, if any, are restored and then used for a fresh load.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            ListeProprietaires = new ObservableCollection<ElementListeProprietairesViewModel>();

            if (IsLocal)
            {
                ListeProprietaires = await ConstruireListeContact();
            }

            if (ApplicationViewModel.Instance.Session.RecherchePrestatataire.Count() > 0)
            {
                Search.InitFromDto(ApplicationViewModel.Instance.Session.RecherchePrestatataire);
                await LoadProprietaires();
            }
        }

        private void SaveSearch()
        {
            ApplicationViewModel.Instance.Session.RecherchePrestatataire = Search.ToDto();
        }

        public async Task<ObservableCollection<ElementListeProprietairesViewModel>> ConstruireListeContact(int StartIndex = 0, int pageSize = 0, string orderBy = "")
        {
            // GetList returns a pair: Item1 is the total match count and Item2 the contacts to
            // show.
            var kmiLFE = await ContactManager.GetList(Search.ToDto());

            // Rounds up to whole pages: 45 matches with PageSize 20 gives 2.25, so 3 pages.
            // PageSize must be above zero, since dividing by zero gives an infinite or NaN double
            // that the decimal cast rejects with an OverflowException.
            Search.PageCount = (int)Math.Ceiling((decimal)(kmiLFE.Item1 * 1.0 / Search.PageSize));

            ObservableCollection<ElementListeProprietairesViewModel> listContact =
                new ObservableCollection<ElementListeProprietairesViewModel>();

            kmiLFE.Item2.ForEach((x) =>
            {
                // Each row gets this view model as parent plus the shared managers, so its actions
                // can trigger LoadProprietaires here.
                listContact.Add(
                    new ElementListeProprietairesViewModel(this, x, ContactManager, MeubleManager)
                );
            });

            return listContact;
        }

        /// <summary>
        /// The loading dialog is disposed when the using block ends; the status shows the number of
        /// rows built, taken from Item2, not the total count.
        /// </summary>
        public async Task LoadProprietaires()
        {
            using (UserDialogs.Instance.Loading("Chargement des prestataires"))
            {
                this.ListeProprietaires = await ConstruireListeContact();
            }
            this.StatusMessage = String.Format("{0} Résultats", this.ListeProprietaires.Count);
        }

        public bool IsNotLocal => !ApplicationViewModel.Instance.IsLocal;

        private ObservableCollection<ElementListeProprietairesViewModel> _ListeProprietaires;
        public ObservableCollection<ElementListeProprietairesViewModel> ListeProprietaires
        {
            get => _ListeProprietaires;
            // Raises a change only when a new collection instance is assigned; items added to an
            // existing collection notify through the collection itself.
            set
            {
                if (_ListeProprietaires == value)
                {
                    return;
                }

                _ListeProprietaires = value;
                RaisePropertyChanged(() => ListeProprietaires);
            }
        }

        private bool _IsRechercheAvanceeExpanded;
        public bool IsRechercheAvanceeExpanded
        {
            get => _IsRechercheAvanceeExpanded;
            set
            {
                if (_IsRechercheAvanceeExpanded == value) { return; }
                this.SetProperty(ref _IsRechercheAvanceeExpanded, value);
            }
        }

        public IMvxCommand ClickSearchButtonCommand
        {
            get { return new MvxCommand(async () => await ClickSearchButton()); }
        }
        /// <summary>
        /// Saving first lets Initialize restore these criteria the next time the page opens.
        /// </summary>
        private async Task ClickSearchButton()
        {
            SaveSearch();
            await LoadProprietaires();
        }

        public IMvxCommand ToogleExpandRechercheAvanceeCommand
        {
            get { return new MvxCommand(ToogleExpandRechercheAvancee); }
        }
        private void ToogleExpandRechercheAvancee()
        {
            IsRechercheAvanceeExpanded = !IsRechercheAvanceeExpanded;
        }

        public IMvxCommand AjouterProprietaireCommand
        {
            get { return new MvxCommand(async () => await AjouterProprietaire()); }
        }
        /// <summary>
        /// Builds a new active contact with country "FR", flagged as extracted in local mode and
        /// given a provisional id, then opens the detail page; the list is not changed here.
        /// </summary>
        private async Task AjouterProprietaire()
        {
            Contact contact = new Contact()
            {
                ContActif = true,
                PaysID = "FR",
                ContExtraction = ApplicationViewModel.Instance.IsLocal ? true : false,
                ContactIDProvisoire = GuidExtensions.NewGuid()
            };

            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(contact);
        }

        public IMvxCommand ClickViderCriteresCommand
        {
            get { return new MvxCommand(ClickViderCriteres); }
        }
        /// <summary>
        /// Clears and saves the criteria but does not reload, so current results stay until the
        /// next search.
        /// </summary>
        private void ClickViderCriteres()
        {
            this.Search.ViderCriteres();
            SaveSearch();
        }
    }
}
