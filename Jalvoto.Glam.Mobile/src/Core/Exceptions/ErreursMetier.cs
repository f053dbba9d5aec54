using System;

namespace Jalvoto.Glam.Mobile.Core.Exceptions;

// Erreur métier : message pensé pour l'utilisateur (affichable tel quel), avec en complément
// le détail technique destiné au journal. Le détail voyage aussi via Data[CLE_DETAIL_TECHNIQUE]
// pour les consommateurs qui n'attrapent pas le type d'exception.
public class ErreurMetierException : Exception
{
    /// <summary>
    /// Key under which the technical detail is stored in Exception.Data, for handlers that only see
    /// a plain Exception.
    /// </summary>
    public const string CLE_DETAIL_TECHNIQUE = "DetailTechnique";

    public string DetailTechnique { get; }

    public ErreurMetierException(string message, string detailTechnique = null) : base(message)
    {
        DetailTechnique = detailTechnique;
        JoindreDetail(detailTechnique);
    }

    public ErreurMetierException(string message, Exception innerException, string detailTechnique = null) : base(message, innerException)
    {
        DetailTechnique = detailTechnique;
        JoindreDetail(detailTechnique);
    }

    void JoindreDetail(string detailTechnique)
    {
        // Blank detail is not added, so Data holds the key only when there is something to log.
        if (!string.IsNullOrWhiteSpace(detailTechnique))
            Data[CLE_DETAIL_TECHNIQUE] = detailTechnique;
    }
}

// Visite dont le meublé provisoire n'a pas pu être synchronisé (introuvable en local) : pour la synchroniser
// il faut rattacher la visite à un meublé synchronisé. L'identifiant provisoire du meublé est exposé
// pour que l'appelant puisse proposer un rattachement.
public class VisiteOrphelineException : ErreurMetierException
{
    /// <summary>
    /// Provisional ids of the visite and its rental, kept so the caller can offer to link the
    /// visite to another rental.
    /// </summary>
    public Guid VisiteIDProvisoire { get; }
    public Guid MeubleIDProvisoire { get; }
    public Guid? ProprietaireID { get; }
    public Guid? MandataireID { get; }
    public string InfoMeuble { get; }

    public VisiteOrphelineException(string message, Guid visiteIDProvisoire, Guid meubleIDProvisoire, Guid? proprietaireID, Guid? mandataireID, string infoMeuble,
        string detailTechnique = null) : base(message, detailTechnique)
    {
        VisiteIDProvisoire = visiteIDProvisoire;
        MeubleIDProvisoire = meubleIDProvisoire;
        ProprietaireID = proprietaireID;
        MandataireID = mandataireID;
        InfoMeuble = infoMeuble;
    }
}

// Visite à synchroniser sans meublé synchronisé associé (MeubleID vide) :
// il faut d'abord rattacher la visite à un meublé synchronisé.
public class VisiteSansMeubleException : ErreurMetierException
{
    public Guid VisiteIDProvisoire { get; }

    public VisiteSansMeubleException(string message, Guid visiteIDProvisoire, string detailTechnique = null) : base(message, detailTechnique)
    {
        VisiteIDProvisoire = visiteIDProvisoire;
    }
}
