/*
 * Builds the request URL for a listings search and parses the server's token reply into result
 * objects. ConstructURL picks a builder by Type that joins the non-empty search fields into one
 * colon-separated p1 value, then appends units and screen-size parameters to the base URL.
 * ProcessResults reads the reply token by token from dataStream and fills Results. Where the reply
 * carries them, it also fills the map-all records and the channel expiry state, and map images are
 * cut straight out of buffer at the stream's current position. LastError is set on server errors
 * and cleared only when at least one result arrives.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using Answers.Data;

namespace Answers.Server
{
    // ==============================================================================
    // PocketExpress 411 proxy server.
    // ==============================================================================
    public class Four11ProxyServer : ProxyServerBase
    {
        // Parameters:
        protected const string Command = "p_sl";         // (s)earch (l)istings command

        /// <summary>
        /// Selects which p1 builder ConstructURL uses and, for YellowPages, the two-section reply
        /// layout ProcessResults expects.
        /// </summary>
        protected Four11Type _Type;                     //  0  - find a person
                                                        //  1  - find a business
                                                        //  2  - find a neighbor
                                                        //  3  - reverse address
                                                        //  4  - reverse phone lookup
                                                        //  5  - yellow pages search

        public Four11Type Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        // -----------------------------------------------------------------------------
        // P1 Information:

        public string FirstName = string.Empty;         // main
        /// <summary>
        /// Exact flags become 'EQ' in p1, otherwise 'B'; first names default to non-exact and last
        /// names to exact, as ResetParameters restores. FirstName also carries the business name
        /// for Business searches and the keyword for YellowPages.
        /// </summary>
        public bool FirstNameExact = false;
        public string LastName = string.Empty;          // main
        public bool LastNameExact = true;
        public string Address = string.Empty;
        public string City = string.Empty;
        public string State = string.Empty;
        public string Zip = string.Empty;
        public string Country = string.Empty;
        public string Phone = string.Empty;
        public string LatLon = string.Empty;

        // -----------------------------------------------------------------------------
        // Result items:

        public List<Four11Result> Results = new List<Four11Result>();
        /// <summary>
        /// Only the section that matches is written: the recommended section of a Yellow Pages
        /// reply fills MapAllRecommended, and every other section fills MapAllAdditional. Neither
        /// is cleared between replies.
        /// </summary>
        public MapAllData MapAllRecommended = new MapAllData();
        public MapAllData MapAllAdditional = new MapAllData();

        // -----------------------------------------------------------------------------
        // Purchase Channel information:

        public bool ChannelExpired = false;
        /// <summary>
        /// Both are reset at the start of each ProcessResults and set only by an EXPIRED reply.
        /// </summary>
        public string ExpireStatus = string.Empty;


        // ============================================================================
        // Constructor:
        public Four11ProxyServer()
        {
            BasePage = "express30_411.php?";
            NoErrorMsg = true;
        }

        // ============================================================================
        // Reset the 411 Parameters:
        public void ResetParameters()
        {
            // Clears only the search fields and restores the exact-match defaults; Type, Results
            // and map data are left as they are.
            FirstName = string.Empty;
            FirstNameExact = false;
            LastName = string.Empty;
            LastNameExact = true;
            Address = string.Empty;
            City = string.Empty;
            State = string.Empty;
            Zip = string.Empty;
            Country = string.Empty;
            Phone = string.Empty;
            LatLon = string.Empty;
        }

        // ============================================================================
        // Construct the base URL:
        protected override string ConstructURL()
        {
            // Build P1 based upon the current type: ------------------------------

            string p1 = string.Empty;

            // A Type outside the enum leaves p1 empty, so the URL still carries an empty '&p1='.
            switch (Type)
            {
                case Four11Type.Person:
                    p1 = ConstructPersonP1();
                    break;
                case Four11Type.Business:
                    p1 = ConstructBusinessP1();
                    break;
                case Four11Type.Neighbor:
                    p1 = ConstructNeighborP1();
                    break;
                case Four11Type.ReverseAddress:
                    p1 = ConstructReverseAddressP1();
                    break;
                case Four11Type.ReversePhone:
                    p1 = ConstructReversePhoneP1();
                    break;
                case Four11Type.YellowPages:
                    p1 = ConstructYellowPagesP1();
                    break;
                default:
                    break;
            }

            // Finish creating the request string: ------------------------------

            StringBuilder sb = new StringBuilder();

            // The base URL and common components come first; p1, the metric flag and the image
            // size follow as further query parameters.
            sb.Append(base.ConstructURL());
            sb.Append(ConstructCommonURLComponents(Command));

            // P1 ---------------------------------------------------------------
            sb.Append("&p1=");
            sb.Append(p1);

            // Metric -----------------------------------------------------------
            if (ExpressSettings.DefaultUnits == "Metric")
            {
                sb.Append("&p3=metric");
            }

            // P4 (Image Map Size) ----------------------------------------------
            {
                // The requested map image is the full screen width by the screen height minus 30,
                // so a 240 by 320 screen sends '&ims=240x290'.
                int Height = Screen.PrimaryScreen.Bounds.Height - 30;

                sb.Append("&ims=");
                sb.Append(Screen.PrimaryScreen.Bounds.Width);
                sb.Append("x");
                sb.Append(Height);
            }

            // Convert to a string and return
            return sb.ToString();
        }

        // ============================================================================
        // Construct a Person Search P1:
        protected string ConstructPersonP1()
        {
            StringBuilder sb = new StringBuilder();

            // p1 is 'key=value' pairs joined by colons. Each pair is added only when its field is
            // non-empty, and the whole string is then passed through Utility.EncodeURL. FirstName
            // "x" and LastName "y" with default flags give 'type=r:f=x:fk=B:l=y:lk=EQ' before
            // encoding.
            sb.Append("type=r");

            if (FirstName.Length > 0)
            {
                sb.Append(":f=");
                sb.Append(FirstName);
                sb.Append(":fk=");
                sb.Append(FirstNameExact == true ? "EQ" : "B");
            }

            if (LastName.Length > 0)
            {
                sb.Append(":l=");
                sb.Append(LastName);
                sb.Append(":lk=");
                sb.Append(LastNameExact == true ? "EQ" : "B");
            }

            if (Address.Length > 0)
            {
                string eAddress = Address;
                sb.Append(":addr=");
                sb.Append(eAddress);
            }

            if (City.Length > 0)
            {
                sb.Append(":c=");
                sb.Append(City);
            }

            if (State.Length > 0)
            {
                sb.Append(":s=");
                sb.Append(State);
            }

            if (Zip.Length > 0)
            {
                sb.Append(":z=");
                sb.Append(Zip);
            }

            return Utility.EncodeURL(sb);
        }

        // ============================================================================
        // Construct a Business Search P1:
        protected string ConstructBusinessP1()
        {
            StringBuilder sb = new StringBuilder();

            // A business search reuses FirstName as the business name (b) with its exact flag
            // (bk); LastName is not sent.
            sb.Append("type=b");

            if (FirstName.Length > 0)
            {
                sb.Append(":b=");
                sb.Append(FirstName);
                sb.Append(":bk=");
                sb.Append(FirstNameExact == true ? "EQ" : "B");
            }

            if (Address.Length > 0)
            {
                string eAddress = Address;
                sb.Append(":addr=");
                sb.Append(eAddress);
            }

            if (City.Length > 0)
            {
                sb.Append(":c=");
                sb.Append(City);
            }

            if (State.Length > 0)
            {
                sb.Append(":s=");
                sb.Append(State);
            }

            if (Zip.Length > 0)
            {
                sb.Append(":z=");
                sb.Append(Zip);
            }

            return Utility.EncodeURL(sb);
        }

        // ============================================================================
        // Construct a Neighbor Search P1:
        protected string ConstructNeighborP1()
        {
            StringBuilder sb = new StringBuilder();

            // Neighbor and reverse address searches send the same location keys and differ only in
            // the type value.
            sb.Append("type=n");

            if (Address.Length > 0)
            {
                string eAddress = Address;
                sb.Append(":addr=");
                sb.Append(eAddress);
            }

            if (City.Length > 0)
            {
                sb.Append(":c=");
                sb.Append(City);
            }

            if (State.Length > 0)
            {
                sb.Append(":s=");
                sb.Append(State);
            }

            if (Zip.Length > 0)
            {
                sb.Append(":z=");
                sb.Append(Zip);
            }

            return Utility.EncodeURL(sb);
        }

        // ============================================================================
        // Construct a Reverse Address Search P1:
        protected string ConstructReverseAddressP1()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("type=a");

            if (Address.Length > 0)
            {
                string eAddress = Address;
                sb.Append(":addr=");
                sb.Append(eAddress);
            }

            if (City.Length > 0)
            {
                sb.Append(":c=");
                sb.Append(City);
            }

            if (State.Length > 0)
            {
                sb.Append(":s=");
                sb.Append(State);
            }

            if (Zip.Length > 0)
            {
                sb.Append(":z=");
                sb.Append(Zip);
            }

            return Utility.EncodeURL(sb);
        }

        // ============================================================================
        // Construct a Reverse Phone Search P1:
        protected string ConstructReversePhoneP1()
        {
            StringBuilder sb = new StringBuilder();

            // Only the phone number is sent; an empty Phone yields just 'type=p'.
            sb.Append("type=p");

            if (Phone.Length > 0)
            {
                sb.Append(":p=");
                sb.Append(Phone);
            }

            return Utility.EncodeURL(sb);
        }

        // ============================================================================
        // Construct a Yellow Pages Search P1:
        protected string ConstructYellowPagesP1()
        {
            StringBuilder sb = new StringBuilder();

            // Uses the same type value as Business but sends FirstName as a keyword (kw) and
            // Address under str instead of addr, which is what sets it apart from a plain business
            // search.
            sb.Append("type=b");

            if (FirstName.Length > 0)
            {
                sb.Append(":kw=");
                sb.Append(FirstName);
            }

            if (Address.Length > 0)
            {
                string eAddress = Address;
                sb.Append(":str=");
                sb.Append(eAddress);
            }

            if (City.Length > 0)
            {
                sb.Append(":c=");
                sb.Append(City);
            }

            if (State.Length > 0)
            {
                sb.Append(":s=");
                sb.Append(State);
            }

            if (Zip.Length > 0)
            {
                sb.Append(":z=");
                sb.Append(Zip);
            }

            return Utility.EncodeURL(sb);
        }

        // ============================================================================
        // Process the server results: (come in as the buffer)
        public bool ProcessResults()
        {
            // Expiry state and Results are reset for each reply. LastError is not reset here; it
            // is cleared below only when results arrive, so a reply with no results and no error
            // token keeps the previous message.
            ChannelExpired = false;
            ExpireStatus = string.Empty;

            Results.Clear();
            bool bSupportsMapAll = false;

            // When SkipToStart returns false nothing is parsed, and the method returns false with
            // Results empty.
            if (SkipToStart(this.dataStream) == true)
            {
                // A Yellow Pages reply is either 'error' plus a message, or an optional
                // RECOMMENDED section followed by an optional ADDITIONAL section. If the first
                // token is not RECOMMENDED it is dropped, and the next token is checked for
                // ADDITIONAL.
                if (Type == Four11Type.YellowPages)
                {
                    // Handle recommended Results: -------------------------------------
                    string token = ParseToken(dataStream);

                    if (token.Equals("error"))
                    {
                        ProxyServerBase.LastError = ParseToken(dataStream);
                    }
                    else
                    {
                        if (token.Equals("RECOMMENDED"))
                        {
                            bSupportsMapAll = ProcessSearchResults(true, true);
                        }

                        // Handle additional results: ----------------------------------
                        token = ParseToken(dataStream);

                        // When this second section is present its result overwrites the return
                        // value, so the method reports on the last section parsed.
                        if (token.Equals("ADDITIONAL"))
                        {
                            bSupportsMapAll = ProcessSearchResults(true, false);
                        }
                    }
                }
                else  // Non-Yellow Pages results:  ----------------------------------
                {
                    // Other search types have one section, filed as non-recommended.
                    bSupportsMapAll = ProcessSearchResults(true, false);
                }

                if (Results.Count > 0)
                {
                    ProxyServerBase.LastError = string.Empty;
                }
            }

            return bSupportsMapAll;
        }

        // ============================================================================
        // Just did the SkipToStart... process the results for some classification:
        protected bool ProcessSearchResults(bool bSupportsMapAll, bool bRecommended)
        {
            bool bReturn = false;
            // The first token decides the reply shape: 'mismatches-N', an 'error' prefix, or a
            // results section.
            string token = ParseToken(dataStream);

            // Detect error: ---------------------------------------------------
            if (token.StartsWith("mismatches-"))
            {
                // 11 is the length of 'mismatches-'. For 'mismatches-2', Total is 2 and 8 tokens
                // are read, four per candidate; the second and third tokens of each are written as
                // one 'X, Y' line under the heading.
                int Total = Utility.ParseInteger(token.Substring(11));

                StringBuilder sb = new StringBuilder("CITY NOT FOUND.\n");

                for (int i = 0; i < Total; ++i)
                {
                    ParseToken(dataStream);
                    sb.Append(ParseToken(dataStream));
                    sb.Append(", ");
                    sb.Append(ParseToken(dataStream));
                    sb.Append("\n");
                    ParseToken(dataStream);
                }

                ProxyServerBase.LastError = sb.ToString();
            }
            else if (token.StartsWith("error"))
            {
                // Regular error, ready case
                ProxyServerBase.LastError = ParseToken(dataStream);
            }
            else
            {
                int Total = 0;

                // Get number of results: ---------------------------------------

                if (bSupportsMapAll == true)
                {
                    // With map-all support, the first token is either EXPIRED or the map-all ID,
                    // followed by 'results-N' (an 8-character prefix, so 'results-5' gives 5).
                    // Without it, the first token is the count itself. If 'results-' is missing,
                    // Total stays 0 and no results are read.
                    if (token.Equals("EXPIRED"))
                    {
                        ChannelExpired = true;
                        // An EXPIRED reply has six tokens after it and carries no results. Turning
                        // map-all off here keeps Total at 0 and skips the MAP section, yet the
                        // method still returns true.
                        bSupportsMapAll = false;

                        string expireDate = ParseToken(dataStream);
                        string status = ParseToken(dataStream);
                        string trial = ParseToken(dataStream);

                        ParseToken(dataStream);
                        ParseToken(dataStream);
                        ParseToken(dataStream);

                        // parse date
                        string[] split = Regex.Split(expireDate, ":=");
                        ChannelItem chanItem = null;

                        // The three leading tokens are 'key:=value' pairs. Channel dates are
                        // updated only when the first pair is productAlias 411 and the channel
                        // manager returns that channel.
                        if (split[0].Equals("productAlias") && split[1].Equals("411"))
                        {
                            chanItem = ChannelManagement.Instance.GetChannel(split[1]);
                            if (chanItem != null)
                            {
                                string[] tmp = Regex.Split(status, ":=");
                                if (tmp[0].Equals("currentStatus"))
                                {
                                    ExpireStatus = tmp[1];
                                }

                                split = Regex.Split(trial, ":=");
                                if (split[0].Equals("expDate"))
                                {
                                    try
                                    {
                                        // A 'Purchase' status stores the date as the purchase
                                        // expiry and zeroes the trial; any other status does the
                                        // reverse. A date that DateTime.Parse rejects is ignored,
                                        // and both values stay as they were.
                                        if (ExpireStatus.Equals("Purchase"))
                                        {
                                            chanItem.PurchaseExpiration = DateTime.Parse(split[1]).Ticks;
                                            chanItem.TrialExpiration = 0;
                                        }
                                        else
                                        {
                                            chanItem.TrialExpiration = DateTime.Parse(split[1]).Ticks;
                                            chanItem.PurchaseExpiration = 0;
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (bRecommended == true)
                            MapAllRecommended.ID = token;
                        else
                            MapAllAdditional.ID = token;

                        token = ParseToken(dataStream);

                        if (token.StartsWith("results-"))
                            Total = Utility.ParseInteger(token.Substring(8));
                    }
                }
                else
                {
                    Total = Utility.ParseInteger(token);
                }

                // Populate the results: ----------------------------------------

                for (int i = 0; i < Total; ++i)
                {
                    Four11Result res = new Four11Result();

                    // Each result starts with a token that is read and discarded, followed by
                    // eleven fields in this fixed order.
                    token = ParseToken(dataStream);

                    res.BusinessName = ParseToken(dataStream);
                    res.FirstName = ParseToken(dataStream);
                    res.LastName = ParseToken(dataStream);
                    res.HouseNum = ParseToken(dataStream);
                    res.Street = ParseToken(dataStream);
                    res.City = ParseToken(dataStream);
                    res.State = ParseToken(dataStream);
                    res.Country = ParseToken(dataStream);
                    res.Zip = ParseToken(dataStream);
                    res.Distance = ParseToken(dataStream);
                    res.Phone = ParseToken(dataStream);
                    res.Recommended = bRecommended;

                    // Units come from the current settings, the same value ConstructURL used for
                    // p3, so DrawItem can pick the matching abbreviation.
                    res.Units = ExpressSettings.DefaultUnits;

                    // 'Unknown' becomes empty, so the results list shows no distance for it.
                    if (res.Distance.Equals("Unknown"))
                        res.Distance = string.Empty;

                    Results.Add(res);
                }

                // Process Map All Response: --------------------------------------
                if (bSupportsMapAll == true)
                {
                    // Skip the 'MAP' response
                    token = ParseToken(dataStream);

                    // After the results comes a MAP token. The next token either contains 'start',
                    // which leads to the map data, or contains 'error' and is followed by the
                    // message.
                    if (token.Equals("MAP"))
                    {
                        token = ParseToken(dataStream);

                        if (token.IndexOf("start") >= 0)
                        {
                            if (bRecommended == true)
                                ProcessMapAllData(MapAllRecommended);
                            else
                                ProcessMapAllData(MapAllAdditional);
                        }
                        else if (token.IndexOf("error") >= 0)
                        {
                            ProxyServerBase.LastError = ParseToken(dataStream);
                        }
                    }
                }

                // Every reply that reaches here returns true, including EXPIRED; the mismatch and
                // error branches return false.
                bReturn = true;
            }

            return bReturn;
        }

        // ============================================================================
        // Map All
        protected void ProcessMapAllData(MapAllData data)
        {
            // Response string "map"
            string token = ParseToken(dataStream);

            // Expects 'data', then a version token, latitude, longitude, zoom, radius, two more
            // tokens and the image byte count, in that order. Any other first token leaves data
            // unchanged.
            if (token.Equals("data"))
            {
                // Fields parsed before a failure keep their new values, the rest keep their old
                // ones, and the exception is swallowed.
                try
                {
                    token = ParseToken(dataStream);         // version string
                    // Invariant culture makes '.' the decimal separator whatever the device's
                    // regional settings.
                    data.Latitude = Double.Parse(ParseToken(dataStream), System.Globalization.CultureInfo.InvariantCulture);
                    data.Longitude = Double.Parse(ParseToken(dataStream), System.Globalization.CultureInfo.InvariantCulture);
                    data.Zoom = Utility.ParseInteger(ParseToken(dataStream));
                    data.Radius = Double.Parse(ParseToken(dataStream), System.Globalization.CultureInfo.InvariantCulture);
                    ParseToken(dataStream);        // maptype not used in Pocket Answers but in devs kit
                    ParseToken(dataStream);        // popout (not used)
                    string imageSizeText = ParseToken(dataStream);
                    int imageSize = Utility.ParseInteger(imageSizeText);

                    // The image bytes sit raw in buffer right after the size token, at
                    // dataStream's current position. A MemoryStream over that slice reads them
                    // without copying, so a size of 5000 covers the next 5000 bytes.
                    Stream imageStream = new MemoryStream(buffer, (int)dataStream.Position, imageSize);

                    if (imageStream != null)
                    {
                        data.MapImage = new Bitmap(imageStream);
                        imageStream.Close();
                    }

                    // Skips the image bytes and the delimiter after them, so the next ParseToken
                    // starts on the following token.
                    dataStream.Position += (imageSize + delimiter.Length);
                }
                catch { }
            }
        }

        // ============================================================================
        // Search types:
        public enum Four11Type : int
        {
            Person = 0,
            Business = 1,
            Neighbor = 2,
            ReverseAddress = 3,
            ReversePhone = 4,
            YellowPages = 5,
        }
    }
}
