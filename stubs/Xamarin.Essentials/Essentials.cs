// Stand-in for the platform parts of Xamarin.Essentials (Preferences, DeviceInfo, Geolocation), whose
// netstandard build only throws: only the members that src/ calls, working on this machine.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Kept in the JSON file that APP_PREFERENCES names, else in the user's local application data.
    /// </summary>
    public static class Preferences
    {
        static string path()
        {
            return Environment.GetEnvironmentVariable("APP_PREFERENCES")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "App.Portable", "preferences.json");
        }

        static JObject load()
        {
            return File.Exists(path()) ? JObject.Parse(File.ReadAllText(path())) : new JObject();
        }

        public static bool ContainsKey(string key)
        {
            return load()[key] != null;
        }

        public static string Get(string key, string defaultValue)
        {
            return (string)load()[key] ?? defaultValue;
        }

        public static void Set(string key, string value)
        {
            JObject all = load();
            all[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path())));
            File.WriteAllText(path(), all.ToString());
        }
    }

    /// <summary>
    /// Describes this machine.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Manufacturer => "unknown";
        public static string Model => RuntimeInformation.OSArchitecture.ToString();
        public static string Idiom => "Desktop";
        public static string DeviceType => "Physical";
        public static string Name => Environment.MachineName;
        public static string Platform => RuntimeInformation.OSDescription;
        public static Version Version => Environment.OSVersion.Version;
        public static string VersionString => Environment.OSVersion.VersionString;
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    /// <summary>
    /// The last known location is the one APP_LOCATION holds as "latitude,longitude"; none when unset.
    /// </summary>
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            string setting = Environment.GetEnvironmentVariable("APP_LOCATION");
            if (string.IsNullOrEmpty(setting))
            {
                return Task.FromResult<Location>(null);
            }
            string[] parts = setting.Split(',');
            return Task.FromResult(new Location(double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }
}
