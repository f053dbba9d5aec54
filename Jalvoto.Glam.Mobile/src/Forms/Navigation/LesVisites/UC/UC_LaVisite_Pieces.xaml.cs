/*
 * Lets a bound visit-result view model scroll this view's piece list back to the top by giving it
 * the ResetScroll delegate. Expanding an accordion section also scrolls back to the top.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_Pieces : ContentView
{
    public UC_LaVisite_Pieces()
    {
        InitializeComponent();
        var vars = BindingContext;
    }

    protected override void OnBindingContextChanged()
    {
        // Only the two visit-result view model types get the delegate; any other context,
        // including null, falls to default and is left untouched.
        switch (BindingContext)
        {
            case ResultatVisiteViewModel:
                (BindingContext as ResultatVisiteViewModel).ResetScrollView = ResetScroll;
                break;

            case ResultatVisite2022ViewModel:
                (BindingContext as ResultatVisite2022ViewModel).ResetScrollView = ResetScroll;
                break;

            default:
                break;
        }

        base.OnBindingContextChanged();
    }

    public async Task ResetScroll()
    {
        // Scrolls to the top-left corner, animated.
        await ScrollPiece.ScrollToAsync(0, 0, true);
    }

    /// <summary>
    /// The handler is async void because event handlers must return void. It runs before each
    /// section expands.
    /// </summary>
    private async void Accordion_Expanding(object sender, Syncfusion.Maui.Accordion.ExpandingAndCollapsingEventArgs e)
    {
        await ResetScroll();
    }
}
