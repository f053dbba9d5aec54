/*
 * Names a source commune and a target commune by their string IDs.
 */
namespace Jalvoto.Glam.Models.DTO
{
    public class FusionCommuneDTO
    {
        public string CommuneSourceID { get; set; }
        public string CommuneCibleID { get; set; }
    }
}
