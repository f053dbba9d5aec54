/*
 * A content view whose constructor only builds its generated layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    public partial class UC_LaVisite_Menu : ContentView
    {
        public UC_LaVisite_Menu ()
        {
            this.InitializeComponent ();
        }
    }
}
