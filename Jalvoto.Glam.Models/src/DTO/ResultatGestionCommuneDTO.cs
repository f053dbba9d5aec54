namespace Jalvoto.Glam.Models.DTO
{
    // Résultat renvoyé au client après ajout/modification d'une commune (Import libre)
    public class ResultatGestionCommuneDTO
    {
        /// <summary>
        /// When false, Message holds the reason and Commune stays null.
        /// </summary>
        public bool Succes { get; set; }
        public string Message { get; set; }          // message d'erreur métier si Succes = false
        public CommuneGestionDTO Commune { get; set; } // commune enrichie renvoyée après création/maj

        /// <summary>
        /// Builds a refusal carrying only the message.
        /// </summary>
        public static ResultatGestionCommuneDTO Refus(string message)
        {
            return new ResultatGestionCommuneDTO { Succes = false, Message = message };
        }

        /// <summary>
        /// Message is optional on success; it defaults to null.
        /// </summary>
        public static ResultatGestionCommuneDTO Ok(CommuneGestionDTO commune, string message = null)
        {
            return new ResultatGestionCommuneDTO { Succes = true, Commune = commune, Message = message };
        }
    }
}
