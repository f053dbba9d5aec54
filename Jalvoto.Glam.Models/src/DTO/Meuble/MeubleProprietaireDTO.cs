/*
 * Carries only the owner's last and first names, used as MeubleDTO.Proprietaire.
 */
namespace Jalvoto.Glam.Models.DTO.Meuble
{
    public class MeubleProprietaireDTO
    {
        public string ContNom { get; set; }
        public string ContPrenom { get; set; }
    }
}
