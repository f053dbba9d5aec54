/*
 * Builds the application at startup, setting an AppShell as main page between two log entries and
 * writing any startup exception to the console before rethrowing it.
 */
#region

using Jalvoto.Glam.Moteur.V_m;
using Microsoft.Extensions.Logging;
using Serilog;

#endregion

namespace Jalvoto.Glam.Mobile;

/// <inheritdoc />
public partial class App : Microsoft.Maui.Controls.Application
{
    #region -> Construction

    public App()
    {
        try
        {
            InitializeComponent();

            Log.Information("Avant MainPage");
            MainPage = new AppShell();
            Log.Information("Après MainPage");
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            // A bare throw keeps the original stack trace, so startup still fails after the
            // console write.
            throw;
        }
    }

    #endregion

    private sealed partial class NestedState
    {
        public NestedState()
        {
        }
    }
}
