/*
 * Wraps a title label (Titre) and an entry (Champ) in a reusable view with two bindable
 * properties: Text feeds the label and EntryText feeds the entry. Typing in the entry writes the
 * new text back into EntryText, which the TwoWay default then carries on to the bound source.
 * Enabling or disabling the view is copied to the Wrap element and to the entry.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

using System.Runtime.CompilerServices;

public partial class CustomEntryField : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(propertyName: "Text",
                                                                                   returnType: typeof(string),
                                                                                   declaringType: typeof(CustomEntryField),
                                                                                   propertyChanged: TextChanged,
                                                                                   defaultValue: default(string),
                                                                                   defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Pushes each new Text value into the label; a value that is not a string becomes null through
    /// the as cast.
    /// </summary>
    private static void TextChanged(BindableObject bindable, object oldValue, object newValue)
    {
         if ((bindable is CustomEntryField view))
            view.Titre.Text = newValue as string;
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);

    }
    
     /// <summary>
     /// TwoWay by default, so typing into the entry pushes EntryText back to the source.
     /// </summary>
     public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(propertyName: "EntryText",
                                                                           returnType: typeof(string),
                                                                           declaringType: typeof(CustomEntryField),
                                                                           propertyChanged: EntryTextChanged,
                                                                           defaultValue: default(string),
                                                                           defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Mirrors EntryText into the entry. When the change came from typing, Champ already holds that
    /// text, so this assigns the same value again.
    /// </summary>
    private static void EntryTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if ((bindable is CustomEntryField view))
            view.Champ.Text = newValue as string;
    }

    public string EntryText
    {
        get => (string)GetValue(EntryTextProperty);
        set => SetValue(EntryTextProperty, value);
    }
    
    public CustomEntryField()
    {
        InitializeComponent();
        // Subscribes only after InitializeComponent has created Champ, which completes the path
        // from the entry back to EntryText.
        Champ.TextChanged += Champ_TextChanged;
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // Only IsEnabled changes are copied to the inner elements; every other property goes
        // through the base handler alone.
        if (propertyName == "IsEnabled")
        {
            Wrap.IsEnabled = this.IsEnabled;
            Champ.IsEnabled = this.IsEnabled;
        }
    }
    
    private void Champ_TextChanged(object sender, TextChangedEventArgs e)
    {
        // For example, typing "b" after "a" sets EntryText to "ab", whose change handler then
        // writes "ab" back into Champ.
        this.EntryText = e.NewTextValue;
    }
}
