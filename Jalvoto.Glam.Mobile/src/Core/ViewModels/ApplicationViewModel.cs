/*
 * Holds the app-wide state for the mobile client in one shared view model: loaded settings,
 * session, API client, busy indicator and a custom navigation stack. Initialize must run before
 * anything reads the settings or navigates, since it creates the stack, loads the settings and
 * builds the navigation host. Navigation first asks the page on top of the stack whether it may be
 * left, which can prompt the user to save. Only then does it prepare, initialize and push the next
 * page and set it as the host's current page. Errors are logged and reported to Sentry, and the
 * user can then send a support message through the same API client.
 */
using Jalvoto.Glam.Mobile.Code;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Net;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Serilog;
using System.Reflection;

namespace Jalvoto.Glam.Mobile.Core.ViewModels
{
    /// <summary>
    /// Other code reaches the shared copy through Instance, and the login flow below reads both
    /// this object and Instance, so the two should be the same object.
    /// </summary>
    public class ApplicationViewModel : MvxViewModel
    {
        /// <summary>
        /// Created when the type is first used, before Initialize runs, so at that point its
        /// settings and navigation stack are still null.
        /// </summary>
        private static ApplicationViewModel _Instance = new ApplicationViewModel();
        public static ApplicationViewModel Instance
        {
            get
            {
                return _Instance;
            }
            set
            {
                if (_Instance != value)
                {
                    _Instance = value;
                }
            }
        }

        /// <summary>
        /// Settings are not loaded here, so Dns, isFirstAccess, Settings and the Acces properties
        /// are only usable after Initialize.
        /// </summary>
        public ApplicationViewModel()
        {
            _NavigationService = new NavigationService();
            this.Session = new SessionContext();
        }


        #region Propriétés
        private NavigationService _NavigationService { get; set; }

        private GlamSettings _settings;
        public GlamSettings Settings { get { return _settings; } }

        /// <summary>
        /// True while no Dns has been saved, for example on the first launch, when the settings
        /// provider returns nothing and an empty settings object is used.
        /// </summary>
        public bool isFirstAccess
        {
            get
            {
                return string.IsNullOrEmpty(_settings.Dns);
            }
        }


        public string Dns
        {
            get
            {
                return _settings.Dns;
            }
            set
            {
                _settings.Dns = value;
            }
        }

        public SessionContext Session { get; set; }
        #endregion


        #region Méthodes

        /// <summary>
        /// Calling this again discards the navigation history and replaces the navigation host, so
        /// it belongs at startup.
        /// </summary>
        public void Initialize()
        {

            NavigationStack = [];

            // If the provider has nothing stored, a default settings object is used so later reads
            // of Dns never hit a null settings reference.
            _settings = Mvx.IoCProvider.Resolve<ISettingsProvider>().Load<GlamSettings>() ?? new();

            BaseNavigationViewModel = new();
        }
        /// <summary>
        /// The error is always logged and sent to Sentry first. With throwError the exception
        /// propagates and no dialog appears; otherwise the user sees a description capped at 2000
        /// and can add a note for support.
        /// </summary>
        public async Task TraiterException(Exception ex, bool throwError = false)
        {
                Log.Error(ex.ToString());
                SentryHelper.CaptureException(ex);

            if (throwError)
                throw ex;

            // The prompt result is the user's extra text; it is non-null only when the prompt
            // returns a comment, which here means the user chose to send it.
            var commentaire = await AfficherException(ex, 2000).PromptAsync("Une erreur non gérée s'est produite", okText: "Envoyer au support",
                okActionTag: "", placeholder: "Informations complémentaires à communiquer au support (propriétaire, visite concernée...) ");
            if (commentaire != null)
            {
                // The support call is not awaited, so this method returns as soon as the prompt
                // closes; PrevenirSupportAsync catches its own failures and shows them in a toast.
                _ = PrevenirSupportAsync(commentaire, ex);
            }
        }

