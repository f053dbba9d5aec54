/*
 * Edit screen for one territory held in Business, used both for a new territory and for an
 * existing one. Initialize sets up the single Informations tab and loads the organisms the user
 * may pick: supervisors get every organism from the API, other users only their session organism.
 * The selected organism is recomputed from Business.OrganismeId against that list on every read,
 * and the form counts as valid only when a match exists. Saving goes through the manager, then
 * updates the territory cache and writes it out offline.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs.LesUtilisateursDetailViewModel;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires.LesTerritoiresDetailView")]
    public class LesTerritoiresDetailViewModel : BaseViewModel<Territoire>
    {
        /// <summary>
        /// Assigned in Initialize, so SaveTerritoire needs Initialize to have run first.
        /// </summary>
        private ITerritoireManager TerritoireManager;
        public override async Task Initialize()
        {
            await base.Initialize();

            IsInformationsSelected = true;
            TerritoireManager = new ApiTerritoireManager();
            var listOnglets = new List<string>
            {
                "Informations"
            };
            InitOnglets(listOnglets);
            IsMajEnCours = false;

            // Not awaited: Initialize can finish before ListeOrganisme is set, and until then
            // OrganismeSelectionne is null and FormulaireOK is false.
            LoadOrganismes();
        }

        public async Task LoadOrganismes()
        {
            var list = new List<ElementListeOrganisme>();
            var res = await new Jalvoto.Glam.Mobile.Core.Services.Implementations.ApiServiceImpl<Organisme>().ApiGetList();
            if (ApplicationViewModel.Instance.Session.IsSuperviseur)
            {
                res.ForEach(x =>
                {
                    list.Add(new ElementListeOrganisme() { Libelle = x.OrgaNom, OrganismeId = x.OrganismeID });
                });
            }
            else
            {
                // GetValueOrDefault gives the type's default value when the session has no
                // organism, and that value is still written into the single entry.
                var currentOrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.GetValueOrDefault();
                // If the session organisation is missing from the API result, orga is null and the
                // entry has no label.
                var orga = res.FirstOrDefault(x => x.OrganismeID == currentOrganismeId);
                list.Add(new ElementListeOrganisme() { Libelle = orga?.OrgaNom, OrganismeId = currentOrganismeId });
            }
            // Going through the property also raises the change for OrganismeSelectionne, which
            // depends on this list.
            ListeOrganisme = list;

        }

        public string Libelle
        {
            get => Business.TerrLibelle;
            set
            {
                if (Business.TerrLibelle != value)
                {
                    Business.TerrLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        /*** Onglets ***/
        bool _IsInformationsSelected;

        public bool IsInformationsSelected { get => true; set { if (_IsInformationsSelected != value) SetProperty(ref _IsInformationsSelected, value); } }
        List<ElementListeOrganisme> _ListeOrganisme;

        public List<ElementListeOrganisme> ListeOrganisme
        {
            get => _ListeOrganisme;
            set
            {
                if (_ListeOrganisme != value)
                {
                    SetProperty(ref _ListeOrganisme, value);
                    RaisePropertyChanged(() => OrganismeSelectionne);
                }
            }
        }

        ElementListeOrganisme _OrganismeSelectionne;
        /// <summary>
        /// The getter ignores the backing field and looks up the list entry whose OrganismeId
        /// equals Business.OrganismeId; a missing list or no match gives null. The setter writes
        /// the chosen id into Business and ignores null.
        /// </summary>
        public ElementListeOrganisme OrganismeSelectionne
        {
            get
            {
                return ListeOrganisme?.Where(x => this.Business.OrganismeId == x.OrganismeId).FirstOrDefault();
            }
            set
            {
                if (_OrganismeSelectionne != value && value != null)
                {
                    this.Business.OrganismeId = value.OrganismeId;
                    SetProperty(ref _OrganismeSelectionne, value);
                    RaisePropertyChanged(() => OrganismeNull);
                }
            }
        }
        /// <summary>
        /// FormulaireOK follows this flag, so a territory whose organism is not in the loaded list
        /// cannot be saved.
        /// </summary>
        public bool OrganismeNull => OrganismeSelectionne == null;
        public bool FormulaireOK
        {
            get => !OrganismeNull;
        }

        public async Task SaveTerritoire()
        {

            if (!FormulaireOK)
            {
                Extension.UserDialogsExtensions.Toast("Certaines informations n'ont pas été correctement remplies", Extension.UserDialogsExtensions.eToastType.Warning);
                return;
            }

            // Read before Enregistrer replaces Business: an empty TerritoireID marks a new
            // territory. For an existing one, the old cache entry with the same ID is removed
            // before the new entry is added, so the cache keeps one entry per ID with the current
            // label.
            var isCreated = Business.TerritoireID == Guid.Empty;
            Business = await TerritoireManager.Enregistrer(Business);
            if (!isCreated)
            {
                CacheManager.Cache.LesTerritoires.Remove(CacheManager.Cache.LesTerritoires.FirstOrDefault(x => x.ID == Business.TerritoireID));
            }
            CacheManager.Cache.LesTerritoires.Add(new CInfoTerritoire() { ID = Business.TerritoireID, Nom = Business.TerrLibelle });
            CacheManager.OfflineSerialize();
            Extension.UserDialogsExtensions.Toast("Territoire enregistré", Extension.UserDialogsExtensions.eToastType.Ok);


        }
        public IMvxCommand EnregistrerCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await ClickSaveButton(),"EnregistrerCommand"));
            }
        }

        /// <summary>
        /// When the form is invalid, SaveTerritoire returns after its toast, so EndingLoading still
        /// closes the loading dialog.
        /// </summary>
        private async Task ClickSaveButton()
        {
            Extension.UserDialogsExtensions.ShowLoading("Enregistrement");
            await SaveTerritoire();
            await Extension.UserDialogsExtensions.EndingLoading();
        }



        public string DerniereMaj
        {
            get
            {
                if (!string.IsNullOrEmpty(Business.TerriMAJUtilisateur))
                {
                    // A nullable with no value returns an empty string from ToString, so this test
                    // acts as a HasValue check that guards the .Value call below; without a user
                    // name or a date the text is empty.
                    if (!string.IsNullOrEmpty(Business.TerriDateMAJ.ToString()))
                    {
                        return "Dernière mise à jour le " + Business.TerriDateMAJ.Value.ToString("dd/MM/yyy") + " par " + Business.TerriMAJUtilisateur;
                    }
                }

                return "";
            }
        }
    }
}
