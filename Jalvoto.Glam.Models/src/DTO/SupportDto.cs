/*
 * Carries a support message with context about the user, organism, host, version and mode. It
 * builds the subject and HTML body of an error email from those fields.
 */
using System;
using System.Net;

namespace Jalvoto.Glam.Models.DTO
{
    
    public class SupportDto
    {
        public DateTime DateCreation { get; set; }
        public DateTime DatePost { get; set; }
        public string Contenu { get; set; }
        public string Utilisateur { get; set; }
        public string Organisme { get; set; }
        public string Dns { get; set; }
        public string Version { get; set; }
        public string Mode { get; set; }
        public string InfoComplementaire { get; set; }

        public string ToEmailSubject()
        {
            // Appends Dns after a fixed prefix; the string has no placeholders.
            return $"Erreur Glam 2022 - " + Dns;
        }

        /// <summary>
        /// Each field is HTML-encoded before being placed in a table cell. Newlines in Contenu
        /// become &lt;br/&gt; only after encoding, so the tags are not escaped. The Date row shows
        /// the local time at build, not DateCreation or DatePost.
        /// </summary>
        public string ToEmailBodyHtml()
        {
            return $"<table>" +
                $"<tr><td>Utilisateur</td><td>{WebUtility.HtmlEncode(Utilisateur)}</td></tr>" +
                $"<tr><td>Version</td><td>{WebUtility.HtmlEncode(Version)}</td></tr>" +
                $"<tr><td>Mode</td><td>{WebUtility.HtmlEncode(Mode)}</td></tr>" +
                $"<tr><td>Organisme</td><td>{WebUtility.HtmlEncode(Organisme)}</td></tr>" +
                $"<tr><td>Date</td><td>{DateTime.Now}</td></tr>" +
                $"<tr><td>Contenu</td><td>{WebUtility.HtmlEncode(Contenu).Replace("\n", "<br/>")}</td></tr>" +
                $"<tr><td>Info Complémentaire</td><td>{WebUtility.HtmlEncode(InfoComplementaire)}</td></tr>" +
                $"</table>";
        }
    }
}
