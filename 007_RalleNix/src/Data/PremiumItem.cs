/*
 * Describes a premium item as a set of strings. The strings are filled from a server key/value
 * dictionary and written to or read from a binary stream through ISerializable in a fixed field
 * order. IsFree and the two purchase-option flags are computed on every read from Price and
 * POptions, not stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    public class PremiumItem : ISerializable
    {
        public string Alias = string.Empty;
        public string ID = string.Empty;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string Price = string.Empty;
        public string PType = string.Empty;
        public string POptions = string.Empty;
        public string HasImage = string.Empty;
        public string Bundled = string.Empty;
        /// <summary>
        /// Parses Price with float.Parse on every call, so "0" and "0.00" both count as free. The
        /// default empty Price, or any non-numeric text, throws a FormatException here.
        /// </summary>
        public bool IsFree
        {
            get
            {
                float val = float.Parse(this.Price);

                return (val == 0f);
            }
        }

        public bool AllowCreditCardPurchase
        {
            get
            {
                bool val = false;
                // POptions is a comma list matched exactly and case-sensitively. "CC,CB" enables
                // both methods, "CC, CB" enables only credit card because of the leading space,
                // and an empty string enables neither.
                string[] options = this.POptions.Split(',');
                foreach(string option in options)
                {
                    if(option.Equals("CC"))
                    {
                       val = true;  
                       break;
                    }
                }

                return val;
            }
        }

        public bool AllowCarrierBillPurchase
        {
            get
            {
                bool val = false;
                string[] options = this.POptions.Split(',');
                foreach (string option in options)
                {
                    if (option.Equals("CB"))
                    {
                        val = true;
                        break;
                    }
                }

                return val;
            }
        }

        #region Iterim Methods
        /// <summary>
        /// Requires alias, id and name, in that order. It returns false at the first one missing,
        /// and any earlier fields already assigned keep their new values. Later keys are optional,
        /// and an absent key leaves the field's previous value in place.
        /// </summary>
        public bool ProcessServerResults(Dictionary<string, string> dictionary)
        {
            if (dictionary.ContainsKey("alias"))
                Alias = dictionary["alias"];
            else
                return false;

            if (dictionary.ContainsKey("id"))
                ID = dictionary["id"];
            else
                return false;

            if (dictionary.ContainsKey("name"))
                Name = dictionary["name"];
            else
                return false;

            if (dictionary.ContainsKey("desc"))
                Description = dictionary["desc"];

            if (dictionary.ContainsKey("price"))
                Price = dictionary["price"];

            if (dictionary.ContainsKey("ptype"))
                PType = dictionary["ptype"];

            if (dictionary.ContainsKey("poptions"))
                POptions = dictionary["poptions"];

            if (dictionary.ContainsKey("image"))
                HasImage = dictionary["image"];

            if (dictionary.ContainsKey("bundled"))
                Bundled = dictionary["bundled"];

            return true;
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes the nine strings in the exact order Deserialize reads them, so a field added to
        /// one method must be added at the same position in the other.
        /// </summary>
        public bool Serialize(System.IO.BinaryWriter writer)
        {
            writer.Write(Alias);
            writer.Write(ID);
            writer.Write(Name);
            writer.Write(Description);
            writer.Write(Price);
            writer.Write(PType);
            writer.Write(POptions);
            writer.Write(HasImage);
            writer.Write(Bundled);

            return true;
        }

        /// <summary>
        /// The version argument is not read, so every stored record is expected to hold these nine
        /// strings.
        /// </summary>
        public bool Deserialize(System.IO.BinaryReader reader, string version)
        {
            Alias = reader.ReadString();
            ID = reader.ReadString();
            Name = reader.ReadString();
            Description = reader.ReadString();
            Price = reader.ReadString();
            PType = reader.ReadString();
            POptions = reader.ReadString();
            HasImage = reader.ReadString();
            Bundled = reader.ReadString();

            return true;
        }

        #endregion


    }
}
