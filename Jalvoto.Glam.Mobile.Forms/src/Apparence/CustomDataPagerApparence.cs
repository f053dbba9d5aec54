using Syncfusion.SfDataGrid.XForms.DataPager;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Apparence
{
    /// <summary>
    /// Apparence pour le pager des datasgrids
    /// </summary>
    public class CustomDataPagerApparence : AppearanceManager
    {
        /// <summary>
        /// Gets the numeric button selection background color.
        /// </summary>
        /// <returns>The numeric button selection background color.</returns>
        public override Color GetNumericButtonSelectionBackgroundColor()
        {
            // The indexer throws KeyNotFoundException if "CouleurSecondaire" is absent from the
            // application resources, and the cast throws InvalidCastException if that resource is
            // not a Color.
            return (Color)Application.Current.Resources["CouleurSecondaire"];
        }
        /// <summary>
        /// Gets the pager button border color.
        /// </summary>
        /// <returns>The pager button border color.</returns>
        /// <param name="shape">Shape.</param>
        public override Color GetPagerButtonBorderColor(ButtonShape shape = default(ButtonShape))
        {
            // Transparent hides the border for every button shape.
            return Color.Transparent;
        }
    }
}
