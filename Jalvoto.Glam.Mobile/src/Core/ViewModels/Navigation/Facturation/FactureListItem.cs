/*
 * Wraps one row of the invoice search results. It formats the row's date, number, client and
 * tax-inclusive amount for display, and decides whether the row can be edited or deleted. Modifier
 * opens the invoice screen, passing only the invoice id. Supprimer asks for confirmation, deletes
 * through the facturation manager received from LesFacturesViewModel, then calls the parent's
 * ClickSearchButton so the list is rebuilt without the row.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
    public class FactureListItem : BaseViewModel<Facture>
    {
        private FactureListDTO _FactureListDTO;
        private ApiFacturationManager _apiFactureManager;
        private LesFacturesViewModel _parent;



        public FactureListItem(LesFacturesViewModel parent, FactureListDTO factureListDto, ApiFacturationManager apiFactureManager)
        {
            this._FactureListDTO = factureListDto;
            this._apiFactureManager = apiFactureManager;
            this._parent = parent;
        }

        public string FactDate => _FactureListDTO.FactDate.ToShortDateString();
   
        public string FactNumero => _FactureListDTO.FactNumero;
        public string FactClient => _FactureListDTO.FactClient;





        /// <summary>
        /// The "c" format uses the current culture's currency, so under fr-FR 1234.5 displays as "1
        /// 234,50 €".
        /// </summary>
        public string FactMontantTTC => _FactureListDTO.FactMontantTTC.ToString("c");

        /// <summary>
        /// An empty FactureId counts as editable outright. Otherwise the row is editable only when
        /// FactRegle is not true (null counts as not settled) and EstRedacteur is true.
        /// </summary>
        public bool EstModifiableHorsReglee => _FactureListDTO.FactureId==Guid.Empty ? true: !_FactureListDTO.FactRegle.GetValueOrDefault() && ApplicationViewModel.Instance.EstRedacteur;

		public bool PasModifiableHorsReglee => !EstModifiableHorsReglee;


		/// <summary>
		/// A new command is built each time the property is read; SafeExecuteAsync wraps the
		/// navigation.
		/// </summary>
		public IMvxCommand Modifier =>
		    new MvxAsyncCommand(() =>
		    {
		        return SafeExecuteAsync(async () =>
		        {
		            await this.onModifier();
		        }, nameof(Modifier));
		    });

        private async Task onModifier()
        {
           await ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(new FactureDTO() { FactureID = _FactureListDTO.FactureId });
		}
       
        public IMvxCommand Supprimer =>
            new MvxAsyncCommand(() =>
            {
                return SafeExecuteAsync(async () =>
                {
                    await this.SupprimerContact();
                }, nameof(Supprimer));
            });

		/// <summary>
		/// Deletion is offered only while the invoice has no number.
		/// </summary>
		public bool EstSupprimable => _FactureListDTO.FactNumero==null;


		public async Task SupprimerContact()
        {
            if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la suppression de cette facture ?"))
            {
                await this.OnSupprimerSuite();
            }

        }

        /// <summary>
        /// BusyContent is shown while the delete call runs and cleared after it. The parent search
        /// then starts without being awaited, so this method returns before the list is refreshed.
        /// </summary>
        private async Task OnSupprimerSuite()
        {
            ApplicationViewModel.Instance.BusyContent = "Suppression du contact...";
            await _apiFactureManager.Delete(_FactureListDTO.FactureId);
            ApplicationViewModel.Instance.BusyContent = null;

            _parent.ClickSearchButton();
           
        }
    }
}
