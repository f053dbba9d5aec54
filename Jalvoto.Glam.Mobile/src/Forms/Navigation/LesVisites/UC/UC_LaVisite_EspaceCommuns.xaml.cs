/*
 * Code-behind for a XAML content view whose constructor only loads its compiled markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_EspaceCommuns : ContentView
{
    #region Constructeur

    public UC_LaVisite_EspaceCommuns()
    {
        // Named XAML elements stay null until this call builds them.
        InitializeComponent();
    }

    #endregion
}
