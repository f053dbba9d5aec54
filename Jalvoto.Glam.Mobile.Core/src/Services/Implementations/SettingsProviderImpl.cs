/*
 * Loads and saves application settings as one text file in the app data directory, using the text
 * serializer resolved from the MvvmCross container. Both operations log an exception instead of
 * rethrowing it, so a failed load falls back to defaults and a failed save is only logged.
 */
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
    public class SettingsProviderImpl : ISettingsProvider
    {
        // utiliser le dossier spécifique aux fichier de prefs
        private const string STORAGE_NAME = "Settings.txt";

        /// <summary>
        /// The path is recomputed on each access, and both load and save target the same
        /// Settings.txt.
        /// </summary>
        private string SettingFile => Path.Combine(FileSystem.AppDataDirectory, STORAGE_NAME);

        /// <summary>
        /// Chargement des préférences de l'application
        /// </summary>
        /// <typeparam name="TSettings"></typeparam>
        /// <returns></returns>
        public TSettings Load<TSettings>() where TSettings : Settings, new()
        {
            try
            {
                var serializer = Mvx.IoCProvider.Resolve<IMvxTextSerializer>();
                var jsonSettings = File.ReadAllText(SettingFile);

                // A missing file, unreadable text or a failed container resolve all throw and are
                // handled by the catch below.
                return serializer.DeserializeObject<TSettings>(jsonSettings);
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "Erreur sur le load des settings");
            }
            // Reached only after an error: a fresh TSettings with its constructor defaults.
            return new TSettings();
        }


        /// <summary>
        /// Enregistrement des préférences de l'application
        /// </summary>
        /// <typeparam name="TSettings"></typeparam>
        /// <param name="settings"></param>
        public void Save<TSettings>(TSettings settings) where TSettings : Settings, new()
        {
            try
            {
                var serializer = Mvx.IoCProvider.Resolve<IMvxTextSerializer>();
                // The whole file is overwritten with the serialized settings; a failure reaches
                // the caller only through the log.
                File.WriteAllText(SettingFile, serializer.SerializeObject(settings));
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "Erreur sur le load des settings - " + e.Message);
            }

        }

    }
}
