/*
 * Lists the contacts returned by GetOTs for administration. It fetches them through
 * ApiContactManager and keeps only the session's organisation unless the user is a supervisor.
 * Each contact is wrapped in a row view model linked back to this one, and the result is published
 * as a new list. Loading runs when the screen initialises, and the add command opens the detail
 * screen with an empty Contact.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices.LesOfficesView")]
    public class LesOfficesViewModel : BaseViewModel<Contact>
    {
        #region Variables privées

        /// <summary>
        /// Created once per view model and reused by every load.
        /// </summary>
        private readonly ApiContactManager _ApiContactManager;
        private List<ElementListeOfficeViewModel> _ListeOffices;

        #endregion Variables privées

        #region Constructeur

        public LesOfficesViewModel() : base()
        {
            _ApiContactManager = new ApiContactManager();
        }

        #endregion Constructeur

        #region Surcharge BaseViewModel

        public async override Task Initialize()
        {
            await base.Initialize();
            await LoadOffices();
        }

        #endregion Surcharge BaseViewModel

        #region Méthodes publics

        public async Task LoadOffices()
        {
            using (var loading = UserDialogs.Instance.Loading("Chargement"))
            {
                loading.Show();

                var listCont = await _ApiContactManager.GetOTs();
                // Non-supervisor sessions must carry an OrganismeID, since .Value is read for each
                // contact compared; supervisors see the full list.
                if (!ApplicationViewModel.Instance.Session.IsSuperviseur)
                {
                    listCont = listCont.Where(x => x.OrganismeID == ApplicationViewModel.Instance.Session.OrganismeID.Value).ToList();
                }

                // A new list is built on every load, so the reference differs and SetProperty
                // raises the change notification.
                List<ElementListeOfficeViewModel> listOff = new List<ElementListeOfficeViewModel>();

                listCont.ForEach(x =>
                {
                    listOff.Add(new ElementListeOfficeViewModel(this, x));
                });

                ListeOffices = listOff;
            }
        }

        #endregion Méthodes publics

        #region Propriétés ViewModel

        public List<ElementListeOfficeViewModel> ListeOffices
        {
            get { return _ListeOffices; }
            set
            {
                if (_ListeOffices != value)
                {
                    SetProperty(ref _ListeOffices, value);
                }
            }
        }

        #endregion Propriétés ViewModel

        #region Commandes

        public IMvxCommand AjouterOfficeCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(AjouterOffice);
            }
        }

        /// <summary>
        /// A fresh, empty Contact is passed for the detail screen to fill in.
        /// </summary>
        private async void AjouterOffice()
        {
            await ApplicationViewModel.Instance.Navigate<LesOfficesDetailViewModel, Contact>(new Contact());
        }

        #endregion Commandes
    }
}
