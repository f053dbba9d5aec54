/*
 * Wraps one Dictionnaire record as an editable row of the parameters list and exposes its fields
 * as bindable properties that write straight through to the record. Label and the three
 * simplified-mode flags mark the row as changed. Number, file order, table and column only notify
 * the view. The save command sends the whole record to the API and clears the changed flag once
 * the update returns.
 */
using System;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Acr.UserDialogs;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages
{
    public class ElementListeLesParametragesViewModel : BaseViewModel
    {
        #region Manager
        /// <summary>
        /// The wrapped record. Every getter and setter reads or writes it directly, so it must be
        /// non-null from construction onward, and edits are visible to any other holder of the same
        /// instance.
        /// </summary>
        Dictionnaire Dictionnaire { get; set; }
        LesParametragesViewModel Parent { get; set; }
        #endregion

        #region Public Properties
        public string Libelle
        {
            get { return Dictionnaire.DictLibelle; }
            set
            {
                // The value is written only on a real change, so the view echoing back the current
                // value does not raise HasChanged.
                if (Dictionnaire.DictLibelle != value)
                {
                    Dictionnaire.DictLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                    HasChanged = true;
                }
            }
        }

        public int? Numero
        {
            // Numero, Ordre, Table and Colonne update the record and notify but leave HasChanged
            // untouched, so editing only these does not flag the row.
            get { return Dictionnaire.DictNumeroOrdre; }
            set
            {
                if (Dictionnaire.DictNumeroOrdre != value)
                {
                    Dictionnaire.DictNumeroOrdre = value;
                    RaisePropertyChanged(() => Numero);
                }
            }
        }

        public int? Ordre
        {
            get { return Dictionnaire.DictNumeroOrdreFichier; }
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
            get { return Dictionnaire.DictTable; }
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
            get { return Dictionnaire.DictNomColonne; }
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
            // The nullable bool lets the record hold no value. Assigning false over null counts as
            // a change, so it stores false and sets HasChanged.
            get { return Dictionnaire.DictSimplifieProprietaire; }
            set
            {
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
            get { return Dictionnaire.DictSimplifieMeuble; }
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
            get { return Dictionnaire.DictSimplifieVisite; }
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
        #endregion

        #region Constructor
        public ElementListeLesParametragesViewModel(LesParametragesViewModel parent, Dictionnaire dictionnaire)
        {
            Parent = parent;

            Dictionnaire = dictionnaire;
        }
        #endregion

        /// <summary>
        /// Tracks edits made through the flagged setters. Enregistrer resets it to false after the
        /// API update completes.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return _HasChanged;
            }
            set
            {
                if (_HasChanged != value)
                {
                    SetProperty(ref _HasChanged, value);
                }
            }
        }
        private bool _HasChanged;

        #region Commands
        public MvvmCross.Commands.IMvxCommand EnregistrerCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => Enregistrer());
            }
        }
        private async void Enregistrer()
        {
            // The loading dialog stays visible through the pause and the update, and it is
            // disposed when the using block exits.
            using (var loading = UserDialogs.Instance.Loading("Chargement"))
            {
                loading.Show();
                // The update starts only after a fixed 500 ms pause, and the dialog is already
                // showing during that pause.
                await Task.Delay(500);
                await Task.Run(async () =>
                {
                    // Sends the whole Dictionnaire, not only the changed fields, through a new
                    // ApiServiceImpl instance. HasChanged is cleared only after this await
                    // completes.
                    await new ApiServiceImpl<Dictionnaire>().ApiUpdate(Dictionnaire);

                    HasChanged = false;
                });
            }
        }
        #endregion
    }
}
