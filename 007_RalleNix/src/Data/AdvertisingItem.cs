using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

using RalleNix.Forms;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    /// <summary>
    /// One advert as AdvertisingProxyServer parses it: the sections it runs in (adType), its text,
    /// what a click does (adTarget with adUrl), an expiry, a banner image and, for Information
    /// adverts, the texts and image AdInfoForm shows. Views and clicks are counted per calendar
    /// day for the tracking upload.
    /// </summary>
    public class AdvertisingItem : ISerializable, ISupportGetTickerText
    {
        /// <summary>
        /// The sections an advert can run in. Four11 is the "411" directory section.
        /// </summary>
        public enum AdType { BANNER, NEWS, SPORTS, WEATHER, MONEY, ENTERTAIN, Four11, TRAVEL, CALLNOW, MAPS }

        /// <summary>
        /// NA is the default: an item made locally (a status line in a banner) does nothing when
        /// clicked.
        /// </summary>
        public enum TargetType { NA, Phone, Product, Url, Information }

        public string adID = string.Empty;
        /// <summary>
        /// Comma-separated section names from the server, for example "BANNER" or "NEWS,SPORTS";
        /// "411" stands for AdType.Four11.
        /// </summary>
        public string adType = string.Empty;
        public string adText = string.Empty;
        public TargetType adTarget = TargetType.NA;
        /// <summary>
        /// Phone number, web address or product id, depending on adTarget.
        /// </summary>
        public string adUrl = string.Empty;
        public DateTime ExpDate = DateTime.MaxValue;

        public string ImageFlag = "N";
        public string ImageExtension = string.Empty;
        public int ImageSize;
        public Image Image;

        public string ShortDesc = string.Empty;
        public string LongDesc = string.Empty;
        public string InfoImageFlag = "N";
        public string InfoImageExtension = string.Empty;
        public int InfoImageSize;
        public Image InfoImage;

        List<AdTrackingData> trackingData = new List<AdTrackingData>();

        public bool IsAdSupported(AdType type)
        {
            string name = (type == AdType.Four11) ? "411" : type.ToString();
            foreach (string section in adType.Split(','))
            {
                if (section.Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsExpired()
        {
            return ExpDate < DateTime.Now;
        }

        #region Tracking
        /// <summary>
        /// Today's bucket, created on the first view or click of the day.
        /// </summary>
        private AdTrackingData Today()
        {
            DateTime today = DateTime.Now.Date;
            for (int i = 0; i < trackingData.Count; i++)
            {
                if (trackingData[i].date.Date.Equals(today))
                {
                    return trackingData[i];
                }
            }

            AdTrackingData item = new AdTrackingData();
            item.date = DateTime.Now;
            trackingData.Add(item);
            return item;
        }

        /// <summary>
        /// Counts one view of the advert today.
        /// </summary>
        public void Impression()
        {
            Today().Impressions++;
        }

        /// <summary>
        /// Carries out the advert's target: dials, opens the browser, shows the product through
        /// the host's common service, or shows the advert in AdInfoForm. Returns true when the
        /// advert had something to do, and counts that as a click. bShowExtras is true when the
        /// user asked to leave for PageOne (AdInfoForm's PageOne, or the product screen's own
        /// answer).
        /// </summary>
        public bool Action(out bool bShowExtras)
        {
            bShowExtras = false;
            bool bHandled = false;

            switch (adTarget)
            {
                case TargetType.Phone:
                    Utility.Dial(adUrl);
                    bHandled = true;
                    break;

                case TargetType.Url:
                    Utility.BrowseToURL(adUrl);
                    bHandled = true;
                    break;

                case TargetType.Product:
                    IProvideCommonService common = Utility.CommonService;
                    if (common != null)
                    {
                        bShowExtras = common.DisplayProduct(adUrl.Replace("product://", string.Empty));
                        bHandled = true;
                    }
                    break;

                case TargetType.Information:
                    AdInfoForm form = new AdInfoForm();
                    form.Item = this;
                    form.ShowDialog();
                    bShowExtras = (form.ViewType == AdInfoForm.ViewTypes.PageOne);
                    bHandled = true;
                    break;
            }

            if (bHandled)
            {
                Today().Clicks++;
            }

            return bHandled;
        }

        /// <summary>
        /// Span in calendar days from the oldest bucket to today, inclusive; 0 with no buckets.
        /// </summary>
        public int DaysInCache
        {
            get
            {
                DateTime earliestdt = DateTime.MaxValue;
                for (int i = 0; i < trackingData.Count; i++)
                {
                    if (trackingData[i].date < earliestdt)
                        earliestdt = trackingData[i].date;
                }

                if (earliestdt.Equals(DateTime.MaxValue))
                {
                    return 0;
                }
                TimeSpan ts = DateTime.Now.Date - earliestdt.Date;
                return ts.Days + 1;
            }
        }

        /// <summary>
        /// "ID!@~views!@~clicks!@~" for the bucket of dt's date, or an empty string when the
        /// advert has no bucket for that day.
        /// </summary>
        public string GetTrackingData(DateTime dt)
        {
            for (int i = 0; i < trackingData.Count; i++)
            {
                AdTrackingData item = trackingData[i];
                if (item.date.Date.Equals(dt.Date))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(adID);
                    sb.Append("!@~");
                    sb.Append(item.Impressions);
                    sb.Append("!@~");
                    sb.Append(item.Clicks);
                    sb.Append("!@~");
                    return sb.ToString();
                }
            }
            return string.Empty;
        }

        public void ResetTracking()
        {
            trackingData.Clear();
        }
        #endregion

        #region ISupportGetTickerText Members
        public string GetTickerText()
        {
            return adText;
        }

        public object GetItemKey()
        {
            return this;
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Field order is the file format and must match Deserialize: the advert fields, each
        /// image as its flag, extension, size and bitmap (a zero length for none), then the
        /// tracking buckets.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            try
            {
                writer.Write(adID);
                writer.Write(adType);
                writer.Write(adText);
                writer.Write((int)adTarget);
                writer.Write(adUrl);
                writer.Write(ExpDate.Ticks);

                writer.Write(ImageFlag);
                writer.Write(ImageExtension);
                writer.Write(ImageSize);
                Utility.SerializeBitmap(writer, Image as Bitmap);

                writer.Write(ShortDesc);
                writer.Write(LongDesc);
                writer.Write(InfoImageFlag);
                writer.Write(InfoImageExtension);
                writer.Write(InfoImageSize);
                Utility.SerializeBitmap(writer, InfoImage as Bitmap);

                writer.Write(trackingData.Count);
                for (int i = 0; i < trackingData.Count; i++)
                {
                    writer.Write(trackingData[i].date.Ticks);
                    writer.Write(trackingData[i].Impressions);
                    writer.Write(trackingData[i].Clicks);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            try
            {
                adID = reader.ReadString();
                adType = reader.ReadString();
                adText = reader.ReadString();
                adTarget = (TargetType)reader.ReadInt32();
                adUrl = reader.ReadString();
                ExpDate = new DateTime(reader.ReadInt64());

                ImageFlag = reader.ReadString();
                ImageExtension = reader.ReadString();
                ImageSize = reader.ReadInt32();
                Image = Utility.DeserializeBitmap(reader);

                ShortDesc = reader.ReadString();
                LongDesc = reader.ReadString();
                InfoImageFlag = reader.ReadString();
                InfoImageExtension = reader.ReadString();
                InfoImageSize = reader.ReadInt32();
                InfoImage = Utility.DeserializeBitmap(reader);

                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    AdTrackingData item = new AdTrackingData();
                    item.date = new DateTime(reader.ReadInt64());
                    item.Impressions = reader.ReadInt32();
                    item.Clicks = reader.ReadInt32();
                    trackingData.Add(item);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// One calendar day of views and clicks.
        /// </summary>
        class AdTrackingData
        {
            public DateTime date = DateTime.MinValue;
            public int Impressions;
            public int Clicks;
        }
    }
}
