// Stand-in for the record view of Syncfusion.Maui.Data (package not served here): SfDataGrid.View and
// its Records, one entry per displayed row in display order (read by Forms/Controls/CheckBoxExts.cs).
namespace Syncfusion.Maui.Data;

public interface ICollectionViewAdv
{
    /// <summary>The records in the order the grid shows them (after sorting).</summary>
    IReadOnlyList<RecordEntry> Records { get; }
}

public class RecordEntry
{
    public RecordEntry(object data) => Data = data;

    /// <summary>The item of the ItemsSource shown by this record.</summary>
    public object Data { get; }
}
