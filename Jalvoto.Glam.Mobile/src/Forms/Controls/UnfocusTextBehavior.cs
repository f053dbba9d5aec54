namespace Jalvoto.Glam.Mobile.Forms.Controls;

/// <summary>
/// Attached properties for an Entry (UC_Facture_Informations, payment amount): with Unfocus set,
/// the typed text is written to the attached Text, and so to its binding, only when the entry
/// loses focus; a new Text from the binding shows in the entry at once.
/// </summary>
public static class UnfocusTextBehavior
{
    public static readonly BindableProperty UnfocusProperty =
        BindableProperty.CreateAttached("Unfocus", typeof(bool), typeof(UnfocusTextBehavior), false, propertyChanged: OnUnfocusChanged);

    public static readonly BindableProperty TextProperty =
        BindableProperty.CreateAttached("Text", typeof(string), typeof(UnfocusTextBehavior), null, BindingMode.TwoWay, propertyChanged: OnTextChanged);

    public static bool GetUnfocus(BindableObject view) => (bool)view.GetValue(UnfocusProperty);

    public static void SetUnfocus(BindableObject view, bool value) => view.SetValue(UnfocusProperty, value);

    public static string GetText(BindableObject view) => (string)view.GetValue(TextProperty);

    public static void SetText(BindableObject view, string value) => view.SetValue(TextProperty, value);

    private static void OnUnfocusChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not Entry entry)
            return;
        entry.Unfocused -= OnEntryUnfocused;
        if ((bool)newValue)
            entry.Unfocused += OnEntryUnfocused;
    }

    private static void OnEntryUnfocused(object sender, FocusEventArgs e)
    {
        var entry = (Entry)sender;
        SetText(entry, entry.Text);
    }

    private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is Entry entry && entry.Text != (string)newValue)
            entry.Text = (string)newValue;
    }
}
