/*
 * Holds one city, state and zip entry and turns it into a single pipe-separated string and back,
 * so ToString and DeserializeThis undo each other.
 */
using System;
using System.Windows.Forms;
using System.Text;

using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Handler_Support;
using RalleNix.Miscellaneous;
using RalleNix.Interfaces;

namespace Answers.Controls
{
    class NearHistoryItem : IDeserializeAnything
    {
        public string City = string.Empty;
        public string State = string.Empty;
        public string Zip = string.Empty;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(City);
            sb.Append("|");
            sb.Append(State);
            sb.Append("|");
            sb.Append(Zip);

            return sb.ToString();
        }

        #region IDeserializeAnything Members

        /// <summary>
        /// Works as a factory: this instance is ignored and a new item is returned. For "A|B|C" the
        /// parts become City, State and Zip. Fields must not contain '|'. Input with fewer than two
        /// pipes throws IndexOutOfRangeException.
        /// </summary>
        public object DeserializeThis(string data)
        {
            NearHistoryItem item = new NearHistoryItem();

            char[] split = { '|' };
            string[] parts = data.Split(split);

            item.City = parts[0];
            item.State = parts[1];
            item.Zip = parts[2];

            return item;
        }

        #endregion
    }
}
