/*
 * Edits a single Dictionnaire held in Business and saves it through the API;
 * LesParametragesViewModel navigates here with a new empty Dictionnaire when adding. Each property
 * maps onto one field of Business and notifies the view only when the value differs.
 * SaveParametrage chooses between create and update from the identifier, and ClickSaveButton wraps
 * that call in a loading indicator.
 */
using KellermanSoftware.CompareNetObjects;
using MvvmCross.Commands;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.LesParametragesDetailView")]
    public class LesParametragesDetailViewModel : BaseViewModel<Dictionnaire>
    {
        #region Methode overridée
        /// <summary>
        /// Méthode appelée initailement afin d'initialiser le viewModel
        /// </summary>
        public override async Task Initialize()
        {
            // Only the base initialisation runs and no data is loaded here, so the page shows
            // whatever Dictionnaire Business already holds.
            await base.Initialize();
        }
        #endregion
        #region Propriétés

        public string Libelle
        {
            // Every property reads Business directly with no null check, so Business must be set
            // before the view binds.
            get { return this.Business.DictLibelle; }
            set
            {
                if (this.Business.DictLibelle != value)
                {
                    this.Business.DictLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        public int? Numero
        {
            get { return this.Business.DictNumeroOrdre; }
            set
            {
                if (this.Business.DictNumeroOrdre != value)
                {
                    this.Business.DictNumeroOrdre = value;
                    RaisePropertyChanged(() => Numero);
                }
            }
        }

        public string? Table
        {
            get { return this.Business.DictTable; }
            set
            {
                if (this.Business.DictTable != value)
                {
                    this.Business.DictTable = value;
                    RaisePropertyChanged(() => Table);
                }
            }
        }

        public string? Colonne
        {
            get { return this.Business.DictNomColonne; }
            set
            {
                if (this.Business.DictNomColonne != value)
                {
                    this.Business.DictNomColonne = value;
                    RaisePropertyChanged(() => Colonne);
                }
            }
        }

        public bool? IsProp
        {
            get { return this.Business.DictSimplifieProprietaire; }
            set
            {
                if (this.Business.DictSimplifieProprietaire != value)
                {
                    this.Business.DictSimplifieProprietaire = value;
                    RaisePropertyChanged(() => IsProp);
                }
            }
        }

        public bool? IsMeuble
        {
            get { return this.Business.DictSimplifieMeuble; }
            set
            {
                if (this.Business.DictSimplifieMeuble != value)
                {
                    this.Business.DictSimplifieMeuble = value;
                    RaisePropertyChanged(() => IsMeuble);
                }
            }
        }

        public bool? IsVisite
        {
            get { return this.Business.DictSimplifieVisite; }
            set
            {
                if (this.Business.DictSimplifieVisite  != value)
                {
                    this.Business.DictSimplifieVisite = value;
                    RaisePropertyChanged(() => IsVisite);
                }
            }
        }


        #endregion
        #region Méthodes privées

        public async Task SaveParametrage()
        {
            // Guid.Empty means the entry has no server identity yet, so it is created; any other
            // identifier is treated as existing and updated.
            if (this.Business.DictionnaireID == Guid.Empty)
            {
                // Business is replaced by the object the API returns. A second save on the same
                // page then takes the update branch, provided the returned entry carries its new
                // identifier.
                this.Business = await new ApiServiceImpl<Dictionnaire>().ApiCreate(this.Business);
            }
            else
            {
                // Only awaited; Business keeps the locally edited values.
                await new ApiServiceImpl<Dictionnaire>().ApiUpdate(this.Business);
            }
        }

        #endregion
        #region Commandes

        public IMvxCommand ClickSaveButtonCommand
        {
            get
            {
                // Errors from the save go through SafeExecuteAsync under this command name.
                return new MvxAsyncCommand(() => SafeExecuteAsync(ClickSaveButton, "ClickSaveButtonCommand"));
            }
        }

        async Task ClickSaveButton()
        {
            // The loading indicator wraps only the save. No navigation or list refresh follows, so
            // the list page shows a new entry only once LoadLesParametrages runs again.
            UserDialogsExtensions.ShowLoading("Enregistrement");
            await SaveParametrage();
            await UserDialogsExtensions.EndingLoading();
        }
        #endregion
    }
}
