/*
 * Holds a channel's trial and purchase state and decides whether the channel may be launched or
 * updated. Expiration times are stored as DateTime ticks, and zero means "never started".
 * CanLaunch may start a trial, show a TrialForm warning or expiry screen, or ask the server for
 * fresh purchase status before it gives an answer. User actions are counted per calendar day in
 * ChannelTrackingData, and GetTrackingData turns one day's counts into a "!@~"-separated string
 * for upload, after which ResetTrackingData clears them. Both classes serialize with BinaryWriter,
 * and the tracking list is present only from format version 4.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

using RalleNix.Interfaces;
using RalleNix.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Server.Supercall;
using RalleNix.Debug;

namespace RalleNix.Data
{
    public class ChannelItem:ISerializable
    {
        /// <summary>
        /// True once any trial expiration has been stored, whether or not that trial has since run
        /// out.
        /// </summary>
        public bool TrialStarted
        {
            get
            {
                return (_trial_expiration != 0);
            }
        }

        /// <summary>
        /// Trial expiry in ticks, where 0 means no trial has been started. The value is set from
        /// outside through TrialExpiration.
        /// </summary>
        long _trial_expiration;
        public long TrialExpiration
        {
            get
            {
                return _trial_expiration;
            }
            set
            {
                _trial_expiration = value;
            }
        }

        /// <summary>
        /// True once any purchase expiration is stored, even one already in the past.
        /// </summary>
        public bool Purchased
        {
            get
            {
                return (_purchase_expiration != 0);
            }
        }

        long _purchase_expiration;
        public long PurchaseExpiration
        {
            get
            {
                return _purchase_expiration;
            }
            set
            {
                _purchase_expiration = value;
            }
        }

        string _alias = String.Empty;
        public string Alias
        {
            get
            {
                return _alias;
            }
        }

        /// <summary>
        /// Written and read only by serialization here, and shown in the CanLaunch info box.
        /// </summary>
        long _last_updated;

        /// <summary>
        /// Ticks of the last trial warning shown by CanLaunch. It limits warnings to one per day.
        /// </summary>
        long _last_trial_warning;

        /// <summary>
        /// Holds one entry per calendar day on which TrackAction was called.
        /// </summary>
        List<ChannelTrackingData> trackingData = new List<ChannelTrackingData>();

        /// <summary>
        /// Set by StartTrial and cleared the first time NewTrialStarted is read.
        /// </summary>
        bool _trial_stated = false;

        public ChannelItem()
        {

        }

        public ChannelItem(string alias)
        {
            _alias = alias;
        }

        /// <summary>
        /// Shows the start-trial dialog modally and then raises the new-trial flag, whatever the
        /// user did in the dialog.
        /// </summary>
        public void StartTrial()
        {
            TrialForm form = new TrialForm();
            form.Alias = _alias;
            form.EntryType = TrialForm.ViewTypes.StartTrial;
            form.ShowDialog();

            _trial_stated = true;
        }

        /// <summary>
        /// A read-once flag: the getter returns whether StartTrial ran since the last read, then
        /// clears it, so a second read returns false.
        /// </summary>
        public bool NewTrialStarted
        { 
            get
            {
                bool trialStarted = _trial_stated;

                _trial_stated = false;

                return trialStarted;
            }
        }

        /// <summary>
        /// Returns true only when the purchase dialog closes with OK. Any exception while showing
        /// it is swallowed and gives false.
        /// </summary>
        public bool Purchase()
        {
            PurchaseForm form = new PurchaseForm();
            form.FormPurchaseMode = PurchaseForm.PurchaseMode.Channels;

            bool bModified = false;

            try
            {
                form.Alias = _alias;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    bModified = true;
                }
            }
            catch
            {
            }

            return bModified;
        }

        #region TrackAction
        /// <summary>
        /// Searches linearly for the entry whose date portion is today. If there is none, it
        /// creates one stamped with the full current time, so each day gets at most one entry.
        /// </summary>
        public void TrackAction(string action)
        {
            ChannelTrackingData trackingDataItem = null;

            for (int m = 0; m < this.trackingData.Count; m++)
            {
                ChannelTrackingData item = this.trackingData[m];
                if (item.date.Date.Equals(DateTime.Now.Date))
                {
                    trackingDataItem = item;
                    break;
                }
            }

            if (trackingDataItem == null)
            {
                trackingDataItem = new ChannelTrackingData();
                trackingDataItem.date = DateTime.Now;
                this.trackingData.Add(trackingDataItem);
            }

            trackingDataItem.TrackAction(action);
        }

        #region trackingdaysincache
        /// <summary>
        /// Counts calendar days from the earliest tracked date through today, inclusive. For
        /// example, an earliest entry from yesterday gives 2, and an empty list gives 0.
        /// </summary>
        public int DaysInCache
        {
            get
            {
                DateTime earliestdt = DateTime.MaxValue;

                for (int m = 0; m < this.trackingData.Count; m++)
                {
                    ChannelTrackingData item = this.trackingData[m];
                    if (item.date < earliestdt)
                        earliestdt = item.date;
                }

                if (!earliestdt.Equals(DateTime.MaxValue))
                {
                    //have a date, build date difference from today
                    TimeSpan ts = DateTime.Now.Date - earliestdt.Date;

                    return ts.Days + 1;
                }
                else
                {
                    //no data in the array
                    return 0;
                }
            }
        }
        #endregion

        // Reset tracking data for this channel. Used when sending
        // this data to the server to store.
        public void ResetTrackingData()
        {
            this.trackingData.Clear();
        }

        /// <summary>
        /// Returns an empty string when no entry matches the day, or when that day recorded no
        /// "OPEN_CHANNEL" action.
        /// </summary>
        public string GetTrackingData(DateTime dt)
        {
            string returnValue = String.Empty;

            for (int m = 0; m < this.trackingData.Count; m++)
            {
                ChannelTrackingData item = this.trackingData[m];
                if (item.date.Date.Equals(dt.Date))
                {
                    returnValue = item.GetTrackingData(this._alias);
                    break;
                }
            }

            return returnValue;
        }
        #endregion

        /// <summary>
        /// Returns false when neither expiration is set. When a purchase expiration exists it alone
        /// decides, and the trial is not consulted, so an expired purchase with a still-running
        /// trial gives false.
        /// </summary>
        public bool CanUpdate()
        {
            if (this.TrialExpiration == 0 && this.PurchaseExpiration == 0)
                return false;
            else
            {
                DateTime now = DateTime.Now;
                bool bReturn = true;

                if (this.PurchaseExpiration > 0)
                {
                    DateTime expired = new DateTime(this.PurchaseExpiration);
                    if (now > expired)
                        bReturn = false;
                }
                else if (this.TrialExpiration > 0)
                {
                    DateTime expired = new DateTime(this.TrialExpiration);
                    if (now > expired)
                    {
                        bReturn = false;
                    }
                }

                return bReturn;
            }
        }

        public bool CanLaunch()
        {
            // When the DisplayPremiumInfo constant is 1, a message box lists the raw trial,
            // purchase and update state before the normal checks run.
            if (Constants.DisplayPremiumInfo == 1)
            {
                DateTime purchaseExpiration = new DateTime(_purchase_expiration);
                DateTime trialExpiration = new DateTime(_trial_expiration);
                DateTime lastUpdated = new DateTime(_last_updated);
                DateTime lastTrialWarning = new DateTime(_last_trial_warning);
                StringBuilder sb = new StringBuilder();
                if (_trial_stated) sb.Append("Trial started"); else sb.Append("Trial has not been started");
                sb.Append("\r\n");
                if (_trial_expiration == 0) sb.Append("No trial expiration date"); else sb.Append("Trial Expiration: ").Append(trialExpiration);
                sb.Append("\r\n");
                if (_purchase_expiration == 0) sb.Append("No purchase expiration date"); else sb.Append("Purchase Expiration: ").Append(purchaseExpiration);
                sb.Append("\r\n");
                if (_last_updated == 0) sb.Append("No last update date"); else sb.Append("Last Update:").Append(lastUpdated);
                sb.Append("\r\n");
                MessageBox.Show(sb.ToString(), _alias);
            }

            // A channel with neither a trial nor a purchase starts its trial on first launch, and
            // the launch is allowed.
            if (this._trial_expiration == 0 && this._purchase_expiration == 0)
            {
                this.StartTrial();
                return true;
            }

            DateTime now = DateTime.Now;
            bool bReturn = true;
            TrialForm.ViewTypes showTrialForm = TrialForm.ViewTypes.None;
            // The "canlaunch" configuration value, read as a ViewTypes integer, sets the starting
            // form type. If it is set, that form is shown even when no check below changes it.
            string lastShowTrialType = Configuration.GetProperty("canlaunch");
            if (lastShowTrialType != String.Empty)
                showTrialForm = (TrialForm.ViewTypes)Utility.ParseInteger(lastShowTrialType);

            if (this._purchase_expiration > 0)
            {
                DateTime expired = new DateTime(this._purchase_expiration);
                if (now > expired)
                {
                    // Launch is refused only after a fresh server check still finds no valid
                    // purchase or trial.
                    if (!CheckForUpdatedPurchaseInfo())
                    {
                        showTrialForm = TrialForm.ViewTypes.PurchaseExpired;
                        bReturn = false;
                    }
                }
            }
            else if (this._trial_expiration > 0)
            {
                // Warnings fall in the last 7 days before trial expiry, and no sooner than 24
                // hours after the previous warning. For example, a trial ending on the 20th at
                // noon can first warn after noon on the 13th, then at most once a day.
                DateTime expired = new DateTime(this._trial_expiration);
                DateTime lastWarning = new DateTime(this._trial_expiration);
                DateTime lastNotification = new DateTime(_last_trial_warning);

                lastWarning = lastWarning.Add(TimeSpan.FromDays(-7));
                lastNotification = lastNotification.Add(TimeSpan.FromDays(1));

                if (now > expired)
                {
                    // may have been purchased while application is running
                    if (!CheckForUpdatedPurchaseInfo())
                    {
                        showTrialForm = TrialForm.ViewTypes.TrialExpired;
                        bReturn = false;
                    }
                }
                else if (now > lastWarning && now > lastNotification)
                {
                    showTrialForm = TrialForm.ViewTypes.TrialWarning;
                    // Records the warning time so the one-day gap applies to the next launch.
                    this._last_trial_warning = now.Ticks;
                }
            }

            // The form's command decides the result. Continue allows the launch, Purchase or Renew
            // allow it only if Purchase succeeds, Options allows it only if the category display
            // reports a change, and any other command refuses it.
            if (showTrialForm != TrialForm.ViewTypes.None)
            {
                TrialForm form = new TrialForm();
                form.Alias = _alias;
                form.EntryType = showTrialForm;
                form.ShowDialog();
                if (form.Action == TrialForm.CMDBAR_CONTINUE)
                    bReturn = true;
                else if (form.Action == TrialForm.CMDBAR_PURCHASE || form.Action == TrialForm.CMDBAR_RENEW)
                    bReturn = this.Purchase();
                else if (form.Action == TrialForm.CMDBAR_OPTIONS)
                {
                    // Reset the tab
                    IProvideCommonService common = Utility.CommonService;
                    if (common != null)
                    {
                        bool bModified = false;
                        common.DisplayCategory("24", out bModified);
                        bReturn = bModified;
                    }
                }
                else
                    bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Sends a channel-status request synchronously under a wait cursor, then rereads the
        /// stored expirations. The answer depends on whether processing the response changed them.
        /// It returns true if either expiration is in the future, and a zero value never counts
        /// because it means year 1.
        /// </summary>
        protected bool CheckForUpdatedPurchaseInfo()
        {
            Cursor.Current = Cursors.WaitCursor;
            SupercallProxyServer supercaller = new SupercallProxyServer(true);
            supercaller.Items.Add(new SupercallChannelStatus());
            supercaller.Process();
            supercaller.ProcessResponse();
            Cursor.Current = Cursors.Default;

            DateTime expired = new DateTime(_purchase_expiration);
            if (expired > DateTime.Now)
                return true;

            expired = new DateTime(_trial_expiration);
            if (expired > DateTime.Now)
                return true;


            //else no new purchase found
            return false;
        }

        /// <summary>
        /// Writes the layout: alias, purchase, trial, last-updated and last-warning ticks, then the
        /// tracking entry count and each entry.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this._alias);
            writer.Write(this._purchase_expiration);
            writer.Write(this._trial_expiration);
            writer.Write(this._last_updated);
            writer.Write(this._last_trial_warning);

            // write list of items
            writer.Write(this.trackingData.Count);
            for (int n = 0; n < this.trackingData.Count; n++)
            {
                ChannelTrackingData item = this.trackingData[n];
                item.Serialize(writer);
            }

            return true;
        }

        /// <summary>
        /// Version 4 and later files carry the tracking list, and older files leave it empty.
        /// Entries are appended to any already present.
        /// </summary>
        public bool Deserialize(BinaryReader reader, string version)
        {
            double version2 = double.Parse(version);

            bool success = true;
            this._alias = reader.ReadString();
            this._purchase_expiration = reader.ReadInt64();
            this._trial_expiration = reader.ReadInt64();
            this._last_updated = reader.ReadInt64();
            this._last_trial_warning = reader.ReadInt64();

            if (version2 >= 4)
            {
                int count = reader.ReadInt32();
                for (int n = 0; n < count; n++)
                {
                    ChannelTrackingData item = new ChannelTrackingData();
                    item.Deserialize(reader, version);
                    this.trackingData.Add(item);
                }
            }

            return success;
        }

        public enum ShowTrialFormEnum { None, StartTrial, TrialExpired, TrialWarning, PurchaseExpired };
    }


    /// <summary>
    /// Action counts for one day, keyed by action name.
    /// </summary>
    internal class ChannelTrackingData:ISerializable
    {
        public DateTime date = DateTime.MinValue;

        private Dictionary<string, int> actionItems = new Dictionary<string, int>();

        #region Track user actions
        /// <summary>
        /// Missing keys start at 0 before the increment, so the first call for an action records 1.
        /// </summary>
        public void TrackAction(string action)
        {
            if (!actionItems.ContainsKey(action))
                actionItems.Add(action, 0);
            actionItems[action]++;
        }

        /// <summary>
        /// The output is the alias, the OPEN_CHANNEL count, the channel-specific section and then
        /// the category section. For example, NEWS with OPEN_CHANNEL 3, OPEN_CATEGORY_7 2 and
        /// OPEN_UNIQUE_7 1 gives "NEWS!@~3!@~1!@~7!@~2!@~1!@~". The renamed alias is used only in
        /// the first field, and both helpers receive the original alias.
        /// </summary>
        public string GetTrackingData(string _alias)
        {
            // produce action string for upload
            string returnValue = String.Empty;
            if (actionItems.ContainsKey("OPEN_CHANNEL"))
            {
                StringBuilder sb = new StringBuilder();

                // format :
                // ALIAS ## OPEN_CHANNEL_ACTIONS ## {CHANNEL_KEY,ACTION_COUNT} ## {CHANNEL_SPECIFIC_DATA}
                int OpenChannelActions = actionItems["OPEN_CHANNEL"];

                // FENBENIX190 server requires channel name changes
                string strUseAlias = _alias;
                switch (strUseAlias)
                {
                    case "MONEY":
                        strUseAlias = "STOCKS";
                        break;
                    case "ENTERTAIN":
                        strUseAlias = "ENTERTAINMENT";
                        break;
                }
                sb.Append(strUseAlias);
                sb.Append("!@~");
                sb.Append(OpenChannelActions);
                sb.Append("!@~");

                // add section for channel-specific data
                sb.Append(this.GetChannelSpecificTrackingData(_alias));

                // add section for category-specific data
                sb.Append(this.GetCategoryTrackingData(_alias));

                returnValue = sb.ToString();
            }

            // When "logusertracking" is "1" the result is logged, even when it is empty.
            if (Configuration.GetProperty("logusertracking").Equals("1"))
                Logging.Log(String.Format("TRACKING({0}): {1}", _alias, returnValue));

            return returnValue;
        }

        /// <summary>
        /// Only the five listed aliases produce a section, and any other alias returns an empty
        /// string. The section is the category count followed by code, open count and unique count
        /// for each OPEN_CATEGORY_ key, in dictionary order, or "0!@~" when there are no
        /// categories.
        /// </summary>
        protected string GetCategoryTrackingData(string _alias)
        {
            // add section for category-specific data
            string returnValue = String.Empty;
            if (_alias.Equals("NEWS") || _alias.Equals("SPORTS") || _alias.Equals("MONEY") || _alias.Equals("ENTERTAIN") || _alias.Equals("CATALOG"))
            {
                // each key should read something like "OPEN_CATEGORY_nn" where nn is the catalog category value
                StringBuilder sbCategories = new StringBuilder();
                int arrCount = 0;
                foreach (string key in this.actionItems.Keys)
                {
                    int opencategorycount = this.actionItems[key];
                    if (key.IndexOf("OPEN_CATEGORY_") == 0)
                    {
                        // unique category startups for this channel will be tracked by "OPEN_UNIQUE_nn" variables, where nn is still the category value
                        string _category = key.Substring(14);
                        string uniqueKey = "OPEN_UNIQUE_" + _category;
                        int opencategoryuniquecount = 0;
                        if (this.actionItems.ContainsKey(uniqueKey))
                            opencategoryuniquecount = this.actionItems[uniqueKey];

                        // format = {CATEGORY_CODE ## CATEGORY_ACTIONS ## CATEGORY_UNIQUE_ACTIONS}
                        sbCategories.Append(_category);
                        sbCategories.Append("!@~");
                        sbCategories.Append(opencategorycount);
                        sbCategories.Append("!@~");
                        sbCategories.Append(opencategoryuniquecount);
                        sbCategories.Append("!@~");
                        arrCount++;
                    }
                }
                if (arrCount > 0)
                    returnValue = String.Format("{0}!@~{1}", arrCount, sbCategories.ToString());
                else
                    returnValue = "0!@~";
            } // end category-specific tracking

            return returnValue;
        }
        #region specific channels
        /// <summary>
        /// Builds the extra fields for known aliases, and any other alias adds nothing. TRAVEL,
        /// ASSIST and EXTRAS end with a count followed by that many entries.
        /// </summary>
        protected string GetChannelSpecificTrackingData(string _alias)
        {
            // add section for channel-specific data
            // if there are channel-specific variables to capture, embed them here
            StringBuilder sbReturn = new StringBuilder();
            int SpecificCount = 0;

            switch (_alias)
            {
                case "MONEY":
                    // stocks - portfolio
                    sbReturn.Append(AppendActionItemsString("PORTFOLIO", false, true));
                    break;
                case "SPORTS":
                    // sports - scoreboard
                    sbReturn.Append(AppendActionItemsString("SCOREBOARD", false, true));
                    break;
                case "ENTERTAIN":
                    // entertainment - movies, dear abby, astrology, stranger than fiction
                    sbReturn.Append(AppendActionItemsString("MOVIES", true, true));
                    sbReturn.Append(AppendActionItemsString("DEARABBY", true, true));
                    sbReturn.Append(AppendActionItemsString("ASTROLOGY", true, true));
                    sbReturn.Append(AppendActionItemsString("STRANGE", true, true));
                    break;
                case "TRAVEL":
                    // travel
                    StringBuilder sbSpecific = new StringBuilder();
                    sbReturn.Append(AppendActionItemsString("FLIGHTSTAT", true, true));
                    sbReturn.Append(AppendActionItemsString("FLIGHTSCHED", true, true));
                    sbReturn.Append(AppendActionItemsString("HOTELS", true, true));
                    sbReturn.Append(AppendActionItemsString("PHONE", true, true));
                    // Each travel link counts only if it was opened that day, and its key name is
                    // included because absent links are skipped.
                    for (int cat = 0; cat < TravelSettings.Instance.TravelLinkCatagories.Count; cat++)
                    {
                        TravelLinkCatagoryItem catlink = TravelSettings.Instance.TravelLinkCatagories[cat];
                        for (int m = 0; m < catlink.Items.Count; m++)
                        {
                            TravelLinkItem linkItem = catlink.Items[m];
                            string strValue = this.AppendActionItemsString(linkItem.PhoneNumberID, true, false);
                            if (strValue != String.Empty)
                            {
                                sbSpecific.Append(strValue);
                                SpecificCount++;
                            }
                        }
                    }
                    sbReturn.Append(SpecificCount);
                    sbReturn.Append("!@~");
                    if (SpecificCount > 0)
                        sbReturn.Append(sbSpecific);
                    break;
                case "ASSIST":
                    // Call Now
                    StringBuilder sbSpecificAssist = new StringBuilder();
                    // Every call-now entry is counted, with its info, call and product counts
                    // filled with zero when absent. Reading CallNowCache.Instance here can load
                    // the cache file and queue a server update on first use.
                    foreach (CallNowItem cni in CallNowCache.Instance.Items)
                    {
                        sbSpecificAssist.Append(cni.ListID);
                        sbSpecificAssist.Append("!@~");
                        sbSpecificAssist.Append(this.AppendActionItemsString("CNINFO_" + cni.ListID, false, true));
                        sbSpecificAssist.Append(this.AppendActionItemsString("CNCALL_" + cni.ListID, false, true));
                        sbSpecificAssist.Append(this.AppendActionItemsString("CNPRODUCT_" + cni.ListID, false, true));
                        SpecificCount++;
                    }
                    sbReturn.Append(SpecificCount);
                    sbReturn.Append("!@~");
                    if (SpecificCount > 0)
                        sbReturn.Append(sbSpecificAssist);
                    break;
                case "EXTRAS":
                    // Content Catalog
                    StringBuilder sbSpecificCatalog = new StringBuilder();
                    foreach (CatalogCategory c in CatalogSettings.Instance.Categories)
                    {
                        // got to go into !@~ [counter] !@~ [Category_key] !@~ [category actions] !@~ [category_item actions] 
                        string category_actions = this.AppendActionItemsString("CATEGORY_" + c.ID, false, false);
                        if (category_actions != String.Empty)
                        {
                            sbSpecificCatalog.Append(c.ID);
                            sbSpecificCatalog.Append("!@~");
                            sbSpecificCatalog.Append(category_actions);
                            sbSpecificCatalog.Append(this.AppendActionItemsString("CATEGORYITEM_" + c.ID, false, true));
                            SpecificCount++;
                        }
                    }
                    sbReturn.Append(SpecificCount);
                    sbReturn.Append("!@~");
                    if (SpecificCount > 0)
                        sbReturn.Append(sbSpecificCatalog);
                    break;
            } // end channel-specific tracking

            return sbReturn.ToString();
        }
        #endregion

        /// <summary>
        /// Looks up "OPEN_" plus the key. For example, "PORTFOLIO" with count 4 gives "4!@~", or
        /// "PORTFOLIO!@~4!@~" when bIncKeyName is true. A missing key gives "0!@~" if
        /// bAppendZeroActions is true, and an empty string otherwise.
        /// </summary>
        protected string AppendActionItemsString(string key, bool bIncKeyName, bool bAppendZeroActions)
        {
            StringBuilder sbReturn = new StringBuilder();
            string skey = "OPEN_" + key;
            if (this.actionItems.ContainsKey(skey))
            {
                int numActions = this.actionItems[skey];
                if (bIncKeyName) { sbReturn.Append(key); sbReturn.Append("!@~"); }
                sbReturn.Append(numActions);
                sbReturn.Append("!@~");
            }
            else if (bAppendZeroActions)
            {
                if (bIncKeyName) { sbReturn.Append(key); sbReturn.Append("!@~"); }
                sbReturn.Append("0!@~");
            }

            return sbReturn.ToString();
        }
        #endregion


        /// <summary>
        /// Writes the date ticks and the pair count, then each key followed by its count.
        /// </summary>
        public bool Serialize(BinaryWriter writer)
        {
            writer.Write(this.date.Ticks);
            writer.Write(this.actionItems.Count);
            foreach (string key in this.actionItems.Keys)
            {
                writer.Write(key);
                writer.Write(this.actionItems[key]);
            }

            return true;
        }

        public bool Deserialize(BinaryReader reader, string version)
        {
            long dateTicks = reader.ReadInt64();
            this.date = new DateTime(dateTicks);
            int count = reader.ReadInt32();

            for (int m = 0; m < count; m++)
            {
                string key = reader.ReadString();
                int val = reader.ReadInt32();
                // Assigning through the indexer lets a repeated key keep its last value instead of
                // throwing.
                this.actionItems[key] = val;
            }
            return true;
        }
    }
}
