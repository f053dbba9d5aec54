/*
 * Loads organismes from the API and shows each one as an ElementListeOrganismeViewModel row. A
 * supervisor session sees every organisme, and any other session sees only the one matching its
 * OrganismeID. Initialize and RefreshData both go through LoadOrganismes. After each load the
 * whole list is replaced and PeutSupprimer is re-raised, because that flag is derived from the row
 * count. The add command opens the detail page with an empty Organisme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Acr.UserDialogs;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.LesOrganismesView")]
    public class LesOrganismesViewModel : BaseViewModel<Organisme>
    {
		#region Attributes

		private List<ElementListeOrganismeViewModel> _ListeOrganismes;

		#endregion

		#region Propriétés PUBLIC

		#endregion

		#region Consctructeur

		#endregion

		#region Methode PUBLIC
		public override async Task Initialize()
        {
            await RefreshData();
        }

        public override async Task RefreshData()
        {
            await LoadOrganismes();
        }

        public bool PeutSupprimer
        {
            get
            {
                // True only when there are two or more rows. For example, a non-supervisor whose
                // filter leaves a single row gets false.
                return this.ListeOrganismes.Count > 1;
            }
        }

        public async Task LoadOrganismes()
        {
            // Disposing the dialog at the end of the using block closes it, even if the API call
            // throws.
            using (var loading = UserDialogs.Instance.Loading("Chargement", null, null, true, null))
            {
                loading.Show();

                var service = new ApiServiceImpl<Organisme>();
                var listTous = await service.ApiGetList();
                var listOrga = new List<ElementListeOrganismeViewModel>();
                // Supervisors get every organisme. Others get only rows whose OrganismeID equals
                // the session's; for example, session ID 3 keeps only organisme 3.
                if (ApplicationViewModel.Instance.Session.IsSuperviseur)
                {
                    listTous.ForEach(x => { listOrga.Add(new ElementListeOrganismeViewModel(this, x)); });
                }
                else
                {
                    listTous.Where(x => x.OrganismeID == ApplicationViewModel.Instance.Session.OrganismeID)
                        .ToList().ForEach(x => { listOrga.Add(new ElementListeOrganismeViewModel(this, x)); });
                }
                // A new list instance is assigned on every load, so the setter's reference check
                // lets it through and bindings are notified.
                ListeOrganismes = listOrga;
                await RaisePropertyChanged(nameof(PeutSupprimer));
            }
        }


		#endregion

		#region Methodes PRIVATE 

		#endregion
		#region Commands 
		public List<ElementListeOrganismeViewModel> ListeOrganismes
		{
			get => _ListeOrganismes; set
			{
				// Returns early when the same instance is assigned. Changing the existing list in
				// place therefore raises no change notification.
				if (_ListeOrganismes == value)
					return;
				SetProperty(ref _ListeOrganismes, value);
				
			}
		}
		public IMvxCommand AjouterOrganismeCommand
        {
            get { return new MvxCommand(AjouterOrganisme); }
        }

        private async void AjouterOrganisme()
        {
            // Passing a new, empty Organisme makes the detail page create a record instead of
            // editing one.
            await ApplicationViewModel.Instance.Navigate<LesOrganismesDetailViewModel, Organisme>(new Organisme() { });
        }

        #endregion
    }
}
