/*
 * Holds a list of owner contacts for the mobile mode.
 */
using Jalvoto.Glam.Models;
using System.Collections.Generic;
using System.Net.Http;

namespace Jalvoto.Glam.Mobile.Core.Models
{
    public class ModeMobile
    {
        public List<Contact> ListeProprietaire { get; set; }
    }
}
