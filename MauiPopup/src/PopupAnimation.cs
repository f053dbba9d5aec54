namespace MauiPopup;

/// <summary>
/// Defines the animation style used when showing or dismissing a popup.
/// </summary>
public enum PopupAnimation
{
    /// <summary>No animation — popup appears/disappears instantly.</summary>
    None,
    /// <summary>Fade transition.</summary>
    Fade,
    /// <summary>Scale transition.</summary>
    Scale,
    /// <summary>Slides up from the bottom edge.</summary>
    SlideUp,
    /// <summary>Slides down from the top edge.</summary>
    SlideDown
}
