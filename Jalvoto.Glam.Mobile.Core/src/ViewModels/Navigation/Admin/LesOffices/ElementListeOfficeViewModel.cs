/*
 * Wraps one Contact as a row in the office list owned by LesOfficesViewModel, exposing its name,
 * company name, phone, commune and active flag for binding. The edit command opens
 * LesOfficesDetailViewModel with this contact. The delete command stamps a deletion date on the
 * contact, saves it through the contact API, drops the cached entry with the same ID, and then has
 * the parent reload its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices
{
	public class ElementListeOfficeViewModel : Base.BaseViewModel
	{
		#region Private

		private LesOfficesViewModel Parent { get; set; }
		private Contact Contact { get; set; }

		#endregion


		public ElementListeOfficeViewModel(LesOfficesViewModel parent, Contact contact)
		{
			// Keeps the parent so that a deletion can make it reload the list this row belongs to.
			Parent = parent;
			Contact = contact;
		}
		public string Nom => Contact.ContNom;
		public string RaisonSociale => Contact.ContRaisonSociale;
		public string Telephone => Contact.ContTelephone;
		public string Commune => Contact.ContCommNom;
		public bool? IsActif { get => Contact.ContActif; set { } }

		#region Commands

		public IMvxCommand ModifierContactCommand
		{
			get { return new MvxCommand(ModifierContact); }
		}
		private async void ModifierContact()
		{
			await ApplicationViewModel.Instance.Navigate<LesOfficesDetailViewModel, Contact>(Contact);
		}

		public IMvxCommand SupprimerContactCommand
		{
			get { return new MvxCommand(SupprimerContact); }
		}
		private async void SupprimerContact()
		{
			// The record is marked deleted by its date, not removed, and this change is sent by
			// saving it. The save is awaited before the parent reloads, so the reload sees the
			// stored change.
			Contact.ContDateSuppr = DateTime.Now;
			await new ApiContactService().Enregistrer(Contact);
			// Also removes the cached item whose ID equals this contact's ContactID, so the cache
			// matches the saved state.
			CacheManager.Cache.LesOTs.Remove(CacheManager.Cache.LesOTs.FirstOrDefault(x => x.ID == Contact.ContactID));
			await Parent.LoadOffices();
		}
		#endregion
	}
}
