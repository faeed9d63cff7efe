/*
 * Two small holders. UrlInfo pairs a screen rectangle with a URL. StateIdentifier records an
 * abbreviation, a name and a country, and shows itself as its name.
 */
using System;

namespace RalleNix.Miscellaneous
{
    public class UrlInfo
    {
        public System.Drawing.Rectangle rc = System.Drawing.Rectangle.Empty;
        public string Url = String.Empty;

        public UrlInfo()
        {
            rc = new System.Drawing.Rectangle();
        }
    }

    public class StateIdentifier
    {
        public string Abbreviation = String.Empty;
        public string State = String.Empty;
        public string Country = "US";

        public StateIdentifier(string abbrev, string state)
        {
            // Passes the field's current value, so the country stays "US" unless Initialize is
            // called again.
            Initialize(abbrev, state, Country);
        }

        public StateIdentifier(string abbrev, string state, string country)
        {
            Initialize(abbrev, state, country);
        }

        public void Initialize(string abbrev, string state,
            string country)
        {
            Abbreviation = abbrev;
            State = state;
            Country = country;
        }

        /// <summary>
        /// Lists that draw items through ToString show the full name, not the abbreviation.
        /// </summary>
        public override string ToString()
        {
            return State;
        }
    }
}
