/*
 * Checks the 2022 meublé engine against answers built by hand. Most tests build a ResultatDeTest
 * at a category, set questions, criteria or rooms on it, and call the shared engine's
 * NotifierChangement methods. They then read statuses, totals, surfaces and points back from that
 * same result. The points test skips the engine and calls DonneeResultat.CalculerPoints on a
 * synthetic 41-criterion grid. NouveauResultat takes criteria from the engine's grid and makes a
 * bare criterion for any number the grid lacks.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Tests.Moteur;

/// <summary>The 2022 meublé grid: classification from the answers, statuses set by the general questions, rooms and surfaces.</summary>
public class Moteur2022Tests
{
    /// <summary>
    /// Every test uses the same object, taken from CMoteur2022.Instance.
    /// </summary>
    private readonly CMoteur2022 _moteur;

    public Moteur2022Tests()
    {
        _moteur = CMoteur2022.Instance;
    }

    // Criterion 0 (the room checks) belongs to the visit screen, not to the grid.
    private ResultatDeTest NouveauResultat(int categorie) => new(categorie, n => _moteur._Criteres.GetValueOrDefault(n) ?? new Critere { Numero = n });

    /// <summary>
    /// Grid at category 3: criteria 1-20 mandatory, 21 mandatory non-compensable, 22-41 optional, one
    /// point each. 95 % of the 21 mandatory points (20) must be reached; each missed mandatory point
    /// costs 3 optional points on top of the 20 % (4 points) asked at category 3.
    /// </summary>
    [Theory]
    [InlineData(0, true, 4, true)]
    [InlineData(0, true, 3, false)]
    [InlineData(1, true, 7, true)]
    [InlineData(1, true, 6, false)]
    [InlineData(2, true, 20, false)]
    [InlineData(0, false, 7, false)]
    public void The_category_is_obtained_only_when_mandatory_non_compensable_and_optional_points_are_reached(
        int obligatoiresManques, bool nonCompensableRempli, int optionnelsObtenus, bool classe)
    {
        // At category 3, criteria 1-20 are mandatory, 21 is mandatory non-compensable, and 22-41
        // are optional, each worth one point.
        var grille = Enumerable.Range(1, 41).Select(n => new Critere
        {
            Numero = n, NbPoints = 1,
            Statut3 = n <= 20 ? eStatutCritere.Obligatoire : n == 21 ? eStatutCritere.ObligatoireNonCompensable : eStatutCritere.Optionnel
        }).ToList();
        var criteres = grille.Select(c =>
        {
            // Example with obligatoiresManques 1 and optionnelsObtenus 7: criterion 1 is missed (1
            // > 1 is false), criteria 2-20 are met, and criteria 22-28 are met (Numero - 21 <= 7).
            var rempli = c.Numero <= 20 ? c.Numero > obligatoiresManques
                : c.Numero == 21 ? nonCompensableRempli
                : c.Numero - 21 <= optionnelsObtenus;
            return (IInfoCritere)new InfoCritereDeTest<bool>(c) { Statut = c.Statut3, Resultat = rempli, PointsObtenus = rempli ? 1 : 0 };
        }).ToList();

        var d = DonneeResultat.CalculerPoints(new Visite { VisiClassementDemande = 3, VisiGrille = eGrilleVisite.Classement2022 }, grille, criteres);

        // Classification needs all three thresholds. At (1, true, 7), 20 mandatory points reach
        // the minimum and 7 optional points cover the 4 asked plus 3 for the missed point; 6
        // points fall short. At (2, true, 20), 19 mandatory points fail whatever the optional
        // count.
        Assert.Equal(classe, d.NombrePointsObligatoiresRespectes && d.NombrePointsALaCarteRespectes && d.NombrePointsObligatoiresNonCompensableRespectes);
        // 95 % of the 21 mandatory points is 19.95, which comes out as 20.
        Assert.Equal(20, d.NombrePointsObligatoiresMin);
    }

    [Theory]
    [InlineData(eQuestion.Question11, 1, 3, 128, eStatutCritere.Obligatoire)]
    [InlineData(eQuestion.Question11, 0, 3, 128, eStatutCritere.NA)]
    [InlineData(eQuestion.Question5, 0, 2, 16, eStatutCritere.Obligatoire)]
    [InlineData(eQuestion.Question5, 1, 2, 16, eStatutCritere.NA)]
    [InlineData(eQuestion.Question2_TypeLogement, 6, 4, 43, eStatutCritere.NA)]
    [InlineData(eQuestion.Question2_TypeLogement, 7, 4, 43, eStatutCritere.Obligatoire)]
    [InlineData(eQuestion.Question2_TypeLogement, 5, 5, 43, eStatutCritere.Obligatoire)]
    [InlineData(eQuestion.Question2_TypeLogement, 3, 1, 18, eStatutCritere.NA)]
    [InlineData(eQuestion.Question2_TypeLogement, 4, 1, 18, eStatutCritere.Optionnel)]
    [InlineData(eQuestion.Question3, (int)eTypeLogement.Studio, 2, 27, eStatutCritere.NA)]
    [InlineData(eQuestion.Question3, (int)eTypeLogement.Appartement, 2, 27, eStatutCritere.Obligatoire)]
    [InlineData(eQuestion.Question6, 1, 3, 78, eStatutCritere.NA)]
    public void A_general_question_sets_the_status_of_its_criterion_for_the_category(
        eQuestion question, int reponse, int categorie, int numeroCritere, eStatutCritere attendu)
    {
        var res = NouveauResultat(categorie);
        // The type of the answer depends on the question. Question3 takes a dwelling type and
        // Question2_TypeLogement an int; every other question takes a bool, true for any non-zero
        // answer.
        if (question == eQuestion.Question3) res.GetInfoQuestion<eTypeLogement>(question).Resultat = (eTypeLogement)reponse;
        else if (question == eQuestion.Question2_TypeLogement) res.GetInfoQuestion<int>(question).Resultat = reponse;
        else res.GetInfoQuestion<bool>(question).Resultat = reponse != 0;

        _moteur.NotifierChangementQuestion(question, res);

        // For example, Question11 answered yes at category 3 makes criterion 128 mandatory, and
        // answered no makes it NA.
        Assert.Equal(attendu, res.GetInfoCritere(numeroCritere).Statut);
    }

    [Fact]
    public void Totals_count_mandatory_and_optional_criteria_apart_and_leave_NA_out()
    {
        var res = NouveauResultat(3);
        void Repondre(int n, eStatutCritere statut, bool valeur)
        {
            var c = res.GetInfoCritere(n);
            c.Statut = statut;
            c.Resultat = valeur;
            // Notifying after each answer makes the engine recompute the result's running totals.
            _moteur.NotifierChangementCritere(n, res);
        }
        Repondre(3, eStatutCritere.Obligatoire, true);
        Repondre(4, eStatutCritere.Obligatoire, false);
        Repondre(5, eStatutCritere.Facultatif, true);
        Repondre(6, eStatutCritere.NA, true);

        int Pts(int n) => res.GetInfoCritere(n).NbPoints;
        // Both mandatory criteria are counted and both are possible, but only the met one earns
        // its points.
        Assert.Equal((2, Pts(3), Pts(3) + Pts(4)), (res.NbCriteresObligatoires, res.NbPointsObligatoires, res.NbPointsObligatoiresPossibles));
        // Facultatif counts as optional. The NA criterion 6 is left out of every total, even
        // though it was answered true.
        Assert.Equal((1, Pts(5), Pts(5)), (res.NbCriteresOptionnels, res.NbPointsOptionnels, res.NbPointsOptionnelsPossibles));
    }

    private void AjouterPiece(ResultatDeTest res, eTypePiece type, double surface)
    {
        // Rooms are numbered from 1 in the order they are added.
        var piece = res.AjouterPiece(res.Pieces.Count + 1);
        piece.Type = type;
        piece.Surface = surface;
        // A room type the engine gives no answer for counts as habitable.
        piece.EstHabitable = _moteur.EstHabitable(type) ?? true;
    }

    /// <summary>Sub-check A of criterion 0: a studio's living room needs 9 m² with a kitchen, 12 m² without one.</summary>
    [Theory]
    [InlineData(10, 3, true)]
    [InlineData(10, 0, false)]
    [InlineData(12, 0, true)]
    [InlineData(8, 3, false)]
    public void A_studio_passes_the_one_room_minimum_surface_check(double sejour, double cuisine, bool attendu)
    {
        var res = NouveauResultat(2);
        res.GetInfoQuestion<eTypeLogement>(eQuestion.Question3).Resultat = eTypeLogement.Studio;
        res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat = 2;
        AjouterPiece(res, eTypePiece.Sejour, sejour);
        AjouterPiece(res, eTypePiece.CuisineCoinCuisine, cuisine);

        // Notifying the first room makes the engine run the room checks on the result.
        _moteur.NotifierChangementPiece(res.Pieces[0], res);

        // Sub-check A is read as the string "True" or "False". A 10 m² living room passes with a 3
        // m² kitchen (at least 9 m²) and fails without one (below 12 m²).
        Assert.Equal(attendu.ToString(), res.GetInfoCritere(0, "A").ValeurAsString);
    }

    /// <summary>
    /// Category 1, 2 persons, one habitable room: the reference surface is 12 m². Bathroom and WC are
    /// left out of the habitable surface; criterion 2 gives a point per 20 % above the reference.
    /// </summary>
    [Theory]
    [InlineData(14, true, 2)]
    [InlineData(8, false, 0)]
    [InlineData(21, true, 5)]
    public void Rooms_give_the_surfaces_and_score_criteria_1_and_2(double sejour, bool critere1, int pointsCritere2)
    {
        var res = NouveauResultat(1);
        res.GetInfoQuestion<eTypeLogement>(eQuestion.Question3).Resultat = eTypeLogement.Appartement;
        res.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).Resultat = 2;
        res.GetInfoCritere(0).Resultat = true; // the screen's criterion 0 combines sub-checks A to E
        AjouterPiece(res, eTypePiece.Sejour, sejour);
        AjouterPiece(res, eTypePiece.CuisineCoinCuisine, 3);
        AjouterPiece(res, eTypePiece.SalleDeBain, 5);
        AjouterPiece(res, eTypePiece.WC, 2);

        _moteur.NotifierChangementPiece(res.Pieces[0], res);

        // With a 14 m² living room, the total is 14 + 3 + 5 + 2 = 24 m² and the habitable surface
        // is 14 + 3 = 17 m², without bathroom and WC.
        Assert.Equal((sejour + 10, sejour + 3, 12d), (res.SurfaceMeuble, res.SurfaceHabitable, res.SurfaceReference));
        Assert.Equal(critere1, res.GetInfoCritere(1).Resultat);
        // 17 m² is 41.7 % above 12 m², which gives 2 steps of 20 %, so 2 points. With 21 m², the
        // habitable surface is 24 m², 100 % above, so 5 points. With 8 m², it is 11 m², below 12
        // m², so criterion 1 fails and scores 0.
        Assert.Equal(pointsCritere2, res.GetInfoCritere(2).PointsObtenus);
    }
}