        /// <summary>
        /// A limit of -1 is passed unchanged to the formatter, and the support message below uses
        /// it with no limit, unlike the 2000 used in the dialog.
        /// </summary>
        public string AfficherException(Exception ex, int limitAffichage = -1, bool avecDetailTechnique = true)
          => FormatageExceptionHelper.Decrire(ex, limitAffichage, avecDetailTechnique);

        #region Navigation
        /// <summary>
        /// The top entry is the page on screen; ProceedNavigation checks it before any move and
        /// AfterNavigateBack pops it.
        /// </summary>
        private Stack<IMvxViewModel> NavigationStack { get; set; }

        /// <summary>
        /// A fresh TViewModel is always created, and the page is only prepared, pushed and shown
        /// when its type carries NavigationAttribute; without it the call does nothing.
        /// </summary>
        private async Task AfterNavigate<TViewModel, TModel>(TModel? model = null) where TViewModel : class, IMvxViewModel<TModel>, IBaseViewModel, new() where TModel : class
        {
            try
            {
                var viewModel = new TViewModel();

                if (viewModel.GetType().GetTypeInfo().GetCustomAttribute<NavigationAttribute>() != null)
                {
                    BusyContent = "Chargement";

                    if (model != null)
                        viewModel.Prepare(model);
                    else
                        viewModel.Prepare();
                    // Initialize is awaited before the push, so a failure here leaves the stack
                    // and the current page unchanged and clears the busy text in the catch.
                    await viewModel.Initialize();

                    NavigationStack.Push(viewModel);

                    BaseNavigationViewModel.NavigationViewModel = viewModel;

                    // The page starts out as not modified, so ProceedNavigation will not ask to
                    // save it until something changes it.
                    viewModel.IsMajEnCours = false;
                    BusyContent = null;
                    IsBusy = false;
                }
            }
            catch (Exception)
            {
                // Clearing the text also hides the loading dialog and resets IsBusy through the
                // BusyContent setter before the error propagates.
                BusyContent = null;
                throw;
            }

        }

        /// <summary>
        /// If the page on top refuses to be left (its save failed), no new page is created.
        /// </summary>
        public async Task Navigate<TViewModel, TModel>(TModel? model = null) where TViewModel : class, IMvxViewModel<TModel>, IBaseViewModel, new() where TModel : class
        {
            if (await ProceedNavigation())
                await AfterNavigate<TViewModel, TModel>(model);
        }

        private async Task AfterNavigateBack()
        {
            // The current page is popped before the one below is read. The stack must hold at
            // least two entries, so with fewer there is no page to return to and nothing happens.
            if (NavigationStack.Count < 2)
                return;
            NavigationStack.Pop();

            // After the pop, the page below becomes current again and reloads its data, so changes
            // made on the popped page are visible when returning to it.
            var viewModel = NavigationStack.Peek();
            // If the page below has no NavigationAttribute, it has already been popped to, but the
            // host keeps showing the previous page.
            if (viewModel.GetType().GetTypeInfo().GetCustomAttribute<NavigationAttribute>() != null)
            {
                BaseNavigationViewModel.NavigationViewModel = viewModel as IBaseViewModel;
                await BaseNavigationViewModel.NavigationViewModel.RefreshData();
            }
        }

        public async Task NavigateBack()
        {
            if (await ProceedNavigation())
                await AfterNavigateBack();
        }

