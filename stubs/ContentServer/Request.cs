// STAND-IN (content server replacement): one request as the client sends it, read leniently.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ContentServer
{
    /// <summary>
    /// The parameters of a POST body (the text after ".php?" of the client's URL) and of the URL's query
    /// (GET). Values are mostly NOT url-encoded (raw , : | / !@~ and spaces), so the text is split on a
    /// '&amp;' only where a parameter name the client sends follows it ("&amp;c=", "&amp;2_UPG_check_p1=",
    /// "&amp;WEA_p1_0=", ...). The first occurrence of a name wins.
    /// </summary>
    public class Request
    {
        /// <summary>Every parameter name the client code appends, plus the item parameter forms.</summary>
        static readonly Regex ParamStart = new Regex(
            @"&(?=(?:c|phn|sn|dn|carrier|ref|api_ver|test|store|wifi|e|zip|pg_ver|ims|imf|ctype|f|t|n|k|quality" +
            @"|offset|limit|map_country|fr_map_country|to_map_country|theater_name|show_time|show_date|rating" +
            @"|movie_name|movie_id|duration|p\d+|\d+_\w+_p\d+|[A-Za-z0-9]+_p\d+_\d+)=)");

        readonly Dictionary<string, string> raw = new Dictionary<string, string>();

        public string Method { get; private set; }
        /// <summary>The URL path ("/proxy30/express30_am_sc.php").</summary>
        public string Path { get; private set; }
        /// <summary>The last part of the path ("express30_am_sc.php", "flightdata").</summary>
        public string Page { get; private set; }

        public static Request Read(HttpListenerRequest http)
        {
            Request request = new Request();
            request.Method = http.HttpMethod;

            string url = http.RawUrl;
            int q = url.IndexOf('?');
            request.Path = q < 0 ? url : url.Substring(0, q);
            request.Page = request.Path.Substring(request.Path.LastIndexOf('/') + 1);
            if (q >= 0)
                request.Parse(url.Substring(q + 1));

            if (http.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
                    request.Parse(reader.ReadToEnd());
            }
            return request;
        }

        void Parse(string text)
        {
            List<int> starts = new List<int>();
            starts.Add(0);
            foreach (Match m in ParamStart.Matches(text))
                starts.Add(m.Index + 1);
            starts.Add(text.Length + 1);

            for (int i = 0; i + 1 < starts.Count; i++)
            {
                int end = starts[i + 1] - 1;  // the '&' of the next parameter (or the end)
                if (end <= starts[i])
                    continue;
                string part = text.Substring(starts[i], end - starts[i]);
                int eq = part.IndexOf('=');
                if (eq <= 0)
                    continue;
                string key = part.Substring(0, eq);
                if (!raw.ContainsKey(key))
                    raw.Add(key, part.Substring(eq + 1));
            }
        }

        public bool Has(string key)
        {
            return raw.ContainsKey(key);
        }

        /// <summary>The value exactly as sent ("" when absent).</summary>
        public string Raw(string key)
        {
            string value;
            return raw.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>The value decoded: '+' is a space, %XX a byte (UTF-8); a lone '%' stays ("" when absent).</summary>
        public string this[string key]
        {
            get { return Decode(Raw(key)); }
        }

        /// <summary>
        /// The account the request belongs to: the e-mail of a WiFi account, else the phone number.
        /// </summary>
        public string Login
        {
            get { return this["wifi"] == "y" ? "e:" + this["e"] : "phn:" + this["phn"]; }
        }

        static string Decode(string value)
        {
            if (value.IndexOf('%') < 0 && value.IndexOf('+') < 0)
                return value;

            StringBuilder sb = new StringBuilder();
            List<byte> escaped = new List<byte>();  // a run of %XX bytes, decoded as UTF-8 together
            for (int i = 0; i < value.Length; i++)
            {
                char ch = value[i];
                if (ch == '%' && i + 2 < value.Length && IsHex(value[i + 1]) && IsHex(value[i + 2]))
                {
                    escaped.Add(Convert.ToByte(value.Substring(i + 1, 2), 16));
                    i += 2;
                    continue;
                }
                if (escaped.Count > 0)
                {
                    sb.Append(Encoding.UTF8.GetString(escaped.ToArray()));
                    escaped.Clear();
                }
                sb.Append(ch == '+' ? ' ' : ch);
            }
            if (escaped.Count > 0)
                sb.Append(Encoding.UTF8.GetString(escaped.ToArray()));
            return sb.ToString();
        }

        static bool IsHex(char ch)
        {
            return (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
        }
    }
}
