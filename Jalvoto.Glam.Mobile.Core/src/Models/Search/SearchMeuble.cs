/*
 * Declares an empty internal class with no fields or methods.
 */
namespace Jalvoto.Glam.Mobile.Core.Models.Search
{
    internal class SearchMeuble    {
        
    }
}
