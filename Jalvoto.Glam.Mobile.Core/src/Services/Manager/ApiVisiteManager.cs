using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    class ApiVisiteManager : BaseManager, IVisiteManager
    {
        #region IVisiteManager

        /// <summary>
        ///     GetListVisiteAvecMeuble
        /// </summary>
        /// <param name="MeubleID"></param>
        public async Task<List<VisiteListDTO>> GetListVisiteAvecMeuble(Guid MeubleID)
        {
            var critere = new CriteresVisiteAvecMeuble
            {
                MeubleId = MeubleID
            };
            // Returns visits that use the given furnished rental, as listed by the server.
            return await new ApiVisiteService().GetListVisiteAvecMeuble(critere);
        }

        /// <summary>
        ///     GetVersions
        /// </summary>
        /// <param name="oMeuble"></param>
        /// <param name="visiteReferenceID"></param>
        public async Task<List<Visite>> GetVersions(Meuble oMeuble, Guid visiteReferenceID)
        {
            // Versions are looked up by rental and by the reference visit they derive from.
            var critere = new CriteresVisiteVersion { meubleID = oMeuble.MeubleID, visiteReferenceID = visiteReferenceID };
            return await new ApiVisiteService().GetVersions(critere) ; 
            
        }

        #region Enregistrer
        /// <summary>
        /// Enregistrer
        /// </summary>
        /// <param name="oVisite"></param>
        /// <param name="genererNumeroDossier"></param>
        public void Enregistrer(Visite oVisite, bool genererNumeroDossier)
        {
            throw new NotImplementedException("ApiVisiteManager : GetVersions");
        }

        /// <summary>
        ///     EnregistrerCompleted
        /// </summary>
        /// <param name="oVisite"></param>
        // Remplacé par  public async Task<Visite> Enregistrer(Visite oVisite)
        private void EnregistrerCompleted(Visite oVisite)
        {
            throw new NotImplementedException("ApiVisiteManager : EnregistrerCompleted");
        }

        #endregion Enregistrer

        /// <summary>
		///     Supprimer
		/// </summary>
		/// <param name="oVisite"></param>
		public async Task<eErreurSuppression> Supprimer(Visite oVisite)
        {
            var critere = new CriteresVisiteSuppression { VisiteId = oVisite.VisiteID };
            return await new ApiVisiteService().Supprimer(critere);
        }
        
        #region Gestion Mode déconnecté

        /// <summary>
        /// Extraction d'une visite et de ses versions en vue du mode déconnecté
        /// </summary>
        /// <param name="VisiteId"></param>
        /// <param name="UtilisateurID"></param>
        public   async Task Extract(Guid VisiteId, Guid UtilisateurID)
        {
            // Extraction stores every version and then the visit itself on the device, each under
            // its VisiteIDProvisoire, so they can be found offline and merged into searches.
            var critere = new CriteresVisiteExtraction { VisiteId = VisiteId, UtilisateurID = UtilisateurID };
           var result =  await new ApiVisiteService().Extract(critere);
            // A visit with no versions still gets its own file written.
            if (result.Versions != null)
            {
               
                foreach (var oVisiteVersion in result.Versions)
                {
                    OfflineSerialization.Serialize(oVisiteVersion.VisiteIDProvisoire, oVisiteVersion);
                }
               
            }

            OfflineSerialization.Serialize(result.VisiteIDProvisoire, result);

        }


        public void GenererDocumentPieces(DonneesExportPieces oDonneesExportPieces)
        {
            throw new NotImplementedException("ApiVisiteManager : GenererDocumentPieces");
        }

        public void GenererDocumentPiecesCompleted()
        {
            throw new NotImplementedException("ApiVisiteManager : GenererDocumentPiecesCompleted");
        }

        #endregion Gestion Mode déconnecté

        #region Rechercher

        /// <summary>
        /// Rechercher
        /// </summary>
        public async Task<List<VisiteListDTO>> Rechercher(CriteresVisite critere)
        {
           // Server results are post-processed so visits held offline replace or extend them.
           var  sss= await ApplicationViewModel.Instance.APIClient.PostAsync<CriteresVisite, List<VisiteListDTO>>("/api/Visite/Rechercher", critere);
           sss=IdentifierEtConserverDonneesExtraite(sss,critere.CritereExtrait);
            return sss;
        }

        /// <summary>
        /// IdentifierEtConserverDonneesExtraite : Mise à jour de l'indicateur "VisiteExtraction" et changement de Vseri pour celle présntes en off line
        /// </summary>
        /// <param name="ListVisiteListDTO"></param>
        /// <param name="critereExtraction"></param>
        private List<VisiteListDTO> IdentifierEtConserverDonneesExtraite(List<VisiteListDTO> ListVisiteListDTO, bool? critereExtraction)
        {
            // With no extraction filter, or a filter of true, offline visits are added; with
            // false, extracted visits are only removed from the results.
            bool ajoute = !critereExtraction.HasValue || critereExtraction.Value == true;
            // Each offline visit is turned into a list row built from its locally stored rental,
            // owner and agent data.
            foreach (var VisiteOff in GetListeOffLineVisite())
            {
                var Vseri = new VisiteListDTO()
                {
                    VisiteID = VisiteOff.VisiteID,
                    MeubleID = VisiteOff.MeubleID,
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
                    VisiStatut = VisiteOff.VisiStatut,
                    VisiDateEdition = VisiteOff.VisiDateEmissionDoc,
                    ExisteOffline = true,
                    VisiExtraction = VisiteOff.VisiExtraction,
                    VisiteIDProvisoire = VisiteOff.VisiteIDProvisoire,
                    VisiExtractionDate = VisiteOff.VisiExtractionDate,
                    VisiExtractionUtilisateurID = VisiteOff.VisiExtractionUtilisateurID,
                    VisiGrille = VisiteOff.VisiGrille
                };
                // Matching is on VisiteIDProvisoire, which ties a server row to the device copy.
                var VseriCorrspondance= ListVisiteListDTO.FirstOrDefault(x => x.VisiteIDProvisoire == VisiteOff.VisiteIDProvisoire);
                if (VseriCorrspondance!=null) // le résultat de recherche en base  contient VIseri
                {
                    // Only a row the server marks as extracted is swapped for the device copy; a
                    // non-extracted match keeps the server version.
                    if (VseriCorrspondance.VisiExtraction == true)
                        // 1 cas particulier : VIseri Existant en base et extrait On remplace Vseri  dans listeBase par celui en Off.
                    {
                        // The index is taken before removal so the device row lands in the same
                        // place; e.g. index 3 in a 5-row list goes back to index 3.
                        int i = ListVisiteListDTO.IndexOf(VseriCorrspondance); // positio actuelle dans la liste
                        ListVisiteListDTO.Remove(VseriCorrspondance); // on retire 
                        if (ajoute)
                        {
                            // If the removed row was last, i now equals Count, so the row is
                            // appended instead.
                            if (i < ListVisiteListDTO.Count)// on reinsère à la position  correspondante
                                ListVisiteListDTO.Insert(i, Vseri);
                            else
                                ListVisiteListDTO.Add(Vseri); // ou on ajoate à la fin.
                        }
                    }
                    // else on ne fait rien
                }
                else if (ajoute)
                    // il ne contient pas VIseri, On ajout Vseri à la liste
                    ListVisiteListDTO.Add(Vseri);


            }


            return ListVisiteListDTO;
        }

        #endregion Rechercher

        #region SynchroniserBloc

        /// <summary>
        ///     Synchronize
        /// </summary>
        /// <param name="oVisite"></param>
        public async Task<Visite> Synchronize(Visite oVisite)
        {
            var critere = new CriteresVisiteSynchro
            {
                Visite = oVisite,
                extractionUtisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID
            };

            try
            {
                return await new ApiVisiteService().Synchronize(critere);
            }
            catch (Exception ex)
            {
                // Rethrowing this way resets the exception's stack trace to this line.
                throw ex;
            }
            
        }
        #endregion SynchroniserBloc

        /// <summary>
		///     GetVisite
		/// </summary>
		/// <param name="VisiteId"></param>
		public async Task<Visite> GetVisite(Guid VisiteId)
        {
            // A null result from the API makes the next line throw.
            Visite oVisite = await new ApiServiceImpl<Visite>().ApiGet(VisiteId.ToString());
            // Online visits reuse their real ID as the provisional ID so they match offline files.
            oVisite.VisiteIDProvisoire = VisiteId;
            return oVisite;
        }

        /// <summary>
        /// Sauvegarde d'un viste en local 
        /// </summary>
        /// <param name="oVisite"></param>
        public async Task<Visite> Enregistrer(Visite oVisite)
        {
            // Navigation properties are kept aside and detached so they are not serialised into
            // the request, then restored before returning.
            var meublTmp = oVisite.Meuble;
            var versTmp = oVisite.Versions;
            var refTmp = oVisite.VisiteReference;
            try
            {
            oVisite.Meuble = null;                                                  // On enlève les dépendances qui empêche la désérialisation
            oVisite.Versions = null;                                                // On enlève les versions qui empêche la désérialisation
            oVisite.VisiteReference = null;                                         // On enlève VisiteReference qui empêche la désérialisation 

            // Every save stamps local time and the current user's name as last modifier.
            oVisite.VisiDateMAJ = DateTime.Now;
            oVisite.VisiMAJUtilisateur = ApplicationViewModel.Instance.Session.User.UtilNom;


            if (oVisite.VisiteID == Guid.Empty)
            {
                oVisite.VisiDateCreation = DateTime.Now;
                var result = await new ApiServiceImpl<Visite>().ApiCreate(oVisite);
                // Only the new ID is copied back; other server-set values on the result are
                // dropped.
                oVisite.VisiteID = result.VisiteID;
            }
            else
            {
                // Organisme is cleared for updates only and is not restored afterwards.
                oVisite.Organisme = null;                                            // On enlève les dépendances qui empêche la désérialisation
                await new ApiServiceImpl<Visite>().ApiUpdate(oVisite);
            }
            }
            finally
            {
                oVisite.Meuble = meublTmp;
                oVisite.Versions = versTmp;
                oVisite.VisiteReference = refTmp;
            }
            return oVisite;
        }



        /// <summary>
        /// Déverouillage Off and On Line d'une visite extraite par l'utilisateur courant
        /// </summary>
        /// <param name="oVisite"></param>
        public async Task CancelExtract(Visite oVisite)
        {

            // The server lock is released first; the local files are deleted only if that call
            // succeeds.
            var critere = new CriteresVisiteExtraction { VisiteId = oVisite.VisiteID };
             await new ApiVisiteService().CancelExtract(critere);
            DoDeleteLocal(oVisite);// Suppression du flux Off line onlien la fois 
        }

        /// <summary>
        /// Suppression de l'extraction locale
        /// </summary>
        /// <param name="oVisite"></param>
        /// <param name="entiteSeule"> Pour les meubles :  true s'il ne faut pas concerner les Contact et visite dans la suppression true s'il faut les inclure false</param>utilisé uniquement pour les meubles
        public void DoDeleteLocal(Visite oVisite, bool entiteSeule = false)
        {
           
            if (oVisite.Versions != null)
            {
                foreach (var oVisiteVer in oVisite.Versions)
                {
                    // Each version file is keyed by its own VisiteIDProvisoire, matching how
                    // Extract stored it.
                    OfflineSerialization.DeleteFile(oVisiteVer.VisiteIDProvisoire, oVisiteVer);  // suppression des ersion associées
                    
                }
              
            }

            OfflineSerialization.DeleteFile(oVisite.VisiteIDProvisoire, oVisite);
        }


        #region Méthode servant dans Thermomaitre 


        /// <summary>
        ///     GenererNumeroDossier
        /// </summary>
        /// <param name="visiteId"></param>
        public async Task<Visite> GenererNumeroDossier(Guid visiteId)
        {
            return await new ApiVisiteService().GenererNumeroDossier(visiteId);
        }

      
        public async Task<Visite> PasserVersionFinale(Guid visiteId)
        {
            return await new ApiVisiteService().PasserVersionFinale(visiteId);
        }

        public async Task<Visite> AnnulerVersionFinale(Guid visiteId)
        {
            return await new ApiVisiteService().AnnulerVersionFinale(visiteId);
        }


        public async Task<Visite> Reclasser(Guid visiteId, eGrilleVisite grille)
        {
            return await new ApiVisiteService().Reclasser(visiteId,grille);
        }
        #endregion Méthode servant dans Thermomaitre


        public async Task<List<VisiteListDTO>> GetListVisiteProprietaireOuMandataire(Guid ProprietaireID, Guid MandataireId)
        {
            // Both IDs are sent together; the server decides how owner and agent combine in the
            // filter.
            return await new ApiVisiteService().GetListVisiteProprietaireOuMandataire(new CritereVisiteProprietaireMandataire() { 
                ProprietaireID = ProprietaireID,
                MandataireID = MandataireId
            });
        }
       
        public async Task<Visite> Dupliquer(Guid visiteId, Guid meubleId)
        {
            // The copy is made server-side against the given rental, and the new visit is
            // returned.
            return await new ApiVisiteService().Dupliquer(visiteId, meubleId);
        }
        #endregion IVisiteManager 
    }
}
