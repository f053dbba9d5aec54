/*
 * Base class for the API managers that reads back entities stored locally for offline mode. Each
 * method lists the serialized files of one entity kind through OfflineSerialization, deserializes
 * every file and keeps only the entries for the current organisme. Each kept meuble is also
 * flagged with whether any offline visite refers to it.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public class BaseManager
    {
        public   List<Contact> GetListeOffLineContact()
        {
            try
            {
                Guid? orgID = ApplicationViewModel.Instance.Session.OrganismeID;
                var files = OfflineSerialization.GetFileNames("Contact");
                List<Contact> ListContact = new List<Contact>();
                foreach (var contactFile in files)
                {
                    Contact Cont = OfflineSerialization.Deserialize<Contact>(contactFile);
                    // The comparison is on Guid?, so a contact with a null OrganismeID matches
                    // only when the session has no organisme either.
                    if (Cont.OrganismeID == orgID)
                    {
                        ListContact.Add(Cont);
                    }
                }

                return ListContact;
            }
            catch (Exception E)
            {
                throw E;
            }
          
        }

        public  List<Meuble>  GetListeOffLineMeuble()
        {
            Guid? orgID = ApplicationViewModel.Instance.Session.OrganismeID;
           
            var files = OfflineSerialization.GetFileNames("Meuble");
            List<Meuble> ListMeuble= new List<Meuble>();
            foreach (var meublesFile in files)
            {
                Meuble meub=OfflineSerialization.Deserialize<Meuble>(meublesFile);
                if (meub.OrganismeID == orgID)
                {
                    ListMeuble.Add(meub);
                    // Each kept meuble triggers a full read of the Visite files filtered by its
                    // provisional id. The cost therefore grows with the number of meubles times
                    // the number of stored visites.
                    meub.ExisteVisites =  GetListeOffLineVisite(meub.MeubleIDProvisoire).Any();
                }
            }

            return ListMeuble;
        }
        
        /// <summary>
		/// obtenir la liste des offline visite
		/// </summary>
		///<param name="meubleID">Optionnel : Id du meuble pour filtrer</param> 
		public  List<Visite> GetListeOffLineVisite(Guid? meubleID=null)
        {
            // Unlike contacts and meubles, visites are filtered on the logged-in user's
            // OrganismeID rather than on the session's.
            Guid? orgID = ApplicationViewModel.Instance.Session.User.OrganismeID;
            var files = OfflineSerialization.GetFileNames("Visite");
            List<Visite> ListVisite = new List<Visite>();
            foreach (var visitesFile in files)
            {
                Visite Vis = OfflineSerialization.Deserialize<Visite>(visitesFile);
                if (meubleID != null)
                {
                    // The optional filter compares MeubleIDProvisoire, which is the id that
                    // GetListeOffLineMeuble passes in.
                    if(Vis.MeubleIDProvisoire != meubleID)
                        continue; // cette visite appartient à un autre meuble .
                }
                // Visites with no OrganismeID are kept whatever the organisme is, so they appear
                // in every organisme's list.
                if (Vis.OrganismeID == orgID||Vis.OrganismeID == null)
                {
                    ListVisite.Add(Vis);
                }
            }

            return ListVisite;
        }
      
    }
}
