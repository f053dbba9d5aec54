/*
 * Declares ElementListeProprietaires, a plain id and label pair, and an order screen view model
 * that the Navigation attribute binds to its Forms view; its Initialize does nothing.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Forms.Navigation.Facturation;
using Jalvoto.Glam.Models;
using System;
using System.Threading.Tasks;


namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
	public class ElementListeProprietaires{
		public Guid ContID { get; set; }
		public string Libelle { get; set; }

	}		


    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.LesCommandesView")]
    public class LesCommandesViewModel : BaseViewModel<Commande>
    {

        public override async Task Initialize()
        {
        }
    }
}
