// Stand-in for the engine's networking: WWW, WWWForm, Ping and UnityWebRequest with its download
// handlers. Requests are real HTTP (System.Net.Http), sent on a background task; the main thread
// polls isDone. Setting APP_SERVER (e.g. http://127.0.0.1:5080) routes every request to that
// scheme, host and port, keeping path and query; Ping answers when APP_SERVER's host answers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpTransfer transfer;

        // Starts a GET at once.
        public WWW(string url)
        {
            transfer = new HttpTransfer(HttpMethod.Get, url, null, null);
            transfer.Start();
        }

        public bool isDone
        {
            get { return transfer.done; }
        }

        public override bool keepWaiting
        {
            get { return !transfer.done; }
        }

        // Bytes read over the content length while downloading (0 when the length is unknown),
        // 1 when done.
        public float progress
        {
            get
            {
                if (transfer.done)
                {
                    return 1f;
                }
                long length = Interlocked.Read(ref transfer.contentLength);
                return length > 0 ? System.Math.Min(1f, (float)Interlocked.Read(ref transfer.bytesRead) / length) : 0f;
            }
        }

        // Null on success; the failure, or the status line of an answer of 400 or more.
        public string error
        {
            get
            {
                if (!transfer.done)
                {
                    return null;
                }
                return transfer.networkError || transfer.status >= 400 ? transfer.error : null;
            }
        }

        public byte[] bytes
        {
            get { return transfer.done ? transfer.data : new byte[0]; }
        }

        public string text
        {
            get { return HttpTransfer.Decode(bytes); }
        }

        // A new texture holding the downloaded image.
        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(2, 2);
                result.LoadImage(bytes);
                return result;
            }
        }

        public void Dispose()
        {
            transfer.Abort();
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        // The body as application/x-www-form-urlencoded.
        internal byte[] Encode()
        {
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in fields)
            {
                if (body.Length > 0)
                {
                    body.Append('&');
                }
                body.Append(Uri.EscapeDataString(field.Key ?? string.Empty)).Append('=').Append(Uri.EscapeDataString(field.Value ?? string.Empty));
            }
            return Encoding.UTF8.GetBytes(body.ToString());
        }
    }

    // Answers (isDone) once a TCP connection to APP_SERVER's host and port opens; the address given
    // is never contacted. Without APP_SERVER it never answers.
    public class Ping
    {
        volatile bool done;
        int elapsed = -1;

        public Ping(string address)
        {
            ip = address;
            Uri server;
            if (Uri.TryCreate(Environment.GetEnvironmentVariable("APP_SERVER") ?? string.Empty, UriKind.Absolute, out server))
            {
                Task.Run(() => Knock(server.Host, server.Port));
            }
        }

        public string ip { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        // Milliseconds the answer took; -1 until then.
        public int time
        {
            get { return done ? elapsed : -1; }
        }

        async Task Knock(string host, int port)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromSeconds(15))
            {
                Stopwatch attempt = Stopwatch.StartNew();
                try
                {
                    using (TcpClient client = new TcpClient())
                    using (CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                    {
                        await client.ConnectAsync(host, port, timeout.Token);
                        elapsed = (int)attempt.ElapsedMilliseconds;
                        done = true;
                        return;
                    }
                }
                catch (Exception)
                {
                    await Task.Delay(250);
                }
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly HttpMethod method;
        readonly byte[] body;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        HttpTransfer transfer;

        UnityWebRequest(string url, HttpMethod method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            downloadHandler = new DownloadHandlerBuffer();
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, HttpMethod.Get, null);
        }

        // The form's fields as an application/x-www-form-urlencoded body.
        public static UnityWebRequest Post(string url, WWWForm form)
        {
            UnityWebRequest request = new UnityWebRequest(url, HttpMethod.Post, form == null ? new byte[0] : form.Encode());
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        // Replaces the scheme, host and port of url by APP_SERVER's, keeping path and query; without
        // APP_SERVER, url as it is.
        internal static string Route(string url)
        {
            string server = Environment.GetEnvironmentVariable("APP_SERVER");
            if (string.IsNullOrEmpty(server) || url == null)
            {
                return url;
            }
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            int start = scheme >= 0 ? scheme + 3 : 0;
            int rest = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            return server.TrimEnd('/') + (rest >= 0 ? url.Substring(rest) : string.Empty);
        }

        // The URL as given (not routed).
        public string url { get; private set; }

        public bool chunkedTransfer { get; set; }

        public bool useHttpContinue { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public bool isDone
        {
            get { return transfer != null && transfer.done; }
        }

        public bool isNetworkError
        {
            get { return isDone && transfer.networkError; }
        }

        public bool isHttpError
        {
            get { return isDone && !transfer.networkError && transfer.status >= 400; }
        }

        public long responseCode
        {
            get { return isDone ? transfer.status : 0; }
        }

        public string error
        {
            get { return isNetworkError || isHttpError ? transfer.error : null; }
        }

        // Never throws: a header that can't be sent is dropped when the request goes out.
        public void SetRequestHeader(string name, string value)
        {
            for (int i = headers.Count - 1; i >= 0; i--)
            {
                if (string.Equals(headers[i].Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    headers.RemoveAt(i);
                }
            }
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (transfer != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent");
            }
            transfer = new HttpTransfer(method, url, body, headers.ToArray());
            transfer.finished = data =>
            {
                if (downloadHandler != null)
                {
                    downloadHandler.data = data;
                }
            };
            transfer.Start();
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose()
        {
            if (transfer != null)
            {
                transfer.Abort();
            }
        }
    }

    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }
    }

    public class DownloadHandler
    {
        volatile byte[] received;

        public byte[] data
        {
            get { return received; }
            internal set { received = value; }
        }

        public string text
        {
            get { return received == null ? string.Empty : HttpTransfer.Decode(received); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    // One HTTP exchange on a background task. Every result is written before done turns true, so
    // it is safe to read once done is seen true.
    class HttpTransfer
    {
        // Requests routed to APP_SERVER stay on this machine and go past any proxy setting.
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        static readonly HttpClient direct = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly HttpMethod method;
        readonly string url;
        readonly byte[] body;
        readonly KeyValuePair<string, string>[] headers;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();

        internal volatile bool done;
        internal long status;
        internal bool networkError;
        internal string error;
        internal byte[] data = new byte[0];
        internal long bytesRead;
        internal long contentLength = -1;
        internal Action<byte[]> finished;

        internal HttpTransfer(HttpMethod method, string url, byte[] body, KeyValuePair<string, string>[] headers)
        {
            this.method = method;
            this.url = url;
            this.body = body;
            this.headers = headers ?? new KeyValuePair<string, string>[0];
        }

        internal void Start()
        {
            Task.Run(Run);
        }

        internal void Abort()
        {
            if (!done)
            {
                cancel.Cancel();
            }
        }

        internal static string Decode(byte[] bytes)
        {
            int skip = bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(bytes, skip, bytes.Length - skip);
        }

        // A header that HTTP puts on the body (content-type) goes there; the length is HttpClient's
        // to set; a malformed name is dropped.
        static void AddHeader(HttpRequestMessage request, string name, string value)
        {
            try
            {
                if (string.IsNullOrEmpty(name) || string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase)
                    || request.Headers.TryAddWithoutValidation(name, value) || request.Content == null)
                {
                    return;
                }
                request.Content.Headers.Remove(name);
                request.Content.Headers.TryAddWithoutValidation(name, value);
            }
            catch (FormatException)
            {
            }
        }

        async Task Run()
        {
            try
            {
                // Uri escapes what the app leaves raw in its URLs (spaces in dates, for one).
                HttpClient sender = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("APP_SERVER")) ? client : direct;
                using (HttpRequestMessage request = new HttpRequestMessage(method, new Uri(UnityWebRequest.Route(url))))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                    }
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        AddHeader(request, header.Key, header.Value);
                    }
                    using (HttpResponseMessage response = await sender.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                    {
                        Interlocked.Exchange(ref contentLength, response.Content.Headers.ContentLength ?? -1);
                        MemoryStream received = new MemoryStream();
                        using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                        {
                            byte[] buffer = new byte[16384];
                            int count;
                            while ((count = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                            {
                                received.Write(buffer, 0, count);
                                Interlocked.Add(ref bytesRead, count);
                            }
                        }
                        data = received.ToArray();
                        status = (long)response.StatusCode;
                        error = "HTTP/" + response.Version + " " + status + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                networkError = true;
                status = 0;
                data = new byte[0];
                error = cancel.IsCancellationRequested ? "Request aborted" : e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            if (finished != null)
            {
                finished(data);
            }
            done = true;
        }
    }
}
