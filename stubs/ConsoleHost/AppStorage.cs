// Stand-in for the phone: the app's storage, a folder under the user's local application-data
// folder. Application.Properties are kept there as JSON, so that saved values survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(HPLCGuide.ConsoleHost.PropertiesStore))]

namespace HPLCGuide.ConsoleHost
{
    public class PropertiesStore : IDeserializer
    {
        public static string FilePath => Path.Combine(AppFolder.Root, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath))
                return Task.FromResult<IDictionary<string, object>>(null);

            // Strings are kept as they are, not read as dates.
            var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
            return Task.FromResult(JsonConvert.DeserializeObject<IDictionary<string, object>>(File.ReadAllText(FilePath), settings));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(AppFolder.Root);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The app's own folder. UriImageSource makes its image cache folder here when it is first
    /// used; only a renderer that loads images would read or write files in it.
    /// </summary>
    public class AppFolder : IIsolatedStorageFile
    {
        public static string Root => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HPLCGuide");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(Root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(Root, path)));

        public Task<bool> GetFileExistsAsync(string path) => throw new NotSupportedException();

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => throw new NotSupportedException();

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => throw new NotSupportedException();

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => throw new NotSupportedException();
    }
}
