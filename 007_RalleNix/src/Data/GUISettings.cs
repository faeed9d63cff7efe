using System;
using System.Collections.Generic;

namespace RalleNix.Data
{
    /// <summary>
    /// Screen features that are offered only in some countries, one GUISetting per country.
    /// </summary>
    public class GUISettings
    {
        protected List<GUISetting> Items = new List<GUISetting>();

        private static GUISettings _Instance = null;
        public static GUISettings Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new GUISettings();
                return _Instance;
            }
        }

        public int GetNumItems()
        {
            return Items.Count;
        }

        /// <summary>
        /// Null for an index outside the list.
        /// </summary>
        public GUISetting GetItem(int ndx)
        {
            if (ndx >= 0 && ndx < Items.Count)
                return Items[ndx];
            return null;
        }
    }

    /// <summary>
    /// The feature setting of one country.
    /// </summary>
    public class GUISetting
    {
        public string Country = string.Empty;

        /// <summary>
        /// True when the location lies in this setting's country.
        /// </summary>
        public bool IsEnabledByGeoRestrictions(LocationItem location)
        {
            return location.Country.Equals(Country);
        }
    }
}
