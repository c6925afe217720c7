// Stand-in for the app's backend, licence server, geocoder and video site: answers on 127.0.0.1 from data.json and media/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class Program
{
    static readonly object padlock = new object();
    static JObject data;
    static string mediaDir;
    static int lastSessionId = 0;
    static Dictionary<string, NameValueCollection> openedSessions = new Dictionary<string, NameValueCollection>();
    static Dictionary<string, NameValueCollection> closedSessions = new Dictionary<string, NameValueCollection>();
    static List<NameValueCollection> messages = new List<NameValueCollection>();
    static List<NameValueCollection> locations = new List<NameValueCollection>();
    static Dictionary<string, string> contentTypes = new Dictionary<string, string>
    {
        { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".mp4", "video/mp4" }
    };

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
        mediaDir = Path.Combine(AppContext.BaseDirectory, "media");

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            ThreadPool.QueueUserWorkItem(state => Handle(context));
        }
    }

    static void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string rawUrl = request.RawUrl;
        int mark = rawUrl.IndexOf('?');
        string path = mark < 0 ? rawUrl : rawUrl.Substring(0, mark);
        NameValueCollection query = HttpUtility.ParseQueryString(mark < 0 ? "" : rawUrl.Substring(mark + 1));
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        NameValueCollection form = HttpUtility.ParseQueryString(body);
        Console.WriteLine(request.HttpMethod + " " + rawUrl + (request.HttpMethod == "POST" ? "  form: " + body : ""));

        try
        {
            Route(context, path, query, form);
        }
        catch (Exception e)
        {
            // Also when HttpListener has answered by itself (411 for a POST without length) or the client left.
            Console.WriteLine("  error: " + e.Message);
            context.Response.Abort();
        }
    }

    static void Route(HttpListenerContext context, string path, NameValueCollection query, NameValueCollection form)
    {
        HttpListenerResponse response = context.Response;

        if (path.EndsWith("/app_key_auth"))
        {
            SendJson(response, 200, new { api_status = 0 });
        }
        else if (path == "/session")
        {
            SendJson(response, 200, Session(query));
        }
        else if (path == "/faq")
        {
            var list = data["faq"].Select(entry => new
            {
                nid = int.Parse((string)entry["nid"]).ToString(),
                title = (string)entry["title"],
                field_answer_value = (string)entry["field_answer_value"]
            });
            SendJson(response, 200, new { data = list });
        }
        else if (path == "/contactus")
        {
            bool ok = !string.IsNullOrEmpty(form["subject"]) && !string.IsNullOrEmpty(form["message"]);
            if (ok)
            {
                lock (padlock)
                {
                    messages.Add(form);
                    Console.WriteLine("  messages kept: " + messages.Count);
                }
            }
            SendJson(response, 200, new { msg = ok ? "Success" : "Failed" });
        }
        else if (path == "/gettriggerdetails")
        {
            JToken marker = data["markers"][query["trigger_id"] ?? ""];
            SendJson(response, 200, new { data = marker ?? new JObject() });
        }
        else if (path == "/get_my_notification")
        {
            var list = data["notifications"].Select(entry => new
            {
                id = (string)entry["id"],
                title = (string)entry["title"],
                content = (string)entry["content"],
                payload = entry["payload"]
            });
            SendJson(response, 200, new { data = list });
        }
        else if (path == "/saveuserlocation")
        {
            lock (padlock)
            {
                locations.Add(form);
                Console.WriteLine("  locations kept: " + locations.Count);
            }
            SendJson(response, 200, new { msg = "Success" });
        }
        else if (path == "/6.2/reversegeocode.json")
        {
            Geocode(response, query["prox"]);
        }
        else if (path == "/watch")
        {
            // The stream URL points back at whichever host the request came to.
            string file = (string)data["videos"][query["v"] ?? ""];
            string text = file == null ? "unknown video" : "http://" + context.Request.Headers["Host"] + "/media/" + file;
            Send(response, file == null ? 404 : 200, "text/plain", Encoding.UTF8.GetBytes(text));
        }
        else if (path.StartsWith("/media/"))
        {
            Media(response, Uri.UnescapeDataString(path.Substring("/media/".Length)));
        }
        else
        {
            SendJson(response, 404, new { error = "not found" });
        }
    }

    static object Session(NameValueCollection query)
    {
        string sessionId = query["session_id"];
        lock (padlock)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                lastSessionId++;
                string id = lastSessionId.ToString();
                openedSessions[id] = query;
                return new { data = new[] { new { session_id = id } } };
            }
            if (!openedSessions.ContainsKey(sessionId))
            {
                return new { data = new object[0] };
            }
            // The closing query keeps the end time and the duration.
            closedSessions[sessionId] = query;
            Console.WriteLine("  session " + sessionId + " closed after " + query["sess_duration_in_min"] + " min");
            return new { data = new[] { new { session_id = sessionId, status = "closed" } } };
        }
    }

    static void Geocode(HttpListenerResponse response, string prox)
    {
        string[] parts = (prox ?? "").Split(',');
        double lat;
        double lng;
        if (parts.Length < 2
            || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
            || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
        {
            SendJson(response, 400, new { error = "bad prox" });
            return;
        }

        // Nearest by plain distance on lat/lng; farther than one degree from every city is no address.
        JToken nearest = data["cities"].OrderBy(city =>
            Math.Pow((double)city["lat"] - lat, 2) + Math.Pow((double)city["lng"] - lng, 2)).First();
        if (Math.Pow((double)nearest["lat"] - lat, 2) + Math.Pow((double)nearest["lng"] - lng, 2) > 1)
        {
            SendJson(response, 200, new { Response = new { View = new object[0] } });
            return;
        }

        // AdditionalData must stay the last key of Address: the app cuts the text just before it.
        var address = new
        {
            State = (string)nearest["state"],
            City = (string)nearest["name"],
            PostalCode = (string)nearest["zip"],
            AdditionalData = new[] { new { value = (string)nearest["country"], key = "CountryName" } }
        };
        var result = new { Location = new { Address = address } };
        SendJson(response, 200, new { Response = new { View = new[] { new { Result = new[] { result } } } } });
    }

    static void Media(HttpListenerResponse response, string name)
    {
        string file = Path.Combine(mediaDir, name);
        if (Path.GetFileName(name) != name || name.Contains("..") || !File.Exists(file))
        {
            SendJson(response, 404, new { error = "not found" });
            return;
        }

        string extension = Path.GetExtension(name).ToLowerInvariant();
        string type = contentTypes.ContainsKey(extension) ? contentTypes[extension] : "application/octet-stream";
        Send(response, 200, type, File.ReadAllBytes(file));
    }

    static void SendJson(HttpListenerResponse response, int status, object json)
    {
        Send(response, status, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(json, Formatting.None)));
    }

    static void Send(HttpListenerResponse response, int status, string contentType, byte[] bytes)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.OutputStream.Close();
    }
}
