/*
 * Drives the country list screen. Initialize creates the ApiThesaurus manager and then loads the
 * countries. LoadPays searches with default CriteresThesaurusPays, wraps each Thesaurus entry as
 * an ElementListePaysViewModel row and stores the rows sorted by label. The manager is only
 * assigned in Initialize, so LoadPays depends on Initialize having run first.
 */
using System.Threading.Tasks;
using System;
using Jalvoto.Glam.Mobile.Core.Attributes;
using MvvmCross.Commands;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Extension;
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Models.DTO.Thesaurus;
using System.Collections.ObjectModel;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique
{
    [Jalvoto.Glam.Mobile.Core.Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesPays.LesPaysView")]
    public class LesPaysViewModel : BaseViewModel<TypeProduit>
    {

        #region Proprieté
        /// <summary>
        /// The property stays null until Initialize assigns it.
        /// </summary>
        private IThesaurusManager ThesaurusManager
        {
            get;
            set;
        }
        #endregion

        #region methode
        public override async Task Initialize()
        {
            await base.Initialize();
            ThesaurusManager = new ApiThesaurus();
            await LoadPays();


        }
        #endregion

        #region methodSpecifique
        public async Task LoadPays()
        {
            UserDialogsExtensions.ShowLoading("Chargement");
            try
            {
            CriteresThesaurusPays criteres = new CriteresThesaurusPays();
            
            // Sorting happens after wrapping, on each row's Libelle, which reads ThesLibelle. The
            // result is a new ObservableCollection that replaces the previous one.
            ListePays = new ObservableCollection<ElementListePaysViewModel>((await ThesaurusManager.RecherchePays(criteres)).Select(x => new ElementListePaysViewModel(this, x)).OrderBy(x => x.Libelle));
            }
            finally
            {
            await UserDialogsExtensions.EndingLoading();
            }

        }

        #endregion

        #region propriétesSpecifique


        private ObservableCollection<ElementListePaysViewModel> _ListePays;
        public ObservableCollection<ElementListePaysViewModel> ListePays
        {
            get
            {
                return _ListePays;
            }
            set
            {
                if (_ListePays != value)
                {
                    SetProperty(ref _ListePays, value);
                }
            }
        }


        #endregion
    }
}
