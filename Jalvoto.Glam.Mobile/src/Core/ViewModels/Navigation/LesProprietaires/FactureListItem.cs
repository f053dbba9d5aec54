/*
 * A row view model for one invoice in an owner's detail screen. It shows the fields of a
 * FactureListDTO as formatted text, decides whether the row may be edited, and offers two
 * commands. Modifier opens the invoice editor for this invoice's ID. Supprimer asks for
 * confirmation, deletes through ApiFacturationManager, and then has the parent
 * LesProprietairesDetailViewModel reload its invoice list.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Models.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    public class FactureListItem : Base.BaseViewModel<Jalvoto.Glam.Models.Facture>
    {
        private readonly FactureListDTO _FactureListDTO;
        private readonly ApiFacturationManager _apiFactureManager;

        /// <summary>
        /// The owning detail screen, used only to refresh its invoice list after a successful
        /// delete.
        /// </summary>
        private readonly LesProprietairesDetailViewModel _parent;

        #region Constructeur
        public FactureListItem(LesProprietairesDetailViewModel parent, FactureListDTO factureListDto, ApiFacturationManager apiFactureManager)
        {
            _parent = parent;
            _FactureListDTO = factureListDto;
            _apiFactureManager = apiFactureManager;
        }
        #endregion

        #region propriétés
        public string FactDate
        {
            get
            {
                // Formatted with the current culture's short date pattern.
                return _FactureListDTO.FactDate.ToShortDateString();
            }
        }

        public string FactNumero
        {
            get
            {
                return _FactureListDTO.FactNumero;
            }
        }

        public string FactClient
        {
            get
            {
                return _FactureListDTO.FactClient;
            }
        }

        public string FactMontantTTC
        {
            get
            {
                // The "c" format applies the current culture's currency symbol and decimals.
                return _FactureListDTO.FactMontantTTC.ToString("c");
            }
        }

        public bool EstModifiableHorsReglee
        {
            get
            {
                // An invoice whose ID is Guid.Empty is always treated as modifiable, whatever its
                // paid state or the user's role.
                if (_FactureListDTO.FactureId == Guid.Empty)
                    return true;
                // A null paid flag counts as unpaid. Otherwise the row is editable only when the
                // invoice is unpaid and the current user is an editor (EstRedacteur).
                return !_FactureListDTO.FactRegle.GetValueOrDefault() && ApplicationViewModel.Instance.EstRedacteur;
            }
        }

        public bool PasModifiableHorsReglee => !EstModifiableHorsReglee;
        #endregion

        /// <summary>
        /// A new command instance is created on each read of the property.
        /// </summary>
        public MvvmCross.Commands.IMvxCommand Modifier => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(async () => await onModifier(), nameof(Modifier)));

        private async Task onModifier()
        {
            // Only the ID goes into the FactureDTO, so the editor receives the invoice identifier
            // and nothing else from this row.
            await ApplicationViewModel.Instance.Navigate<Facturation.FactureViewModel, FactureDTO>(new FactureDTO()
            {
                FactureID = _FactureListDTO.FactureId
            });
        }

        /// <summary>
        /// Like Modifier, this command is wrapped in SafeExecuteAsync, so an exception from
        /// the delete is passed to the global handler.
        /// </summary>
        public MvvmCross.Commands.IMvxCommand Supprimer => new MvvmCross.Commands.MvxAsyncCommand(() => SafeExecuteAsync(async () => await onSupprimerAsync(), nameof(Supprimer)));

        private async Task onSupprimerAsync()
        {
            var res = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la suppression de cette facture ?");
            if (res)
            {
                // Runs only when the user confirms. Cancelling leaves the invoice and the list
                // unchanged.
                await OnSupprimerSuite();
            }
        }

        private async Task OnSupprimerSuite()
        {
            // BusyContent is set before the call and cleared after it, even if Delete throws.
            ApplicationViewModel.Instance.BusyContent = "Suppression du contact...";

            try
            {
                await _apiFactureManager.Delete(_FactureListDTO.FactureId);
            }
            finally
            {
                ApplicationViewModel.Instance.BusyContent = null;
            }

            // This line is reached only if Delete completes. An exception leaves the try/finally
            // after the busy text is cleared, so the list is not reloaded.
            await _parent.InitListeFactureAsync();
        }
    }
}
