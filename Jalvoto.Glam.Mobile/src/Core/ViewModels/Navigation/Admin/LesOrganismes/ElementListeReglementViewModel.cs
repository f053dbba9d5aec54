/*
 * Wraps one Reglement as an editable row in the payment-terms list of a
 * LesOrganismesDetailViewModel. Label and due-day edits go straight into the model and set
 * HasBeenModified when either one actually changes. Removal is delegated to the parent through the
 * delete command.
 */
using MvvmCross.Commands;
using Syncfusion.Maui.Core;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
    public class ElementListeReglementViewModel : BaseViewModel
    {
        LesOrganismesDetailViewModel Parent { get; set; }

        #region Overriden Methods

        public ElementListeReglementViewModel(LesOrganismesDetailViewModel parent, Reglement reglement)
        {
            this.Parent = parent;
            this.Reglement = reglement;
        }
        #endregion

        #region Propriétés

        public string Libelle
        {
            get
            {
                return this.Reglement.ReglLibelle;
            }
            set
            {
                if (this.Reglement.ReglLibelle != value)
                {
                    this.Reglement.ReglLibelle = value;
                    this.HasBeenModified = true;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        public string NombreJour
        {
            get
            {
                // A null day count is shown as an empty string, so the entry field starts blank.
                if (this.Reglement.ReglEcheanceNbJours.HasValue)
                {
                    return this.Reglement.ReglEcheanceNbJours.Value.ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                int value2;
                // Text that is not an integer is ignored. Typing "abc" over a stored 30 keeps 30,
                // and clearing the field cannot set the value back to null, since "" fails to
                // parse too.
                if (int.TryParse(value, out value2))
                {
                    // A null stored value counts as a change, so entering "0" on a blank term
                    // stores 0 and flags the row.
                    if (!this.Reglement.ReglEcheanceNbJours.HasValue || this.Reglement.ReglEcheanceNbJours.Value != value2)
                    {
                        this.Reglement.ReglEcheanceNbJours = value2;
                        this.HasBeenModified = true;
                    }
                }
                // Raised even when nothing was stored, so the view re-reads the getter and
                // replaces rejected input with the stored value ("30" or empty).
                RaisePropertyChanged(() => NombreJour);
            }
        }

        private Reglement _Reglement;

        public Reglement Reglement
        {
            get { return this._Reglement; }
            set { this._Reglement = value; }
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

        public IMvxCommand SupprimerReglementCommand
        {
            get
            {
                return new MvxCommand(SupprimerReglement);
            }
        }

        void SupprimerReglement()
        {
            Parent.SupprimerReglement(this);
        }
        #endregion
    }
}
