/*
 * Stand-in for the video-management server that FenteRix talks to (not the real server, which
 * commands cameras): it answers only the requests FenteRix makes, on 127.0.0.1. Users, roles,
 * objects and identity attributes come from server.json; events live in memory; PTZ commands are
 * printed to the console; clip export answers XEXPORT on its own TCP port with bytes computed
 * from the asked object and span.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace NordevanServer
{
  public class ServerData
  {
    public List<User> users { get; set; }
    public List<Role> roles { get; set; }
    public List<ServerObject> objects { get; set; }
  }

  public class User
  {
    public string name { get; set; }
    public string password { get; set; }
    public List<int> roles { get; set; }
    public Dictionary<string, string> attributes { get; set; }
  }

  public class Role
  {
    public int id { get; set; }
    public string name { get; set; }
    public Dictionary<string, string> permissions { get; set; }
  }

  public class ServerObject
  {
    public int obj { get; set; }
    public string name { get; set; }
    public string location { get; set; }
    public string type { get; set; }
    public int audio { get; set; }
    public Dictionary<string, string> attributes { get; set; }
  }

  class StoredEvent
  {
    public int Id, ObjectId;
    public DateTime From, To;
    public string Message;
  }

  public sealed class Server : IDisposable
  {
    const string TimeFormat = "yyyy-MM-dd_HH-mm-ss";
    readonly ServerData m_data;
    readonly HttpListener m_http = new HttpListener();
    readonly TcpListener m_export;
    readonly List<StoredEvent> m_events = new List<StoredEvent>();
    readonly string m_host;
    readonly int m_exportPort;

    public Server(string dataFile, int httpPort, int exportPort)
    {
      m_data = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(dataFile));
      m_host = "127.0.0.1:" + httpPort;
      m_exportPort = exportPort;
      m_http.Prefixes.Add("http://" + m_host + "/");
      m_export = new TcpListener(IPAddress.Loopback, exportPort);
    }

    public void Start()
    {
      m_http.Start();
      m_export.Start();
      new Thread(ServeHttp) { IsBackground = true }.Start();
      new Thread(ServeExport) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
      m_http.Close();
      m_export.Stop();
    }

    #region HTTP
    void ServeHttp()
    {
      while (m_http.IsListening)
      {
        HttpListenerContext context;
        try { context = m_http.GetContext(); }
        catch { return; }
        ThreadPool.QueueUserWorkItem(_ => Answer(context));
      }
    }

    void Answer(HttpListenerContext context)
    {
      // Basic authentication is read here, and each connection closed after its answer: Mono's
      // HttpListener loses requests in its own challenge and keep-alive handling.
      var response = context.Response;
      response.KeepAlive = false;
      try
      {
        string authorization = context.Request.Headers["Authorization"] ?? "";
        string credentials = authorization.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))) : ":";
        User user = m_data.users.FirstOrDefault(u => u.name + ":" + u.password == credentials);
        if (user == null)
        {
          response.StatusCode = 401;
          response.AddHeader("WWW-Authenticate", "Basic realm=\"Nordevan\"");
          response.Close();
          return;
        }

        var query = context.Request.QueryString;
        string body, contentType = "text/xml";
        switch (context.Request.Url.AbsolutePath)
        {
          case "/cgi-bin/objects":
            body = JsonSerializer.Serialize(new { list = ObjectList(user), error = (string) null, code = 0 });
            contentType = "application/json";
            break;
          case "/cgi-bin/identity/attributes":
            body = JsonSerializer.Serialize(new { list = user.attributes, error = (string) null, code = 0 });
            contentType = "application/json";
            break;
          case "/cgi-bin/mediaauth":
            body = MediaAuthorization(user, query);
            break;
          case "/cgi-bin/snapshot":
            Send(response, Snapshot(int.Parse(query["objid"])), "image/png");
            return;
          case "/cgi-bin/eventlog":
            body = EventLog(user, query);
            break;
          case "/ptz/cgi-bin/send_message.pl":
            Console.WriteLine("PTZ from {0}: {1}", user.name, query["data"]);
            body = "OK";
            contentType = "text/plain";
            break;
          default:
            response.StatusCode = 404;
            response.Close();
            return;
        }
        Send(response, Encoding.UTF8.GetBytes(body), contentType);
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
        response.StatusCode = 500;
        response.Close();
      }
    }

    static void Send(HttpListenerResponse response, byte[] data, string contentType)
    {
      response.ContentType = contentType;
      response.ContentLength64 = data.Length;
      response.OutputStream.Write(data, 0, data.Length);
      response.Close();
    }

    static string Status(string message)
    {
      return "<RESULT><STATUS VALUE=\"ERROR\" MESSAGE=\"" + SecurityElement.Escape(message) + "\"/></RESULT>";
    }

    /// <summary>One entry for each object and role that grants the user a permission on it.</summary>
    List<object> ObjectList(User user)
    {
      var list = new List<object>();
      foreach (Role role in m_data.roles.Where(r => user.roles.Contains(r.id)))
        foreach (ServerObject o in m_data.objects)
          if (role.permissions.TryGetValue(o.obj.ToString(), out string permissions))
            list.Add(new { o.obj, o.name, o.location, o.type, role = role.id, rolename = role.name, permissions, o.audio, o.attributes });
      return list;
    }

    ServerObject Visible(User user, string objectId)
    {
      return m_data.roles.Any(r => user.roles.Contains(r.id) && r.permissions.ContainsKey(objectId ?? ""))
        ? m_data.objects.FirstOrDefault(o => o.obj.ToString() == objectId) : null;
    }

    string MediaAuthorization(User user, System.Collections.Specialized.NameValueCollection query)
    {
      ServerObject o = Visible(user, query["objid"]);
      if (o == null)
        return Status("Object " + query["objid"] + " does not exist or may not be viewed.");

      string url;
      switch (query["streamtype"])
      {
        case "live":
          url = string.Format("rtsp://127.0.0.1:{0}/live/{1}?name={2}", m_exportPort, o.obj, Uri.EscapeDataString(o.name));
          break;
        case "snapshot":
          url = string.Format("http://{0}/cgi-bin/snapshot?objid={1}", m_host, o.obj);
          break;
        case "archive" when query["fmt"] == "mov":
          url = string.Format("rtsp://127.0.0.1:{0}/export/{1}?start={2}&end={3}", m_exportPort, o.obj, query["time_start"], query["time_end"]);
          break;
        case "archive":
          url = string.Format("rtsp://127.0.0.1:{0}/archive/{1}?name={2}&start={3}&end={4}", m_exportPort, o.obj, Uri.EscapeDataString(o.name), query["time_start"], query["time_end"]);
          break;
        default:
          return Status("Unknown stream type " + query["streamtype"] + ".");
      }
      return string.Format("<RESULT><AUTHORIZATION URL=\"{0}\" ID=\"{1}\"/></RESULT>", HttpUtility.UrlEncode(url), Guid.NewGuid().ToString("N"));
    }

    byte[] Snapshot(int objectId)
    {
      string name = m_data.objects.FirstOrDefault(o => o.obj == objectId)?.name ?? objectId.ToString();
      using (var bitmap = new Bitmap(320, 180))
      using (var graphics = Graphics.FromImage(bitmap))
      using (var font = new Font(FontFamily.GenericSansSerif, 14f))
      using (var stream = new MemoryStream())
      {
        graphics.Clear(Color.FromArgb(objectId * 47 % 256, 90, 140));
        graphics.DrawString(name + "\n" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + " UTC", font, Brushes.White, 10, 10);
        bitmap.Save(stream, ImageFormat.Png);
        return stream.ToArray();
      }
    }

    string EventLog(User user, System.Collections.Specialized.NameValueCollection query)
    {
      IEnumerable<StoredEvent> found;
      lock (m_events)
      {
        if (query["modify"] == "create")
        {
          if (Visible(user, query["objid"]) == null)
            return Status("Object " + query["objid"] + " does not exist or may not be viewed.");
          m_events.Add(new StoredEvent
          {
            Id = m_events.Count + 1,
            ObjectId = int.Parse(query["objid"]),
            From = DateTime.ParseExact(query["utc_from"], TimeFormat, CultureInfo.InvariantCulture),
            To = DateTime.ParseExact(query["utc_to"], TimeFormat, CultureInfo.InvariantCulture),
            Message = query["message"]
          });
          return "<RESULT><STATUS VALUE=\"OK\" MESSAGE=\"\"/></RESULT>";
        }

        found = m_events.Where(e => Visible(user, e.ObjectId.ToString()) != null).ToList();
      }
      if (query["objid"] != null)
      {
        DateTime from = DateTime.ParseExact(query["utc_from"], TimeFormat, CultureInfo.InvariantCulture);
        DateTime to = DateTime.ParseExact(query["utc_to"], TimeFormat, CultureInfo.InvariantCulture);
        found = found.Where(e => e.ObjectId.ToString() == query["objid"] && e.From <= to && e.To >= from);
      }
      if (query["sort"] == "utcfrom(desc)")
        found = found.OrderByDescending(e => e.From);
      if (query["pagesize"] != null)
      {
        int size = int.Parse(query["pagesize"]);
        found = found.Skip((int.Parse(query["page"] ?? "1") - 1) * size).Take(size);
      }

      var result = new StringBuilder("<RESULT>");
      foreach (StoredEvent e in found)
        result.AppendFormat("<EVENT ID=\"{0}\" OBJID=\"{1}\" MESSAGE=\"{2}\" UTC_FROM=\"{3:yyyy-MM-dd HH:mm:ss}\" UTC_TO=\"{4:yyyy-MM-dd HH:mm:ss}\"/>",
          e.Id, e.ObjectId, SecurityElement.Escape(e.Message), e.From, e.To);
      return result.Append("</RESULT>").ToString();
    }
    #endregion

    #region Clip export
    void ServeExport()
    {
      while (true)
      {
        TcpClient client;
        try { client = m_export.AcceptTcpClient(); }
        catch { return; }
        ThreadPool.QueueUserWorkItem(_ => Export(client));
      }
    }

    /// <summary>
    /// Answers "XEXPORT url RTSP/1.0": a QuickTime-like file of an ftyp box, then an mdat box with
    /// one 1 KiB chunk for each second of the span, each byte computed from the object id and the
    /// second; a last chunk seeks back to write the mdat size.
    /// </summary>
    void Export(TcpClient client)
    {
      using (client)
      using (NetworkStream stream = client.GetStream())
      {
        try
        {
          var reader = new StreamReader(stream, Encoding.ASCII);
          string[] request = reader.ReadLine().Split(' ');
          while (!string.IsNullOrEmpty(reader.ReadLine())) { }

          var uri = new Uri(request[1]);
          var query = HttpUtility.ParseQueryString(uri.Query);
          int objectId = int.Parse(uri.Segments.Last());
          long start = long.Parse(query["start"]), end = long.Parse(query["end"]);
          if (request[0] != "XEXPORT" || !m_data.objects.Any(o => o.obj == objectId))
          {
            Write(stream, "RTSP/1.0 404 Object not found\r\nCSeq: 1\r\n\r\n");
            return;
          }
          if (end <= start)
          {
            Write(stream, "RTSP/1.0 416 Empty time span\r\nCSeq: 1\r\n\r\n");
            return;
          }

          Write(stream, "RTSP/1.0 200 OK\r\nCSeq: 1\r\n\r\n");
          byte[] ftyp = { 0, 0, 0, 20, (byte) 'f', (byte) 't', (byte) 'y', (byte) 'p', (byte) 'q', (byte) 't', 32, 32, 0, 0, 2, 0, (byte) 'q', (byte) 't', 32, 32 };
          byte[] mdat = { 0, 0, 0, 0, (byte) 'm', (byte) 'd', (byte) 'a', (byte) 't' };
          Chunk(stream, ftyp.Concat(mdat).ToArray(), 0, 0);
          long seconds = end - start;
          for (long second = 0; second < seconds; second++)
          {
            var data = new byte[1024];
            for (int i = 0; i < data.Length; i++)
              data[i] = (byte) (objectId * 31 + (start + second) * 7 + i);
            Chunk(stream, data, (int) ((second + 1) * 99 / seconds), 0);
            Thread.Sleep(10);
          }
          uint size = (uint) (8 + seconds * 1024);
          Chunk(stream, new[] { (byte) (size >> 24), (byte) (size >> 16), (byte) (size >> 8), (byte) size }, 99, ftyp.Length);
          Write(stream, "Content-Length: 0\r\nX-Progress: 100%\r\n\r\n");
        }
        catch (IOException)
        {
          // The client cancelled the export.
        }
      }
    }

    static void Chunk(Stream stream, byte[] data, int progress, long seek)
    {
      Write(stream, "Content-Type: video/quicktime\r\nContent-Length: " + data.Length + "\r\nX-Progress: " + progress + "%\r\n"
        + (seek != 0 ? "X-Seek: " + seek + "\r\n" : "") + "\r\n");
      stream.Write(data, 0, data.Length);
    }

    static void Write(Stream stream, string text)
    {
      byte[] data = Encoding.ASCII.GetBytes(text);
      stream.Write(data, 0, data.Length);
    }
    #endregion
  }

  static class Program
  {
    /// <summary>NordevanServer.exe httpPort exportPort [dataFile]; stops on Enter or end of input.</summary>
    static void Main(string[] args)
    {
      string dataFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.json");
      using (var server = new Server(dataFile, int.Parse(args[0]), int.Parse(args[1])))
      {
        server.Start();
        Console.WriteLine("Stand-in server on http://127.0.0.1:{0}/, clip export on port {1}", args[0], args[1]);
        if (Console.In.ReadLine() == null)
          Thread.Sleep(Timeout.Infinite);
      }
    }
  }
}
