namespace MauiPopup;

// Event args for popup dismissal with result
public class PopupDismissedEventArgs : EventArgs
{
    public object? Result { get; }

    /// <summary>
    /// Result may be null when the popup closes without a value.
    /// </summary>
    public PopupDismissedEventArgs(object? result)
    {
        Result = result;
    }
}
