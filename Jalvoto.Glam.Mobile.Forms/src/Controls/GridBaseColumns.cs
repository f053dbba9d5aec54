/*
 * Gives each SfDataGrid column kind a subclass whose constructor presets shared styling, so grids
 * built from these types look alike without repeating setters. Every one sets the Inter-Medium
 * header font, start-aligned header and cell text, and horizontal padding; the text, main-text,
 * combo-box and numeric columns also set the Inter record font, and the main-text and combo-box
 * columns make cell text bold.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class GridBaseTextColumn : GridTextColumn
    {
        /// <summary>
        /// These are only defaults: properties assigned in XAML or code on an instance are applied
        /// after the constructor runs and replace them.
        /// </summary>
        public GridBaseTextColumn()
        {
            HeaderFont = "Inter-Medium";
            HeaderTextAlignment = TextAlignment.Start;
            TextAlignment = TextAlignment.Start;
            // Thickness(20, 0) gives 20 units on left and right and none on top and bottom.
            Padding = new Thickness(20,0);
            RecordFont = "Inter";
        }
    }

    public class GridMainTextColumn : GridTextColumn
    {
        public GridMainTextColumn()
        {
            FontAttribute = FontAttributes.Bold;
            HeaderTextAlignment = TextAlignment.Start;
            TextAlignment = TextAlignment.Start;
            Padding = new Thickness(20, 0);
            HeaderFont = "Inter-Medium";
            RecordFont = "Inter";

        }
    }

    public class GridBaseComboBoxColumn : GridComboBoxColumn
    {
        public GridBaseComboBoxColumn()
        {
            FontAttribute = FontAttributes.Bold;
            HeaderTextAlignment = TextAlignment.Start;
            TextAlignment = TextAlignment.Start;
            Padding = new Thickness(20, 0);
            HeaderFont = "Inter-Medium";
            RecordFont = "Inter";

        }
    }

    public class GridBaseNumericColumn : GridNumericColumn
    {
        public GridBaseNumericColumn()
        {
            HeaderFont = "Inter-Medium";
            HeaderTextAlignment = TextAlignment.Start;
            TextAlignment = TextAlignment.Start;
            Padding = new Thickness(20, 0);
            RecordFont = "Inter";
        }
    }

    public class GridBaseSwitchColumn : GridSwitchColumn
    {
        public GridBaseSwitchColumn()
        {
            HeaderFont = "Inter-Medium";
            Padding = new Thickness(20, 0);
            HeaderTextAlignment = TextAlignment.Start;
            TextAlignment = TextAlignment.Start;
        }
    }

    public class GridBaseTemplateColumn : GridTemplateColumn
    {
        public GridBaseTemplateColumn()
        {
            HeaderFont = "Inter-Medium";
            Padding = new Thickness(20, 0);
            HeaderTextAlignment = TextAlignment.Start;
            TextAlignment = TextAlignment.Start;
        }
    }
}
