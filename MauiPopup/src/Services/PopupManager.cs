/*
 * Keeps a stack of open popups and runs every show and close on the main thread. Each operation
 * first tries the platform service. If that call throws, a flag is set that sends that call and
 * all later ones to the modal-navigation fallback. Closing pops the stack and hands the page its
 * result before removing it from the screen.
 */
using System.Collections.Concurrent;
using Microsoft.Maui.ApplicationModel;
using MauiPopup.Views;

namespace MauiPopup.Services;

/// <summary>
/// Central popup stack management with MainThread dispatching.
/// </summary>
internal static class PopupManager
{
    /// <summary>
    /// The top of the stack is the most recently shown popup, which CurrentPopup reports.
    /// </summary>
    private static readonly ConcurrentStack<BasePopupPage> _popupStack = new();
    private static IPopupPlatformService? _platformService;
    private static readonly Lazy<FallbackPopupService> _fallback = new();
    private static readonly object _lock = new();
    /// <summary>
    /// Set when a platform call throws and never reset, so one failure moves all later popups to
    /// the fallback.
    /// </summary>
    private static bool _useFallback;

    internal static bool IsPopupOpen => !_popupStack.IsEmpty;

    internal static IPopupPlatformService PlatformService
    {
        get
        {
            if (_platformService is null)
            {
                lock (_lock)
                {
                    // The null check is repeated under the lock, so two first callers cannot each
                    // create a service.
                    _platformService ??= CreatePlatformService();
                }
            }
            return _platformService;
        }
    }

    private static IPopupPlatformService CreatePlatformService()
    {
        return new FallbackPopupService();
    }

    internal static async Task ShowAsync(BasePopupPage page)
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            try
            {
                if (!_useFallback && PlatformService.IsSupported)
                {
                    await PlatformService.ShowPopupAsync(page);
                    // The page is pushed only after the show succeeds, so a show that throws
                    // leaves the stack unchanged.
                    _popupStack.Push(page);
                    page.NotifyAppearing();
                    page.StartAutoCloseTimer();
                    return;
                }
            }
            catch (Exception)
            {
                _useFallback = true;
            }

            await _fallback.Value.ShowPopupAsync(page);
            _popupStack.Push(page);
            page.StartAutoCloseTimer();
        });
    }

    internal static async Task CloseCurrentAsync(object? returnValue)
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            // With no open popup, the call does nothing.
            if (!_popupStack.TryPop(out var page))
                return;

            page.CancelAutoCloseTimer();
            // The result is set before any dismissal call runs, so a failed dismissal cannot
            // withhold it from the caller.
            page.returnResultTask.TrySetResult(returnValue);
            page.NotifyDisappearing();
            page.RaiseDismissed(returnValue);

            try
            {
                if (!_useFallback && PlatformService.IsSupported)
                {
                    await PlatformService.DismissPopupAsync(page);
                    return;
                }
            }
            catch (Exception)
            {
                _useFallback = true;
            }

            await _fallback.Value.DismissPopupAsync(page);
        });
    }

    internal static async Task CloseAllAsync()
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            // Pops the newest popup first. Each page gets a null result, and if a platform
            // dismissal throws, the same page is retried through the fallback.
            while (_popupStack.TryPop(out var page))
            {
                page.CancelAutoCloseTimer();
                page.returnResultTask.TrySetResult(null);
                page.NotifyDisappearing();
                page.RaiseDismissed(null);

                try
                {
                    if (!_useFallback && PlatformService.IsSupported)
                    {
                        await PlatformService.DismissPopupAsync(page);
                        continue;
                    }
                }
                catch (Exception)
                {
                    _useFallback = true;
                }

                await _fallback.Value.DismissPopupAsync(page);
            }
        });
    }

    internal static BasePopupPage? CurrentPopup
        => _popupStack.TryPeek(out var page) ? page : null;
}
