/*
 * Builds a calendar popup page from its compiled XAML and sets the calendar's selection, today and
 * selected-text colours.
 */
using Microsoft.Maui.Controls.Xaml;
using Mopups.Pages;

namespace Jalvoto.Glam.Mobile.Forms.Popup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CalendarPopupView : PopupPage
{
  public CalendarPopupView()
  {
    InitializeComponent();
    // Tapping outside the popup won't dismiss it.
    CloseWhenBackgroundIsClicked = false;
    calendarPopup.SelectionBackground = Color.FromRgb(15, 131, 169);
    calendarPopup.MonthView.TodayBackground = Colors.Gray;
    calendarPopup.MonthView.SelectionTextStyle.TextColor = Colors.White;
  }
}
