/*
 * Content view whose two click handlers animate a horizontal scroller 400 units left or right per
 * click, keeping its vertical offset.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_HorizontalScrollPiecesAInspecter : ContentView
{
    public UC_HorizontalScrollPiecesAInspecter()
    {
        InitializeComponent();
    }

    private void ScrollLeft_Clicked(object sender, EventArgs e)
    {
        // The scroll task is not awaited, so the handler returns while the animation runs.
        HorizontalScroll.ScrollToAsync(HorizontalScroll.ScrollX - 400, HorizontalScroll.ScrollY, true);
    }

    private void ScrollRight_Clicked(object sender, EventArgs e)
    {
        HorizontalScroll.ScrollToAsync(HorizontalScroll.ScrollX + 400, HorizontalScroll.ScrollY, true);
    }
}
