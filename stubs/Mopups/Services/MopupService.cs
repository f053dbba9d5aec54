// Stand-in for Mopups.Services.MopupService (Mopups package, not served here): pushes popups as
// modal pages on the navigation of the application's window page, on the UI thread, and keeps the
// stack of the popups it shows.
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Services
{
    public class MopupService : IPopupNavigation
    {
        private static readonly Lazy<IPopupNavigation> _instance = new(() => new MopupService());
        private readonly List<PopupPage> _popupStack = new();

        public static IPopupNavigation Instance => _instance.Value;

        public IReadOnlyList<PopupPage> PopupStack => _popupStack.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return OnUiThread(async () =>
            {
                await Navigation.PushModalAsync(page, false);
                _popupStack.Add(page);
                if (animate && page.Animation != null && page.Content != null)
                    await page.Animation.Appearing(page.Content, page);
            });
        }

        public Task PopAsync(bool animate = true)
        {
            return OnUiThread(async () =>
            {
                // Popping an empty stack does nothing in this stub, where Mopups throws.
                if (_popupStack.Count > 0)
                    await Remove(_popupStack[^1], animate);
            });
        }

        public Task PopAllAsync(bool animate = true)
        {
            return OnUiThread(async () =>
            {
                while (_popupStack.Count > 0)
                    await Remove(_popupStack[^1], animate);
            });
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            return OnUiThread(() => Remove(page, animate));
        }

        private static INavigation Navigation =>
            (Application.Current?.Windows.FirstOrDefault()?.Page
             ?? throw new InvalidOperationException("No window page to show the popup over.")).Navigation;

        /// <summary>
        /// Takes the popup off the modal stack; modals pushed above it are taken off and put back.
        /// </summary>
        private async Task Remove(PopupPage page, bool animate)
        {
            // A page that is not on the popup stack is skipped silently here, where Mopups throws
            // for it.
            if (!_popupStack.Remove(page))
                return;

            if (animate && page.Animation != null && page.Content != null)
                await page.Animation.Disappearing(page.Content, page);

            var navigation = Navigation;
            if (!navigation.ModalStack.Contains(page))
                return;

            var above = new Stack<Page>();
            while (navigation.ModalStack.Count > 0 && navigation.ModalStack[^1] != page)
                above.Push(await navigation.PopModalAsync(false));
            await navigation.PopModalAsync(false);
            while (above.Count > 0)
                await navigation.PushModalAsync(above.Pop(), false);
        }

        private static Task OnUiThread(Func<Task> action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || !dispatcher.IsDispatchRequired)
                return action();
            return dispatcher.DispatchAsync(action);
        }
    }
}
