// Stand-in for FFImageLoading.Svg.Maui.SvgCachedImage (FFImageLoading.Svg.Maui package, not served
// here): the SVG image of the namespace the app's XAML declares; it shows its source as
// CachedImage does (MAUI draws the image formats its platform reads).
using FFImageLoading.Maui;

namespace FFImageLoading.Svg.Maui
{
    public class SvgCachedImage : CachedImage
    {
    }
}