        /// <summary>
        /// Returns true on an empty stack or an unmodified page. With unsaved changes the user is
        /// asked: declining still returns true, so the page is left without saving; accepting
        /// returns the result of SaveBusiness, so a failed save keeps the user on the page.
        /// </summary>
        private async Task<bool> ProceedNavigation()
        {
            try
            {
                if (this.NavigationStack.Count == 0)
                    return true;

                var viewModel = NavigationStack.Peek();
                bool proceedAfterNavigateBack = true;

                if (viewModel is IBaseViewModel)
                {
                    var vm = (viewModel as IBaseViewModel)!;
                    if (vm.IsMaj())
                    {
                        if (await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync())
                        {
                            // The left side of the && is always true at this point, so the result
                            // is simply the outcome of the save.
                            proceedAfterNavigateBack = proceedAfterNavigateBack && await vm.SaveBusiness();
                        }
                    }
                }

                return proceedAfterNavigateBack;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The attribute is read from the type argument, which is the compile-time type of the
        /// argument, for example AccueilViewModel in NaviguerVersHomePage.
        /// </summary>
        private async Task AfterNavigate<TViewModel>(TViewModel? viewModel = null) where TViewModel : class, IMvxViewModel, IBaseViewModel, new()
        {
            if (typeof(TViewModel).GetTypeInfo().GetCustomAttribute<NavigationAttribute>() != null)
            {
                if (viewModel == null)
                    viewModel = new TViewModel();

                viewModel.Prepare();
                await viewModel.Initialize();

                NavigationStack.Push(viewModel);

                BaseNavigationViewModel.NavigationViewModel = viewModel;
            }
            else if (viewModel != null)
            {

                // A page without the attribute is pushed as it is, without Prepare or Initialize,
                // and does not become the host's current page; the next ProceedNavigation or back
                // navigation then acts on it.
                NavigationStack.Push(viewModel);
            }
        }

        public async Task Navigate<TViewModel>(TViewModel? viewModel = null) where TViewModel : class, IMvxViewModel, IBaseViewModel, new()
        {
            if (await ProceedNavigation())
                await AfterNavigate<TViewModel>(viewModel);
        }

        #endregion

        /// <summary>
        /// Writes the whole settings object, including the cache date and version set after login.
        /// </summary>
        public void SaveSettings()
        {
            Mvx.IoCProvider.Resolve<ISettingsProvider>().Save(_settings);
        }

        /// <summary>
        /// The action is queued to the main thread and this returns at once, so code after a call
        /// does not wait for the UI change.
        /// </summary>
        public void ExecuteUI(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        #endregion

        #region Binding

        #region Affichage zone de notification

        private string? _BusyContent;
        /// <summary>
        /// A non-empty value shows the loading dialog and a null or empty one hides it; IsBusy then
        /// follows whether text is present.
        /// </summary>
        public string? BusyContent
        {
            get
            {
                return _BusyContent;
            }
            set
            {
                if (_BusyContent != value)
                {

                    _BusyContent = value;

                    if (!String.IsNullOrEmpty(BusyContent))
                    {

                        // The lambda reads the field when it runs on the main thread, not when it
                        // was queued, and falls back to "Chargement" if the field is empty by
                        // then; "Chargement" is shown as "Chargement...".
                        ExecuteUI(async () =>
                        UserDialogsExtensions.ShowLoading((string.IsNullOrEmpty(_BusyContent!) ? "Chargement" : _BusyContent) + "...", null)
                        );
                    }
                    else
                    {
                        ExecuteUI(async () =>
                        await UserDialogsExtensions.EndingLoading()
                       );
                    }
                    // Setting null from "Chargement" sets IsBusy to false, whose setter sets
                    // BusyContent to null again; that second set is equal to the current value and
                    // stops there.
                    IsBusy = !string.IsNullOrEmpty(BusyContent);
                }
            }
        }

        private bool _IsBusy;
        /// <summary>
        /// Only the change to false has a side effect; setting it to true on its own shows no
        /// loading dialog.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    if (!IsBusy)
                    {
                        ExecuteUI(() => {

                        });
                        // Clears the text, and through the BusyContent setter queues the loading
                        // dialog to close if text was present.
                        BusyContent = null;
                    }
                }
            }
        }


        private BaseNavigationViewModel _baseNavigationViewModel;

        public BaseNavigationViewModel BaseNavigationViewModel
        {
            get
            {
                return _baseNavigationViewModel;
            }

            set
            {
                // SetProperty raises change notification only when the new host differs from the
                // current one.
                SetProperty(ref _baseNavigationViewModel, value);
            }
        }
        #endregion

        private string _StatusMessage;

        public Guid CurrentOrganismeID
        {
            get
            {
                return Session.OrganismeID.Value;
            }
        }

        /// <summary>
        /// Always returns 20, whatever the session or settings hold.
        /// </summary>
        public double? TauxNormalTVA
        {
            get
            {
                return 20;
            }
        }


