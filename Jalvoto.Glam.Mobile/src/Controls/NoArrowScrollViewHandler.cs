/*
 * Marks arrow-key presses on a Windows ScrollViewer as handled whenever focus sits inside a
 * Syncfusion combo box. ConnectHandler attaches the KeyDown hook and DisconnectHandler removes it;
 * other keys and other focus targets pass through.
 */
using Microsoft.Maui.Handlers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace Jalvoto.Glam.Mobile.Controls;

public class NoArrowScrollViewHandler : ScrollViewHandler
{
    protected override void ConnectHandler(ScrollViewer platformView)
    {
        base.ConnectHandler(platformView);
        platformView.KeyDown += OnPlatformKeyDown;
    }

    protected override void DisconnectHandler(ScrollViewer platformView)
    {
        // Removing the hook before the base disconnect leaves the released ScrollViewer holding no
        // reference to this handler.
        platformView.KeyDown -= OnPlatformKeyDown;
        base.DisconnectHandler(platformView);
    }

    private void OnPlatformKeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key == VirtualKey.Left
                        || e.Key == VirtualKey.Up
                        || e.Key == VirtualKey.Right
                        || e.Key == VirtualKey.Down)
        {
            // le composant SfComboBox a le focus
            var element = FocusManager.GetFocusedElement(PlatformView.XamlRoot) as Microsoft.UI.Xaml.FrameworkElement;
            if (IsInsideSfComboBox(element))
            {
                e.Handled = true;
            }
        }
    }

    private bool IsInsideSfComboBox(Microsoft.UI.Xaml.FrameworkElement? element)
    {
        // Walks up Parent links. A null element or a parent that is not a FrameworkElement ends
        // the walk with false, and a type name matches only if it contains both words, ignoring
        // case.
        while (element != null)
        {
            string typeName = element.GetType().FullName ?? string.Empty;
            if (typeName.Contains("Syncfusion", StringComparison.OrdinalIgnoreCase)
                && typeName.Contains("ComboBox", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            element = element.Parent as Microsoft.UI.Xaml.FrameworkElement;
        }

        return false;
    }
}
