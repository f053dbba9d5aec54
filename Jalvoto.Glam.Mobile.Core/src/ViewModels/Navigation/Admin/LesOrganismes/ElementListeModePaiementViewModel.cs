/*
 * Wraps one ModePaiement as an editable row for LesOrganismesDetailViewModel. The label is read
 * and written straight through to the wrapped model, and a changed label sets HasBeenModified.
 * Deletion is handed back to the parent, which receives this row itself.
 */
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
	public class ElementListeModePaiementViewModel : BaseViewModel
	{
		#region Constructeur

		public ElementListeModePaiementViewModel(LesOrganismesDetailViewModel parent, ModePaiement modePaiement) : base()
		{
			this.Parent = parent;
			this.ModePaiement = modePaiement;
		}
		#endregion

		public ModePaiement ModePaiement { get; set; }

		private readonly LesOrganismesDetailViewModel Parent;

		public string Libelle
		{
			get { return ModePaiement.ModePaieLibelle; }
			set
			{
				// Writing the same text again neither sets HasBeenModified nor raises a change
				// notification.
				if (ModePaiement.ModePaieLibelle != value)
				{
					ModePaiement.ModePaieLibelle = value;
					// Nothing in this class resets the flag to false, so once set it stays true.
					HasBeenModified = true;
					RaisePropertyChanged(() => Libelle);
				}
			}
		}

		private bool _HasBeenModified;
		public bool HasBeenModified
		{
			get { return _HasBeenModified; }
			set
			{
				if (_HasBeenModified != value)
				{
					SetProperty(ref _HasBeenModified, value);
				}
			}
		}

		public IMvxCommand SupprimerModePaiementCommand
		{
			get { return new MvxCommand(SupprimerModePaiement); }
		}

		private void SupprimerModePaiement()
		{
			// The parent receives the row wrapper rather than the bare ModePaiement.
			Parent.SupprimerModePaiement(this);
		}
	}
}
