using System;

namespace Jalvoto.Glam.Mobile.Core.Models;

/// <summary>
/// Classe pour stocker les paramètres qui ne doivent pas être gérés par le user du Mobile plustôt global au Glam
/// </summary>
public abstract class Settings
{
    /// <summary>
    /// Remise à zéro des données
    /// </summary>
    public abstract void Clear();
    /// <summary>
    /// Copies values from a previously saved instance into this one.
    /// </summary>
    public abstract void Set(Settings saved);
}

/// <summary>
/// Classe pour stocker les paramètres qui ne doivent pas être gérés par le user du Mobile plustôt global au Glam
/// </summary>
public class GlamSettings : Settings
{
    #region Info user
    public Guid? UtilisateurId { get; set; }
    public Guid? OrgnaismeId { get; set; }
    public string OrgnaNom { get; set; }
    /// <summary>
    /// Persisted with the user info; kept as stored.
    /// </summary>
    public int Guid_Index { get; set; }
    public string Dns { get; set; }
    public string UtilNom { get; set; }
    public string UtilPrenom { get; set; }
    public string UtilEmail { get; set; }
    /// <summary>
    /// Persisted alongside IsMotDePasseMemorise.
    /// </summary>
    public string UtilMotDePasse { get; set; }
    public bool IsMotDePasseMemorise { get; set; }
    public DateTime? DateActualisationCache { get; set; }
    public string VersionActualisationCache { get; set; }
    #endregion

    #region Gestion des accès en Settings
    public bool AccesFacturation { get; set; }
    public bool AccesGrilleMeuble { get; set; }
    public bool AccesGrilleCHR { get; set; }
    public bool AccesGrilleVelo { get; set; }
    #endregion

    /// <summary>
    /// Only the user id is reset; every other value, including the password, is kept.
    /// </summary>
    public override void Clear()
    {
        UtilisateurId = null;
    }

    //On ne set que les SettingsGenerales car nous n'avons pas, pour l'intant, des settings locaux.
    public override void Set(Settings saved)
    {
        // Only UtilisateurId and Dns are copied; anything that is not GlamSettings is ignored and
        // leaves this instance unchanged.
        var test = saved as GlamSettings;
        if (test != null)
        {
            UtilisateurId = test.UtilisateurId;
            Dns = test.Dns;
        }
    }
}
