/*
 * Offline meuble manager: each meuble is serialized to its own file under MeubleIDProvisoire, and
 * reads come from the offline meuble list inherited from BaseManager. Enregistrer stamps the
 * meuble the same way LocalContactManager.Enregistrer stamps contacts. Here the provisional ID is
 * a plain Guid, so Guid.Empty marks a meuble that has not yet been saved locally. Supprimer
 * removes the meuble's own visites through LocalVisiteManager before deleting its file.
 * LocalContactManager calls it when a contact is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal class LocalMeubleManager : BaseManager, IMeubleManager
    {
        public Task<Meuble> Enregistrer(Meuble oMeuble)
        {
            // item and oMeuble are the same object, so stamps written through either name land on
            // the returned instance.
            Meuble item = oMeuble;

            item.MeubDateMAJ = DateTime.Now;
            item.MeubMAJUtilisateur = ApplicationViewModel.Instance.Session.User.UtilNom;

            if (item.MeubleID == Guid.Empty)
            {
                item.OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID;
            }

            // Only the first local save sets the provisional ID and the extraction stamp; later
            // saves reuse the same file.
            if (oMeuble.MeubleIDProvisoire == Guid.Empty)
            {
                oMeuble.MeubleIDProvisoire = GuidExtensions.NewGuid();
                oMeuble.MeubExtraction = true;
                oMeuble.MeubExtractionDate = DateTime.Today;
                oMeuble.MeubExtractionUtilisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID;
            }

            OfflineSerialization.Serialize(oMeuble.MeubleIDProvisoire, oMeuble);
            return Task.FromResult(oMeuble);
        }

        public Task<List<MeubleListDTO>> GetList(CriteresMeuble critereMeuble)
        {
            // The criteria are ignored. Adresse joins MeubAdresse2 and MeubAdresse3 with a space:
            // with both null it is " ", and with only the third set to "B" it is " B". A missing
            // Proprietaire, Mandataire or Commune yields null fields rather than an exception.
            return Task.FromResult(GetListeOffLineMeuble().Select(x => new MeubleListDTO
            {
                MeubleID = x.MeubleID,
                ProprietaireID = x.ProprietaireID,
                MandataireID = x.MandataireID,
                DenominationCommerciale = x.MeubAdresse1,
                Adresse = x.MeubAdresse2 + " " + x.MeubAdresse3,
                ProprietaireRaisonSociale = x.Proprietaire?.ContRaisonSociale,
                ProprietaireNom = x.Proprietaire?.ContNom,
                ProprietairePrenom = x.Proprietaire?.ContPrenom,
                MandataireRaisonSociale = x.Mandataire?.ContRaisonSociale,
                CodePostal = x.MeubCodePostal,
                Commune = x.Commune?.CommNom,
                ClassementEnCours = x.MeubClassementEnCours,
                MeubleIDProvisoire = x.MeubleIDProvisoire,
                ExisteOffline = x.ExisteOffline,
                // Contrôle d'extraction
                MeubExtraction = x.MeubExtraction,
                MeubExtractionUtilisateurID = x.MeubExtractionUtilisateurID,
                MeubExtractionDate = x.MeubExtractionDate
            }).ToList());
        }

        public Task<eErreurSuppression> Supprimer(Meuble oMeuble)
        {
            foreach (var v in GetListeOffLineVisite(oMeuble.MeubleIDProvisoire))
            {
                // A visite whose VisiteReferenceIDProvisoire holds a non-empty Guid is kept. One
                // with null or Guid.Empty is deleted.
                if (v.VisiteReferenceIDProvisoire.HasValue && v.VisiteReferenceIDProvisoire != Guid.Empty)
                {
                    //c'est une ref donc on ne supprime pas
                    continue;
                }

                new LocalVisiteManager().Supprimer(v);
            }

            OfflineSerialization.DeleteFile(oMeuble.MeubleIDProvisoire, oMeuble);
            return Task.FromResult(eErreurSuppression.erNONE);
        }

        public Task<List<Meuble>> GetListAvecContact(Guid ContactId)
        {
            // Matches on the provisional owner and agent IDs, the same fields
            // LocalContactManager.Supprimer uses for its cascade.
            return Task.FromResult(this.GetListeOffLineMeuble().Where(m => m.ProprietaireIDProvisoire == ContactId || m.MandataireIDProvisoire == ContactId).ToList());
        }

        public void DoDeleteLocal(Meuble oMeuble, bool entiteSeule = false)
        {
            throw new NotImplementedException();
        }

        public Task<Meuble> GetMeuble(Guid meubleID)
        {
            // Looks up by provisional ID, not by MeubleID; returns null when no offline meuble
            // matches.
            return Task.FromResult(this.GetListeOffLineMeuble().FirstOrDefault(x => x.MeubleIDProvisoire == meubleID));
        }

        public Task Extract(Guid MeubleId, Guid UtilisateurID, bool entiteSeule)
        {
            throw new NotImplementedException();
        }

        public Task<Meuble> Synchronize(Meuble oMeuble)
        {
            throw new NotImplementedException();
        }

        public Task CancelExtract(Meuble oMeuble, bool entiteSeule)
        {
            throw new NotImplementedException();
        }
    }
}
