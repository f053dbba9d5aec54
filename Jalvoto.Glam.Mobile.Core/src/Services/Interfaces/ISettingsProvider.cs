/*
 * Loads and saves typed settings; each type must derive from Settings and have a parameterless
 * constructor.
 */
using Jalvoto.Glam.Mobile.Core.Models;

namespace Jalvoto.Glam.Mobile.Core.Services.Interfaces
{
    public interface ISettingsProvider
    {
        TSettings Load<TSettings>() where TSettings : Settings, new();

        void Save<TSettings>(TSettings settings) where TSettings : Settings, new();
    }
}
