using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Tests.Moteur;

/// <summary>The grids shipped in XML/ beside the engine: each engine loads its own and classifies a visit with it.</summary>
public class GrillesTests
{
    /// <summary>The visit screens bind criteria 1 to 133 (2022), 1 to 112 (2011) and 1 to 243 (CHR) by number.</summary>
    [Fact]
    public void Each_meuble_and_CHR_grid_holds_every_criterion_number_its_screen_binds()
    {
        Assert.Equal(Enumerable.Range(1, 133), new CMoteur2022()._Criteres.Keys.Order());
        Assert.Equal(Enumerable.Range(1, 112), new CMoteur()._Criteres.Keys.Order());
        Assert.Equal(Enumerable.Range(1, 243), new CMoteurCHR()._Criteres.Keys.Order());
    }

    [Theory]
    [InlineData(eGrilleVisite.GrilleAccueilVeloHebergements)]
    [InlineData(eGrilleVisite.GrilleAccueilVeloLoueurs)]
    [InlineData(eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme)]
    [InlineData(eGrilleVisite.GrilleAccueilVeloReparateurs)]
    [InlineData(eGrilleVisite.GrilleAccueilVeloRestaurants)]
    [InlineData(eGrilleVisite.GrilleAccueilVeloSitesTouristiques)]
    [InlineData(eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs)]
    [InlineData(eGrilleVisite.Velo2016Hebergement)]
    [InlineData(eGrilleVisite.Velo2016Location)]
    [InlineData(eGrilleVisite.Velo2016OfficeTourisme)]
    [InlineData(eGrilleVisite.Velo2016Reparation)]
    [InlineData(eGrilleVisite.Velo2016Restauration)]
    [InlineData(eGrilleVisite.Velo2016SitesTouristiques)]
    [InlineData(eGrilleVisite.Velo2016ActiviteLoisir)]
    public void A_velo_grid_filled_in_with_every_criterion_met_is_complete(eGrilleVisite grille)
    {
        var moteur = new CMoteurVelo(grille);
        var res = new ResultatDeTest(1, moteur.RechercherCritere);
        foreach (var c in moteur.Criteres)
            (res.GetInfoCritere(c.Numero).Statut, res.GetInfoCritere(c.Numero).Resultat) = (c.Statut1, true);

        var donnee = moteur.CalculerDonneeResultat(new Visite { VisiGrille = grille }, res);

        Assert.True(donnee.FormulaireRempli);
        Assert.Equal("100%", donnee.PourcentageCriteresObligatoireSaisie);
    }

    /// <summary>
    /// A category-3 visit answered on the shipped grid, statuses taken from the grid as the visit screen does:
    /// every optional point missing fails the 20 % asked; one mandatory point missing stays within the 95 %
    /// and is made up by 3 optional points.
    /// </summary>
    [Theory]
    [InlineData(true, 0, true, true)]
    [InlineData(true, 0, false, false)]
    [InlineData(true, 1, true, true)]
    [InlineData(false, 0, true, true)]
    [InlineData(false, 0, false, false)]
    [InlineData(false, 1, true, true)]
    public void A_visit_is_classified_on_the_shipped_meuble_grid(bool grille2022, int obligatoiresManques, bool optionnelsObtenus, bool classe)
    {
        var moteur2022 = grille2022 ? new CMoteur2022() : null;
        var moteur2011 = grille2022 ? null : new CMoteur();
        var criteres = grille2022 ? moteur2022._Criteres : moteur2011._Criteres;
        var res = new ResultatDeTest(3, n => criteres[n]);
        foreach (var c in criteres.Values.OrderBy(c => c.Numero))
        {
            var info = res.GetInfoCritere(c.Numero);
            info.Statut = c.StatutParCategorie[3];
            info.Resultat = info.Statut == eStatutCritere.Obligatoire ? obligatoiresManques-- <= 0 : optionnelsObtenus;
            if (grille2022) moteur2022.NotifierChangementCritere(c.Numero, res, false, false);
            else moteur2011.NotifierChangementCritere(c.Numero, res, false, false);
        }
        var visite = new Visite { VisiClassementDemande = 3, VisiGrille = grille2022 ? eGrilleVisite.Classement2022 : eGrilleVisite.Classement2011 };

        Assert.Equal(classe, grille2022 ? moteur2022.CalculerResultat(visite, res) : moteur2011.CalculerResultat(visite, res));
    }

    /// <summary>2011 grid: cleanliness scores are compared again when the category changes; 3.2 reaches the 3 asked up to 3*, not the 3.5 asked at 4*.</summary>
    [Fact]
    public void A_cleanliness_score_is_checked_again_when_the_category_changes()
    {
        var moteur = new CMoteur();
        var res = new ResultatDeTest(3, n => moteur._Criteres[n]);
        foreach (var n in Enumerable.Range(81, 5))
        {
            res.SetInfoCritere(n, new InfoCritereDeTest<double>(moteur._Criteres[n]) { Valeur = 3.2 });
            moteur.NotifierChangementCritere(n, res);
        }
        Assert.True(res.GetInfoCritere(81).Resultat);

        res.Categorie = 4;
        moteur.NotifierChangementCategorie(res);

        Assert.False(res.GetInfoCritere(81).Resultat);
        Assert.Equal(0, res.GetInfoCritere(81).PointsObtenus);
    }
}
