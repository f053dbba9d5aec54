using Microsoft.Maui;
using Microsoft.Maui.Controls;

#if WINDOWS
using Jalvoto.Glam.Mobile.Platforms.Windows;
#endif

namespace Jalvoto.Glam.Mobile.Helpers;

public class CursorBehavior
{
    /// <summary>
    /// Used from XAML as CursorBehavior.Cursor. Because Arrow is the default, setting Arrow raises
    /// no change and attaches nothing.
    /// </summary>
    public static readonly BindableProperty CursorProperty =
            BindableProperty.CreateAttached("Cursor", typeof(CursorIcon), typeof(CursorBehavior), CursorIcon.Arrow, BindingMode.TwoWay, propertyChanged: CursorChanged);

    private static void CursorChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is VisualElement visualElement)
        {
            // The context comes from the main page's handler. Before that handler exists it is
            // null, and SetCustomCursor throws.
#if WINDOWS
            visualElement.SetCustomCursor((CursorIcon)newvalue, Application.Current?.MainPage?.Handler?.MauiContext!);
#endif
        }
    }

    /// <summary>
    /// Permet de récupérer l'icone du curseur de la souris
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    public static CursorIcon GetCursor(BindableObject view)
    {
        return (CursorIcon)view.GetValue(CursorProperty);
    }

    /// <summary>
    /// Définit l'icone du curseur de la souris
    /// </summary>
    /// <param name="view"></param>
    /// <param name="value"></param>
    public static void SetCursor(BindableObject view, CursorIcon value)
    {
        view.SetValue(CursorProperty, value);
    }
}
