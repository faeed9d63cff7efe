/*
 * Requests the advertisement list from the server and parses the delimited reply into the
 * AdvertisingCache singleton. ConstructURL builds the query string. ProcessResponse checks the
 * status token and then hands off to ProcessAdsResponse, which reads the ad count, the
 * last-updated time and one block per ad. All parsing advances a single shared dataStream cursor
 * through ParseToken, so the order of reads must follow the order in which the server writes
 * fields. Images are sliced as raw bytes straight out of buffer.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{
    public class AdvertisingProxyServer : ProxyServerBase
    {
        /// <summary>
        /// Only "all_ads" is acted on in ProcessResponse.
        /// </summary>
        private string Command = "all_ads";
        
        public AdvertisingProxyServer()
        {
            // Tokens are separated by this string. ParseImage skips one delimiter after the raw
            // image bytes.
            delimiter = "!@~";
            BasePage = "express30_advertising.php?";
            Silent = true;
        }

        protected override string ConstructURL()
        {
            StringBuilder sb = new StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents(Command));
           
            sb.Append("&pg_ver="); sb.Append(Utility.Version);
            sb.Append("&ref="); sb.Append(Constants.Ref_Id);

            Rectangle bounds = Screen.PrimaryScreen.Bounds;

            // Sends p1=750 when the primary screen is at least 320 by 320, and p1=l otherwise.
            if (bounds.Width >= 320 && Screen.PrimaryScreen.Bounds.Height >= 320)
            {
                sb.Append("&p1=750");
            }
            else
            {
                sb.Append("&p1=l");
            }

            // Passes the cache's last update time, formatted by AdvertisingCache.
            sb.Append("&p2="); sb.Append(AdvertisingCache.Instance.FormattedLastUpdated);

            return sb.ToString();
        }

        public bool ProcessResponse()
        {
            string token = ParseToken(dataStream);
            if (token == string.Empty) return false;
            // A token such as "result:=success" splits into two parts. The reply is accepted only
            // when there are exactly two and the second is "success".
            string[] values = System.Text.RegularExpressions.Regex.Split(token, ":=");

            if (values.Length == 2 && values[1] == "success" && Command == "all_ads") return ProcessAdsResponse();

            return false;
        }

        protected bool ProcessAdsResponse()
        {
            //adcount
            string token = ParseToken(dataStream);
            string[] values = System.Text.RegularExpressions.Regex.Split(token, ":=");
            // A missing or negative count becomes 0. The count is also capped at the number of
            // unread bytes, so 500 ads announced with 120 bytes left gives 120 passes, and the
            // loop still stops early at the first block that is not "NodeStart".
            int newCount = values.Length > 1 ? Utility.ParseInteger(values[1]) : 0;
            if (newCount < 0)
                newCount = 0;
            long remaining = dataStream.Length - dataStream.Position;
            if (newCount > remaining)
                newCount = (int)remaining;

            //lastupdated
            token = ParseToken(dataStream);
            values = System.Text.RegularExpressions.Regex.Split(token, ":=");

            try
            {
               // If the date cannot be parsed, the current time is stored instead.
               AdvertisingCache.Instance.LastUpdated = System.DateTime.Parse(ValueOf(values));
            }
            catch
            {
               AdvertisingCache.Instance.LastUpdated = System.DateTime.Now;
            }

            // The cache is emptied only when new ads are announced. A count of 0 keeps the
            // existing ads, though the capacity is still adjusted to 0.
            if(newCount > 0)
                AdvertisingCache.Instance.ClearCache();
            AdvertisingCache.Instance.AdjustCapacity(newCount);

            for (int i = 0; i < newCount; i++)
            {
                token = ParseToken(dataStream);
                // Every ad block must open with "NodeStart". If it does not, the loop ends and the
                // ads added so far remain in the cache.
                if(!token.Equals("NodeStart")) break;
                
                AdvertisingItem adItem = new AdvertisingItem();

                token = ParseToken(dataStream);
                values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                // The fields are optional but must appear in the order id, type, text, target,
                // expdate, url. A field that is present consumes its token, and an absent one
                // leaves the current token for the next check. For example, with no type the
                // "text:=..." token is matched by the text test. Only id is compared
                // case-sensitively.
                if (values[0].Equals("id"))
                {
                    adItem.adID = ValueOf(values);
                    token = ParseToken(dataStream);
                    values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                }

                if (values[0].Equals("type", StringComparison.OrdinalIgnoreCase))
                {
                    adItem.adType = ValueOf(values);
                    token = ParseToken(dataStream);
                    values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                }

                if (values[0].Equals("text", StringComparison.OrdinalIgnoreCase))
                {
                    adItem.adText = ValueOf(values);
                    token = ParseToken(dataStream);
                    values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                }

                if (values[0].Equals("target", StringComparison.OrdinalIgnoreCase))
                {
                    // Matches are exact and case-sensitive. Any other value leaves adTarget at its
                    // default.
                    if (ValueOf(values).Equals("Phone"))
                        adItem.adTarget = AdvertisingItem.TargetType.Phone;
                    else if (ValueOf(values).Equals("Product"))
                        adItem.adTarget = AdvertisingItem.TargetType.Product;
                    else if (ValueOf(values).Equals("URL"))
                        adItem.adTarget = AdvertisingItem.TargetType.Url;
                    else if (ValueOf(values).Equals("Information"))
                        adItem.adTarget = AdvertisingItem.TargetType.Information;
                    
                    // The token after target is lowercased, so whichever field follows it, such as
                    // an expdate or url, is stored and compared in lower case.
                    token = ParseToken(dataStream).ToLower();
                    values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                }

                if (values[0].Equals("expdate", StringComparison.OrdinalIgnoreCase))
                {
                    // "none" means no expiry. A date that fails to parse is ignored and ExpDate
                    // keeps its default.
                    if (!ValueOf(values).Equals("none"))
                    {
                        try
                        {
                            adItem.ExpDate = System.DateTime.Parse(ValueOf(values));
                        }
                        catch { }
                    }
                    token = ParseToken(dataStream);
                    values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                }

                if (values[0].Equals("url", StringComparison.OrdinalIgnoreCase))
                {
                    adItem.adUrl = ValueOf(values);

                    // For Information ads, the next three tokens are taken by position: the short
                    // description, the long description and the image flag. The first two are
                    // stored regardless of their keys.
                    if (adItem.adTarget == AdvertisingItem.TargetType.Information)
                    {
                        token = ParseToken(dataStream);
                        values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                        adItem.ShortDesc = ValueOf(values);

                        token = ParseToken(dataStream);
                        values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                        adItem.LongDesc = ValueOf(values);

                        token = ParseToken(dataStream);
                        values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                        if (values[0].Equals("imageFlag")) adItem.InfoImageFlag = ValueOf(values);

                        if (adItem.InfoImageFlag == "Y")
                        {
                            //Parse InfoImage also.
                            ParseImage(out adItem.InfoImageExtension, out adItem.InfoImageSize, out adItem.InfoImage);
                        }
                    }
                }

                // The ad's own image block is read only when a type was given.
                if (adItem.adType != string.Empty)
                {
                    token = ParseToken(dataStream);
                    values = System.Text.RegularExpressions.Regex.Split(token, ":=");
                    if (values[0].Equals("imageFlag")) adItem.ImageFlag = ValueOf(values);

                    if (adItem.ImageFlag == "Y")
                    {
                       ParseImage(out adItem.ImageExtension, out adItem.ImageSize, out adItem.Image);
                    }
                }

                // Each parsed ad is added even when some of its fields were absent.
                AdvertisingCache.Instance.AddItem(adItem);
            }

            return true;
        }

        /// <summary>
        /// Returns the text after the first ":=". "key" or "key:=" give an empty string, and
        /// "a:=b:=c" splits into three parts and returns only "b".
        /// </summary>
        private static string ValueOf(string[] values)
        {
            return values.Length > 1 ? values[1] : string.Empty;
        }

        /// <summary>
        /// Reads an optional image type and a size, then, when the size is positive, skips the
        /// literal "image:=" and takes that many raw bytes from buffer. dataStream.Position is used
        /// as an index into buffer, so the two must cover the same bytes.
        /// </summary>
        private void ParseImage(out string ImageExtension, out int ImageSize, out Image Image)
        {
            string token = ParseToken(dataStream);
            string[] values = System.Text.RegularExpressions.Regex.Split(token, ":=");

            ImageExtension = string.Empty;
            ImageSize = 0;
            Image = null;

            if (values[0].Equals("imageType"))
            {
                ImageExtension = ValueOf(values);
                token = ParseToken(dataStream);
                values = System.Text.RegularExpressions.Regex.Split(token, ":=");
            }

            if (values[0].Equals("imageSize") && values.Length > 1) ImageSize = Utility.ParseInteger(values[1]);

            if (ImageSize > 0)
            {
                //Parse Image.
                dataStream.Position += "image:=".Length;

                // If the image would run past the end of buffer, the size is reset to 0 and the
                // cursor moves to the end so no further tokens are read. For example, with buffer
                // length 1000, position 900 and size 200, the 200 bytes exceed the 100 remaining.
                if (dataStream.Position > buffer.Length || ImageSize > buffer.Length - dataStream.Position)
                {
                    ImageSize = 0;
                    dataStream.Position = dataStream.Length;
                    return;
                }

                try
                {
                    Stream imgStream = new MemoryStream(buffer, (int)dataStream.Position, ImageSize);
                    if (imgStream != null)
                    {
                        // A decode failure is swallowed and Image stays null. The cursor still
                        // moves past the image bytes and the trailing delimiter, so the remaining
                        // ads are parsed.
                        Image = new Bitmap(imgStream);
                        imgStream.Close();
                    }
                }
                catch { }

                dataStream.Position += ImageSize;
                dataStream.Position += delimiter.Length;
            }
        }
    }
}
