/*
 * Builds the grouped visit list: each main visit is collected with the versions that reference it,
 * sorted by VisiVersion. A second pass gathers every visit not yet placed and groups those by
 * their shared reference id. The result holds one ElementListeGroupementVisitesViewModel per
 * group, in the order the main visits appear, followed by the leftover groups.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.Helpers
{
    public static class ListeVisiteHelper
    {
        public static List<ElementListeGroupementVisitesViewModel> RegrouperVisites(IBaseViewModel parent, List<VisiteListDTO> visites, IMeubleManager meubleManager, IVisiteManager visiteManager)
        {
            // Visits with a null reference id fall into a group with a null key.
            var groupingByReferenceVisiteID = visites.GroupBy(x => x.VisiteReferenceID);
            // A null or Guid.Empty reference marks a main visit.
            var resultWithReference = visites.Where(x => x.VisiteReferenceID is null || x.VisiteReferenceID == Guid.Empty).ToList();

            var visitesFusionnees = new List<ElementListeGroupementVisitesViewModel>();

            if (resultWithReference != null)
            {
                foreach (var visite in resultWithReference)
                {
                    // Child versions are matched on the server id when it is set, otherwise on the
                    // provisional id.
                    Guid visiteId = visite.VisiteID != Guid.Empty ? visite.VisiteID : visite.VisiteIDProvisoire;


                    var filles = groupingByReferenceVisiteID.FirstOrDefault(x => x.Key == visiteId)?.Select(x => x).ToList() ?? new List<VisiteListDTO>();
                    filles.Insert(0, visite);
                    // OrderBy is stable and puts null versions first. For main A (V1) with child B
                    // (V2), the group becomes [A, B].
                    filles = filles.OrderBy(x => x.VisiVersion).ToList();

                    visitesFusionnees.Add(new ElementListeGroupementVisitesViewModel(parent, filles, meubleManager, visiteManager));
                }
            }

            // Reads ids back through ListeVisites, which builds new item view models for every
            // group.
            var visitesIdPresentes = visitesFusionnees.SelectMany(grp => grp.ListeVisites.Select(v => v.IdUtilise)).ToList();

            // Visits whose reference points to no main visit in the list end up here. For example,
            // C referencing an absent id x forms its own group [C].
            var groupingWithMissingReferenceVisiteID = visites.Where(x => !visitesIdPresentes.Contains(x.VisiteID != Guid.Empty ? x.VisiteID : x.VisiteIDProvisoire)).GroupBy(x => x.VisiteReferenceID);
            foreach (var visitesSansReferenceId in groupingWithMissingReferenceVisiteID)
            {
                var visitesTrie = visitesSansReferenceId.OrderBy(x => x.VisiVersion).ToList();
                visitesFusionnees.Add(new ElementListeGroupementVisitesViewModel(parent, visitesTrie, meubleManager, visiteManager));
            }
            return visitesFusionnees;
        }
    }
}
