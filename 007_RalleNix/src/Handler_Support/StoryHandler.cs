/*
 * Supplies a story viewer with the image, title and text for one NewsItem and its CategoryItem,
 * returning null or empty values when either is unset.
 */
using System.Drawing;
using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Controls;
using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support
{
    public class StoryHandler: ISupportStoryViewer
    {
        protected NewsItem story = null;
        public CategoryItem Category = null;

        public NewsItem Story
        {
            get
            {
                return story;
            }
            // Assigning a non-null story marks it read, so setting Story is what records that the
            // story was opened.
            set
            {
                story = value;

                if (story != null)
                {
                    story.ReadStory = true;
                }
            }
        }

        #region ISupportStoryViewer Implementation
        public StoryHandler()
        {

            
        }

        public Image GetStoryImage()
        {

            if (Category != null)
            {
                return Utility.LoadImage(Category.LargeIconName);
            }

            return null;

        }

        public string GetStoryTitle()
        {

            if (Story != null)
            {
                return Story.Title;
            }

            return string.Empty;
        }

        public string GetStoryText()
        {
            string sStory = string.Empty;

            if (Story != null)
            {
                try
                {
                    // The timestamp is separated from the body by a carriage return. If reading it
                    // throws, the body is still returned without it.
                    sStory = Story.Timestamp + "\r";
                }
                catch
                {
                }

                sStory += Story.Story;

                
            }

            return sStory;
        }
        #endregion
    }
}
