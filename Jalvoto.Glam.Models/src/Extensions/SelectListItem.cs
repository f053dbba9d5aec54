/*
 * Text and Value pair for a selectable list entry.
 */
namespace Jalvoto.Glam.Models.Extensions
{
    public class SelectListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
