/*
 * Carries only the mandataire's company name, used as MeubleDTO.Mandataire.
 */
namespace Jalvoto.Glam.Models.DTO.Meuble
{
    public class MeubleMandataireDTO
    {
        public string ContRaisonSociale { get; set; }
    }
}
