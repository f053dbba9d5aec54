/*
 * Drives an admin screen for managing communes: a text search that lists matching communes, and an
 * import viewer that compares one département with the official reference and applies the changes
 * the user ticks. A search goes from TexteRecherche through LoadCommunes to the service, and each
 * result becomes a row item. An import goes from OuvrirImport, which loads départements, to the
 * DepartementSelectionne setter, which starts AnalyserImport, and then to AppliquerImport, which
 * sends the ticked keys, reloads the cache and reruns the search. The static DerniereRecherche
 * outlives each instance, so a later Initialize can restore it. Initialize must run before any
 * command, since it creates CommuneService.
 */
using MvvmCross.Commands;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes.GestionCommunesView")]
    public class GestionCommunesViewModel : BaseViewModel<Commune>
    {
        /// <summary>
        /// The alert text in LoadCommunes writes this value out as "2", so the two must change
        /// together.
        /// </summary>
        private const int NB_CARACTERES_MIN_RECHERCHE = 2;

        /// <summary>
        /// Dernière recherche effectuée, conservée tant que l'utilisateur 
        /// n'a pas cliqué sur « Effacer les critères ».
        /// </summary>
        private static string DerniereRecherche;

        /// <summary>
        /// Stays null until Initialize runs, and the same instance is handed to every result row
        /// built in LoadCommunes.
        /// </summary>
        private ApiCommuneService CommuneService;

        private string _TexteRecherche;
        public string TexteRecherche
        {
            get => _TexteRecherche;
            set => SetProperty(ref _TexteRecherche, value);
        }

        private List<DepartementDTO> _ListeDepartements = new List<DepartementDTO>();
        public List<DepartementDTO> ListeDepartements
        {
            get => _ListeDepartements;
            set => SetProperty(ref _ListeDepartements, value);
        }

        private ObservableCollection<ElementListeGestionCommunesViewModel> _ListeCommunes;
        public ObservableCollection<ElementListeGestionCommunesViewModel> ListeCommunes
        {
            get => _ListeCommunes;
            set => SetProperty(ref _ListeCommunes, value);
        }

        /// <summary>
        /// Each read of a command property builds a new command object.
        /// </summary>
        public IMvxCommand ClickSearchButtonCommand => new MvxAsyncCommand(() => SafeExecuteAsync(LoadCommunes));

        /// <summary>
        /// Clearing the static as well means a later Initialize or RefreshData will not reload the
        /// old search.
        /// </summary>
        public IMvxCommand ClickViderCriteresCommand => new MvxCommand(() =>
        {
            TexteRecherche = null;
            DerniereRecherche = null;
            ListeCommunes = new ObservableCollection<ElementListeGestionCommunesViewModel>();
        });

        /// <summary>
        /// Passes a newly constructed DTO rather than an existing commune's DTO to the detail
        /// screen.
        /// </summary>
        public IMvxCommand AjouterCommuneCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            await ApplicationViewModel.Instance.Navigate<GestionCommunesDetailViewModel, CommuneGestionDTO>(new CommuneGestionDTO());
        }));

        // --- Visionneuse d'import -----------------------------------------------

        private bool _EstImportVisible;
        public bool EstImportVisible
        {
            get => _EstImportVisible;
            set => SetProperty(ref _EstImportVisible, value);
        }

        private DepartementDTO _DepartementSelectionne;
        public DepartementDTO DepartementSelectionne
        {
            get => _DepartementSelectionne;
            set
            {
                // Re-selecting the same département does not start a new analysis, and null never
                // does. The analysis is started without being awaited, so the setter returns
                // before it finishes.
                if (_DepartementSelectionne != value)
                {
                    SetProperty(ref _DepartementSelectionne, value);
                    if (value != null)
                        SafeExecuteAsync(AnalyserImport);
                }
            }
        }

        private List<ElementModificationCommuneViewModel> _ListeModifications = new List<ElementModificationCommuneViewModel>();
        public List<ElementModificationCommuneViewModel> ListeModifications
        {
            get => _ListeModifications;
            set
            {
                // EstListeModificationsVisible and the selection-derived properties are computed
                // from this list, so they are re-raised on every replacement.
                SetProperty(ref _ListeModifications, value);
                RaisePropertyChanged(() => EstListeModificationsVisible);
                SelectionModifiee();
            }
        }

        public bool ToutSelectionner
        {
            // Rows that are not applicable are ignored, and an empty list or one with no
            // applicable row gives false. For example, with two applicable rows both ticked and
            // one non-applicable row unticked, the result is true.
            get => ListeModifications.Any(x => x.EstApplicable) && ListeModifications.Where(x => x.EstApplicable).All(x => x.EstSelectionne);
            set
            {
                // The setter writes the value to every row, not only to the applicable ones.
                // Comparing with the getter first means ticking an already complete selection does
                // nothing.
                if (value != ToutSelectionner)
                    ListeModifications.ForEach(x => x.EstSelectionne = value);
            }
        }

        /// <summary>
        /// Counts every ticked row, whether or not it is applicable.
        /// </summary>
        public int NbSelectionnees => ListeModifications.Count(x => x.EstSelectionne);

        public string LibelleAppliquer => $"Appliquer la sélection ({NbSelectionnees})";

        /// <summary>
        /// These properties have no backing fields, so their bindings update only through these
        /// notifications. The ListeModifications setter calls this, and the method is public
        /// because each row receives this view model.
        /// </summary>
        public void SelectionModifiee()
        {
            RaisePropertyChanged(() => ToutSelectionner);
            RaisePropertyChanged(() => NbSelectionnees);
            RaisePropertyChanged(() => LibelleAppliquer);
            RaisePropertyChanged(() => PeutAppliquerImport);
        }

        private string _ResumeImport;
        public string ResumeImport
        {
            get => _ResumeImport;
            set => SetProperty(ref _ResumeImport, value);
        }

        public bool EstListeModificationsVisible => ListeModifications.Any();
        public bool PeutAppliquerImport => NbSelectionnees > 0;

        public IMvxCommand OuvrirImportCommand => new MvxAsyncCommand(() => SafeExecuteAsync(OuvrirImport));

        /// <summary>
        /// A null département list is treated as empty, and the summary then says the import is
        /// impossible.
        /// </summary>
        private async Task OuvrirImport()
        {
            UserDialogsExtensions.ShowLoading("Chargement des départements");
            var liste = await CommuneService.GetDepartementsPourImport();
            ListeDepartements = liste ?? new List<DepartementDTO>();
            await UserDialogsExtensions.EndingLoading();

            // Writes the backing field directly so that the reset does not go through the setter.
            // The explicit notification then clears the picker.
            _DepartementSelectionne = null;
            RaisePropertyChanged(() => DepartementSelectionne);
            ListeModifications = new List<ElementModificationCommuneViewModel>();
            ResumeImport = ListeDepartements.Any()
                ? "Choisissez un département : les modifications à apporter s'afficheront avant toute mise à jour."
                : "Le référentiel officiel est injoignable depuis le serveur : import impossible pour le moment.";
            EstImportVisible = true;
        }

        private async Task AnalyserImport()
        {
            UserDialogsExtensions.ShowLoading("Comparaison avec le référentiel officiel");
            // The selection is non-null here, because the setter only starts this method for a
            // non-null value.
            var analyse = await CommuneService.AnalyserImport(DepartementSelectionne.Code);
            await UserDialogsExtensions.EndingLoading();

            // A null result and Succes false are handled alike: the list is cleared and the
            // service message is shown, or a default text if there is none.
            if (analyse?.Succes != true)
            {
                ListeModifications = new List<ElementModificationCommuneViewModel>();
                ResumeImport = analyse?.Message ?? "L'analyse n'a pas abouti.";
                return;
            }

            ListeModifications = analyse.Modifications.Select(x => new ElementModificationCommuneViewModel(this, x)).ToList();
            // Groups changes by type and orders them by enum value, labelling each group with its
            // first item's TypeLibelle. For example, two changes of one type and one of another
            // give "A : 2 · B : 1". A note follows if any change is À vérifier.
            ResumeImport = analyse.Modifications.Any()
                ? string.Join(" · ", analyse.Modifications
                                            .GroupBy(x => x.Type)
                                            .OrderBy(g => g.Key)
                                            .Select(g => $"{g.First().TypeLibelle} : {g.Count()}"))
                  + (analyse.Modifications.Any(x => x.Type == eTypeModificationCommune.AVerifier)
                     ? "\nLes lignes « À vérifier » ne seront pas appliquées." : "")
                : $"Les communes du département {DepartementSelectionne.Libelle} sont déjà à jour.";
        }

        /// <summary>
        /// Only hides the viewer. Its lists and selection are reset the next time OuvrirImport
        /// runs.
        /// </summary>
        public IMvxCommand AnnulerImportCommand => new MvxCommand(() => EstImportVisible = false);

        public IMvxCommand AppliquerImportCommand => new MvxAsyncCommand(() => SafeExecuteAsync(AppliquerImport));

        private async Task AppliquerImport()
        {
            // Returns quietly when nothing is ticked, even if the command is invoked.
            if (!PeutAppliquerImport) return;

            var ok = await UserDialogsExtensions.ConfirmAsync(
                $"Appliquer les {NbSelectionnees} modification(s) cochée(s) au département {DepartementSelectionne.Libelle} ?\n"
                + "Les fusions et suppressions sont irréversibles.",
                title: "Importer les communes", okText: "Appliquer", cancelText: "Annuler");
            if (!ok) return;

            UserDialogsExtensions.ShowLoading("Mise à jour des communes");
            // Only the keys of the ticked rows are sent.
            var cles = ListeModifications.Where(x => x.EstSelectionne).Select(x => x.Modification.Cle).ToList();
            var resultat = await CommuneService.AppliquerImport(DepartementSelectionne.Code, cles);
            // The cache reloads only after a success, and before the loading indicator ends so
            // that the indicator covers it. A null OrganismeID becomes 0.
            if (resultat?.Succes == true)
                await CacheManager.LoadData(ApplicationViewModel.Instance.Session.OrganismeID.GetValueOrDefault());
            await UserDialogsExtensions.EndingLoading();

            if (resultat?.Succes != true)
            {
                await UserDialogsExtensions.AlertAsync(resultat?.Message ?? "L'opération n'a pas abouti.", title: "Import impossible", okText: "Ok");
                return;
            }

            EstImportVisible = false;
            UserDialogsExtensions.Toast(resultat.Message, UserDialogsExtensions.eToastType.Ok);

            // On relance la recherche sur le département traité : l'utilisateur voit 
            // immédiatement les communes supprimées disparaître et les nouvelles apparaître.
            TexteRecherche = DepartementSelectionne.Code;
            // The code goes through the same two-character check as a typed search and replaces
            // DerniereRecherche.
            await LoadCommunes();
        }

        /// <summary>
        /// The service and an empty list are created before the stored search is restored, because
        /// LoadCommunes needs both.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            CommuneService = new ApiCommuneService();
            ListeCommunes = new ObservableCollection<ElementListeGestionCommunesViewModel>();

            // Retour sur l'écran : l'utilisateur retrouve sa recherche telle qu'il l'a laissée.
            if (!string.IsNullOrEmpty(DerniereRecherche))
            {
                TexteRecherche = DerniereRecherche;
                await LoadCommunes();
            }
        }

        /// <summary>
        /// Reruns the search with the current TexteRecherche only when a search has been stored, so
        /// an empty screen stays empty.
        /// </summary>
        public override async Task RefreshData()
        {
            if (!string.IsNullOrEmpty(DerniereRecherche))
                await LoadCommunes();
        }

        public async Task LoadCommunes()
        {
            var recherche = TexteRecherche?.Trim();
            // The check runs after trimming, so "  a " becomes "a", has a length of 1 and triggers
            // the alert.
            if (string.IsNullOrEmpty(recherche) || recherche.Length < NB_CARACTERES_MIN_RECHERCHE)
            {
                await UserDialogsExtensions.AlertAsync(
                    "Saisissez au moins 2 caractères : nom, code postal ou code Insee.",
                    title: "Recherche de communes", okText: "Ok");
                return;
            }

            UserDialogsExtensions.ShowLoading("Chargement des communes");
            // The search is stored after validation but before the service call, so it is kept
            // even if the call fails.
            DerniereRecherche = recherche;

            // A null result gives an empty list. Each row receives this view model and the shared
            // service.
            var liste = await CommuneService.RechercherPourGestion(recherche);
            ListeCommunes = new ObservableCollection<ElementListeGestionCommunesViewModel>(
                (liste ?? new List<CommuneGestionDTO>()).Select(x => new ElementListeGestionCommunesViewModel(this, x, CommuneService)));
            StatusMessage = $"{ListeCommunes.Count} Résultats";

            await UserDialogsExtensions.EndingLoading();
        }
    }
}
