/*
 * Represents one chapter of a room's inspection grid for display. It holds the chapter label, its
 * number, a selection flag and the list of criterion view models, and it works out whether the
 * chapter is complete. The completion rule depends on the grid version of the visit, reached
 * through the shared IResultat. EstComplet is computed, so code that changes criterion answers
 * must call UpdateEstComplet for bound views to read it again. Expanding the chapter is handed to
 * the owning PieceViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class ChapitreViewModel : Base.BaseViewModel
    {
        #region Membres et initialisation
        private readonly IResultat _resultat;
        private string _Libelle;
        private int _NumeroChapitre;
        private List<CritereViewModel> _ListeCriteres;
        public ChapitreViewModel(PieceViewModel parent, IResultat resultat)
        {
            Parent = parent;
            _resultat = resultat;
        }

        /// <summary>
        /// Without a given parent, a PieceViewModel built with -1 and the same result is created,
        /// so the expand command still has a target.
        /// </summary>
        public ChapitreViewModel(IResultat resultat)
        {
            Parent = new PieceViewModel(-1, resultat);
            _resultat = resultat;
        }

        /// <summary>
        /// EstComplet has no backing field, so the view only reads it again when this raises the
        /// change notification.
        /// </summary>
        public void UpdateEstComplet()
        {
            RaisePropertyChanged(() => EstComplet);
        }
        #endregion

        #region Propriétés
        private readonly PieceViewModel Parent;
        public string Libelle
        {
            get => _Libelle;
            set
            {
                if (_Libelle != value)
                    SetProperty(ref _Libelle, value, nameof(Libelle));
            }
        }
        public bool EstComplet
        {
            get
            {
                // Grids V2 to V7 judge each criterion by its display kind. Any other grid, or a
                // VisiGrille that is not an eGrilleVisite, falls through to the generic rule
                // below.
                if ((_resultat.Visite as VisiteViewModel).Visite.VisiGrille is eGrilleVisite eGrilleVisite && (eGrilleVisite == eGrilleVisite.GrilleV2 || eGrilleVisite == eGrilleVisite.GrilleV3 || eGrilleVisite == eGrilleVisite.GrilleV4 || eGrilleVisite == eGrilleVisite.GrilleV5 || eGrilleVisite == eGrilleVisite.GrilleV6 || eGrilleVisite == eGrilleVisite.GrilleV7))
                {
                    return ListeCriteres.All(x =>
                    {
                        switch ((eAttributAffichage)x.Critere.Affichage)
                        {
                            case eAttributAffichage.GC_NoteCriteres:
                                // A note criterion counts as done when it has a result or is
                                // marked NonConcerne.
                                return x.Resultat != null || (x.Resultat == null && x.Statut == eStatutCritere.NonConcerne);
                            case eAttributAffichage.GC_CritereMajeurMineur:
                                // A major/minor criterion counts as done when each of its minor
                                // and major sub-criteria has a result or is NonConcerne, or when
                                // the criterion as a whole is flagged not concerned.
                                return (x.CriteresMineurs.All(y => y.Resultat != null || (y.Resultat == null && y.Statut == eStatutCritere.NonConcerne)) && x.CriteresMajeurs.All(y => y.Resultat != null || (y.Resultat == null && y.Statut == eStatutCritere.NonConcerne))) || ((CritereMajeurMineurViewModel)x).EstNonConcerne;
                            default:
                                // Any other display kind needs a result.
                                return x.Resultat != null;
                        }
                    });
                }

                // Criteria not counted toward completion are skipped, and every other criterion
                // must be reported as filled in by the visit. An empty list gives true in both
                // branches, because All holds when there are no elements.
                return ListeCriteres.All(x => !x.ComprisCompletion || (_resultat.Visite as VisiteViewModel).EstRenseigne(x, false));
            }
        }

        public int NumeroChapitre
        {
            get => _NumeroChapitre;
            set
            {
                if (_NumeroChapitre != value)
                    SetProperty(ref _NumeroChapitre, value, nameof(NumeroChapitre));
            }
        }
        public List<CritereViewModel> ListeCriteres
        {
            get => _ListeCriteres;
            set
            {
                if (_ListeCriteres != value)
                    SetProperty(ref _ListeCriteres, value, nameof(ListeCriteres));
            }
        }

        private bool _IsChapitreSelected;

        public bool IsChapitreSelected
        {
            get => _IsChapitreSelected;
            set
            {
                if (_IsChapitreSelected != value)
                    SetProperty(ref _IsChapitreSelected, value, nameof(IsChapitreSelected));
            }
        }
        #endregion

        #region commandes

        /// <summary>
        /// A new command is built on each read. It forwards to the parent, which handles expanding
        /// this chapter.
        /// </summary>
        public IMvxCommand ExpandChapitreCommand => new MvxCommand(new System.Action(ExpandChapitre));
        private void ExpandChapitre()
        {
            Parent?.ExpandChapitre(this);
        }
        #endregion
    }
}
