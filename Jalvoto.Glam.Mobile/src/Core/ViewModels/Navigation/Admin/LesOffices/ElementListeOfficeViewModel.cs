/*
 * Wraps one Contact as a row of the offices list, exposing its name, company name, phone, commune
 * and active flag for display. It also offers edit and delete commands. Edit hands the same
 * Contact to the detail view model. Delete stamps the contact with a deletion date, saves it,
 * drops the matching cached entry and then asks the parent list to reload.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices
{
    public class ElementListeOfficeViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept so that a delete can make the owning list reload its rows.
        /// </summary>
        private LesOfficesViewModel Parent;
        private Contact Contact;
        public ElementListeOfficeViewModel(LesOfficesViewModel parent,Contact contact)
        {
            Parent = parent;
            Contact = contact;
        }
        public string Nom => Contact.ContNom;
        public string RaisonSociale => Contact.ContRaisonSociale;
        public string Telephone => Contact.ContTelephone;
        public string Commune => Contact.ContCommNom;
        public bool? IsActif { get => Contact.ContActif;
            set
            {

            }
        }

        public IMvxCommand ModifierContactCommand
        {
            get
            {
                // The getter builds a new command on every read, and the name passed to
                // SafeExecuteAsync tells which command ran.
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await ModifierContact();
                }, nameof(ModifierContactCommand)));
            }
        }

        private async Task ModifierContact()
        {
            await ApplicationViewModel.Instance.Navigate<LesOfficesDetailViewModel, Contact>(Contact);
        }

        public IMvxCommand SupprimerContactCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await SupprimerContact();
                }, nameof(SupprimerContactCommand)));
            }
        }

        private async Task SupprimerContact()
        {
            // The contact is not erased here; it is stamped with the current time in ContDateSuppr
            // and then saved through the contact API.
            Contact.ContDateSuppr = DateTime.Now;
            await new ApiContactService().Enregistrer(Contact);

            // MAj Cache
            CacheManager.Cache.LesOTs.Remove(CacheManager.Cache.LesOTs.FirstOrDefault(x => x.ID == Contact.ContactID));
            // Reloading comes last so that the parent rebuilds its rows only after both the save
            // and the cache change are done.
            await Parent.LoadOffices();
        }
    }
}
