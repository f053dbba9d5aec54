using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Helpers;

namespace Jalvoto.Glam.Tests.Mobile.Core;

/// <summary>
/// The text the user sees (and sends to support) when an error is not handled.
/// </summary>
public class FormatageExceptionHelperTests
{
    [Fact]
    public void Erreur_metier_seule_sans_detail_technique()
    {
        var ex = new ErreurMetierException("Le meublé n'existe plus.", new InvalidOperationException("SQL 547"));

        Assert.Equal("Le meublé n'existe plus.", FormatageExceptionHelper.Decrire(ex, avecDetailTechnique: false));
    }

    [Theory]
    [InlineData("Enregistrement impossible", "Enregistrement impossible", "Enregistrement impossible")]
    [InlineData("Enregistrement impossible", "Délai dépassé", "Enregistrement impossible\nCause : Délai dépassé")]
    public void Causes_sans_detail_technique_sans_repetition(string message, string cause, string attendu)
    {
        var ex = new Exception(message, new Exception(cause));

        Assert.Equal(attendu, FormatageExceptionHelper.Decrire(ex, avecDetailTechnique: false));
    }

    [Fact]
    public void Detail_technique_masque_et_tronque()
    {
        var ex = new Exception("Appel refusé, en-tête Authorization: Bearer eyJhbGciOiJIUzI1NiJ9.eyJzdWIiOiIxIn0.abc");

        var texte = FormatageExceptionHelper.Decrire(ex);
        Assert.Contains("Type : System.Exception", texte);
        Assert.DoesNotContain("eyJhbGciOiJIUzI1NiJ9", texte);

        Assert.Equal("Type : Sys…", FormatageExceptionHelper.Decrire(ex, 10));
    }
}
