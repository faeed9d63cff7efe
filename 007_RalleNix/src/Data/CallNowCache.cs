/*
 * Keeps one shared list of call-now entries that is saved to a cache file named from "callnow" and
 * refreshed from a proxy server about once a day. The first read of Instance creates the object
 * and loads the file. If the stored next-run time has passed, UpdateNow is queued on the
 * TaskManager, and a successful update moves the next run to the coming midnight and saves again.
 * Unload saves and drops the instance, so the next Instance read reloads it. Items and their
 * optional details and images serialize through flags, so Deserialize must read fields in exactly
 * the order Serialize writes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

using Microsoft.WindowsMobile.PocketOutlook;

using RalleNix.Miscellaneous;
using RalleNix.Server;
using RalleNix.Interfaces;

namespace RalleNix.Data
{
    public class CallNowCache:ISerializable
    {
        /// <summary>
        /// Entries are written by Serialize in list order, and Deserialize appends them back in
        /// that order.
        /// </summary>
        public List<CallNowItem> Items = new List<CallNowItem>();
        /// <summary>
        /// Holds the time after which NeedsUpdating reports true. MinValue forces an update at the
        /// next check, and a successful UpdateNow moves it to the following midnight.
        /// </summary>
        private DateTime dtNextRun = DateTime.MinValue;

        private static CallNowCache _SingleInstance;
        /// <summary>
        /// This flag is static and is cleared only by Unload. It limits the file read to once per
        /// instance, and it stops SaveToCache from writing when nothing was ever loaded.
        /// </summary>
        private static bool LoadedFromCache = false;
        /// <summary>
        /// Set while an update is queued or running, so NeedsUpdating returns false and a second
        /// task is not queued.
        /// </summary>
        private bool bUpdatingNow = false;

        /// <summary>
        /// Creates the instance lazily and loads it without forcing an update, so the server is
        /// contacted only when the stored next-run time has passed.
        /// </summary>
        public static CallNowCache Instance
        {
            get
            {
                if (_SingleInstance == null)
                {
                    _SingleInstance = new CallNowCache();
                    _SingleInstance.LoadFromCache(false);
                }
                return _SingleInstance;
            }
        }

        /// <summary>
        /// Saves before dropping the instance and resets the load flag, so a later Instance read
        /// builds a new object and rereads the file.
        /// </summary>
        public static void Unload()
        {
            if (_SingleInstance != null)
            {
                _SingleInstance.SaveToCache();
                _SingleInstance = null;
                LoadedFromCache = false;
            }
        }

        /// <summary>
        /// Returns the result of CacheFileTool.Load, or true when the cache was already loaded. If
        /// loading throws, the next-run time is reset, which forces an update just as bForceUpdate
        /// does. Both resets happen before NeedsUpdating is checked.
        /// </summary>
        public bool LoadFromCache(bool bForceUpdate)
        {
            bool b = true;
            if (!LoadedFromCache)
            {
                // The flag is set before the load attempt, so a failed load still counts as loaded
                // and a later SaveToCache can write a fresh file.
                LoadedFromCache = true;
                CacheFileTool ct = new CacheFileTool(CacheFileTool.CalcCacheFileName("callnow"));
                try
                {
                    b = ct.Load(this);
                }
                catch
                {
                    dtNextRun = DateTime.MinValue;
                }

                if (bForceUpdate)
                    dtNextRun = DateTime.MinValue;

                //Does the cache need to be updated
                if (NeedsUpdating)
                {
                    // Marks the update as pending right after queuing it, so later NeedsUpdating
                    // checks return false until UpdateNow finishes.
                    TaskManager.AddTask(new TaskManager.TaskCallback(UpdateNow), 0, true, "CallNowCache.UpdateNow");
                    bUpdatingNow = true;
                }
            }
            return b;
        }

        public bool SaveToCache()
        {
            bool b = false;
            if (LoadedFromCache)
            {
                CacheFileTool ct = new CacheFileTool(CacheFileTool.CalcCacheFileName("callnow"));
                b = ct.Save(this);
            }
            return b;
        }

        public bool NeedsUpdating
        {
            get
            {
                if (bUpdatingNow)
                    return false;

                // Uses a strict comparison, so an update is due only once the current time is past
                // dtNextRun.
                return DateTime.Now > dtNextRun;
            }
        }

        /// <summary>
        /// Runs the server request on the calling thread. Only a successful ProcessResponse
        /// advances the schedule and saves the cache. After a failure dtNextRun stays unchanged, so
        /// the next NeedsUpdating check asks for an update again.
        /// </summary>
        public void UpdateNow()
        {
            CallNowProxyServer server = new CallNowProxyServer();

            if (server != null)
            {
                bUpdatingNow = true;
                server.Process(false);

                if (server.ProcessResponse())
                {
                    // The date of now plus one day is the coming midnight. For example, a success
                    // at 15:30 makes the next run start at 00:00 the following day.
                    dtNextRun = DateTime.Now.Date.Add(TimeSpan.FromDays(1));
                    this.SaveToCache();
                }
                bUpdatingNow = false;
            }
        }

        #region ISerializable Members
        /// <summary>
        /// Writes the layout: next-run ticks, item count, then each item. Any exception makes the
        /// method return false.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(dtNextRun.Ticks);
                writer.Write(Items.Count);

                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Serialize(writer);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors Serialize: ticks, count, then that many items appended to Items. Any exception
        /// makes the method return false.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                long ticks = reader.ReadInt64();
                dtNextRun = new DateTime(ticks);

                int iItems = reader.ReadInt32();
                Items.Capacity = iItems;

                for (int i = 0; i < iItems; i++)
                {
                    CallNowItem cni = new CallNowItem();
                    cni.Deserialize(reader, version);
                    Items.Add(cni);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// One call-now entry. Assigning Type derives Action and ActionInfo, and the flags "Y"/"N" in
    /// HasDetails and ImageFlag decide which optional sections are stored.
    /// </summary>
    public class CallNowItem : ISerializable
    {
        public string ListID = String.Empty;
        public string Title = String.Empty;
        public string SubTitle = String.Empty;
        public DateTime ExpDate = DateTime.MaxValue;
        public int DisplayOrder;
        public string ImageFlag = "N";
        public int ImageSize;
        public string ImageText = String.Empty;
        public string ImageExtension = String.Empty;
        public Image Image;
        public enum ActionType { NA, Info, Message, Phone, Product, Url }
        public string HasDetails = "N";
        public string ActionInfo = String.Empty;

        public ActionType Action;
        public CallNowItemDetail Detail;
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;

                string[] args = System.Text.RegularExpressions.Regex.Split(_type, "://");
                ActionInfo = args[1];

                switch (args[0].ToLower())
                {
                    case "info":
                        Action = ActionType.Info;
                        break;
                    case "call":
                        Action = ActionType.Phone;
                        break;
                    case "http":
                        Action = ActionType.Url;
                        ActionInfo = _type;
                        break;
                    case "product":
                        Action = ActionType.Product;
                        break;
                    case "message":
                        Action = ActionType.Message;
                        break;
                }

            }

        }
        protected string _type = String.Empty;

        /// <summary>
        /// Expired only when ExpDate is strictly before now. The default MaxValue never expires.
        /// </summary>
        public bool IsExpired()
        {
            DateTime now = DateTime.Now;
            if (ExpDate < now)
            {
                return true;
            }
            return false;
        }

        #region ISerializable Members
        /// <summary>
        /// Writes Type and not ActionInfo, so Deserialize rebuilds Action through the Type setter.
        /// The detail section (a presence bool, then the detail) and the image section (extension,
        /// size, text, a presence bool, then the bitmap) are written only when their flags are "Y".
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(DisplayOrder);
            writer.Write(ListID);
            writer.Write(Title);
            writer.Write(SubTitle);
            writer.Write(ExpDate.Ticks);
            writer.Write(Type);
            writer.Write(HasDetails);
            writer.Write(ImageFlag);
            if (HasDetails == "Y")
            {
                if (Detail != null)
                {
                    writer.Write(true);
                    Detail.Serialize(writer);
                }
                else
                    writer.Write(false);
            }
            if (ImageFlag == "Y")
            {
                writer.Write(ImageExtension);
                writer.Write(ImageSize);
                writer.Write(ImageText);
                if (Image != null)
                {
                    writer.Write(true);
                    Bitmap bmp = Image as Bitmap;
                    if (bmp != null)
                        Utility.SerializeBitmap(writer, bmp);
                }
                else
                    writer.Write(false);
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            // The version string is parsed with the invariant culture, so "3.5" reads the same on
            // every device locale.
            double v = double.Parse(version, System.Globalization.CultureInfo.InvariantCulture);

            DisplayOrder = reader.ReadInt32();
            ListID = reader.ReadString();
            Title = reader.ReadString();
            SubTitle = reader.ReadString();
            ExpDate = new DateTime(reader.ReadInt64());
            // Files older than version 4 hold one extra string before Type. It is read and
            // discarded to keep the later fields aligned.
            if (v < 4)
                reader.ReadString();    // was ActionInfo
            // Assigning through the property runs the setter, which fills Action and ActionInfo.
            Type = reader.ReadString();
            HasDetails = reader.ReadString();
            ImageFlag = reader.ReadString();

            if (HasDetails == "Y")
            {
                bool detailExists = reader.ReadBoolean();
                if (detailExists)
                {
                    Detail = new CallNowItemDetail();
                    Detail.Deserialize(reader, version);
                }
            }

            if (ImageFlag == "Y")
            {
                ImageExtension = reader.ReadString();
                ImageSize = reader.ReadInt32();
                ImageText = reader.ReadString();
                bool bitmapFound = reader.ReadBoolean();
                if (bitmapFound)
                {
                    Image = Utility.DeserializeBitmap(reader);
                }
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Extra text and an optional image for a call-now entry. Its image section uses the same
    /// layout and "Y" flag rule as CallNowItem.
    /// </summary>
    public class CallNowItemDetail : ISerializable
    {
        public string ShortDesc = String.Empty;
        public string LongDesc = String.Empty;
        public string ImageFlag = "N";
        public int ImageSize;
        public string ImageExtension = String.Empty;
        public string ImageText = String.Empty;
        public Image Image;

        #region ISerializable Members
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(ShortDesc);
            writer.Write(LongDesc);
            writer.Write(ImageFlag);
            if (ImageFlag == "Y")
            {
                writer.Write(ImageExtension);
                writer.Write(ImageSize);
                writer.Write(ImageText);
                if (Image != null)
                {
                    writer.Write(true);
                    Bitmap bmp = Image as Bitmap;
                    if (bmp != null)
                        Utility.SerializeBitmap(writer, bmp);
                }
                else
                    writer.Write(false);
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            ShortDesc = reader.ReadString();
            LongDesc = reader.ReadString();
            ImageFlag = reader.ReadString();
            if (ImageFlag == "Y")
            {
                ImageExtension = reader.ReadString();
                ImageSize = reader.ReadInt32();
                ImageText = reader.ReadString();

                bool bitmapFound = reader.ReadBoolean();
                if (bitmapFound)
                {
                    Image = Utility.DeserializeBitmap(reader);
                }
            }
            return true;
        }
        #endregion
    }
}
