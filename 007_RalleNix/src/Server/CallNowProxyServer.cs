/*
 * Fetches call-now listings from the proxy in one of two modes chosen by the constructor: the
 * parameterless one requests the full list silently, and the one taking a CallNowItem requests
 * details for that item. ConstructURL appends the command and the p1 and p2 parameters to the
 * common base URL. ProcessResponse, called after Process has filled dataStream, skips to the start
 * marker and parses fields in a fixed order using the three-character delimiter. List mode
 * replaces the shared CallNowCache items, while detail mode fills the Detail of the given item,
 * and embedded images are read straight from the base buffer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using RalleNix.Miscellaneous;
using RalleNix.Data;

namespace RalleNix.Server
{
    public class CallNowProxyServer : ProxyServerBase
    {
        private CallNowItem Item;
        private string Command = "all";

        public CallNowProxyServer()
        {
            // The delimiter length is used below to step over the separator that follows each raw
            // image block.
            delimiter = "!@~";
            BasePage = "express30_callnow.php?";
            // Silent keeps the base class from showing error dialogs for the list call; the
            // details constructor leaves it false.
            Silent = true;
        }

        public CallNowProxyServer(CallNowItem cnItem)
        {
            delimiter = "!@~";
            BasePage = "express30_callnow.php?";
            Command = "details";
            Item = cnItem;
        }

        protected override string ConstructURL()
        {
            // Example in details mode: the base URL ending in "express30_callnow.php?", then
            // "&c=details", the common parameters, and "&p1=l&p2=" followed by the item's ListID,
            // appended without encoding.
            StringBuilder sb = new StringBuilder(base.ConstructURL() + ConstructCommonURLComponents(Command));
            sb.Append("&p1=");
            sb.Append(ConstructP1());
            sb.Append("&p2=");
            sb.Append(ConstructP2());
            return sb.ToString();
        }

        protected string ConstructP1()
        {
            if (Item != null)
                return "l";
            Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            // In list mode, a primary screen at least 320 pixels in both width and height asks for
            // "750"; smaller screens and every detail request send "l".
            if(rect.Width >= 320 && System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height >= 320)
                return "750";
            return "l";
        }

        protected string ConstructP2()
        {
            if (Item != null)
                return Item.ListID;
            return string.Empty;
        }

        public bool ProcessResponse()
        {
            // When no start marker is found this returns false before any parsing, so the cache
            // and the item stay unchanged.
            if (SkipToStart() == true)
            {
                if (Command == "all")
                    return ProcessListResponse();
                else if (Command == "details")
                    return ProcessDetailsResponse();
            }
            return false;
        }

        private bool ProcessListResponse()
        {
            // The cache is emptied before any item is read, so a response that ends early leaves
            // only the items parsed so far.
            CallNowCache.Instance.Items.Clear();

            string str = ParseToken(dataStream);
            int count = Utility.ParseInteger(str);
            // Capacity is raised once to the announced count, so adding the items does not regrow
            // the list.
            if (count > CallNowCache.Instance.Items.Capacity)
                CallNowCache.Instance.Items.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                CallNowItem item = new CallNowItem();
                // The first field of each record is read and discarded. The rest must appear in
                // exactly this order, since every ParseToken advances the shared stream.
                str = ParseToken(dataStream);
                item.DisplayOrder = Utility.ParseInteger(ParseToken(dataStream));
                item.ListID = ParseToken(dataStream);
                item.Title = ParseToken(dataStream);
                item.SubTitle = ParseToken(dataStream);
                string strDate = ParseToken(dataStream);
                // The literal "None" means no expiry; an unparseable date is ignored and ExpDate
                // keeps its default.
                if (strDate != "None")
                {
                    try
                    {
                        item.ExpDate = DateTime.Parse(strDate);
                    }
                    catch
                    {
                        // ignore parse exception
                    }
                }
                item.Type = ParseToken(dataStream);
                // Listed items arrive with their detail inline, so HasDetails is set here without
                // a separate details call.
                item.HasDetails = "Y";
                item.Detail = new CallNowItemDetail();
                item.Detail.ShortDesc = ParseToken(dataStream);
                item.Detail.LongDesc = ParseToken(dataStream);
                item.ImageFlag = ParseToken(dataStream);
                if (item.ImageFlag == "Y")
                {
                    // get image extension
                    item.ImageExtension = ParseToken(dataStream);
                    // get image size
                    item.ImageSize = Utility.ParseInteger(ParseToken(dataStream));
                    try
                    {
                        // convert the bytes into an image and save it in the calls structure
                        Stream tmpStream = new MemoryStream(buffer, (int)dataStream.Position, item.ImageSize);
                        if (tmpStream != null)
                        {
                            item.Image = new Bitmap(tmpStream);
                            tmpStream.Close();
                        }
                    }
                    catch
                    {
                        // ignore
                    }
                    // The position is advanced even when the bitmap failed, which keeps later
                    // fields aligned. Example: size 1200 at position 500 moves the stream to 1700,
                    // then past the three-character delimiter to 1703.
                    dataStream.Position += item.ImageSize;
                    dataStream.Position += delimiter.Length;
                }
                item.Detail.ImageFlag = ParseToken(dataStream);
                if (item.Detail.ImageFlag == "Y")
                {
                    // get image extension
                    item.Detail.ImageExtension = ParseToken(dataStream);
                    // get image size
                    item.Detail.ImageSize = Utility.ParseInteger(ParseToken(dataStream));
                    try
                    {
                        // convert the bytes into an image and save it in the calls structure
                        Stream tmpStream = new MemoryStream(buffer, (int)dataStream.Position, item.Detail.ImageSize);
                        if (tmpStream != null)
                        {
                            item.Detail.Image = new Bitmap(tmpStream);
                            tmpStream.Close();
                        }
                    }
                    catch
                    {
                        // ignore
                    }
                    dataStream.Position += item.Detail.ImageSize;
                    dataStream.Position += delimiter.Length;
                }
                CallNowCache.Instance.Items.Add(item);
            }
            return true;
        }

        private bool ProcessDetailsResponse()
        {
            // The first two tokens of a details reply are read and not used.
            string str = ParseToken(dataStream);
            CallNowItemDetail detail = new CallNowItemDetail();
            str = ParseToken(dataStream);
            detail.ShortDesc = ParseToken(dataStream);
            detail.LongDesc = ParseToken(dataStream);
            detail.ImageFlag = ParseToken(dataStream);
            if (detail.ImageFlag == "Y")
            {
                // get image extension
                detail.ImageExtension = ParseToken(dataStream);
                // get image size
                detail.ImageSize = Utility.ParseInteger(ParseToken(dataStream));
                // A "jpg" image is decoded from the raw bytes without a try block, so a decode
                // error propagates to the caller. A "txt" image is instead the next token, stored
                // as ImageText.
                if (detail.ImageExtension == "jpg")
                {
                    // convert the bytes into an image and save it
                    Stream tmpStream = new MemoryStream(buffer, (int)dataStream.Position, detail.ImageSize);
                    if (tmpStream != null)
                    {
                        detail.Image = new Bitmap(tmpStream);
                        tmpStream.Close();
                    }
                    dataStream.Position += detail.ImageSize;
                    dataStream.Position += delimiter.Length;
                }
                else if (detail.ImageExtension == "txt")
                {
                    detail.ImageText = ParseToken(dataStream);
                }
            }

            // Item is the object passed to the details constructor, the only place Command becomes
            // "details".
            Item.Detail = detail;
            return true;
        }
    }
}
