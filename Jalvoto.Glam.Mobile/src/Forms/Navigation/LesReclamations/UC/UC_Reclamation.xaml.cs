/*
 * A content view whose constructor builds its controls from the paired XAML markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC
{
    public partial class UC_Reclamation : ContentView
    {
        public UC_Reclamation()
        {
            InitializeComponent();
        }
    }
}
