/*
 * A content view whose layout comes entirely from its compiled XAML markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LesMeubles_Complements : ContentView
{
    public UC_LesMeubles_Complements()
    {
        // Builds the XAML layout; named elements are null until this runs.
        InitializeComponent();
    }
}
