/*
 * Edits one report's details, where the territory criterion is stored as text inside the report's
 * RappCriteres markup. Territories are fetched in the background during initialization and turned
 * into picker items. The selected territory is found by cutting out the text between the
 * CritereTerritoire tags, and choosing a new one splices its label back between those tags.
 * Whether the report is a visit report is derived from RappCriteres containing the visit criteria
 * marker. Saving creates the report when its ID is empty and updates it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Service;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Acr.UserDialogs;
using KellermanSoftware.CompareNetObjects;
using MvvmCross.Commands;
using Xamarin.Forms;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesRapports
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.LesRapportsDetailView")]
    public class LesRapportsDetailViewModel : BaseViewModel<Rapport>
    {
        /// <summary>
        /// _IsVisit starts true and is recomputed from RappCriteres whenever IsInformationsSelected
        /// or IsVisit is set; parse is the marker looked for.
        /// </summary>
        private bool _IsVisit = true;
        private string parse = "<CriteresVisite";

        public override async Task Initialize()
        {
            await base.Initialize();
            IsInformationsSelected = true;
            // LoadTerritoires is async void and not awaited, so Initialize completes before the
            // territories arrive; the ListeTerritoire setter then refreshes TerritoireSelectionne.
            LoadTerritoires();
        }


        public async void LoadTerritoires()
        {
            var terri = await new ApiServiceImpl<Territoire>().ApiGetList();
            var terrilist = new List<ElementListeTerritoire>();

            terri.ForEach(x => { terrilist.Add(new ElementListeTerritoire() { Libelle = x.TerrLibelle, TerritoireId = x.TerritoireID }); });
            ListeTerritoire = terrilist;
        }

        #region Proprietes

        private List<ElementListeTerritoire> _ListeTerritoire;

        public List<ElementListeTerritoire> ListeTerritoire
        {
            get => _ListeTerritoire;
            set
            {
                if (_ListeTerritoire != value)
                {
                    // Raising TerritoireSelectionne here lets the picker resolve the current
                    // territory once the list is loaded, since the getter returns null while the
                    // list is null.
                    this.SetProperty(ref _ListeTerritoire, value);
                    RaisePropertyChanged(() => TerritoireSelectionne);
                }
            }
        }

        public class ElementListeTerritoire
        {
            public string Libelle { get; set; }
            public Guid TerritoireId { get; set; }
        }

        /// <summary>
        /// Holds the last territory label read from or written to RappCriteres; it keeps its
        /// previous value when the tags are missing.
        /// </summary>
        private string res;

        private void getsubstring()
        {
            
            if (Business.RappCriteres != null)
            {
                var x = Business.RappCriteres;
                // fin is the index just past the opening tag, which is 19 characters long; when
                // the tag is absent IndexOf gives -1, so fin is 18 and the check below fails. For
                // "<CritereTerritoire>Nord</CritereTerritoire>", fin is 19, deb is 23 and res
                // becomes "Nord".
                var fin = x.IndexOf("<CritereTerritoire>") + "<CritereTerritoire>".Length;
                var deb = x.LastIndexOf("</CritereTerritoire");
                if (fin >= "<CritereTerritoire>".Length && deb >= fin)
                    res = x.Substring(fin, deb - fin);
            }

        }

        public ElementListeTerritoire TerritoireSelectionne
        {
            get
            {
                getsubstring();

                // Matching is by label text, not by ID, so the first territory whose Libelle
                // equals the extracted text is returned, or null when none matches.
                return ListeTerritoire?.Where(x => res == x.Libelle).FirstOrDefault();
               
            }
            set
            {
                if (_TerritoireSelectionne != value)
                {
                    getsubstring();
                    res = value.Libelle;
                    var x = Business.RappCriteres;
                    if (x != null)
                    {
                        // Same tag search as getsubstring; the text up to the end of the opening
                        // tag and from the closing tag on is kept, so criteria holding Nord
                        // between the tags hold Sud once Sud is chosen. Without the tags,
                        // RappCriteres is left as it is.
                        var fin = x.IndexOf("<CritereTerritoire>") + "<CritereTerritoire>".Length;
                        var deb = x.LastIndexOf("</CritereTerritoire");
                        if (fin >= "<CritereTerritoire>".Length && deb >= fin)
                            Business.RappCriteres = x.Substring(0, fin) + value.Libelle + x.Substring(deb);
                    }
                    this.SetProperty(ref _TerritoireSelectionne, value);
                }
            }
        }

        private ElementListeTerritoire _TerritoireSelectionne;

        private bool _IsInformationsSelected;

        public bool IsInformationsSelected
        {
            get => _IsInformationsSelected;
            set
            {
                if (_IsInformationsSelected != value)
                    this.SetProperty(ref _IsInformationsSelected, value);

                if (Business.RappCriteres != null && Business.RappCriteres.Contains(parse))
                {
                    this.SetProperty(ref _IsVisit, true);
                }

                else
                {
                    this.SetProperty(ref _IsVisit, false);
                }
            }
        }

        public bool IsVisit
        {
            get => _IsVisit;
            set
            {
                // The assigned value is not used; IsVisit always reflects whether RappCriteres
                // contains the visit criteria marker.
                if (Business.RappCriteres != null &&
                    Business.RappCriteres.Contains(parse))
                {
                    this.SetProperty(ref _IsVisit, true);
                }

                else
                {
                    this.SetProperty(ref _IsVisit, false);
                }

            }
        }

        #endregion

        public IMvxCommand SelectInformationsCommand => new MvxCommand(SelectInformations);

        private void SelectInformations() => IsInformationsSelected = true;

        #region Save Reports/ Runner Reports

        /// <summary>
        /// Si l'object Rapport est nouveau, on le créer, sinon on le modifie
        /// </summary>
        public async Task SaveRapport()
        {
            var serviceRapports = new ApiServiceImpl<Rapport>();
            if (Business.RapportID == Guid.Empty)
            {
                // The object returned by the create call replaces Business, so later edits and
                // saves work on what the API sent back.
                Business = await serviceRapports.ApiCreate(Business);
                return;
            }

            await serviceRapports.ApiUpdate(Business);
        }

        public IMvxCommand ClickSaveButtonCommand => new MvxCommand(ClickSaveButton);

        private async void ClickSaveButton()
        {
            // The using block hides the loading dialog once SaveRapport finishes or throws.
            using (var loading = UserDialogs.Instance.Loading("Enregistrement"))
            {
                await SaveRapport();
            }
        }

        #endregion
    }
}
