using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using MauiPopup.Services;

namespace MauiPopup.Views;

/// <summary>
/// The page every popup derives from (missing from the first commit, written from its callers:
/// PopupAction, PopupManager, FallbackPopupService and Jalvoto.Glam.Mobile's LoadingPopup). It is shown over the
/// current page; HorizontalOptions and VerticalOptions place its content and ForegroundColor paints
/// the content's background. PopupManager completes returnResultTask when the popup closes.
/// </summary>
public class BasePopupPage : ContentPage
{
    public static readonly BindableProperty ForegroundColorProperty =
        BindableProperty.Create(nameof(ForegroundColor), typeof(Color), typeof(BasePopupPage), null);

    public static readonly BindableProperty HorizontalOptionsProperty =
        BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(BasePopupPage), LayoutOptions.Fill);

    public static readonly BindableProperty VerticalOptionsProperty =
        BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(BasePopupPage), LayoutOptions.Fill);

    private CancellationTokenSource? _autoCloseCancellation;

    /// <summary>
    /// Completed with the popup's result when it closes (null when closed without a value).
    /// </summary>
    public TaskCompletionSource<object?> returnResultTask { get; } =
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    public Color ForegroundColor
    {
        get => (Color)GetValue(ForegroundColorProperty);
        set => SetValue(ForegroundColorProperty, value);
    }

    public LayoutOptions HorizontalOptions
    {
        get => (LayoutOptions)GetValue(HorizontalOptionsProperty);
        set => SetValue(HorizontalOptionsProperty, value);
    }

    public LayoutOptions VerticalOptions
    {
        get => (LayoutOptions)GetValue(VerticalOptionsProperty);
        set => SetValue(VerticalOptionsProperty, value);
    }

    /// <summary>
    /// When set, the popup closes by itself (result null) this long after it is shown.
    /// </summary>
    public TimeSpan? AutoCloseDelay { get; set; }

    public event EventHandler? PopupAppearing;
    public event EventHandler? PopupDisappearing;
    public event EventHandler<PopupDismissedEventArgs>? Dismissed;

    internal void NotifyAppearing() => PopupAppearing?.Invoke(this, EventArgs.Empty);

    internal void NotifyDisappearing() => PopupDisappearing?.Invoke(this, EventArgs.Empty);

    internal void RaiseDismissed(object? result) => Dismissed?.Invoke(this, new PopupDismissedEventArgs(result));

    internal void StartAutoCloseTimer()
    {
        CancelAutoCloseTimer();
        if (AutoCloseDelay is not { } delay)
            return;

        var cancellation = new CancellationTokenSource();
        _autoCloseCancellation = cancellation;
        _ = CloseAfterAsync(delay, cancellation.Token);
    }

    internal void CancelAutoCloseTimer()
    {
        _autoCloseCancellation?.Cancel();
        _autoCloseCancellation?.Dispose();
        _autoCloseCancellation = null;
    }

    private async Task CloseAfterAsync(TimeSpan delay, CancellationToken token)
    {
        try
        {
            await Task.Delay(delay, token);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        // Closes only while this popup is still the one on top.
        if (PopupManager.CurrentPopup == this)
            await PopupManager.CloseCurrentAsync(null);
    }

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == ContentProperty.PropertyName
            || propertyName == ForegroundColorProperty.PropertyName
            || propertyName == HorizontalOptionsProperty.PropertyName
            || propertyName == VerticalOptionsProperty.PropertyName)
        {
            ApplyToContent();
        }
    }

    /// <summary>
    /// Places and paints the content with the values the popup was given.
    /// </summary>
    private void ApplyToContent()
    {
        if (Content is null)
            return;

        if (IsSet(HorizontalOptionsProperty))
            Content.HorizontalOptions = HorizontalOptions;
        if (IsSet(VerticalOptionsProperty))
            Content.VerticalOptions = VerticalOptions;
        if (ForegroundColor is not null)
            Content.BackgroundColor = ForegroundColor;
    }
}
