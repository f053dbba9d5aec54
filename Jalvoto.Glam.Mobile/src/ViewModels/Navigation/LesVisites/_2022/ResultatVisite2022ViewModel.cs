/*
 * Declares an internal view model that holds no state and has only an empty constructor.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Manager;

namespace Jalvoto.Glam.Mobile.ViewModels.Navigation.LesVisites._2022
{
    internal class ResultatVisite2022ViewModel
    {
        public ResultatVisite2022ViewModel() 
        { 
        }
    }
}
