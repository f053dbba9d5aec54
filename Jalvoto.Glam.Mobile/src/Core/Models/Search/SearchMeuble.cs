/*
 * Declares an empty internal search model with no members or behaviour.
 */
namespace Jalvoto.Glam.Mobile.Core.Models.Search;

internal class SearchMeuble
{
}
