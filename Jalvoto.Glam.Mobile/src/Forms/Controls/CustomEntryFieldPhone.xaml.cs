/*
 * Provides a labelled phone entry that groups what is typed into pairs separated by spaces. Each
 * text change in Champ is reformatted and written to the two-way EntryText, which writes the
 * result back into Champ. A second format of that text gives the same string, so the loop ends.
 * IsEnabled is forwarded to Champ.
 */
using System.Text;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomEntryFieldPhone : ContentView
{
	#region "Binding"

    public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(CustomEntryFieldPhone), default(string),
                                                                                   propertyChanged: TextChanged);
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    private static void TextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var customEntryFieldPhone = (bindable as CustomEntryFieldPhone);
        // Titre shows the caption, while EntryText holds the number itself.
        customEntryFieldPhone.Titre.Text = newValue as string;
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
        var customEntryFieldPhone = (bindable as CustomEntryFieldPhone);
        customEntryFieldPhone.Champ.Text = newValue as string;
    }
    #endregion

    #region "Constructeur"
    public CustomEntryFieldPhone()
	{
		InitializeComponent();

    }
    #endregion


    /// <summary>
    /// Removes spaces and keeps every other character, digit or not, adding a space after every
    /// second one. It keeps no more than 21 characters. For example, "0612345678" becomes "06 12 34
    /// 56 78". The trailing space left after an even count is trimmed.
    /// </summary>
    private string FormatPhoneNumber(string number)
    {
        if (!string.IsNullOrEmpty(number))
        {
            // Supprime les espaces de l'entrée pour traiter les chiffres
            var digits = number.Replace(" ", "");
            var formattedPhoneNumber = new StringBuilder();

            int digitCount = 0;

            foreach (var c in digits)
            {
                if (digitCount < 21)
                { // maximum de 21 caractères
                    // The post-increment tests the old count, so the space follows the 2nd, 4th,
                    // 6th character and so on.
                    formattedPhoneNumber.AppendFormat("{0}{1}", c, ((digitCount++) & 1) == 0 ? "" : " ");
                }
            }

            return formattedPhoneNumber.ToString().Trim(); // Supprime les espaces en début et fin
        }
        return string.Empty;
    }
    private void Champ_TextChanged(object sender, TextChangedEventArgs e)
    {
        var formattedText = FormatPhoneNumber(e.NewTextValue);
        // The comparison stops the Champ to EntryText to Champ loop once the text is already
        // formatted.
        if (formattedText != EntryText)
        {
            EntryText = formattedText; // Force la mise à jour avec formatage correct
        }
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // Champ is disabled directly, so it follows the whole control's enabled state.
        if (propertyName == "IsEnabled") 
            Champ.IsEnabled = base.IsEnabled;

    }

}
