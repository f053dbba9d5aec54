/*
 * Turns a flat list of visit rows into display groups. Each main version gets a group with the
 * versions that reference it, sorted by version. Rows that no group took then get one group per
 * leftover reference id. A main version that has at least one linked version is flagged isV1 on
 * the DTO itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.Helpers;

public static class ListeVisiteHelper
{
    public static List<ElementListeGroupementVisitesViewModel> RegrouperVisites(IBaseViewModel parent, List<VisiteListDTO> visites, IMeubleManager meubleManager, IVisiteManager visiteManager)
    {
        List<ElementListeGroupementVisitesViewModel> groups = new();

        // Only the visits with a null or empty reference are taken: those are the main versions.
        var visitesGrouped = visites.Where(x => x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty).ToList();
        if (visitesGrouped != null)
        {
            foreach (var v in visitesGrouped)
            {
                // Linked versions are matched only against this id, which is the server id, or the
                // provisional id while the server id is empty.
                Guid visiteId = v.VisiteID != Guid.Empty ? v.VisiteID : v.VisiteIDProvisoire;
                var visitesTemp = visites.Where(x => x.VisiteReferenceID == visiteId)
                                         .Select(x => x)
                                         .ToList();
                visitesTemp.Insert(0, v);
                if (visitesTemp.Count >= 2)
                {
                    // Example: main A with one linked B gives [A, B] and marks A, while a main
                    // with no linked version stays unmarked.
                    visitesTemp[0].isV1 = true;
                }
                // Rows with a null VisiVersion sort first.
                visitesTemp = visitesTemp.OrderBy(x => x.VisiVersion).ToList();

                groups.Add(new ElementListeGroupementVisitesViewModel(parent, visitesTemp, meubleManager, visiteManager));
            }
        }

        // Ajout des visites orphelines
        var visitesIdPresentes = groups.SelectMany(g => g.ListeVisites.Select(v => v.IdUtilise)).ToList();
        // Leftover rows, such as versions whose reference matches no main version, are grouped by
        // that reference, and each group is sorted by version.
        var visitesRestantes = visites
            .Where(x => !visitesIdPresentes.Contains(x.VisiteID != Guid.Empty ? x.VisiteID : x.VisiteIDProvisoire))
            .GroupBy(x => x.VisiteReferenceID);

        foreach (var orphelin in visitesRestantes)
        {
            var visitesTemp = orphelin.OrderBy(x => x.VisiVersion).ToList();
            groups.Add(new ElementListeGroupementVisitesViewModel(parent, visitesTemp, meubleManager, visiteManager));
        }

        return groups;
    }
}
