using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    /// <summary>
    /// Contrôle personnalisé avec deux options : Oui / Non
    /// </summary>
    public partial class UC_QuestionOuiNon : ContentView
    {
        /// <summary>
        /// Constructeur du contrôle
        /// </summary>
        public UC_QuestionOuiNon()
        {
            // Builds the XAML tree; its bindings resolve against the BindingContext inherited from
            // the parent, since none is set here.
            InitializeComponent();
        }
    }
}
