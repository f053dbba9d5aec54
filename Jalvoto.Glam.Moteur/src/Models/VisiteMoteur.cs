/*
 * Extends a visit with a VisiteDonnees payload, exposed as Donnees.
 */
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Moteur.Models
{
    public class VisiteMoteur : Visite
    {
        public VisiteDonnees Donnees { get; set; }
    }
}
