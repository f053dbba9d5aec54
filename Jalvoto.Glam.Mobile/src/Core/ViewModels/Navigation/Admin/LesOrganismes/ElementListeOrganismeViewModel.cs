/*
 * Represents one Organisme in the list held by LesOrganismesViewModel, exposing its name, opening
 * its detail page and deleting it through the API. After a confirmed deletion it asks the parent
 * to reload, so the list is rebuilt from the server rather than edited locally.
 */
using MvvmCross.Commands;
using Syncfusion.Maui.Core;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
    public class ElementListeOrganismeViewModel : BaseViewModel
    {
        readonly Organisme Organisme;
        LesOrganismesViewModel Parent { get; set; }
        #region Propriétés

        /// <summary>
        /// Read through to the parent on each access; the row raises no notification of its own if
        /// the parent's value changes.
        /// </summary>
        public bool PeutSupprimer
        {
            get { return this.Parent.PeutSupprimer; }
        }
        #endregion
        #region Overriden Methods

        public ElementListeOrganismeViewModel(LesOrganismesViewModel parent, Organisme organisme)
        {
            this.Parent = parent;
            this.Organisme = organisme;
        }

        public string Libelle
        {
            get
            {
                return this.Organisme.OrgaNom;
            }
        }
        #endregion

        #region Commands

        public IMvxCommand ModifierOrganismeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(ModifierOrganisme, "ModifierOrganismeCommand"));
            }
        }

        async Task ModifierOrganisme()
        {
            // Passes the Organisme itself as the navigation parameter, so the detail page starts
            // from this instance.
            await ApplicationViewModel.Instance.Navigate<LesOrganismesDetailViewModel, Organisme>(this.Organisme);
        }
        public IMvxCommand SupprimerOrganismeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(SupprimerOrganisme, "SupprimerOrganismeCommand"));
            }
        }

        async Task SupprimerOrganisme()
        {
            if (await UserDialogsExtensions.ConfirmAsync("Êtes-vous sûr de vouloir supprimer cet organisme ?" ))
            {
                UserDialogsExtensions.ShowLoading("Supprimer");
                // The API is addressed by the string form of the identifier; the row stays in
                // memory until the reload below replaces the whole list.
                await new ApiServiceImpl<Organisme>().ApiDelete(this.Organisme.OrganismeID.ToString());
                await Parent.LoadOrganismes();
                await UserDialogsExtensions.EndingLoading();
            }
        }
        #endregion
    }
}
