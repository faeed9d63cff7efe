using System;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
    /// <summary>
    /// A ticker line that stands in for the headlines when they are too old to show, asking the
    /// user to update. Its key is the item itself, so a click can tell it from a story.
    /// </summary>
    public class ExpiredTickerNewsItem : ISupportGetTickerText
    {
        protected string text = string.Empty;

        public ExpiredTickerNewsItem(string text)
        {
            this.text = text;
        }

        public string GetTickerText()
        {
            return text;
        }

        public object GetItemKey()
        {
            return this;
        }
    }
}
