/*
 * Joins two URL parts with exactly one slash between them; if either part is null or empty, the
 * other is returned unchanged.
 */
namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public static class ExtensionGlam
    {
        public static string UriCombine(this string val, string append)
        {
            if (String.IsNullOrEmpty(val)) return append;
            if (String.IsNullOrEmpty(append)) return val;
            return val.TrimEnd('/') + "/" + append.TrimStart('/');
        }
    }
}
