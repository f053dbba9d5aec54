/*
 * A search-and-list screen for owners (called prestataires in its messages). The constructor
 * chooses API or local managers depending on ApplicationViewModel.IsLocal, and fills the search
 * model with technicians from the cache. Initialize starts with an empty list, builds it at once
 * in local mode, and restores any search saved in the session and loads with it. Criteria go
 * through the session: the search button and the clear command both call SaveSearch, and only the
 * search button reloads the list. Each row is an ElementListeProprietairesViewModel that shares
 * this screen's managers.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using CommunityToolkit.Mvvm.Messaging;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Jalvoto.Glam.Mobile.Core.Models.Search;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.LesProprietairesView")]
    public class LesProprietairesViewModel : Base.BaseViewModel<Contact>
    {
        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;

        #region Constructeur
        public LesProprietairesViewModel()
        {
            // API managers are created first and replaced by local ones in local mode. The
            // managers are therefore always non-null, whichever mode is active.
            ContactManager = new ApiContactManager();
            MeubleManager = new ApiMeubleManager();

            // The search model is built before the managers are chosen. It reads only the
            // technician cache, not the managers.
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

        public List<Jalvoto.Glam.Models.ElementListe> GetListTechnicien()
        {            
            // Requires a logged-in user with an OrganismeID: calling .Value on a null nullable
            // throws InvalidOperationException.
            var listTech = CacheManager.GetListTechnicien(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);

            var result = new List<Jalvoto.Glam.Models.ElementListe>();
            listTech.ForEach(x =>
            {
                result.Add(new Jalvoto.Glam.Models.ElementListe
                {
                    Libelle = x.NomPrenom,
                    Id = x.ID
                });
            });

            return result;
        }

        public SearchPrestatataireViewModel Search { get; set; }
        #endregion
        #region Initialisation
        public override async Task Initialize()
        {
            await base.Initialize();

            // Starts from an empty collection so the view has a list to bind to before any loading
            // happens.
            ListeProprietaires = new ObservableCollection<ElementListeProprietairesViewModel>();

            if (IsLocal)
            {
                // At this point Search has not yet been restored from the session, so this first
                // local load uses the search model's initial criteria.
                ListeProprietaires = await ConstruireListeContact(0, 0, "");
            }

            // A non-empty saved search overwrites the criteria and triggers a second load, whose
            // result replaces the list built above.
            if (ApplicationViewModel.Instance.Session.RecherchePrestatataire.Count() > 0)
            {
                Search.InitFromDto(ApplicationViewModel.Instance.Session.RecherchePrestatataire);

                await LoadProprietaires();
            }
        }

        private void SaveSearch()
        {
            // Persisting the criteria in the session is what lets Initialize restore them the next
            // time the screen is opened.
            ApplicationViewModel.Instance.Session.RecherchePrestatataire = Search.ToDto();
        }
        #endregion

        #region Construction de la liste des propriétaires

        public async Task<ObservableCollection<ElementListeProprietairesViewModel>> ConstruireListeContact(int StartIndex = 0, int pageSize = 0, string orderBy = "")
        {
            // The query comes only from Search.ToDto(). The result tuple carries the total match
            // count in Item1 and the contacts to show in Item2.
            var res = await ContactManager.GetList(Search.ToDto());
            // The page count is rounded up. For example, 45 matches with PageSize 20 gives 2.25,
            // then 3 pages.
            Search.PageCount = (int)Math.Ceiling((decimal)((res.Item1 * 1.0) / Search.PageSize));

            ObservableCollection<ElementListeProprietairesViewModel> listContact = new ObservableCollection<ElementListeProprietairesViewModel>();
            res.Item2.ForEach(x =>
            {
                // Each row receives this screen as its parent, plus the same contact and furniture
                // managers chosen in the constructor.
                listContact.Add(new ElementListeProprietairesViewModel(this, x, ContactManager, MeubleManager));
            });

            return listContact;
        }

        public ObservableCollection<ElementListeProprietairesViewModel> ConstruireListeContact2(int StartIndex = 0, int pageSize = 0, string orderBy = "")
        {
            ObservableCollection<ElementListeProprietairesViewModel> listContact = new ObservableCollection<ElementListeProprietairesViewModel>();

            return listContact;
        }
        #endregion
        #region Filtre

        public async Task LoadProprietaires()
        {
            UserDialogsExtensions.ShowLoading("Chargement des prestataires");

            try
            {
                // The new collection replaces the old one instead of being merged into it, so the
                // view is notified through the ListeProprietaires setter.
                ListeProprietaires = await ConstruireListeContact(0, 0, "");
                // The count is the number of rows in the returned list, not the total in
                // res.Item1.
                StatusMessage = $"{ListeProprietaires.Count} Résultats";
            }
            finally
            {
                // The loading dialog is dismissed in finally, so it also closes when the query
                // throws.
                await UserDialogsExtensions.EndingLoading();
            }
        }

        #endregion

        #region Propriétés
        public bool IsNotLocal
        {
            get
            {
                return !ApplicationViewModel.Instance.IsLocal;
            }
        }
        #endregion
        #region Liste des proprietaires
        private ObservableCollection<ElementListeProprietairesViewModel> _ListeProprietaires;
        public ObservableCollection<ElementListeProprietairesViewModel> ListeProprietaires
        {
            get => _ListeProprietaires;
            set
            {
                // Notification fires only when a different collection instance is assigned.
                // Changes inside the collection rely on ObservableCollection's own events.
                if (_ListeProprietaires != value)
                {
                    _ListeProprietaires = value;
                    RaisePropertyChanged(() => ListeProprietaires);
                }
            }
        }

        private bool _IsRechercheAvanceeExpanded;
        public bool IsRechercheAvanceeExpanded
        {
            get => _IsRechercheAvanceeExpanded;
            set
            {
                if (_IsRechercheAvanceeExpanded != value)
                    SetProperty(ref _IsRechercheAvanceeExpanded, value);
            }
        }
        #endregion

        #region Commands
        public MvvmCross.Commands.IMvxCommand ClickSearchButtonCommand => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(async () => await ClickSearchButton(), nameof(ClickSearchButtonCommand)));
        private async Task ClickSearchButton()
        {
            // The criteria are saved before the load, so the session keeps them even if the load
            // fails.
            SaveSearch();
            await LoadProprietaires();
        }

        public MvvmCross.Commands.IMvxCommand ToogleExpandRechercheAvanceeCommand => new MvvmCross.Commands.MvxCommand(ToogleExpandRechercheAvancee);
        private void ToogleExpandRechercheAvancee()
        {
            IsRechercheAvanceeExpanded = !IsRechercheAvanceeExpanded;
        }

        public MvvmCross.Commands.IMvxCommand AjouterProprietaireCommand => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(async () => await AjouterProprietaire(), nameof(AjouterProprietaireCommand)));

        private async Task AjouterProprietaire()
        {
            // A new active contact defaulted to country "FR". It is flagged as extracted in local
            // mode and gets a provisional GUID in place of a database ID.
            var prop = new Contact
            {
                ContActif = true,
                PaysID = "FR",
                ContExtraction = ApplicationViewModel.Instance.IsLocal ? true : false,
                ContactIDProvisoire = GuidExtensions.NewGuid(),
            };

            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(prop);
        }
        #endregion

        #region ViderCriteresCommand
        public MvvmCross.Commands.IMvxCommand ClickViderCriteresCommand => new MvvmCross.Commands.MvxCommand(ClickViderCriteres);

        private void ClickViderCriteres()
        {
            // The criteria are reset and saved, but the displayed list stays as it is until the
            // next search.
            Search.ViderCriteres();
            SaveSearch();
        }
        #endregion

    }
}
