/*
 * Declares generic load and save of settings objects; the type must derive from Settings and have
 * a parameterless constructor.
 */
using Jalvoto.Glam.Mobile.Core.Models;

namespace Jalvoto.Glam.Mobile.Core.Services.Interfaces
{
    public interface ISettingsProvider
    {
        TSettings Load<TSettings>() where TSettings: Settings, new();

        void Save<TSettings>(TSettings settings) where TSettings : Settings, new();
    }
}
