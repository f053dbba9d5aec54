/*
 * Holds a text label paired with an optional integer value, as a plain data item with no behavior.
 */
using Jalvoto.Glam.Mobile.Core.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Omu.ValueInjecter;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class SuiviAdmin_ElementComboBoxLesClassements
    {

        public string Libelle
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an entry can carry a label without any number.
        /// </summary>
        public int? Value
        {
            get;
            set;
        }
    }

    public class LesVisites
    {
       
    }
}
