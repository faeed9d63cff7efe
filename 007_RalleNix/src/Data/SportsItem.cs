/*
 * Describes one sports category entry: a display name, two icon names and a category ID. Visible
 * does not store a value in the item. It maps the category ID to a flag on the static
 * SportsSettings, so all items with the same ID share one setting and any change is global.
 */
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data
{
    public class SportsItem
    {
        public string DisplayName = string.Empty;
        public string LargeIconName = string.Empty;
        public string SmallIconName = string.Empty;
        public string CategoryID = string.Empty;

        /// <summary>
        /// The mapping is exact and case-sensitive. An ID outside the listed ones reads as hidden,
        /// and setting it has no effect.
        /// </summary>
        public bool Visible
        {
            get
            {
                // "REDSPORTS" maps to ReadRed and "SPORTS" maps to SportsNews, so these settings
                // names differ from their IDs. Each entry here must have a matching case in the
                // setter.
                switch (CategoryID)
                {
                    case "SCOREBOARD": return SportsSettings.Scoreboard;
                    case "SPORTS": return SportsSettings.SportsNews;
                    case "REDSPORTS": return SportsSettings.ReadRed;
                    case "FEATURESSPORTS" : return SportsSettings.FeaturesSports;
                    case "RACING": return SportsSettings.Racing;
                    case "GOLF": return SportsSettings.GOLF;
                    case "NHL" : return SportsSettings.NHL;
                    case "MLB": return SportsSettings.MLB;
                    case "NBA": return SportsSettings.NBA;
                    case "NFL": return SportsSettings.NFL;
                    case "NCAAF": return SportsSettings.NCAAF;
                    case "NCAAB": return SportsSettings.NCAAB;
                    case "NCAAW": return SportsSettings.NCAAW;
                }
                // Any category ID not listed above ends here, so the item is reported as hidden.
                return false;
            }
            set
            {
                // Writes straight to the shared SportsSettings flag for this category. An unknown
                // ID falls through the switch and nothing is stored.
                switch (CategoryID)
                {
                    case "SCOREBOARD":
                        SportsSettings.Scoreboard = value;
                        break;
                    case "SPORTS":
                        SportsSettings.SportsNews = value;
                        break;
                    case "REDSPORTS":
                        SportsSettings.ReadRed = value;
                        break;
                    case "FEATURESSPORTS":
                        SportsSettings.FeaturesSports = value;
                        break;
                    case "RACING":
                        SportsSettings.Racing = value;
                        break;
                    case "GOLF":
                        SportsSettings.GOLF = value;
                        break;
                    case "NHL":
                        SportsSettings.NHL = value;
                        break;                    
                    case "MLB":
                        SportsSettings.MLB = value;
                        break;
                    case "NBA":
                        SportsSettings.NBA = value;
                        break;
                    case "NFL":
                        SportsSettings.NFL = value;
                        break;
                    case "NCAAF":
                        SportsSettings.NCAAF = value;
                        break;
                    case "NCAAB":
                        SportsSettings.NCAAB = value;
                        break;
                    case "NCAAW":
                        SportsSettings.NCAAW = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the four values as given; null arguments are not replaced with empty strings.
        /// </summary>
        public SportsItem(string displayName, string largeIconName, string smallIconName, string categoryID)
        { 
            DisplayName = displayName;
            LargeIconName = largeIconName;
            SmallIconName = smallIconName;
            CategoryID = categoryID;
        }       
    }
}
