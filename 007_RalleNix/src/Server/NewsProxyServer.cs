using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Interfaces;

namespace RalleNix.Server {
    /// <summary>
    /// Requests, parses and caches news stories. Set ImageItem, VideoItem or FullStoryItem to
    /// choose the next request type; with none set, a general category update is made. ApplyData
    /// then resets everything to the general mode.
    /// </summary>
    public class NewsProxyServer : ProxyServerBase, ISerializable {
        public List<NewsItem> Stories = new List<NewsItem>();

           
        public NewsItem Item = null;
        public NewsItem ImageItem {
            set {
                // ImageItem sets both GetImage and GetVideo, so the URL and ApplyData treat the
                // request as an image request, since GetImage is checked first.
                GetImage = true;
                GetVideo = true;
                GetFullStory = false;
                Item = value;
            }
        }

        public NewsItem VideoItem {
            set {
                GetVideo = true;
                GetImage = false;
                GetFullStory = false;
                Item = value;
            }
        }

        public NewsItem FullStoryItem {
            set {
                GetFullStory = true;
                GetVideo = false;
                GetImage = false;
                Item = value;
            }
        }

        //Differences between URLs:
        //  General: p1=a, p2=#s, p2=#1 {,#2,#3...}, p3=# {sum of items}
        //  Image:   p1=image, p2={item number}
        //  Video:   p1=video, p2={item number}


        // For basic usage these will remain the same
		public string Command = "n_apf";
        public string ChannelTitle = "Express News";

        protected bool GetImage = false;
        protected bool GetVideo = false;
        protected bool GetFullStory = false;

        protected bool LoadedFromCache = false;

