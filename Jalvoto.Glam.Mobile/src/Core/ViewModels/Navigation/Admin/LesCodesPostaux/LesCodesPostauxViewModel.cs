/*
 * Runs a postal code search screen. Setting CodePostal to a 5-digit numeric string starts a load.
 * The load asks the commune manager for that code's communes and wraps each one in a row view
 * model that points back to this screen. Rows call LoadLesCodesPostaux again after they save or
 * delete. The add command appends a blank row that has only the postal code, which the row treats
 * as being in creation. Each list update assigns a new list instance, because the setter only
 * notifies when the reference changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCodesPostaux;

[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCodesPostaux.LesCodesPostauxView")]
public class LesCodesPostauxViewModel(
    ) : BaseViewModel<Jalvoto.Glam.Models.CodePostal>
{
    /// <summary>
    /// Created once per view model and shared by every load.
    /// </summary>
    private readonly ApiCommuneManager CommuneManager = new();

    #region override
    public override async Task Initialize()
    {
        await base.Initialize();

        // Starts as an empty list, so adding a row or filtering out a deleted one always has a
        // list to work on.
        ListeLesCodesPostaux = [];
    }

    #endregion override

    #region Methode
    public async Task LoadLesCodesPostaux()
    {
        // Any length other than 5 clears the code and shows a dialog with a single "Ok" button.
        // Clearing goes through the setter, but "" is not a valid code, so no reload is started
        // again.
        if (!CodePostal.Any() || CodePostal.Length != 5)
        {
            CodePostal = "";
            await UserDialogsExtensions.ConfirmAsync("Veuillez entrer 5 caractères.", "Recherche Code postal", "Ok");
            return;
        }

        UserDialogsExtensions.ShowLoading("Chargement");

        List<CInfoCommune> l = await CommuneManager.GetCodePostal(CodePostal);

        List<ElementListeLesCodesPostauxViewModel> listUtil = [];

        // A null result leaves the new list empty.
        l?.ForEach(x => listUtil.Add(new ElementListeLesCodesPostauxViewModel(this, x)));

        ListeLesCodesPostaux = listUtil;

        await UserDialogsExtensions.EndingLoading();
    }

    public void ReloadApresSuppression(ElementListeLesCodesPostauxViewModel elementSupprime)
    {
        // Keeps every row except the given one, compared by reference, in a new list so that the
        // setter notifies.
        List<ElementListeLesCodesPostauxViewModel> listSansElementSupprime = [.. ListeLesCodesPostaux.Where(x => x != elementSupprime)];
        ListeLesCodesPostaux = listSansElementSupprime;
    }

    #endregion Methode

    #region Propriete

    public List<ElementListeLesCodesPostauxViewModel> ListeLesCodesPostaux
    {
        get => _ListeLesCodesPostaux;
        set
        {
            // Only a different list reference is stored. Changing the current list in place raises
            // no notification.
            if (_ListeLesCodesPostaux != value)
            {
                SetProperty(ref _ListeLesCodesPostaux, value);
            }
        }
    }


    private List<ElementListeLesCodesPostauxViewModel> _ListeLesCodesPostaux;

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
                    // LoadLesCodesPostaux is started without being awaited, so the setter returns
                    // before loading finishes.
                    LoadLesCodesPostaux();
                }
            }
        }
    }

    public bool CanAjouter
    {
        get
        {
            // "69001" passes. "6900A" fails the parse and "6900" fails the length check.
            if (CodePostal?.Length == 5 && int.TryParse(CodePostal, out int _))
            {
                return true;
            }

            return false;
        }
    }

    public IMvxCommand AjouterCodePostalCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await AjouterCPostalCommand(), nameof(AjouterCodePostalCommand)));

    private async Task AjouterCPostalCommand()
    {
        UserDialogsExtensions.ShowLoading("Création");
        await Task.Delay(500);
        await Task.Run(() =>
        {
            CInfoCommune commune = new()
            {
                CodePostal = CodePostal
            };

            // The new row has no ID, so it counts as in creation. Copying the rows into a new list
            // then makes the setter see a new reference and notify.
            ListeLesCodesPostaux.Add(new ElementListeLesCodesPostauxViewModel(this, commune));

            List<ElementListeLesCodesPostauxViewModel> listLesCommunes = [];
            ListeLesCodesPostaux.ForEach(x => listLesCommunes.Add(x));

            ListeLesCodesPostaux = listLesCommunes;
        });

        await UserDialogsExtensions.EndingLoading();
    }
    #endregion Propriete

    #region command
    #endregion command
}
