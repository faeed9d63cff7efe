using System;

namespace RalleNix.Data
{
    /// <summary>
    /// The purchase account as the server last reported it (SupercallAccountStatus) and as the
    /// purchase screens fill it in. Held for the session only; card details are never written to
    /// a file.
    /// </summary>
    public class AccountSettings
    {
        public static DateTime LastRead = DateTime.MinValue;

        public static string FirstName = string.Empty;
        public static string LastName = string.Empty;
        public static string Email = string.Empty;
        public static string Password = string.Empty;
        public static string Zip = string.Empty;

        public static string CCNumber = string.Empty;
        public static string CCSecurityCode = string.Empty;
        public static string MM = string.Empty;
        public static string YY = string.Empty;
        public static string Type = string.Empty;
        public static string Vref = string.Empty;
        public static string Last4 = string.Empty;

        public static string ShipAddress1 = string.Empty;
        public static string ShipAddress2 = string.Empty;
        public static string ShipCity = string.Empty;
        public static string ShipState = string.Empty;
        public static string ShipZip = string.Empty;
        public static string ShipPhone = string.Empty;

        /// <summary>
        /// True when the fields the shipping screen requires are all known: address line 1, city,
        /// state and ZIP.
        /// </summary>
        public static bool HaveShippingInfo()
        {
            return ShipAddress1 != string.Empty && ShipCity != string.Empty &&
                ShipState != string.Empty && ShipZip != string.Empty;
        }
    }
}
