using Sentry;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Code;

/// <summary>
/// Envoi des erreurs et des messages à Sentry. Sentry n'envoie rien tant qu'aucun DSN n'est configuré.
/// </summary>
public static class SentryHelper
{
    public static void CaptureException(Exception ex)
    {
        SentrySdk.CaptureException(ex);
    }

    public static void CaptureMessage(string message, SentryLevel level)
    {
        SentrySdk.CaptureMessage(message, level);
    }

    /// <summary>
    /// Rattache les événements suivants à l'utilisateur connecté et à son organisme.
    /// </summary>
    public static void ConfigureScopeAfterLogin()
    {
        var user = ApplicationViewModel.Instance?.Session?.User;
        if (user == null)
            return;

        SentrySdk.ConfigureScope(scope =>
        {
            scope.User = new SentryUser { Id = user.UtilisateurID.ToString() };
            scope.SetTag("organisme", user.OrganismeID?.ToString() ?? "");
        });
    }
}
