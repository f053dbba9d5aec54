/*
 * Exposes the fields of a Dictionnaire record for editing in a detail view and saves it through
 * the API. Each property reads and writes straight through to Business, raising a change
 * notification only when the value actually differs. Saving picks create or update from the
 * record's identifier, and the save command wraps that call in a loading dialog.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages
{
    /// <summary>
    /// The attribute carries the full name of a Forms view as a plain string, so a renamed view is
    /// not caught at compile time.
    /// </summary>
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.LesParametragesDetailView")]
    public class LesParametragesDetailViewModel : BaseViewModel<Dictionnaire>
    {
        /// <summary>
        /// Only delegates to the base class; Business is never assigned here before the properties
        /// read it.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
        }

        #region Property
        public String Libelle
        {
            get => Business.DictLibelle;
            set
            {
                // Skipping equal values keeps a view that writes back the same text from raising a
                // redundant PropertyChanged.
                if (Business.DictLibelle != value)
                {
                    Business.DictLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        /// <summary>
        /// With a nullable int, != treats null and any number as different and two nulls as equal,
        /// so clearing a set value notifies.
        /// </summary>
        public Int32? Numero
        {
            get => Business.DictNumeroOrdre;
            set
            {
                if (Business.DictNumeroOrdre != value)
                {
                    Business.DictNumeroOrdre = value;
                    RaisePropertyChanged(() => Numero);
                }
            }
        }

        public String Table
        {
            get => Business.DictTable;
            set
            {
                if (Business.DictTable != value)
                {
                    Business.DictTable = value;
                    RaisePropertyChanged(() => Table);
                }
            }
        }

        public String Colonne
        {
            get => Business.DictNomColonne;
            set
            {
                if (Business.DictNomColonne != value)
                {
                    Business.DictNomColonne = value;
                    RaisePropertyChanged(() => Colonne);
                }
            }
        }

        /// <summary>
        /// These three nullable booleans have a third, unset state, so changing false to null still
        /// counts as a change.
        /// </summary>
        public Boolean? IsProp
        {
            get => Business.DictSimplifieProprietaire;
            set
            {
                if (Business.DictSimplifieProprietaire != value)
                {
                    Business.DictSimplifieProprietaire = value;
                    RaisePropertyChanged(() => IsProp);
                }
            }
        }

        public Boolean? IsMeuble
        {
            get => Business.DictSimplifieMeuble;
            set
            {
                if (Business.DictSimplifieMeuble != value)
                {
                    Business.DictSimplifieMeuble = value;
                    RaisePropertyChanged(() => IsMeuble);
                }
            }
        }

        public Boolean? IsVisite
        {
            get => Business.DictSimplifieVisite;
            set
            {
                if (Business.DictSimplifieVisite != value)
                {
                    Business.DictSimplifieVisite = value;
                    RaisePropertyChanged(() => IsVisite);
                }
            }
        }
        #endregion

        #region Methode

        public async Task SaveParametrage()
        {
            // An empty Guid marks a record not yet stored; the created object replaces Business,
            // so a later save takes the update branch.
            if (Business.DictionnaireID == Guid.Empty)
            {
                Business = await new ApiServiceImpl<Dictionnaire>().ApiCreate(Business);
            }
            else
            {
                // The update's result is discarded, and Business keeps the local values.
                await new ApiServiceImpl<Dictionnaire>().ApiUpdate(Business);
            }
        }
        #endregion

        #region Commands
        public IMvxCommand ClickSaveButtonCommand
        {
            // Each read of this property builds a new MvxCommand instance.
            get => new MvxCommand(ClickSaveButton);
        }

        /// <summary>
        /// Declared async void, so the command returns before the save finishes.
        /// </summary>
        private async void ClickSaveButton()
        {
            // Disposing the handle at the end of the using block closes the loading dialog, even
            // when the save throws.
            using (UserDialogs.Instance.Loading("Enregistrement"))
            {
                await SaveParametrage();
            }
        }

        #endregion
    }
}
