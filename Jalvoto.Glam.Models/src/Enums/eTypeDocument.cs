/*
 * Kinds of document the application handles; none has an explicit number, so each takes its place
 * in declaration order, starting from GrilleDeControle at 0.
 */
namespace Jalvoto.Glam.Models.Enums;

public enum eTypeDocument
{
    /// <summary>
    /// Inserting or reordering a member shifts the number of every member after it.
    /// </summary>
    GrilleDeControle, Modele_de_facture, AttestationVisite, Annexe3, AvisFavorable, AvisDefavorable, Signature,
    GrilleDeControle2022, AttestationVisite2022, Logo, Timbre, SignatureOrga, GrilleDeVisite, GrilleDeVisite2022,
    ReleveDeSurface, ReleveDeSurface2022, GrilleDeControleCHR, GrilleDeControleCHRPDF, GrilleDeControleVelo,
    CourrierFavorableVelo, CourrierDefavorableVelo, AttestationVelo, GrilleDeControleVeloFinale, GrilleDeControleVeloFinale2025,
    // Document kinds the upload panel (ElementUploadFileViewModel) names, which no screen of this version uploads.
    Information, InformationsCompl, Diaporama, Album, CDPA, CGA, CR, Doute, Note, QuestionnaireAmelioration, CroquisSite,
    Radiation, Synthese, Resultat, BDMPage2, BDMPage3, PlanDeControle, Attestation, Courrier, Annexe, AnnexeVisite,
}
