/*
 * Wraps a Visite for a request about its numero de dossier.
 */
namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresVisiteNumeroDossier
    {
        public Visite Visite { get; set; }
    }
}
