/*
 * Backs one row of the admin user list by exposing display strings read from a Utilisateur. Its
 * edit command navigates to the user detail screen, passing the same Utilisateur instance. Its
 * delete command asks for confirmation, deletes the user through the API by its identifier, and
 * then has the owning list view model reload every user, so the row disappears.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Extension;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs
{
    public class ElementListeUtilisateursViewModel : BaseViewModel
    {

        /// <summary>
        /// The owning list is kept only so that the delete command can trigger its reload.
        /// </summary>
        private LesUtilisateursViewModel Parent;
        private Utilisateur Utilisateur;
        public ElementListeUtilisateursViewModel(LesUtilisateursViewModel parent,
            Utilisateur utilisateur)
        {
            Parent = parent;
            Utilisateur = utilisateur;
        }

        public String Nom => Utilisateur.UtilNom;
        public String Prenom => Utilisateur.UtilPrenom;
        public String Email => Utilisateur.UtilEmail;
        public String Actif
        {
            get
            {
                // A null active flag is shown as "Non", the same as false.
                return Utilisateur.UtilActif.GetValueOrDefault() ? "Oui" : "Non";
            }
        }
        public String Organisme
        {
            get
            {
                // A missing organisme and an organisme with a null or empty name both fall back to
                // the placeholder text.
                return Utilisateur.Organisme?.OrgaNom != null && Utilisateur.Organisme?.OrgaNom != "" ? Utilisateur.Organisme.OrgaNom : "Aucun organisme renseigné.";
            }
        }

        public IMvxCommand ModifierCommand => new MvxCommand(Modifier);
        private async void Modifier()
        {
            await ApplicationViewModel.Instance.Navigate<LesUtilisateursDetailViewModel, Utilisateur>(Utilisateur);
        }

        public IMvxCommand SupprimerCommand => new MvxCommand(Supprimer);
        private async void Supprimer()
        {
            if (await UserDialogsExtensions.ConfirmAsync("Êtes-vous sûr de vouloir supprimer cet utilisateur ?"))
            {
                await new ApiServiceImpl<Utilisateur>().ApiDelete(Utilisateur.UtilisateurID.ToString());
                // The reload runs only after the delete call has been awaited, so the refreshed
                // list no longer contains the removed user.
                await Parent.LoadUtilisateurs();
            }
        }
    }
}
