/*
 * Wraps one group of visit rows, a main version and the versions tied to it, so it can be shown as
 * a list header with its members. Every header property reads the first row of the list it was
 * given, so the order the caller passes decides what the header shows. ListeVisites turns each row
 * into an ElementListeVisiteViewModel that shares the same parent and managers.
 */
using System.Collections.ObjectModel;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Newtonsoft.Json;

namespace Jalvoto.Glam.Mobile.Core.Helpers;

public class ElementListeGroupementVisitesViewModel : BaseViewModel
{
    readonly List<VisiteListDTO> Visites;
    readonly IBaseViewModel Parent;
    private readonly IMeubleManager MeubleManager;
    private readonly IVisiteManager VisiteManager;

    public ElementListeGroupementVisitesViewModel(IBaseViewModel parent, List<VisiteListDTO> visites, IMeubleManager meubleManager, IVisiteManager visiteManager)
    {
        Parent = parent;
        Visites = visites;
        MeubleManager = meubleManager;
        VisiteManager = visiteManager;
    }

    public override async Task Initialize()
    {
        await base.Initialize();
    }

    private VisiteListDTO? PremiereVisite => Visites?.FirstOrDefault();

    /// <summary>
    /// Each read builds a new collection and new row view models, so two reads of this property
    /// return different objects.
    /// </summary>
    public ObservableCollection<ElementListeVisiteViewModel> ListeVisites =>
        new ObservableCollection<ElementListeVisiteViewModel>(
            Visites.Select(x => new ElementListeVisiteViewModel(Parent, x, MeubleManager, VisiteManager))
        );

    public string? Date => PremiereVisite?.VisiDate?.ToString("d");
    /// <summary>
    /// Example: owner "ABC Jean" and mandataire "Société" give "ABC Jean / Société"; an empty
    /// mandataire leaves only the owner.
    /// </summary>
    public string? Nom => string.IsNullOrEmpty(Mandataire) ? Proprietaire : Proprietaire + " / " + Mandataire;
    /// <summary>
    /// The surname is upper-cased, the three parts are joined by spaces and the result is trimmed,
    /// so a missing first or last part leaves no space at either end.
    /// </summary>
    public string? Proprietaire => $"{PremiereVisite?.ProprietaireNom?.ToUpper()} {PremiereVisite?.ProprietairePrenom} {PremiereVisite?.ProprietaireRaisonSociale}".Trim();
    public string Mandataire => (PremiereVisite?.MandataireRaisonSociale ?? "").Trim();
    public string? Adresse => PremiereVisite?.Adresse;
    public string? Commune => PremiereVisite?.Commune?.ToUpper();
    public string Etat => PremiereVisite?.VisiStatut?.ToDisplayNameString() ?? "Inconnu";
    public string Type => PremiereVisite?.VisiGrille?.ToDisplayNameString() ?? eGrilleVisite.Appartement.ToDisplayNameString();
    public string? DenominationCommerciale => PremiereVisite?.DenominationCommerciale != null ? (string)PremiereVisite?.DenominationCommerciale : "";
}
