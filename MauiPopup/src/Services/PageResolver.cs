using Microsoft.Maui.Controls;

namespace MauiPopup.Services;

/// <summary>
/// Resolves the current page and MauiContext for popup delivery.
/// </summary>
internal static class PageResolver
{
    internal static Page? GetCurrentPage()
    {
        // MainPage takes precedence; the first window's page is used only when MainPage is null.
        return Application.Current?.MainPage
            ?? Application.Current?.Windows?.FirstOrDefault()?.Page;
    }

    internal static IMauiContext? GetMauiContext()
    {
        // Null until the current page has a handler attached.
        return GetCurrentPage()?.Handler?.MauiContext;
    }
}
