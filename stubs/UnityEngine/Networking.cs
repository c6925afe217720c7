// Stand-in for the engine's networking: WWW, WWWForm, Ping, UnityWebRequest and its download
// handlers. Requests are real HTTP (System.Net.Http) sent on a background task; the main thread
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
    // A GET, started at once.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone { get { return request.isDone; } }
        public override bool keepWaiting { get { return !request.isDone; } }
        public float progress { get { return request.progress; } }
        // Null on success; the failure, or the status line of an answer of 400 or more.
        public string error { get { return request.error; } }
        public byte[] bytes { get { return request.isDone ? request.downloadHandler.data : new byte[0]; } }
        public string text { get { return request.isDone ? request.downloadHandler.text : string.Empty; } }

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
            request.Dispose();
        }
    }

    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            body.Append(body.Length > 0 ? "&" : string.Empty).Append(Uri.EscapeDataString(fieldName ?? string.Empty))
                .Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
        }

        // The body as application/x-www-form-urlencoded.
        internal byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
    }

    // Never contacts the address given: it answers once a TCP connection to APP_SERVER's host and
    // port opens. A refused connection, or none within 5 seconds, ends it as a failed ping, done with
    // a time of -1. Without APP_SERVER it never answers.
    public class Ping
    {
        volatile bool done;
        int elapsed;

        public Ping(string address)
        {
            ip = address;
            Uri server;
            if (Uri.TryCreate(Environment.GetEnvironmentVariable("APP_SERVER"), UriKind.Absolute, out server))
            {
                Task.Run(() => Knock(server.Host, server.Port));
            }
        }

        public string ip { get; private set; }
        public bool isDone { get { return done; } }
        // Milliseconds until the answer; -1 before it, or when it failed.
        public int time { get { return done ? elapsed : -1; } }

        async Task Knock(string host, int port)
        {
            Stopwatch clock = Stopwatch.StartNew();
            elapsed = -1;
            try
            {
                using (TcpClient client = new TcpClient())
                using (CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                {
                    await client.ConnectAsync(host, port, timeout.Token);
                }
                elapsed = (int)clock.ElapsedMilliseconds;
            }
            catch (Exception)
            {
            }
            done = true;
        }
    }
}

namespace UnityEngine.Networking
{
    // Sent on a background task; every result is written before isDone turns true, so all of them
    // may be read once it has.
    public class UnityWebRequest : IDisposable
    {
        // Requests routed to APP_SERVER stay on this machine: they go past any proxy setting.
        static readonly HttpClient viaProxy = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        static readonly HttpClient direct = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        HttpMethod method;
        byte[] body;
        bool sent;
        volatile bool done;
        int doneFrame;
        long status;
        string failure;
        long bytesRead;
        long contentLength = -1;

        public bool chunkedTransfer;
        public bool useHttpContinue;
        public DownloadHandler downloadHandler = new DownloadHandlerBuffer();

        UnityWebRequest()
        {
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest { url = url, method = HttpMethod.Get };
        }

        // The form's fields as an application/x-www-form-urlencoded body.
        public static UnityWebRequest Post(string url, WWWForm form)
        {
            UnityWebRequest request = new UnityWebRequest { url = url, method = HttpMethod.Post, body = form == null ? new byte[0] : form.data };
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return request;
        }

        // url with its scheme, host and port replaced by APP_SERVER's (path and query kept); without
        // APP_SERVER, url as it is.
        internal static string Route(string url)
        {
            string server = Environment.GetEnvironmentVariable("APP_SERVER");
            if (string.IsNullOrEmpty(server) || url == null)
            {
                return url;
            }
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            int rest = url.IndexOfAny(new[] { '/', '?', '#' }, scheme >= 0 ? scheme + 3 : 0);
            return server.TrimEnd('/') + (rest >= 0 ? url.Substring(rest) : string.Empty);
        }

        // The URL as given (not routed).
        public string url { get; private set; }
        // As in the engine, a request is done at the earliest in the frame after the one it was sent in.
        public bool isDone { get { return done && Time.frameCount > doneFrame; } }
        public bool isNetworkError { get { return done && status == 0; } }
        public bool isHttpError { get { return done && status >= 400; } }
        public long responseCode { get { return done ? status : 0; } }
        // Null on success; the failure, or the status line of an answer of 400 or more.
        public string error { get { return done ? failure : null; } }

        // Bytes read over the content length (0 while that is unknown), 1 when done.
        internal float progress
        {
            get
            {
                long length = Interlocked.Read(ref contentLength);
                return done ? 1f : length > 0 ? System.Math.Min(1f, (float)Interlocked.Read(ref bytesRead) / length) : 0f;
            }
        }

        // Never throws; a header that can't go out is dropped when the request is sent.
        public void SetRequestHeader(string name, string value)
        {
            headers[name ?? string.Empty] = value;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent");
            }
            sent = true;
            HttpClient client = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("APP_SERVER")) ? viaProxy : direct;
            string routed = Route(url);
            DownloadHandler handler = downloadHandler;
            Task.Run(() => Run(client, routed, handler));
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        async Task Run(HttpClient client, string routed, DownloadHandler handler)
        {
            byte[] data = new byte[0];
            try
            {
                // Uri escapes what the app leaves raw in its URLs (spaces in dates, for one).
                using (HttpRequestMessage request = new HttpRequestMessage(method, new Uri(routed)))
                {
                    request.Content = body == null ? null : new ByteArrayContent(body);
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        // Body headers (content-type) go on the body; the length is HttpClient's to
                        // set; a header that can't be sent is dropped.
                        if (!header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                            && !request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                    using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        Interlocked.Exchange(ref contentLength, response.Content.Headers.ContentLength ?? -1);
                        MemoryStream received = new MemoryStream();
                        byte[] buffer = new byte[16384];
                        for (int count; (count = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0; Interlocked.Add(ref bytesRead, count))
                        {
                            received.Write(buffer, 0, count);
                        }
                        data = received.ToArray();
                        status = (long)response.StatusCode;
                        failure = status >= 400 ? "HTTP/" + response.Version + " " + status + " " + response.ReasonPhrase : null;
                    }
                }
            }
            catch (Exception e)
            {
                failure = cancel.IsCancellationRequested ? "Request aborted" : e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            if (handler != null)
            {
                handler.received = data;
            }
            doneFrame = Time.frameCount;
            done = true;
        }
    }

    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool keepWaiting { get { return !request.isDone; } }
    }

    public class DownloadHandler
    {
        internal byte[] received;

        public byte[] data { get { return received; } }
        public string text { get { return received == null ? string.Empty : Encoding.UTF8.GetString(received).TrimStart('\uFEFF'); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
