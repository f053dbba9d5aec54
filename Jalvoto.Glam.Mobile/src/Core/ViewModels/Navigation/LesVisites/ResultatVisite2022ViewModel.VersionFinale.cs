using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using KellermanSoftware.CompareNetObjects;
using MauiPopup;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Omu.ValueInjecter;
using Sentry;
using Serilog;
using Syncfusion.Maui.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

public partial class ResultatVisite2022ViewModel : BaseViewModel<Visite>, IResultat
{
    /// <summary>
    /// Asks for confirmation before deleting the version identified by visiteId; nothing is removed
    /// if the user declines.
    /// </summary>
    private async Task SupprimerVersion(Guid visiteId)
    {

        await ConfirmNavigationOnglet();
        if (await UserDialogsExtensions.ConfirmAsync("Voulez-vous supprimer cette version ?", null, null, null, null))
        {
            // The row is looked up first so its Visite can still be passed to the manager after it
            // leaves the list.
            var visiteAsuppr = Versions.FirstOrDefault(x => x.VisiteID == visiteId);
            var index = -1;
            for (var i = 0; i < Versions.Count; i++)
            {
                var element = Versions[i];
                if (element.VisiteID == visiteId)
                {
                    index = i;
                    break;
                }
            }
            // The row leaves the displayed list before the manager call, so the list is already
            // one item shorter while the deletion is awaited.
            Versions.RemoveAt(index);
            await VisiteManager.Supprimer(visiteAsuppr.visite);
            // The change is raised explicitly because Versions is updated in place rather than
            // reassigned.
            await RaisePropertyChangedWithTrace(() => Versions);
        }
    }

    /// <summary>
    /// A version counts as validated only when all four section indicators are set; one incomplete
    /// section blocks it.
    /// </summary>
    private bool EstValidee => this.Generalites_Indicateur && this.Pieces_Indicateur && this.Equipements_Indicateur && this.Services_Indicateur;

    public ICommand IndiquerVersionFinaleCommand =>
        new Command<Guid>(async x => await IndiquerVersionFinale(x));
    /// <summary>
    /// Marks a version as final, in this order: completeness check, user confirmation, then the
    /// manager call. An incomplete visit only gets a warning toast and nothing changes.
    /// </summary>
    public async Task IndiquerVersionFinale(Guid visiteId)
    {

        if (!EstValidee)
        {
            UserDialogsExtensions.Toast("Cette version n'est pas finalisée : certains critères ne sont pas renseignés", UserDialogsExtensions.eToastType.Warning);
            return;
        }

        var confirmer = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous le passage de cette version à l'état final ? La visite ne sera plus modifiable, à moins de revenir à un état différent de Terminé.", null, null, null, null);
        if (!confirmer) return;
        // The visiteId argument is not used here; the manager's PasserVersionFinale is invoked
        // through the shared wrapper.
        await ExecuterFonctionVisiteManager(VisiteManager.PasserVersionFinale, true, true, false);
    }



    public class Generalite_ElementComboBoxEtages
    {
        public string Libelle { get; set; }
        public int? Value { get; set; }
    }

    public class GrilleDeControle_ElementComboBoxStatutCritere
    {
        public string Libelle { get; set; }
        public eStatutCritere Valeur { get; set; }
    }

    public class GrilleDeControle_ElementComboBoxResponse
    {
        public string Libelle { get; set; }
        public eEtatReponse Valeur { get; set; }
    }

}

// This copy of ChapitreViewModel belongs to another version (its grids are not this product's): the
// copy in Jalvoto.Glam.Mobile.Core (ViewModels/Navigation/LesVisites/ChapitreViewModel.cs) is built.
#if CHAPITRE_AUTRE_VERSION
/// <summary>
/// One chapter of a room or section: its title, number and criteria, plus whether every criterion
/// is complete.
/// </summary>
public class ChapitreViewModel : BaseViewModel
{
    private readonly IResultat _resultat;
    private readonly PieceViewModel Parent;

    private string _Libelle;
    private int _NumeroChapitre;
    private List<CritereViewModel> _ListeCriteres;
    private bool _IsChapitreSelected;

    public ChapitreViewModel(PieceViewModel parent, IResultat resultat)
    {
        this.Parent = parent;
        this._resultat = resultat;
    }

    /// <summary>
    /// Without a real parent, a placeholder PieceViewModel with -1 is created, so Parent is never
    /// null from either constructor.
    /// </summary>
    public ChapitreViewModel(IResultat resultat)
    {
        this.Parent = new PieceViewModel(-1, resultat);
        this._resultat = resultat;
    }