        //----------------------------------------------------------------------
        // Constructor
        //----------------------------------------------------------------------
        public NewsProxyServer() {
            // Separator between fields in the server response, as read by ParseToken.
            delimiter = "!@~";
            BasePage = "express30_news.php?";
        }
        //----------------------------------------------------------------------
        // Construct the URL
        //----------------------------------------------------------------------
        protected override string ConstructURL() {
            StringBuilder buff = new StringBuilder(base.ConstructURL() + ConstructCommonURLComponents(Command));
            buff.Append("&p1=");
            buff.Append(ConstructP1());
            buff.Append("&p2=");
            buff.Append(ConstructP2());
            
            // satisfy hte proxy requirements on the server
            if (!GetFullStory) {
                buff.Append("&p3=");
                buff.Append(ConstructP3());
            }

            if (GetImage) {
                //image screen size
                int nHeight = Screen.PrimaryScreen.Bounds.Height - 30;

                buff.Append("&ctype=image/jpg");
                buff.Append("&imf=jpeg&ims=");
                buff.Append(Screen.PrimaryScreen.Bounds.Width);
                buff.Append("x");
                buff.Append(nHeight);
            }
            return buff.ToString();
        }
        //----------------------------------------------------------------------
        // Calc the p1 piece of the URL
        //----------------------------------------------------------------------
        protected string ConstructP1() {
            // The order of checks matters. Full story comes first, then image, then video, then
            // summary or all. Because ImageItem sets both image and video, it gets "image".
            if (GetFullStory) {
                return "i";
            }
            if (GetImage) {
                return "image";
            }
            if (GetVideo) {
                return "video";
            }
            
            if (NewsSettings.SummaryOnly) {
                return "s";
            }
            
            return "a";
        }
        //----------------------------------------------------------------------
        // Calc the p2 piece of the URL
        // p2 shows "which categories you want info for. Separate by commas"
        //----------------------------------------------------------------------
        protected string ConstructP2() {
            if (GetImage || GetVideo || GetFullStory) {
                // For single-item requests, Item must already be set or this throws.
                return Item.Number; // item number...
            } 
            
            StringBuilder buff = new StringBuilder();
            List<CategoryItem> selectedItems = NewsSettings.GetSelectedItems();
            for (int i = 0; i < selectedItems.Count; i++) {
                CategoryItem item = selectedItems[i];
                if (i != 0) {
                    buff.Append(",");
                }
                buff.Append(item.CategoryID);
            }
            return buff.ToString();
        }
        //----------------------------------------------------------------------
        // Calc the p3 piece of the URL
        // p3 shows "sum of stories that will come back (?)
        //----------------------------------------------------------------------
        protected string ConstructP3() {
            if (GetImage) {
                return "credit";
            }
            // For image requests p3 is "credit"; otherwise it is the number of stories wanted.
            return NewsSettings.NumStories.ToString();
        }
        //----------------------------------------------------------------------
        // Process all the requested categories & stories that go with the 
        // request
        //----------------------------------------------------------------------
        public bool ProcessGeneralUpdate() {
            // Replaces Stories with the parsed response, then carries per-story state over from
            // the previous list. The response must contain one block per selected category, in the
            // same order and count as were sent in p2.
            string temp;
            // The old stories are copied out before the list is cleared so their state can be
            // matched against the new items afterwards.
            List<NewsItem> savedStories = new List<NewsItem>();

            for (int i = 0; i < Stories.Count; i++) {
                savedStories.Add(Stories[i]);
            }
            
            Stories.Clear();

            // Loop over all the categories that we've selected 
            for (int j = 0, csize = NewsSettings.GetSelectedItems().Count; j < csize; j++) {
                // Get the category from the returned data -- it can be used 
                // to provide additional info, such as categoryID if needed
                string cat = ParseToken(dataStream);

                // Determine the number of stories returned with this category
                int numStories = Utility.ParseInteger(ParseToken(dataStream));

                // Loop over all the stories
                for (int k = 0; k < numStories; k++) {
                    NewsItem st = new NewsItem();
                        
                    // p2 -- skip this piece of data
                    temp = ParseToken(dataStream);

                    // Store the category & number with the news items
                    st.Category = cat;

                    // Title
                    st.Title = ParseToken(dataStream);

                    // Full story
                    st.Story = ParseToken(dataStream);

                    // Number
                    st.Number = ParseToken(dataStream);

                    //save summary
                    st.Summary = NewsSettings.SummaryOnly;

                    // Skip this piece of data -- Can be 'y' to indicate image is 
                    // available
                    temp = ParseToken(dataStream);
                    if (temp.Length > 0) {
                        // Only the first character of the flag is kept; an empty field leaves the
                        // default value.
                        st.HasImage = temp[0];
                    }

                    // Skip this piece of data -- Can be 'y' to indicate video is 
                    // available                    
                    temp = ParseToken(dataStream);
                    if (temp.Length > 0) {
                        st.HasVideo = temp[0];
                    }
                       
                    // Timestamp
                    st.Timestamp = ParseToken(dataStream);

                    // Add it to the list
                    Stories.Add(st);
                }
            }

            if (savedStories.Count > 0) {
                // Copy the states of the new stories that have been updated from the old ones
                for (int j = 0; j < Stories.Count; j++) {
                    NewsItem item1 = Stories[j];
                    for (int i = 0; i < savedStories.Count; i++) {
                        NewsItem item2 = savedStories[i];
                        // CopyOnEqual on the old item decides whether it matches the new one. The
                        // first match ends the search, so each new story takes state from at most
                        // one old story.
                        if (item2.CopyOnEqual(item1)) {
                            break;
                        }
                    }
                }

                // Clean up
                savedStories.Clear();
                savedStories = null;
            }

            // Save the current timestamp
            NewsSettings.DateLastUpdated = DateTime.Now;

            return true;
        }
        //----------------------------------------------------------------------
        // Process Image data
        //----------------------------------------------------------------------
        public bool ProcessImage() {
            bool ret = false;

            // After the start marker come the credit token and then the raw image bytes, which run
            // to the end of the buffer.
            if (SkipToStart(dataStream)) {
                // First, get the image credits
                Item.ImageCredit = ParseToken(dataStream);


                // Then get the image and cache it
                Stream imageStream = new MemoryStream(buffer, (int)dataStream.Position, (int)dataStream.Length - (int)dataStream.Position);

                if (imageStream != null) {
                    Image img = new Bitmap(imageStream);

                    // Cached under the story number, which is the same value sent as p2.
                    ImageCache.AddImage(Item.Number, img);

                    imageStream.Close();
                    ret = true;
                }
            }

            return ret;
        }
        //----------------------------------------------------------------------
        // Process video data
        //----------------------------------------------------------------------
        public bool ProcessVideo() {
            return false;
        }
        //----------------------------------------------------------------------
        // Process the full story
        //----------------------------------------------------------------------
        public bool ProcessFullStory() {
            // The response holds title, story and timestamp in that order. If all three are blank,
            // the item is left unchanged and a message is shown.
            string title = ParseToken(dataStream);
            string story = ParseToken(dataStream);
            string timestamp = ParseToken(dataStream);
            bool ret = true;

            if (title.Trim().Length == 0 && story.Trim().Length == 0 && timestamp.Trim().Length == 0) {
                MessageBox.Show("The full story is not available.", ChannelTitle);
                ret = false;
            } else {
                Item.Title = title;
                Item.Story = story;
                Item.Timestamp = timestamp;
                // Marks the item as holding the full text rather than a summary.
                Item.Summary = false;
            }

            return ret;
        }
        //----------------------------------------------------------------------
        // Return to normal state -- Image/Video
        //----------------------------------------------------------------------
        public void CleanupRequest() {
            GetFullStory = false;
            GetImage = false;
            GetVideo = false;
            // Clearing Item and the flags puts the next request back into the general-update mode.
            Item = null;
            if (dataStream != null) {
                dataStream.Close();
                dataStream = null;
            }
        }
        //----------------------------------------------------------------------
        // Process whatever data we just got from the URL
        //----------------------------------------------------------------------
        public bool ApplyData() {

            bool ret = false;
            try {
                // Image and video responses handle the start marker themselves, while text responses
                // need the marker before they are parsed.
                if (GetImage) {
                    ret = ProcessImage();
                } else if (GetVideo) {
                    ret = ProcessVideo();
                } else if (SkipToStart(dataStream)) {
                    if (GetFullStory) {
                        ret = ProcessFullStory();
                    } else {
                        ret = ProcessGeneralUpdate();
                    }
                }
            } catch (ArgumentException) {
                // An image response that is not an image, such as a cut-off download, gives false.
            } finally {
                // Runs whatever the outcome, so a failed request never leaves single-item mode set.
                CleanupRequest();
            }
            return ret;
        }
        //-----------------------------------------------------------------------
        // Create a list of items for the specified category
        //-----------------------------------------------------------------------
        public List<NewsItem> GetItemsForCategory(string category) {
            int unread = 0;
            return GetItemsForCategory(category, ref unread);
        }
        public List<NewsItem> GetItemsForCategory(string category, ref int unread) {
            int count = Stories.Count;
            List<NewsItem> storySet;

            // unread counts only the matching stories whose ReadStory is false. Category matching
            // is exact and case-sensitive.
            unread = 0;
            storySet = new List<NewsItem>();
            for (int i = 0; i < count; i++) {
                NewsItem news = Stories[i];
                if (news.Category.Equals(category)) {
                    storySet.Add(news);
                    if (news.ReadStory == false) {
                        unread++;
                    }
                }
            }

            return storySet;
        }
        //-----------------------------------------------------------------------
        // Load from the cache file
        //-----------------------------------------------------------------------
        public bool LoadFromCache() {
            bool success = false;

            // The cache is loaded at most once per instance; later calls return false without
            // reading the cache.
            if (!LoadedFromCache) {
                LoadedFromCache = true;

                // Create the backing file
                CacheFileTool cFile = new CacheFileTool(CacheFileTool.CalcCacheFileName("news"));

                // Load the data
                success = cFile.Load(this);
            }

            return success;
        }
        //----------------------------------------------------------------------
        //  Save to the cache file
        //----------------------------------------------------------------------
        public bool SaveToCache() {
            bool success = false;

            // Saving is refused until a load has been tried, so an empty list is never written
            // over the cache before it has been read.
            if (LoadedFromCache) {
                // Create the backing file
                CacheFileTool cFile = new CacheFileTool(CacheFileTool.CalcCacheFileName("news"));

                // Save the data
                success = cFile.Save(this);

                // Let today.dll know we change the cache file for news.
                if (Configuration.IsSmartphone) {
                    // On smartphones, the home-screen plugin is told that the news cache has
                    // changed.
                    Utility.SHOnPluginDataChange(ref Constants.guidHomeNews);
                }
            }

            return success;
        }
        //----------------------------------------------------------------
        // Write data to the specified binary writer
        //----------------------------------------------------------------
        public bool Serialize(BinaryWriter writer) {
            // force the current version through
            try {
                // An empty placeholder string is written first; Deserialize reads it back and
                // discards it, so both sides must stay in step.
                writer.Write("");
            
                // category
                writer.Write(Stories.Count);
                for (int i = 0; i < Stories.Count; i++) {
                    if (!Stories[i].Serialize(writer)) {
                        return false;
                    }
                }
            } catch {
                return false;
            }
            
            return true;
        }
        //----------------------------------------------------------------
        // Read data from the specified binary reader
        //----------------------------------------------------------------
        public bool Deserialize(BinaryReader reader, string version) {
            // force the current version through
            try {
                // Stories loaded from the cache are appended to the current list. If the cache
                // fails partway through, the items read so far stay in the list.
                reader.ReadString();

                // news items
                int cnt = reader.ReadInt32();

                for (int i = 0; i < cnt; i++) {
                    NewsItem item = new NewsItem();
                    if (item.Deserialize(reader, version)) {
                        Stories.Add(item);
                    } else { 
                        return false;
                    }
                }
            } catch {
                return false;
            }
            return true;
        }
    }
}
