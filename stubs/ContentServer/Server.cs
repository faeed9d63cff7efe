// STAND-IN: the replacement of the vendor's content server, which can't be had. It speaks the protocol
// of shared/PROTOCOL.md (as the client code in 007_RalleNix/src/Server reads it) and answers from the
// data files in stubs/ContentServer/data/ and from the request.
//
// HOW THE SERVER IS USED
//   mono bin/ContentServer.exe <port> [dataDir]          listens on http://127.0.0.1:<port>/
//   In-process (tests):
//     var server = new ContentServer.Server(null);       // null: the ContentServerData folder copied
//     int port = server.Start(0);                        //   next to ContentServer.exe; 0 = free port
//     ... Configuration property serverhost = server.BaseUrl ...
//     server.Stop();
//
// HOW A CHANNEL ADDS ITS COMMANDS AND PAGES
//   Write your own file Server.<Area>.cs (Server.News.cs, Server.Money.cs, ...) holding more of this
//   partial class, and mark each handler method with an attribute; the constructor finds them:
//
//     public partial class Server
//     {
//         // a batch item of express30_sc.php / express30_am_sc.php; "SPO_bs_*" matches every command
//         // that starts with "SPO_bs_" (an exact name wins over a prefix)
//         [Command("MON_s_bl")]
//         Payload MoneyQuotes(Call call)
//         {
//             string symbols = call.P(1);                    // the item's parameter p1, decoded
//             Payload p = new Payload("~");                  // the product's delimiter
//             p.Field("start").Field("symbols-" + n);        // each Field ends with the delimiter
//             ...
//             return p;                                      // or Payload.Error("message")
//         }
//
//         // a standalone page, by the last part of its path ("express30_news.php", "flightdata")
//         [Page("express30_news.php")]
//         Payload News(Request request)
//         {
//             string cmd = request["c"];                     // any parameter of the request, decoded
//             ...  p.Bytes(imageBytes)  for images inline  ...
//         }
//     }
//
//   The framework does the rest: it reads POST bodies and GET queries leniently (Request.cs), cuts the
//   batch list `c` into items, numbers them in account mode (1_CMD, 2_CMD...), wraps each item's payload
//   in <TAG>...</TAG> in request order (UTF-8), sends pages as Latin-1 bytes, always with Content-Length,
//   and answers an unknown command with `error:unknown command ...` (an unknown page: 404 + error text).
//   A handler that throws answers `error:<exception message>` for its item.
//   Data: put your files in stubs/ContentServer/data/ and read them with ReadTable/ReadRecords (below);
//   they reach bin/ContentServerData/ and the test output by the build (ContentServer.csproj).
//   Account commands live in Server.Account.cs; billing/licence commands (PUR_*, TRI_activate) belong
//   in their own file (e.g. Server.Billing.cs) and are unknown commands until then.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace ContentServer
{
    /// <summary>Marks a handler of a batch command: Payload Handler(Call call).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandAttribute : Attribute
    {
        public readonly string Name;
        public CommandAttribute(string name) { Name = name; }
    }

    /// <summary>Marks a handler of a standalone page: Payload Handler(Request request).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PageAttribute : Attribute
    {
        public readonly string Name;
        public PageAttribute(string name) { Name = name; }
    }

    public partial class Server
    {
        public const string ContentBatchPage = "express30_sc.php";
        public const string AccountBatchPage = "express30_am_sc.php";

        static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
        static readonly Encoding Utf8 = new UTF8Encoding(false);

        readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>();
        readonly List<KeyValuePair<string, MethodInfo>> commandPrefixes = new List<KeyValuePair<string, MethodInfo>>();
        readonly Dictionary<string, MethodInfo> pages = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        HttpListener listener;

        /// <summary>The folder the data files are read from.</summary>
        public string DataDir { get; private set; }

        /// <summary>The port the server listens on (after Start).</summary>
        public int Port { get; private set; }

        /// <summary>"http://127.0.0.1:&lt;port&gt;": the value for the client's serverhost property.</summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>When set, one line per request is written here (the exe sets Console.Out).</summary>
        public TextWriter Log { get; set; }

        /// <param name="dataDir">Folder of the data files; null: ContentServerData next to this assembly.</param>
        public Server(string dataDir)
        {
            DataDir = dataDir ?? DefaultDataDir();

            foreach (MethodInfo m in typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (CommandAttribute c in m.GetCustomAttributes(typeof(CommandAttribute), false))
                {
                    if (c.Name.EndsWith("*"))
                        commandPrefixes.Add(new KeyValuePair<string, MethodInfo>(c.Name.TrimEnd('*'), m));
                    else
                        commands.Add(c.Name, m);
                }
                foreach (PageAttribute p in m.GetCustomAttributes(typeof(PageAttribute), false))
                    pages.Add(p.Name, m);
            }
            // the longest prefix is tried first
            commandPrefixes.Sort((a, b) => b.Key.Length.CompareTo(a.Key.Length));
        }

        /// <summary>The image size "WxH" asks for (each side 1 to 2000), else the default.</summary>
        static Size ImageSize(string ims, Size otherwise)
        {
            string[] parts = ims.Split('x');
            int w, h;
            if (parts.Length == 2 && int.TryParse(parts[0], out w) && int.TryParse(parts[1], out h) && w > 0 && h > 0
                && w <= 2000 && h <= 2000)
                return new Size(w, h);
            return otherwise;
        }

        /// <summary>A white image of that size: the art the vendor's server sends can't be had.</summary>
        static byte[] BlankImage(Size size, ImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                bitmap.Save(ms, format);
                return ms.ToArray();
            }
        }

        /// <summary>Great-circle distance in km.</summary>
        static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double rad = Math.PI / 180;
            double dLat = (lat2 - lat1) * rad;
            double dLon = (lon2 - lon1) * rad;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        static string DefaultDataDir()
        {
            // CodeBase is the assembly's own folder even when a test runner shadow-copies it.
            string dir = Path.GetDirectoryName(new Uri(typeof(Server).Assembly.CodeBase).LocalPath);
            string data = Path.Combine(dir, "ContentServerData");
            if (!Directory.Exists(data))
                data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ContentServerData");
            return data;
        }

        /// <summary>Starts listening on 127.0.0.1; port 0 takes a free port. Returns the port.</summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Port = port;

            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Name = "ContentServer";
            thread.Start();
            return port;
        }

        public void Stop()
        {
            if (listener != null)
                listener.Close();
            listener = null;
        }

        void Listen()
        {
            HttpListener l = listener;
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    break;  // stopped
                }
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        void Handle(HttpListenerContext context)
        {
            int status = 200;
            byte[] body;
            string contentType = "text/plain; charset=iso-8859-1";
            try
            {
                Request request = Request.Read(context.Request);
                if (Log != null)
                    Log.WriteLine("{0} {1} c={2}", request.Method, request.Path, request.Raw("c"));

                if (request.Page.Equals(AccountBatchPage, StringComparison.OrdinalIgnoreCase))
                {
                    body = Batch(request, true);
                    contentType = "text/plain; charset=utf-8";
                }
                else if (request.Page.Equals(ContentBatchPage, StringComparison.OrdinalIgnoreCase))
                {
                    body = Batch(request, false);
                    contentType = "text/plain; charset=utf-8";
                }
                else if (pages.ContainsKey(request.Page))
                {
                    body = Invoke(pages[request.Page], request).ToBytes(Latin1);
                }
                else
                {
                    status = 404;
                    body = Latin1.GetBytes("error:unknown page " + request.Page);
                }
            }
            catch (Exception ex)
            {
                if (Log != null)
                    Log.WriteLine(ex);
                body = Latin1.GetBytes("error:" + ex.Message);
            }

            // length 0 counts as failure in the client: never send an empty reply
            if (body.Length == 0)
                body = Latin1.GetBytes("error:empty reply");

            try
            {
                HttpListenerResponse response = context.Response;
                response.StatusCode = status;
                response.SendChunked = false;
                response.ContentType = contentType;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.OutputStream.Close();
            }
            catch (Exception ex)
            {
                if (Log != null)
                    Log.WriteLine(ex.Message);  // the client went away
            }
        }

        /// <summary>
        /// One &lt;TAG&gt;payload&lt;/TAG&gt; per item of the comma list `c`, in request order, nothing between
        /// them. In account mode the tags carry the client's numbers (1_CMD, 2_CMD, ...).
        /// </summary>
        byte[] Batch(Request request, bool accountMode)
        {
            MemoryStream output = new MemoryStream();
            string[] tags = request.Raw("c").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tags.Length; i++)
            {
                string tag = tags[i].Trim();
                string command = tag;
                if (accountMode)
                {
                    int us = tag.IndexOf('_');
                    int n;
                    if (us > 0 && int.TryParse(tag.Substring(0, us), out n))
                        command = tag.Substring(us + 1);
                }

                Call call = new Call(request, tag, command, i, accountMode);
                Payload payload = RunCommand(call);

                byte[] open = Utf8.GetBytes("<" + tag + ">");
                byte[] data = payload.ToBytes(Utf8);
                byte[] close = Utf8.GetBytes("</" + tag + ">");
                output.Write(open, 0, open.Length);
                output.Write(data, 0, data.Length);
                output.Write(close, 0, close.Length);
            }
            return output.ToArray();
        }

        Payload RunCommand(Call call)
        {
            MethodInfo handler;
            if (!commands.TryGetValue(call.Command, out handler))
            {
                foreach (KeyValuePair<string, MethodInfo> prefix in commandPrefixes)
                {
                    if (call.Command.StartsWith(prefix.Key, StringComparison.Ordinal))
                    {
                        handler = prefix.Value;
                        break;
                    }
                }
            }
            if (handler == null)
                return Payload.Error("unknown command " + call.Command);

            try
            {
                return Invoke(handler, call);
            }
            catch (Exception ex)
            {
                if (Log != null)
                    Log.WriteLine("{0}: {1}", call.Command, ex);
                return Payload.Error(ex.Message);
            }
        }

        Payload Invoke(MethodInfo handler, object argument)
        {
            try
            {
                return (Payload)handler.Invoke(this, new object[] { argument });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        #region data files

        /// <summary>Full path of a data file.</summary>
        public string DataFile(string name)
        {
            return Path.Combine(DataDir, name);
        }

        /// <summary>
        /// A table file: one row per line, fields separated by '|'. Blank lines and lines starting
        /// with '#' are skipped.
        /// </summary>
        public List<string[]> ReadTable(string name)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string line in File.ReadAllLines(DataFile(name), Encoding.UTF8))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                rows.Add(line.Split('|'));
            }
            return rows;
        }

        /// <summary>
        /// A record file: records of `key=value` lines (split at the first '='), separated by blank
        /// lines. Lines starting with '#' are skipped. Keys keep their order.
        /// </summary>
        public List<Record> ReadRecords(string name)
        {
            List<Record> records = new List<Record>();
            Record record = null;
            foreach (string line in File.ReadAllLines(DataFile(name), Encoding.UTF8))
            {
                if (line.StartsWith("#"))
                    continue;
                if (line.Trim().Length == 0)
                {
                    record = null;
                    continue;
                }
                if (record == null)
                {
                    record = new Record();
                    records.Add(record);
                }
                int eq = line.IndexOf('=');
                if (eq < 0)
                    record.Add(new KeyValuePair<string, string>(line.Trim(), string.Empty));
                else
                    record.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1)));
            }
            return records;
        }

        #endregion
    }

    /// <summary>One record of a record file: its key=value lines in file order.</summary>
    public class Record : List<KeyValuePair<string, string>>
    {
        /// <summary>The value of key, or "" when the record has no such line.</summary>
        public string this[string key]
        {
            get
            {
                foreach (KeyValuePair<string, string> kv in this)
                    if (kv.Key == key)
                        return kv.Value;
                return string.Empty;
            }
        }
    }

    /// <summary>One item of a batch request.</summary>
    public class Call
    {
        public readonly Request Request;
        /// <summary>The item as the client listed it and as it tags the reply ("2_UPG_check").</summary>
        public readonly string Tag;
        /// <summary>The command without the account-mode number ("UPG_check").</summary>
        public readonly string Command;
        /// <summary>0-based position in the batch.</summary>
        public readonly int Index;
        public readonly bool AccountMode;

        public Call(Request request, string tag, string command, int index, bool accountMode)
        {
            Request = request;
            Tag = tag;
            Command = command;
            Index = index;
            AccountMode = accountMode;
        }

        /// <summary>Text before the first '_' of the command ("SPO" for "SPO_bs_nfl").</summary>
        public string ProductID
        {
            get
            {
                int us = Command.IndexOf('_');
                return us < 0 ? Command : Command.Substring(0, us);
            }
        }

        /// <summary>
        /// The parameter name of this item's p&lt;k&gt;: account mode "&lt;N&gt;_&lt;CMD&gt;_p&lt;k&gt;" (N 1-based),
        /// content mode "&lt;PID&gt;_p&lt;k&gt;_&lt;id&gt;" (id 0-based).
        /// </summary>
        public string ParamName(int k)
        {
            if (AccountMode)
                return (Index + 1) + "_" + Command + "_p" + k;
            return ProductID + "_p" + k + "_" + Index;
        }

        /// <summary>The item's parameter p&lt;k&gt;, decoded ("" when absent).</summary>
        public string P(int k)
        {
            return Request[ParamName(k)];
        }

        /// <summary>The item's parameter p&lt;k&gt; exactly as sent.</summary>
        public string RawP(int k)
        {
            return Request.Raw(ParamName(k));
        }
    }
}
