/*
 * Starts the WinUI application: COM wrappers are set up first, then Application.Start runs its
 * callback on the UI thread.
 */
using WinRT;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;

namespace Jalvoto.Glam.Mobile.WinUI;

public static class Program
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", "3.0.0.2605")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.STAThread]
    private static void Main(string[] args)
    {
        WinRT.ComWrappersSupport.InitializeComWrappers();
        global::Microsoft.UI.Xaml.Application.Start((p) => {
            // The dispatcher-queue context makes awaits on this thread resume on it, and it is
            // installed before App is constructed.
            var context = new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread());
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            _ = new App();
        });
    }
}
