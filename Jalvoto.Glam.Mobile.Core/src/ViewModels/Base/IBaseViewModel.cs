/*
 * Contract for view models. Saving reports success as a bool, IsMaj and IsMajEnCours expose update
 * state, and the other members react to size and visit changes.
 */
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    public interface IBaseViewModel
    {
        Task<bool> SaveBusiness();
        bool IsMaj();
        Task RefreshData();
        bool IsMajEnCours { get; set; }

        void SizeAllocatedChanged(double width, double height);
        void SizeApplicationChanged();
        void OnVisitesChanged();
    }
}
