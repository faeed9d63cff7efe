/*
 * Holds one catalog category (ID, description, item count) and writes or reads those three fields
 * in a fixed order through a BinaryWriter and BinaryReader. ProductsVerified asks the
 * CatalogSettings singleton for the category's items and, once any are found, remembers true.
 */
using RalleNix.Miscellaneous;

namespace RalleNix.Data {
    public class CatalogCategory : RalleNix.Interfaces.ISerializable {

        public string ID = string.Empty;
        public string Description = string.Empty;
        public int NumItems = 0;
        public bool _ProductsVerified = false;
        public bool ProductsVerified {
            get {
                // A false result is not stored, so each read repeats the item scan until an item
                // with this category exists.
                if (!_ProductsVerified) {
                    System.Collections.Generic.List<CatalogItem> list = CatalogSettings.Instance.GetItemsByCategory(ID);
                    if (list.Count > 0)
                        _ProductsVerified = true;
                }
                return _ProductsVerified;
            }
        }

        #region ISerializable Members
        public bool Serialize(System.IO.BinaryWriter writer) {
            writer.Write(ID);
            writer.Write(Description);
            writer.Write(NumItems);
            return true;
        }
        public bool Deserialize(System.IO.BinaryReader reader, string version) {
            ID = reader.ReadString();
            Description = reader.ReadString();
            NumItems = reader.ReadInt32();
            return true;
        }
        #endregion
    }
}
