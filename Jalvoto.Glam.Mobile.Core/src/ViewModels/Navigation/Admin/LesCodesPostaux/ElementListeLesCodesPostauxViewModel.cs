/*
 * Backs one row of the postal-code admin list by wrapping a CInfoCommune. A row whose commune has
 * an ID shows an existing entry, and a row with a blank ID is being created: the user searches and
 * picks a commune from ComboBoxHelper.GetCommunes(). Saving or deleting calls
 * ApiCodePostalManager, updates CacheManager.Cache.LesCommunes to match, then has the parent
 * LesCodesPostauxViewModel reload, which rebuilds every row. The postal code is read from the
 * parent when the save or delete runs, not stored in the row.
 */
using Jalvoto.Glam.Mobile.Core.Helpers;
using static Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCodesPostaux
{
    public class ElementListeLesCodesPostauxViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplies the postal code used by save and delete, and the reload that follows either
        /// one.
        /// </summary>
        private LesCodesPostauxViewModel Parent;
        /// <summary>
        /// Wrapped record; a blank ID marks a row still being created (see ElementEnCreation).
        /// </summary>
        private CInfoCommune Commune;

        private ICodePostalManager CodePostalManager;

        public ElementListeLesCodesPostauxViewModel(LesCodesPostauxViewModel parent, CInfoCommune commune)
        {
            Parent = parent;
            Commune = commune;

            CodePostalManager = new ApiCodePostalManager();

            InitCommune();
        }

        /// <summary>
        /// Starts with the full commune list; for an existing row it preselects the entry whose
        /// CommuneID equals the record's ID, leaving CommuneSelectionnee null if none matches.
        /// </summary>
        private void InitCommune()
        {
            ListeCommuneFiltrees = ComboBoxHelper.GetCommunes();

            if (!string.IsNullOrEmpty(Commune.ID))
            {
                CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == Commune.ID);

                ListeCommuneFiltrees.Add(CommuneSelectionnee);
            }
        }

        #region Paramètres

        public IMvxCommand EnregistrerCommand => new MvxCommand(Enregistrer);
        /// <summary>
        /// Runs only when CanSave holds. It builds the record from the parent's code and the
        /// selected commune, then saves it on the server, adds it to the cache and reloads the
        /// parent.
        /// </summary>
        private async void Enregistrer()
        {
            if (CanSave == false)
            {
                return;
            }

            using (var loading = UserDialogs.Instance.Loading("Enregistrement"))
            {
                loading.Show();

                var infoCommune = new CInfoCommune
                {
                    CodePostal = Parent.CodePostal,
                    Nom = CommuneSelectionnee.Libelle,
                    ID = CommuneSelectionnee.CommuneID
                };

                await CodePostalManager.Enregistrer(infoCommune);

                // Mirrors the saved record in the shared cache only after the server call has
                // completed.
                CacheManager.Cache.LesCommunes.Add(infoCommune);

                // The reload replaces the parent's whole row list, this row object included.
                await Parent.LoadLesCodesPostaux();
            }


        }

        private ElementListeCommune _CommuneSelectionnee;
        public ElementListeCommune CommuneSelectionnee
        {
            get => _CommuneSelectionnee;
            set
            {
                if (_CommuneSelectionnee != value)
                {
                    _CommuneSelectionnee = value;
                    SetProperty(ref _CommuneSelectionnee, value);
                    RaisePropertyChanged(() => CanSave);
                }
            }
        }

        private List<ElementListeCommune> _ListeCommuneFiltrees;
        public List<ElementListeCommune> ListeCommuneFiltrees
        {
            get => _ListeCommuneFiltrees;
            set => SetProperty(ref _ListeCommuneFiltrees, value);
        }

        private string _StringRechercheCommune;
        public string StringRechercheCommune
        {
            get => _StringRechercheCommune;
            set
            {
                if (_StringRechercheCommune != value)
                {
                    _StringRechercheCommune = value;
                    SetProperty(ref _StringRechercheCommune, value);

                    // Filters only from four characters on, as a case-insensitive substring match
                    // on Libelle, so "pari" matches "Paris"; shorter text keeps the previous list.
                    if (value.Length >= 4)
                    {
                        ListeCommuneFiltrees = ComboBoxHelper.GetCommunes().Where(x => x.Libelle.ToLower().Contains(value.ToLower())).ToList();
                    }
                }
            }
        }

        /// <summary>
        /// True only for a row in creation, with a selected commune whose CommuneID is not blank
        /// and a parent code of exactly five characters. An existing row (ID "12") gives false even
        /// with a selection, and a null parent code makes the length test false.
        /// </summary>
        public bool CanSave
        {
            get
            {
                return string.IsNullOrWhiteSpace(CommuneSelectionnee?.CommuneID)
                    ? false
                    : Parent.CodePostal?.Length == 5 && ElementEnCreation;
            }
        }

        #endregion

        public string Libelle => Commune.Nom;
        public string ID => Commune.ID;
        public bool ElementEnCreation => string.IsNullOrWhiteSpace(Commune.ID);


        #region Supprimer

        public IMvxCommand SupprimerTerritoireCommand => new MvxCommand(Supprimer);
        /// <summary>
        /// Rebuilds the record from the parent's code and this row's name and ID, deletes it on the
        /// server, removes the first cache entry with that code and ID, then reloads the parent.
        /// </summary>
        private async void Supprimer()
        {
            using (var loading = UserDialogs.Instance.Loading("Suppression"))
            {
                loading.Show();

                var commune = new CInfoCommune
                {
                    CodePostal = Parent.CodePostal,
                    Nom = Libelle,
                    ID = ID
                };

                await CodePostalManager.Supprimer(commune);

                CacheManager.Cache.LesCommunes.Remove(CacheManager.Cache.LesCommunes.FirstOrDefault(x => x.CodePostal == Parent.CodePostal && x.ID == ID));

                await Parent.LoadLesCodesPostaux();
            }



        }

        #endregion

    }
}
