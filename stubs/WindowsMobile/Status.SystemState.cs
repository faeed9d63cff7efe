// Stand-in for Microsoft.WindowsMobile.Status.SystemState: the device state the Express code reads.
// This machine is a connected device with no phone radio, not in a cradle, with no owner number.
// ConnectionsCount (default 1) can be set by a test, or for a run through the environment variable
// EXPRESS_CONNECTIONS. With no connections the code falls back to the phone: a radio with no owner number
// means no network at all, so the no-network branch is EXPRESS_CONNECTIONS=0 EXPRESS_PHONERADIO=1 (or the
// two setters).
using System;

namespace Microsoft.WindowsMobile.Status
{
    public static class SystemState
    {
        private static int connectionsCount = ReadConnectionsCount();

        private static int ReadConnectionsCount()
        {
            int count;
            return int.TryParse(Environment.GetEnvironmentVariable("EXPRESS_CONNECTIONS"), out count) ? count : 1;
        }

        /// <summary>
        /// The number of active network connections.
        /// </summary>
        public static int ConnectionsCount
        {
            get { return connectionsCount; }
            set { connectionsCount = value; }
        }

        public static bool CradlePresent
        {
            get { return false; }
        }

        private static bool phoneRadioPresent = Environment.GetEnvironmentVariable("EXPRESS_PHONERADIO") == "1";

        public static bool PhoneRadioPresent
        {
            get { return phoneRadioPresent; }
            set { phoneRadioPresent = value; }
        }

        public static string OwnerPhoneNumber
        {
            get { return string.Empty; }
        }
    }
}
