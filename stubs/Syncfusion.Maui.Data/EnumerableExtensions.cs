// Stand-in for the ForEach extension of Syncfusion.Maui.Data (package not served here), called on
// IEnumerable<T> results (e.g. Where(...).ForEach(...) in Core/Helpers/SynchronisationHelper.cs).
namespace Syncfusion.Maui.Data;

public static class EnumerableExtensions
{
    /// <summary>Runs <paramref name="action"/> on each item of <paramref name="source"/>, in order.</summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source.ToList())
            action(item);
    }
}
