namespace Jalvoto.Glam.Models.Enums;

/// <summary>
/// Values are implicit from 0 in the order listed. Add new entries only at the end so stored values
/// keep their meaning.
/// </summary>
public enum eTypeDocument
{
    GrilleDeControle, Modele_de_facture, AttestationVisite, Annexe3, AvisFavorable, AvisDefavorable, Signature,
    GrilleDeControle2022, AttestationVisite2022, Logo, Timbre, SignatureOrga, GrilleDeVisite, GrilleDeVisite2022,
    ReleveDeSurface, ReleveDeSurface2022, GrilleDeControleCHR, GrilleDeControleCHRPDF, GrilleDeControleVelo,
    CourrierFavorableVelo, CourrierDefavorableVelo, AttestationVelo, GrilleDeControleVeloFinale, GrilleDeControleVeloFinale2025,
}
