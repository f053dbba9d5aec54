/*
 * Represents one tab built by BaseViewModel.InitOnglets, with a label, a selection command, a
 * selected flag and an enabled flag. The label and both flags notify the view only on an actual
 * change. BaseViewModel reads Libelle and EstSelectionne to keep the selection when the tabs are
 * rebuilt.
 */
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    public class ElementOnglet:BaseViewModel
    {
        #region Libelle
        string _Libelle;
        public string Libelle
        {
            get
            {
                return _Libelle;
            }

            set
            {
                if (_Libelle != value)
                {
                    SetProperty(ref _Libelle, value);
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }
        #endregion
        #region Command
        /// <summary>
        /// Created with the tab's position, so selecting it runs SelectMenu by index, not by label.
        /// </summary>
        public IMvxCommand SelectionCommand { get; set; }
        #endregion


        #region EstSelectionne
        bool _EstSelectionne;
        /// <summary>
        /// SelectMenu clears every tab before setting one, so at most one tab is true after each
        /// selection.
        /// </summary>
        public bool EstSelectionne
        {
            get
            {
                return _EstSelectionne;
            }

            set
            {
                if (_EstSelectionne != value)
                {
                    SetProperty(ref _EstSelectionne, value);
                    RaisePropertyChanged(() => EstSelectionne);
                }
            }
        }
        #endregion
        #region En service
        bool _isEnabled;
        public bool isEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                if (_isEnabled != value)
                {
                    SetProperty(ref _isEnabled, value);
                    RaisePropertyChanged(() => isEnabled);
                }
            }
        }
        #endregion
    }
}
