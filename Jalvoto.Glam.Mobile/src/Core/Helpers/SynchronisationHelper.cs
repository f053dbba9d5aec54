/*
 * Pushes records created offline to the server in dependency order: contacts, then the meublés
 * they are linked to, then the visits of those meublés. InitialiserEtSynchroniser must run first,
 * since it loads the three offline lists into static fields. Every other method reads and mutates
 * those lists, marking items SynchroniseOK as they are sent. Synchroniser recurses across the
 * three kinds: a synced contact triggers its pending meublés, a meublé its pending top-level
 * visits, and finishing the last pending item of a group climbs back to its parent.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Syncfusion.Maui.Data;

namespace Jalvoto.Glam.Mobile.Core.Helpers;

public static class SynchronisationHelper
{   
    /// <summary>
    /// Snapshots shared by every call within one run and reloaded from the local managers at the
    /// start of each run.
    /// </summary>
    static List<Visite> ListeVisiteOffLine;
    static List<Meuble> ListeMeubleOffLine;
    static List<Contact> ListeContactOffLine;
    
    public static async Task InitialiserEtSynchroniser(eTypeSynchro typeSynchro,Guid Id)
    {
        ListeVisiteOffLine = new LocalVisiteManager().GetListeOffLineVisite();
        ListeMeubleOffLine=new LocalMeubleManager().GetListeOffLineMeuble();
        ListeContactOffLine = new LocalContactManager().GetListeOffLineContact();
        await Synchroniser(typeSynchro, Id);
    }
    

    private async static Task UpdateMeubleId(Guid MeubleIdProvisoire,Visite visiteOrigine)
    {
        LocalVisiteManager localVisiteManager = new LocalVisiteManager();
        // SynchroniserMeuble returns null when the provisional id is not in the offline list or
        // the server returns no meublé; either way the visit is reported as orphaned, with the ids
        // needed to reattach it.
        var Meuble = await SynchroniserMeuble(MeubleIdProvisoire);
        if (Meuble == null)
        {
            throw new VisiteOrphelineException(
                "Synchronisation impossible, " + DecrireVisite(visiteOrigine)
                + " n'est rattachée à aucun meublé synchronisé. Le meublé correspondant est introuvable sur ce poste : rattachez la visite à un meublé pour la synchroniser.",
                visiteOrigine.VisiteIDProvisoire,
                MeubleIdProvisoire,
                visiteOrigine.Meuble?.ProprietaireID,
                visiteOrigine.Meuble?.MandataireID,
                visiteOrigine.Meuble?.InfoMeuble,
                $"Meublé {MeubleIdProvisoire} introuvable en local pour la visite {visiteOrigine.VisiteIDProvisoire}.");
        }
        // Every offline visit sharing the provisional meublé id gets the server id in both
        // MeubleID and MeubleIDProvisoire and is saved locally; afterwards MeubleIDProvisoire no
        // longer holds the provisional value.
        List<Visite> LstVisites = ListeVisiteOffLine.Where(x => x.MeubleIDProvisoire == MeubleIdProvisoire).ToList();
        foreach (var visite in LstVisites)
        {
            visite.MeubleID = Meuble.MeubleID;
            visite.MeubleIDProvisoire = Meuble.MeubleID;
            if (visite.Meuble != null)
            {
                visite.Meuble.MeubleID = Meuble.MeubleID;
                visite.Meuble.MeubleIDProvisoire = Meuble.MeubleID;
            }
            await localVisiteManager.Enregistrer(visite);
        }
    }
    
    private async static Task<Visite> SynchroniserVisite(Guid VisiteId)
    {
        // Only top-level visits qualify; visits referencing another one travel with it through
        // Versions.
        Visite visite = ListeVisiteOffLine.FirstOrDefault(x => x.VisiteIDProvisoire == VisiteId && (x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty));
        if(visite == null)
            return null;


        if (visite.MeubleID == Guid.Empty)
        {
            await UpdateMeubleId(visite.MeubleIDProvisoire, visite);
            visite = ListeVisiteOffLine.FirstOrDefault(x => x.VisiteIDProvisoire == VisiteId && (x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty));
        }
        if (visite != null)
        {
            if (visite.MeubleID == Guid.Empty)
            {
                throw new VisiteSansMeubleException(
                    "Synchronisation impossible, " + DecrireVisite(visite)
                    + " n'est rattachée à aucun meublé synchronisé. Le meublé doit être synchronisé avant la visite.",
                    VisiteId,
                    $"MeubleID vide sur la visite {VisiteId}, meublé provisoire {visite.MeubleIDProvisoire}.");
            }
            // Versions are the offline visits whose VisiteReferenceIDProvisoire points at this
            // visit. They are sent in the same Synchronize call and marked synced with it by
            // TagVisiteAsSynchro.
            visite.Versions = ListeVisiteOffLine.Where(x=>x.VisiteReferenceIDProvisoire == VisiteId).ToList();
            ApiVisiteManager ApiVisitemanager = new ApiVisiteManager();
            await ApiVisitemanager.Synchronize(visite);
            // The local copy is deleted only after Synchronize returns; if Synchronize throws, the
            // visit stays local and untagged.
            ApiVisitemanager.DoDeleteLocal(visite,true);
            TagVisiteAsSynchro(VisiteId);
            return visite;
        }
        return null;
    }
    private static void TagVisiteAsSynchro(Guid VisiteId)
    {
        ListeVisiteOffLine.Where(x=>x.VisiteIDProvisoire == VisiteId || x.VisiteReferenceIDProvisoire == VisiteId).ForEach(x =>
        {
            x.SynchroniseOK = true;
        });
    }

    private async static Task<Meuble> SynchroniserMeuble(Guid MeubleId)
    {
        var meubleTmp = ListeMeubleOffLine.FirstOrDefault(x => x.MeubleIDProvisoire == MeubleId);
        if(meubleTmp != null)
        {
            // An already synced meublé returns the local object, whose MeubleID was set from the
            // server result on its first pass.
            if(meubleTmp.SynchroniseOK)
                return meubleTmp;
            
            ApiMeubleManager ApiMeubleManager = new ApiMeubleManager();
            var Meuble = await ApiMeubleManager.Synchronize(meubleTmp);
            // Tagged even when the server returns null, so a later call returns the local object
            // rather than retrying.
            ApiMeubleManager.DoDeleteLocal(meubleTmp,true);
            TagMeubleAsSynchro(MeubleId);
            if (Meuble != null){
                meubleTmp.MeubleID = Meuble.MeubleID;
            }
            return Meuble;
        }
        return null;
    }
    private static void TagMeubleAsSynchro(Guid MeubleId)
    {
        ListeMeubleOffLine.Where(x=>x.MeubleIDProvisoire == MeubleId).ForEach(x =>
        {
            x.SynchroniseOK = true;
        });
    }
    private async static Task<Contact> SynchroniserContact(Guid ContactId)
    {
        var Contact = ListeContactOffLine.FirstOrDefault(x => x.ContactIDProvisoire == ContactId);
        if(Contact != null)
        {
            // Returning null for an already synced contact ends the contact branch of
            // Synchroniser, which follows up only on a fresh sync.
            if(Contact.SynchroniseOK)
                return null;
            ApiContactManager ApiContactManager = new ApiContactManager();
            await ApiContactManager.Synchronize(Contact);
            ApiContactManager.DoDeleteLocal(Contact,true);
            TagContactAsSynchro(ContactId);
            return Contact;
        }
        return null;
    }
    private static void TagContactAsSynchro(Guid ContactId)
    {
        ListeContactOffLine.Where(x => x.ContactIDProvisoire == ContactId).ForEach(x =>
        {
            x.SynchroniseOK = true;
        });
    }

    // Libellé humain d'une visite pour les messages destinés à l'utilisateur
    static string DecrireVisite(Visite visite)
    {
        // Gives "la visite" or "la visite du dd/MM/yyyy", then appends " de " and the requester's
        // name when one is found.
        string Description = visite?.VisiDate is null ? "la visite" : $"la visite du {visite.VisiDate.Value:dd/MM/yyyy}";
        var Demandeur = NomDemandeur(visite?.Meuble);
        if (!string.IsNullOrWhiteSpace(Demandeur))
            Description += " de " + Demandeur;
        return Description;
    }

    static string NomDemandeur(Meuble meuble)
    {
        // Proprietaire is preferred over Mandataire, and a company name wins over surname and
        // first name. Trim removes the space left when either of those is missing.
        Contact Demandeur = meuble?.Proprietaire ?? meuble?.Mandataire;
        if (Demandeur == null)
            return null;
        if (!string.IsNullOrWhiteSpace(Demandeur.ContRaisonSociale))
            return Demandeur.ContRaisonSociale.Trim();
        return (Demandeur.ContNom + " " + Demandeur.ContPrenom).Trim();
    }

    private async static Task Synchroniser(eTypeSynchro typeSynchro, Guid Id)
    {
        switch (typeSynchro)
        {
            
            case eTypeSynchro.synchroContact:
                if ((await SynchroniserContact(Id))!=null)
                {
                    //SYNCHRO MEUBLE
                    var ListeMeubleTemp = ListeMeubleOffLine.Where(m => (m.ProprietaireIDProvisoire == Id || m.MandataireIDProvisoire == Id) && m.SynchroniseOK == false);
                    // ListeMeubleTemp is a lazy query filtered as the loop advances, so meublés
                    // marked SynchroniseOK by nested calls before they are reached are skipped.
                    foreach(var item in ListeMeubleTemp){
                        await Synchroniser(eTypeSynchro.synchroMeuble, item.MeubleIDProvisoire);
                    }                    
                }
                break;
            case eTypeSynchro.synchroMeuble:
                var meuble = await SynchroniserMeuble(Id);
                if( meuble != null){
                    // ToList snapshots the pending top-level visits before recursing, since nested
                    // calls change SynchroniseOK and MeubleIDProvisoire on these same items.
                    var listeVisites= ListeVisiteOffLine.Where(x=>x.MeubleIDProvisoire == Id && (x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty) && x.SynchroniseOK == false).ToList();
                    foreach(var visite in listeVisites){
                        await Synchroniser(eTypeSynchro.synchroVisite, visite.VisiteIDProvisoire);
                    }
                    // The linked contact is the Proprietaire when its provisional id is set,
                    // otherwise the Mandataire; it is synchronised only once none of its meublés
                    // is still pending.
                    var ContactP = meuble.ProprietaireIDProvisoire != Guid.Empty ? meuble.ProprietaireIDProvisoire : meuble.MandataireIDProvisoire;
                    if (!ListeMeubleOffLine.Where(m => (m.ProprietaireIDProvisoire == ContactP || m.MandataireIDProvisoire == ContactP) && m.SynchroniseOK == false).Any())
                    {
                        await Synchroniser(eTypeSynchro.synchroContact, ContactP);
                    }
                }
                break;
            case eTypeSynchro.synchroVisite:
                var visite2 = await SynchroniserVisite(Id);
                // Climbs back to the meublé only when no visit on the same server MeubleID is
                // still pending.
                if (visite2 != null && !ListeVisiteOffLine.Where(x => x.MeubleID == visite2.MeubleID && x.SynchroniseOK == false).Any())
                {
                    await Synchroniser(eTypeSynchro.synchroMeuble, visite2.MeubleIDProvisoire);
                }
                break;
        }
    }
} 
