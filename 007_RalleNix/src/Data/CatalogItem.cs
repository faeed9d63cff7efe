/*
 * Holds one catalog item as strings plus an icon bitmap and writes it to, or reads it from, a
 * binary stream. Yes/no flags such as RequireEmail and RequireShipping are kept as strings and
 * read as true only when they equal "Y" in any case. Payment options are a comma-separated token
 * list in POptions. Deserialize reads the fields in the order Serialize writes them and skips the
 * trailing fields that an older format version lacks.
 */
using System;
using System.Drawing;
using System.IO;
using RalleNix.Miscellaneous;

namespace RalleNix.Data {
    public class CatalogItem : RalleNix.Interfaces.ISerializable {

        public string ID = string.Empty;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string Category = string.Empty;
        public string Price = string.Empty;
        public string PType = string.Empty;
        public string POptions = string.Empty;
        public string HasImage = string.Empty;
        public string Featured = string.Empty;
        public Bitmap Icon = null;
        public string ShortName = string.Empty;
        public string _RequireEmail=string.Empty;
        public string _RequireShipping = string.Empty;
        public string PUrl = string.Empty;

        public bool RequireEmail {
            // Both "y" and "Y" give true; an empty string, as left after loading a format older
            // than 3.2, gives false.
            get { return _RequireEmail.Equals("Y", StringComparison.OrdinalIgnoreCase); }
        }
        public bool RequireShipping {
            get { return _RequireShipping.Equals("Y", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Throws when Price is empty or is not a number.
        /// </summary>
        public bool IsFree {
            get {
                // Parsed with the invariant culture, so "1.99" uses '.' on any device; "0.00"
                // parses to 0 and gives true.
                float v = float.Parse(Price, System.Globalization.CultureInfo.InvariantCulture);
                return v == 0;
            }
        }

        public bool AllowCreditCardPurchase {
            get {
                bool bFound = false;

                char[] delimiters = new char[] { ',' };
                // Tokens must match exactly and case-sensitively: POptions "CC,CB" finds "CC",
                // while " CC" with a leading space or "cc" does not count.
                string[] arr = POptions.Split(delimiters);
                foreach (string value in arr) {
                    if (value.Equals("CC")) {
                        bFound = true;
                        break;
                    }
                }

                return bFound;
            }
        }
        public bool AllowCarrierBillPurchase {
            get {
                bool bFound = false;

                char[] delimiters = new char[] { ',' };
                // Same scan as AllowCreditCardPurchase, here for "CB"; an empty POptions splits
                // into one empty token and gives false.
                string[] arr = POptions.Split(delimiters);
                foreach (string value in arr) {
                    if (value.Equals("CB")) {
                        bFound = true;
                        break;
                    }        
                }

                return bFound;
            }
        }

        #region ISerializable Members
        public bool Serialize(BinaryWriter writer) {
            writer.Write(ID);
            writer.Write(Name);
            writer.Write(Description);
            writer.Write(Category);
            writer.Write(Price);
            writer.Write(PType);
            writer.Write(POptions);
            writer.Write(HasImage);
            writer.Write(Featured);
            // The icon sits between Featured and ShortName, and Deserialize reads it at that same
            // position through Utility.DeserializeBitmap.
            Utility.SerializeBitmap(writer, Icon);
            writer.Write(ShortName);
            writer.Write(_RequireEmail);
            writer.Write(_RequireShipping);
            writer.Write(PUrl);
            return true;
        }
        public bool Deserialize(BinaryReader reader, string version) {
            // The invariant culture makes "3.2" parse with '.' everywhere; a string that is not a
            // number throws before anything is read.
            float fVersion = float.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
            ID = reader.ReadString();
            Name = reader.ReadString();
            Description = reader.ReadString();
            Category = reader.ReadString();
            Price = reader.ReadString();
            PType = reader.ReadString();
            POptions = reader.ReadString();
            HasImage = reader.ReadString();
            Featured = reader.ReadString();
            Icon = Utility.DeserializeBitmap(reader);
            ShortName = reader.ReadString();
            // Fields added in later formats come last: version "3.2" reads the two flags but not
            // PUrl, and "3.1" reads neither, leaving them empty.
            if (fVersion >= 3.2) {
                _RequireEmail = reader.ReadString();
                _RequireShipping = reader.ReadString();
            }
            if (fVersion >= 4.0) {
                PUrl = reader.ReadString();
            }
            return true;
        }
        #endregion
    }
}
