/*
 * Represents one report row in the reports list by wrapping a Rapport together with the parent
 * list view model. The label reads and writes straight through to the wrapped Rapport. The edit
 * command opens the detail screen with that same Rapport. The delete command removes the report
 * through the API and then has the parent reload its list.
 */
using System;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Service;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Acr.UserDialogs;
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
            get => Rapport.RappLibelle;
            set
            {
                // The equality check means setting the same label raises no change notification
                // and leaves the Rapport untouched.
                if (Rapport.RappLibelle != value)
                {
                    Rapport.RappLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        public IMvxCommand ModifierRapportCommand => new MvxCommand(ModifierRapport);
        private async void ModifierRapport()
        {
            await ApplicationViewModel.Instance.Navigate<LesRapportsDetailViewModel, Rapport>(Rapport);
        }

        public IMvxCommand SupprimerRapportCommand => new MvxCommand(SupprimerRapport);
        private async void SupprimerRapport()
        {
            // The loading dialog stays up across both the delete and the list reload, and
            // disposing it at the end of the using block hides it even if either call throws.
            using (UserDialogs.Instance.Loading("Suppression"))
            {
                var serviceRapports = new ApiServiceImpl<Rapport>();
                await serviceRapports.ApiDelete(Rapport.RapportID.ToString());
                await Parent.LoadRapports();
            }
        }
    }
}
