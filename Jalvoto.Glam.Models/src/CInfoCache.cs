/*
 * Gathers lookup lists (titles, users, contacts, territories, thesaurus entries, periods, communes
 * and tariff grids) into one object that implements ISerializableObject. Its interface members
 * return empty strings or do nothing.
 */
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models
{
    /// <inheritdoc cref="ISerializableObject" />
    public class CInfoCache : ISerializableObject
    {
        /// <summary>
        /// None of these lists is initialised here, so each one is null until a caller assigns it.
        /// </summary>
        public List<Titre> LesTitres { get; set; }
        public List<CInfoUtilisateur> LesUtilisateurs { get; set; }
        public List<CInfoContact> LesOTs { get; set; }
        public List<CInfoContact> LesCentralesReservations { get; set; }
        public List<CInfoTerritoire> LesTerritoires { get; set; }
        public List<CInfoThesaurus> LesThesaurus { get; set; }
        public List<CInfoPeriode> LesPeriodes { get; set; }
        public List<CInfoCommune> LesCommunes { get; set; }
        public List<CInfoGrilleTarifaire> LesGrillesTarficaires { get; set; }

        #region IGlamSerialisable
        public string TableName => "";
        public string Prefix => "";

        public bool ExisteOffline { get; set; }
        public string Infos { get; set; }


        public void OnSerializing()
        {
        }
        /// <summary>
        /// Does nothing, whatever arguments it is given.
        /// </summary>
        public void SynchronizeIntoBase(bool pourAnnulation = false, bool entiteSeule = false, Action actionFin = null)
        {
        }
        #endregion
    }
}
