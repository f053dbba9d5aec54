/*
 * Edits one territory, held in Business. Initialize sets up a single "Informations" tab and a
 * territory manager, then starts loading the organisms the user may pick. The chosen organism is
 * not stored separately but derived from Business.OrganismeId, so the selection, OrganismeNull and
 * FormulaireOK all follow that id. SaveTerritoire refuses to save until an organism matches. On
 * success it stores the saved territory back into Business and refreshes the territory entry in
 * the offline cache, then persists that cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Data;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Menu.LesSites;
using Jalvoto.Glam.Models;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires.LesTerritoiresDetailView")]
    public class LesTerritoiresDetailViewModel : BaseViewModel<Models.Territoire>
    {
        private ITerritoireManager TerritoireManager;
        private bool _IsInformationsSelected;
        private List<LesUtilisateursDetailViewModel.ElementListeOrganisme> _ListeOrganisme;
        private LesUtilisateursDetailViewModel.ElementListeOrganisme _OrganismeSelectionne;
        
        public async override Task Initialize()
        {
            await base.Initialize();
            IsInformationsSelected = true;
            TerritoireManager = new ApiTerritoireManager();

            List<string> elementonglet = new List<string>()
            {
                "Informations"
            };
            InitOnglets(elementonglet);
            IsMajEnCours = false;
            // LoadOrganismes is async void and not awaited, so Initialize returns before the list
            // arrives; the ListeOrganisme setter then notifies the bound selection.
            LoadOrganismes();
        }

        public async void LoadOrganismes()
        {
            List<LesUtilisateursDetailViewModel.ElementListeOrganisme> organisme =
                new List<LesUtilisateursDetailViewModel.ElementListeOrganisme>();
            var ListeTOTALEOrga = await new ApiServiceImpl<Organisme>().ApiGetList();
            // Supervisors can pick any organism; other users get a single entry for their own
            // organism.
            if (ApplicationViewModel.Instance.Session.IsSuperviseur)
            {
                ListeTOTALEOrga.ForEach(x =>
                {
                    organisme.Add(new LesUtilisateursDetailViewModel.ElementListeOrganisme()
                    {
                        Libelle = x.OrgaNom,
                        OrganismeId = x.OrganismeID
                    });
                });
            }
            else
            {
                // With no organism in the session this is Guid.Empty, and the entry's label is
                // null when no organism has that id.
                Guid idOrgaCurrent = ApplicationViewModel.Instance.Session.OrganismeID.GetValueOrDefault();
                organisme.Add(new LesUtilisateursDetailViewModel.ElementListeOrganisme()
                {
                    Libelle = ListeTOTALEOrga.FirstOrDefault(x => x.OrganismeID == idOrgaCurrent)?.OrgaNom,
                    OrganismeId = idOrgaCurrent
                });
            }

            ListeOrganisme = organisme;
            
        }

        public string Libelle
        {
            get => Business.TerrLibelle;
            set
            {
                if (Business.TerrLibelle == value)
                    return;
                Business.TerrLibelle = value;
                RaisePropertyChanged(() => Libelle);
            }
        }

        public bool IsInformationsSelected
        {
            get => true;
            set
            {
                if (_IsInformationsSelected == value) return;
                SetProperty(ref _IsInformationsSelected, value);
            }
        }

        public List<LesUtilisateursDetailViewModel.ElementListeOrganisme> ListeOrganisme
        {
            get => _ListeOrganisme;
            set
            {
                if (_ListeOrganisme == value) return;
                SetProperty(ref _ListeOrganisme, value);
                // OrganismeSelectionne is computed from the list, so it must be re-read whenever
                // the list changes.
                RaisePropertyChanged(() => OrganismeSelectionne);
            }
        }
        public LesUtilisateursDetailViewModel.ElementListeOrganisme OrganismeSelectionne
        {
            // The selection is looked up from Business.OrganismeId; _OrganismeSelectionne is only
            // used for the setter's equality check.
            get =>  ListeOrganisme?.Where(x => Business.OrganismeId == x.OrganismeId).FirstOrDefault();
            set
            {
                if (_OrganismeSelectionne == value) return;
                // Writing the id into Business is what makes the getter, and thus FormulaireOK,
                // reflect the new choice.
                Business.OrganismeId = value.OrganismeId;
                SetProperty(ref _OrganismeSelectionne, value);
                RaisePropertyChanged(() => OrganismeNull);
            }
        }

      

        public bool OrganismeNull => OrganismeSelectionne == null;
        public bool FormulaireOK => !OrganismeNull ;

        public async Task SaveTerritoire()
        {
            if (!FormulaireOK)
            {
                UserDialogsExtensions.Toast("Certaines informations n'ont pas été correctement remplies",UserDialogsExtensions.eToastType.Warning);
                return;
            }
            // Computed before saving because Business is replaced by the saved result; an empty id
            // means the territory did not exist yet.
            bool estCree = Business.TerritoireID == Guid.Empty;
            Business = await TerritoireManager.Enregistrer(Business);
            if (!estCree)
            {
                // An existing territory's old cache entry is removed first so the cache keeps one
                // entry per ID.
                CacheManager.Cache.LesTerritoires.Remove(CacheManager.Cache.LesTerritoires.FirstOrDefault(x => x.ID == Business.TerritoireID));
            }
            CacheManager.Cache.LesTerritoires.Add(new CInfoTerritoire()
            {
                ID = Business.TerritoireID,
                Nom = Business.TerrLibelle,
            });
            // Writes the updated cache to offline storage so the territory list survives without
            // the server.
            CacheManager.OfflineSerialize();
            UserDialogsExtensions.Toast("Territoire enregistré", UserDialogsExtensions.eToastType.Ok);
            return;
        }

        public IMvxCommand EnregistrerCommand => new MvxCommand(ClickSaveButton);

        private async void ClickSaveButton()
        {
            // The loading dialog stays up for the whole save and is disposed even when validation
            // returns early.
            using (var _ = UserDialogs.Instance.Loading("Enregistrement"))
            {
                await SaveTerritoire();
            }
        }

        public string DerniereMaj
        {
            get
            {
                // ToString on an empty nullable date gives "", so this check guards the .Value
                // call below.
                if (!String.IsNullOrEmpty(Business.TerriMAJUtilisateur)
                    && !String.IsNullOrEmpty(Business.TerriDateMAJ.ToString()))
                {
                    return "Dernière mise à jour le " + Business.TerriDateMAJ.Value.ToString("dd/MM/yyy") + " par " +
                           Business.TerriMAJUtilisateur;
                  
                }
                
                return "";
            }
        }
    }
}
