// Stand-in for Plugin.Share: opening a page in the phone's browser.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    /// <summary>How the browser is shown; the phone stand-in has no such choices.</summary>
    public class BrowserOptions
    {
    }

    public interface IShare
    {
        Task<bool> OpenBrowser(string url, BrowserOptions options = null);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();

        class ShareImplementation : IShare
        {
            public async Task<bool> OpenBrowser(string url, BrowserOptions options = null)
            {
                await Xamarin.Essentials.Launcher.OpenAsync(new Uri(url));
                return true;
            }
        }
    }
}
