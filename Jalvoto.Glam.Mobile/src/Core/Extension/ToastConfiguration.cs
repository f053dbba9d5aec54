/*
 * Holds a toast's text, background colour and display time in milliseconds. Toast fills it, and
 * DisableToast waits Duration, 3000 by default, before hiding it.
 */
namespace Jalvoto.Glam.Mobile.Core.Extension
{
    // Toast
    public class ToastConfiguration
    {
        public string Message { get; set; }
        public Color BackgroundColor { get; set; }
        public int Duration { get; set; }

        public ToastConfiguration(string message, Color backgroundColor, int duration = 3000)
        {
            Message = message;
            BackgroundColor = backgroundColor;
            Duration = duration;

        }
    }
}
