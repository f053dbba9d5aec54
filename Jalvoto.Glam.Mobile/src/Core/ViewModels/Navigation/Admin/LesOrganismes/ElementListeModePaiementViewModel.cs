/*
 * Wraps one ModePaiement as a row of the payment-mode list shown by a
 * LesOrganismesDetailViewModel. Edits change the model object in place, and the row is flagged as
 * modified once its label actually changes. Deletion is not done here: the command hands the row
 * back to the parent, which owns the list.
 */
using MvvmCross.Commands;
using Syncfusion.Maui.Core;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
    public class ElementListeModePaiementViewModel : BaseViewModel
    {
        /// <summary>
        /// Owner of the row, kept so that deletion can be routed back to the list that holds this
        /// row.
        /// </summary>
        LesOrganismesDetailViewModel Parent { get; set; }

        #region Overriden Methods

        public ElementListeModePaiementViewModel(LesOrganismesDetailViewModel parent, ModePaiement modePaiement)
        {
            this.Parent = parent;
            this.ModePaiement = modePaiement;
        }
        #endregion

        #region Propriétés

        public string Libelle
        {
            get
            {
                return this.ModePaiement.ModePaieLibelle;
            }
            set
            {
                // Assigning the same text does nothing, so re-binding an unchanged value neither
                // raises a notification nor marks the row as modified.
                if (this.ModePaiement.ModePaieLibelle != value)
                {
                    this.ModePaiement.ModePaieLibelle = value;
                    this.HasBeenModified = true;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        private ModePaiement _ModePaiement;

        public ModePaiement ModePaiement
        {
            get { return this._ModePaiement; }
            set { this._ModePaiement = value; }
        }

        private bool _HasBeenModified;

        public bool HasBeenModified
        {
            get { return this._HasBeenModified; }
            set
            {
                if (this._HasBeenModified != value)
                {
                    SetProperty(ref this._HasBeenModified, value, nameof(HasBeenModified));
                }
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// Each read builds a new command bound to this row.
        /// </summary>
        public IMvxCommand SupprimerModePaiementCommand
        {
            get
            {
                return new MvxCommand(SupprimerModePaiement);
            }
        }

        void SupprimerModePaiement()
        {
            Parent.SupprimerModePaiement(this);
        }
        #endregion
    }
}
