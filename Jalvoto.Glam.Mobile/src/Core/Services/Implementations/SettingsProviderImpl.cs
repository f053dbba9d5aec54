using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Microsoft.Maui.Storage;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
  /// <summary>
  /// Class SettingsProviderImpl.
  /// Implements the <see cref="ISettingsProvider" />
  /// </summary>
  /// <seealso cref="ISettingsProvider" />
  public class SettingsProviderImpl : ISettingsProvider
  {
    #region Const
    /// <summary>
    /// The storage name
    /// </summary>
    private const string STORAGE_NAME = "Settings.txt";
    #endregion

    /// <summary>
    /// Gets the setting file.
    /// </summary>
    /// <value>The setting file.</value>
    private string SettingFile
    {
      get
      {
        return Path.Combine(FileSystem.AppDataDirectory, STORAGE_NAME);
      }
    }

    /// <summary>
    /// Loads this instance.
    /// </summary>
    /// <typeparam name="TSettings">The type of the t settings.</typeparam>
    /// <returns>TSettings.</returns>
    public TSettings Load<TSettings>()
        where TSettings : Settings, new()
    {
      try
      {
        // A missing file yields default settings rather than an error.
        if (!File.Exists(SettingFile))
          return new TSettings();

        // The JSON converter is resolved from the MvvmCross container on each call, so it must be
        // registered before the first load.
        var mvxJson = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxJsonConverter>();

        return mvxJson.DeserializeObject<TSettings>(File.ReadAllText(SettingFile));
      }
      catch (Exception)
      {
      }

      // Any read or parse error falls through to fresh defaults, with nothing logged.
      return new TSettings();
    }

    /// <summary>
    /// Saves the specified Settings object
    /// </summary>
    /// <param name="settings">The settings.</param>
    public void Save<TSettings>(TSettings settings)
        where TSettings : Settings, new()
    {
      try
      {
        var mvxJson = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxJsonConverter>();

        // The whole file is rewritten each time, and failures are only logged, never thrown to the
        // caller.
        File.WriteAllText(SettingFile, mvxJson.SerializeObject(settings));
      }
      catch (Exception ex)
      {
        Serilog.Log.Error(ex, $"Erreur sur le load des settings - {ex.Message}");
      }
    }
  }
}
