/*
 * Carries one settable list of Contact objects, ListeProprietaire.
 */
using Jalvoto.Glam.Models;
using System.Collections.Generic;

namespace Jalvoto.Glam.Mobile.Core.Models
{
    public class ModeMobile
    {
        public List<Contact> ListeProprietaire { get; set; }
    }
}
