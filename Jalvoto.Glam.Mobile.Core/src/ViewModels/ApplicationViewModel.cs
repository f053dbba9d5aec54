/*
 * Holds app-wide state for a MvvmCross mobile app as one shared instance: persisted settings, the
 * session, the bearer-token API client, the busy-dialog state and fixed lookup lists. It also
 * drives navigation. A view model whose type carries NavigationAttribute is initialized here and
 * shown inside the BaseNavigationViewModel shell, and it is tracked on a private stack that
 * NavigateBack pops. Any other type is handed to the MvvmCross navigation service. Before a page
 * is left, ProceedNavigation offers to save pending edits. Initialize must run before navigation
 * or any settings access, because it creates the stack and loads the settings.
 */
using Acr.UserDialogs;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Utility;
using Jalvoto.Glam.Models.Valides;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Net;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Omu.ValueInjecter;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Attributes;

namespace Jalvoto.Glam.Mobile.Core.ViewModels
{
    public class ApplicationViewModel : MvxViewModel
    {
        /// <summary>
        /// Shared instance that most members reach settings and session through; the setter assigns
        /// only when the value differs.
        /// </summary>
        public static ApplicationViewModel Instance { get { return _Instance; } set { if (_Instance != value) { _Instance = value; } } }

        public ApplicationViewModel() : base()
        {
            // Only the session is created here; settings and the navigation stack stay null until
            // Initialize runs.
            Session = new SessionContext();
        }

        #region Property
        private GlamSettings _settings;
        public GlamSettings Settings => _settings;

        private string _BusyContent;
        private bool _IsBusy;
        private BaseNavigationViewModel _baseNavigationViewModel;
        #endregion

        /// <summary>
        /// True while no Dns has been saved; reading it before Initialize dereferences a null
        /// settings object and throws.
        /// </summary>
        public bool isFirstAccess => string.IsNullOrEmpty(_settings.Dns);

        /// <summary>
        /// Writes into the in-memory settings only; SaveSettings persists it, and an ApiClient
        /// already created keeps the Dns it was built with.
        /// </summary>
        public string Dns { get => _settings.Dns; set => _settings.Dns = value; }
        public SessionContext Session { get; set; }

        private static ApplicationViewModel _Instance = new ApplicationViewModel();

        #region Business

        public void Initialize()
        {
            NavigationStack = new Stack<IMvxViewModel>();
            // A null load result falls back to default settings; calling Initialize again also
            // discards the navigation history.
            _settings = Mvx.IoCProvider.Resolve<ISettingsProvider>().Load<GlamSettings>() ?? new GlamSettings();
        
        }
        /// <summary>
        /// Walks the exception chain from outer to inner, appending type, message and stack trace
        /// for each level. A limit of zero or less returns the full text. A positive limit
        /// truncates to min(length - 1, limit): for a 500-character text, a limit of 100 gives 100
        /// characters, and a limit of 1000 gives 499, dropping the final newline.
        /// </summary>
        public string AfficherException(Exception ex, int limitAffichage = -1)
        {
            string sMessageErreur = "";
            for (; ex != null; ex = ex.InnerException)
            {
                sMessageErreur += string.Format("Type : {0}\n", ex.GetType());
                sMessageErreur += "Message : " + ex.Message + "\n";
                if (ex.StackTrace != null)
                    sMessageErreur += "StackTrace " + ex.StackTrace + "\n";
            }
            if (limitAffichage > 0)
                sMessageErreur = sMessageErreur.Substring(0, Math.Min(sMessageErreur.Length - 1, limitAffichage));

            return sMessageErreur;
        }
        #endregion

        #region Navigation

        /// <summary>
        /// Top of the stack is the current page; it holds in-place pages and instances passed
        /// explicitly to the navigation service.
        /// </summary>
        private Stack<IMvxViewModel> NavigationStack { get; set; }

