/*
 * A date field: Text sets the Titre caption, and EntryText is shown in Champ with " 00:00:00"
 * removed. Typed input is cut down to its digits and regrouped with slashes. Tapping opens an
 * Acr.UserDialogs date prompt whose confirmed date is written as dd/MM/yyyy. IsEnabled makes Champ
 * read-only and turns the icon and frame on or off.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Input;
using Jalvoto.Glam.Models.Extensions;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomEntryFieldCalendar : ContentView
    {
		const string BACKGROUND_BASECOLOR = "CouleurFondChamp";
        const string BACKGROUND_DISABLECOLOR = "CouleurFondChampDisabled";


        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntryFieldCalendar), null, BindingMode.OneWay,
               propertyChanged: TextChanged);
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        static void TextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as CustomEntryFieldCalendar).Titre.Text = newValue as string;
        }


        //EntryText
        public static readonly BindableProperty EntryTextProperty =
            BindableProperty.Create(nameof(EntryText), typeof(string), typeof(CustomEntryFieldPhone),
                propertyChanged: EntryTextChanged,
                defaultBindingMode: BindingMode.TwoWay);

        public string EntryText
        {
            get => (string)GetValue(EntryTextProperty);
            set => SetValue(EntryTextProperty, value);
        }
        static void EntryTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value clears Champ; any other value uses its ToString, and a trailing
            // midnight time is stripped so only the date shows.
            if (newValue != null)
                (bindable as CustomEntryFieldCalendar).Champ.Text = newValue.ToString().Replace(" 00:00:00", "");
            else
                (bindable as CustomEntryFieldCalendar).Champ.Text = "";
        }

        public static readonly BindableProperty OnSelectCalendarProperty =
        BindableProperty.Create(nameof(OnSelectCalendar), typeof(ICommand), typeof(CustomEntryFieldCalendar), null, BindingMode.OneWay);

        public ICommand OnSelectCalendar
        {
            get => (ICommand)GetValue(OnSelectCalendarProperty);
            set => SetValue(OnSelectCalendarProperty, value);
        }

        public CustomEntryFieldCalendar()
        {
            InitializeComponent();
            this.PropertyChanged += CustomEntryFieldCalendar_PropertyChanged;
        }
        /// <summary>
        /// Spaces and every non-digit are dropped, and a slash follows the 2nd and 4th digit. For
        /// example, "12 03 2024" becomes "12/03/2024", and "1203" becomes "12/03/" with its
        /// trailing slash kept.
        /// </summary>
        string FormatDate(string date)
        {
            var value = date.Replace(" ", "");
            StringBuilder sb = new StringBuilder();
            int count = 0;

            foreach (char c in value)
            {
                if (Char.IsDigit(c))
                    sb.AppendFormat("{0}{1}", c, (++count == 2 || count == 4) ? "/" : "");
            }
            return sb.ToString().Trim();
        }
        void Champ_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            string valueFormatted = FormatDate(e.NewTextValue);

            // EntryText is written only when it differs. Its callback puts the formatted text back
            // into Champ, and that raises this handler again, which then finds the two equal and
            // stops.
            if (valueFormatted != EntryText)
                EntryText = valueFormatted;
        }
        void CustomEntryFieldCalendar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsEnabled))
            {
                bool isEnable = ((sender as CustomEntryFieldCalendar).IsEnabled);
                // A disabled field stays visible but becomes read-only, and the calendar icon and
                // frame are disabled with it.
                Champ.IsReadOnly = !isEnable;

                IconCalendar.IsEnabled = isEnable;
                FrameWrapping.IsEnabled = isEnable;
            }
        }
        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The prompt starts on the current text when it passes IsDate and on today otherwise,
            // and dates more than a year ahead cannot be picked.
            var DatePromptConfigDateselected = new DatePromptConfig
            {
                MaximumDate = DateTime.Now.AddYears(1),
                OnAction = result => SetDateDebut(result),
                IsCancellable = true,
                OkText = "Valider",
                CancelText = "Annuler",
                SelectedDate = (IsDate(Champ.Text) ? Champ.Text.ToFrenchDate() : DateTime.Now)
            };
            UserDialogs.Instance.DatePrompt(DatePromptConfigDateselected);
        }
        /// <summary>
        /// A failed TryParse leaves the default DateTime, whose year is 1, so unparseable text is
        /// rejected. Dates in 2000 or earlier are rejected too. Parsing uses the current culture.
        /// </summary>
        bool IsDate(string text)
        {
            if (String.IsNullOrEmpty(text))
                return false;

            DateTime dateResult;
            DateTime.TryParse(text, out dateResult);

            return (dateResult.Year > 2000);

        }
        void SetDateDebut(Acr.UserDialogs.DatePromptResult result)
        {
            // A cancelled prompt changes nothing; a picked year before 2000 clears the field.
            if (result.Ok)
            {
                var selectedDate = result.SelectedDate;

                if (selectedDate.Year < 2000)
                    this.EntryText = "";
                else
                    this.EntryText = result.SelectedDate.Date.ToString("dd/MM/yyyy");

                // Focus returns to Champ after a date is accepted.
                Champ.Focus();
            }
        }
        void DpField_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Shows Champ again and focuses it once a date is chosen.
            Champ.IsVisible = true;
            Champ.Focus();
        }
    }
}
