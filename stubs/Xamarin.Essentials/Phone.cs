// Stand-in for Xamarin.Essentials' Launcher, WebAuthenticator, Share and Clipboard: each hands the
// request to the phone (Platform.Host).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri) => Platform.Required.OpenBrowserAsync(uri);
    }

    public static class WebAuthenticator
    {
        /// <summary>Throws TaskCanceledException when the user closes the browser.</summary>
        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl) =>
            new WebAuthenticatorResult(await Platform.Required.AuthenticateAsync(url, callbackUrl));
    }

    public class WebAuthenticatorResult
    {
        /// <summary>The parameters of the callback uri's query and fragment.</summary>
        public WebAuthenticatorResult(Uri uri)
        {
            foreach (var part in new[] { uri.Query, uri.Fragment })
                foreach (var pair in part.TrimStart('?', '#').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var at = pair.IndexOf('=');
                    var key = at < 0 ? pair : pair.Substring(0, at);
                    Properties[Uri.UnescapeDataString(key)] = at < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(at + 1));
                }
        }

        /// <summary>
        /// This stub exposes only the raw dictionary, while the Xamarin.Essentials result also
        /// offers typed members such as AccessToken and a Get helper over it.
        /// </summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public class ShareFile
    {
        public ShareFile(string fullPath, string contentType)
        {
            FullPath = fullPath;
            ContentType = contentType;
        }

        public string FullPath { get; }
        public string ContentType { get; }
    }

    public abstract class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareFileRequest : ShareRequestBase
    {
        public ShareFileRequest()
        {
        }

        public ShareFileRequest(string title, ShareFile file)
        {
            Title = title;
            File = file;
        }

        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request) =>
            Platform.Required.ShareFileAsync(request.Title, request.File.FullPath, request.File.ContentType);
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text) => Platform.Required.SetClipboardTextAsync(text);
    }
}
