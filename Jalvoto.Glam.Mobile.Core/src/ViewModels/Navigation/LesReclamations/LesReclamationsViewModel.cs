/*
 * Backs the complaint screens. A list view model fetches the Reclamation records through the API
 * service and wraps each one in a row view model. A detail view model edits one Reclamation in
 * place and saves it. Rows read their fields straight from the wrapped Reclamation and open the
 * detail screen with that same object. The list's add command opens the detail screen with a new
 * Reclamation instead. In the detail view model each setter writes into Business and raises the
 * matching change, and SaveReclamation picks create or update from the ID.
 */
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Acr.UserDialogs;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesReclamations
{
	/// <summary>
	/// Read-only row for one Reclamation. Most properties pass a field of the wrapped object
	/// through without conversion, so null values reach the view as they are.
	/// </summary>
	public class ElementListeReclamationsViewModel : BaseViewModel
	{
		private LesReclamationsViewModel Parent { get; set; }
		private Reclamation Reclamation { get; set; }

		public ElementListeReclamationsViewModel(LesReclamationsViewModel parent, Reclamation reclamation)
		{
			Parent = parent;
			Reclamation = reclamation;
		}

		public DateTime? Date
		{
			get
			{
				return (Reclamation.ReclDateReception);
			}
		}
		public eReclamationType? Type
		{
			get
			{
				return (Reclamation.ReclType);
			}
		}
		public string PropMand
		{
			get
			{
				return ("J'ai pas trouvé où c'était dans la bdd");
			}
		}
		public string Nature
		{
			get
			{
				return (Reclamation.ReclNature);
			}
		}
		public string By
		{
			get
			{
				return (Reclamation.ReclReponsePrisEnCharge);
			}
		}
		public DateTime? AnswerDate
		{
			get
			{
				return (Reclamation.ReclDateReponse);
			}
		}
		public string AnswerKind
		{
			get
			{
				return (Reclamation.ReclReponseNature);
			}
		}
		public bool? SatisfCheck
		{
			get
			{
				return (Reclamation.ReclSatisfactionClient);
			}
		}
		public string Satisfaction
		{
			get
			{
				return (Reclamation.ReclSatisfactionCommentaires);
			}
		}
		public string Commentaire
		{
			get
			{
				return (Reclamation.ReclCommentaires);
			}
		}
		/// <summary>
		/// Each read builds a new MvxCommand bound to this row, and the other command properties in
		/// this file follow the same pattern.
		/// </summary>
		public IMvxCommand ModifierReclamationCommand
		{
			get
			{
				return new MvxCommand(ModifierReclamation);
			}
		}
		/// <summary>
		/// async void so it fits the Action that MvxCommand takes. The detail screen receives this
		/// row's Reclamation as its navigation parameter.
		/// </summary>
		async private void ModifierReclamation()
		{
			await ApplicationViewModel.Instance.Navigate<LesReclamationsDetailViewModel, Reclamation>(Reclamation);
		}

		public IMvxCommand SupprimerReclamationCommand
		{
			get
			{
				return new MvxCommand(SupprimerReclamation);
			}
		}
		private void SupprimerReclamation()
		{
			UserDialogs.Instance.Toast("A implémenter : supprimer ");
		}
	}

	/// <summary>
	/// Edits the Reclamation held in Business in place. Nothing reaches the server until
	/// SaveReclamation is called.
	/// </summary>
	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.LesReclamationsDetailViews")]
	public class LesReclamationsDetailViewModel : BaseViewModel<Reclamation>
	{
		bool _IsProp;
		bool _IsClient;
		bool _IsInformationsSelected;
		bool _IsSignSelected;

		public override async Task Initialize()
		{
			await base.Initialize();
			// The Informations tab starts selected, and the sign tab keeps its default of false.
			IsInformationsSelected = true;
		}

		public async Task SaveReclamation()
		{
			// Guid.Empty marks a complaint not yet stored, such as the new Reclamation sent by the
			// list's add command. Business is replaced with the object ApiCreate returns, so a
			// later save goes to ApiUpdate once that object carries a non-empty ID.
			if (Business.ReclamationID == Guid.Empty)
				Business = await new ApiServiceImpl<Reclamation>().ApiCreate(Business);
			else
				await new ApiServiceImpl<Reclamation>().ApiUpdate(Business);
		}

		public string Noms
		{
			get
			{
				return (Business.ReclNomClient);
			}
			set
			{
				if (Business.ReclNomClient != value)
				{
					Business.ReclNomClient = value;
					RaisePropertyChanged(() => Noms);
				}
			}
		}
		/// <summary>
		/// The getter works the value out from ReclType and overwrites the field on each read; the
		/// setter writes ReclType, so the choice is kept and saved. Any type other than Client
		/// counts as an owner.
		/// </summary>
		public bool IsProp
		{
			get
			{
				if (Business.ReclType == eReclamationType.Client)
					_IsProp = false;
				else
					_IsProp = true;
				return (_IsProp);
			}
			set
			{
				if (_IsProp != value)
				{
					_IsProp = value;
					Business.ReclType = value ? eReclamationType.ProprietaireMandataire : eReclamationType.Client;
					RaisePropertyChanged(() => IsProp);
				}
			}
		}
		/// <summary>
		/// Mirror of IsProp: the getter recomputes from ReclType and overwrites _IsClient. Setting
		/// true maps ReclType to Client and false maps it to ProprietaireMandataire, so one change
		/// of ReclType flips both flags on their next read.
		/// </summary>
		public bool IsClient
		{
			get
			{
				if (Business.ReclType == eReclamationType.Client)
					_IsClient = true;
				else
					_IsClient = false;
				return (_IsClient);
			}
			set
			{
				if (_IsClient != value)
				{
					_IsClient = value;
					Business.ReclType = value ? eReclamationType.Client : eReclamationType.ProprietaireMandataire;
					RaisePropertyChanged(() => IsClient);
				}
			}
		}
		public string Nature
		{
			get
			{
				return (Business.ReclNature);
			}
			set
			{
				if (Business.ReclNature != value)
				{
					Business.ReclNature = value;
					RaisePropertyChanged(() => Nature);
				}
			}
		}
		public string NatureReponse
		{
			get
			{
				return (Business.ReclReponseNature);
			}
			set
			{
				if (Business.ReclReponseNature != value)
				{
					Business.ReclReponseNature = value;
					RaisePropertyChanged(() => NatureReponse);
				}
			}
		}
		/// <summary>
		/// Three-state value, where null stays distinct from false and is stored as such.
		/// </summary>
		public bool? IsSatisf
		{
			get
			{
				return (Business.ReclSatisfactionClient);
			}
			set
			{
				if (Business.ReclSatisfactionClient != value)
				{
					Business.ReclSatisfactionClient = value;
					RaisePropertyChanged(() => IsSatisf);
				}
			}
		}
		public string Satisfaction
		{
			get
			{
				return (Business.ReclSatisfactionCommentaires);
			}
			set
			{
				if (Business.ReclSatisfactionCommentaires != value)
				{
					Business.ReclSatisfactionCommentaires = value;
					RaisePropertyChanged(() => Satisfaction);
				}
			}
		}
		public string Commentaire
		{
			get
			{
				return (Business.ReclCommentaires);
			}
			set
			{
				if (Business.ReclCommentaires != value)
				{
					Business.ReclCommentaires = value;
					RaisePropertyChanged(() => Commentaire);
				}
			}
		}

		public bool IsInformationsSelected
		{
			get { return _IsInformationsSelected; }
			set
			{
				// With this guard, SetProperty runs and raises a change only when the flag really
				// changes.
				if(_IsInformationsSelected != value)
					SetProperty(ref _IsInformationsSelected, value);
			}
		}
		public bool IsSignSelected
		{
			get { return _IsSignSelected; }
			set
			{
				if (_IsSignSelected != value)
					SetProperty(ref _IsSignSelected, value);
			}
		}
		public IMvxCommand SelectInformationsCommand
		{
			get
			{
				return new MvxCommand(SelectInformations);
			}
		}
		/// <summary>
		/// Clears the other tab before setting this one, so after either select command only one
		/// tab flag is true.
		/// </summary>
		void SelectInformations()
		{
			IsSignSelected = false;
			IsInformationsSelected = true;
		}

		public IMvxCommand SelectSignCommand
		{
			get
			{
				return new MvxCommand(SelectSign);
			}
		}

		void SelectSign()
		{
			IsInformationsSelected = false;
			IsSignSelected = true;
		}
	}

	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.LesReclamationsView")]
	public class LesReclamationsViewModel : BaseViewModel<Reclamation>
	{
		private List<ElementListeReclamationsViewModel> _ListeReclamations;
		bool _IsRechercheAvanceeExpanded;


		public override async Task Initialize()
		{
			await base.Initialize();
		}

		/// <summary>
		/// async void so the search command can call it without awaiting. Any failure, including
		/// one from the API call, is caught here and shown as a toast instead of escaping. The
		/// loading dialog is disposed when the using block ends, on success or on an exception.
		/// </summary>
		public async void LoadReclamations()
		{
			try
			{
			using (UserDialogs.Instance.Loading("Chargement", null, null, true))
			{
				var res = await new ApiServiceImpl<Reclamation>().ApiGetList();
				var listUtil = new List<ElementListeReclamationsViewModel>();

				// Each row gets this list view model as parent. An empty result gives an empty
				// list rather than null.
				res.ForEach(x => listUtil.Add(new ElementListeReclamationsViewModel(this, x)));
				// A new list instance is assigned each time, so the reference check in the setter
				// passes and bound views refresh even when the content is the same.
				ListeReclamations = listUtil;
			}
			}
			catch (Exception)
			{
				UserDialogs.Instance.Toast("Erreur lors du chargement");
			}
		}

		public List<ElementListeReclamationsViewModel> ListeReclamations
		{
			get => _ListeReclamations;
			set
			{
				if (_ListeReclamations != value)
				{
					SetProperty(ref _ListeReclamations, value);
				}
			}
		}

		public bool IsRechercheAvanceeExpanded
		{
			get
			{
				return _IsRechercheAvanceeExpanded;
			}
			set
			{
				if (_IsRechercheAvanceeExpanded != value)
				{
					SetProperty(ref _IsRechercheAvanceeExpanded, value);
				}
			}
		}

		public IMvxCommand ClickSearchButtonCommand
		{
			get
			{
				return new MvxCommand(ClickSearchButton);
			}
		}
		private void ClickSearchButton()
		{
			// Reloads the whole list through LoadReclamations.
			LoadReclamations();
		}

		public IMvxCommand ToogleExpandRechercheAvanceeCommand
		{
			get
			{
				return new MvxCommand(ToogleExpandRechercheAvancee);
			}
		}

		private void ToogleExpandRechercheAvancee()
		{
			// The new value always differs from the old one, so the setter always raises the
			// change.
			IsRechercheAvanceeExpanded = !IsRechercheAvanceeExpanded;
		}


		public IMvxCommand AjouterReclamationCommand
		{
			get
			{
				return new MvxCommand(AjouterReclamation);
			}
		}
		async private void AjouterReclamation()
		{
			// Opens the detail screen on a new Reclamation, which SaveReclamation there creates
			// rather than updates when its ID is Guid.Empty.
			await ApplicationViewModel.Instance.Navigate<LesReclamationsDetailViewModel, Reclamation>(new Reclamation());
		}
	}
}
