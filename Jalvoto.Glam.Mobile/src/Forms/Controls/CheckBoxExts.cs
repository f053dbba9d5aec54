/*
 * Sizes Syncfusion data grid rows to fit their content and swaps in a read-only checkbox cell
 * renderer. HandleQueryRowHeight is meant for the grid's row-height query event. For each data row
 * it calls CalculateMaxRowHeight, which asks CalculateCellHeight about every text or template
 * column and keeps the tallest result, never less than 60. CalculateCellHeight reads the cell
 * value from the bound record by reflection. The two comment columns get a word-wrap estimate from
 * CalculateEditorHeight, and every other column is sized by its count of line breaks.
 * ConfigureMultiLineRenderers separately replaces the grid's "CheckBox" renderer with
 * DataGridCheckBoxCellRendererExt.
 */
using Syncfusion.Maui.DataGrid;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public static class DataGridMultiLineHelpers
{
    public static void ConfigureMultiLineRenderers(SfDataGrid dataGrid)
    {
        if (dataGrid == null) return;

        // The existing "CheckBox" entry is removed before adding, so that key ends up mapped to
        // the extended renderer.
        dataGrid.CellRenderers.Remove("CheckBox");
        dataGrid.CellRenderers.Add("CheckBox", new DataGridCheckBoxCellRendererExt());
    }

    // Cette méthode reste utile si vous calculez manuellement
    public static double CalculateMaxRowHeight(SfDataGrid dataGrid, int rowIndex)
    {
        // Starting at the base height means a row never shrinks below 60. Columns that are neither
        // text nor template columns are not measured.
        double maxHeight = 60;
        double baseRowHeight = 60;

        foreach (var column in dataGrid.Columns)
        {
            if (column is GridBaseTextColumn || column is GridBaseTemplateColumn)
            {
                var cellHeight = CalculateCellHeight(dataGrid, rowIndex, column, baseRowHeight);
                if (cellHeight > maxHeight)
                    maxHeight = cellHeight;
            }
        }

        return Math.Max(maxHeight, baseRowHeight);
    }

    public static double CalculateCellHeight(SfDataGrid dataGrid, int rowIndex, DataGridColumn column, double baseRowHeight)
    {
        try
        {
            // The grid row index is one ahead of the View.Records index, and the handler only
            // passes indexes above 0. An out-of-range index or a null View throws, and the catch
            // below returns baseRowHeight.
            var record = dataGrid.View.Records[rowIndex - 1].Data;
            // The property is looked up by the column's MappingName. If the record has no such
            // property, the value is null and the base height is returned.
            var value = record.GetType().GetProperty(column.MappingName)?.GetValue(record);

            if (value != null)
            {
                var text = value.ToString();

                // Pour les colonnes Editor, estimer la hauteur basée sur le contenu
                if (column.MappingName == "Commentaire" || column.MappingName == "AutresObservations")
                {
                    // A width that is not positive, such as 0 or NaN, falls back to 300.
                    var columnWidth = column.Width > 0 ? column.Width : 300;
                    return CalculateEditorHeight(text, 14, columnWidth);
                }
                else
                {
                    int lineCount = GetLineCount(text);
                    // Three lines give 3*25+20 = 95. A single line gives 45, so the base height of
                    // 60 wins.
                    return Math.Max(baseRowHeight, (lineCount * 25) + 20);
                }
            }
        }
        catch
        {
            // En cas d'erreur, retourner la hauteur de base
        }

        return baseRowHeight;
    }

    public static int GetLineCount(string text)
    {
        // Null or empty text still counts as one line.
        if (string.IsNullOrEmpty(text)) return 1;

        // "\r\n" is listed first so a Windows line ending counts as one break, not two. For
        // example, "a\nb" gives 2.
        var lines = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        return Math.Max(1, lines.Length);
    }

    // Calcul de la hauteur pour les Editor avec Auto-Grow
    public static double CalculateEditorHeight(string text, double fontSize = 14, double columnWidth = 300)
    {
        if (string.IsNullOrEmpty(text)) return 60;

        // Estimation du nombre de caractères par ligne
        var avgCharWidth = fontSize * 0.6; // Estimation approximative
        // With fontSize 14 the average character is 8.4 wide. A width of 300 then gives
        // floor(35.7) = 35 characters per line.
        var charsPerLine = Math.Max(1, Math.Floor(columnWidth / avgCharWidth));

        // Diviser le texte en paragraphes et calculer le nombre de lignes nécessaires
        var paragraphs = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        double totalLines = 0;

        foreach (var paragraph in paragraphs)
        {
            if (string.IsNullOrEmpty(paragraph))
            {
                totalLines += 1; // Ligne vide
            }
            else
            {
                // Calculer le nombre de lignes pour ce paragraphe (word wrapping)
                totalLines += Math.Ceiling(paragraph.Length / charsPerLine);
            }
        }

        var lineHeight = fontSize + 6; // hauteur d'une ligne avec padding
        var padding = 20; // padding total

        // For example, 3 lines * (14+6) + 20 = 80, while tiny texts are held at 60.
        return Math.Max(60, (totalLines * lineHeight) + padding);
    }

    public static void HandleQueryRowHeight(object sender, DataGridQueryRowHeightEventArgs e)
    {
        try
        {
            // Row index 0 is left to the grid's default height.
            if (e.RowIndex > 0)
            {
                var dataGrid = sender as SfDataGrid;
                if (dataGrid != null)
                {
                    // Calculer la hauteur maximale nécessaire pour cette ligne
                    var calculatedHeight = CalculateMaxRowHeight(dataGrid, e.RowIndex);
                    e.Height = calculatedHeight;
                    e.Handled = true;
                }
            }
        }
        catch (Exception ex)
        {
            System.Console.WriteLine("Erreur lors du calcul de la hauteur : " + ex.Message);
            // En cas d'erreur, utiliser la hauteur basique
            e.Height = Math.Max(60, e.GetIntrinsicRowHeight(e.RowIndex, false, null));
            e.Handled = true;
        }
    }
}

/// <summary>
/// Lets the base class build the checkbox display view, then disables its first child when that
/// child is a CheckBox, so display cells can't be toggled. It also applies the application's
/// "GridCheckBoxStyle" resource when that resource is a Style.
/// </summary>
public class DataGridCheckBoxCellRendererExt : DataGridCheckBoxCellRenderer
{
    protected override void OnInitializeDisplayView(DataColumnBase dataColumn, Microsoft.Maui.Controls.StackLayout view)
    {
        base.OnInitializeDisplayView(dataColumn, view);
        if (view != null)
        {
            var checkbox = view.Children[0] as Microsoft.Maui.Controls.CheckBox;
            if (checkbox != null)
            {
                checkbox.IsEnabled = false;
                var style = Microsoft.Maui.Controls.Application.Current.Resources["GridCheckBoxStyle"] as Microsoft.Maui.Controls.Style;
                if (style != null)
                {
                    checkbox.Style = style;
                }
            }
        }
    }
}
