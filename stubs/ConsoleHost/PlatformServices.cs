// Stand-in for the phone: the platform services that a Xamarin.Forms platform project hands to
// Forms. Members the app never reaches throw NotSupportedException.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(HPLCGuide.ConsoleHost.SystemResources))]

namespace HPLCGuide.ConsoleHost
{
    public class PlatformServices : IPlatformServices
    {
        readonly MainThread mainThread;

        public PlatformServices(MainThread mainThread)
        {
            this.mainThread = mainThread;
        }

        public bool IsInvokeRequired => !mainThread.IsCurrent;

        /// <summary>
        /// The platform name is fixed here, whereas a phone's platform services report the phone's
        /// own platform, such as Android or iOS.
        /// </summary>
        public string RuntimePlatform => "Console";

        /// <summary>
        /// Always Unspecified here, whereas a phone reports its light or dark setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => mainThread.Post(_ => action(), null);

        public Ticker CreateTicker() => new FrameTicker(mainThread);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// The phone's browser.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"Opening {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => mainThread.StartTimer(interval, callback);

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        /// <summary>
        /// Throws here, whereas a phone's platform services return a font size for each NamedSize.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppFolder();

        public void QuitApplication() => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }

    /// <summary>
    /// The platform's own resources, of which this host has none.
    /// </summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
