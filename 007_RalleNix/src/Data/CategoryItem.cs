/*
 * Pairs a news category's display text and icon names with a mapping from its id string to one of
 * ten static NewsSettings properties. The item keeps no visibility of its own, so two items with
 * the same id share one flag, and a change made through one is seen through the other.
 */
namespace RalleNix.Data
{
    /// <summary>
    /// One news category: its title, its two icon resource names and the id the server knows it
    /// by. Visible reads and writes the NewsSettings flag of that id, so the category list and the
    /// settings stay in step.
    /// </summary>
    public class CategoryItem
    {
        /// <summary>
        /// Only ToString returns this, so anything that formats the item as text shows the title; a
        /// null title passed in makes ToString return null.
        /// </summary>
        protected string title = string.Empty;
        public string LargeIconName = string.Empty;
        public string SmallIconName = string.Empty;
        public string CategoryID = string.Empty;

        public CategoryItem(string title, string largeIconName, string smallIconName, string categoryID)
        {
            this.title = title;
            LargeIconName = largeIconName;
            SmallIconName = smallIconName;
            CategoryID = categoryID;
        }

        /// <summary>
        /// Ids with no NewsSettings flag (feeds of other channels) read as hidden, and setting
        /// them changes nothing.
        /// </summary>
        public bool Visible
        {
            get
            {
                // Matching is exact and case-sensitive, so an id such as "top" or "TOP " falls to
                // the default below and reads as hidden.
                switch (CategoryID)
                {
                    case "TOP": return NewsSettings.TopNews;
                    case "US": return NewsSettings.USNews;
                    case "INTL": return NewsSettings.WorldNews;
                    case "REDNEWS": return NewsSettings.ReadRed;
                    case "FEATURES": return NewsSettings.FeatureStories;
                    case "POLITICS": return NewsSettings.Politics;
                    case "TECHNOLOGY": return NewsSettings.Technology;
                    case "STRANGE": return NewsSettings.StrangeNews;
                    case "HEALTH": return NewsSettings.HealthAndWellness;
                    case "SCIENCE": return NewsSettings.Science;
                }
                return false;
            }
            set
            {
                // These ten cases mirror the getter's. An id added to one switch and not the other
                // either reads one way while writes go nowhere, or the reverse.
                switch (CategoryID)
                {
                    case "TOP":
                        NewsSettings.TopNews = value;
                        break;
                    case "US":
                        NewsSettings.USNews = value;
                        break;
                    case "INTL":
                        NewsSettings.WorldNews = value;
                        break;
                    case "REDNEWS":
                        NewsSettings.ReadRed = value;
                        break;
                    case "FEATURES":
                        NewsSettings.FeatureStories = value;
                        break;
                    case "POLITICS":
                        NewsSettings.Politics = value;
                        break;
                    case "TECHNOLOGY":
                        NewsSettings.Technology = value;
                        break;
                    case "STRANGE":
                        NewsSettings.StrangeNews = value;
                        break;
                    case "HEALTH":
                        NewsSettings.HealthAndWellness = value;
                        break;
                    case "SCIENCE":
                        NewsSettings.Science = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the title rather than the id, so two items can show the same text while mapping
        /// to different flags.
        /// </summary>
        public override string ToString()
        {
            return title;
        }
    }
}
