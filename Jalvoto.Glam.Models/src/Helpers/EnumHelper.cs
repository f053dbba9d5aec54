using System;

namespace Jalvoto.Glam.Models.Helpers
{
    /// <summary>
    /// Classe permettant de retourner le libelle d'une enum
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Fonction retournant le libelle d'une enum
        /// </summary>
        /// <typeparam name="T">Type générique</typeparam>
        /// <param name="enumVal">Enum</param>
        /// <returns>Libelle de l'enum</returns>
        public static T GetAttributeOfType<T>(this Enum enumVal) where T : Attribute
        {
            // For a value with no named member, ToString gives digits, GetMember finds nothing and
            // memInfo[0] throws.
            var type = enumVal.GetType();
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            // Null when the member has no attribute of type T.
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }
    }
}
