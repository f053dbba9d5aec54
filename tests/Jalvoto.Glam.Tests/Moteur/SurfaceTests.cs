/*
 * Tests of the surface helpers: the 2022 grid's reference surface by category, persons and rooms,
 * the extra points for a living surface above that reference, the check for too many persons per
 * room, which room types count as living surface, and the CHR reference surface of a room by its
 * type and beds. The extra-points test chains two helpers, the majoration and then the points.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;

namespace Jalvoto.Glam.Tests.Moteur;

/// <summary>The surface rules of the 2022 grid and of the CHR grid.</summary>
public class SurfaceTests
{
    /// <summary>
    /// Rows with the tolerance flag set expect non-whole surfaces, e.g. category 3, 2 persons, 1
    /// room gives 16.2 m².
    /// </summary>
    [Theory]
    [InlineData(1, 1, 1, false, 12)]
    [InlineData(1, 2, 1, false, 12)]
    [InlineData(5, 4, 1, false, 32)]
    [InlineData(2, 3, 2, false, 22)]
    [InlineData(3, 7, 3, false, 39)]
    [InlineData(3, 2, 1, true, 16.2)]
    [InlineData(2, 2, 1, true, 14)]
    public void Reference_surface_follows_category_persons_and_rooms(int categorie, int personnes, int pieces, bool tolerance, double attendu)
    {
        // Compared to 3 decimal places, so rounding in the helper does not break the test.
        Assert.Equal(attendu, CSurface2022Helper.CalculerSurfaceReference(categorie, personnes, pieces, tolerance), 3);
    }

    /// <summary>
    /// With a 40 m² reference: 47 m² is 17.5% above and earns 0; 50 is 25% above and earns 1; 80 is
    /// 100% above and earns 5; 120 still earns 5; 30 is below and earns 0.
    /// </summary>
    [Theory]
    [InlineData(40, 47, 0)]
    [InlineData(40, 50, 1)]
    [InlineData(40, 80, 5)]
    [InlineData(40, 120, 5)]
    [InlineData(40, 30, 0)]
    public void Extra_points_are_one_per_20_percent_above_the_reference_up_to_5(double reference, double habitable, int points)
    {
        Assert.Equal(points, CSurface2022Helper.CalculerPointsSupplementaires(CSurface2022Helper.CalculerMajoration(reference, habitable)));
    }

    /// <summary>
    /// The limit depends on the category: 4 persons in one room is too many in category 5 but not
    /// in category 4, and 9 persons in two rooms is too many in category 3 while 8 is not.
    /// </summary>
    [Theory]
    [InlineData(5, 4, 1, true)]
    [InlineData(4, 4, 1, false)]
    [InlineData(3, 9, 2, true)]
    [InlineData(3, 8, 2, false)]
    public void Too_many_persons_for_the_rooms_is_detected(int categorie, int personnes, int pieces, bool depasse)
    {
        // The last argument is false in every row.
        Assert.Equal(depasse, CSurface2022Helper.ValiderPersonneParPiece(categorie, personnes, pieces, false));
    }

    [Fact]
    public void Habitable_surface_leaves_bathroom_and_WC_out()
    {
        // Habitable surface is 20 + 10 = 30 m², and the total with the bathroom and WC is 30 + 5 +
        // 1.5 = 36.5 m².
        var pieces = new List<IPiece>
        {
            new Piece { Type = eTypePiece.Sejour, Surface = 20 }, new Piece { Type = eTypePiece.Chambre, Surface = 10 },
            new Piece { Type = eTypePiece.SalleDeBain, Surface = 5 }, new Piece { Type = eTypePiece.WC, Surface = 1.5 },
        };

        Assert.Equal(30, CSurface2022Helper.CalculerSurfaceHabitable(pieces));
        Assert.Equal(36.5, CSurface2022Helper.CalculerSurface(pieces));
    }

    /// <summary>A double room needs 10 m², a suite of 2 bedrooms 17 m², of 3 bedrooms 24 m², plus 3 m² per bed beyond 2.</summary>
    [Theory]
    [InlineData(eTypePiece.ChambreDouble, 2, 10)]
    [InlineData(eTypePiece.ChambreDouble, 4, 16)]
    [InlineData(eTypePiece.Suite2Chambres1SalleDeBain, 2, 17)]
    [InlineData(eTypePiece.Suite3Chambres2SallesDeBain, 3, 27)]
    [InlineData(eTypePiece.Sejour, 2, 0)]
    public void CHR_reference_surface_depends_on_the_room_type_and_beds(eTypePiece type, int couchages, double attendu)
    {
        // Worked rows: a double room with 4 beds needs 10 + 2 × 3 = 16 m², a three-bedroom suite
        // with 3 beds needs 24 + 3 = 27 m², and a living room counts for 0.
        Assert.Equal(attendu, CSurfaceHelper.CalculerSurfaceReferenceCHR(new List<IPiece> { new Piece { Type = type, NbCouchages = couchages } }));
    }
}
