/*
 * Wraps one Rapport as a row of the report list and exposes its label for binding. It also offers
 * two commands: editing navigates to the detail view model with this Rapport as its parameter, and
 * deleting calls the API and then asks the parent list to reload. The parent passed to the
 * constructor is what lets a row refresh the list it belongs to.
 */
using System;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesRapports
{
    public class ElementListeRapportsViewModel : BaseViewModel
    {
        private LesRapportsViewModel Parent;

        private Rapport Rapport;

        public ElementListeRapportsViewModel(LesRapportsViewModel parent, Rapport rapport)
        {
            Parent = parent;
            Rapport = rapport;
        }

        public string Libelle
        {
            get
            {
                return Rapport.RappLibelle;
            }
            set
            {
                // The change notification is raised only when the label really differs, so
                // assigning the same text does nothing.
                if (Rapport.RappLibelle != value)
                {
                    Rapport.RappLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }
        /// <summary>
        /// Modifier Rapport
        /// </summary>
        public IMvxCommand ModifierRapportCommand
        {
            get
            {
                // Each read of the property builds a new command object, and the work runs inside
                // SafeExecuteAsync under the command's name.
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await ModifierRapport(), nameof(ModifierRapportCommand)));
            }
        }
        private async Task ModifierRapport()
        {
            await ApplicationViewModel.Instance.Navigate<LesRapportsDetailViewModel, Rapport>(Rapport);
        }

        /// <summary>
        /// Supprimer Rapport
        /// </summary>
        public IMvxCommand SupprimerRapportCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await SupprimerRapport(), nameof(SupprimerRapportCommand)));
            }
        }

        private async Task SupprimerRapport()
        {
            UserDialogsExtensions.ShowLoading("Chargement");

            // The API delete is keyed by the report id in its string form.
            var result = await new ApiServiceImpl<Rapport>().ApiDelete(Rapport.RapportID.ToString());

            // The parent reloads its whole list after the delete so the removed row disappears.
            // The loading indicator opened above stays up until that reload finishes.
            await Parent.LoadRapports();

            await UserDialogsExtensions.EndingLoading();
        }
    }
}
