/*
 * Code-behind for a popup page with a calendar control named calendarPopup. The constructor loads
 * the XAML, then styles the calendar's month view and sets it to French culture.
 */
using System.Globalization;

using MvvmCross.Forms.Presenters.Attributes;

using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPopupView : PopupPage
    {
        public CalendarPopupView()
        {
            InitializeComponent();
            // This runs after InitializeComponent so that calendarPopup exists, and it stops the
            // popup from closing when its background is tapped.
            CloseWhenBackgroundIsClicked = false;
            calendarPopup.MonthViewSettings.DateSelectionColor = System.Drawing.Color.FromArgb(15, 131, 169);
            calendarPopup.MonthViewSettings.TodayBorderColor = Color.Gray;
            calendarPopup.MonthViewSettings.TodaySelectionBackgroundColor = Color.Gray;
            calendarPopup.MonthViewSettings.SelectedDayTextColor = Color.White;
            calendarPopup.Locale = new CultureInfo("fr-FR");
        }
    }
}
