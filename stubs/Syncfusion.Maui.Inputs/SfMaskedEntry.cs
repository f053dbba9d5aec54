// Stand-in for Syncfusion.Maui.Inputs.SfMaskedEntry (package not served here), built on a MAUI Entry:
// the typed text is fitted to Mask ('0' a required digit, '9' an optional digit, 'L' a letter, 'A' a
// letter or digit, anything else a literal put in by the mask), and Value is the masked text.
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Inputs;

public class SfMaskedEntry : ContentView
{
    public static readonly BindableProperty MaskProperty = BindableProperty.Create(nameof(Mask), typeof(string), typeof(SfMaskedEntry), string.Empty, propertyChanged: (b, o, n) => ((SfMaskedEntry)b).ShowValue());
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(SfMaskedEntry), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfMaskedEntry)b).ShowValue());

    private readonly Entry entry = new();
    private bool syncing;

    public SfMaskedEntry()
    {
        SfControl.CheckLicense();
        entry.TextChanged += OnEntryTextChanged;
        Content = entry;
    }

    public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
    public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

    private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
    {
        if (syncing)
            return;
        var masked = ApplyMask(e.NewTextValue);
        syncing = true;
        try
        {
            entry.Text = masked;
            Value = string.IsNullOrEmpty(masked) ? null : masked;
        }
        finally
        {
            syncing = false;
        }
    }

    private void ShowValue()
    {
        if (syncing)
            return;
        syncing = true;
        try
        {
            entry.Text = ApplyMask(Value?.ToString());
        }
        finally
        {
            syncing = false;
        }
    }

    /// <summary>Fits <paramref name="input"/> to the mask: its characters fill the mask's places in turn; the rest is dropped.</summary>
    private string ApplyMask(string input)
    {
        if (string.IsNullOrEmpty(Mask) || string.IsNullOrEmpty(input))
            return input ?? string.Empty;
        var result = new System.Text.StringBuilder();
        var i = 0;
        foreach (var place in Mask)
        {
            if (i >= input.Length)
                break;
            if (!IsPlace(place))
            {
                result.Append(place);
                if (input[i] == place)
                    i++;
                continue;
            }
            while (i < input.Length && !Fits(place, input[i]))
                i++;
            if (i >= input.Length)
                break;
            result.Append(input[i++]);
        }
        return result.ToString();
    }

    private static bool IsPlace(char place) => place is '0' or '9' or 'L' or 'A';

    private static bool Fits(char place, char c) => place switch
    {
        '0' or '9' => char.IsDigit(c),
        'L' => char.IsLetter(c),
        _ => char.IsLetterOrDigit(c),
    };
}
