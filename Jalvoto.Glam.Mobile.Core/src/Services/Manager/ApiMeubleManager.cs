/*
 * Manages meubles through the REST API with the same offline merge as contacts: search results are
 * combined with meubles stored on the device by GetListeOffLineMeuble, paired on
 * MeubleIDProvisoire. Extract saves a meuble offline and then extracts each of its visits through
 * ApiVisiteManager. ApiContactManager calls Extract and CancelExtract for each linked meuble.
 * CancelExtract cancels on the server, releases the locally stored visits and then deletes the
 * meuble's offline file.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    /// <summary>
    /// Gestion des meubles via l'api rest
    /// </summary>
    internal class ApiMeubleManager : BaseManager, IMeubleManager
    {
        /// <summary>
        /// retourne la liste des meubles correspondants aux critéres
        /// </summary>
        /// <param name="criteres">Les critéres des meubles</param>
        /// <returns>liste de meubles</returns>
        public async Task<List<MeubleListDTO>> GetList(CriteresMeuble criteres)
        {
            // Unlike the contact search, this always overwrites any OrganismeID in the criteria
            // with the session organism.
            criteres.OrganismeID = Mobile.Core.ViewModels.ApplicationViewModel.Instance.Session.OrganismeID;

            // Count only fills the merge method's ref parameter; the caller receives just the
            // list.
            int Count = 0;
            var ret = await new ApiMeubleService().RechercherMeuble(criteres);

            ret = IdentifierEtConserverDonneesExtraite(ret, criteres.CritereExtrait, ref Count);

            return ret;
        }

        /// <summary>
        /// Permet d'identifier les meubles offline et de les ajouter à la liste
        /// </summary>
        /// <param name="critereExtraction">Le critére d'extraction de la recherche afin de savoir si il faut retourné en fonction</param>
        private List<MeubleListDTO> IdentifierEtConserverDonneesExtraite(List<MeubleListDTO> ListMeuble, bool? critereExtraction, ref int Count)
        
        {
            // Null or true for CritereExtrait gives extrait = true. With false, extracted server
            // entries are removed without replacement and offline-only meubles are not added.
            bool extrait = !critereExtraction.HasValue || critereExtraction.Value == true;

            //Identification des données
            var listOff = GetListeOffLineMeuble();

            foreach (var moff in listOff)
            {
                // The offline Meuble is flattened by hand. DenominationCommerciale comes from
                // MeubAdresse1, and Adresse joins MeubAdresse2 and MeubAdresse3 with a space; null
                // parts become empty, so null and "B" give " B". Contact and commune names are
                // null when those objects are missing.
                MeubleListDTO offdto = new MeubleListDTO()
                {
                    MeubleID = moff.MeubleID,
                    ProprietaireID = moff.ProprietaireID,
                    MandataireID = moff.MandataireID,
                    DenominationCommerciale = moff.MeubAdresse1,
                    Adresse = moff.MeubAdresse2 + " " + moff.MeubAdresse3,
                    ProprietaireRaisonSociale = moff.Proprietaire?.ContRaisonSociale,
                    ProprietaireNom = moff.Proprietaire?.ContNom,
                    ProprietairePrenom = moff.Proprietaire?.ContPrenom,
                    MandataireRaisonSociale = moff.Mandataire?.ContRaisonSociale,
                    CodePostal = moff.MeubCodePostal,
                    Commune = moff.Commune?.CommNom,
                    ClassementEnCours = moff.MeubClassementEnCours,
                    MeubleIDProvisoire = moff.MeubleIDProvisoire,
                    MeubExtraction = moff.MeubExtraction,
                    MeubExtractionUtilisateurID = moff.MeubExtractionUtilisateurID,
                    MeubExtractionDate = moff.MeubExtractionDate
                };

                // ExisteOffline marks the entries built from device storage.
                offdto.ExisteOffline = true;

                var c = ListMeuble.FirstOrDefault(_c => _c.MeubleIDProvisoire == moff.MeubleIDProvisoire);
                
                if (c != null)
                {
                    // Only a server entry flagged MeubExtraction is replaced. Otherwise the server
                    // row is kept and the offline copy is dropped.
                    if (c.MeubExtraction.GetValueOrDefault())
                    {
                        //Remplacement de la donnée à l'identique
                        int index = ListMeuble.IndexOf(c);
                        ListMeuble.Remove(c);
                        if (extrait)
                        {
                            // The test runs after the removal. With three entries and the match at
                            // index 1, Count is 2 and 1 < 1 fails, so the copy is appended. With
                            // the match at index 0, it is reinserted in place.
                            if (index < ListMeuble.Count - 1)
                                ListMeuble.Insert(index, offdto);
                            else
                                ListMeuble.Add(offdto);
                        }
                    }
                }
                else if (extrait)
                {
                    //Ajout des données hors ligne
                    Count++;
                    ListMeuble.Add(offdto);
                }
            }

            return ListMeuble;
        }

        /// <summary>Enregistre un meuble</summary>
        /// <param name="oMeuble">Meuble à modifier</param>
        /// <returns>Meuble modifié</returns>
        public async Task<Meuble> Enregistrer(Meuble oMeuble)
        {
            // The modification date and user name are stamped on the caller's object. An empty
            // MeubleID marks a creation, the only case where the session organism is assigned. The
            // meuble the server returns replaces the reference.
            oMeuble.MeubDateMAJ = DateTime.Now;
            oMeuble.MeubMAJUtilisateur = Mobile.Core.ViewModels.ApplicationViewModel.Instance.Session.User.UtilNom;
            if (oMeuble.MeubleID == Guid.Empty) //création
                oMeuble.OrganismeID = Mobile.Core.ViewModels.ApplicationViewModel.Instance.Session.OrganismeID;

            oMeuble = await new ApiMeubleService().Enregistrer(oMeuble);

            return oMeuble;
        }

        /// <summary>Supprime un meuble</summary>
        /// <param name="oMeuble">Meuble à supprimer</param>
        /// <returns>Meuble supprimé</returns>
        public async Task<eErreurSuppression> Supprimer(Meuble oMeuble)
        {
            var crit = new CriteresMeubleSuppression()
            {
                MeubleId = oMeuble.MeubleID
            };
            return await new ApiMeubleService().Supprimer(crit);
        }

        public async Task<List<Meuble>> GetListAvecContact(Guid ContactId)
        {
            CriteresListeMeubeAvecContact criteres = new CriteresListeMeubeAvecContact()
            {
                ContactId = ContactId,
            };

            // The contact ID is wrapped in a CriteresListeMeubeAvecContact for the service.
            return await new ApiMeubleService().GetListAvecContact(criteres);
        }

        /// <summary>Retourne un meuble avec une adaptation pour la mobilité</summary>
        /// <param name="meubleID">Id du Meuble</param>
        /// <returns>Un meuble</returns>
        public async Task<Meuble> GetMeuble(Guid meubleID)
        {
            // UriCombine appends the meuble ID to the route as a path segment.
            var meuble = await ApplicationViewModel.Instance.APIClient.GetAsync<Meuble>(ExtensionGlam.UriCombine("/api/Meuble/GetMeuble", meubleID.ToString()));

            // Proprietaire and Mandataire get ContactIDProvisoire set to their ContactID, the same
            // rule ApiContactManager.Enregistrer applies, so they pair with offline contacts by
            // provisional ID.
            if (meuble.Proprietaire != null)
            {
                meuble.Proprietaire.ContactIDProvisoire = meuble.Proprietaire.ContactID;
            }

            if (meuble.Mandataire != null)
            {
                meuble.Mandataire.ContactIDProvisoire = meuble.Mandataire.ContactID;

            }
            return meuble;
        }

        /// <summary>Demmande l'extraction des données concernant un meuble.</summary>
        /// <param name="MeubleID">ID du meuble a extraire.</param>
        public async Task Extract(Guid MeubleID, Guid UtilisateurID, bool entiteSeule)
        {
            CriteresMeubleExtraction criteres = new CriteresMeubleExtraction()
            {
                MeubleId = MeubleID,
                UtilisateurID = UtilisateurID,
                entiteSeule = entiteSeule
            };

            var meuble = await new ApiMeubleService().Extract(criteres);

            // The offline file is keyed by MeubleIDProvisoire and is written before any visit is
            // extracted.
            OfflineSerialization.Serialize(meuble.MeubleIDProvisoire, meuble);

            if (meuble.Visite != null)
            {
                //Visites
                foreach (var visite in meuble.Visite.ToList())
                {
                    // Visits are extracted one at a time over a snapshot of the list. entiteSeule
                    // is not passed to ApiVisiteManager.Extract.
                    await new ApiVisiteManager().Extract(visite.VisiteID, UtilisateurID);
                }
            }
        }

        public void DoDeleteLocal(Meuble oMeuble, bool entiteSeule = false)
        {
            // Visits are released only when entiteSeule is false and the meuble has a Visite list.
            // The offline file is deleted in every case.
            if (!entiteSeule && oMeuble.Visite != null)
            {
                foreach (var v in oMeuble.Visite)
                {
                    (new ApiVisiteManager()).CancelExtract(v);
                }
            }

            OfflineSerialization.DeleteFile(oMeuble.MeubleIDProvisoire, oMeuble);
        }

        /// <summary>Synchronise  un meuble</summary>
        /// <param name="meuble">Le meuble à enregistrer</param>
        /// <returns>Le meuble enregistré</returns>
        public async Task<Meuble> Synchronize(Meuble oMeuble)
        {
            // The meuble is sent with the session user's ID as the extracting user.
            CriteresMeubleSynchro criteres = new CriteresMeubleSynchro()
            {
                Meuble = oMeuble,
                extractionUtisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID,
            };

            //synchro du meuble.
            return await new ApiMeubleService().Synchronize(criteres);
        }
        
        public async Task CancelExtract(Meuble oMeuble, bool entiteSeule)
        {
            CriteresMeubleExtraction criteres = new CriteresMeubleExtraction()
            {
                MeubleId = oMeuble.MeubleID,
                entiteSeule = entiteSeule,
            };

            // Server cancellation comes first; if it throws, no local data is removed.
            await new ApiMeubleService().CancelExtract(criteres);

            var meuble = oMeuble;

            // Visits are reloaded from local storage by server property ID and those stored on the
            // device are released, each awaited, before the property file is removed.
            var visites = await new LocalVisiteManager().GetListVisiteAvecMeuble(oMeuble.MeubleID);
            meuble.Visite = visites;

            if (!entiteSeule)
                foreach (var v in visites)
                    await new ApiVisiteManager().CancelExtract(v);

            // Passing true keeps DoDeleteLocal from releasing the visits a second time, since they
            // were handled just above. Only the meuble's file is removed.
            DoDeleteLocal(oMeuble, true);

        }

        /// <summary>
        /// Retourne la liste des meubles avec visites pour un contact
        /// </summary>
        /// <param name="contactIDProprietaire"></param>
        /// <param name="contactIDMandataire"></param>
        /// <returns></returns>
        public async Task<List<FactureMeubleDto>> GetListAvecVisitesPourContact(Guid contactIDProprietaire, Guid contactIDMandataire)
        {
            return await new ApiMeubleService().GetListAvecVisitesPourContact(contactIDProprietaire, contactIDMandataire);
        }

    }
}