        /// <summary>
        /// Always builds a new TViewModel. With NavigationAttribute, it prepares that instance with
        /// the model (when non-null), awaits Initialize, makes it the shell's current page and
        /// pushes it. Otherwise the navigation service builds its own instance and nothing is
        /// pushed, so NavigateBack cannot return to that page.
        /// </summary>
        private async Task AfterNavigate<TViewModel, TModel>(TModel model = null)
       where TViewModel : class, IMvxViewModel<TModel>, IBaseViewModel, new()
       where TModel : class
        {
            IMvxNavigationService navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

            TViewModel viewVodel = new TViewModel();

            //Gestion de navigation
            if (viewVodel.GetType().GetTypeInfo().GetCustomAttribute<NavigationAttribute>() != null)
            {


                // The using block disposes the loading dialog once the page is ready, and also
                // when Prepare or Initialize throws.
                using (UserDialogs.Instance.Loading("Chargement", null, null, true, MaskType.Black))
                {
                    if (model != null) viewVodel.Prepare(model);
                    await viewVodel.Initialize();

                    BaseNavigationViewModel.NavigationViewModel = viewVodel;
                    NavigationStack.Push(viewVodel);
                    // The flag is reset only after Initialize, so the page starts with it false
                    // whatever Initialize did.
                    viewVodel.IsMajEnCours = false;
                }
            }
            else
            {
                if (model != null)
                {
                    await navigationService.Navigate<TViewModel, TModel>(model);
                }
                else
                {
                    await navigationService.Navigate<TViewModel>();
                }

            }
        }
        /// <summary>
        /// Unlike the single-argument overload, this one does not call ProceedNavigation, so
        /// pending edits on the current page are not offered for saving.
        /// </summary>
        public async Task Navigate<TViewModel, TModel>(TModel model = null)
         where TViewModel : class, IMvxViewModel<TModel>, IBaseViewModel, new()
         where TModel : class
        {
            await AfterNavigate<TViewModel, TModel>(model);
        }


        private async Task AfterNavigateBack()
        {
            IMvxNavigationService navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

            // Pops the current page, then peeks at the one below it. With fewer than two entries
            // there is no page to return to and nothing happens.
            if (NavigationStack.Count < 2)
                return;
            // The page being left is dropped here; any saving already happened in
            // ProceedNavigation.
            NavigationStack.Pop();
            IMvxViewModel viewModel = NavigationStack.Peek();

            // An in-place page is restored in the shell and reloaded through RefreshData rather
            // than Initialize; any other page is given back to the navigation service as the same
            // instance.
            if (viewModel.GetType().GetTypeInfo().GetCustomAttribute<NavigationAttribute>() != null)
            {
                BaseNavigationViewModel.NavigationViewModel = viewModel as IBaseViewModel;
                await BaseNavigationViewModel.NavigationViewModel.RefreshData();
            }
            else
            {
                await navigationService.Navigate(viewModel);
            }
        }
        public async Task NavigateBack()
        {
            // Goes back only when ProceedNavigation allows it, so a failed save keeps the user on
            // the current page.
            if (await ProceedNavigation())
                await AfterNavigateBack();
        }

