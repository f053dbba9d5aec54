/*
 * Presents one Organisme as a row in LesOrganismesViewModel's list, showing its OrgaNom. Editing
 * navigates to LesOrganismesDetailViewModel with the wrapped Organisme as the parameter. Deleting
 * asks for confirmation, calls the API delete with the organisme ID, then has the parent reload
 * its list.
 */
using System;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.YaacaDataModelSync;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
	public class ElementListeOrganismeViewModel : BaseViewModel
	{
		#region Constructeur

		public ElementListeOrganismeViewModel(LesOrganismesViewModel parent, Organisme organisme) : base()
		{
			this.Parent = parent;
			this.Organisme = organisme;
		}

		private Organisme Organisme;

		private readonly LesOrganismesViewModel Parent;

		public bool PeutSupprimer
		{
			// Read from the parent on every access; this row raises no change notification for it.
			get { return Parent.PeutSupprimer ; }
		}

		public string Libelle
		{
			get { return Organisme.OrgaNom; }
		}
		#endregion
		#region Commandes
		public IMvxCommand ModifierOrganismeCommand
		{
			get
			{
				return new MvxCommand(ModifierOrganisme);
			}
		}

		private async void ModifierOrganisme()
		{
			await ApplicationViewModel.Instance.Navigate<LesOrganismesDetailViewModel, Organisme>(this.Organisme);
		}

		public IMvxCommand SupprimerOrganismeCommand
		{
			get
			{
				return new MvxCommand(SupprimerOrganisme);
			}
		}

		private async void SupprimerOrganisme()
		{
			bool confirmation = await UserDialogsExtensions.ConfirmAsync("Êtes-vous sûr de vouloir supprimer cet organisme ?");
			if (confirmation)
			{
				// The loading indicator stays up until both the delete and the parent reload have
				// finished, because disposal happens after both awaits.
				using (UserDialogs.Instance.Loading("Supprimer"))
				{
					await new ApiServiceImpl<Organisme>().ApiDelete(this.Organisme.OrganismeID.ToString());
					await Parent.LoadOrganismes();
				}
			}
		}

		#endregion
	}
}
