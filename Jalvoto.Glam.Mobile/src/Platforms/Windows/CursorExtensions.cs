/*
 * Gives a MAUI element a chosen mouse cursor on Windows. SetCustomCursor converts the element to
 * its WinUI view and hooks pointer enter and exit: entering sets the cursor mapped from the
 * CursorIcon, and exiting sets Arrow. ChangeCursor applies each cursor and GetCursor does the
 * mapping.
 */
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'CoreCursor.CoreCursor(CoreCursorType, uint)' is unsupported on: 'ios', 'maccatalyst'
using System.Reflection;

using Windows.UI.Core;

using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;

using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls;

using Jalvoto.Glam.Mobile.Helpers;

namespace Jalvoto.Glam.Mobile.Platforms.Windows;

public static class CursorExtensions
{
    /// <summary>
    /// Définit le curseur à afficher
    /// </summary>
    /// <param name="visualElement"></param>
    /// <param name="cursor"></param>
    /// <param name="mauiContext"></param>
    /// <exception cref="ArgumentNullException"></exception>
    public static void SetCustomCursor(this VisualElement visualElement, CursorIcon cursor, IMauiContext mauiContext)
    {
        // A null context, as when the main page has no handler yet, throws here before any hook is
        // added.
        ArgumentNullException.ThrowIfNull(mauiContext, nameof(mauiContext));

        // Windows
        var view = visualElement.ToPlatform(mauiContext);
        // Each call adds a new pair of hooks; the lambdas capture the cursor value passed to that
        // call.
        view.PointerEntered += (sender, e) =>
        {
            ChangeCursor(view, InputCursor.CreateFromCoreCursor(new CoreCursor(GetCursor(cursor), 1)));
        };
        view.PointerExited += (sender, e) =>
        {
            ChangeCursor(view, InputCursor.CreateFromCoreCursor(new CoreCursor(GetCursor(CursorIcon.Arrow), 1)));
        };
    }

    /// <summary>
    /// ProtectedCursor is a protected member of UIElement, so it is set by reflection, with
    /// NonPublic among the binding flags and the cursor passed as the single argument.
    /// </summary>
    private static void ChangeCursor(this UIElement uiElement, InputCursor cursor)
    {
        // On indique à InvokeMember que la variable "cursor" est la nouvelle valeur de la propriété
        typeof(UIElement)
            .InvokeMember("ProtectedCursor",
                          BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty,
                          null,
                          uiElement,
                          [cursor]);
    }

    private static CoreCursorType GetCursor(CursorIcon cursor)
    {
        // Six CursorIcon values map by name; any other value falls back to Arrow.
        return cursor switch
        {
            CursorIcon.Hand => CoreCursorType.Hand,
            CursorIcon.IBeam => CoreCursorType.IBeam,
            CursorIcon.Cross => CoreCursorType.Cross,
            CursorIcon.Arrow => CoreCursorType.Arrow,
            CursorIcon.SizeAll => CoreCursorType.SizeAll,
            CursorIcon.Wait => CoreCursorType.Wait,
            _ => CoreCursorType.Arrow
        };
    }
}
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'CoreCursor.CoreCursor(CoreCursorType, uint)' is unsupported on: 'ios', 'maccatalyst'
