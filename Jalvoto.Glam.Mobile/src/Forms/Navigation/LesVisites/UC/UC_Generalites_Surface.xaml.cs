/*
 * Content view whose layout comes from compiled XAML markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Generalites_Surface : ContentView
{
    public UC_Generalites_Surface()
    {
        // Named XAML elements stay null until this runs.
        InitializeComponent();
    }
}
