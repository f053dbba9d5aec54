using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;
#if WINDOWS
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using WUXC = Microsoft.UI.Xaml.Controls;
using Windows.UI.Core;
#endif

namespace Jalvoto.Glam.Mobile.Helpers;
/// <summary>
/// Pointer shapes the helper can show on Windows.
/// </summary>
public enum CursorIcon {
    Wait,
    Hand,
    Arrow,
    IBeam,
    Cross,
    SizeAll,
}
