// Stand-in for the shared part of the Syncfusion.Maui.Core package (not served here): what every
// Syncfusion.Maui stand-in control does on creation (the licence check) and reading a value through a
// member path ("Libelle", "Item1", "Commune.Nom") as the controls' *Path / MappingName properties do.
using System.Collections;
using System.Reflection;
using Syncfusion.Licensing;

namespace Syncfusion.Maui.Core;

internal static class SfControl
{
    /// <summary>Runs the licence check each control makes when it is created (writes the notice once).</summary>
    internal static void CheckLicense() => SyncfusionLicenseProvider.ValidateLicense();

    /// <summary>Value of <paramref name="path"/> (dotted member names) on <paramref name="source"/>; the source itself for an empty path.</summary>
    internal static object GetPathValue(object source, string path)
    {
        if (source == null || string.IsNullOrEmpty(path))
            return source;
        object value = source;
        foreach (var name in path.Split('.'))
        {
            if (value == null)
                return null;
            var type = value.GetType();
            var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                value = property.GetValue(value);
                continue;
            }
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
                return null;
            value = field.GetValue(value);
        }
        return value;
    }

    /// <summary>Text shown for <paramref name="item"/> through <paramref name="path"/>.</summary>
    internal static string GetPathText(object item, string path) => GetPathValue(item, path)?.ToString() ?? string.Empty;

    /// <summary>The items of a source that may be null or any IEnumerable.</summary>
    internal static List<object> ToList(object source) =>
        source is IEnumerable items ? items.Cast<object>().ToList() : new List<object>();
}