        #endregion



        #region Boutons Menu droit

        public bool SeDeconnecterEstVisible { get; set; }

        public bool UtilisateurConnecte { get; set; }


        public async Task OuvrirPageSupport()
        {
            // The current tick count is added as the query string, so each call opens a different
            // address.
            await Launcher.TryOpenAsync($"https://support.produit.example/index.html?{DateTime.Now.Ticks}");
        }


        #endregion






        #region Commande et methode minimale

        /// <summary>
        /// The menu is deselected after the navigation call even if ProceedNavigation stopped the
        /// navigation.
        /// </summary>
        public async Task NaviguerVersHomePage()
        {
            await Navigate(new AccueilViewModel());
            Instance?.BaseNavigationViewModel?.DeselectionneMenu();
        }



        /// <summary>
        /// The menu is rebuilt before navigating, with the current profile, which may be null when
        /// no user is in the session.
        /// </summary>
        public async Task NaviguerVersIdentification()
        {
            SeDeconnecterEstVisible = false;
            UtilisateurConnecte = false;
            Instance?.BaseNavigationViewModel?.ConstruireMenu(Instance.BaseNavigationViewModel, Instance.Session.User?.Profil);
            await Navigate(new IdentificationViewModel());
        }

        public async Task NaviguerVersPremiereConnexion()
        {
            SeDeconnecterEstVisible = false;
            UtilisateurConnecte = false;
            Instance?.BaseNavigationViewModel?.ConstruireMenu(Instance.BaseNavigationViewModel, Instance.Session.User?.Profil);
            await Navigate(new PremiereConnexionViewModel());
        }

        public async Task NaviguerVersMotDepasseOublie()
        {

        }

        /// <summary>
        /// Used once login succeeds: it shows the connected-only items, refreshes the cache if
        /// needed, rebuilds the menu for the user's profile and opens the home page.
        /// </summary>
        public async Task NaviguerApresIdentification()
        {

            #region Onglets visibles
            SeDeconnecterEstVisible = true;
            UtilisateurConnecte = true;
            SentryHelper.ConfigureScopeAfterLogin();

            #endregion

            #region Chargement cache
            // Because && binds tighter than ||, the cache reloads when not in local mode and the
            // last refresh is missing or older than 12 hours, or in any mode when the app version
            // differs from the stored one. For example, online with the last refresh 13 hours ago
            // it reloads; 11 hours ago with the same version it does not; local mode after an
            // update it reloads.
            if (!IsLocal && (ApplicationViewModel.Instance.Settings.DateActualisationCache == null || ApplicationViewModel.Instance.Settings.DateActualisationCache < DateTime.Now.AddHours(-12))
                || AppInfo.VersionString != ApplicationViewModel.Instance.Settings.VersionActualisationCache)
            {
                ApplicationViewModel.Instance.BusyContent = "Chargement des données";
                try
                {
                    // Loads data for the session's organisme, so Session must already hold it when
                    // this runs.
                    await CacheManager.LoadData(this.CurrentOrganismeID);
                }
                catch (Exception)
                {
                    // Hides the loading dialog before the error goes up; the date and version are
                    // not updated, so the next login tries again.
                    ApplicationViewModel.Instance.BusyContent = null;
                    throw;
                }
                // The date and version are recorded only after a successful load and are saved at
                // once, so they persist across restarts.
                ApplicationViewModel.Instance.Settings.DateActualisationCache = DateTime.Now;
                ApplicationViewModel.Instance.Settings.VersionActualisationCache = AppInfo.VersionString;
                ApplicationViewModel.Instance.SaveSettings();

            }

            // Rebuilt after the cache step, with the logged-in user's profile.
            ApplicationViewModel.Instance?.BaseNavigationViewModel?.ConstruireMenu(ApplicationViewModel.Instance.BaseNavigationViewModel, ApplicationViewModel.Instance.Session.User?.Profil);

            #endregion

            await Navigate(new AccueilViewModel());
            // Clears the busy text set for the cache load. Navigate may also have cleared it
            // already, in which case this does nothing.
            ApplicationViewModel.Instance.BusyContent = null;

        }
        #endregion
        #region Acces

