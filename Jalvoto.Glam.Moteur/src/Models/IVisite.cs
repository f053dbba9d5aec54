namespace Jalvoto.Glam.Moteur.Models
{
    /// <summary>
    /// Contract for one inspection visit and the dwelling it belongs to.
    /// </summary>
    public interface IVisite
    {
        /// <summary>
        /// Visite Locataire :
        ///     Retourne true, si la visite a été effectuée et si les 2 parties ont signé "Bon pour accord"
        /// Visite Sortie :
        ///     Retourne true, si la visite a été effectuée
        /// Visite Entrée :
        ///     toujours false
        /// </summary>
        bool EtatEstTermine { get; set; }

        /// <summary>
        /// Date de la visite
        /// </summary>
        DateTime? VisiDate { get; set; }

        /// <summary>
        /// Visite en coloc : la surface est la somme des chambre, avec une surface minimum
        /// </summary>
        bool? SurfaceMinimaleRespectee { get; set; }

        /// <summary>
        /// Cette visite appartient a un appartement
        /// </summary>
        IVisite VisitePrincipale { get; }
    }
}
