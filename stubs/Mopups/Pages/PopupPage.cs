// Stand-in for Mopups.Pages.PopupPage (Mopups package, not served here): a page shown over the
// current page by MopupService. Its content lies over a backdrop; a tap on the backdrop asks
// OnBackgroundClicked, and the popup closes when that answers true (by default when
// CloseWhenBackgroundIsClicked is true).
using Mopups.Animations.Base;
using Mopups.Services;

namespace Mopups.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public PopupPage()
        {
            ControlTemplate = new ControlTemplate(() =>
            {
                var backdrop = new BoxView { Color = Colors.Transparent };
                var tap = new TapGestureRecognizer();
                tap.Tapped += async (_, _) => await SendBackgroundClick();
                backdrop.GestureRecognizers.Add(tap);
                return new Grid { Children = { backdrop, new ContentPresenter() } };
            });
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>Played when the popup is pushed or removed with animate = true; none when null.</summary>
        public IPopupAnimation Animation { get; set; }

        /// <summary>Whether a tap on the backdrop closes the popup.</summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        private async Task SendBackgroundClick()
        {
            if (OnBackgroundClicked())
                await MopupService.Instance.RemovePageAsync(this);
        }
    }
}
