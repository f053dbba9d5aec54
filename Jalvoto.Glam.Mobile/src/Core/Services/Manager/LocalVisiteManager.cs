/*
 * Implements IVisiteManager against files on the device instead of the server. Each visit is
 * serialized by OfflineSerialization under its VisiteIDProvisoire. Reads load the whole stored set
 * through GetListeOffLineVisite and filter it in memory. Enregistrer assigns the provisional id
 * and extraction fields on first save, and the lookups here match visits through provisional or
 * reference ids. Results come back as already-completed tasks, and list queries map each visit
 * through ToListDTO. Extraction, synchronization, numbering, final-version, reclassing and
 * duplication throw NotImplementedException.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Omu.ValueInjecter;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager;

/// <summary>
/// Offline counterpart of ApiVisiteManager: visits are read from and written to the device store
/// (OfflineSerialization, folder "Visite"), each under its VisiteIDProvisoire. Operations that
/// only the server can do throw, as in LocalMeubleManager and LocalContactManager.
/// </summary>
internal class LocalVisiteManager : BaseManager, IVisiteManager
{
    public Task<Visite> Enregistrer(Visite oVisite)
    {
        // Stamped on every save, new or not. The user name is read from the current session
        // without a null check, so a logged-in session is a precondition of saving.
        oVisite.VisiDateMAJ = DateTime.Now;
        oVisite.VisiMAJUtilisateur = ApplicationViewModel.Instance.Session.User.UtilNom;

        // An empty provisional id marks a visit never saved on the device. It gets a new id and is
        // flagged as extracted today by the current user.
        if (oVisite.VisiteIDProvisoire == Guid.Empty)
        {
            oVisite.VisiteIDProvisoire = GuidExtensions.NewGuid();
            oVisite.VisiExtraction = true;
            oVisite.VisiExtractionDate = DateTime.Today;
            oVisite.VisiExtractionUtilisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID;
        }

        // The store writes the declared type, so a VisiteMoteur is written as the Visite it extends.
        Visite aEcrire = oVisite.GetType() == typeof(Visite) ? oVisite : (Visite)new Visite().InjectFrom(oVisite);
        // The file key is the provisional id, the same key DoDeleteLocal uses to remove the file.
        OfflineSerialization.Serialize(oVisite.VisiteIDProvisoire, aEcrire);
        // The flag is set only after the write, so it is part of what this call stored only if it
        // was already true.
        oVisite.ExisteOffline = true;
        return Task.FromResult(oVisite);
    }

    public Task<Visite> GetVisite(Guid VisiteId)
    {
        // Loads every stored visit and returns the first one with this provisional id, or null
        // when none matches. The server VisiteID is not compared.
        return Task.FromResult(GetListeOffLineVisite().FirstOrDefault(x => x.VisiteIDProvisoire == VisiteId));
    }

    /// <summary>
    /// The reference visit and every version that points to it.
    /// </summary>
    public Task<List<Visite>> GetVersions(Meuble oMeuble, Guid visiteReferenceID)
    {
        // A visit matches if it is the reference itself, or if it names the reference as its own
        // by either provisional or server id.
        return Task.FromResult(GetListeOffLineVisite().Where(x => x.VisiteIDProvisoire == visiteReferenceID
                                                                || x.VisiteReferenceIDProvisoire == visiteReferenceID
                                                                || x.VisiteReferenceID == visiteReferenceID).ToList());
    }

    /// <summary>
    /// The visits of a rental stored on the device, found by the rental's provisional id.
    /// </summary>
    public Task<List<Visite>> GetListVisiteAvecMeuble(Guid MeubleID)
    {
        // Filtering by rental is done inside the GetListeOffLineVisite overload. Full Visite
        // objects are returned, unlike the interface version below.
        return Task.FromResult(GetListeOffLineVisite(MeubleID));
    }

    /// <summary>
    /// Explicit interface implementation: callers going through IVisiteManager get list rows for
    /// the same MeubleID, while callers holding the class get whole visits.
    /// </summary>
    Task<List<VisiteListDTO>> IVisiteManager.GetListVisiteAvecMeuble(Guid MeubleID)
    {
        return Task.FromResult(GetListeOffLineVisite(MeubleID).Select(ToListDTO).ToList());
    }

    public Task<List<VisiteListDTO>> GetListVisiteProprietaireOuMandataire(Guid ProprietaireID, Guid MandataireId)
    {
        // Selects the device's rentals owned or mandated by the given contact, matched on the
        // server id or the provisional id. An empty Guid switches off its side of the test, so two
        // empty ids match nothing. For example, ProprietaireID = P with MandataireId empty keeps
        // the rentals whose ProprietaireID or ProprietaireIDProvisoire is P.
        var meubles = GetListeOffLineMeuble()
            .Where(m => (ProprietaireID != Guid.Empty && (m.ProprietaireID == ProprietaireID || m.ProprietaireIDProvisoire == ProprietaireID))
                     || (MandataireId != Guid.Empty && (m.MandataireID == MandataireId || m.MandataireIDProvisoire == MandataireId)))
            .Select(m => m.MeubleIDProvisoire)
            .ToList();
        // Visits are joined to those rentals on MeubleIDProvisoire only.
        return Task.FromResult(GetListeOffLineVisite().Where(x => meubles.Contains(x.MeubleIDProvisoire)).Select(ToListDTO).ToList());
    }

    /// <summary>
    /// Every visit stored on the device; as in LocalMeubleManager.GetList the criteria are not applied.
    /// </summary>
    public Task<List<VisiteListDTO>> Rechercher(CriteresVisite critere)
    {
        return Task.FromResult(GetListeOffLineVisite().Select(ToListDTO).ToList());
    }

    /// <summary>
    /// Deletes the visit and the versions that refer to it.
    /// </summary>
    public Task<eErreurSuppression> Supprimer(Visite oVisite)
    {
        // Versions are collected by VisiteReferenceIDProvisoire alone, a narrower match than the
        // one GetVersions uses.
        oVisite.Versions = GetListeOffLineVisite().Where(x => x.VisiteReferenceIDProvisoire == oVisite.VisiteIDProvisoire).ToList();
        // Reports erNONE in every case; nothing here checks whether the files existed.
        DoDeleteLocal(oVisite);
        return Task.FromResult(eErreurSuppression.erNONE);
    }

    /// <summary>
    /// A null Versions removes only the visit's own file. Supprimer fills Versions before calling
    /// this; other callers delete whatever versions the object already holds.
    /// </summary>
    public void DoDeleteLocal(Visite oVisite, bool entiteSeule = false)
    {
        if (oVisite.Versions != null)
        {
            foreach (var oVisiteVer in oVisite.Versions)
            {
                OfflineSerialization.DeleteFile(oVisiteVer.VisiteIDProvisoire, oVisiteVer);
            }
        }

        OfflineSerialization.DeleteFile(oVisite.VisiteIDProvisoire, oVisite);
    }

    public Task Extract(Guid VisiteId, Guid UtilisateurID)
    {
        throw new NotImplementedException("LocalVisiteManager : Extract");
    }

    public Task CancelExtract(Visite Visite)
    {
        throw new NotImplementedException("LocalVisiteManager : CancelExtract");
    }

    public Task<Visite> Synchronize(Visite oVisite)
    {
        throw new NotImplementedException("LocalVisiteManager : Synchronize");
    }

    public Task<Visite> GenererNumeroDossier(Guid visiteId)
    {
        throw new NotImplementedException("LocalVisiteManager : GenererNumeroDossier");
    }

    public Task<Visite> PasserVersionFinale(Guid visiteId)
    {
        throw new NotImplementedException("LocalVisiteManager : PasserVersionFinale");
    }

    public Task<Visite> AnnulerVersionFinale(Guid visiteId)
    {
        throw new NotImplementedException("LocalVisiteManager : AnnulerVersionFinale");
    }

    public Task<Visite> Reclasser(Guid visiteId, eGrilleVisite grilleVisite)
    {
        throw new NotImplementedException("LocalVisiteManager : Reclasser");
    }

    public Task<Visite> Dupliquer(Guid visiteId, Guid meubleId)
    {
        throw new NotImplementedException("LocalVisiteManager : Dupliquer");
    }

    /// <summary>
    /// List row of a stored visit, built as ApiVisiteManager builds the rows of the visits held offline.
    /// </summary>
    private static VisiteListDTO ToListDTO(Visite VisiteOff)
    {
        return new VisiteListDTO()
        {
            VisiteID = VisiteOff.VisiteID,
            MeubleID = VisiteOff.MeubleID,
            UtilisateurID = VisiteOff.UtilisateurID,
            ProprietaireID = VisiteOff.Meuble?.ProprietaireID,
            MandataireID = VisiteOff.Meuble?.MandataireID,
            DenominationCommerciale = VisiteOff.Meuble?.MeubAdresse1,
            Adresse = VisiteOff.Meuble?.MeubAdresse2 + " " + VisiteOff.Meuble?.MeubAdresse3,
            ProprietaireRaisonSociale = VisiteOff.Meuble?.Proprietaire?.ContRaisonSociale,
            ProprietaireNom = VisiteOff.Meuble?.Proprietaire?.ContNom,
            ProprietairePrenom = VisiteOff.Meuble?.Proprietaire?.ContPrenom,
            MandataireRaisonSociale = VisiteOff.Meuble?.Mandataire?.ContRaisonSociale,
            CodePostal = VisiteOff.Meuble?.MeubCodePostal,
            Commune = VisiteOff.Meuble?.Commune?.CommNom,
            VisiClassementDemande = VisiteOff.VisiClassementDemande,
            VisiClassement = VisiteOff.VisiClassement,
            VisiDate = VisiteOff.VisiDate,
            VisiVersion = VisiteOff.VisiVersion,
            VisiVersionFinale = VisiteOff.VisiVersionFinale,
            VisiStatut = VisiteOff.VisiStatut,
            VisiDateEdition = VisiteOff.VisiDateEmissionDoc,
            VisiteReferenceID = VisiteOff.VisiteReferenceID,
            VisiteReferenceIDProvisoire = VisiteOff.VisiteReferenceIDProvisoire,
            ExisteOffline = true,
            VisiExtraction = VisiteOff.VisiExtraction,
            VisiteIDProvisoire = VisiteOff.VisiteIDProvisoire,
            VisiExtractionDate = VisiteOff.VisiExtractionDate,
            VisiExtractionUtilisateurID = VisiteOff.VisiExtractionUtilisateurID,
            VisiGrille = VisiteOff.VisiGrille
        };
    }
}
