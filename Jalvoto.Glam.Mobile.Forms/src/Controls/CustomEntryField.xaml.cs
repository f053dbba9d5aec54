/*
 * A labelled text field: the bindable Text shows in the Titre label, and the two-way EntryText is
 * kept in step with the inner Champ entry in both directions. Typing in Champ writes EntryText,
 * whose change callback writes the same string back into Champ. IsEnabled changes are passed on to
 * Wrap.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomEntryField : ContentView
    {
        /// <summary>
        /// One-way caption; each new value is copied into Titre, and a non-string value arrives
        /// there as null.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntryField), null, BindingMode.OneWay,
                propertyChanged: TextChanged);
        public string Text { get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        static void TextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as CustomEntryField).Titre.Text = newValue as string;
        }
        //EntryText
        public static readonly BindableProperty EntryTextProperty =
            BindableProperty.Create(nameof(EntryText), typeof(string), typeof(CustomEntryField),
                propertyChanged: EntryTextChanged,
                defaultBindingMode: BindingMode.TwoWay);
        public string EntryText { get => (string)GetValue(EntryTextProperty);
            set => SetValue(EntryTextProperty, value);
        }
        static void EntryTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as CustomEntryField).Champ.Text = newValue as string;
        }
        public CustomEntryField()
        {
            InitializeComponent();
            // Every keystroke in Champ goes to EntryText.
            Champ.TextChanged += Champ_TextChanged;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // IsEnabled is copied onto Wrap whenever it changes.
            if (propertyName == nameof(IsEnabled))
            {
                Wrap.IsEnabled = IsEnabled;
            }
        }

        void Champ_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            EntryText = e.NewTextValue;
        }
    }
}
