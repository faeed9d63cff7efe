/*
 * Records an item the user has bought as seven strings. Serialize and Deserialize write and read
 * them in one fixed order, and both turn any exception into a false result instead of letting it
 * escape.
 */
using System.IO;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    public class PurchasedItem : ISerializable
    {
        public string SubscriptionID = string.Empty;
        public string ID = string.Empty;
        public string Name = string.Empty;
        public string Price = string.Empty;
        public string ExpDate = string.Empty;
        public string AutoBill = string.Empty;
        public string DownloadLink = string.Empty;

        /// <summary>
        /// float.Parse runs on every read, so an empty or non-numeric Price throws instead of
        /// returning false.
        /// </summary>
        public bool IsFree
        {
            get
            {
                float val = float.Parse(this.Price);

                return (val == 0f);
            }
        }
        #region ISerializable Members

        /// <summary>
        /// Any exception during writing, such as a null field or a closed stream, returns false.
        /// Fields written before the failure remain in the stream.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer)
        {
            try
            {
                writer.Write(SubscriptionID);
                writer.Write(ID);
                writer.Write(Name);
                writer.Write(Price);
                writer.Write(ExpDate);
                writer.Write(AutoBill);
                writer.Write(DownloadLink);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// On failure, the fields read before the error keep their new values and the rest keep
        /// their old ones, so the object can be left half updated.
        /// </summary>
        public bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            try
            {
                SubscriptionID = reader.ReadString();
                ID = reader.ReadString();
                Name = reader.ReadString();
                Price = reader.ReadString();
                ExpDate = reader.ReadString();
                AutoBill = reader.ReadString();
                DownloadLink = reader.ReadString();
            }
            catch 
            {
                return false;
            }

            return true;
        }

        #endregion


    }
}
