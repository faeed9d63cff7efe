// STAND-IN (content server replacement): the reply text of one batch item or one page.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentServer
{
    /// <summary>
    /// Builds a reply in the client's delimited layout. Every Field is followed by the delimiter, so a
    /// payload of fields ends with its delimiter before the end tag, as the client's parsers need
    /// (the end tag becomes a sentinel field). Account items, catalog and ads use "!@~" (key:=value
    /// fields and NodeStart), sports/weather/stocks/maps "~", movies "|".
    /// </summary>
    public class Payload
    {
        public const string AccountDelimiter = "!@~";

        readonly List<object> parts = new List<object>();  // string or byte[]

        public string Delimiter { get; private set; }

        public Payload(string delimiter)
        {
            Delimiter = delimiter;
        }

        /// <summary>`error:message` with no delimiter after it, as the client expects errors.</summary>
        public static Payload Error(string message)
        {
            return new Payload(string.Empty).Text("error:" + message);
        }

        /// <summary>A field and its delimiter.</summary>
        public Payload Field(object value)
        {
            parts.Add(value + Delimiter);
            return this;
        }

        /// <summary>A `key:=value` field and its delimiter.</summary>
        public Payload Field(string key, object value)
        {
            return Field(key + ":=" + value);
        }

        /// <summary>`NodeStart`, then one `key:=value` field per entry.</summary>
        public Payload Node(IEnumerable<KeyValuePair<string, string>> fields)
        {
            Field("NodeStart");
            foreach (KeyValuePair<string, string> kv in fields)
                Field(kv.Key, kv.Value);
            return this;
        }

        /// <summary>Text with no delimiter (e.g. nested section tags of STD_data_updt).</summary>
        public Payload Text(string text)
        {
            parts.Add(text);
            return this;
        }

        /// <summary>Raw bytes (an inline image) and the delimiter after them.</summary>
        public Payload Bytes(byte[] bytes)
        {
            parts.Add(bytes);
            parts.Add(Delimiter);
            return this;
        }

        /// <summary>Another payload's content, unchanged.</summary>
        public Payload Append(Payload other)
        {
            parts.AddRange(other.parts);
            return this;
        }

        public byte[] ToBytes(Encoding encoding)
        {
            MemoryStream output = new MemoryStream();
            foreach (object part in parts)
            {
                byte[] bytes = part as byte[] ?? encoding.GetBytes((string)part);
                output.Write(bytes, 0, bytes.Length);
            }
            return output.ToArray();
        }
    }
}
