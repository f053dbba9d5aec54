/*
 * A content view holding two integer ratings, NoteEtat and NoteProprete, as two-way bindable
 * properties, each shown as a row of four radio buttons. When code or a binding sets a rating, its
 * changed callback calls the matching Refresh method, which checks the button for that number.
 * When the user checks a button, its handler writes that button's number back to the property, and
 * the binding carries it to the source. The two ratings are independent and share no state.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class NotationEtatProprete : ContentView
{
    /// <summary>
    /// Two-way mode by default lets a page binding get the value the user picks. The default 0
    /// matches no button, so a new control shows all four unchecked.
    /// </summary>
    public static readonly BindableProperty NoteEtatProperty = BindableProperty.Create(
                            propertyName: "NoteEtat",
                            returnType: typeof(int),
                            declaringType: typeof(NotationEtatProprete),
                            defaultValue: 0,
                            defaultBindingMode: BindingMode.TwoWay,
                            propertyChanged: NoteEtatChanged);

    public static readonly BindableProperty NotePropreteProperty = BindableProperty.Create(
                            propertyName: "NoteProprete",
                            returnType: typeof(int),
                            declaringType: typeof(NotationEtatProprete),
                            defaultValue: 0,
                            defaultBindingMode: BindingMode.TwoWay,
                            propertyChanged: NotePropreteChanged);          
    public NotationEtatProprete()
    {
        InitializeComponent();
    }

    public int NoteEtat
    {
        get { return (int)GetValue(NoteEtatProperty); }
        set { SetValue(NoteEtatProperty, value); }
    }

    public int NoteProprete
    {
        get { return (int)GetValue(NotePropreteProperty); }
        set { SetValue(NotePropreteProperty, value); }
    }

    /// <summary>
    /// Maps the rating onto the Etat buttons, e.g. NoteEtat 3 checks Etat3. Any value outside 1 to
    /// 4, such as the default 0 or a 5, unchecks all four.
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
            default: 
                Etat1.IsChecked = false;
                Etat2.IsChecked = false;
                Etat3.IsChecked = false;
                Etat4.IsChecked = false;
                break;
        }
    }
    /// <summary>
    /// Same mapping as RefreshNoteEtat, for NoteProprete and the Propre buttons.
    /// </summary>
    public void RefreshNoteProprete()
    {
        switch(NoteProprete)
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
            default:
                Propre1.IsChecked = false;
                Propre2.IsChecked = false;
                Propre3.IsChecked = false;
                Propre4.IsChecked = false;
                break;
        }
    }

    /// <summary>
    /// BindableProperty calls this only when the stored value changes. The cast assumes the owner
    /// is this control.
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
    /// This fires for unchecking as well as checking. Only the checked case writes, so when another
    /// button takes over, the unchecked one's event leaves the new value in place. The write then
    /// runs through NoteEtatChanged to RefreshNoteEtat, which sets the same button checked again.
    /// </summary>
    private void Etat1_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if(((RadioButton)sender).IsChecked)
        NoteEtat = 1;
    }
    private void Etat2_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((RadioButton)sender).IsChecked)
            NoteEtat = 2;
    }
    private void Etat3_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((RadioButton)sender).IsChecked)
            NoteEtat = 3;
    }
    private void Etat4_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((RadioButton)sender).IsChecked)
            NoteEtat = 4;
    }
    /// <summary>
    /// Works like the Etat handlers: a checked Propre button writes its number, 1 to 4, to
    /// NoteProprete.
    /// </summary>
    private void Propre1_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((RadioButton)sender).IsChecked)
            NoteProprete = 1;
    }
    private void Propre2_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((RadioButton)sender).IsChecked)
            NoteProprete = 2;
    }
    private void Propre3_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((RadioButton)sender).IsChecked)
            NoteProprete = 3;
    }
    private void Propre4_StateChanged(object sender, CheckedChangedEventArgs e)
    {
        if (((RadioButton)sender).IsChecked)
            NoteProprete = 4;
    }
}
