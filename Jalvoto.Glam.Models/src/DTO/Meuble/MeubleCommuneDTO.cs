/*
 * Carries only a commune name, used as MeubleDTO.Commune.
 */
namespace Jalvoto.Glam.Models.DTO.Meuble
{
    public class MeubleCommuneDTO
    {
        public string CommNom { get; set; }
    }
}
