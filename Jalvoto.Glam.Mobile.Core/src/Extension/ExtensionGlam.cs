/*
 * Joins two URL parts with exactly one slash: "h/" and "/api" give "h/api". An empty part returns
 * the other part unchanged.
 */
using System;

namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public static class ExtensionGlam
    {
        public static string UriCombine(this string val, string append)
        {
            if (String.IsNullOrEmpty(val)) return append;
            if (String.IsNullOrEmpty(append)) return val;
            return val.TrimEnd(new Char[] { '/' }) + "/" + append.TrimStart(new Char[] { '/' });
        }
    }
}
