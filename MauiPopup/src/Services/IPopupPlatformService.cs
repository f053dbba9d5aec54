using MauiPopup.Views;

namespace MauiPopup.Services;

/// <summary>
/// Platform-specific popup overlay attachment service.
/// </summary>
internal interface IPopupPlatformService
{
    /// <summary>
    /// When false, the manager falls back to modal pages.
    /// </summary>
    bool IsSupported { get; }
    Task ShowPopupAsync(BasePopupPage page);
    /// <summary>
    /// Called after the popup has been removed from the stack.
    /// </summary>
    Task DismissPopupAsync(BasePopupPage page);
}
