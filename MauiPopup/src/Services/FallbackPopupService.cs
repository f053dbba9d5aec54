using Microsoft.Maui.Controls;
using MauiPopup.Views;

namespace MauiPopup.Services;

/// <summary>
/// Fallback popup delivery using Navigation.PushModalAsync.
/// Used when platform-specific overlay is unavailable.
/// </summary>
internal class FallbackPopupService : IPopupPlatformService
{
    /// <summary>
    /// Always true, so the manager never skips this service on support grounds.
    /// </summary>
    public bool IsSupported => true;

    public async Task ShowPopupAsync(BasePopupPage page)
    {
        var mainPage = PageResolver.GetCurrentPage();
        if (mainPage is not null)
        {
            // When no current page resolves, nothing is pushed and the call still completes
            // without error.
            await mainPage.Navigation.PushModalAsync(page);
        }
    }

    public async Task DismissPopupAsync(BasePopupPage page)
    {
        var mainPage = PageResolver.GetCurrentPage();
        // Pops only when the given page is the top modal.
        var modalStack = mainPage?.Navigation.ModalStack;
        if (modalStack?.Count > 0 && ReferenceEquals(modalStack[modalStack.Count - 1], page))
        {
            await mainPage!.Navigation.PopModalAsync();
        }
    }
}
