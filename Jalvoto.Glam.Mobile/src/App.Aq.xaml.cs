/*
 * Nests a private, sealed, partial class inside the partial App class, and its only member here is
 * an empty public constructor.
 */
using Jalvoto.Glam.Mobile.Forms.Navigation;
using Microsoft.Extensions.Logging;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

using Newtonsoft.Json;


using Serilog;
using Serilog.Sinks.SystemConsole.Themes;

using Syncfusion.Maui.Core.Hosting;
using Syncfusion.Licensing;
using Syncfusion.Maui.Popup;


namespace Jalvoto.Glam.Mobile
{
    public partial class App : Application
    {
        private sealed partial class aq
        {


            /// <summary>
            /// Public parameterless constructor with an empty body, so creating an instance runs no
            /// setup logic of its own.
            /// </summary>
            public aq() { }

        }

    }
}
