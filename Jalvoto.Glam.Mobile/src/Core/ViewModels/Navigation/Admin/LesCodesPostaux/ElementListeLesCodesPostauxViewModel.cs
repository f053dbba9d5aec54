/*
 * Backs one row on the postal code screen: a commune linked to the parent's current postal code. A
 * row with no commune ID is a new one. It lets the user search the communes from ComboBoxHelper,
 * choose one and save. Saving goes through the code postal manager, adds the entry to the cached
 * commune list and makes the parent reload. Deleting calls the manager, removes the matching cache
 * entry and reloads the parent as well. The manager is created by each row's constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using static Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCodesPostaux;

public class ElementListeLesCodesPostauxViewModel : BaseViewModel
{
    private readonly LesCodesPostauxViewModel Parent;
    private readonly CInfoCommune Commune;
    private readonly ICodePostalManager CodePostalManager;

    public ElementListeLesCodesPostauxViewModel(LesCodesPostauxViewModel parent, CInfoCommune commune)
    {
        Parent = parent;
        Commune = commune;
        CodePostalManager = new ApiCodePostalManager();
        // Needs Commune to be assigned first, because it reads Commune.ID.
        InitCommune();
    }

    #region Init
    private void InitCommune()
    {
        // Starts from the full commune list. For an existing row, it also selects the entry whose
        // CommuneID equals the row's ID and appends that entry to the list.
        ListeCommuneFiltrees = ComboBoxHelper.GetCommunes();

        if (!string.IsNullOrEmpty(Commune.ID))
        {
            CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == Commune.ID);
            ListeCommuneFiltrees.Add(CommuneSelectionnee);
        }
    }
    #endregion
    #region Command

    public IMvxCommand EnregistrerCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await Enregistrer(), nameof(EnregistrerCommand)));

    private async Task Enregistrer()
    {
        // Nothing happens unless CanSave holds: a selected commune, a 5-character parent postal
        // code and a row in creation.
        if (!CanSave)
        {
            return;
        }

        UserDialogsExtensions.ShowLoading("Enregistrement");
        // The saved entry combines the parent's postal code with the selected commune's label and
        // ID.
        CInfoCommune infoCommune = new()
        {
            CodePostal = Parent.CodePostal,
            Nom = CommuneSelectionnee.LibelleCommune,
            ID = CommuneSelectionnee.CommuneID
        };

        // Order of steps: save through the manager, add the entry to the cached LesCommunes,
        // reload the parent, then close the loading indicator.
        await CodePostalManager.Enregistrer(infoCommune);
        CacheManager.Cache.LesCommunes.Add(infoCommune);
        await Parent.LoadLesCodesPostaux();
        await UserDialogsExtensions.EndingLoading();
    }


    public ElementListeCommune CommuneSelectionnee
    {
        get => _CommuneSelectionnee;
        set
        {
            if (_CommuneSelectionnee != value)
            {
                _CommuneSelectionnee = value;
                SetProperty(ref _CommuneSelectionnee, value);
                // CanSave depends on the selection, so its change notification is raised here.
                RaisePropertyChanged(() => CanSave);
            }
        }
    }

    public List<ElementListeCommune> ListeCommuneFiltrees
    {
        get => _ListeCommuneFiltrees;
        set => SetProperty(ref _ListeCommuneFiltrees, value);
    }

    public string StringRechercheCommune
    {
        get => _StringRechercheCommune;
        set
        {
            if (_StringRechercheCommune != value)
            {
                _StringRechercheCommune = value;
                SetProperty(ref _StringRechercheCommune, value);

                // Filtering starts at 4 characters and matches the text anywhere in Libelle,
                // ignoring case. For example, "sain" matches any label containing "Saint". Shorter
                // input leaves the current list as it is.
                if (value.Length >= 4)
                {
                    ListeCommuneFiltrees = ComboBoxHelper.GetCommunes().Where(x => x.Libelle.ToLower().Contains(value.ToLower())).ToList();
                }
            }
        }
    }

    /// <summary>
    /// Example: with the parent code "69001", a selected commune that has an ID and a row with a
    /// blank ID, this returns true. The same selection on an existing row returns false. So does a
    /// 4-character parent code.
    /// </summary>
    public bool CanSave
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(CommuneSelectionnee?.CommuneID))
            {
                if (Parent.CodePostal?.Length == 5)
                {
                    return ElementEnCreation;
                }
            }

            return false;
        }
    }

    private ElementListeCommune _CommuneSelectionnee;
    private List<ElementListeCommune> _ListeCommuneFiltrees;
    private string _StringRechercheCommune;

    #endregion
    #region Binding

    public string Libelle => Commune.Nom;
    public string ID => Commune.ID;
    /// <summary>
    /// A null, empty or whitespace ID marks the row as new, which enables saving.
    /// </summary>
    public bool ElementEnCreation => string.IsNullOrWhiteSpace(Commune.ID);

    #endregion Binding
    #region Suppression

    public IMvxCommand SupprimerTerritoireCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await Supprimer(), nameof(SupprimerTerritoireCommand)));

    /// <summary>
    /// Deletes without asking for confirmation. The entry sent is rebuilt from the parent's postal
    /// code and this row's name and ID.
    /// </summary>
    private async Task Supprimer()
    {
        UserDialogsExtensions.ShowLoading("Suppression");
        CInfoCommune infoCommune = new()
        {
            CodePostal = Parent.CodePostal,
            Nom = Libelle,
            ID = ID
        };

        await CodePostalManager.Supprimer(infoCommune);
        // Removes from the cache the first entry that has both the parent's postal code and this
        // row's ID, then reloads the parent.
        CacheManager.Cache.LesCommunes.Remove(CacheManager.Cache.LesCommunes.FirstOrDefault(x => x.CodePostal == Parent.CodePostal && x.ID == ID));
        await Parent.LoadLesCodesPostaux();
        await UserDialogsExtensions.EndingLoading();
    }

    #endregion Suppression
}
