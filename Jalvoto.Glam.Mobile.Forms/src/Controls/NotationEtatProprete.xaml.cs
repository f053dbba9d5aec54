/*
 * Keeps two integer ratings, NoteEtat and NoteProprete, in step with two rows of four radio
 * buttons. A change to either bindable property runs its static callback, which calls the matching
 * Refresh method to check the button for the value. When the user checks a button, its
 * StateChanged handler writes that button's number back into the property. Because the property is
 * two-way, the binding pushes the number to its source. The two ratings use separate properties,
 * callbacks, handlers and buttons and share no state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoto.Glam.Models;

using Jalvoto.Glam.Moteur;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotationEtatProprete : ContentView
    {
        /// <summary>
        /// The default mode is TwoWay, so a value set from a button reaches the bound source
        /// without the binding naming a mode. The default of 0 matches no button, so nothing is
        /// checked at first.
        /// </summary>
        public static readonly BindableProperty NoteEtatProperty =
            BindableProperty.Create(propertyName: "NoteEtat",
                returnType: typeof(int),
                declaringType: typeof(NotationEtatProprete),
                defaultValue: 0,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: NoteEtatChanged);

        public static readonly BindableProperty NotePropreteProperty =
            BindableProperty.Create(propertyName: "NoteProprete",
                returnType: typeof(int),
                declaringType: typeof(NotationEtatProprete),
                defaultValue: 0,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: NotePropreteChanged);

        /// <summary>
        /// InitializeComponent creates the Etat and Propre button fields that both Refresh methods
        /// and all handlers use.
        /// </summary>
        public NotationEtatProprete ()
		{
			InitializeComponent ();
		}

        public int NoteEtat
        {
            set
            {
                SetValue(NoteEtatProperty, value);
            }
            get
            {
                return (int)GetValue(NoteEtatProperty);
            }
        }

        public int NoteProprete
        {
            set
            {
                SetValue(NotePropreteProperty, value);
            }
            get
            {
                return (int)GetValue(NotePropreteProperty);
            }
        }

        /// <summary>
        /// For values 1 to 4 only the matching button is set to checked, and the other three are
        /// left as they are. For example, NoteEtat = 3 sets only Etat3.IsChecked.
        /// </summary>
        public void RefreshNoteEtat()
        {
            switch (NoteEtat)
            {
                case 1:
                    Etat1.IsChecked = true;
                    break;
                case 2:
                    Etat2.IsChecked = true;
                    break;
                case 3:
                    Etat3.IsChecked = true;
                    break;
                case 4:
                    Etat4.IsChecked = true;
                    break;
                // Any value outside 1 to 4, such as the default 0, a negative number or 5,
                // unchecks all four Etat buttons.
                default:
                    Etat1.IsChecked = false;
                    Etat2.IsChecked = false;
                    Etat3.IsChecked = false;
                    Etat4.IsChecked = false;
                    break;
            }
        }

        public void RefreshNoteProprete()
        {
            switch (NoteProprete)
            {
                case 1:
                    Propre1.IsChecked = true;
                    break;
                case 2:
                    Propre2.IsChecked = true;
                    break;
                case 3:
                    Propre3.IsChecked = true;
                    break;
                case 4:
                    Propre4.IsChecked = true;
                    break;
                // Same rule as the Etat rows: a NoteProprete outside 1 to 4 clears all four Propre
                // buttons.
                default:
                    Propre1.IsChecked = false;
                    Propre2.IsChecked = false;
                    Propre3.IsChecked = false;
                    Propre4.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Runs when the stored value changes, whether from code, a binding or a StateChanged
        /// handler, and redraws the buttons from the new value.
        /// </summary>
        private static void NoteEtatChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NotationEtatProprete).RefreshNoteEtat();
        }

        private static void NotePropreteChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as NotationEtatProprete).RefreshNoteProprete();
        }

        /// <summary>
        /// Fires on uncheck as well as check, and only a checked state writes the rating, so
        /// unchecking Etat1 leaves NoteEtat unchanged. Checking it sets 1, and the refresh that
        /// follows sets Etat1 checked again.
        /// </summary>
        private void Etat1_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteEtat = 1;
            }
        }

        private void Etat2_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteEtat = 2;
            }
        }

        private void Etat3_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteEtat = 3;
            }
        }

        private void Etat4_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteEtat = 4;
            }
        }

        /// <summary>
        /// The Propre handlers follow the Etat pattern and write 1 to 4 into NoteProprete, the
        /// range RefreshNoteProprete maps back to buttons.
        /// </summary>
        private void Propre1_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteProprete = 1;
            }
        }

        private void Propre2_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteProprete = 2;
            }
        }

        private void Propre3_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteProprete = 3;
            }
        }

        /// <summary>
        /// Checking Propre4 sets 4, the highest value either Refresh method matches to a button.
        /// </summary>
        private void Propre4_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if ((sender as Syncfusion.XForms.Buttons.SfRadioButton).IsChecked.Value == true)
            {
                NoteProprete = 4;
            }
        }
    }
}
