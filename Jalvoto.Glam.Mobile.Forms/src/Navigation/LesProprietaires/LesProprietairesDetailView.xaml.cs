/*
 * A Xamarin.Forms content view whose markup is compiled at build time; its code-behind only loads
 * that markup.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesProprietairesDetailView : ContentView
    {

        public LesProprietairesDetailView()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
