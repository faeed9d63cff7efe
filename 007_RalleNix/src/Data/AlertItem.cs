using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using RalleNix.Interfaces;
using RalleNix.Debug;

namespace RalleNix.Data
{
    /// <summary>
    /// A server alert shown in a list and popup, with optional link and expiry.
    /// </summary>
    public class AlertItem : ISerializable
    {
        public string Title = String.Empty;         // Title for the list display
        public string Body = String.Empty;          // Body for the top of the popup screen
        public string UrlLabel = String.Empty;      // Url label for the popup screen
        public string Url = String.Empty;           // Url - can be a channel (type), a url, or a product id
        public DateTime Date = DateTime.Now;        // The current download date/time
        private DateTime ExpDate = DateTime.MaxValue;// The expiration time for the alert (specific time OR timestamp)
        public enum AlertUrlType { NA, Channel, Phone, Product, Url };
        public AlertUrlType UrlType;             // The type of URL
        public bool Read = false;                   // Has the message been read

        public bool IsExpired()
        {
            DateTime now = DateTime.Now;
            if (ExpDate < now)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the fields from server key/value pairs; a missing "title" returns false and leaves
        /// everything else untouched.
        /// </summary>
        public bool ProcessServerResults(Dictionary<string, string> dictionary)
        {
            if (dictionary.ContainsKey("title"))
                Title = dictionary["title"];
            else
                return false;

            if (dictionary.ContainsKey("expdate"))
            {
                string dt_str=dictionary["expdate"];
                if (dt_str != String.Empty)
                {
                    try
                    {
                        // An unparsable date is ignored and the previous expiry is kept (MaxValue
                        // by default, so never expiring).
                        ExpDate = DateTime.Parse(dt_str);
                    }
                    catch
                    {
                    }
                }
            }
            if (dictionary.ContainsKey("urltype"))
            {
                // A present but unrecognized urltype becomes NA; a missing key leaves the current
                // value.
                UrlType = AlertUrlType.NA;
                switch (dictionary["urltype"])
                {
                    case "Channel":
                        UrlType = AlertUrlType.Channel;
                        break;
                    case "Phone":
                        UrlType = AlertUrlType.Phone;
                        break;
                    case "Product":
                        UrlType = AlertUrlType.Product;
                        break;
                    case "URL":
                        UrlType = AlertUrlType.Url;
                        break;
                }
            }

            if (dictionary.ContainsKey("urllabel"))
                UrlLabel = dictionary["urllabel"];

            if (dictionary.ContainsKey("url"))
                Url = dictionary["url"];

            if (dictionary.ContainsKey("body"))
                Body = dictionary["body"].Replace("\n", "");  // strip out any newline characters
            
            return true;
        }

        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(Title);
            writer.Write(Body);
            writer.Write(Read);
            writer.Write(Date.Ticks);
            writer.Write(ExpDate.Ticks);
            writer.Write((int)UrlType);
            writer.Write(UrlLabel);
            writer.Write(Url);

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            Title = reader.ReadString();
            Body = reader.ReadString();
            Read = reader.ReadBoolean();
            Date = new DateTime(reader.ReadInt64());

            // Expiry and link fields exist only in format 3.2 and later; older files leave their
            // defaults. The string is parsed with the invariant culture.
            if (float.Parse(version, CultureInfo.InvariantCulture) >= 3.2)
            {
                ExpDate = new DateTime(reader.ReadInt64());
                UrlType = (AlertUrlType)reader.ReadInt32();
                UrlLabel = reader.ReadString();
                Url = reader.ReadString();
            }
            return true;
        }
    }
}
