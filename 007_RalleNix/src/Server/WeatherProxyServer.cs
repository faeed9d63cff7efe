/*
 * Requests a radar image or a ski report from the proxy server; the RequestEnum given to the
 * constructor picks the page and command. ConstructURL adds p1 to p4, taken from the LocationItem
 * in Item, plus an optional quality value. ProcessResponse either turns the stream into a bitmap
 * on the item, or parses the "~"-separated ski reply into a list of candidate resorts or a single
 * report cached on the item. It then closes and clears the stream. Item must be set before a radar
 * response is processed, because ProcessImage writes to it.
 */
using System.Collections.Generic;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{
    public class WeatherProxyServer : ProxyServerBase
    {
        #region Enumerations
        public enum RequestEnum
        {
            Radar,
            SkiLocations
        }
        #endregion

        #region Properties
        /// <summary>
        /// Supplies every URL parameter and receives the parsed results. When it is null, p1 and p2
        /// are sent empty.
        /// </summary>
        private RalleNix.Data.LocationItem item = null;
        public RalleNix.Data.LocationItem Item
        {
            get { return item; }
            set { item = value; }
        }

        // Resolution (0 to 1000) passed to server (Default: 300)
        private int resolution = 300;
        /// <summary>
        /// Write-only. Radar requests send it as p2 unless it is 0, in which case p2 is empty.
        /// </summary>
        public int Resolution
        {
            set { resolution = value; }
        }

        // Quality (1 to 100, example: 50) passed to server (Default: 0)
        private int quality = 0;
        /// <summary>
        /// Write-only. The quality parameter is added only when the value is above zero, so the
        /// default 0 leaves it out.
        /// </summary>
        public int Quality
        {
            set { quality = value; }
        }
        #endregion

        // Build our list of resorts
        public List<RalleNix.Data.ResortListItem> ResortList = new List<RalleNix.Data.ResortListItem>();

        /// <summary>
        /// Set once by the constructor, then read by each ConstructP method and by ProcessResponse
        /// to pick a branch.
        /// </summary>
        private RequestEnum request;

        public string Command = "w_radar";
        public string ChannelTitle = "Express Weather";

        public WeatherProxyServer(RequestEnum req)
        {
            // The base delimiter is set to a tilde, and ProcessResponse also splits ski replies on
            // '~' directly.
            this.delimiter = "~";

            // Default to express30_weather.php
            this.request = req;
            // Any value other than Radar takes the ski-report page and command.
            if (request == RequestEnum.Radar)
            {
                this.BasePage = "express30_weather.php?"; 
                this.Command = "w_radar";
            }
            else
            {
                this.BasePage = "express30_ski_reports.php?";
                this.Command = "w_ski";
            }
        }

        protected override string ConstructURL()
        {
            // The base URL and common components come first. p1 to p4 always follow, even when
            // empty, so all four names are always sent.
            System.Text.StringBuilder sbURL =
                new System.Text.StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents(Command));
            sbURL.Append("&p1=");
            sbURL.Append(ConstructP1());
            sbURL.Append("&p2=");
            sbURL.Append(ConstructP2());
            sbURL.Append("&p3=");
            sbURL.Append(ConstructP3());
            sbURL.Append("&p4=");
            sbURL.Append(ConstructP4());
            if (quality > 0)
            {
                sbURL.Append("&quality=");
                sbURL.Append(quality);
            }

            return sbURL.ToString();
        }

        protected string ConstructP1()
        {
            if (item == null)
                return string.Empty;

            string p1 = string.Empty;
            if (request == RequestEnum.SkiLocations)
            {
                p1 = "reports";             // Always report
            }
            else if (request == RequestEnum.Radar)
            {
                // The city form is used when the item asks for it or has no postal code. US and CA
                // locations pair the city with the state; any other country pairs it with the
                // country, for example City "Oslo" and Country "NO" give "Oslo,NO". Otherwise a
                // postal code and country give "12345,US".
                if (item.UseCityState || item.PostalCode.Length == 0)
                {
                    bool international = !((item.Country == "US") || (item.Country == "CA"));
                    if (international)
                        p1 = string.Format("{0},{1}", item.City, item.Country);
                    else
                        p1 = string.Format("{0},{1}", item.City, item.State);
                }
                else
                {
                    p1 = string.Format("{0},{1}", item.PostalCode, item.Country);
                }
            }

            // Only p1 goes through Utility.EncodeURL; the other parameters are returned as they
            // are.
            return Utility.EncodeURL(p1);
        }

        protected string ConstructP2()
        {
            if (item == null)
                return string.Empty;

            string p2 = string.Empty;
            if (request == RequestEnum.SkiLocations)
            {
                // The item's resort name is sent unencoded as p2.
                p2 = item.Resort;
            }
            else if (request == RequestEnum.Radar)
            {
                if (resolution != 0)
                    p2 = resolution.ToString();
            }

            return p2;
        }

        protected string ConstructP3()
        {
            return string.Empty;
        }

        protected string ConstructP4()
        {
            // Ski requests carry a fixed option string; radar requests send p4 empty.
            string p4 = string.Empty;

            if (request == RequestEnum.SkiLocations)
                p4 = "exactoff,surfaceabbr";

            return p4;
        }

        /// <summary>
        /// The response was an image
        /// </summary>
        protected void ProcessImage()
        {
            // Bitmap construction throws when the stream is not an image. The catch then rewinds
            // the stream and shows its text, or a fixed message if the text is empty, and leaves
            // RadarImage unchanged.
            try
            {
                if (this.dataStream != null)
                    item.RadarImage = new System.Drawing.Bitmap(this.dataStream);
            }
            catch
            {
                // Not an image
                string response = string.Empty;
                if (this.dataStream != null)
                {
                    this.dataStream.Seek(0, System.IO.SeekOrigin.Begin);
                    response = ConvertStreamToString(this.dataStream, true);
                }
                if (response.Length == 0)
                    response = "No radar image available at this time.";
                System.Windows.Forms.MessageBox.Show(response);
                return;
            }
        }

        /// <summary>
        /// Get our MSP response
        /// </summary>
        /// <returns></returns>
        public bool ProcessResponse()
        {
            // The radar and ski branches are separate checks; a radar request goes on straight to
            // closing the stream.
            if (request == RequestEnum.Radar)
            {
                ProcessImage();
            }

            // All of the rest of the data is just delimited data
            if (request == RequestEnum.SkiLocations)
            {
                // A ski reply must start with an item containing "start", followed by three
                // ignored items and then a result code. Only "mismatch" and "match" are handled;
                // any other code adds nothing and still returns true.
                string result = ConvertStreamToString(this.dataStream, true);

                if (result != null)
                {
                    // Split result up into the time and forecast
                    string[] items = result.Split('~');
                    int ndx = 0;

                    // Did we get a result we were hoping for?
                    string header = items[ndx];
                    if (header.IndexOf("start") >= 0)
                        ndx++;
                    else
                        return false;

                    int num_resorts = 0;

                    // Ignore the leading fields
                    string line = items[ndx++];
                    line = items[ndx++];
                    line = items[ndx++];

                    // Get the result code for more processing
                    line = items[ndx++];

                    if (line == "mismatch")
                    {
                        // The next item holds the resort count. Its first five characters are
                        // dropped before parsing.
                        line = items[ndx++];

                        // Get the number of resorts (return)
                        line = line.Substring(5, line.Length - 5);
                        num_resorts = Utility.ParseInteger(line);

                        // Now create resorts based on the returned count
                        for (int h = 0; h < num_resorts; h++)
                        {
                            // Each resort takes four items: one read and discarded, a skipped
                            // code, a name and a state/country value. For example, two resorts
                            // consume eight items after the count.
                            RalleNix.Data.ResortListItem resort = new RalleNix.Data.ResortListItem();

                            line = items[ndx++];
                            ndx++;                      // Skip the code
                            resort.Name = items[ndx++];
                            resort.State_CC = items[ndx++];

                            ResortList.Add(resort);
                        }

                        // Tell the user if we didn't find any matches
                        if(num_resorts == 0)
                        {
                            // With zero matches, the user sees the resort name that was searched
                            // for. ResortList is never cleared here, so repeated calls on one
                            // instance keep appending to it.
                            string alert = string.Format("There were no matches for '{0}'.\n\nPlease edit this location and modify the resort name.", item.Resort);
                            System.Windows.Forms.MessageBox.Show(alert);
                        }
                    }
                    else if (line == "match")
                    {
                        // Create a ski item and get the results out of it
                        RalleNix.Data.WeaSkiReportItem w = new RalleNix.Data.WeaSkiReportItem();

                        // Store the stuff we need
                        w.ResortCode = items[ndx++];
                        // Starting with the resort code read just above, exactly 23 fields are
                        // read in a fixed order. A shorter reply throws here, and nothing in this
                        // method catches it.
                        w.Name = items[ndx++];
                        w.State_CC = items[ndx++];
                        w.NewSnowMinimum = items[ndx++];
                        w.NewSnowMaximum = items[ndx++];
                        w.SurfaceCondition = items[ndx++];
                        w.BaseMinimum = items[ndx++];
                        w.BaseMaximum = items[ndx++];
                        w.NumberOfOpenLifts = items[ndx++];
                        w.NumberOfOpenTrails = items[ndx++];
                        w.SnowMaking = items[ndx++];
                        w.NightSkiing = items[ndx++];
                        w.Grooming = items[ndx++];
                        w.SkiableMiles = items[ndx++];
                        w.SkiableAcres = items[ndx++];
                        w.PercentOpen = items[ndx++];
                        w.CrossCountry = items[ndx++];
                        w.SnowBoarding = items[ndx++];
                        w.Hours = items[ndx++];
                        w.OperatingStatus = items[ndx++];
                        w.ProjectedOperations = items[ndx++];
                        w.SnowComments = items[ndx++];
                        w.Comments = items[ndx++];

                        // Create a timestamp for our forecast
                        System.DateTime now = System.DateTime.Now;
                        // The timestamp is the current local time in ticks, as a decimal string.
                        // The item's cache is then cleared, and its Resort and State are replaced
                        // with the names the server matched before the report is stored.
                        item.Timestamp = now.Ticks.ToString();

                        // Clear the forecast item
                        item.ClearCache(255);
                        item.Resort = w.Name;
                        item.State = w.State_CC;

                        // Store it
                        item.AddItem(w, RalleNix.Data.LocationItem.CacheTypeEnum.ForecastItemsCache);
                    }
                }
            }

            // This runs for both request types, so the stream cannot be read again after
            // ProcessResponse. Every path that reaches here returns true.
            if (this.dataStream != null)
            {
                this.dataStream.Close();
                this.dataStream = null;
            }

            return true;
        }
    }
}
