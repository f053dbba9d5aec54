/*
 * Drives the admin screen that lists the communes attached to one postal code. Setting CodePostal
 * to five characters that parse as an int starts LoadLesCodesPostaux. It fetches the communes
 * through ApiCommuneManager and wraps each in a row that keeps a reference back to this view
 * model. The add command appends a blank row holding only the postal code for the user to
 * complete. Rows call LoadLesCodesPostaux after saving or deleting, so the list is rebuilt from
 * the server. Lists are replaced rather than edited in place, so the new reference passes through
 * SetProperty and notifies the view.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCodesPostaux
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCodesPostaux.LesCodesPostauxView")]
    public class LesCodesPostauxViewModel : BaseViewModel<CodePostal>
    {
        private readonly ApiCommuneManager CommuneManager;

        public LesCodesPostauxViewModel()
        {
            CommuneManager = new ApiCommuneManager();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Gives the add command a list to append to before any load has run.
            ListeLesCodesPostaux = new List<ElementListeLesCodesPostauxViewModel>();
        }

        public async Task LoadLesCodesPostaux()
        {
            // Only the length is checked here, not digits. Clearing the code re-enters the setter,
            // where CanAjouter is false, so no second load starts.
            if (!CodePostal.Any() || CodePostal.Length != 5)
            {
                CodePostal = "";
                UserDialogs.Instance.Alert("Veuillez entrer 5 caractères.", "Recherche Code postal", "Ok");
                return;
            }

            using (UserDialogs.Instance.Loading("Chargement"))
            {
                var result = await CommuneManager.GetCodePostal(CodePostal);
                var listUtil = new List<ElementListeLesCodesPostauxViewModel>();

                // A null result leaves an empty list, so the screen is cleared rather than keeping
                // the old rows.
                if (result != null)
                {
                    result.ForEach(x =>
                    {
                        listUtil.Add(new ElementListeLesCodesPostauxViewModel(this, x));
                    });
                }

                ListeLesCodesPostaux = listUtil;
            }

        }

        private List<ElementListeLesCodesPostauxViewModel> _ListeLesCodesPostaux;
        public List<ElementListeLesCodesPostauxViewModel> ListeLesCodesPostaux
        {
            get => _ListeLesCodesPostaux;
            set
            {
                // Compares by reference, so only a new list instance raises a change.
                if (_ListeLesCodesPostaux != value)
                {
                    SetProperty(ref _ListeLesCodesPostaux, value);
                }
            }
        }

        private string _CodePostal;
        public string CodePostal
        {
            get => _CodePostal;
            set
            {
                if (_CodePostal != value)
                {
                    SetProperty(ref _CodePostal, value);
                    RaisePropertyChanged(() => CanAjouter);

                    if (CanAjouter)
                    {
                        // Started without awaiting, since a property setter cannot await.
                        LoadLesCodesPostaux();
                    }


                }

            }
        }

        public bool CanAjouter
        {
            get
            {
                // Requires exactly five characters that int.TryParse accepts: "75001" is true and
                // "7500A" is false. "-1234" also passes, because a leading sign is allowed.
                return CodePostal?.Length == 5 ? int.TryParse(CodePostal, out var x1) : false;
            }
        }

        /// <summary>
        /// Drops the given row by reference into a new list so the setter notifies.
        /// </summary>
        public void ReloadApresSuppression(ElementListeLesCodesPostauxViewModel elementSupprime)
        {
            var listeMaj = ListeLesCodesPostaux.Where(x => x != elementSupprime).ToList();

            ListeLesCodesPostaux = listeMaj;
        }

        #region Commande

        public IMvxCommand AjouterCodePostalCommand => new MvxCommand(AjouterCPostalCommand);

        /// <summary>
        /// Shows a loader and waits 500 ms. It then appends a row whose record holds only
        /// CodePostal, so its blank ID puts it in creation mode, and copies the list so the new
        /// reference raises a change.
        /// </summary>
        private async void AjouterCPostalCommand()
        {
            using (var loading = UserDialogs.Instance.Loading("Création"))
            {
                loading.Show();

                await Task.Delay(500);

                await Task.Run(() =>
                {
                    var testt = new CInfoCommune
                    {
                        CodePostal = CodePostal
                    };

                    ListeLesCodesPostaux.Add(new ElementListeLesCodesPostauxViewModel(this, testt));

                    var list = new List<ElementListeLesCodesPostauxViewModel>();

                    ListeLesCodesPostaux.ForEach(x =>
                    {
                        list.Add(x);
                    });

                    ListeLesCodesPostaux = list;
                });
            }


        }


        #endregion
    }
}
