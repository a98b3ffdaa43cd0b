// Stand-in for UnityEngine's WWW (engine not available here): fetches a URL in the background --
// http(s) through HttpClient, file:// URLs and plain paths from disk -- after rewriting it with the
// first matching entry of the static `WWW.UrlMap` (prefix -> replacement), so that a remote prefix
// can point at this machine (a folder, or http://127.0.0.1:port/). For files, a "?query" is
// dropped. A coroutine that yields a WWW waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable, IYieldWait
    {
        /// <summary>Prefix -> replacement, tried in order; the first prefix that matches is used.</summary>
        public static List<KeyValuePair<string, string>> UrlMap = new List<KeyValuePair<string, string>>();

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private byte[] _bytes;
        private string _error;
        private volatile bool _done;

        public WWW(string url)
        {
            string target = MapUrl(url ?? string.Empty);
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(() => Fetch(target));
            else
                ReadFile(target);
        }

        public static string MapUrl(string url)
        {
            if (UrlMap != null)
            {
                foreach (KeyValuePair<string, string> m in UrlMap)
                {
                    if (!string.IsNullOrEmpty(m.Key) && url.StartsWith(m.Key, StringComparison.Ordinal))
                        return (m.Value ?? string.Empty) + url.Substring(m.Key.Length);
                }
            }
            return url;
        }

        public bool isDone { get { return _done; } }
        public string error { get { return _done ? _error : null; } }

        public string text
        {
            get
            {
                if (!_done || _bytes == null) return string.Empty;
                return TextAsset.Decode(_bytes);
            }
        }

        bool IYieldWait.KeepWaiting { get { return !_done; } }

        public void Dispose()
        {
        }

        private async Task Fetch(string target)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(target).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) _bytes = body;
                    else
                    {
                        _bytes = body;
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                _error = ex is TaskCanceledException ? "Request timeout" : ex.GetBaseException().Message;
            }
            _done = true;
        }

        private void ReadFile(string target)
        {
            try
            {
                string path = target;
                int cut = path.IndexOfAny(new[] { '?', '#' });
                if (cut >= 0) path = path.Substring(0, cut);
                if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    path = Uri.UnescapeDataString(path.Substring(7));
                if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
                else _error = "Couldn't open file " + path;
            }
            catch (Exception ex)
            {
                _error = ex.Message;
            }
            _done = true;
        }
    }
}