        /// <summary>
        /// Returns false in only one case: the current IBaseViewModel reports pending changes, the
        /// user confirms saving, and SaveBusiness returns false. An empty stack, a page that is not
        /// an IBaseViewModel, no pending changes or a declined save all return true; a declined
        /// save means the edits are left behind. Exceptions from the dialog or the save are
        /// rethrown unchanged.
        /// </summary>
        private async Task<bool> ProceedNavigation()
        {
            try
            {
                if (NavigationStack.Count == 0) return true;

                IMvxViewModel viewModel = NavigationStack.Peek();
                bool proceedAfterNavigateBack = true;

                if (viewModel is IBaseViewModel)
                {
                    IBaseViewModel vm = viewModel as IBaseViewModel;

                    if (vm.IsMaj())
                    {
                        if (await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync())
                        {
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
        /// Checks the attribute on the static type TViewModel, not on the runtime type of the
        /// instance. It reuses the given instance or creates one, calls the parameterless Prepare
        /// and awaits Initialize, then pushes it before setting it as the shell page. This loading
        /// dialog passes no mask type, unlike the model overload.
        /// </summary>
        private async Task AfterNavigate<TViewModel>(TViewModel viewModel = null)
       where TViewModel : class, IMvxViewModel, IBaseViewModel, new()
        {
            IMvxNavigationService navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

            //Gestion de navigation

            if (typeof(TViewModel).GetTypeInfo().GetCustomAttribute<NavigationAttribute>() != null)
            {
                using (UserDialogs.Instance.Loading("Chargement", null, null, true, null))
                {
                    if (viewModel == null)
                        viewModel = new TViewModel();

                    viewModel.Prepare();
                    await viewModel.Initialize();

                    NavigationStack.Push(viewModel);
                    BaseNavigationViewModel.NavigationViewModel = viewModel;
                }
            }
            else
            {
                // A supplied instance is pushed so NavigateBack can return to it; a
                // service-created one leaves the stack untouched.
                if (viewModel != null)
                {
                    NavigationStack.Push(viewModel);
                    await navigationService.Navigate(viewModel);
                }
                else
                {
                    await navigationService.Navigate<TViewModel>();
                }

            }
        }

        /// <summary>
        /// Runs ProceedNavigation first, so leaving a page with unsaved edits prompts before the
        /// new page opens.
        /// </summary>
        public async Task Navigate<TViewModel>(TViewModel viewModel = null)
       where TViewModel : class, IMvxViewModel, IBaseViewModel, new()
        {
            if (await ProceedNavigation())
                await AfterNavigate<TViewModel>(viewModel);
        }

        /// <summary>
        /// Required after any settings change, such as Dns or the cache stamps, for the change to
        /// survive a restart.
        /// </summary>
        public void SaveSettings()
        {
            Mvx.IoCProvider.Resolve<ISettingsProvider>().Save<GlamSettings>(_settings);
        }


        /// <summary>
        /// Queues the action on the UI thread and returns without waiting for it to run.
        /// </summary>
        public void ExecuteUI(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// A non-empty value hides any current dialog and shows the text with "..." appended on the
        /// UI thread; for example, "Synchronisation" shows "Synchronisation...". It then sets
        /// IsBusy to true. Null or empty sets IsBusy to false, which hides the dialog and writes
        /// null back here, and that write stops at the equality check. The "Chargement" fallback
        /// applies only if the text is cleared before the queued action runs.
        /// </summary>
        public string BusyContent
        {
            get { return _BusyContent; }
            set
            {
                if (_BusyContent != value)
                {
                    _BusyContent = value;
                    if (!string.IsNullOrEmpty(BusyContent))
                    {
                        ExecuteUI(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                            var pcont = string.IsNullOrEmpty(_BusyContent) ? "Chargement" : _BusyContent;
                            UserDialogs.Instance.ShowLoading(pcont + "...");
                        });

                    }
                    IsBusy = !string.IsNullOrEmpty(BusyContent);
                }
            }
        }

        /// <summary>
        /// Setting true shows nothing by itself; setting false hides the dialog and clears
        /// BusyContent.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    if (!IsBusy)
                    {
                        ExecuteUI(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });

                        BusyContent = null;
                    }
                }
            }
        }

        public BaseNavigationViewModel BaseNavigationViewModel { get { return _baseNavigationViewModel; } set { SetProperty(ref _baseNavigationViewModel, value); } }

        #endregion


        /// <summary>
        /// Throws InvalidOperationException when the session has no organisme ID.
        /// </summary>
        public Guid CurrentOrganismeID => Session.OrganismeID.Value;

        public double? TauxNormalTVA => 20;

        public bool SeDeconnecterEstVisible { set; get; }
        public bool UtilisateurConnecte { set; get; }
        public async Task OuvrirPageSupport()
        {
            // The current tick count is appended as the query string, so each open builds a
            // different URI.
            await Launcher.TryOpenAsync(new Uri(string.Format("https://support.product.example/index.html?{0}", DateTime.Now.Ticks)));
        }
        public async Task NaviguerVersHomePage()
        {
            await Navigate(new AccueilViewModel());
            Instance?.BaseNavigationViewModel?.DeselectionneMenu();
        }
        public async Task NaviguerVersIdentification()
        {
            // The flags are cleared before the menu is rebuilt, so the menu reflects the
            // logged-out state with whatever profile the session still holds (possibly null).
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
        public async Task NaviguerApresIdentification()
        {
            // The flags are set before the menu is rebuilt, so the menu shows the logged-in
            // entries for the session's profile.
            SeDeconnecterEstVisible = true;
            UtilisateurConnecte = true;
            Instance?.BaseNavigationViewModel?.ConstruireMenu(Instance.BaseNavigationViewModel, Instance.Session.User?.Profil);

            // Outside local mode, reloads the cache when no stamp exists, the stamp is older than
            // 12 hours, or the app version changed; a stamp taken 13 hours ago triggers a reload.
            if (IsLocal==false &&( Instance.Settings.DateActualisationCache == null || Instance.Settings.DateActualisationCache < DateTime.Now.AddHours(-12) || VersionTracking.CurrentVersion != Instance.Settings.VersionActualisationCache))
            {
                await CacheManager.LoadData(CurrentOrganismeID);
                // The stamp and version are recorded only after LoadData completes and are saved
                // at once, so a failed load retries at the next login.
                Instance.Settings.DateActualisationCache = DateTime.Now;
                Instance.Settings.VersionActualisationCache = VersionTracking.CurrentVersion;
                Instance.SaveSettings();
            }

            // Clearing the text also clears IsBusy and hides any loading dialog before the home
            // page opens.
            BusyContent = null;
            await Navigate(new AccueilViewModel());
        }


        #region Facturation
        /// <summary>
        /// Access flags come straight from the persisted settings and change only when those
        /// settings do.
        /// </summary>
        public bool AccesFacturation => Instance.Settings.AccesFacturation;
        #endregion
        #region Grille des prix
        public bool AccesGrilleCHR => Instance.Settings.AccesGrilleCHR;
        public bool AccesGrilleVelo => Instance.Settings.AccesGrilleVelo;
        public bool AccesGrilleMeuble => Instance.Settings.AccesGrilleMeuble;
        #endregion

        #region IsConnected

        private bool _IsLocal { set; get; } = false;
        /// <summary>
        /// Raises change notifications for both IsLocal and TexteModeConnexion on every set, even
        /// when the value is unchanged.
        /// </summary>
        public bool IsLocal { get => _IsLocal; set { _IsLocal = value; RaisePropertyChanged(() => TexteModeConnexion); RaisePropertyChanged(() => IsLocal); } }
        public string TexteModeConnexion => IsLocal ? "mobile" : "central";
        /// <summary>
        /// Computed on each read, so bindings learn of a new width only when SizeApplicationChanged
        /// is called.
        /// </summary>
        public bool TexteModeConnexionVisible => DeviceHelper.Width > 1050;

        public void SizeApplicationChanged()
        {
            RaisePropertyChanged(() => TexteModeConnexionVisible);
        }

        #endregion

        #region Critére utilisateur


        /// <summary>
        /// Uses equality, so a profile value combining several flags matches none of the three; a
        /// null user gives false.
        /// </summary>
        public bool EstRedacteur => Session.User?.Profil == eProfilUtilisateur.Redacteur || Session.User?.Profil == eProfilUtilisateur.Administrateur || Session.User?.Profil == eProfilUtilisateur.SuperAdministrateur;
        public bool EstAdmin => Session.User?.Profil == eProfilUtilisateur.Administrateur;
        /// <summary>
        /// Unlike the checks above, HasFlag matches any profile containing the Smart bit; a null
        /// user or profile gives false.
        /// </summary>
        public bool EstSmart => Session.User?.Profil?.HasFlag(eProfilUtilisateur.Smart) == true;

        #endregion

        public string Version => AppInfo.VersionString;


        private string _Token;
        /// <summary>
        /// Pushes the token into the API client, creating the client with the current Dns if it
        /// does not exist yet.
        /// </summary>
        public string Token { get => _Token; set { _Token = value; APIClient.SetBearerToken(_Token); } }

        #region Lien

        /// <summary>
        /// Plain storage: no change notification is raised, so bindings do not refresh when it
        /// changes.
        /// </summary>
        public string StatusMessage
        {
            get { return _StatusMessage; }
            set
            {
                if (_StatusMessage != value)
                {
                    _StatusMessage = value;
                }
            }
        }


        private ApiClient _apiclient = null;
        /// <summary>
        /// Created on first access with the Dns of that moment and 120, then reused, so later Dns
        /// changes do not reach it.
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
        private string _StatusMessage;

        #endregion

        #region Thesaurus
        private List<Tuple<string, eThesaurus>> _LesTypesThesaurus;
        /// <summary>
        /// Built on first read and then returned as the same list, so a caller that modifies it
        /// changes it for every later caller.
        /// </summary>
        public List<Tuple<string, eThesaurus>> LesTypesThesaurus
        {
            get
            {
                if (_LesTypesThesaurus == null)
                {
                    _LesTypesThesaurus = new List<Tuple<string, eThesaurus>>()
                {
                    new Tuple<string, eThesaurus>("Prestations",eThesaurus.Prestations),
                    new Tuple<string, eThesaurus>("Conforts",eThesaurus.Conforts),
                    new Tuple<string, eThesaurus>("Équipements",eThesaurus.Equipements),
                    new Tuple<string, eThesaurus>("Services",eThesaurus.Services),
                    new Tuple<string, eThesaurus>("Préfecture",eThesaurus.Préfecture),
                    new Tuple<string, eThesaurus>("CléVacances",eThesaurus.CléVacances),
                    new Tuple<string, eThesaurus>("Tourisme et handicap",eThesaurus.TourismeEtHandicap),
                    new Tuple<string, eThesaurus>("Gîtes de France",eThesaurus.GitesDeFrance),
                    new Tuple<string, eThesaurus>("Tarifs",eThesaurus.Tarifs),
                    new Tuple<string, eThesaurus>("Environnement",eThesaurus.Environnement),
                    new Tuple<string, eThesaurus>("Accès",eThesaurus.Acces),
                    new Tuple<string, eThesaurus>("Pays",eThesaurus.Pays),
                    new Tuple<string, eThesaurus>("Autres labels",eThesaurus.Autres),
                    new Tuple<string, eThesaurus>("Meublé de tourisme",eThesaurus.MeubleTourisme),

                };
                }
                return _LesTypesThesaurus;
            }
        }
        #endregion
        /// <summary>
        /// Does nothing when the prompt was cancelled. Otherwise it sends the full exception text,
        /// the user's note and the session details to the support endpoint. Any failure, including
        /// a missing organisme ID, shows a toast with the error message instead of throwing.
        /// </summary>
        public async Task PrevenirSupportAsync(PromptResult prompt, Exception exception)
        {
            try
            {
                if (prompt.Ok)
                {
                    SupportDto support = new SupportDto();
                    support.Organisme = Instance.CurrentOrganismeID.ToString();
                    support.Version = VersionTracking.CurrentVersion;
                    support.Contenu = AfficherException(exception);
                    support.InfoComplementaire = prompt.Text;
                    support.Dns = Instance.Dns;
                    support.Utilisateur = Instance.Session.User?.UtilEmail;
                    support.Mode = Instance.IsLocal ? "Mobile" : "Connecté";

                    await Instance.APIClient.PostAsync<SupportDto, SupportDto>("/api/support", support);
                    UserDialogs.Instance.Toast("Support Envoyé");
                }
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast("Le Message n'a pas pu être envoyé :" + e.Message);
            }
        }

        #region LesStatutsFacture
        private List<Tuple<string, bool?>> _LesStatutsFacture;
        /// <summary>
        /// Built once on first read; the blank first entry pairs with null, beside false and true
        /// for the two settlement states.
        /// </summary>
        public List<Tuple<string, bool?>> LesStatutsFacture
        {
            get
            {
                if (_LesStatutsFacture == null)
                {
                    _LesStatutsFacture = new List<Tuple<string, bool?>>()
                {
                    new Tuple<string, bool?>(" ",null),
                     new Tuple<string, bool?>("En attente de règlement",false),
                    new Tuple<string, bool?>("Réglée",true)
                };
                }
                return _LesStatutsFacture;
            }
        }
        #endregion
    }
}
