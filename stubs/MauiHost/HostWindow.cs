// Stands in for the platform's window: it creates the application's window as a platform head
// does, gives the window and each page shown a handler (a console has no native view, so the
// handler holds none), and shows the alerts, action sheets and prompts that pages ask for.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;

namespace MauiHost;

public sealed class HostWindow
{
    public Window Window { get; private set; }
    public MauiContext Context { get; }

    /// <summary>The dialog a page is waiting on, if any: its lines and what each button answers.</summary>
    public Dialog Pending { get; private set; }

    public HostWindow(MauiApp app) => Context = new MauiContext(new Services(app.Services, this));

    public void Open(Application application)
    {
        Window = (Window)((IApplication)application).CreateWindow(new ActivationState(Context));
        Window.Handler = new HostHandler(Context, Window);
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
    }

    /// <summary>A page gets a handler the first time it is shown, as on a platform.</summary>
    public void Show(Page page)
    {
        if (page != null && page.Handler == null)
            page.Handler = new HostHandler(Context, page);
    }

    public sealed class Dialog
    {
        public string Title, Message, Placeholder;
        public bool HasEntry;
        public string Text;
        public List<(string Label, Action Answer)> Buttons = new();
    }

    Task<T> Ask<T>(Dialog dialog, TaskCompletionSource<T> result)
    {
        Pending = dialog;
        result.Task.ContinueWith(_ => { if (Pending == dialog) Pending = null; }, TaskContinuationOptions.ExecuteSynchronously);
        return result.Task;
    }

    Task<bool> Alert(Page page, AlertArguments a)
    {
        var r = new TaskCompletionSource<bool>();
        var d = new Dialog { Title = a.Title, Message = a.Message };
        if (a.Accept != null) d.Buttons.Add((a.Accept, () => r.TrySetResult(true)));
        if (a.Cancel != null) d.Buttons.Add((a.Cancel, () => r.TrySetResult(false)));
        return Ask(d, r);
    }

    Task<string> ActionSheet(Page page, ActionSheetArguments a)
    {
        var r = new TaskCompletionSource<string>();
        var d = new Dialog { Title = a.Title };
        foreach (var b in (a.Buttons ?? []).Append(a.Destruction).Append(a.Cancel).Where(b => b != null))
            d.Buttons.Add((b, () => r.TrySetResult(b)));
        return Ask(d, r);
    }

    Task<string> Prompt(Page page, PromptArguments a)
    {
        var r = new TaskCompletionSource<string>();
        var d = new Dialog { Title = a.Title, Message = a.Message, Placeholder = a.Placeholder, HasEntry = true, Text = a.InitialValue };
        d.Buttons.Add((a.Accept, () => r.TrySetResult(d.Text ?? "")));
        d.Buttons.Add((a.Cancel, () => r.TrySetResult(null)));
        return Ask(d, r);
    }

    /// <summary>The app's services, plus the dialog delegates that MAUI looks for under its keys.</summary>
    sealed class Services(IServiceProvider inner, HostWindow window) : IServiceProvider, IKeyedServiceProvider
    {
        public object GetService(Type serviceType) => inner.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
        {
            "Microsoft.Maui.Controls.DisplayAlert" => (Func<Page, AlertArguments, Task<bool>>)window.Alert,
            "Microsoft.Maui.Controls.DisplayActionSheet" => (Func<Page, ActionSheetArguments, Task<string>>)window.ActionSheet,
            "Microsoft.Maui.Controls.DisplayPrompt" => (Func<Page, PromptArguments, Task<string>>)window.Prompt,
            _ => (inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
        };

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} for key {serviceKey}");
    }

    /// <summary>The handler of the window and of each page shown: a console has no native view to keep in step.</summary>
    sealed class HostHandler(IMauiContext context, IElement element) : IViewHandler
    {
        public IMauiContext MauiContext { get; private set; } = context;
        public IElement VirtualView { get; private set; } = element;
        IView IViewHandler.VirtualView => VirtualView as IView;
        public object PlatformView => null;
        public bool HasContainer { get; set; }
        public object ContainerView => null;

        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        public void Invoke(string command, object args = null) { }
        public void DisconnectHandler() { }
        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => new(widthConstraint, heightConstraint);
        public void PlatformArrange(Rect frame) { }
    }
}
