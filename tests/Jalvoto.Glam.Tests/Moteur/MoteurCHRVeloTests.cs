/*
 * Tests for the CHR and Accueil Vélo rule engines: the criteria a CHR room type gets, the
 * furnished and reference surfaces summed over a result's rooms, the mandatory and optional totals
 * of a Vélo grid, and the comment dropped when a criterion leaves the non-conforming status. Each
 * test builds a ResultatDeTest, sets the answers or rooms on it, calls the engine, and then reads
 * back what the engine wrote onto the result or the criterion.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;

namespace Jalvoto.Glam.Tests.Moteur;

/// <summary>Where the CHR and Accueil Vélo engines decide: the criteria of a room, surfaces, totals and fill-in.</summary>
public class MoteurCHRVeloTests
{
    /// <summary>
    /// Each row gives the exact number of criteria for a room type and a few criterion numbers that
    /// must be among them; a WC row expects an empty array.
    /// </summary>
    [Theory]
    [InlineData(eTypePiece.Chambre, 55, new[] { 1, 31, 125, 143, 163, 167 })]
    [InlineData(eTypePiece.CuisineCoinCuisine, 141, new[] { 32, 172 })]
    [InlineData(eTypePiece.SalleDeBain, 117, new[] { 32, 143, 167 })]
    [InlineData(eTypePiece.WC, 0, new int[0])]
    public void A_CHR_room_gets_the_criteria_of_its_type(eTypePiece type, int nombre, int[] inclus)
    {
        // The room has only its Type set, so the type alone decides the criteria list.
        var criteres = CMoteurCHR.Instance.GetCriteresGeneraux(new Piece { Type = type });

        Assert.Equal(nombre, criteres.Length);
        // Only membership is checked, so the order of the returned criteria does not matter.
        Assert.All(inclus, n => Assert.Contains(n, criteres));
    }

    [Fact]
    public void CHR_rooms_give_the_surface_and_the_reference_surface()
    {
        // Category 3 with the default grid, so the criteria hold only their numbers.
        var res = new ResultatDeTest(3);
        res.Pieces.Add(new Piece { Type = eTypePiece.ChambreDouble, Surface = 14, NbCouchages = 3 });
        res.Pieces.Add(new Piece { Type = eTypePiece.Suite2Chambres1SalleDeBain, Surface = 20.55, NbCouchages = 2 });

        // Only the first room is notified, yet the totals cover both rooms: 14 + 20.55 = 34.55 m²
        // furnished, and the reference is 13 (a double room needs 10 m² plus 3 for its third bed)
        // + 17 (a two-bedroom suite with 2 beds) = 30 m².
        CMoteurCHR.Instance.NotifierChangementPiece(res.Pieces[0], res);

        // Value throws if the engine left either surface null, so both must be set.
        Assert.Equal((34.55, 30d), (res.SurfaceMeuble.Value, res.SurfaceReference.Value));
    }

    /// <summary>Mandatory totals count the mandatory and waived criteria; optional ones are apart; other statuses count nowhere.</summary>
    [Fact]
    public void Velo_totals_count_mandatory_waived_and_optional_criteria()
    {
        var moteur = new CMoteurVelo(eGrilleVisite.GrilleAccueilVeloRestaurants);
        // The result draws each criterion from the engine's own grid, so NbPoints are the grid's
        // points.
        var res = new ResultatDeTest(1, moteur.RechercherCritere);
        // Sets a criterion's status and result, and gives it its full points only when the answer
        // is yes.
        void Repondre(int n, eStatutCritere statut, bool valeur)
        {
            var c = res.GetInfoCritere(n);
            (c.Statut, c.Resultat, c.PointsObtenus) = (statut, valeur, valeur ? c.NbPoints : 0);
        }
        // Criteria 1 to 3 count as mandatory: one met, one failed, one waived but met.
        Repondre(1, eStatutCritere.Obligatoire, true);
        Repondre(2, eStatutCritere.Obligatoire, false);
        Repondre(3, eStatutCritere.Derogation, true);
        Repondre(4, eStatutCritere.Optionnel, true);
        // A not-concerned criterion answered yes must still add nothing to either total.
        Repondre(5, eStatutCritere.NonConcerne, true);

        moteur.ActualiserResultat(res);
        var donnee = moteur.CalculerDonneeResultat(new Visite(), res);

        int Pts(int n) => res.GetInfoCritere(n).NbPoints;
        // Three mandatory criteria are counted; the points obtained are those of 1 and 3, and the
        // points possible include the failed criterion 2.
        Assert.Equal((3, Pts(1) + Pts(3), Pts(1) + Pts(2) + Pts(3)), (res.NbCriteresObligatoires, res.NbPointsObligatoires, res.NbPointsObligatoiresPossibles));
        Assert.Equal((1, Pts(4)), (res.NbCriteresOptionnels, res.NbPointsOptionnels));
        // The entry percentages come back as formatted strings, and the form is not reported as
        // filled.
        Assert.Equal(("50%", "100%", false), (donnee.PourcentageCriteresObligatoireSaisie, donnee.PourcentageCriteresOptionnelsSaisie, donnee.FormulaireRempli));
    }

    [Fact]
    public void Velo_criterion_leaving_non_conforming_loses_its_comment()
    {
        var moteur = new CMoteurVelo(eGrilleVisite.GrilleAccueilVeloHebergements);
        var res = new ResultatDeTest(1, moteur.RechercherCritere);
        // Criterion 1 is drawn from the Vélo accommodation grid.
        var critere = res.GetInfoCritere(1);
        critere.Commentaire = "Pas d'abri vélo";

        critere.Statut = eStatutCritere.NonConforme;
        // The status is set first and the engine is given the old one; moving into non-conforming
        // keeps the comment.
        moteur.TraiterChangementStatut(res, critere, eStatutCritere.Obligatoire);
        Assert.Equal("Pas d'abri vélo", critere.Commentaire);

        critere.Statut = eStatutCritere.Obligatoire;
        // Moving from non-conforming back to mandatory clears the comment to null.
        moteur.TraiterChangementStatut(res, critere, eStatutCritere.NonConforme);
        Assert.Null(critere.Commentaire);
    }
}
