using Jalvoto.Glam.Mobile.Helpers;
#if WINDOWS
using Jalvoto.Glam.Mobile.Platforms.Windows;
#endif

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    /// <summary>
    /// Stack layout carrying a ChangerCurseurAuSurvol flag, false by default; nothing in this class
    /// reads it, so setting it changes nothing here.
    /// </summary>
    public class CustomStackLayoutPointerCursorEffect : StackLayout
    {
        #region ChangerCurseurAuSurvol
        public static readonly BindableProperty ChangerCurseurAuSurvolProperty = BindableProperty.Create("ChangerCurseurAuSurvol", typeof(bool), typeof(CustomStackLayoutPointerCursorEffect), defaultValue: false);
        public bool ChangerCurseurAuSurvol { get => (bool)GetValue(ChangerCurseurAuSurvolProperty); set => SetValue(ChangerCurseurAuSurvolProperty, value); }
        #endregion

    }
}
