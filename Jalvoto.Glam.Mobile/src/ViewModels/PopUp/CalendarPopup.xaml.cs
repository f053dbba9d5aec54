using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Calendar;
namespace Jalvoto.Glam.Mobile.ViewModels.PopUp;

public partial class CalendarPopup : Mopups.Pages.PopupPage
{
    System.Action<DateTime> Action;
    /// <summary>
    /// PopUp permetant d'afficher un calendrier
    /// et on peut choisir une date
    /// </summary>
    public CalendarPopup()
    {
        InitializeComponent();
        Font.BackgroundColor = Color.FromRgba(245, 245, 245, 1);
    }
    /// <summary>
    /// PopUp permetant d'afficher un calendrier
    /// et on peut choisir une date
    /// </summary>
    public CalendarPopup(System.Action<DateTime> action, DateTime? Date = null)
    {
        InitializeComponent();
        Action = action;
        // A null Date leaves no day preselected.
        calendar.SelectedDate = Date;
        Font.BackgroundColor = Color.FromRgba(245, 245, 245, 1);
    }
    /// <summary>
    /// Envoyer la date choisir au propriété
    /// </summary>
    private void SfCalendar_SelectionChanged(object sender, CalendarSelectionChangedEventArgs e)
    {
        // The callback runs before EndingLoading, so the caller gets the picked date first. The
        // cast assumes the calendar reports a single date.
        Action((DateTime)e.NewValue);
        Mobile.Core.Extension.UserDialogsExtensions.EndingLoading();
        
    }
    /// <summary>
    /// Au  cas ou l'utilisateur clique en dehors du calendrier
    /// on ferme ce PopUp
    /// </summary>
    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        var pos = e.GetPosition(calendar);
        // Taps that land on the calendar are ignored, so picking a day does not also trigger the
        // outside-tap path.
        if (new Rect(0, 0, calendar.Width, calendar.Height).Contains(pos.Value)) return;
          Mobile.Core.Extension.UserDialogsExtensions.EndingLoading();
    }
}
