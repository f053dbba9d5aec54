/*
 * Drives the admin screen listing communes for the postal code typed into GetCodePostal. The
 * setter keeps at most five characters; once the value is five characters that parse as an int, it
 * starts LoadLesCommunes. LoadLesCommunes fetches entries through the commune manager and wraps
 * each as an ElementListeLesCommunesViewModel with the flag false. The add command appends one
 * with the flag true that holds only the postal code. CommuneManager is created in Initialize, so
 * loads depend on Initialize having run first.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Acr.UserDialogs;
using MvvmCross.Commands;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCommunes
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCommunes.LesCommunesView")]
    public class LesCommunesViewModel : BaseViewModel<Commune>
    {
        private ICommuneManager CommuneManager;

        public override async Task Initialize()
        {
            await base.Initialize();

            CommuneManager = new ApiCommuneManager();

            ListeLesCommunes = new List<ElementListeLesCommunesViewModel>();
        }

        public async Task LoadLesCommunes()
        {
            List<ElementListeLesCommunesViewModel> listUtil;

            // A code that is not five characters is cleared through the setter; "" has length 0,
            // so CanAjouter is false and no reload starts.
            if (GetCodePostal.Length != 5)
            {
                GetCodePostal = "";

                UserDialogs.Instance.Alert("Veuillez entrer 5 caractères.", "Recherche Code postal", "Ok");
                return;
            }

            using (var loading = UserDialogs.Instance.Loading("Chargement"))
            {
                loading.Show();
                var result = await CommuneManager.GetCodePostal(GetCodePostal);

                listUtil = new List<ElementListeLesCommunesViewModel>();

                // A null result gives an empty list, which still replaces the old rows.
                if (result != null)
                {
                    result.ForEach(x =>
                    {
                        listUtil.Add(new ElementListeLesCommunesViewModel(this, x, false));
                    });
                }

                ListeLesCommunes = listUtil;
            }

        }

        private string _CodePostal;
        [Filter("CodePostalID")]
        public string GetCodePostal
        {
            get => _CodePostal;
            set
            {
                if (_CodePostal != value)
                {
                    // Values of six or more characters are ignored, so typing "750011" leaves
                    // "75001" stored.
                    if (value.Length < 6)
                    {
                        SetProperty(ref _CodePostal, value);
                        RaisePropertyChanged(() => CanAjouter);

                        if (CanAjouter)
                        {
                            // Not awaited, because a setter cannot await the load.
                            LoadLesCommunes();
                        }
                    }

                }
            }
        }

        public bool CanAjouter
        {
            get
            {
                // True only for five characters that int.TryParse accepts, e.g. "69003"; "69A03"
                // is false.
                return GetCodePostal?.Length == 5 ? int.TryParse(GetCodePostal, out var x1) : false;
            }
        }

        private List<ElementListeLesCommunesViewModel> _ListeLesCommunes;

        public List<ElementListeLesCommunesViewModel> ListeLesCommunes
        {
            get => _ListeLesCommunes;
            set
            {
                if (_ListeLesCommunes != value)
                {
                    SetProperty(ref _ListeLesCommunes, value);
                }
            }
        }

        #region Commande

        public IMvxCommand AjouterCommuneCommand => new MvxCommand(AjouterCommune);
        /// <summary>
        /// Appends a row whose record carries only the current code and the flag true, then copies
        /// the list so the new reference reaches SetProperty and the view refreshes.
        /// </summary>
        private async void AjouterCommune()
        {
            using (var loading = UserDialogs.Instance.Loading("Création"))
            {
                loading.Show();

                await Task.Run(() =>
                {
                    var testt = new CInfoCommune()
                    {
                        CodePostal = GetCodePostal
                    };

                    ListeLesCommunes.Add(new ElementListeLesCommunesViewModel(this, testt, true));

                    var list = new List<ElementListeLesCommunesViewModel>();

                    ListeLesCommunes.ForEach(x =>
                    {
                        list.Add(x);
                    });

                    ListeLesCommunes = list;
                });
            }
        }

        #endregion
    }
}
