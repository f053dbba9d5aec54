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
        // Pops only when a modal exists; the top modal is removed, which need not be the given
        // page.
        if (mainPage?.Navigation.ModalStack.Count > 0)
        {
            await mainPage.Navigation.PopModalAsync();
        }
    }
}
