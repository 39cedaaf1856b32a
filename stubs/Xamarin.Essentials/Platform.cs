// Stand-in for Xamarin.Essentials' Platform: the host (the phone's part) is plugged in here at start.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>What the phone does for the Essentials calls that leave the app.</summary>
    public interface IPlatformHost
    {
        /// <summary>Launcher.OpenAsync, and the Plugin.Share browser.</summary>
        Task OpenBrowserAsync(Uri uri);
        /// <summary>Browser sign-in: returns the callback uri the browser was sent to; throws TaskCanceledException when the user closes it.</summary>
        Task<Uri> AuthenticateAsync(Uri url, Uri callbackUrl);
        Task ShareFileAsync(string title, string fullPath, string contentType);
        Task SetClipboardTextAsync(string text);
    }

    public static class Platform
    {
        public static void Init(IPlatformHost host) => Host = host;

        public static IPlatformHost Host { get; private set; }

        internal static IPlatformHost Required =>
            Host ?? throw new InvalidOperationException("Xamarin.Essentials.Platform.Init was not called.");
    }
}
