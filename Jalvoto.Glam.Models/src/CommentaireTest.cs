/*
 * Holds one numbered criterion comment, with its result, status, title, texts and visibility flag,
 * as settable properties, and formats a one-line summary of it.
 */
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models
{
    public class CommentaireTest
    {
        public string autreCommentaireCritere { get; set; }
        public string contenuCommentaireCritere { get; set; }
        public int numero { get; set; }
        public eResultatCritere resultat { get; set; }
        public eStatutCritere statut { get; set; }
        public string titreCommentaireCritere { get; set; }
        public bool visibilityCommentaire { get; set; }

        public override string ToString()
        {
            // Leaves out the title and both text properties. With numero 3 and visibility true,
            // the result reads "3 : <resultat> / <statut> | commentaire visible : True".
            return this.numero.ToString() + " : " + this.resultat.ToString() + " / " + this.statut.ToString() + " | commentaire visible : " + this.visibilityCommentaire.ToString();
        }
    }
}
