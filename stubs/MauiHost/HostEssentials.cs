// Stands in for the Essentials services that the phone or desktop platform gives the app: the app
// data folder, preferences, connectivity, app and device info, the file picker (HostFilePicker), and
// the hand-over of a web address or a file to another program (here it is written on the console).
// MAUI keeps their setters internal (the platform heads call them), so Install sets them by reflection.
using System.Globalization;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace MauiHost;

public static class HostEssentials
{
    public static void Install(string dataFolder, Assembly appAssembly)
    {
        Directory.CreateDirectory(dataFolder);
        Set(typeof(FileSystem), "SetCurrent", new HostFileSystem(dataFolder));
        Set(typeof(Preferences), "SetDefault", new HostPreferences(Path.Combine(dataFolder, "preferences.json")));
        Set(typeof(Connectivity), "SetCurrent", new HostConnectivity());
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo(appAssembly));
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(Browser), "SetDefault", new HostLauncher());
        Set(typeof(Launcher), "SetDefault", new HostLauncher());
        Set(typeof(FilePicker), "SetDefault", new HostFilePicker());
    }

    static void Set(Type type, string setter, object implementation) =>
        type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
            .Invoke(null, [implementation]);

    sealed class HostFileSystem(string folder) : IFileSystem
    {
        public string AppDataDirectory => folder;
        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(folder, "cache-app")).FullName;

        /// <summary>
        /// The file is opened from the program's base directory on disk, where a platform reads it
        /// from the app package.
        /// </summary>
        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>Preferences kept in one JSON file of the data folder, by shared name then key.</summary>
    sealed class HostPreferences(string file) : IPreferences
    {
        readonly object _lock = new();

        Dictionary<string, Dictionary<string, string>> Load() =>
            File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file))
                : new();

        void Save(Dictionary<string, Dictionary<string, string>> all) => File.WriteAllText(file, JsonSerializer.Serialize(all));

        public bool ContainsKey(string key, string sharedName = null)
        {
            lock (_lock)
                return Load().TryGetValue(sharedName ?? "", out var d) && d.ContainsKey(key);
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (_lock)
            {
                var all = Load();
                if (all.TryGetValue(sharedName ?? "", out var d) && d.Remove(key))
                    Save(all);
            }
        }

        public void Clear(string sharedName = null)
        {
            lock (_lock)
            {
                var all = Load();
                if (all.Remove(sharedName ?? ""))
                    Save(all);
            }
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (_lock)
            {
                var all = Load();
                if (!all.TryGetValue(sharedName ?? "", out var d))
                    all[sharedName ?? ""] = d = new();
                // Any non-null value of any type is stored as its invariant text here. MAUI
                // Preferences throws NotSupportedException for a type it does not support.
                if (value is null)
                    d.Remove(key);
                else
                    d[key] = value switch
                    {
                        DateTime dt => dt.ToBinary().ToString(CultureInfo.InvariantCulture),
                        DateTimeOffset dto => dto.ToString("O", CultureInfo.InvariantCulture),
                        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                        _ => value.ToString(),
                    };
                Save(all);
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            string text;
            lock (_lock)
                if (!Load().TryGetValue(sharedName ?? "", out var d) || !d.TryGetValue(key, out text))
                    return defaultValue;
            object value = typeof(T) == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
                : typeof(T) == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
                : Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            return (T)value;
        }
    }

    /// <summary>Reports Internet while the machine has a network interface up, as the platform does.</summary>
    sealed class HostConnectivity : IConnectivity
    {
        public HostConnectivity() =>
            NetworkChange.NetworkAvailabilityChanged += (s, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));

        /// <summary>
        /// One Ethernet profile is always reported, whatever the machine's actual link, where the
        /// platform reports the profiles in use.
        /// </summary>
        public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.Ethernet];

        public NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    /// <summary>The app's name and version, read from its assembly as a package manifest would give them.</summary>
    sealed class HostAppInfo(Assembly app) : IAppInfo
    {
        public string PackageName => app.GetName().Name;
        public string Name => app.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? PackageName;
        public Version Version => app.GetName().Version;
        public string VersionString => Version.ToString(3);
        public string BuildString => Version.Revision.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// A line is printed instead of opening the app's settings page as the platform does.
        /// </summary>
        public void ShowSettingsUI() => Console.WriteLine("[hôte] réglages de l'application : non disponibles sur cette console");
        /// <summary>
        /// The theme is always Light, where the platform follows the system's theme.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Unpackaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    }

    sealed class HostDeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Model, manufacturer, platform, idiom and device type are fixed values here, not read
        /// from the device as on a platform.
        /// </summary>
        public string Model => "console";
        public string Manufacturer => "";
        public string Name => Environment.MachineName;
        public string VersionString => Environment.OSVersion.VersionString;
        public Version Version => Environment.OSVersion.Version;
        public DevicePlatform Platform => DevicePlatform.Create("MauiHost");
        public DeviceIdiom Idiom => DeviceIdiom.Desktop;
        public DeviceType DeviceType => DeviceType.Physical;
    }

    /// <summary>What the platform hands to the browser or to another app, written on the console.</summary>
    sealed class HostLauncher : IBrowser, ILauncher
    {
        static Task<bool> Open(string what)
        {
            Console.WriteLine($"[hôte] ouverture : {what}");
            return Task.FromResult(true);
        }

        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Open(uri.ToString());
        /// <summary>
        /// Every address is reported as openable, where the platform checks for something that can
        /// handle it.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
        public Task<bool> OpenAsync(Uri uri) => Open(uri.ToString());
        public Task<bool> OpenAsync(OpenFileRequest request) => Open(request.File.FullPath);
        public Task<bool> TryOpenAsync(Uri uri) => Open(uri.ToString());
    }
}
