/*
 * Tests the visit answers saved as XML. A result is filled with criteria, a question and a room,
 * turned into VisiteDonnees entries with the From* converters, serialized, then read back into a
 * fresh result through the To* converters. The second test checks the names written for enum
 * values and that other names for the same values parse back.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;

namespace Jalvoto.Glam.Tests.Moteur;

/// <summary>The visit's answers saved as XML on the visit (VisiDonnees) and loaded back into a result.</summary>
public class VisiteDonneesXmlTests
{
    /// <summary>
    /// Criterion 3 is worth 2 points and every other criterion 1, so the points read back can be
    /// checked against the grid.
    /// </summary>
    private static Critere Grille(int n) => new() { Numero = n, NbPoints = n == 3 ? 2 : 1 };

    [Fact]
    public void Answers_rooms_and_questions_come_back_from_the_saved_XML()
    {
        var saisie = new ResultatDeTest(3, Grille);
        var c3 = saisie.GetInfoCritere(3);
        (c3.Statut, c3.Resultat, c3.PointsObtenus, c3.Commentaire) = (eStatutCritere.Obligatoire, true, 2, "Conforme");
        var c5 = saisie.GetInfoCritere(5);
        (c5.Statut, c5.Resultat) = (eStatutCritere.Optionnel, false);
        saisie.GetInfoCritere(7).Statut = eStatutCritere.NA;
        // The question is created as an int holder, but only its text form is set, and the text
        // form is what is saved.
        saisie.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement).ResultatAsString = "4";
        var piece = saisie.AjouterPiece(1);
        (piece.Type, piece.Surface, piece.Nom, piece.EstHabitable, piece.NbCouchages) = (eTypePiece.CuisineCoinCuisine, 7.5, "Cuisine", false, 0);

        // Criteria, questions and rooms become the saved entries; rooms are converted with the
        // result at hand.
        var xml = XMLHelper.SerializeXML(new VisiteDonnees
        {
            Criteres = new ListeVisiteDonneesCritere { Critere = saisie.GetAllCriteres().Select(VisiteDonneesCritere.FromCritere).ToList() },
            Questions = new ListeVisiteDonneesQuestion { Question = saisie.Questions.Values.Select(VisiteDonneesQuestion.FromQuestion).ToList() },
            Pieces = new ListeVisiteDonneesPiece { Pieces = saisie.Pieces.Select(p => VisiteDonneesPiece.FromPiece(p, saisie)).ToList() },
        });

        var relu = new ResultatDeTest(3, Grille);
        // Creates the question before loading, because the untyped GetInfoQuestion below returns
        // null for a question not yet present.
        relu.GetInfoQuestion<int>(eQuestion.Question2_TypeLogement);
        var donnees = XMLHelper.DeserializeXML<VisiteDonnees>(xml);
        // Each saved criterion is loaded into a criterion created here from the same grid.
        donnees.Criteres.Critere.ForEach(c => c.ToCritere(relu.GetInfoCritere(c.Id)));
        donnees.Questions.Question.ForEach(q => q.ToQuestion(relu.GetInfoQuestion(q.Id)));
        donnees.Pieces.Pieces.ForEach(p => p.ToPiece(relu));

        // Status, result, points and comment all survive the round trip.
        Assert.Equal((eStatutCritere.Obligatoire, true, 2, "Conforme"), (relu.GetInfoCritere(3).Statut, relu.GetInfoCritere(3).Resultat, relu.GetInfoCritere(3).PointsObtenus, relu.GetInfoCritere(3).Commentaire));
        Assert.Equal((eStatutCritere.Optionnel, (bool?)false, 0), (relu.GetInfoCritere(5).Statut, relu.GetInfoCritere(5).Resultat, relu.GetInfoCritere(5).PointsObtenus));
        // Criterion 7 had only a status, so its result comes back null.
        Assert.Equal((eStatutCritere.NA, (bool?)null), (relu.GetInfoCritere(7).Statut, relu.GetInfoCritere(7).Resultat));
        // Read under QGen_Capacites, the name the second test shows is written for
        // Question2_TypeLogement.
        Assert.Equal("4", relu.GetInfoQuestion(eQuestion.QGen_Capacites).ResultatAsString);
        // Exactly one room must come back; Single returns it.
        var p = Assert.Single(relu.Pieces);
        Assert.Equal((1, eTypePiece.CuisineCoinCuisine, 7.5, "Cuisine", false), (p.Id, p.Type, p.Surface, p.Nom, p.EstHabitable));
    }

    /// <summary>Statuses, rooms and questions are written under the enums' own names, which the engine's other names read back.</summary>
    [Fact]
    public void The_XML_names_statuses_rooms_and_questions_by_the_enums_own_names()
    {
        var donnees = new VisiteDonnees
        {
            Criteres = new ListeVisiteDonneesCritere { Critere = [new VisiteDonneesCritere { Id = 1, Statut = eStatutCritere.Facultatif }] },
            Questions = new ListeVisiteDonneesQuestion { Question = [new VisiteDonneesQuestion { Id = eQuestion.Question2_TypeLogement, Resultat = "4" }] },
            Pieces = new ListeVisiteDonneesPiece { Pieces = [new VisiteDonneesPiece { Id = 1, Type = eTypePiece.Exterieur }] },
        };

        var xml = XMLHelper.SerializeXML(donnees);

        // The XML holds the names "Optionel", "QGen_Capacites" and "CuisineCoinCuisine" rather
        // than the names used in the code above.
        Assert.Contains("Statut=\"Optionel\"", xml);
        Assert.Contains("Id=\"QGen_Capacites\"", xml);
        Assert.Contains("Type=\"CuisineCoinCuisine\"", xml);
        // Putting the other names back in still parses to Optionnel and CuisineCoinCuisine, so
        // both spellings load as the same values.
        var relu = XMLHelper.DeserializeXML<VisiteDonnees>(xml.Replace("\"Optionel\"", "\"Facultatif\"").Replace("\"CuisineCoinCuisine\"", "\"Exterieur\""));
        Assert.Equal((eStatutCritere.Optionnel, eTypePiece.CuisineCoinCuisine), (relu.Criteres.Critere[0].Statut, relu.Pieces.Pieces[0].Type));
    }
}
