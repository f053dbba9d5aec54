using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Jalvoto.Glam.Models.Extensions
{
    /// <summary>
    /// Extension des Enum.
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// Construit une liste de selection a partir des valeurs d'un enum
        /// </summary>
        /// <returns>Liste des elements (valeur et libelle).</returns>
        /// <param name="e">Type de l'enum</param>
        public static List<SelectListItem> InitSelectList(Type e)
        {
            // Copies the boxed values so each can be converted both to its integer value and to
            // its display label.
            List<object> l = new List<object>();
            foreach (var v in Enum.GetValues(e))
                l.Add(v);
            // Value holds the numeric value as text, so an enum whose underlying type does not fit
            // in an int throws here.
            return l.Select(v => new SelectListItem()
            {
                Value = Convert.ToInt32(v).ToString(),
                Text = (v as Enum).ToDisplayNameString()
            }).ToList();
        }

        /// <summary>
        /// Retourne le libelle d'un enum
        /// </summary>
        /// <returns>Nom de l'enum.</returns>
        /// <param name="val">Enum</param>
        public static string ToDisplayNameString(this Enum val)
        {
            // Any failure during reflection or resource lookup gives an empty string, so callers
            // never receive null or an exception.
            try
            {
                DisplayAttribute[] attributes = null;
                if (val == null)
                    return string.Empty;
                // Looks up the field named after the value; a combined or undefined value has no
                // such field and leaves attributes null.
                FieldInfo field = val.GetType().GetTypeInfo().DeclaredFields.FirstOrDefault(f => f.IsStatic && val.Equals(f.GetValue(null))); // the first name of the value (ToString may give an alias)
                if (field != null)
                    attributes = (DisplayAttribute[])Attribute.GetCustomAttributes(field, typeof(DisplayAttribute), false);

                if (attributes != null && attributes.Length > 0)
                {
                    string nom = attributes[0].Name;
                    // With a ResourceType set, Name is treated as a resource key; a missing key
                    // returns null from GetString.
                    if (attributes[0].ResourceType != null && !string.IsNullOrWhiteSpace(nom))
                        nom = new System.Resources.ResourceManager(attributes[0].ResourceType).GetString(attributes[0].Name);

                    return nom;
                }

                // Values without a Display attribute show as empty text, not as their member name.
                return string.Empty;  // ne pas retourner null
            }
            catch
            {
                return string.Empty;  // ne pas retourner null
            }
        }
    }
}
