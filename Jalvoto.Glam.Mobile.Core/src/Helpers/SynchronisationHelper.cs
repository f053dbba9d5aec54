/*
 * Pushes locally stored off-line contacts, meubles and visites to the server and cascades along
 * their links. InitialiserEtSynchroniser loads the three off-line lists into static fields that
 * every other method reads and tags, so it must run before Synchroniser. Sending a contact pulls
 * in its unsent meubles. Sending a meuble writes its server id into waiting visites, sends them,
 * then tries its owner or mandataire contact. Sending a visite retries its meuble once no visite
 * of that meuble remains unsent. SynchroniseOK flags on the in-memory copies filter what each
 * cascade picks up next.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using MvvmCross.IoC;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Helpers
{
    public static class SynchronisationHelper
    {
        /// <summary>
        /// Entries are tagged in place rather than removed, so the lists keep their size for the
        /// whole run.
        /// </summary>
        private static List<Visite> ListeVisiteOffLine;
        private static List<Meuble> ListeMeubleOffLine;
        private static List<Contact> ListeContactOffLine;

        public static async Task InitialiserEtSynchroniser(eTypeSynchro typeSynchro, Guid Id)
        {
            // Récupérer les visites off-line
            LocalVisiteManager vManager = new LocalVisiteManager();
            ListeVisiteOffLine = vManager.GetListeOffLineVisite(null);

            // Récupérer les meubles off-line
            LocalMeubleManager lvManager = new LocalMeubleManager();
            ListeMeubleOffLine = lvManager.GetListeOffLineMeuble();

            LocalContactManager lcManager = new LocalContactManager();
            ListeContactOffLine = lcManager.GetListeOffLineContact();

            await Synchroniser(typeSynchro, Id);
        }

        /// <summary>
        /// Sends the meuble first. It then copies the returned server id into both id fields of
        /// each off-line visite that referenced the provisional id, on the visite and on its nested
        /// Meuble, and saves each visite locally. If the meuble is not in the off-line list,
        /// nothing changes.
        /// </summary>
        private static async Task UpdateMeubleId(Guid MeubleIdProvisoire)
        {
            LocalVisiteManager vManager= new LocalVisiteManager();
            Meuble Meuble = await SynchroniserMeuble(MeubleIdProvisoire);
            if(Meuble != null)
            {
                List<Visite> visites = ListeVisiteOffLine.Where(x => x.MeubleIDProvisoire == MeubleIdProvisoire).ToList();
                foreach(Visite visite in visites)
                {
                    visite.MeubleID = Meuble.MeubleID;
                    visite.MeubleIDProvisoire = Meuble.MeubleID;
                    visite.Meuble.MeubleID = Meuble.MeubleID;
                    visite.Meuble.MeubleIDProvisoire = Meuble.MeubleID;

                    await vManager.Enregistrer(visite);
                }
            }
        }

        private static async Task<Visite> SynchroniserVisite(Guid VisiteId)
        {
            // Only main visites qualify. A visite with a VisiteReferenceID is a version of another
            // visite and travels inside that visite's Versions list.
            Visite aSynchroniser = ListeVisiteOffLine.FirstOrDefault(x => x.VisiteIDProvisoire == VisiteId && (x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty));
            // A nested MeubleID of Guid.Empty means the meuble has no server id yet, so the meuble
            // is pushed first and the visite is looked up again.
            if (aSynchroniser != null && aSynchroniser.Meuble.MeubleID == Guid.Empty) 
            {
                await UpdateMeubleId(aSynchroniser.MeubleIDProvisoire);
                aSynchroniser = ListeVisiteOffLine.FirstOrDefault(x => x.VisiteIDProvisoire == VisiteId && (x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty));
            }
                


            if (aSynchroniser != null)
            {
                // Versions are collected by their provisional reference id and sent in the same
                // Synchronize call as their main visite.
                aSynchroniser.Versions = ListeVisiteOffLine.Where(x => x.VisiteReferenceIDProvisoire == VisiteId).ToList();

                ApiVisiteManager visiteManager = new ApiVisiteManager();

                await visiteManager.Synchronize(aSynchroniser);

                // The local copy is deleted only after Synchronize returns. If Synchronize throws,
                // the local data and the flags stay as they were.
                visiteManager.DoDeleteLocal(aSynchroniser, true);

                TagVisiteAsSynchro(VisiteId);

                return aSynchroniser;
            }

            return null;
        }

        private static void TagVisiteAsSynchro(Guid VisiteId)
        {
            // Tags the main visite together with all of its versions.
            ListeVisiteOffLine.Where(x => x.VisiteIDProvisoire == VisiteId || x.VisiteReferenceIDProvisoire == VisiteId).ForEach(x => x.SynchroniseOK = true);
        }

        private static async Task<Meuble> SynchroniserMeuble(Guid MeubleId)
        {
            // Matched only by provisional id. Unlike SynchroniserContact, this does not check
            // SynchroniseOK.
            Meuble aSynchroniser = ListeMeubleOffLine.FirstOrDefault(x => x.MeubleIDProvisoire == MeubleId);

            if (aSynchroniser != null)
            {
                ApiMeubleManager meubleManager = new ApiMeubleManager();
                Meuble meubleSynchronise = await meubleManager.Synchronize(aSynchroniser);

                meubleManager.DoDeleteLocal(aSynchroniser, true);

                TagMeubleAsSynchro(MeubleId);

                // Returns the server's copy, whose MeubleID is the value that callers write into
                // visites.
                return meubleSynchronise;
            }

            return null;
        }

        private static void TagMeubleAsSynchro(Guid MeubleId)
        {
            ListeMeubleOffLine.Where(x => x.MeubleIDProvisoire == MeubleId).ForEach(x => x.SynchroniseOK = true);
        }

        private static async Task<Contact> SynchroniserContact(Guid ContactId)
        {
            // Matched on ContactID and skipped if already tagged. This stops a contact from being
            // sent again when a meuble cascades back to it.
            Contact aSynchroniser = ListeContactOffLine.FirstOrDefault(x => x.ContactID == ContactId && !x.SynchroniseOK);

            if (aSynchroniser != null)
            {
                ApiContactManager contactManager = new ApiContactManager();

                await contactManager.Synchronize(aSynchroniser);

                contactManager.DoDeleteLocal(aSynchroniser, true);

                TagContactAsSynchro(ContactId);

                return aSynchroniser;
            }

            return null;
        }

        private static void TagContactAsSynchro(Guid ContactId)
        {
            ListeContactOffLine.Where(x => x.ContactID == ContactId).ForEach(x => x.SynchroniseOK = true);
        }

        private static async Task Synchroniser(eTypeSynchro typeSynchro, Guid Id)
        {
            switch(typeSynchro)
            {
                case eTypeSynchro.Contact:

                    Contact contactPourMeubleOuVisite = await SynchroniserContact(Id);
                    if (contactPourMeubleOuVisite != null)
                    {
                        // Tous les meubles de ce contact à synchroniser
                        IEnumerable<Meuble> meublesAvecContact = ListeMeubleOffLine.Where(m => (m.ProprietaireIDProvisoire == Id || m.MandataireIDProvisoire == Id) && !m.SynchroniseOK);
                        // The query is not materialised, so its filter runs as the loop advances.
                        // A meuble tagged by an earlier iteration's cascade is therefore skipped.
                        foreach (Meuble meuble in meublesAvecContact)
                        {
                            await Synchroniser(eTypeSynchro.Meuble, meuble.MeubleIDProvisoire);
                        }

                    }

                    break;
                case eTypeSynchro.Meuble:

                    Meuble meube = await SynchroniserMeuble(Id);
                    if (meube != null)
                    {
                        LocalVisiteManager vManager = new LocalVisiteManager();
                        // ToList fixes the matches before the loop rewrites MeubleIDProvisoire,
                        // the very field the filter tests.
                        foreach (Visite visite in ListeVisiteOffLine.Where(x => x.MeubleIDProvisoire == Id && !x.SynchroniseOK).ToList())
                        {
                            visite.MeubleID = meube.MeubleID;
                            visite.MeubleIDProvisoire = meube.MeubleID;
                            visite.Meuble.MeubleID = meube.MeubleID;
                            visite.Meuble.MeubleIDProvisoire = meube.MeubleID;
                            await vManager.Enregistrer(visite);
                        }

                        // Toutes les visites de ce meuble à synchroniser
                        IEnumerable<Visite> visitesAvecMeuble = ListeVisiteOffLine.Where(x => x.MeubleID == meube.MeubleID && (x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty) && !x.SynchroniseOK).ToList();
                        // Matched by the server MeubleID just written above, so only main visites
                        // rewritten for this meuble are pushed, and their versions follow inside
                        // them.
                        foreach (Visite visite in visitesAvecMeuble)
                        {
                            await Synchroniser(eTypeSynchro.Visite, visite.VisiteIDProvisoire);
                        }

                        // On en profite pour essayer de synchroniser le propriétaire ou le mandataire
                        Guid contactId = meube.ProprietaireIDProvisoire != Guid.Empty ? meube.ProprietaireIDProvisoire : meube.MandataireIDProvisoire;
                        // If ProprietaireIDProvisoire is Guid.Empty, the mandataire id is used
                        // instead. The contact is pushed only when no unsent meuble still names
                        // it. The meuble just sent is already tagged, so it does not block this.
                        if (!ListeMeubleOffLine.Where(m => (m.ProprietaireIDProvisoire == contactId || m.MandataireIDProvisoire == contactId) && !m.SynchroniseOK).Any()) // Plus de meubles à synchroniser pour ce contact
                        {
                            await Synchroniser(eTypeSynchro.Contact, contactId);
                        }
                    }
                    break;
                case eTypeSynchro.Visite:

                    Visite visitePrincipale = await SynchroniserVisite(Id);
                    // Compares MeubleID with the nested meuble's MeubleIDProvisoire, which the
                    // Meuble case or UpdateMeubleId set to the server id. This checks for unsent
                    // visites remaining on that meuble.
                    if (visitePrincipale != null && !ListeVisiteOffLine.Any(x => x.MeubleID == visitePrincipale.Meuble.MeubleIDProvisoire && !x.SynchroniseOK)) // Toutes les visites pour ce meuble sont sycnhronisées
                    {
                        await Synchroniser(eTypeSynchro.Meuble, visitePrincipale.Meuble.MeubleIDProvisoire);
                    }

                    break;
            }
        }
    }
}