    /// <summary>
    /// EstComplet is computed, not stored, so bindings refresh only when this is called after a
    /// criterion changes.
    /// </summary>
    public void UpdateEstComplet()
    {
        RaisePropertyChanged(() => EstComplet);
    }

    public string Libelle
    {
        get => _Libelle;
        set => SetProperty(ref _Libelle, value);
    }

    public bool EstComplet
    {
        get
        {
            // These grids apply their own per-display-type rules. Every other grid falls back to
            // the ComprisCompletion rule at the end.
            if (_resultat.Visite is VisiteViewModel vvm && vvm.Visite.VisiGrille is
                eGrilleVisite.BUREAUX_AUTONOMES_HYGIENE_SECURITE or
                eGrilleVisite.BUREAUX_PARTAGES_HYGIENE_SECURITE or
                eGrilleVisite.HOTEL_HYGIENE_SECURITE or
                eGrilleVisite.MAGASIN_HYGIENE_SECURITE or
                eGrilleVisite.MAGASIN_ESCALE_HYGIENE_SECURITE or
                eGrilleVisite.BUREAUX_PARTAGES_ACCESSIBILITE or
                eGrilleVisite.HOTEL_ACCESSIBILITE or
                eGrilleVisite.MAGASIN_ACCESSIBILITE or
                eGrilleVisite.ERP_B_HYGIENE_SECURITE or
                eGrilleVisite.ERP_B_ACCESSIBILITE or
                eGrilleVisite.ERP_M_M1_HYGIENE_SECURITE or
                eGrilleVisite.ERP_M_M1_ACCESSIBILITE or
                eGrilleVisite.INDUSTRIEL_STOCKAGE or
                eGrilleVisite.RETAIL_ALIMENTAIRE or
                eGrilleVisite.RETAIL_NON_ALIMENTAIRE
            )
            {
                    return ListeCriteres.All(x =>
                    {
                        switch ((eAttributAffichage)x.Critere.Affichage)
                        {
                            case eAttributAffichage.MajeurMineur:
                                // A sub-criterion counts as answered when it has a result, or when
                                // it has none and is marked NonConcerne.
                                var mineurAnswered = x.CriteresMineurs.All(y => (y.Resultat.HasValue) || !y.Resultat.HasValue && y.Statut == eStatutCritere.NonConcerne);
                                var majeurAnswered = x.CriteresMajeurs.All(y => (y.Resultat.HasValue) || !y.Resultat.HasValue && y.Statut == eStatutCritere.NonConcerne);
                                // A major/minor criterion also counts as complete when the
                                // criterion as a whole is NonConcerne, even with unanswered
                                // sub-criteria.
                                return ((mineurAnswered && majeurAnswered) || (x as CritereMajeurMineurViewModel).EstNonConcerne);
                            case eAttributAffichage.OuiNonNA:
                                return x.Resultat != null || (x.Resultat == null && x.Statut == eStatutCritere.NonConcerne);
                            case eAttributAffichage.TexteMultiLigne:
                            case eAttributAffichage.TexteSimple:
                                // Text answers need real content: "||" becomes empty after
                                // trimming the pipes and does not count. A NonConcerne criterion
                                // with no result is accepted.
                                return (x.Resultat.HasValue && !string.IsNullOrEmpty(x.ValeurAsString) && x.ValeurAsString.Trim('|').Length > 0)
                                || (x.Resultat == null && x.Statut == eStatutCritere.NonConcerne);
                            default:
                                return x.Resultat != null;
                        }
                    });
            }

            // Criteria outside the completion scope are skipped. An empty list counts as complete,
            // because All returns true on no items.
            return ListeCriteres.All(x => !x.ComprisCompletion || (_resultat.Visite as VisiteViewModel).EstRenseigne(x));
        }
    }

    public int NumeroChapitre { get => _NumeroChapitre; set => SetProperty(ref _NumeroChapitre, value); }

    public List<CritereViewModel> ListeCriteres { get => _ListeCriteres; set => SetProperty(ref _ListeCriteres, value); }

    public bool IsChapitreSelected { get => _IsChapitreSelected; set => SetProperty(ref _IsChapitreSelected, value); }

    public IMvxCommand ExpandChapitreCommand => new MvxCommand(ExpandChapitre);

    void ExpandChapitre()
    {
        Parent?.ExpandChapitre(this);
    }
}
#endif
