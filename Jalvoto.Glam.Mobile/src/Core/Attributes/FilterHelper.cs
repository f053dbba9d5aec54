/*
 * Turns an object into a list of FiltreDTO by reflection. Each public property tagged with
 * FilterAttribute and holding a non-null value yields one filter, whose requested value is the
 * property's ToString text.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Attributes;

namespace Jalvoto.Glam.Mobile.Core.Attributes
{

    public static class FilterHelper
    {
        public static List<FiltreDTO> GetFilters<T>(T objet)
        {
            var filters = new List<FiltreDTO>();
            var type = typeof(T);

            // Properties come from the static type T, not the runtime type, so an object passed as
            // its base type contributes only the base type's properties.
            foreach (var prop in type.GetProperties())
            {
                var attr = (FilterAttribute?)Attribute.GetCustomAttribute(prop, typeof(FilterAttribute), false);
                if (attr != null)
                {
                    var valeur = prop.GetValue(objet, null);
                    if (valeur != null)
                        filters.Add(new FiltreDTO
                        {
                            NomChamp = attr.NomChamp,
                            Operateur = attr.Operateur,
                            Specific  = attr.Specific,
                            ValeurDemandee = valeur != null ? valeur.ToString() : null
                        });
                }
            }
            return filters;
        }
    }
}