        public bool AccesFacturation
        {
            get
            {
                return Instance.Settings.AccesFacturation;
            }
        }

        public bool AccesGrilleCHR
        {
            get
            {
                return Instance.Settings.AccesGrilleCHR;
            }
        }


        public bool AccesGrilleVelo
        {
            get
            {
                return Instance.Settings.AccesGrilleVelo;
            }
        }
        public bool AccesGrilleMeuble
        {
            get
            {
                return Instance.Settings.AccesGrilleMeuble;
            }
        }

        #endregion



        private bool _IsLocal { get; set; }

        /// <summary>
        /// Both notifications are raised on every set, even if the value is unchanged, because the
        /// label text depends on the mode.
        /// </summary>
        public bool IsLocal { get => _IsLocal; set { _IsLocal = value; RaisePropertyChanged(() => TexteModeConnexion); RaisePropertyChanged(() => IsLocal); } }
        public string TexteModeConnexion { get => IsLocal == false ? "central" : "mobile"; }

        /// <summary>
        /// Its value depends on the device width, which raises no notification, so
        /// SizeApplicationChanged must be called when the size changes.
        /// </summary>
        public bool TexteModeConnexionVisible { get => DeviceHelper.Width > 1050; }


        public void SizeApplicationChanged()
        {
            RaisePropertyChanged(() => TexteModeConnexionVisible);
        }


        #region Gestion Profil Utilisateurs

        /// <summary>
        /// A user with no profile counts as a writer. So does a user with the Technicien,
        /// Administrateur or Rédacteur profile, compared by exact equality.
        /// </summary>
        public bool EstRedacteur => Session.User?.Profil == null || (Session.User?.Profil == eProfilUtilisateur.Technicien ||
                Session.User?.Profil == eProfilUtilisateur.Administrateur || Session.User?.Profil == eProfilUtilisateur.Rédacteur);

        /// <summary>
        /// Exact equality, so a profile that combines Administrateur with other bits does not count
        /// as admin, unlike the bit test used by EstSmart.
        /// </summary>
        public bool EstAdmin => Session.User?.Profil == eProfilUtilisateur.Administrateur;

        /// <summary>
        /// This is a flag test: true when the Smart bit is set, even alongside other profile bits.
        /// </summary>
        public bool EstSmart => (Session.User?.Profil & eProfilUtilisateur.Smart) == eProfilUtilisateur.Smart;

        #endregion
        #region Gestion single page

        /// <summary>
        /// Version de l'application
        /// </summary>
        public string Version
        {
            get
            {
                return AppInfo.VersionString;
            }
        }



        public string StatusMessage
        {
            get
            {
                return _StatusMessage;
            }
            set
            {
                if (_StatusMessage != value)
                {

                    _StatusMessage = value;
                }
            }
        }



        /// <summary>
        /// Route des utilisateurs, à laquelle les écrans d'administration ajoutent l'action.
        /// </summary>
        public const string URI_UTILISATEUR = ApiRoute.Utilisateur_Get;

        /// <summary>
        /// Class pour l'accès à l'api glam
        /// </summary>
        private ApiClient _apiclient;
        /// <summary>
        /// Built once on first use with the Dns at that time and 120 as its second argument.
        /// Changing Dns later does not affect a client that already exists.
        /// </summary>
        public ApiClient APIClient
        {
            get
            {
                if (_apiclient == null)
                {
                    _apiclient = new ApiClient(Dns, 120);
                }
                return _apiclient;
            }
        }

        private string _Token;

        /// <summary>
        /// Setting the token also creates the API client if needed, so settings must be loaded
        /// before a token is assigned.
        /// </summary>
        public string Token
        {
            get
            {
                return _Token;
            }

            set
            {
                _Token = value;
                APIClient.SetBearerToken(_Token);
            }
        }


        private List<Tuple<string, eThesaurus>> _LesTypesThesaurus;


