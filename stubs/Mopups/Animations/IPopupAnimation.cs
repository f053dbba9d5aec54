// Stand-in for Mopups' popup animations (Mopups package, not served here): the type of
// PopupPage.Animation, which the app only switches off (Animation = null). No animation is provided.
using Mopups.Pages;

namespace Mopups.Animations.Base
{
    public interface IPopupAnimation
    {
        Task Appearing(View content, PopupPage page);
        Task Disappearing(View content, PopupPage page);
    }
}
