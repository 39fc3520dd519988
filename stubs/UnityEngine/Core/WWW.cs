// Stand-in for UnityEngine's WWW and WWWForm: a real HTTP request (HttpClient, default proxy) or file:// read, started at construction.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        byte[] data;
        string errorText;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get { return done ? errorText : null; } }
        public byte[] bytes { get { return done ? data ?? new byte[0] : new byte[0]; } }
        public string text { get { return done && data != null ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; } }
        public ThreadPriority threadPriority { get; set; }

        public WWW(string url) : this(url, (HttpContent)null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.Content(), form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, new ByteArrayContent(postData ?? new byte[0]), headers) { }

        static readonly List<Task> inFlight = new List<Task>();

        // For the host: a request was started and not yet waited for.
        public static bool pending { get { lock (inFlight) return inFlight.Count > 0; } }

        WWW(string url, HttpContent body, Dictionary<string, string> requestHeaders)
        {
            this.url = url;
            var task = Task.Run(() => Fetch(body, requestHeaders));
            lock (inFlight) inFlight.Add(task);
        }

        internal static void WaitPending()
        {
            Task[] tasks;
            lock (inFlight) { tasks = inFlight.ToArray(); inFlight.Clear(); }
            if (tasks.Length > 0) Task.WaitAll(tasks);
        }

        async Task Fetch(HttpContent body, Dictionary<string, string> requestHeaders)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else errorText = "Couldn't open file " + path;
                    return;
                }
                var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = body };
                if (requestHeaders != null)
                    foreach (var h in requestHeaders)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && body != null)
                        {
                            body.Headers.Remove(h.Key);
                            body.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (var response = await client.SendAsync(request, cancel.Token))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { errorText = e.Message; }
            finally { done = true; }
        }

        public void Dispose() { if (!done) cancel.Cancel(); }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public sealed class WWWForm
    {
        readonly List<(string name, string value)> fields = new List<(string, string)>();
        readonly List<(string name, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();
        /// <summary>
        /// This stays empty and internal here, while Unity's WWWForm.headers is public and carries
        /// the form's Content-Type.
        /// </summary>
        internal Dictionary<string, string> headers = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) { fields.Add((fieldName, value)); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { files.Add((fieldName, contents, fileName, mimeType)); }

        internal HttpContent Content()
        {
            if (files.Count == 0)
            {
                var pairs = new List<KeyValuePair<string, string>>();
                foreach (var f in fields) pairs.Add(new KeyValuePair<string, string>(f.name, f.value));
                return new FormUrlEncodedContent(pairs);
            }
            var multi = new MultipartFormDataContent();
            foreach (var f in fields) multi.Add(new StringContent(f.value ?? ""), f.name);
            foreach (var f in files)
            {
                var part = new ByteArrayContent(f.data ?? new byte[0]);
                if (!string.IsNullOrEmpty(f.mimeType)) part.Headers.TryAddWithoutValidation("Content-Type", f.mimeType);
                multi.Add(part, f.name, f.fileName ?? "file.dat");
            }
            return multi;
        }
    }
}
