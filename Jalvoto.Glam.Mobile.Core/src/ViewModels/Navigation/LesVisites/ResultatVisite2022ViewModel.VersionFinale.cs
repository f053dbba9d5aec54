/*
 * Adds version handling to the 2022 visit result view model: deleting a version after the user
 * confirms, and moving the visit to its final version once all four section indicators are true.
 * It also declares small label/value item classes that feed combo boxes for floors, criterion
 * status and answer state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Messages;
using Jalvoto.Glam.Mobile.Core.Resources;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using MvvmCross.Base;
using MvvmCross.Commands;
using KellermanSoftware.CompareNetObjects;
using Jalvoto.Glam.Moteur.Dialogs.DialogService;
using Xamarin.Forms.Internals;
using System.ComponentModel.DataAnnotations;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
    {
        private async void SupprimerVersion(Guid visiteId)
        {
            // Pending tab navigation is confirmed before the delete prompt is shown.
            await ConfirmNavigationOnglet();

            if ((await UserDialogsExtensions.ConfirmAsync("Voulez-vous supprimer cette version ?")))
            {
                // The row is looked up before it is removed, so its Visite can still be passed to
                // the manager afterwards. The list is updated before the stored visit is deleted.
                var version = Versions.FirstOrDefault(x => x.VisiteID == visiteId);
                Versions.RemoveAt(Versions.IndexOf(x => x.VisiteID == visiteId));
                await VisiteManager.Supprimer(version.visite);
                await RaisePropertyChangedWithTrace(() => Versions);
            }
        }

        /// <summary>
        /// True only when the Generalites, Pieces, Equipements and Services indicators are all
        /// true.
        /// </summary>
        private bool EstValidee => Generalites_Indicateur && Pieces_Indicateur && Equipements_Indicateur && Services_Indicateur;

        public IMvxCommand IndiquerVersionFinaleCommand => new MvxCommand<Guid>(async x => await IndiquerVersionFinale(x));
        private async Task IndiquerVersionFinale(Guid visiteId)
        {
            // An unvalidated visit is refused with a warning toast before any confirmation is
            // asked.
            if (!EstValidee)
            {
                UserDialogsExtensions.Toast("Cette version n'est pas finalisée : certains critères ne sont pas renseignés", UserDialogsExtensions.eToastType.Warning);
                return;
            }
            if (!await UserDialogsExtensions.ConfirmAsync("Confirmez-vous le passage de cette version à l'état final ? La visite ne sera plus modifiable, à moins de revenir à un état différent de Terminé."))
                return;

            // The move to the final version runs through the shared executor, which calls the
            // manager's PasserVersionFinale.
            await ExecuterFonctionVisiteManager(VisiteManager.PasserVersionFinale, true, true, false);
        }

		/// <summary>
		/// Floor combo box item; Value is nullable, so an entry can carry no number.
		/// </summary>
		public class Generalite_ElementComboBoxEtages
		{
			public string Libelle { get; set; }
			public int? Value { get; set; }
		}

		/// <summary>
		/// Combo box item pairing a display label with a criterion status.
		/// </summary>
		public class GrilleDeControle_ElementComboBoxStatutCritere
		{
			public string Libelle { get; set; }
			public eStatutCritere Valeur { get; set; }
		}
        /// <summary>
        /// Combo box item pairing a display label with an answer state.
        /// </summary>
        public class GrilleDeControle_ElementComboBoxResponse
        {
            public string Libelle { get; set; }
            public eEtatReponse Valeur { get; set; }
        }
    }
}
