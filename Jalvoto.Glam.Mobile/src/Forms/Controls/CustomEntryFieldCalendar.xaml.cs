/*
 * Provides a labelled date entry that keeps typed input in a dd/MM/yyyy shape and can fill it from
 * a calendar popup. Keystrokes in Champ are reduced to digits and re-slashed by FormatDate,
 * written to the two-way EntryText, and pushed back into Champ by EntryTextChanged. That second
 * text change formats to the same string, so the round trip stops there. A tap opens
 * UserDialogsExtensions.ShowCalendar, whose callback SetDateDebut writes EntryText through the
 * same path. Changes to IsEnabled are copied to the inner controls.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using System.Globalization;
using System.Text;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Storage;
using System;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomEntryFieldCalendar : ContentView
{
    /// <summary>
    /// Names of resources looked up elsewhere; they are not read anywhere in this class.
    /// </summary>
    private const string BACKGROUND_BASECOLOR = "CouleurFondChamp";
    private const string BACKGROUND_DISABLECOLOR = "CouleurFondChampDisabled";

    #region "Binding"

    public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(CustomEntryFieldCalendar), default(string),
                                                                                   propertyChanged: TextChanged);
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    private static void TextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var customEditor = (bindable as CustomEntryFieldCalendar);
        // Titre is the field label, so Text sets the caption and not the entered value.
        customEditor.Titre.Text = newValue as string;
    }

    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create("EntryText", typeof(string), typeof(CustomEntryFieldPhone), default(string),
                                                                                   BindingMode.TwoWay,
                                                                                   propertyChanged: EntryTextChanged); public string EntryText
    {
        get => (string)GetValue(EntryTextProperty);
        set => SetValue(EntryTextProperty, value);
    }

    private static void EntryTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The " 00:00:00" suffix is removed so that a bound midnight date-time string shows as
        // just its date part; null clears the field.
        if (newValue != null)
            (bindable as CustomEntryFieldCalendar).Champ.Text = newValue.ToString().Replace(" 00:00:00", "");
        else
            (bindable as CustomEntryFieldCalendar).Champ.Text = "";
    }

    public static readonly BindableProperty OnSelectCalendarProperty = BindableProperty.Create("OnSelectCalendar", typeof(ICommand), typeof(CustomEntryFieldCalendar), default(ICommand), BindingMode.OneWay);
    public ICommand OnSelectCalendar
    {
        get => (ICommand)GetValue(OnSelectCalendarProperty);
        set => SetValue(OnSelectCalendarProperty, value);
    }

    #endregion

    #region "Constructeur"
    public CustomEntryFieldCalendar()
    {
        InitializeComponent();

        this.PropertyChanged += CustomEntryFieldCalendar_PropertyChanged;

    }
    #endregion



    /// <summary>
    /// Keeps only digits and adds a slash after the 2nd and 4th, so "12031999" becomes "12/03/1999"
    /// and "12" becomes "12/". Slashes in the input are dropped and then added again, so the result
    /// does not change when it is formatted a second time. This keeps the TextChanged round trip
    /// from repeating.
    /// </summary>
    private string FormatDate(string date)
    {
        var digits = date.Replace(" ", ""); // Supprime les espaces pour traiter les chiffres
        var formattedPhoneNumber = new StringBuilder();

        int digitCount = 0;

        foreach (var c in digits)
        {
            if (char.IsDigit(c)) // Ne conserve que les chiffres
            {

                // The pre-increment runs before either test, so digitCount already counts the
                // current digit when it is compared with 2 and 4.
                formattedPhoneNumber.AppendFormat("{0}{1}", c, (++digitCount == 2 || digitCount==4) ? "/" : "");
            }
        }

        return formattedPhoneNumber.ToString().Trim(); // Supprime les espaces en début et fin
    }

    private void Champ_TextChanged(object sender, TextChangedEventArgs e)
    {
        var formattedText = FormatDate(e.NewTextValue);
        // Writing EntryText only when it differs limits the Champ to EntryText to Champ cycle to a
        // single extra pass.
        if (formattedText != EntryText)
        {
            EntryText= formattedText; // Force la mise à jour avec formatage correct
        }

        // Only a complete dd/MM/yyyy string in the invariant culture is checked, so partial input
        // such as "12/03/" is left alone.
        if (DateTime.TryParseExact(formattedText, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate))
        {
            // Vérifier si la date est à partir du 01/01/1970
            DateTime minDate = new DateTime(1970, 1, 1);
            if (parsedDate < minDate)
            {
                UserDialogsExtensions.Toast("La date saisie ne peut pas être antérieure au 01/01/1970", UserDialogsExtensions.eToastType.Error);
                // Clearing EntryText also empties Champ through EntryTextChanged.
                EntryText = ""; 
            }
        }
    }

    private void CustomEntryFieldCalendar_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Champ becomes read-only instead of disabled, while the icon and frame are disabled so
        // taps are ignored.
        if (e.PropertyName == "IsEnabled")
        {
            bool isEnabled = (sender as CustomEntryFieldCalendar).IsEnabled;
            Champ.IsReadOnly = !isEnabled;
            IconCalendar.IsEnabled = isEnabled;
            FrameWrapping.IsEnabled = isEnabled;
        }
    }

    private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
    {
        if (!IsEnabled) return;
     
        // TryParse uses the current culture; when parsing fails, initialDate stays
        // default(DateTime) and the calendar opens on that value.
        DateTime.TryParse(EntryText, out DateTime initialDate);
        UserDialogsExtensions.ShowCalendar(new Action<DateTime>(SetDateDebut), initialDate);
    }


    /// <summary>
    /// A failed parse leaves year 1, so this returns false. Year 2000 itself also returns false.
    /// </summary>
    private bool IsDate(string text)
    {
        if (string.IsNullOrEmpty(text)) return false;

        DateTime.TryParse(text, out DateTime parsedDate);
        return parsedDate.Year>2000 ;
    }

    /// <summary>
    /// Callback for the calendar popup: a year before 2000 clears the field, otherwise the date is
    /// written as dd/MM/yyyy and passes through the normal formatting path.
    /// </summary>
    private void SetDateDebut(DateTime result)
    {
        if (result.Year < 2000)
        {
            EntryText = "";
        }
        else
        {
            EntryText = result.Date.ToString("dd/MM/yyyy");
        }

        Champ.Focus();

       
    }

    /// <summary>
    /// Shows Champ again and focuses it after the date picker reports a selection.
    /// </summary>
    private void DpField_DateSelected(object sender, DateChangedEventArgs e)
    {
        Champ.IsVisible = true;
        Champ.Focus();
    }
}
