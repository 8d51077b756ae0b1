// Stand-in for Unity's UnityEngine.WWW: real HTTP (HttpClient) and file: reads on a background task; yieldable until done.
// UNITY_HOST_MAP ("host=127.0.0.1:port,...") sends the requests for a mapped host to that address over http; other hosts are called as written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string _url;
        byte[] _bytes = new byte[0];
        string _error;
        Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();
        volatile bool _done;
        AssetBundle _assetBundle;

        public WWW(string url) : this(url, null, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null) { }

        // Requests not yet done, which the player and tests wait for (EngineLoop.Busy) also when a
        // coroutine polls isDone with yield return null.
        static int s_InFlight;
        internal static bool InFlight => s_InFlight > 0;

        WWW(string url, byte[] postData, Dictionary<string, string> headers, string cachePath)
        {
            _url = url;
            System.Threading.Interlocked.Increment(ref s_InFlight);
            Task.Run(() => Fetch(postData, headers, cachePath));
        }

        // Kept on disk under persistentDataPath by url and version; only an asset bundle counts as a successful download.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url ?? ""))).ToLowerInvariant();
            return new WWW(url, null, null, Path.Combine(Application.persistentDataPath, "WWWCache", key + "_" + version));
        }

        public override bool keepWaiting => !_done;
        public bool isDone => _done;
        /// <summary>
        /// Here progress is only 0 until the request is done and 1 after it; Unity's progress also
        /// passes through values in between while the download runs.
        /// </summary>
        public float progress => _done ? 1f : 0f;
        public string error => _error;
        public byte[] bytes => _bytes;
        public string text => new StreamReader(new MemoryStream(_bytes)).ReadToEnd();
        public Dictionary<string, string> responseHeaders => _responseHeaders;

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(_bytes);
                return texture;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(_bytes);

        // Nothing native to free here.
        public void Dispose() { }

        /// <summary>
        /// Unity decodes the downloaded audio into the clip; this stub reads none of the bytes and
        /// gives an empty clip named after the url's file name.
        /// </summary>
        public AudioClip audioClip => new AudioClip(Path.GetFileNameWithoutExtension(_url));

        // Sized from the Theora identification header (0x80 "theora", picture width and height as 24-bit numbers at 14 and 17); 0 x 0 when there is none.
        public MovieTexture movie
        {
            get
            {
                int at = _bytes.AsSpan().IndexOf("theora"u8) - 1;
                if (at < 0 || _bytes[at] != 0x80 || at + 20 > _bytes.Length)
                    return new MovieTexture(0, 0);
                return new MovieTexture(_bytes[at + 14] << 16 | _bytes[at + 15] << 8 | _bytes[at + 16], _bytes[at + 17] << 16 | _bytes[at + 18] << 8 | _bytes[at + 19]);
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null)
                {
                    _assetBundle = AssetBundle.FromBytes(_bytes);
                    if (_assetBundle == null)
                        Debug.LogError("The AssetBundle '" + _url + "' can't be loaded: its data is not an asset bundle.");
                }
                return _assetBundle;
            }
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers, string cachePath)
        {
            try
            {
                if (cachePath != null && File.Exists(cachePath))
                    _bytes = File.ReadAllBytes(cachePath);
                else if (_url != null && _url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    ReadFile();
                else if (Uri.TryCreate(_url, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
                    await Download(uri, postData, headers);
                else
                    _error = "<url> malformed";

                if (cachePath != null && _error == null && !File.Exists(cachePath))
                {
                    if (AssetBundle.ReadAssets(_bytes) == null)
                        _error = "The downloaded data is not an asset bundle";
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
                        File.WriteAllBytes(cachePath, _bytes);
                    }
                }
            }
            catch (Exception e)
            {
                _error = e is TaskCanceledException ? "Request timeout"
                    : e.InnerException is SocketException { SocketErrorCode: SocketError.HostNotFound or SocketError.TryAgain or SocketError.NoData } ? "Cannot resolve destination host"
                    : e is HttpRequestException ? "Cannot connect to destination host"
                    : e.Message;
            }
            finally
            {
                _done = true;
                System.Threading.Interlocked.Decrement(ref s_InFlight);
            }
        }

        // "file:/p", "file:///p" and "file:////p" all name the local path /p.
        void ReadFile()
        {
            string path = _url.Substring("file:".Length);
            if (path.StartsWith("//"))
                path = path.Substring(2);
            try
            {
                _bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                _error = "Couldn't open file " + path;
            }
        }

        async Task Download(Uri uri, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, MapHost(uri));
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                foreach (KeyValuePair<string, string> header in headers)
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            using HttpResponseMessage response = await Client.SendAsync(request);
            var responseHeaders = new Dictionary<string, string>
            {
                ["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase
            };
            foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
                responseHeaders[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
            _bytes = await response.Content.ReadAsByteArrayAsync();
            _responseHeaders = responseHeaders;
            if ((int)response.StatusCode >= 400)
                _error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }

        internal static Uri MapHost(Uri uri)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "";
            foreach (string pair in map.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] hostAndAddress = pair.Split('=', 2);
                if (hostAndAddress.Length == 2 && string.Equals(hostAndAddress[0], uri.Host, StringComparison.OrdinalIgnoreCase))
                    return new Uri("http://" + hostAndAddress[1] + uri.PathAndQuery);
            }
            return uri;
        }
    }
}
