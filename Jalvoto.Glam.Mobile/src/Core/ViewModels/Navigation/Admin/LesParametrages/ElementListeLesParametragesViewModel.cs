/*
 * Binds one Dictionnaire entry as an editable row of the settings list built by
 * LesParametragesViewModel, writing each field straight into the wrapped model. Edits to the label
 * and to the three simplified flags set HasChanged. The row's save command sends the entry back
 * through the API and then clears that flag. The row saves only its own entry, and the parent list
 * is not reloaded after an update.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Microsoft.Maui.Storage;
using MvvmCross.Commands;
using Syncfusion.Maui.Calendar;
using Syncfusion.Maui.Data;
using Syncfusion.Maui.DataGrid;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages
{
    public class ElementListeLesParametragesViewModel : BaseViewModel
    {
        /// <summary>
        /// Model instance that every setter edits in place and that Enregistrer sends as it is.
        /// </summary>
        Dictionnaire Dictionnaire { get; set; }
        LesParametragesViewModel Parent { get; set; }

        public ElementListeLesParametragesViewModel(LesParametragesViewModel parent, Dictionnaire dictionnaire)
        {
            this.Parent = parent;
            Dictionnaire = dictionnaire;
        }

        public string Libelle
        {
            get
            {
                return Dictionnaire.DictLibelle;
            }
            set
            {
                if (Dictionnaire.DictLibelle != value)
                {
                    Dictionnaire.DictLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                    // The row is marked dirty only when the text actually differs, so rebinding
                    // the same value leaves the flag alone.
                    HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Mapped to DictNumeroOrdre, the key the parent list sorts by when it loads.
        /// </summary>
        public int? Numero
        {
            get
            {
                return Dictionnaire.DictNumeroOrdre;
            }
            set
            {
                // Changes to the number, file order, table and column update the model and notify
                // the view but leave HasChanged untouched; only the label and the three flags set
                // it.
                if (Dictionnaire.DictNumeroOrdre != value)
                {
                    Dictionnaire.DictNumeroOrdre = value;
                    RaisePropertyChanged(() => Numero);
                }
            }
        }

        public int? Ordre
        {
            get
            {
                return Dictionnaire.DictNumeroOrdreFichier;
            }
            set
            {
                if (Dictionnaire.DictNumeroOrdreFichier != value)
                {
                    Dictionnaire.DictNumeroOrdreFichier = value;
                    RaisePropertyChanged(() => Ordre);
                }
            }
        }

        public string Table
        {
            get
            {
                return Dictionnaire.DictTable;
            }
            set
            {
                if (Dictionnaire.DictTable != value)
                {
                    Dictionnaire.DictTable = value;
                    RaisePropertyChanged(() => Table);
                }
            }
        }

        public string Colonne
        {
            get
            {
                return Dictionnaire.DictNomColonne;
            }
            set
            {
                if (Dictionnaire.DictNomColonne != value)
                {
                    Dictionnaire.DictNomColonne = value;
                    RaisePropertyChanged(() => Colonne);
                }
            }
        }

        public bool? IsProp
        {
            get
            {
                return Dictionnaire.DictSimplifieProprietaire;
            }
            set
            {
                // The comparison is nullable, so switching from null to false counts as a change
                // and sets HasChanged, while false to false does not.
                if (Dictionnaire.DictSimplifieProprietaire != value)
                {
                    Dictionnaire.DictSimplifieProprietaire = value;
                    RaisePropertyChanged(() => IsProp);
                    HasChanged = true;
                }
            }
        }

        public bool? IsMeuble
        {
            get
            {
                return Dictionnaire.DictSimplifieMeuble;
            }
            set
            {
                if (Dictionnaire.DictSimplifieMeuble != value)
                {
                    Dictionnaire.DictSimplifieMeuble = value;
                    RaisePropertyChanged(() => IsMeuble);
                    HasChanged = true;
                }
            }
        }

        public bool? IsVisite
        {
            get
            {
                return Dictionnaire.DictSimplifieVisite;
            }
            set
            {
                if (Dictionnaire.DictSimplifieVisite != value)
                {
                    Dictionnaire.DictSimplifieVisite = value;
                    RaisePropertyChanged(() => IsVisite);
                    HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Dirty flag for this row. It is set by the edits noted above and reset to false only
        /// after ApiUpdate completes without throwing.
        /// </summary>
        private bool _HasChanged;
        public bool HasChanged
        {
            get { return this._HasChanged; }
            set
            {
                if (this._HasChanged != value)
                {
                    SetProperty(ref _HasChanged, value, nameof(HasChanged));
                }
            }
        }

        #region Commandes

        public IMvxCommand EnregistrerCommand
        {
            get
            {
                // A new command is built on each read, and the work runs through SafeExecuteAsync
                // under the name given here.
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await Enregistrer();
                }, "EnregistrerCommand"));
            }
        }

        private async Task Enregistrer()
        {
            // The loading indicator goes up first, then a half-second pause runs before the update
            // is sent.
            UserDialogsExtensions.ShowLoading("Chargement");
            await Task.Delay(500);
            // The update and the flag reset run on a thread-pool task. HasChanged is cleared only
            // if ApiUpdate returns without throwing, so a failed save leaves the row marked as
            // changed.
            await Task.Run(async () =>
            {
                await new ApiServiceImpl<Dictionnaire>().ApiUpdate(Dictionnaire);
                HasChanged = false;
            });
            await UserDialogsExtensions.EndingLoading();
        }
        #endregion
    }
}
