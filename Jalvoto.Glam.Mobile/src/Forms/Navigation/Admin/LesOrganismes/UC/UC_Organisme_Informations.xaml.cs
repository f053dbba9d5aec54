/*
 * Builds the XAML layout and, when the calendar button is clicked, shows a new CalendarPopupView
 * on the Mopups popup stack.
 */
using Jalvoto.Glam.Mobile.Forms.Popup;
using Syncfusion.Maui.Inputs;
using Mopups.Services;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;
    public partial class UC_Organisme_Informations
    {
        public UC_Organisme_Informations()
        {
            InitializeComponent();
        }

        private async void SfButton_Calendar_Clicked(object sender, EventArgs e)
        {
            // A fresh popup is created per click; its result is not read here.
            CalendarPopupView popup = new ();
            await MopupService.Instance.PushAsync(popup);
        }
    }
