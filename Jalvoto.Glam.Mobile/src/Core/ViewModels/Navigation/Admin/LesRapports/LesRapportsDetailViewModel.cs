/*
 * Edits a single Rapport, held as Business by the base class, on the report detail screen. On
 * initialization it selects the information tab and fetches the territory list from the API,
 * turning each Territoire into a label/id pair for a picker. The selected territory has no storage
 * of its own: getsubstring reads it from the text between the CritereTerritoire tags inside
 * RappCriteres into the shared field res, and the setter writes a new label back into that text.
 * IsVisit follows whether RappCriteres contains the visit-criteria marker. Saving creates the
 * report when its id is empty and updates it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

using Sentry;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesRapports
{
    /// <summary>
    /// ViewModel représentant le détail écran des rapports
    /// </summary>  
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.LesRapportsDetailView")]
    public class LesRapportsDetailViewModel : BaseViewModel<Rapport>
    {
        #region Constructeur
        /// <summary>
        /// Constructeur
        /// </summary>
        public LesRapportsDetailViewModel()
        {

        }
        #endregion

        #region Initialisation
        public override async Task Initialize()
        {
            await base.Initialize();

            IsInformationsSelected = true;

            // The territory load is started without await, so Initialize can finish before
            // ListeTerritoire is filled. When the list arrives, its setter re-evaluates
            // TerritoireSelectionne.
            LoadTerritoires();
        }
        #endregion

        #region Territoires

        private List<ElementListeTerritoire> _ListeTerritoire;
        public async Task LoadTerritoires()
        {
            var list = await new ApiServiceImpl<Territoire>().ApiGetList();
            List<ElementListeTerritoire> tempList = new List<ElementListeTerritoire>();
            // Only the label and id of each territory are kept; the label is what the selection is
            // matched on.
            list.ForEach(x => { tempList.Add(new ElementListeTerritoire { Libelle = x.TerrLibelle, TerritoireId = x.TerritoireID }); });

            ListeTerritoire = tempList;
        }

        public List<ElementListeTerritoire> ListeTerritoire
        {
            get
            {
                return _ListeTerritoire;
            }
            set
            {
                if (_ListeTerritoire != value)
                {
                    SetProperty(ref _ListeTerritoire, value);
                    // The selection is found by matching its label in this list, so replacing the
                    // list means the selection must be evaluated again.
                    RaisePropertyChanged(() => TerritoireSelectionne);
                }
            }
        }

        private string res;
        /// <summary>
        /// Puts into res the text between the first opening tag and the last closing tag of
        /// RappCriteres. Example: "&lt;CritereTerritoire&gt;Nord&lt;/CritereTerritoire&gt;" gives
        /// start 0 and end 23, and skipping the 19-character opening tag leaves res as "Nord". When
        /// RappCriteres is null, res keeps whatever value it had before.
        /// </summary>
        void getsubstring()
        {
            var rech = Business.RappCriteres;
            if (rech != null)
            {
                int start = rech.IndexOf("<CritereTerritoire>");
                // The closing tag is searched without its final '>'. LastIndexOf means that with
                // several territory blocks, the whole span from the first opening tag to the last
                // closing tag is taken.
                int end = rech.LastIndexOf("</CritereTerritoire");
                // If either tag is missing, IndexOf returns -1; no label is taken in that case.
                if (start < 0 || end < start + "<CritereTerritoire>".Length)
                {
                    res = null;
                    return;
                }
                start += "<CritereTerritoire>".Length;
                res = rech.Substring(start, end - start);
            }
        }
        public ElementListeTerritoire TerritoireSelectionne
        {
            get
            {
                getsubstring();
                var x = ListeTerritoire;
                if (x == null) { return null; }
                // The match is on label text, so two territories with the same label resolve to
                // the first one in the list. When no label matches, the result is null.
                return x.Where(x => res == x.Libelle).FirstOrDefault();
            }
            set
            {
                // The comparison uses the backing field, while the getter derives its value from
                // RappCriteres, so the two can differ.
                if (_TerritoireSelectionne != value)
                {
                    getsubstring();
                    // The chosen label is written back between the territory tags of RappCriteres,
                    // since the getter re-parses RappCriteres on every read.
                    res = value?.Libelle;
                    var rech = Business.RappCriteres;
                    if (rech != null && value != null)
                    {
                        int start = rech.IndexOf("<CritereTerritoire>");
                        int end = rech.LastIndexOf("</CritereTerritoire");
                        // When either tag is absent, RappCriteres is left unchanged and only the
                        // backing field records the choice. Example: choosing "Sud" on
                        // "<CritereTerritoire>Nord</CritereTerritoire>" keeps the first 19
                        // characters, inserts "Sud", then appends everything from index 23.
                        if (start >= 0 && end >= start + "<CritereTerritoire>".Length)
                        {
                            start += "<CritereTerritoire>".Length;
                            Business.RappCriteres = rech.Substring(0, start) + value.Libelle + rech.Substring(end);
                        }
                    }
                    SetProperty(ref _TerritoireSelectionne, value);
                }
            }
        }

        #endregion Territoires


        #region Région Tabviews

        /// <summary>
        /// Marker whose presence anywhere in RappCriteres makes IsVisit true.
        /// </summary>
        private string parse = "<CriteresVisite";
        private bool _IsVisit = true;
        private ElementListeTerritoire _TerritoireSelectionne;

        public bool IsInformationsSelected
        {
            get
            {
                return _IsInformationsSelected;
            }
            set
            {
                if (_IsInformationsSelected != value)
                {
                    SetProperty(ref _IsInformationsSelected, value);
                }
                // Whatever value is assigned, IsVisit is recomputed from RappCriteres, so
                // selecting the informations tab also refreshes the visit flag.
                if (Business.RappCriteres != null)
                {
                    if (Business.RappCriteres.Contains(parse))
                    {
                        SetProperty(ref _IsVisit, true);
                    }
                    else
                    {
                        SetProperty(ref _IsVisit, false);
                    }
                }
                else
                {
                    SetProperty(ref _IsVisit, false);
                }
            }
        }

        public bool IsVisit
        {
            get
            {
                return _IsVisit;
            }
            set
            {
                // The assigned value is ignored. IsVisit always reflects whether RappCriteres
                // contains the marker, and it is false when RappCriteres is null.
                if (Business.RappCriteres != null)
                {
                    if (Business.RappCriteres.Contains(parse))
                    {
                        SetProperty(ref _IsVisit, true);
                    }
                    else
                    {
                        SetProperty(ref _IsVisit, false);
                    }
                }
                else
                {
                    SetProperty(ref _IsVisit, false);
                }
            }
        }

        private bool _IsInformationsSelected;

        public IMvxCommand SelectInformationsCommand
        {
            get
            {
                return new MvxCommand(SelectInformations);
            }
        }

        private void SelectInformations()
        {
            IsInformationsSelected = true;
        }
        #endregion

        #region Sauvegarde
        /// <summary>
        /// Sauvegarder fiche de l'élément sélectionné
        /// </summary>
        public async Task SaveRapport()
        {
            //Si l'id est vide c'est donc une création / Sinon c'est une mise à jour.
            if (Business.RapportID == Guid.Empty)
            {
                // On creation, the object returned by the API replaces Business, so later saves
                // work on what the API sent back. On update, the local Business is kept as it is.
                Business = await new ApiServiceImpl<Rapport>().ApiCreate(Business);
            }
            else
            {
                await new ApiServiceImpl<Rapport>().ApiUpdate(Business);
            }
        }
        #endregion

        #region Commands
        public IMvxCommand ClickSaveButtonCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await ClickSaveButton(), nameof(ClickSaveButtonCommand)));
            }
        }

        private async Task ClickSaveButton()
        {
            // The indicator is closed only after SaveRapport has completed.
            UserDialogsExtensions.ShowLoading("Enregistrement");

            await SaveRapport();

            await UserDialogsExtensions.EndingLoading();
        }
        #endregion

        public class ElementListeTerritoire
        {
            public string Libelle { get; set; }

            public Guid TerritoireId { get; set; }
        }
    }
}
