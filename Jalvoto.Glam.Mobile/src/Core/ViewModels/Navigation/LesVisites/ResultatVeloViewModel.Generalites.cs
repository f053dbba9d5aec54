/*
 * Builds the bicycle grid's criterion view-models and fills them from saved data. InitCriteres
 * creates one view-model per engine criterion, picking its class from the criterion's display
 * type, and stores it in Criteres by number. InitSaisies then copies saved status, comment, value
 * and result from the deserialized visit data onto those entries and their sub-lists. LoadChapitre
 * groups one category's criteria into chapters, and InitVersions loads the visit's version list.
 * InitDonnees calls them in the order criteria, saved entries, chapters, versions, since each step
 * reads what the previous one built.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Syncfusion.Maui.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVeloViewModel
    {

        public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece)
        {
        }

        public ObservableCollection<ChapitreViewModel> LoadChapitre(IEnumerable<IInfoCritere> criteres)
        {
            // Distinct relies on the anonymous type's value equality, so each (label, number) pair
            // yields one chapter, in the order first met.
            List<ChapitreViewModel> listeChapitres = new List<ChapitreViewModel>();

            // Déterminer la liste des chapitres à charger
            var lstChapitre = criteres.Select(x =>
        new
        {
            Chapitre = x.Critere.Chapitre,
            NumeroChapitre = x.Critere.NumeroChapitre
        })
        .Distinct()
        .ToList();


            lstChapitre.ForEach(x => { listeChapitres.Add(new ChapitreViewModel(this) { Libelle = x.Chapitre, NumeroChapitre = x.NumeroChapitre }); });

            listeChapitres.ForEach(x =>
            {
                x.ListeCriteres = new List<CritereViewModel>();

                // Criteria are attached by NumeroChapitre alone and keep the order they have in
                // the incoming sequence. The as cast adds null for an entry that is not a
                // CritereViewModel.
                criteres.Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre).ForEach(c =>
                {
                    x.ListeCriteres.Add(c as CritereViewModel);
                });
            });

            return new ObservableCollection<ChapitreViewModel>(listeChapitres);
        }

        private IInfoCritere DeterminerViewModel(Critere critere)
        {
            // The display type selects the view-model class. Display types not listed here fall
            // back to a plain Oui/Non view-model. Restauration Oui/Non criteria reuse the
            // Oui/Non/NA class.
            switch ((eAttributAffichage)critere.Affichage)
            {
                case eAttributAffichage.NonDivisionnable_OuiNonNA:

                    return new CritereOuiNonNaViewModel(critere.Numero, this);

                case eAttributAffichage.CompositeMineurMajeur:

                    return new CritereMajeurMineurViewModel(critere.Numero, this, critere);

                case eAttributAffichage.Divisionnable_OuiNon_ET:

                    // ET composites pass 1 as the third argument. The OU cases below pass the
                    // number of sub-criteria instead.
                    return new CritereCompositeOuiNonViewModel(critere.Numero, this, 1, ConstruireListCritereOuiNonVM(critere).ToArray());

                case eAttributAffichage.Divisionnable_OuiNon_ET_NC:

                    return new CritereCompositeOuiNonViewModelNc(critere.Numero, this, 1, ConstruireListCritereOuiNonVM(critere).ToArray());

                case eAttributAffichage.Divisionnable_OuiNon_OU:
                    CritereViewModel[] t = ConstruireListCritereOuiNonVM(critere).ToArray();
                    // For an OU criterion with three sub-criteria, t.Count() is 3 and that value
                    // is passed.
                    return new CritereCompositeOuiNonViewModel(critere.Numero, this, t.Count(), t);

                case eAttributAffichage.Divisionnable_OuiNon_OU_NC:
                    CritereViewModel[] p = ConstruireListCritereOuiNonVM(critere).ToArray();
                    return new CritereCompositeOuiNonViewModelNc(critere.Numero, this, p.Count(), p);

                case eAttributAffichage.NonDivisionnable_OuiNonInverse:

                    return new CritereOuiNonViewModelInverse(critere.Numero, this, true);

                case eAttributAffichage.NonDivisionnable_OuiNonRestauration:

                    return new CritereOuiNonNaViewModel(critere.Numero, this);


                default:
                    return new CritereOuiNonViewModel(critere.Numero, this, true);
            }
        }
        private List<CritereViewModel> ConstruireListCritereOuiNonVM(Critere critere)
        {
            // Sub-criteria are built with number 0 and AfficherNumero false. When one is selected
            // and has a Parent, CurrentCritereViewModel later copies Critere.Numero into it.
            List<CritereViewModel> ListVm = new List<CritereViewModel>();
            critere.Criteres.ForEach(x =>
            {
                CritereViewModel myCritere = null;
                if ((eAttributAffichage)(x.Affichage) == eAttributAffichage.NonDivisionnable_OuiNonNA)
                {
                    myCritere = new CritereOuiNonNaViewModel(0, this) { LibelleCourt = x.LibelleCourt, AfficherNumero = false, Critere = x };
                }
                else
                {
                    myCritere = new CritereOuiNonViewModel(0, this, true) { LibelleCourt = x.LibelleCourt, AfficherNumero = false, Critere = x };
                }

                ListVm.Add(myCritere);
            });

            return ListVm;
        }
        /// <summary>
        /// Charger la liste des critères de la grille vélo
        /// </summary>
        private void InitCriteres()
        {
            // Status comes from Statut1: Optionnel and IndisponibiliteMatériel are kept, and
            // anything else becomes Obligatoire. InitSaisies may overwrite it afterwards with the
            // saved status.
            MoteurVelo.Criteres.ToList().ForEach(x =>
            {
                var infoCritere = DeterminerViewModel(x);

                if (x.Statut1 == eStatutCritere.Optionnel)
                    infoCritere.Statut = eStatutCritere.Optionnel;
                else if (x.Statut1 == eStatutCritere.IndisponibiliteMatériel)
                    infoCritere.Statut = eStatutCritere.IndisponibiliteMatériel;
                else
                    infoCritere.Statut = eStatutCritere.Obligatoire;

                // SetInfoCritere replaces an entry with the same number, so a rerun after
                // ActualiserVisite rebuilds every engine criterion instead of adding duplicates.
                infoCritere.Critere = x;

                SetInfoCritere(x.Numero, infoCritere);

            });



        }
        private eStatutCritere GetStatutPourNonConcerne(eStatutCritere statut, eAttributAffichage Affichage)
        {
            if (Affichage == eAttributAffichage.NonDivisionnable_OuiNonNA)
                return eStatutCritere.NonConcerne;

            return statut;
        }

        /// <summary>
        /// Affecter les saisies réalisées en fonction des réponses du XML
        /// </summary>
        private void InitSaisies()
        {
            // Saved entries whose Id has no view-model in Criteres are skipped. A missing list of
            // saved criteria leaves every entry at its InitCriteres defaults.
            _VisiteMoteur.Donnees.Criteres.Critere?.ForEach(x =>
            {
                IInfoCritere critere = GetInfoCritere(x.Id);

                if (critere != null)
                {
                    // Any saved status other than Optionnel, IndisponibiliteMatériel or NonConcerne,
                    // including NonApplicable, is loaded as Obligatoire. Sub-criteria below keep their saved status.
                    if (x.Statut != eStatutCritere.Optionnel
                        && x.Statut != eStatutCritere.IndisponibiliteMatériel
                        && x.Statut != eStatutCritere.NonConcerne)
                        critere.Statut = eStatutCritere.Obligatoire;
                    else
                        critere.Statut = x.Statut;

                    critere.Commentaire = x.Commentaire;
                    critere.ValeurAsString = x.Valeur;

                    // Resultat is copied even when it is null. The sub-lists below copy it only
                    // when ResultatHasValue is set.
                    critere.Resultat = x.Resultat;

                    //Init sub list
                    InitSaisiesSousListe(critere.CriteresMajeurs, x.Majeurs);
                    InitSaisiesSousListe(critere.CriteresMineurs, x.Mineurs);
                    InitSaisiesSousListe(critere.CriteresComposites, x.Criteres);

                    // Both change hooks run only after every saved field, including the sub-lists,
                    // has been copied.
                    critere.OnValeurChanged();
                    critere.OnSousValeurChanged();
                }
            });
        }

        private void InitSaisiesSousListe(List<IInfoCritere> list, List<VisiteDonneesCritere> listDonnees)
        {
            // A null view-model list is skipped. Sub-entries are matched to saved data by Numero,
            // and unmatched ones keep their current values.
            list?.ForEach(y =>
            {
                VisiteDonneesCritere xAux = listDonnees.FirstOrDefault(z => z.Id == y.Numero);
                if (xAux != null)
                {
                    // Unlike top-level criteria, sub-criteria keep their saved status exactly as
                    // stored, with no mapping to Obligatoire.
                    y.Statut = xAux.Statut;
                    y.Commentaire = xAux.Commentaire;
                    y.ValeurAsString = xAux.Valeur;

                    if (xAux.ResultatHasValue)
                        y.Resultat = xAux.Resultat;

                    y.OnValeurChanged();
                    y.OnSousValeurChanged();
                }
            });
        }


        /// <summary>
        /// Chargement des Versions pour l'affichage dans un ListePopup
        /// </summary>
        /// <returns></returns>
        public async Task InitVersions()
        {
            List<ElementListeVersionViewModel> ListeVersions;
            List<Visite> ListVisites;
            // Versions are looked up by the reference visit id when one exists, otherwise by the
            // provisional id.
            if (_visiteViewModel.Visite.VisiteReferenceID != null)
            {
                ListVisites = await VisiteManager.GetVersions(Meuble, _visiteViewModel.Visite.VisiteReferenceID.Value);
            }
            else
            {
                ListVisites = await VisiteManager.GetVersions(Meuble, _visiteViewModel.Visite.VisiteIDProvisoire);
            }
            ListeVersions = ListVisites
                .Select(x => new ElementListeVersionViewModel(this, x))
                .OrderBy(x => x.VisiVersion)
                .ToList();

            // When the lookup returns nothing, the current engine visit is shown as the only
            // version. The list is ordered by VisiVersion and every entry is marked not deletable.
            if (ListeVersions.Any() == false)
            {
                ListeVersions.Add(new ElementListeVersionViewModel(this, _VisiteMoteur));
            }

            ListeVersions.ForEach(x => { x.VisiteEstSupprimable = false; });

            Versions = new ObservableCollection<ElementListeVersionViewModel>(ListeVersions);
        }

        public void InitPartieViewModel()
        {
            // The administrative follow-up panel is the one shown first. Setting it true runs
            // ResetVisibility, which hides every other panel.
            IsSuiviAdminVisible = true;
        }
    }
}
