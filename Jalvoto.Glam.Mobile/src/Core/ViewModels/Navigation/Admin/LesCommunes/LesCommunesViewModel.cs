/*
 * Runs a commune search screen by postal code, with the same flow as the postal code screen.
 * Setting GetCodePostal to a 5-digit numeric string starts a load through the commune manager.
 * Each result is wrapped in an ElementListeLesCommunesViewModel with false, and the add command
 * appends a row with true and only the postal code. The setter rejects values of 6 or more
 * characters, and each list update assigns a new list so that the change notification fires.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCommunes;

[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCommunes.LesCommunesView")]
public class LesCommunesViewModel : BaseViewModel<Jalvoto.Glam.Models.Commune>
{
    /// <summary>
    /// Assigned in Initialize, not at construction.
    /// </summary>
    private Services.Manager.Implementations.ICommuneManager CommuneManager;

    #region override
    public override async Task Initialize()
    {
        await base.Initialize();

        CommuneManager = new ApiCommuneManager();

        ListeLesCommunes = [];
    }

    #endregion override

    #region Methode

    public async Task LoadLesCommunes()
    {
        // Any length other than 5 clears the code and shows a dialog. The empty string passes the
        // setter but does not make CanAjouter true, so no reload follows.
        if (GetCodePostal.Length != 5)
        {
            GetCodePostal = "";
            await UserDialogsExtensions.ConfirmAsync("Veuillez entrer 5 caractères.", "Recherche Code postal", "Ok");
            return;
        }

        UserDialogsExtensions.ShowLoading("Chargement");

        List<CInfoCommune> l = await CommuneManager.GetCodePostal(GetCodePostal);

        List<ElementListeLesCommunesViewModel> listUtil = [];

        // Rows built from loaded results get false as their third argument.
        l?.ForEach(x => listUtil.Add(new ElementListeLesCommunesViewModel(this, x, false)));

        ListeLesCommunes = listUtil;

        await UserDialogsExtensions.EndingLoading();
    }

    #endregion Methode

    #region Propriete

    [Filter("CodePostalID", OperateurFilter.Contains)]
    public string GetCodePostal
    {
        get => _CodePostal;
        set
        {
            // Values of 6 or more characters are ignored, so typing "690011" after "69001" keeps
            // "69001".
            if (_CodePostal != value && value.Length < 6)
            {
                SetProperty(ref _CodePostal, value);
                RaisePropertyChanged(() => CanAjouter);

                if (CanAjouter)
                {
                    // LoadLesCommunes is started without being awaited, so the setter returns
                    // before it completes.
                    LoadLesCommunes();
                }
            }
        }
    }

    public bool CanAjouter
    {
        get
        {
            // Both checks must hold: exactly 5 characters that parse as an int. "69001" passes and
            // "6900B" does not.
            if (GetCodePostal?.Length == 5 && int.TryParse(GetCodePostal, out int _))
            {
                return true;
            }

            return false;
        }
    }

    private string _CodePostal;

    public List<ElementListeLesCommunesViewModel> ListeLesCommunes
    {
        get => _ListeLesCommunes;
        set
        {
            // Stores and notifies only for a different list reference, not for changes made inside
            // the current list.
            if (_ListeLesCommunes != value)
            {
                SetProperty(ref _ListeLesCommunes, value);
            }
        }
    }

    private List<ElementListeLesCommunesViewModel> _ListeLesCommunes;
    #endregion Propriete

    #region Command

    public IMvxCommand AjouterCommuneCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await AjouterCommune(), nameof(AjouterCommuneCommand)));

    private async Task AjouterCommune()
    {
        UserDialogsExtensions.ShowLoading("Création");

        // Builds a row holding only the current postal code, with true as its third argument. It
        // appends that row, then copies every row into a new list so that the setter sees a new
        // reference.
        await Task.Run(() =>
        {
            CInfoCommune commune = new()
            {
                CodePostal = GetCodePostal
            };

            ListeLesCommunes.Add(new ElementListeLesCommunesViewModel(this, commune, true));

            List<ElementListeLesCommunesViewModel> listLesCommunes = [];
            ListeLesCommunes.ForEach(x => listLesCommunes.Add(x));

            ListeLesCommunes = listLesCommunes;
        });

        await UserDialogsExtensions.EndingLoading();
    }

    #endregion Command
}
