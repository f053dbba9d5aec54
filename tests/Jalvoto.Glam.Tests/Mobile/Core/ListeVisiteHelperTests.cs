using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Models.DTO;

namespace Jalvoto.Glam.Tests.Mobile.Core;

/// <summary>
/// The visit list shows one group per visit with its versions.
/// </summary>
public class ListeVisiteHelperTests
{
    [Fact]
    public void Versions_regroupees_sous_la_visite_principale_et_orphelines_a_part()
    {
        var v1 = new VisiteListDTO { VisiteID = Guid.NewGuid(), VisiVersion = 1 };
        var v2 = new VisiteListDTO { VisiteID = Guid.NewGuid(), VisiteReferenceID = v1.VisiteID, VisiVersion = 2 };
        // Offline main visit: its version points at its provisional id.
        var hors = new VisiteListDTO { VisiteIDProvisoire = Guid.NewGuid(), VisiVersion = 1 };
        var horsV2 = new VisiteListDTO { VisiteIDProvisoire = Guid.NewGuid(), VisiteReferenceID = hors.VisiteIDProvisoire, VisiVersion = 2 };
        // Two versions whose main visit is not in the list.
        var absente = Guid.NewGuid();
        var o3 = new VisiteListDTO { VisiteID = Guid.NewGuid(), VisiteReferenceID = absente, VisiVersion = 3 };
        var o2 = new VisiteListDTO { VisiteID = Guid.NewGuid(), VisiteReferenceID = absente, VisiVersion = 2 };
        var seule = new VisiteListDTO { VisiteID = Guid.NewGuid(), VisiVersion = 1 };

        var groupes = ListeVisiteHelper.RegrouperVisites(null, [v2, o3, v1, horsV2, seule, hors, o2], null, null);

        Assert.Equal(4, groupes.Count);
        Assert.Equal([v1.VisiteID, v2.VisiteID], groupes[0].ListeVisites.Select(x => x.IdUtilise));
        Assert.Equal([seule.VisiteID], groupes[1].ListeVisites.Select(x => x.IdUtilise));
        Assert.Equal([hors.VisiteIDProvisoire, horsV2.VisiteIDProvisoire], groupes[2].ListeVisites.Select(x => x.IdUtilise));
        Assert.Equal([o2.VisiteID, o3.VisiteID], groupes[3].ListeVisites.Select(x => x.IdUtilise));
        // Only a main visit that has versions is flagged V1 (it cannot be deleted from the list).
        Assert.True(v1.isV1);
        Assert.True(hors.isV1);
        Assert.False(seule.isV1);
    }
}
