/*
 * Turns a criteria object into FiltreDTO filters by reflection. Each public property of T that is
 * marked with FilterAttribute and holds a non-null value yields one filter. That filter carries
 * the attribute's field name, operator and Specific flag, plus the value's ToString text.
 */
using Jalvoto.Glam.Models.DTO;
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Mobile.Core.Attributes
{
    public static class FilterHelper
    {
        public static List<FiltreDTO> GetFilters<T>(T objet)
        {
            List<FiltreDTO> filtres = new List<FiltreDTO>();
            // Reads the properties of the static type T, not the runtime type, so properties that
            // exist only on a subclass are ignored when the variable is base-typed.
            foreach (var propertyInfo in typeof(T).GetProperties())
            {
                FilterAttribute att = (FilterAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(FilterAttribute), false);
                if (att != null)
                {
                    object valeur = propertyInfo.GetValue(objet, null);
                    // A null property adds no filter. An empty string is not null, so it still
                    // yields a filter with an empty value.
                    if (valeur != null)
                    {
                        filtres.Add(new FiltreDTO
                        {
                            NomChamp = att.NomChamp,
                            Operateur = att.Operateur,
                            Specific = att.Specific,
                            ValeurDemandee = valeur != null ? valeur.ToString() : null
                        });
                    }
                }
            }

            return filtres;
        }
    }

    public class FilterAttribute : Attribute
    {
        public FilterAttribute(string nomChamp, OperateurFilter operateur, bool specific = false)
        {
            this.NomChamp = nomChamp;
            this.Operateur = operateur;
            this.Specific = specific;
        }

        public string NomChamp { get; set; }

        public OperateurFilter Operateur { get; set; }

        public bool Specific { get; set; }
    }
}
