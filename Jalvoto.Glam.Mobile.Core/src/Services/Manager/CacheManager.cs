/*
 * Keeps one app-wide reference-data cache in a static field, read from a local file named "cache"
 * the first time Cache is read. LoadData replaces it with what ApiCacheService returns, prepends
 * blank entries to three lists and writes it back to that file. Every list method reads through
 * the Cache getter; while neither the file nor LoadData has supplied a cache, the getter returns
 * null and those methods throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public static class CacheManager
    {
        /// <summary>
        /// Bit mask tested against a user's Profil: 14 has bits 2, 4 and 8 set, so a Profil of 6
        /// matches and a Profil of 1 does not.
        /// </summary>
        private const long ProfilsTechnicien = 14;

        private static CInfoCache _Cache;

        public static CInfoCache Cache
        {
            get
            {
                // The file is only read while the field is null; if the file is absent the getter
                // returns null and checks again on the next read.
                if (_Cache == null && store.FileExists("cache"))
                {
                    _Cache = OfflineSerialization.Deserialize<CInfoCache>("cache");
                }
                return _Cache;
            }
            set { _Cache = value; }
        }

        //Chache et ses methodes

        #region THESAURUS

        // THESAURUS //

        // PAYS //

        public static List<CInfoThesaurus> GetListePays()
        {
            return Cache.LesThesaurus.Where(x => x.ThesType == (long) eThesaurus.Pays).ToList();
        }

        #endregion THESAURUS

        #region TITRE

        public static List<Titre> GetListTitre()
        {
            // Returns the cached list itself, so a caller's changes alter the shared cache.
            return Cache.LesTitres;
        }

        #endregion TITRE

        #region OT

        // OT //

        public static List<CInfoContact> GetListOTs()
        {
            return Cache.LesOTs;
        }

        #endregion OT

        #region TERRITOIRE

        public static List<CInfoTerritoire> GetListTerritoires()
        {
            return Cache.LesTerritoires;
        }

        #endregion TERRITOIRE

        #region TECHNICIEN

        // TECHNICIEN //

        // UTILISATEUR //

        public static List<CInfoUtilisateur> GetListTechnicien(Guid OrganisationId)
        {
            // Keeps users of the given organisation whose Profil shares at least one bit with the
            // mask and who have no deletion date.
            return Cache.LesUtilisateurs.Where(x => x.OrganismeID == OrganisationId && (x.Profil & ProfilsTechnicien) > 0 && !x.UtilDateSuppression.HasValue).ToList();
        }

        public static List<CInfoUtilisateur> GetListUtilisateur()
        {
            return Cache.LesUtilisateurs.Where(x => !x.UtilDateSuppression.HasValue).ToList();
        }

        #endregion TECHNICIEN

        public static bool isCacheSet()
        {
            return Cache != null;
        }

        /// <summary>
        /// Intègre les donnees au cache (toutes tables confondues)
        /// </summary>
        /// <param name="OrganisationId"></param>
        public static async Task LoadData(Guid OrganisationId)
        {
            //on recupere les newService infos du serveur
            Cache = await new ApiCacheService().LoadData(OrganisationId);

            //valorisation des donnees de surcharge
            if (Cache.LesTerritoires != null)
                Cache.LesTerritoires.Insert(0, new CInfoTerritoire {ID = Guid.Empty, Nom = " "});

            // Each blank entry goes to index 0 with Nom " ". The territory entry uses Guid.Empty,
            // the OT entry gets a new Guid on every load, and the reservation entry keeps the
            // default ID.
            if (Cache.LesOTs != null)
                Cache.LesOTs.Insert(0, new CInfoContact {ID = Guid.NewGuid(), Nom = " "});

            if (Cache.LesCentralesReservations != null)
                Cache.LesCentralesReservations.Insert(0, new CInfoContact { Nom = " " });

            // The placeholders are saved together with the server data.
            OfflineSerialize();
        }

        public static void OfflineSerialize()
        {
            OfflineSerialization.Serialize("cache", Cache);
        }
    }
}
