using Sentry;
using Sentry.Protocol;
using System.Collections.Generic;
using Jalvoto.Glam.Models.Helpers;

namespace Jalvoto.Glam.Mobile.Code;

/// <summary>
/// Helper pour l'anonymisation des données avant envoi à Sentry
/// </summary>
public static class SentryMasquageHelper
{
    /// <summary>
    /// Masque les données sensibles du SentryEvent avant envoi.
    /// Couvre le message, les exceptions, les en-têtes HTTP et les données extra.
    /// </summary>
    public static SentryEvent? Masquer(SentryEvent evenement)
    {
        if (evenement is null)
        {
            return null;
        }

        // Each step handles its own null or empty case, so the event is returned even when it has
        // no request, extra or exceptions.
        MasquerMessage(evenement);
        MasquerExceptions(evenement);
        MasquerEnTetes(evenement);
        MasquerExtra(evenement);

        return evenement;
    }

    /// <summary>
    /// Masque les données sensibles d'un breadcrumb
    /// </summary>
    public static Breadcrumb? Masquer(Breadcrumb filAriane)
    {
        if (filAriane is null)
        {
            return null;
        }

        var messageMasque = MasquageSecretsHelper.Masquer(filAriane.Message);
        var donneesMasquees = MasquerDonnees(filAriane.Data);

        // The helper returns the same string instance when nothing was masked, so a new breadcrumb
        // is built only when the message or the data actually changed.
        if (ReferenceEquals(messageMasque, filAriane.Message) && donneesMasquees is null)
        {
            return filAriane;
        }

        return new Breadcrumb(
            messageMasque,
            filAriane.Type,
            donneesMasquees ?? filAriane.Data,
            filAriane.Category,
            filAriane.Level);
    }

    /// <summary>
    /// Masque les secrets dans le message de l'événement
    /// </summary>
    private static void MasquerMessage(SentryEvent evenement)
    {
        var message = evenement.Message;
        if (message is null)
        {
            return;
        }

        // The formatted text is preferred over the raw template, and the masked text replaces the
        // whole message only when masking changed it.
        var texte = message.Formatted ?? message.Message;
        var texteMasque = MasquageSecretsHelper.Masquer(texte);
        if (!ReferenceEquals(texteMasque, texte))
        {
            evenement.Message = texteMasque;
        }
    }

    /// <summary>
    /// Masque les secrets dans les valeurs des exceptions
    /// </summary>
    private static void MasquerExceptions(SentryEvent evenement)
    {
        var exceptions = evenement.SentryExceptions;
        if (exceptions is null)
        {
            return;
        }

        foreach (var exception in exceptions)
        {
            if (exception is not null)
            {
                exception.Value = MasquageSecretsHelper.Masquer(exception.Value);
            }
        }
    }

    /// <summary>
    /// Masque ou remplace les en-têtes HTTP sensibles du contexte Request
    /// </summary>
    private static void MasquerEnTetes(SentryEvent evenement)
    {
        var entetes = evenement.Request?.Headers;
        if (entetes is null || entetes.Count == 0)
        {
            return;
        }

        // The keys are copied first because assigning into the headers while enumerating them
        // directly would modify the collection during enumeration and throw.
        var cles = new List<string>(entetes.Keys);
        foreach (var cle in cles)
        {
            // Sensitive header names lose their whole value, while all other headers are only
            // pattern-masked.
            entetes[cle] = MasquageSecretsHelper.EstEnTeteSensible(cle)
                ? "[Filtré]"
                : MasquageSecretsHelper.Masquer(entetes[cle]);
        }
    }

    /// <summary>
    /// Masque les valeurs string pour les données extra
    /// </summary>
    private static void MasquerExtra(SentryEvent evenement)
    {
        if (evenement.Extra is null || evenement.Extra.Count == 0)
        {
            return;
        }

        // Replacements are gathered first and applied after the loop, because calling SetExtra
        // while enumerating Extra would modify the collection being enumerated.
        var remplacements = new List<KeyValuePair<string, string>>();
        foreach (var entree in evenement.Extra)
        {
            // Only string values are masked, and other extra values are left untouched.
            if (entree.Value is string valeurTexte)
            {
                var valeurMasquee = MasquageSecretsHelper.Masquer(valeurTexte);
                if (!ReferenceEquals(valeurMasquee, valeurTexte))
                {
                    remplacements.Add(new KeyValuePair<string, string>(entree.Key, valeurMasquee));
                }
            }
        }

        foreach (var remplacement in remplacements)
        {
            evenement.SetExtra(remplacement.Key, remplacement.Value);
        }
    }

    /// <summary>
    /// Masque les données clé/valeur d'un breadcrumb
    /// </summary>
    private static IReadOnlyDictionary<string, string>? MasquerDonnees(
        IReadOnlyDictionary<string, string>? donnees)
    {
        if (donnees is null || donnees.Count == 0)
        {
            return null;
        }

        Dictionary<string, string>? masquees = null;
        foreach (var entree in donnees)
        {
            // Sensitive keys are hidden entirely, whatever their value, and are not passed through
            // the pattern masking.
            var valeurMasquee = MasquageSecretsHelper.EstEnTeteSensible(entree.Key)
                ? "[Filtré]"
                : MasquageSecretsHelper.Masquer(entree.Value);
            if (!ReferenceEquals(valeurMasquee, entree.Value))
            {
                // The copy is made lazily on the first change, so null means nothing changed,
                // which the breadcrumb overload relies on to keep the original data.
                masquees ??= new Dictionary<string, string>(donnees);
                masquees[entree.Key] = valeurMasquee;
            }
        }

        return masquees;
    }
}
