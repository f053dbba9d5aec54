// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider (package Syncfusion.Licensing, not served
// here). The licence check stays in force: a stand-in cannot validate a key, so no key counts as valid
// and the controls run as the trial does: they work and the unlicensed notice is written to the log once.
using System.Diagnostics;

namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    private static readonly object gate = new();
    private static string registeredKey;
    private static bool noticeWritten;

    /// <summary>Registers the application's licence key (App.xaml.cs calls it before any control is created).</summary>
    public static void RegisterLicense(string licenseKey)
    {
        lock (gate)
            registeredKey = licenseKey;
    }

    /// <summary>
    /// Called by each Syncfusion.Maui stand-in control when it is created. Returns whether the registered
    /// key is valid: never, since the stand-in cannot validate one. The unlicensed notice goes to the log
    /// (Trace and standard error) the first time only.
    /// </summary>
    public static bool ValidateLicense()
    {
        lock (gate)
        {
            if (noticeWritten)
                return false;
            noticeWritten = true;
            var reason = string.IsNullOrWhiteSpace(registeredKey)
                ? "no licence key was registered"
                : "the registered licence key could not be validated";
            var notice = "Syncfusion licence: " + reason + "; the controls run unlicensed (trial mode).";
            Trace.TraceWarning(notice);
            Console.Error.WriteLine(notice);
            return false;
        }
    }
}
