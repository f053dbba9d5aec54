/*
 * Code-behind for a page built either with no data or bound to a ResultatVisite2022ViewModel
 * created from a VisiteMoteur.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

public partial class TestView : ContentPage
{
    public TestView()
    {
        InitializeComponent();
    }

    private void Button_Clicked(object sender, EventArgs e)
    {

    }

    public TestView(VisiteMoteur moteur)
    {
        InitializeComponent();

        // This is assigned after InitializeComponent so the bindings in the loaded markup resolve
        // against this view model.
        BindingContext = new ResultatVisite2022ViewModel(moteur);
    }
}
