/*
 * Backs one editable row of the communes admin list. It exposes a CInfoCommune's INSEE code and
 * name for binding, and saves or deletes the commune through an ApiCommuneManager. Edits write
 * straight into the wrapped CInfoCommune, and each edit re-evaluates CanSave. After a save or a
 * delete, the row asks its parent LesCommunesViewModel to reload the list, so the row itself may
 * be replaced.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCommunes
{
    using Jalvoto.Glam.Models;
    using Jalvoto.Glam.Mobile.Core.Attributes;
    using Jalvoto.Glam.Mobile.Core.Extension;
    using Jalvoto.Glam.Mobile.Core.Services.Implementations;
    using Jalvoto.Glam.Mobile.Core.Services.Manager;
    using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
    using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
    using MvvmCross.Commands;

    public class ElementListeLesCommunesViewModel : BaseViewModel
    {
        private CInfoCommune Commune;
        private readonly LesCommunesViewModel Parent;
        private Services.Manager.Implementations.ICommuneManager CommuneManager;

        /// <summary>
        /// When creation is true the row is a new, unsaved commune, so CanDelete starts false;
        /// otherwise it starts true.
        /// </summary>
        public ElementListeLesCommunesViewModel(LesCommunesViewModel parent, CInfoCommune commune, bool creation = false)
        {
            Parent = parent;
            Commune = commune;
            CanDelete = !creation;

            CommuneManager = new ApiCommuneManager();
        }

        public string CodeInsee
        {
            get => Commune.ID;
            set
            {
                // Raises CanSave as well because CanSave is derived from this code; assigning the
                // same value raises nothing.
                if (Commune.ID != value)
                {
                    Commune.ID = value;
                    RaisePropertyChanged(() => CodeInsee);
                    RaisePropertyChanged(() => CanSave);
                }
            }
        }

        public string Libelle
        {
            get => Commune.Nom;
            set
            {
                if (Commune.Nom != value)
                {
                    Commune.Nom = value;
                    RaisePropertyChanged(() => Libelle);
                    RaisePropertyChanged(() => CanSave);
                }
            }
        }

        /// <summary>
        /// True only for a code of exactly five characters and a non-empty name; a null code or
        /// name gives false through the null-conditional. For example "7505" fails, while "75056"
        /// with "Paris" passes.
        /// </summary>
        public bool CanSave => CodeInsee?.Length == 5 && Libelle?.Length >= 1;

        private bool _CanDelete;
        public bool CanDelete
        {
            get => _CanDelete;

            set
            {
                _CanDelete = value;
                RaisePropertyChanged(() => CanDelete);
            }
        }

        public IMvxCommand EnregistrerCommand => new MvxCommand(Enregistrer);

        private async void Enregistrer()
        {
            // Ignores the command without a message while the row is invalid, so an incomplete
            // commune never reaches the API.
            if (!CanSave)
                return;

            UserDialogsExtensions.ShowLoading("Enregistrement");
            try
            {
                await CommuneManager.Enregistrer(Commune);

                // Runs only after the API save succeeds; an exception skips the cache add and the
                // reload, while finally still closes the loading dialog.
                CacheManager.Cache.LesCommunes.Add(Commune);

                await Parent.LoadLesCommunes();
            }
            finally
            {
                await UserDialogsExtensions.EndingLoading();
            }
        }

        public IMvxCommand SupprimerCommand => new MvxCommand(Supprimer);

        private async void Supprimer()
        {
            UserDialogsExtensions.ShowLoading("Suppression");
            try
            {
                await CommuneManager.Supprimer(Commune);
                await Parent.LoadLesCommunes();
            }
            finally
            {
                await UserDialogsExtensions.EndingLoading();
            }
        }
    }
}
