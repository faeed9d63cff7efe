// STAND-IN (content server replacement): Call Now. The standalone page express30_callnow.php, as
// CallNowProxyServer builds the request and reads the reply field by field (delimiter !@~):
//   request  c=all (the list; p1 the client's image set, "l" or "750") or c=details (p1 l, p2 the ListID)
//   all      start, count, then per entry: a skipped field, DisplayOrder, ListID, Title, SubTitle, expiry
//            date or None, type (info://, call://, message://, product://, http://...), short text, long
//            text, list image (N, or Y, extension, size, bytes), details image (the same)
//   details  start, 1, ListID, short text, long text, image (N, or Y, jpg, size, bytes)
// The art can't be had: images are blank placeholders of the size data/callnow.txt gives (PNG in the
// list, JPEG for the details picture, the only kind the details reader takes). Entries whose expiry has
// passed are not sent.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        [Page("express30_callnow.php")]
        Payload CallNow(Request request)
        {
            List<Record> entries = ReadRecords("callnow.txt").FindAll(e => !CallNowExpired(e));
            Payload p = new Payload(Payload.AccountDelimiter).Field("start");

            switch (request["c"])
            {
                case "all":
                    p.Field(entries.Count);
                    foreach (Record e in entries)
                    {
                        p.Field("item").Field(e["order"]).Field(e["id"]).Field(e["title"]).Field(e["subtitle"])
                            .Field(e["expdate"].Length > 0 ? e["expdate"] : "None").Field(e["type"])
                            .Field(e["shortdesc"]).Field(e["longdesc"]);
                        CallNowImage(p, e["image"], ImageFormat.Png, "png");
                        CallNowImage(p, e["detailimage"], ImageFormat.Jpeg, "jpg");
                    }
                    return p;

                case "details":
                    Record entry = entries.Find(e => e["id"] == request["p2"]);
                    if (entry == null)
                        return Payload.Error("no Call Now entry " + request["p2"]);
                    p.Field(1).Field(entry["id"]).Field(entry["shortdesc"]).Field(entry["longdesc"]);
                    CallNowImage(p, entry["detailimage"], ImageFormat.Jpeg, "jpg");
                    return p;
            }
            return Payload.Error("unknown command " + request["c"]);
        }

        static bool CallNowExpired(Record entry)
        {
            DateTime expires;
            return entry["expdate"].Length > 0
                && DateTime.TryParse(entry["expdate"], CultureInfo.InvariantCulture, DateTimeStyles.None, out expires)
                && expires < DateTime.Now;
        }

        /// <summary>N, or Y, the extension, the size and a blank image of the size "WxH".</summary>
        static void CallNowImage(Payload p, string size, ImageFormat format, string extension)
        {
            string[] wh = size.Split('x');
            int w, h;
            if (wh.Length != 2 || !int.TryParse(wh[0], out w) || !int.TryParse(wh[1], out h))
            {
                p.Field("N");
                return;
            }

            byte[] image = BlankImage(new Size(w, h), format);
            p.Field("Y").Field(extension).Field(image.Length).Bytes(image);
        }
    }
}
