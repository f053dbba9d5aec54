/*
 * Declares what a view model exposes: async save and refresh, a bool IsMaj query with a settable
 * IsMajEnCours flag, and size and visit-change notifications; a second interface declares only
 * Refresh.
 */
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    public interface IBaseViewModel
    {
        /// <summary>
        /// Sauvegarder
        /// </summary>
        Task<Boolean> SaveBusiness();

        Boolean IsMaj();
        Task RefreshData();
        bool IsMajEnCours { set; get; }

        void SizeAllocatedChanged(double width, double height);
        void SizeApplicationChanged();
        void OnVisitesChanged();
    }

    public interface IPopupViewModel
    {
        void Refresh();
    }
}
