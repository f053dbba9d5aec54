/*
 * Backs one invoice row on a contact's detail page, with formatted date, number, client and
 * amount, plus edit and delete commands. Editing navigates to FactureViewModel with a FactureDTO
 * that carries only the invoice id. Deleting asks for confirmation, calls the facturation API and
 * then has the parent detail view model reload its invoice list.
 */
using System;
using System.Threading.Tasks;

using Jalvoto.Glam.Models.Constantes;
using Jalvoto.Glam.Models.DTO;

using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Core.Services.RestServices;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    public class FactureListItem : BaseViewModel<Facture>
    {
        private readonly FactureListDTO _FactureListDTO;
        private readonly ApiFacturationManager _apiFactureManager;
        private readonly LesProprietairesDetailViewModel _parent;

        public FactureListItem(LesProprietairesDetailViewModel parent, FactureListDTO factureListDto, ApiFacturationManager apiFactureManager)
        {
            _parent = parent;
            _FactureListDTO = factureListDto;
            _apiFactureManager = apiFactureManager;
        }

        /// <summary>
        /// Short date and currency formats both follow the current culture.
        /// </summary>
        public string FactDate => _FactureListDTO.FactDate.ToShortDateString();

        public string FactNumero => _FactureListDTO.FactNumero;

        public string FactClient => _FactureListDTO.FactClient;

        public string FactMontantTTC => _FactureListDTO.FactMontantTTC.ToString("c");

        /// <summary>
        /// An invoice with an empty id is always editable; a saved one only when it is not paid and
        /// the user is an editor.
        /// </summary>
        public bool EstModifiableHorsReglee
        {
            get
            {
                if (_FactureListDTO.FactureId.Equals(Guid.Empty))
                {
                    return true;
                }

                // A null FactRegle counts as unpaid.
                return !_FactureListDTO.FactRegle.GetValueOrDefault() && ApplicationViewModel.Instance.EstRedacteur;
            }
        }

        public bool PasModifiableHorsReglee => !EstModifiableHorsReglee;

        public IMvxCommand Modifier
        {
            get { return new MvxCommand(async () => await onModifier()); }
        }

        private async Task onModifier()
        {
            // Only the id is passed, so the invoice page must load the rest of the invoice itself.
            await ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(new FactureDTO { FactureID = _FactureListDTO.FactureId });
        }

        public IMvxCommand Supprimer
        {
            get { return new MvvmCross.Commands.MvxCommand(() => onSupprimer()); }
        }

        /// <summary>
        /// Returns before the user answers; deletion happens in the dialog callback, and only on
        /// confirmation.
        /// </summary>
        private void onSupprimer()
        {
            UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Message = "Confirmez-vous la suppression de cette facture ?",
                OnAction = async (result) =>
                {
                    if (result)
                    {
                        await OnSupprimerSuite();
                    }
                }
            });
        }

        private async Task OnSupprimerSuite()
        {
            ApplicationViewModel.Instance.BusyContent = "Suppression du contact...";

            await _apiFactureManager.Delete(_FactureListDTO.FactureId);

            ApplicationViewModel.Instance.BusyContent = null;

            // Reloads the parent's invoices so the deleted row disappears.
            await _parent.InitListeFactureAsync();
        }
    }
}
