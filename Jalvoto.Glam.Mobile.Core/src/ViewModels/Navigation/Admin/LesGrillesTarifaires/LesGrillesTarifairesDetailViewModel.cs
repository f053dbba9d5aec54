/*
 * Edits one price grid (GrilleTarifaire) and its lines. Initialize loads the grid's existing lines
 * and the active products for the product pickers, and the user then adds, removes or edits line
 * rows. Saving first creates or updates the grid, then reconciles the lines against the snapshot
 * loaded earlier: removed rows are deleted, changed rows updated and new rows created. After each
 * add or remove the line list is replaced by a new List instance so that its setter raises a
 * change. ListeLigneGrilleTarifaireOriginale is the snapshot that both loading and saving keep in
 * step with the server.
 */
namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires
{
    using Jalvoto.Glam.Models;
    using Jalvoto.Glam.Mobile.Core.Attributes;
    using Jalvoto.Glam.Mobile.Core.Extension;
    using Jalvoto.Glam.Mobile.Core.Services.Implementations;
    using Jalvoto.Glam.Mobile.Core.Services.Manager;
    using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
    using MvvmCross.Commands;
    using MvvmCross.Converters;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Syncfusion.Maui.Data;

    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.LesGrillesTarifairesDetailView")]
    public class LesGrillesTarifairesDetailViewModel : BaseViewModel<GrilleTarifaire>
    {
        private bool _IsInformationsSelected;

        private List<LigneGrilleTarifaire> _ListeLigneGrilleTarifaireOriginale;

        private List<ElementListeLigneGrilleTarifaireViewModel> _ListeLigneGrilleTarifaire;

        private List<ElementComboBoxProduit> _ListeProduits;

        public LesGrillesTarifairesDetailViewModel() : base()
        { }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Selects the Informations tab, the only one registered below, and loads the lines and
            // products before clearing IsMajEnCours.
            IsInformationsSelected = true;
            await LoadProduits();
            IsInformationsSelected = true;

            var ongletsTabItems = new List<string>() { "Informations" };

            InitOnglets(ongletsTabItems);

            IsMajEnCours = false;
        }

        /// <summary>
        /// Loads two things from the API: the lines of the current grid, filtered on its
        /// GrilleTarifaireID in the query string, and all products. It then builds one row view
        /// model per line, each sharing this parent and the same product list.
        /// </summary>
        public async Task LoadProduits()
        {
            // En premier tu récupère la liste des produits attachés à la grille tarifaire
            List<LigneGrilleTarifaire> listeLigneGrilleTarifaire = await new ApiServiceImpl<LigneGrilleTarifaire>()
                .ApiGetList($"/api/LigneGrilleTarifaire?$filter=GrilleTarifaireID eq {Business.GrilleTarifaireID}");

            // Keeps the very objects the rows will wrap, so a later save can tell which lines the
            // user removed.
            ListeLigneGrilleTarifaireOriginale = listeLigneGrilleTarifaire;

            List<ElementListeLigneGrilleTarifaireViewModel> liste
                = new List<ElementListeLigneGrilleTarifaireViewModel>();

            // Ensuite tu récup la liste des produits porposés dans le combobox
            List<Produit> produits = await new ApiServiceImpl<Produit>().ApiGetList();

            // Only active products appear, sorted by reference. Each is labelled as reference then
            // name and carries its HT, TVA and TTC amounts and VAT rate. The list is assigned
            // before the rows are built because each row receives it.
            ListeProduits = produits.Where(x => x.ProdActif.Value).OrderBy(x => x.ProdReference).Select(x => new ElementComboBoxProduit()
            {
                Libelle = $"{x.ProdReference} {x.ProdLibelle}",
                Value = x.ProduitID,
                HT = x.ProdMontantHT,
                TVA = x.ProdMontantTVA,
                TTC = x.ProdMontantTTC,
                TxTVA = x.ProdTxTVA
            })
            .ToList();

            listeLigneGrilleTarifaire.ForEach(x =>
            {
                liste.Add(new ElementListeLigneGrilleTarifaireViewModel(this, x, ListeProduits));
            });

            // Assigned last, so the view receives the finished list in a single change.
            ListeLigneGrilleTarifaire = liste;
        }

        public async Task SaveGrillesTarifaire()
        {
            // Stamps the update date and a fixed user name on every save.
            Business.GriDateMAJ = DateTime.Now;
            Business.GriMAJUtilisateur = "utilisateur";

            // An empty ID marks a grid not yet stored. It is created, and Business is replaced by
            // the copy the API returns, which carries the new ID the line save needs.
            if (Business.GrilleTarifaireID == Guid.Empty)
            {
                Business.GriDateCreation = DateTime.Now;
                Business = await new ApiServiceImpl<GrilleTarifaire>().ApiCreate(Business);
            }
            else
                await new ApiServiceImpl<GrilleTarifaire>().ApiUpdate(Business);
        }

        /// <summary>
        /// Runs three passes, delete, update, then create; each pass waits for its calls, so the
        /// lines are saved when this task ends and a failure reaches the caller.
        /// </summary>
        public async Task SaveLignesGrilleTarifaire()
        {
            // Supprimer les relations supprimées :
            List<LigneGrilleTarifaire> listLigneGilleTarifaireRestantes = ListeLigneGrilleTarifaire.Select(x => x.LigneGrilleTarifaire).ToList();
            // Lines in the snapshot that no row holds any more are deleted by their ID, all in
            // parallel.
            await Task.WhenAll(ListeLigneGrilleTarifaireOriginale.Where(x => !listLigneGilleTarifaireRestantes.Contains(x)).Select(x => new ApiServiceImpl<LigneGrilleTarifaire>().ApiDelete(x.LigneGrilleTarifaireID.ToString())));

            // Mettre à jour les relations existantes modifiées :
            await Task.WhenAll(ListeLigneGrilleTarifaire.Where(x => x.HasChanged && x.LigneGrilleTarifaire.LigneGrilleTarifaireID != Guid.Empty)
                .Select(async x =>
                {
                    // Only rows flagged HasChanged that already have an ID reach this pass, and
                    // the flag is cleared only after the update call succeeds.
                    x.LigneGrilleTarifaire.LignDateMAJ = DateTime.Now;
                    x.LigneGrilleTarifaire.LignMAJUtilisateur = "utilisateur";
                    await new ApiServiceImpl<LigneGrilleTarifaire>().ApiUpdate(x.LigneGrilleTarifaire);
                    x.HasChanged = false;
                }));

            // On ajoute les nouvelles lignes de grille tarifaire
            await Task.WhenAll(ListeLigneGrilleTarifaire.Where(x => x.LigneGrilleTarifaire.LigneGrilleTarifaireID == Guid.Empty)
                .Where(x => x.ProduitSelectionne !=  null)
                .Select(async x =>
            {
                // New rows are the ones with an empty ID; rows with no product chosen are skipped
                // and stay unsaved. Each new line takes the grid's ID, which is why the grid must
                // be saved first.
                x.LigneGrilleTarifaire.GrilleTarifaireID = Business.GrilleTarifaireID;
                x.LigneGrilleTarifaire.LignDateCreation = DateTime.Now;
                x.LigneGrilleTarifaire.LignDateMAJ = DateTime.Now;
                x.LigneGrilleTarifaire.LignMAJUtilisateur = "utilisateur";

                LigneGrilleTarifaire ligneGrilleTarifaire = await new ApiServiceImpl<LigneGrilleTarifaire>().ApiCreate(x.LigneGrilleTarifaire);
                // The row now wraps the object returned by the API, so its ID is set and the next
                // save treats it as existing.
                x.LigneGrilleTarifaire = ligneGrilleTarifaire;
                x.HasChanged = false;
            }));

            // Les lignes enregistrées deviennent les lignes d'origine de la prochaine sauvegarde
            ListeLigneGrilleTarifaireOriginale = ListeLigneGrilleTarifaire.Select(x => x.LigneGrilleTarifaire).Where(x => x.LigneGrilleTarifaireID != Guid.Empty).ToList();
        }

        /// <summary>
        /// Removes the row from the current list, then assigns a copy so the reference changes and
        /// the setter notifies. The deletion reaches the API only on the next save.
        /// </summary>
        public void SupprimerLigneGrilleTarifaire(ElementListeLigneGrilleTarifaireViewModel ligneASupprimer)
        {
            List<ElementListeLigneGrilleTarifaireViewModel> listLigneGrilleTarifaire = new List<ElementListeLigneGrilleTarifaireViewModel>();
            ListeLigneGrilleTarifaire.Remove(ligneASupprimer);
            ListeLigneGrilleTarifaire.ForEach(x => listLigneGrilleTarifaire.Add(x));
            ListeLigneGrilleTarifaire = listLigneGrilleTarifaire;
        }

        // Binding
        public bool IsInformationsSelected
        {
            get => _IsInformationsSelected;
            set
            {
                if (_IsInformationsSelected != value)
                    SetProperty(ref _IsInformationsSelected, value);
            }
        }

        #region == Proréttés du modele ==

        public string Libelle
        {
            get => Business.GriLibelle;
            set
            {
                // Writes straight into the grid; nothing is sent to the API until the save command
                // runs.
                if (Business.GriLibelle != value)
                {
                    Business.GriLibelle = value;
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        public string CodeAvantage
        {
            get => Business.GriCodeAvantage;
            set
            {
                if (Business.GriCodeAvantage != value)
                {
                    Business.GriCodeAvantage = value;
                    RaisePropertyChanged(() => CodeAvantage);
                }
            }
        }

        public bool Actif
        {
            get => Business.GriEstActif;
            set
            {
                // Unlike Libelle, this raises a change even when the value is the same.
                Business.GriEstActif = value;
                RaisePropertyChanged(() => Actif);
            }
        }

        public bool? EstDefaut
        {
            get
            {
                // A null default flag is shown as false; the setter stores null as given.
                if (Business.GriEstDefaut != null)
                    return Business.GriEstDefaut;
                else
                    return false;
            }
            set
            {
                Business.GriEstDefaut = value;
                RaisePropertyChanged(() => EstDefaut);
            }
        }

        #endregion == Proréttés du modele ==

        #region == Proprieté du détail ==

        public List<LigneGrilleTarifaire> ListeLigneGrilleTarifaireOriginale
        {
            get => _ListeLigneGrilleTarifaireOriginale;
            set
            {
                if (_ListeLigneGrilleTarifaireOriginale != value)
                    SetProperty(ref _ListeLigneGrilleTarifaireOriginale, value);
            }
        }

        public List<ElementListeLigneGrilleTarifaireViewModel> ListeLigneGrilleTarifaire
        {
            get => _ListeLigneGrilleTarifaire;
            set
            {
                if (_ListeLigneGrilleTarifaire != value)
                    SetProperty(ref _ListeLigneGrilleTarifaire, value);
            }
        }

        public List<ElementComboBoxProduit> ListeProduits
        {
            get => _ListeProduits;
            set
            {
                if (_ListeProduits != value)
                    SetProperty(ref _ListeProduits, value);
            }
        }

        #endregion == Proprieté du détail ==

        #region == Commande ==

        public IMvxCommand AjouterLigneGrilleTarifaireCommand => new MvxCommand(AjouterLigneGrilleTarifaire);

        async void AjouterLigneGrilleTarifaire()
        {
            UserDialogsExtensions.ShowLoading("Création");
            try
            {
                // Keeps the loading dialog up for at least half a second before the row is added.
                await Task.Delay(500);

                await Task.Run(() => {
                    // The new row wraps a fresh LigneGrilleTarifaire, so on save it counts as new
                    // and is created once a product is picked.
                    ListeLigneGrilleTarifaire.Add(new ElementListeLigneGrilleTarifaireViewModel(this, new LigneGrilleTarifaire(), ListeProduits));

                    // Copying into a new list gives the setter a different reference, so it raises
                    // the change the view needs to show the added row.
                    List<ElementListeLigneGrilleTarifaireViewModel> listLigneGrilleTarifaire = new List<ElementListeLigneGrilleTarifaireViewModel>();
                    ListeLigneGrilleTarifaire.ForEach(x => listLigneGrilleTarifaire.Add(x));
                    ListeLigneGrilleTarifaire = listLigneGrilleTarifaire;
                });
            }
            finally
            {
                await UserDialogsExtensions.EndingLoading();
            }
        }

        public IMvxCommand EnregistrerCommand => new MvxCommand(ClickSaveButton);

        /// <summary>
        /// The grid, then its lines, are awaited before the toast; a failed call shows an error
        /// toast instead.
        /// </summary>
        async void ClickSaveButton()
        {
            UserDialogsExtensions.ShowLoading("Enregistrement");
            try
            {
                // The grid's save supplies the GrilleTarifaireID that the new lines are given, so
                // the grid must be saved before the lines.
                await SaveGrillesTarifaire();
                await SaveLignesGrilleTarifaire();
            }
            catch (Exception)
            {
                UserDialogsExtensions.Toast("Erreur lors de l'enregistrement", UserDialogsExtensions.eToastType.Error);
                return;
            }
            finally
            {
                await UserDialogsExtensions.EndingLoading();
            }

            // Reached only when both saves succeed, after finally has closed the loading dialog.
            UserDialogsExtensions.Toast("Enregistré", UserDialogsExtensions.eToastType.Ok);
        }

        #endregion == Commande ==

        #region == Bandeau détail ==

        public string DerniereMaj
        {
            get
            {
                // Needs both a user name and an update date. A null GriDateMAJ turns into an empty
                // string through ToString, so the banner stays empty until the grid has been
                // stamped, for example by a save.
                if (!string.IsNullOrEmpty(Business.GriMAJUtilisateur))
                    if (!string.IsNullOrEmpty(Business.GriDateMAJ.ToString()))
                        return $"Dernière mise à jour le {Business.GriDateMAJ.Value.ToString("dd/MM/yyy")} par {Business.GriMAJUtilisateur}";
                return "";
            }
        }

        #endregion == Bandeau détail ==
    }
}
