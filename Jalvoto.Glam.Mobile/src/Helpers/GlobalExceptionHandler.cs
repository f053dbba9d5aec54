using Serilog;
using Sentry;

using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Code;

namespace Jalvoto.Glam.Mobile.Helpers;

/// <summary>
/// Gestionnaire global des exceptions non gérées de l'application.
/// Affiche une popup explicite pour les erreurs métier et capture les autres.
/// </summary>
public static class GlobalExceptionHandler
{
    /// <summary>
    /// Maximum length of the detail text passed on for the popup.
    /// </summary>
    private const int LONGUEUR_MAX_POPUP = 1500;

    /// <summary>
    /// Gère une exception non capturée avec affichage d'une popup utilisateur
    /// </summary>
    /// <param name="ex">Exception à gérer</param>
    /// <param name="source">Source de l'exception</param>
    public static void HandleException(Exception? ex, string? source = null)
    {
        // A null exception is ignored.
        if (ex == null)
            return;

        // Logging and reporting run before the popup. Every failure is swallowed, so this method
        // never throws back to its caller.
        try
        {
            Log.Error(ex, "Exception non gérée [{Source}]", source ?? "Unknown");
            SentryHelper.CaptureException(ex);

            var estErreurMetier = ex is ErreurMetierException;
            var message = ConstruireMessage(ex, estErreurMetier);
            var titre = estErreurMetier ? "Opération impossible" : "Erreur";

            // The popup has to run on the UI thread. It is only queued here, so this method
            // returns before the user sees it.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await message.AlertAsync(titre);
                }
                catch { }
            });
        }
        catch { }
    }


    /// <summary>
    /// Construit le message d'exception pour affichage utilisateur
    /// </summary>
    /// <param name="ex">Exception</param>
    /// <param name="estErreurMetier">Est-ce une erreur métier</param>
    /// <returns>Message formaté</returns>
    private static string ConstruireMessage(Exception ex, bool estErreurMetier)
    {
        // When the application view model is not available, the raw message is shown after
        // masking.
        var messageDetail = ApplicationViewModel.Instance?.AfficherException(ex, LONGUEUR_MAX_POPUP)
                            ?? Jalvoto.Glam.Models.Helpers.MasquageSecretsHelper.Masquer(ex.Message);

        // Pour les erreurs métier, on affiche le message tel quel (il est déjà clair)
        return estErreurMetier ? messageDetail : $"Une erreur inattendue s'est produite :\n{messageDetail}";
    }
}