        /// <summary>
        /// Built on first read as fourteen label and thesaurus pairs. The same list instance is
        /// returned every time, so changes made by a caller are seen by every other reader.
        /// </summary>
        public List<Tuple<string, eThesaurus>> LesTypesThesaurus
        {
            get
            {
                if (_LesTypesThesaurus == null)
                    _LesTypesThesaurus = [Tuple.Create<string, eThesaurus>("Prestations",eThesaurus.Prestations)
                                       , Tuple.Create<string, eThesaurus>("Conforts",eThesaurus.Conforts)
                                        , Tuple.Create<string, eThesaurus>("Équipements",eThesaurus.Equipements)
                                        , Tuple.Create<string, eThesaurus>("Services",eThesaurus.Services)
                                        , Tuple.Create<string, eThesaurus>("Préfecture",eThesaurus.Prefecture)
                                        , Tuple.Create<string, eThesaurus>("CléVacances",eThesaurus.CleVacances)
                                        , Tuple.Create<string, eThesaurus>("Tourisme et handicap",eThesaurus.TourismeHandicap)
                                        , Tuple.Create<string,eThesaurus>("Gîtes de France",eThesaurus.GitesDeFrance)
                                        , Tuple.Create<string, eThesaurus>("Tarifs",eThesaurus.Tarifs)
                                        , Tuple.Create<string, eThesaurus>("Environnement",eThesaurus.Environnement)
                                        , Tuple.Create<string, eThesaurus>("Accès",eThesaurus.Acces)
                                        , Tuple.Create<string, eThesaurus>("Pays",eThesaurus.Pays)
                                        , Tuple.Create<string, eThesaurus>("Autres labels",eThesaurus.AutresLabels)
                                         , Tuple.Create<string, eThesaurus>("Meublé de tourisme",eThesaurus.MeubleDeTourisme)];

                return _LesTypesThesaurus;
            }
        }

        /// <summary>
        /// Sends the user's note and the full exception text to the support endpoint. Any failure,
        /// including reading the session or posting, is shown in a toast instead of being thrown,
        /// which keeps the unawaited call from TraiterException from failing silently.
        /// </summary>
        public async Task PrevenirSupportAsync(string info, Exception exception)
        {
            try
            {
                // A null note sends nothing and shows no toast.
                if (info != null)
                {
                    // Mode is "Mobile" in local mode and "Connecté" otherwise, and the exception
                    // text has no length limit.
                    SupportDto newSupport = new()
                    {
                        Organisme = Instance.CurrentOrganismeID.ToString(),
                        Version = VersionTracking.CurrentVersion,
                        Contenu = AfficherException(exception),
                        InfoComplementaire = info,
                        Dns = Instance.Dns,
                        Utilisateur = Instance.Session.User?.UtilEmail,
                        Mode = Instance.IsLocal ? "Mobile" : "Connecté"
                    };
                    await Instance.APIClient.PostAsync<SupportDto, SupportDto>("/api/support", newSupport);
                    UserDialogsExtensions.Toast("Support Envoyé", UserDialogsExtensions.eToastType.Information);
                }
            }
            catch (Exception ex)
            {
                // Reuses the Information toast type, and the message is followed by the error
                // text.
                UserDialogsExtensions.Toast("Le Message n'a pas pu être envoyé :" + ex.Message, UserDialogsExtensions.eToastType.Information);
            }
        }


        private List<Tuple<string, bool?>> _LesStatutsFacture;


        /// <summary>
        /// Three entries, built once and shared: a blank label mapped to null, "En attente de
        /// règlement" mapped to false and "Réglée" mapped to true.
        /// </summary>
        public List<Tuple<string, bool?>> LesStatutsFacture
        {
            get
            {
                if (_LesStatutsFacture == null)
                    _LesStatutsFacture = [Tuple.Create<string, bool?>(" ", null)
                                       , Tuple.Create<string, bool?>("En attente de règlement", false)
                                        , Tuple.Create<string, bool?>("Réglée", true)];

                return _LesStatutsFacture;
            }
        }

        #endregion

    }
}
