/*
 * Static helpers for a Windows Mobile client, covering device and platform detection through the
 * registry and native calls, first-run account setup, auto-update scheduling, GDI text wrapping
 * and measuring, lenient parsing and formatting, phone, SMS, mail and contacts through Pocket
 * Outlook, and background image loading. Startup is expected to call InitializeApplication first,
 * because it fills the Configuration flags that IsPortrait, ResetSleepTimer, SetImeMode and others
 * read; InitializeExpress follows it. Scheduling runs from CalcNextAutoUpdateTime through
 * SetAutoUpdateNotifyHandler and RunAppAtTime to DateTimeToSystemTime and CeRunAppAtTime.
 * Process-wide state lives in static fields: the Outlook session, the lazily built lookup lists,
 * the splash handle text, the menu form and the image-load threads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using Microsoft.WindowsMobile.Status;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Windows.Forms;
using RalleNix.Forms;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using RalleNix.Server;
using RalleNix.Data;
using RalleNix.Server.Supercall;
using RalleNix.Controls;
using System.Threading;
using Microsoft.WindowsMobile.Forms;
using RalleNix.Debug;
using Microsoft.WindowsMobile.Telephony;
using System.Drawing.Drawing2D;
using Microsoft.WindowsCE.Forms;
using System.Text.RegularExpressions;
using RalleNix.DirectDrawing;
using RalleNix.Interfaces;

namespace RalleNix.Miscellaneous
{
    /// <summary>
    /// Every member is static, so the class is used without instances and its static fields act as
    /// state shared by every caller in the process.
    /// </summary>
    public class Utility
    {
        public static string OEMID_TREO700W = "wmppc-palm treo 700w";
        public static string OEMID_MOTOQ = "wmmsp-MotoQ";
        public static string OEMID_LIBR100 = "wmmsp-LIBR100";

        // Wireless Express Registry Location
        public const string REG_WIRELESSEXPRESS = "SOFTWARE\\Dranerel\\Express";
        /// <summary>
        /// Value names under REG_WIRELESSEXPRESS; GetWirelessExpressLocation reads Location as a
        /// string, and SetAutoUpdateNotifyHandler writes a separate NextAutoUpdate value under the
        /// same key.
        /// </summary>
        public const string REG_WE_LOCATION = "Location";
        public const string REG_WE_VERSION = "Version";

        // SIP
        [DllImport("coredll.dll")]
        private static extern bool SipGetInfo(out SIPINFO pSipInfo);

        [DllImport("coredll.dll")]
        private static extern bool SipSetInfo(out SIPINFO pSipInfo);

        /// <summary>
        /// Imported under the name GlobalMemoryStatusCE so that the public GlobalMemoryStatus
        /// wrapper below can use the plain name and return the filled structure instead of using an
        /// out parameter.
        /// </summary>
        [DllImport("coredll", EntryPoint = "GlobalMemoryStatus")]
        internal static extern void GlobalMemoryStatusCE(out MemoryStatus msce);

        /// <summary>
        /// Restarts the system idle countdown; ResetSleepTimer calls it only when
        /// Configuration.IsPocketPC is true.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern void SystemIdleTimerReset();

        [DllImport("coredll.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Codes passed as the first argument of PowerPolicyNotify; this class only sends
        /// PPN_UNATTENDEDMODE, from AllowDeviceSleep.
        /// </summary>
        private enum PowerPolicy : int
        {
            PPN_REEVALUATESTATE = 1,
            PPN_POWERCHANGE = 2,
            PPN_UNATTENDEDMODE = 3
        };

        [DllImport("coredll.dll")]
        private static extern int PowerPolicyNotify(PowerPolicy PwrPolicy, uint data);

        /// <summary>
        /// FreeProgramMemory passes the number of bytes it wants freed and treats any non-zero
        /// return as failure.
        /// </summary>
        [DllImport("aygshell.dll")]
        public static extern int SHCloseApps(int dwMemSought);

        /// <summary>
        /// Takes the run time as the 16-byte buffer built by DateTimeToSystemTime, or null;
        /// RunAppAtTime turns a false return into an exception.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern Boolean CeRunAppAtTime(string pwszAppName, Byte[] lpTime);

        [DllImport("aygshell.dll")]
        public static extern UInt32 SHOnPluginDataChange(ref Guid pClsid);

        /// <summary>
        /// The input panel settings are read, one flag bit is set and the settings are written
        /// back. cbSize must be filled before SipGetInfo so the call knows the structure size, and
        /// nothing is written when the read fails.
        /// </summary>
        public static void SIP_DisableAutoComplete()
        {
            SIPINFO ssp = new SIPINFO();
            ssp.cbSize = (uint)Marshal.SizeOf(ssp);

            if (SipGetInfo(out ssp))
            {
                ssp.fdwFlags |= 0x00000008;     //SIPF_DISABLEAUTOCOMPLETE;
                SipSetInfo(out ssp);
            }
        }

        public static void SIP_EnableAutoComplete()
        {
        }

        [DllImport("aygshell.dll")]
        private static extern int SHGetImeMode(System.IntPtr hWnd, out SHIME_MODE mode);

        [DllImport("aygshell.dll")]
        private static extern int SHSetImeMode(System.IntPtr hWnd, SHIME_MODE mode);

        /// <summary>
        /// The implicit values 0 through 8 are what SHSetImeMode receives, so the members must keep
        /// this order.
        /// </summary>
        public enum SHIME_MODE
        {
            NONE,
            SPELL,
            SPELL_CAPS,
            SPELL_CAPS_LOCK,
            AMBIGUOUS,
            AMBIGUOUS_CAPS,
            AMBIGUOUS_CAPS_LOCK,
            NUMBERS,
            CUSTOM
        };

        /// <summary>
        /// Backing lists for States, CountryCodes and NACountryCodes; each stays null until its
        /// property is first read and is built once after that.
        /// </summary>
        protected static List<StateIdentifier> _states = null;
        protected static List<CountryCode> _countryCodes = null;
        protected static List<CountryCode> _naCountryCodes = null;

        // outlook sessions - only one per application - keep around because when smartcard resets are performed
        // and we have to reset our smartcard sessions we have to reinitialize outlook sessions.
        public static OutlookSession session = new OutlookSession();

        // use this to get our build number. Increment upon EACH DOT NET BUILD
        public static string Version
        {
            get
            {
                // The build number is concatenated as text, so this yields "4.20.55" and not a
                // sum.
                return "4.20." + 55;
            }

        }

        /// <summary>
        /// Assembly that holds the embedded images; LoadImage loads it by name on first use and
        /// reuses it afterwards.
        /// </summary>
        protected static Assembly _resourceAssembly = null;

        public static List<StateIdentifier> States
        {
            get
            {
                // The empty list is assigned before InitializeStates runs because InitializeStates
                // adds entries through this same property; if the order were reversed, each read
                // would still see null and the two would call each other without end.
                if (_states == null)
                {
                    _states = new List<StateIdentifier>();
                    InitializeStates();
                }

                return _states;
            }
        }

        public static List<CountryCode> CountryCodes
        {
            get
            {
                // As with States, the list must exist before InitializeCountryCodes adds to it
                // through this property.
                if (_countryCodes == null)
                {
                    _countryCodes = new List<CountryCode>();
                    InitializeCountryCodes();
                }

                return _countryCodes;
            }
        }

        public static List<CountryCode> NACountryCodes
        {
            get
            {
                // Same assign-then-fill order as the other lists, since InitializeNACountryCodes
                // adds through NACountryCodes.
                if (_naCountryCodes  == null)
                {
                    _naCountryCodes = new List<CountryCode>();
                    InitializeNACountryCodes();
                }

                return _naCountryCodes ;
            }
        }

        /// <summary>
        /// Window handle of the splash form as decimal text, set by SetSplashFormHwnd and used up
        /// by CloseSplashForm; an empty string means there is nothing to close.
        /// </summary>
        private static String splashForm = String.Empty;
        
        /// <summary>
        /// Byte offsets of the eight 2-byte fields in the SYSTEMTIME buffer that
        /// DateTimeToSystemTime fills, in the order year, month, day of week, day, hour, minute,
        /// second and milliseconds.
        /// </summary>
        protected const short wYearOffset = 0;
        protected const short wMonthOffset = 2;
        protected const short wDayOfWeekOffset = 4;
        protected const short wDayOffset = 6;
        protected const short wHourOffset = 8;
        protected const short wMinuteOffset = 10;
        protected const short wSecondOffset = 12;
        protected const short wMillisecondsOffset = 14;

        /// <summary>
        /// Reads the Dll value of the RIL driver key and reports whether it names the GSM driver,
        /// ignoring case; a missing key gives false.
        /// </summary>
        public static bool DeviceModeIsGSM()
        {
            RegistryKey lm = Registry.LocalMachine;
            RegistryKey reg = lm.OpenSubKey("Drivers\\BuiltIn\\RIL");
            bool bResult = false;
            if (reg != null)
            {
                try
                {
                    string val = (string)reg.GetValue("Dll");
                    // A missing value casts to null, so Equals throws; the empty catch turns that,
                    // and a value that is not a string, into a false result.
                    bResult = val.Equals("rilgsm.dll", StringComparison.OrdinalIgnoreCase);
                }
                catch { }
                reg.Close();
            }

            return bResult;
        }

        /// <summary>
        /// True only when the RockerSupport value under the current user's shell key is a positive
        /// number; a missing key or value gives false.
        /// </summary>
        public static bool RockerSupported()
        {
            RegistryKey currentUser = Registry.CurrentUser;
            RegistryKey reg = currentUser.OpenSubKey("Software\\Microsoft\\Shell");
            bool bSupported = false;
            if (reg != null)
            {
                try
                {
                    object obj = reg.GetValue("RockerSupport");
                    if (obj != null)
                    {
                        // A value stored as something other than an integer makes this cast throw,
                        // and the catch leaves the result false.
                        int val = (int)obj;
                        bSupported = (val > 0);
                    }
                }
                catch { }
                reg.Close();
            }

            return bSupported;
        }

        public static void NotifyOutOfMemoryException()
        {
            // The localized text is shown and also stored in ProxyServerBase.LastError, so that
            // code comparing against the last error, such as HandleInvalidLogin, sees the same
            // message.
            string msg = SharedStrings.OutOfMemoryException;
            MessageBox.Show(msg, SharedStrings.AppName);
            ProxyServerBase.LastError = msg;
        }

        public static void NotifyTimeOutException()
        {
            string msg = SharedStrings.TimeOutException;
            MessageBox.Show(msg, SharedStrings.AppName);
            ProxyServerBase.LastError = msg;
        }

        public static void PhoneException()
        {
            string msg = SharedStrings.PhoneException;
            // The resource text holds the two characters backslash and n, which are turned into
            // real line breaks before display.
            msg = msg.Replace(@"\n", "\n");
            MessageBox.Show(msg, SharedStrings.AppName);
            ProxyServerBase.LastError = msg;
        }

        public static string GetInstallLocation()
        {
            // Folder of the running module without a trailing backslash; MakeLocalFilename
            // computes the same folder and appends one.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
        }

        /// <summary>
        /// Moves dt by a random whole number of seconds within about ±Seconds, so that many devices
        /// given the same schedule do not all run at once.
        /// </summary>
        public static DateTime StaggerTime(DateTime dt, int Seconds)
        {
            Random r = new Random();
            // Random.Next excludes its upper bound, so the offset runs from -Seconds to Seconds-1.
            // One second is 10,000,000 ticks, so with Seconds = 1800 the result falls up to half
            // an hour either side of dt.
            int iSeconds = r.Next(-Seconds, Seconds);
            TimeSpan ts = new TimeSpan((long)iSeconds * (long)10000000);
            return dt.Add(ts);
        }

        /// <summary>
        /// Finds the next auto-update time for the configured type, stores it, and, when
        /// bSetNotifyHandler is true, schedules AutoUpdate.exe for that time. It returns false when
        /// the type has no fixed interval and is not Custom, or when no custom day is enabled.
        /// </summary>
        public static bool CalcNextAutoUpdateTime(bool bSetNotifyHandler)
        {
            DateTime now = DateTime.Now;
            DateTime nextautoupdate = DateTime.MinValue;
            bool bResult = false;
            // The stored time is first set to DateTime.MinValue, and RunAppAtTime receives it as a
            // null time for CeRunAppAtTime. A new time is stored and scheduled again below only
            // when one is found.
            SetAutoUpdateNotifyHandler(true, DateTime.MinValue);

            int minutes = 0;
            // Types not listed here, Custom among them, leave minutes at 0 and fall through to the
            // custom branch below.
            switch (ExpressSettings.AutoUpdateType)
            {
                case ExpressSettings.AutoUpdateTypes.Every10Minutes:
                    minutes = 10;
                    break;

                case ExpressSettings.AutoUpdateTypes.Every30Minutes:
                    minutes = 30;
                    break;

                case ExpressSettings.AutoUpdateTypes.Every24Hours:
                    minutes = 24 * 60;
                    break;

                case ExpressSettings.AutoUpdateTypes.Every12Hours:
                    minutes = 12 * 60;
                    break;

                case ExpressSettings.AutoUpdateTypes.Every6Hours:
                    minutes = 6 * 60;
                    break;

                case ExpressSettings.AutoUpdateTypes.Every4Hours:
                    minutes = 4 * 60;
                    break;
            }

            if (minutes > 0)
            {
                // Interval slots are anchored to today's midnight plus ExpressSettings.BeginTime,
                // so slots fall at the begin time plus whole multiples of the interval.
                DateTime todaydate = new DateTime(now.Year, now.Month, now.Day);
                TimeSpan ts = TimeSpan.FromMinutes(minutes);
                todaydate = todaydate.Add(ExpressSettings.BeginTime);
                nextautoupdate = todaydate;
                // Begin time still ahead today: step back by whole intervals until reaching or
                // passing now, then forward one step if now was passed. With a 6:00 begin, a
                // 4-hour interval and now at 3:00, the slot goes 6:00 to 2:00 and then forward to
                // 6:00.
                if (todaydate > now)
                {
                    while (nextautoupdate > now)
                    {
                        nextautoupdate = nextautoupdate.Subtract(ts);
                    }

                    if (nextautoupdate < now)
                    {
                        nextautoupdate = nextautoupdate.AddMinutes(minutes);
                    }
                }
                else
                {
                    // Begin time already passed: step forward until reaching now or later. With a
                    // 6:00 begin, a 4-hour interval and now at 13:00, this gives 10:00 and then
                    // 14:00. A slot exactly equal to now is kept in both branches.
                    while (nextautoupdate < now)
                    {
                        nextautoupdate = nextautoupdate.AddMinutes(minutes);
                    }
                }
                
                // Unless the "autoupdateexact" property is exactly "1", the time is shifted
                // randomly by up to Constants.AutoUpdateStagger minutes either way; StaggerTime
                // takes seconds, hence the factor 60.
                if (!Configuration.GetProperty("autoupdateexact").Equals("1"))
                {
                    nextautoupdate = StaggerTime(nextautoupdate, 60 * Constants.AutoUpdateStagger);
                }
                SetAutoUpdateNotifyHandler(bSetNotifyHandler, nextautoupdate);
                bResult = true;
            }
            else if (ExpressSettings.AutoUpdateType == ExpressSettings.AutoUpdateTypes.Custom)
            {
                List<DateTime> times = new List<DateTime>();
                DateTime dt = now;
                // Eight passes cover today and the next seven days, so every enabled weekday has
                // one occurrence later than now even if today's slot has already passed.
                for (int i = 0; i < 8; i++)
                {
                    foreach (AutoUpdateCustom item in ExpressSettings.CustomAutoUpdates)
                    {
                        // Each entry's DayOfWeek array is indexed by the DayOfWeek enumeration,
                        // where Sunday is 0.
                        if (item.DayOfWeek[(int)dt.DayOfWeek])
                        {
                            // Each candidate is rebuilt from midnight of dt's day, so the time of
                            // day left in dt by an earlier entry does not carry over into the next
                            // one.
                            dt = new DateTime(dt.Year, dt.Month, dt.Day);
                            dt = dt.Add(item.StartTime);
                            if (dt > now)
                            {
                                times.Add(dt);
                            }
                        }
                    }
                    // Moving on by 24 hours keeps dt on the next calendar day whatever time of day
                    // it holds, and the next match resets it to midnight.
                    dt = dt.AddHours(24.0);
                }

                // The earliest collected time is chosen. MaxValue remains only when nothing was
                // collected, and then false is returned and the cleared schedule from the start
                // stands.
                nextautoupdate = DateTime.MaxValue;
                foreach (DateTime dt2 in times)
                {
                    if (dt2 < nextautoupdate)
                    {
                        nextautoupdate = dt2;
                    }
                }

                if (nextautoupdate != DateTime.MaxValue)
                {
                    if (!Configuration.GetProperty("autoupdateexact").Equals("1"))
                    {
                        // Custom times use a fixed stagger of 1800 seconds, up to half an hour
                        // either way, instead of the configured one.
                        nextautoupdate = StaggerTime(nextautoupdate, 1800);
                    }
                    SetAutoUpdateNotifyHandler(bSetNotifyHandler, nextautoupdate);
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Records dt under NextAutoUpdate in the local-machine key and, when bSetHandler is true,
        /// schedules AutoUpdate.exe to run at dt. Every exception, including a scheduling failure
        /// thrown by RunAppAtTime, is swallowed.
        /// </summary>
        public static void SetAutoUpdateNotifyHandler(bool bSetHandler, DateTime dt)
        {
            try
            {
                RegistryKey lm = Registry.LocalMachine;
                RegistryKey reg = lm.OpenSubKey(REG_WIRELESSEXPRESS, true);
                if (reg != null)
                {
                    // The time is stored as text in the current culture's format, and it is
                    // written even when bSetHandler is false.
                    reg.SetValue("NextAutoUpdate", dt.ToString());
                    reg.Close();
                }

                if (bSetHandler)
                {
                    string lognotifications = Configuration.GetProperty("logautoupdates");
                    // Logging happens only when the "logautoupdates" property is exactly "1".
                    if (lognotifications.Equals("1"))
                    {
                        Logging.Log(String.Format("NextAutoUpdate = {0}", dt));
                    }

                    // Passing DateTime.MinValue as dt reaches CeRunAppAtTime as a null time; that
                    // is how CalcNextAutoUpdateTime clears the schedule before it recomputes it.
                    string filename = GetInstallLocation() + @"\AutoUpdate.exe";
                    RunAppAtTime(filename, dt);
                }
            }
            catch { }
        }

        /// <summary>
        /// Loads key=value properties from properties.dat next to the program, then the channel
        /// cache, then the device configuration derived from the screen size, and finally the
        /// screen DPI. The Configuration flags read by many helpers here depend on this having run.
        /// </summary>
        public static void InitializeApplication(int width, int height)
        {
            // Initialize Application Properties
            try
            {
                Dictionary<string, string> properties = new Dictionary<string, string>();
                string strProperties = Utility.MakeLocalFilename("properties.dat");
                if (File.Exists(strProperties))
                {
                    TextReader reader = File.OpenText(strProperties);
                    string str = reader.ReadLine();
                    while (str != null)
                    {
                        // Lines without '=' give one token and are skipped. Only the text between
                        // the first and second '=' becomes the value, so "a=b=c" stores "b" under
                        // "a".
                        string[] tokens = str.Split('=');
                        if (tokens.Length >= 2)
                        {
                            // Keys are lower-cased. A key that appears twice makes Add throw, and
                            // the outer catch then skips Configuration.InitializeProperties, so no
                            // property from the file is applied.
                            properties.Add(tokens[0].ToLower(), tokens[1]);
                        }
                        str = reader.ReadLine();
                    }
                    Configuration.InitializeProperties(properties);
                    reader.Close();
                }
            }
            catch { }

            // Channels come from cache before InitializeDeviceConfiguration sets the platform and
            // orientation flags; the DPI is recorded last.
            RalleNix.Data.ChannelManagement.LoadFromCache();
            InitializeDeviceConfiguration(width, height);

            // A throwaway control supplies a Graphics only so that the screen DPI can be read;
            // both are disposed right away.
            using (Control ctl = new Control())
            {
                using (Graphics g = ctl.CreateGraphics())
                {
                    Configuration.InitializeDPI(g.DpiX, g.DpiY);
                }
            }
        }

        // Check if "WM6"
        private static bool IsWM6()
        {
            // If the version greater then 5.2 then this is considered
            // to be WM6.
            if(Environment.OSVersion.Version.Major == 5 && 
                Environment.OSVersion.Version.Minor >= 2)
                return true;

            // Greater then 5 so far is WM6
            return (Environment.OSVersion.Version.Major >= 6);

        }

        private static bool IsSmartphone()
        {
            // Configuration.PlatformType must already be set; the comparison ignores case, as does
            // IsPocketPC below.
            return Configuration.PlatformType.Equals("SmartPhone", StringComparison.OrdinalIgnoreCase);
        }
        private static bool IsPocketPC()
        {
            return Configuration.PlatformType.Equals("PocketPC", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsValidIpAddress(string ipaddress)
        {
            bool valid = false;

            string[] ipnums = ipaddress.Split('.');
            if (ipnums.Length == 4)
            {
                bool validnums = true;

                foreach (string num in ipnums)
                {
                    int n = Utility.ParseInteger(num);
                    // ParseInteger returns 0 both for real zeros and for unparseable text. A 0 is
                    // therefore accepted only when the trimmed part is non-empty and made of
                    // zeros: "0" and "00" pass, but "", "x" and "0x" fail. Negative values are
                    // rejected by the n < 0 test.
                    if ((n < 0) || (n >= 256) ||
                        ((n == 0) && ((num.Trim().Length == 0) || (num.Trim().TrimStart('0').Length > 0))))
                    {
                        validnums = false;
                        break;
                    }
                }

                valid = validnums;
            }

            return valid;
        }

        /// <summary>
        /// Reports the phone unusable only when the device has a phone but no phone number is
        /// configured, optionally telling the user first; a device without a phone counts as
        /// available.
        /// </summary>
        public static bool IsPhoneAvailable(bool showMessage)
        {
            if (Configuration.HasPhone &&
                (Configuration.PhoneNumber == String.Empty))
            {
                if (showMessage)
                {
                    Utility.PhoneException();
                }

                return false;
            }
            return true;
        }

        public static bool IsNetworkAvailable(bool showMessage)
        {
            bool bValid = false;

            // Any active connection is enough. Without one the answer falls back to
            // IsPhoneAvailable, which can still return true, for example on a device with no
            // phone.
            bool bAvailable = SystemState.ConnectionsCount > 0;
            bValid = bAvailable;

            if (!bAvailable)
            {
                bValid = IsPhoneAvailable(showMessage);
            }

            return bValid;            
        }

        /// <summary>
        /// Smartphones and square screens always count as portrait; otherwise a width that is a
        /// multiple of 240 means portrait. For example, 240 and 480 are portrait and 320 and 640
        /// are landscape. The flags it reads are set by InitializeDeviceConfiguration.
        /// </summary>
        public static bool IsPortrait(int screenWidth)
        {
            if (Configuration.IsSmartphone)
            {
                return true;
            }

            if (Configuration.SupportsSquareOrientation)
            {
                return true;
            }

            if ((screenWidth % 240) == 0)
            {
                return true;
            }

            return false;
        }

        public static bool IsLandscape(int screenWidth)
        {
            return (!IsPortrait(screenWidth));
        }

        public static bool IsInCradle()
        {
            return SystemState.CradlePresent;
        }

        /// <summary>
        /// Sets the platform flags and which orientations the screen supports. It only ever sets
        /// orientation flags to true and never clears them, so each starts from whatever
        /// Configuration held before.
        /// </summary>
        public static void InitializeDeviceConfiguration(int screenWidth, int screenHeight)
        {
            Configuration.IsWM6 = IsWM6();
            Configuration.IsPocketPC = IsPocketPC();
            Configuration.IsSmartphone = IsSmartphone();
            if (Configuration.IsSmartphone)
            {
                // The tests run in order, so a width that is a multiple of both 240 and 320, such
                // as 960, counts as portrait; widths matching none of the three set no orientation
                // flag.
                if (screenWidth == 176)
                {
                    // 176x220 smartphone
                    Configuration.SupportsSmartphoneOrientation = true;
                }
                else if ((screenWidth % 240) == 0)
                {
                    // 240 x 240, 240 x 260, 240 x 320 square/portrait devices
                    Configuration.SupportsPortraitOrientation = true;
                }
                else if ((screenWidth % 320) == 0)
                {
                    // 320 x 320, 320 x 240 landscape
                    Configuration.SupportsLandscapeOrientation = true;
                }
            }
            else
            {
                // On Pocket PC a width that is a multiple of 240 is square when the height is at
                // most 240, and supports both portrait and landscape otherwise; other widths also
                // support both.
                if ((screenWidth % 240) == 0)
                {
                    // square or portrait
                    if (screenHeight <= 240)
                    {
                        Configuration.SupportsSquareOrientation = true;
                    }
                    else
                    {
                        Configuration.SupportsPortraitOrientation = true;
                        Configuration.SupportsLandscapeOrientation = true;
                    }
                }
                else
                {
                    Configuration.SupportsPortraitOrientation = true;
                    Configuration.SupportsLandscapeOrientation = true;
                }
            }
        }


        /// <summary>
        /// Estimates how many lines text needs when wrapped by words to width pixels, measuring the
        /// growing line with g and font. Null or empty text counts as one line.
        /// </summary>
        public static int CalcLinesRequiredForString(Graphics g, Font font, string text,int width)
        {
            int nLines = 1;

            if ((text != null) && (!text.Equals(String.Empty)))
            {
                char[] tokens = { ' ' };

                // get rid of extra spaces
                text = text.Replace("  ", " ");
                // Line breaks are normalized to "\n" and then turned into runs of spaces: a blank
                // line becomes three spaces and a single break becomes two. Splitting on single
                // spaces then yields empty tokens at each break. The earlier Replace of double
                // spaces is a single non-overlapping pass, so four spaces shrink to two.
                text = text.Replace("\r\n", "\n");
                text = text.Replace("\r", "\n");
                text = text.Replace(" \n", "\n");
                text = text.Replace("\n ", "\n");
                text = text.Replace("\n\n", "   ");
                text = text.Replace("\n", "  ");
                string[] words = text.Split(tokens);

                int w = 0;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < words.Length; i++)
                {
                    // An empty token marks a line break. It counts one more line, plus one if the
                    // current line already held text, and starts an empty line.
                    if (words[i].Equals(String.Empty))
                    {
                        // blank line
                        if (sb.Length > 0)
                        {
                            nLines++;
                        }

                        sb = new StringBuilder();
                        w = 0;
                        nLines++;
                        continue;
                    }

                    sb.Append(words[i]);
                    // The first word of a line is never measured, so a word wider than width still
                    // takes a line of its own instead of looping. Later words are measured
                    // together with the text already on the line.
                    if (w > 0)
                    {
                        if (g.MeasureString(sb.ToString(), font).Width > width)
                        {
                            nLines++;
                            w = 0;
                            sb.Length = 0;
                            sb.Append(words[i]);
                            sb.Append(" ");
                            continue;
                        }
                    }

                    sb.Append(" ");
                    w++;
                }
            }
            return nLines;
        }

        /// <summary>
        /// Splits text into display lines no wider than width pixels, with breaks normalized as in
        /// CalcLinesRequiredForString. A single break ends a line and a blank line yields an empty
        /// string, so "a\n\nb" gives "a", "" and "b". text must not be null.
        /// </summary>
        public static List<string> SegmentStringAcrossLines(Graphics g, Font font, string text, int width)
        {
            char[] tokens = { ' ' };

            // get rid of extra spaces
            text = text.Replace("  ", " ");
            text = text.Replace("\r\n", "\n");
            text = text.Replace("\r", "\n");
            text = text.Replace(" \n", "\n");
            text = text.Replace("\n ", "\n");
            text = text.Replace("\n\n", "   ");
            text = text.Replace("\n", "  ");
            string[] words = text.Split(tokens);

            List<string> list = new List<string>();
            
            // The space width is measured once; line width is then tracked by adding each word's
            // width plus one space instead of measuring the whole line again.
            SizeF sizeSpace = g.MeasureString(" ", font);
            int space = (int)sizeSpace.Width;
            int w = 0;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < words.Length; i++)
            {
                // An empty token ends the current line, trimmed of trailing spaces. A second empty
                // token in a row finds the line already empty and adds an empty string, which is
                // how a blank line appears in the result.
                if (words[i].Equals(String.Empty))
                {
                    // blank line
                    if (sb.Length > 0)
                    {
                        while (sb.Length > 0 && Char.IsWhiteSpace(sb[sb.Length - 1]))
                        {
                            sb.Length--;
                        }
                        list.Add(sb.ToString());

                        sb.Length = 0;
                        w = 0;
                    }
                    else
                    {
                        list.Add(String.Empty);
                    }
                    continue;
                }


                SizeF sizeword = g.MeasureString(words[i], font);
                // When the next word would pass width, the current line is closed and the word
                // starts a new one; a word wider than width still gets placed, so the loop always
                // moves on.
                if (w + (int)sizeword.Width > width)
                {
                    while (sb.Length > 0 && Char.IsWhiteSpace(sb[sb.Length-1]))
                    {
                        sb.Length--;
                    }
                    list.Add(sb.ToString());

                    sb.Length = 0;
                    w = 0;
                }

                sb.Append(words[i]);
                sb.Append(" ");

                // The trailing space is counted here and trimmed when the line is closed, so the
                // stored lines never end in whitespace.
                w += (int)sizeword.Width + space;
            }

            while (sb.Length > 0 && Char.IsWhiteSpace(sb[sb.Length -1]))
            {
                sb.Length--;
            }
            // The last line is always added, so empty input yields a list holding one empty
            // string.
            list.Add(sb.ToString());

            return list;
        }

        /// <summary>
        /// Returns the Location value from the local-machine registry key as a string, or null when
        /// the key is missing.
        /// </summary>
        public static string GetWirelessExpressLocation()
        {
            RegistryKey lm = Registry.LocalMachine;
            RegistryKey reg = lm.OpenSubKey(REG_WIRELESSEXPRESS);
            if (reg != null)
            {
                return (string)reg.GetValue(REG_WE_LOCATION);
            }
            return null;
        }

        public static int AvailableDeviceMemory()
        {
            // The physical memory the system reports as free, in bytes.
            MemoryStatus ms = GlobalMemoryStatus();
            return ms.AvailablePhysical;
        }


        public static MemoryStatus GlobalMemoryStatus()
        {
            // The structure is filled by the native call; its fields are whatever
            // GlobalMemoryStatus reports at the moment of the call.
            MemoryStatus ms = new MemoryStatus();
            GlobalMemoryStatusCE(out ms);
            return ms;
        }

        public static void SetSplashFormHwnd(string splash)
        {
            splashForm = splash;
        }

        /// <summary>
        /// Asks the splash window named by splashForm to close. Errors are ignored and the stored
        /// handle is always cleared afterwards, so a second call does nothing.
        /// </summary>
        public static void CloseSplashForm()
        {
            try
            {
                if (splashForm.Length > 0)
                {
                    // The handle text is parsed as a decimal integer; text that does not parse
                    // becomes 0 and so a zero handle.
                    IntPtr hwnd = new IntPtr(ParseInteger(splashForm));
                    const int WM_CLOSE = 16;
                    Microsoft.WindowsCE.Forms.Message msg = Microsoft.WindowsCE.Forms.Message.Create(hwnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                    // PostMessage queues the close request and returns at once, so the splash
                    // window may still be visible when this method returns.
                    MessageWindow.PostMessage(ref msg);
                }
            }
            catch { }
            splashForm = String.Empty;
        }

        /// <summary>
        /// Deletes the preferences, cache-file and catalog folders with all their contents,
        /// skipping any that do not exist, and then clears the channel cache.
        /// </summary>
        protected static void ClearCaches()
        {
            string sCachePath = CacheFileTool.GetPreferencesFolder();
            string sCmdPath = CacheFileTool.GetCacheFileFolder();
            string sCatalogPath = CacheFileTool.GetCatalogFolder();

            if (Directory.Exists(sCachePath))
            {
                Directory.Delete(sCachePath, true);
            }

            if (Directory.Exists(sCmdPath))
            {
                Directory.Delete(sCmdPath, true);
            }

            if (Directory.Exists(sCatalogPath))
            {
                Directory.Delete(sCatalogPath, true);
            }

            RalleNix.Data.ChannelManagement.ClearCache();
        }

        /// <summary>
        /// Loads the saved settings and, on first run, on a changed phone number or device id, or
        /// when forced, clears caches and creates or restores the account. Otherwise it runs the
        /// upgrade check, then loads home settings or shows the setup form. It returns -1 on any
        /// failure or cancel, 1 after account setup, and 0 when existing settings were used.
        /// </summary>
        public static int InitializeExpress(bool bForceAccountCreation)
        {
            int ReturnValue = 0;

            // Initialize ExpressSettings and Home Settings
            CacheFileTool tool = new CacheFileTool(CacheFileTool.CalcPreferencesFileName("express"));
            // The express settings file is loaded into the shared ExpressSettings.Instance before
            // any of its values are checked.
            tool.Load(ExpressSettings.Instance);

            // When the stored number or device id no longer match, settings are reset and
            // re-seeded with the current device id and phone number, caches are wiped, and account
            // creation is forced.
            if (ExpressSettings.CheckForNewMdnOrDeviceUid())
            {
                if (ExpressSettings.LogGeneral) Logging.Log("InitializeExpress - CheckForNewMdnOrDeviceUid! - Clearing all caches and preferences.");
                ExpressSettings.ResetSettings();
                ExpressSettings.LoadDeviceUid();
                ExpressSettings.Phone = Configuration.PhoneNumber;
                bForceAccountCreation = true;
                ClearCaches();
            }
            else if (bForceAccountCreation)
            {
                if (ExpressSettings.LogGeneral) Logging.Log("InitializeExpress - bForceAccountCreation - Clearing all caches and preferences.");
                ClearCaches();
            }

            // An empty ZIP means setup never finished, so it is treated like a forced account
            // creation.
            if ((ExpressSettings.ZIP == string.Empty) ||
                 (bForceAccountCreation))
            {
                // if the user has not run this application yet
                bool bFreeDeviceTrial = false;

                // bFreeDeviceTrial is always false here, so the network check always runs and may
                // show the phone message before returning -1.
                if (!bFreeDeviceTrial && !IsNetworkAvailable(true))
                {
                    if (ExpressSettings.LogGeneral) Logging.Log("IsNetworkAvailable failed. InitializeExpress returned -1");
                    return -1;
                }


                bool bLoadedSettings = false;
                if (!bForceAccountCreation)
                {
                    // Native settings are tried only when account creation was not forced; if they
                    // load, the account is created on the server without showing the new-account
                    // form.
                    bLoadedSettings = ExpressSettings.LoadNativeSettings();
                }

                if (!bLoadedSettings)
                {
                    // The splash screen is closed before the modal form so that it does not cover
                    // it.
                    Utility.CloseSplashForm();

                    NewAccountForm f = new NewAccountForm(bFreeDeviceTrial);
                    DialogResult dr = f.ShowDialog();

                    if (dr != DialogResult.OK)
                    {
                        if (ExpressSettings.LogGeneral) Logging.Log("NewAccountForm returned DialogResult.Cancel. InitializeExpress returned -1");
                        return -1;
                    }
                    CatalogSettings.Instance.LoadFromCache(false);
                }
                else
                {
                    RalleNix.Server.Supercall.SupercallProxyServer proxy = new RalleNix.Server.Supercall.SupercallProxyServer(true);
                    proxy.Items.Add(new SupercallAccountCreation());
                    // The account request is processed and its response must parse successfully;
                    // otherwise a localized message with real line breaks is shown and -1 is
                    // returned.
                    proxy.Process(false);

                    if (!(proxy.Success && proxy.ProcessResponse()))
                    {
                        string msg = SharedStrings.AccountCreationFailed;
                        msg = msg.Replace(@"\n", "\n");
                        if (ExpressSettings.LogGeneral) Logging.Log("SupercallAccountCreation failed. InitializeExpress returned -1");
                        MessageBox.Show(msg, SharedStrings.AppName);
                        return -1;
                    }

                    Utility.CloseSplashForm();
                }

                // The device id is reloaded and the settings saved only after setup succeeded, so
                // a cancelled or failed setup leaves the saved file as it was.
                ExpressSettings.LoadDeviceUid();
                tool.Save(ExpressSettings.Instance);
                ReturnValue = 1;
            }
            else
            {
                // An existing account goes through the upgrade check instead, and its failure also
                // returns -1.
                if (!UpgradeForm.CheckUpgrade())
                {
                    if (ExpressSettings.LogGeneral) Logging.Log("UpgradeForm.CheckUpgrade failed. InitializeExpress returned -1");
                    return -1;
                }
            }

            // load home settings so they don't have to be reloaded.

            string homesFilename = CacheFileTool.CalcPreferencesFileName("home");
            // Home settings are loaded into HomeSettings.Instance when their file exists;
            // otherwise the setup form is shown, and the method carries on whatever that form
            // returns.
            if (File.Exists(homesFilename))
            {
                tool = new CacheFileTool(homesFilename);
                tool.Load(HomeSettings.Instance);
            }
            else
            {
                ShellPluginForm form = new ShellPluginForm();
                form.ShowDialog();

                if (ExpressSettings.LogGeneral) Logging.Log("ShellPluginForm returned...");
            }
            if (ExpressSettings.LogGeneral) Logging.Log(String.Format("InitializeExpress returning {0}", ReturnValue));
            return ReturnValue;
        }

        /// <summary>
        /// Convenience overload that drops the index.
        /// </summary>
        public static StateIdentifier FindState(string state)
        {
            int idx;
            return FindState(state, out idx);
        }

        /// <summary>
        /// Linear, case-sensitive search of States by State. It returns the entry and its position,
        /// or null with idx = -1. The blank first entry means an empty string matches at index 0.
        /// </summary>
        public static StateIdentifier FindState(string state, out int idx)
        {
            idx = 0;
            foreach (StateIdentifier stateitem in States)
            {
                if (stateitem.State.Equals(state))
                {
                    return stateitem;
                }

                idx++;
            }
            idx = -1;
            return null;
        }

        /// <summary>
        /// Convenience overload that discards the index.
        /// </summary>
        public static CountryCode FindCountry(string country)
        {
            int idx = 0;
            return FindCountry(country, out idx);
        }

        /// <summary>
        /// Linear, case-sensitive search of CountryCodes by the Country property, returning the
        /// entry and its position, or null with idx = -1.
        /// </summary>
        public static CountryCode FindCountry(string country, out int idx)
        {
            idx = 0;
            foreach (CountryCode countryitem in CountryCodes)
            {
                if (countryitem.Country.Equals(country))
                {
                    return countryitem;
                }

                idx++;
            }
            idx = -1;
            return null;
        }

        /// <summary>
        /// Called from the NACountryCodes getter after the empty list is assigned; adding through
        /// the property is therefore safe, but calling this directly again appends the two entries
        /// a second time.
        /// </summary>
        public static void InitializeNACountryCodes()
        {
            NACountryCodes.Add(new CountryCode(RalleNix.Data.SharedStrings.Canada, "CA"));
            NACountryCodes.Add(new CountryCode(RalleNix.Data.SharedStrings.UnitedStates, "US"));            
        }

        /// <summary>
        /// Fills the country list in display order, and that order is the index FindCountry
        /// reports. As with the other initializers, it runs from the property getter, and a direct
        /// second call would duplicate every entry.
        /// </summary>
        public static void InitializeCountryCodes()
        {
            CountryCodes.Add(new CountryCode(SharedStrings.Afghanistan, "AF"));
            CountryCodes.Add(new CountryCode(SharedStrings.Albania, "AL"));
            CountryCodes.Add(new CountryCode(SharedStrings.Algeria, "DZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.AmericanSamoa, "AS"));
            CountryCodes.Add(new CountryCode(SharedStrings.Andorra, "AD"));
            CountryCodes.Add(new CountryCode(SharedStrings.Angola, "AO"));
            CountryCodes.Add(new CountryCode(SharedStrings.Anguilla, "AI"));
            CountryCodes.Add(new CountryCode(SharedStrings.Antarctica, "AQ"));
            CountryCodes.Add(new CountryCode(SharedStrings.AntiguaAndBarbuda, "AG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Argentina, "AR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Armenia, "AM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Aruba, "AW"));
            CountryCodes.Add(new CountryCode(SharedStrings.Australia, "AU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Austria, "AT"));
            CountryCodes.Add(new CountryCode(SharedStrings.Azerbaijan, "AZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bahamas, "BS"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bahrain, "BH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bangladesh, "BD"));
            CountryCodes.Add(new CountryCode(SharedStrings.Barbados, "BB"));
            CountryCodes.Add(new CountryCode(SharedStrings.Belarus, "BY"));
            CountryCodes.Add(new CountryCode(SharedStrings.Belgium, "BE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Belize, "BZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Benin, "BJ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bermuda, "BM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bhutan, "BT"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bolivia, "BO"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bosnia, "BA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Botswana, "BW"));
            CountryCodes.Add(new CountryCode(SharedStrings.BouvetIsland, "BV"));
            CountryCodes.Add(new CountryCode(SharedStrings.Brazil, "BR"));
            CountryCodes.Add(new CountryCode(SharedStrings.BritishIndianOceanTerritory, "IO"));
            CountryCodes.Add(new CountryCode(SharedStrings.BruneiDarussalam, "BN"));
            CountryCodes.Add(new CountryCode(SharedStrings.Bulgaria, "BG"));
            CountryCodes.Add(new CountryCode(SharedStrings.BurkinaFaso, "BF"));
            CountryCodes.Add(new CountryCode(SharedStrings.Burundi, "BI"));
            CountryCodes.Add(new CountryCode(SharedStrings.Cambodia, "KH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Cameroon, "CM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Canada, "CA"));
            CountryCodes.Add(new CountryCode(SharedStrings.CapeVerde, "CV"));
            CountryCodes.Add(new CountryCode(SharedStrings.CaymanIslands, "KY"));
            CountryCodes.Add(new CountryCode(SharedStrings.CentralAfricanRepublic, "CF"));
            CountryCodes.Add(new CountryCode(SharedStrings.Chad, "TD"));
            CountryCodes.Add(new CountryCode(SharedStrings.Chile, "CL"));
            CountryCodes.Add(new CountryCode(SharedStrings.China, "CN"));
            CountryCodes.Add(new CountryCode(SharedStrings.ChristmasIsland, "CX"));
            CountryCodes.Add(new CountryCode(SharedStrings.Cocos, "CC"));
            CountryCodes.Add(new CountryCode(SharedStrings.Colombia, "CO"));
            CountryCodes.Add(new CountryCode(SharedStrings.Comoros, "KM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Congo, "CG"));
            CountryCodes.Add(new CountryCode(SharedStrings.CookIslands, "CK"));
            CountryCodes.Add(new CountryCode(SharedStrings.CostaRica, "CR"));
            CountryCodes.Add(new CountryCode(SharedStrings.CoteDivoire, "CI"));
            CountryCodes.Add(new CountryCode(SharedStrings.Croatia, "HR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Cuba, "CU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Cyprus, "CY"));
            CountryCodes.Add(new CountryCode(SharedStrings.CzechRepublic, "CZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Denmark, "DK"));
            CountryCodes.Add(new CountryCode(SharedStrings.Djibouti, "DJ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Dominica, "DM"));
            CountryCodes.Add(new CountryCode(SharedStrings.DominicanRepublic, "DO"));
            CountryCodes.Add(new CountryCode(SharedStrings.EastTimor, "TP"));
            CountryCodes.Add(new CountryCode(SharedStrings.Ecuador, "EC"));
            CountryCodes.Add(new CountryCode(SharedStrings.Egypt, "EG"));
            CountryCodes.Add(new CountryCode(SharedStrings.ElSalvador, "SV"));
            CountryCodes.Add(new CountryCode(SharedStrings.EquatorialGuinea, "GQ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Eritrea, "ER"));
            CountryCodes.Add(new CountryCode(SharedStrings.Estonia, "EE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Ethiopia, "ET"));
            CountryCodes.Add(new CountryCode(SharedStrings.FalklandIslands, "FK"));
            CountryCodes.Add(new CountryCode(SharedStrings.FaroeIslands, "FO"));
            CountryCodes.Add(new CountryCode(SharedStrings.Fiji, "FJ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Finland, "FI"));
            CountryCodes.Add(new CountryCode(SharedStrings.France, "FR"));
            CountryCodes.Add(new CountryCode(SharedStrings.FranceMetropolitan, "FX"));
            CountryCodes.Add(new CountryCode(SharedStrings.FrenchGuiana, "GF"));
            CountryCodes.Add(new CountryCode(SharedStrings.FrenchPolynesia, "PF"));
            CountryCodes.Add(new CountryCode(SharedStrings.FrenchSouthernTerritories, "TF"));
            CountryCodes.Add(new CountryCode(SharedStrings.Gabon, "GA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Gambia, "GM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Georgia, "GE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Germany, "DE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Ghana, "GH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Gibraltar, "GI"));
            CountryCodes.Add(new CountryCode(SharedStrings.Greece, "GR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Greenland, "GL"));
            CountryCodes.Add(new CountryCode(SharedStrings.Grenada, "GD"));
            CountryCodes.Add(new CountryCode(SharedStrings.Guadeloupe, "GP"));
            CountryCodes.Add(new CountryCode(SharedStrings.Guam, "GU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Guatemala, "GT"));
            CountryCodes.Add(new CountryCode(SharedStrings.Guinea, "GN"));
            CountryCodes.Add(new CountryCode(SharedStrings.GuineaBissau, "GW"));
            CountryCodes.Add(new CountryCode(SharedStrings.Guyana, "GY"));
            CountryCodes.Add(new CountryCode(SharedStrings.Haiti, "HT"));
            CountryCodes.Add(new CountryCode(SharedStrings.HeardAndMcDonaldIslands, "HM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Honduras, "HN"));
            CountryCodes.Add(new CountryCode(SharedStrings.HongKong, "HK"));
            CountryCodes.Add(new CountryCode(SharedStrings.Hungary, "HU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Iceland, "IS"));
            CountryCodes.Add(new CountryCode(SharedStrings.India, "IN"));
            CountryCodes.Add(new CountryCode(SharedStrings.Indonesia, "ID"));
            CountryCodes.Add(new CountryCode(SharedStrings.Iran, "IR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Iraq, "IQ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Ireland, "IE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Israel, "IL"));
            CountryCodes.Add(new CountryCode(SharedStrings.Italy, "IT"));
            CountryCodes.Add(new CountryCode(SharedStrings.Jamaica, "JM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Japan, "JP"));
            CountryCodes.Add(new CountryCode(SharedStrings.Jordan, "JO"));
            CountryCodes.Add(new CountryCode(SharedStrings.Kazakhstan, "KZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Kenya, "KE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Kiribati, "KI"));
            CountryCodes.Add(new CountryCode(SharedStrings.DemocraticPeoplesRepublicOfKorea, "KP"));
            CountryCodes.Add(new CountryCode(SharedStrings.RepublicOfKorea, "KR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Kuwait, "KW"));
            CountryCodes.Add(new CountryCode(SharedStrings.Kyrgyzstan, "KG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Laos, "LA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Latvia, "LV"));
            CountryCodes.Add(new CountryCode(SharedStrings.Lebanon, "LB"));
            CountryCodes.Add(new CountryCode(SharedStrings.Lesotho, "LS"));
            CountryCodes.Add(new CountryCode(SharedStrings.Liberia, "LR"));
            CountryCodes.Add(new CountryCode(SharedStrings.LibyanArabJamahiriya, "LY"));
            CountryCodes.Add(new CountryCode(SharedStrings.Liechtenstein, "LI"));
            CountryCodes.Add(new CountryCode(SharedStrings.Lithuania, "LT"));
            CountryCodes.Add(new CountryCode(SharedStrings.Luxembourg, "LU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Macau, "MO"));
            CountryCodes.Add(new CountryCode(SharedStrings.Macedonia, "MK"));
            CountryCodes.Add(new CountryCode(SharedStrings.Madagascar, "MG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Malawi, "MW"));
            CountryCodes.Add(new CountryCode(SharedStrings.Malaysia, "MY"));
            CountryCodes.Add(new CountryCode(SharedStrings.Maldives, "MV"));
            CountryCodes.Add(new CountryCode(SharedStrings.Mali, "ML"));
            CountryCodes.Add(new CountryCode(SharedStrings.Malta, "MT"));
            CountryCodes.Add(new CountryCode(SharedStrings.MarshallIslands, "MH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Martinique, "MQ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Mauritania, "MR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Mauritius, "MU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Mayotte, "YT"));
            CountryCodes.Add(new CountryCode(SharedStrings.Mexico, "MX"));
            CountryCodes.Add(new CountryCode(SharedStrings.Micronesia, "FM"));
            CountryCodes.Add(new CountryCode(SharedStrings.RepublicOfMoldova, "MD"));
            CountryCodes.Add(new CountryCode(SharedStrings.Monaco, "MC"));
            CountryCodes.Add(new CountryCode(SharedStrings.Mongolia, "MN"));
            CountryCodes.Add(new CountryCode(SharedStrings.Montserrat, "MS"));
            CountryCodes.Add(new CountryCode(SharedStrings.Morocco, "MA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Mozambique, "MZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Myanmar, "MM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Namibia, "NA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Nauru, "NR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Nepal, "NP"));
            CountryCodes.Add(new CountryCode(SharedStrings.Netherlands, "NL"));
            CountryCodes.Add(new CountryCode(SharedStrings.NetherlandsAntilles, "AN"));
            CountryCodes.Add(new CountryCode(SharedStrings.NewCaledonia, "NC"));
            CountryCodes.Add(new CountryCode(SharedStrings.NewZealand, "NZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Nicaragua, "NI"));
            CountryCodes.Add(new CountryCode(SharedStrings.Niger, "NE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Nigeria, "NG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Niue, "NU"));
            CountryCodes.Add(new CountryCode(SharedStrings.NorfolkIsland, "NF"));
            CountryCodes.Add(new CountryCode(SharedStrings.NorthernMarianaIslands, "MP"));
            CountryCodes.Add(new CountryCode(SharedStrings.Norway, "NO"));
            CountryCodes.Add(new CountryCode(SharedStrings.Oceana, "OC"));
            CountryCodes.Add(new CountryCode(SharedStrings.Oman, "OM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Pakistan, "PK"));
            CountryCodes.Add(new CountryCode(SharedStrings.Palau, "PW"));
            CountryCodes.Add(new CountryCode(SharedStrings.Panama, "PA"));
            CountryCodes.Add(new CountryCode(SharedStrings.PapuaNewGuinea, "PG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Paraguay, "PY"));
            CountryCodes.Add(new CountryCode(SharedStrings.Peru, "PE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Philippines, "PH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Pitcairn, "PN"));
            CountryCodes.Add(new CountryCode(SharedStrings.Poland, "PL"));
            CountryCodes.Add(new CountryCode(SharedStrings.Portugal, "PT"));
            CountryCodes.Add(new CountryCode(SharedStrings.PuertoRico, "PR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Qatar, "QA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Reunion, "RE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Romania, "RO"));
            CountryCodes.Add(new CountryCode(SharedStrings.RussianFederation, "RU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Rwanda, "RW"));
            CountryCodes.Add(new CountryCode(SharedStrings.SaintKitts, "KN"));
            CountryCodes.Add(new CountryCode(SharedStrings.SaintLucia, "LC"));
            CountryCodes.Add(new CountryCode(SharedStrings.SaintVincent, "VC"));
            CountryCodes.Add(new CountryCode(SharedStrings.Samoa, "WS"));
            CountryCodes.Add(new CountryCode(SharedStrings.SanMarino, "SM"));
            CountryCodes.Add(new CountryCode(SharedStrings.SaoTome, "ST"));
            CountryCodes.Add(new CountryCode(SharedStrings.SaudiArabia, "SA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Senegal, "SN"));
            CountryCodes.Add(new CountryCode(SharedStrings.Seychelles, "SC"));
            CountryCodes.Add(new CountryCode(SharedStrings.SierraLeone, "SL"));
            CountryCodes.Add(new CountryCode(SharedStrings.Singapore, "SG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Slovakia, "SK"));
            CountryCodes.Add(new CountryCode(SharedStrings.Slovenia, "SI"));
            CountryCodes.Add(new CountryCode(SharedStrings.SolomonIslands, "SB"));
            CountryCodes.Add(new CountryCode(SharedStrings.Somalia, "SO"));
            CountryCodes.Add(new CountryCode(SharedStrings.SouthAfrica, "ZA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Spain, "ES"));
            CountryCodes.Add(new CountryCode(SharedStrings.SriLanka, "LK"));
            CountryCodes.Add(new CountryCode(SharedStrings.StHelena, "SH"));
            CountryCodes.Add(new CountryCode(SharedStrings.StPierreAndMiquelon, "PM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Sudan, "SD"));
            CountryCodes.Add(new CountryCode(SharedStrings.Suriname, "SR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Svalbard, "SJ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Swaziland, "SZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Sweden, "SE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Switzerland, "CH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Syria, "SY"));
            CountryCodes.Add(new CountryCode(SharedStrings.Taiwan, "TW"));
            CountryCodes.Add(new CountryCode(SharedStrings.Tajikistan, "TJ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Thailand, "TH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Togo, "TG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Tokelau, "TK"));
            CountryCodes.Add(new CountryCode(SharedStrings.Tonga, "TO"));
            CountryCodes.Add(new CountryCode(SharedStrings.TrinidadAndTobago, "TT"));
            CountryCodes.Add(new CountryCode(SharedStrings.Tunisia, "TN"));
            CountryCodes.Add(new CountryCode(SharedStrings.Turkey, "TR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Turkmenistan, "TM"));
            CountryCodes.Add(new CountryCode(SharedStrings.TurksAndCaicosIslands, "TC"));
            CountryCodes.Add(new CountryCode(SharedStrings.Tuvalu, "TV"));
            CountryCodes.Add(new CountryCode(SharedStrings.Uganda, "UG"));
            CountryCodes.Add(new CountryCode(SharedStrings.Ukraine, "UA"));
            CountryCodes.Add(new CountryCode(SharedStrings.UnitedArabEmirates, "AE"));
            CountryCodes.Add(new CountryCode(SharedStrings.UnitedKingdom, "UK"));
            CountryCodes.Add(new CountryCode(SharedStrings.UnitedRepublicOfTanzania, "TZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.UnitedStates, "US"));
            CountryCodes.Add(new CountryCode(SharedStrings.USMinorOutlyingIslands, "UM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Uruguay, "UY"));
            CountryCodes.Add(new CountryCode(SharedStrings.Uzbekistan, "UZ"));
            CountryCodes.Add(new CountryCode(SharedStrings.Vanuatu, "VU"));
            CountryCodes.Add(new CountryCode(SharedStrings.VaticanCity, "VA"));
            CountryCodes.Add(new CountryCode(SharedStrings.Venezuela, "VE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Vietnam, "VN"));
            CountryCodes.Add(new CountryCode(SharedStrings.VirginIslandsBritish, "VG"));
            CountryCodes.Add(new CountryCode(SharedStrings.VirginIslandsUS, "VI"));
            CountryCodes.Add(new CountryCode(SharedStrings.WallisIslands, "WF"));
            CountryCodes.Add(new CountryCode(SharedStrings.WesternSahara, "EH"));
            CountryCodes.Add(new CountryCode(SharedStrings.Yemen, "YE"));
            CountryCodes.Add(new CountryCode(SharedStrings.Yugoslavia, "YU"));
            CountryCodes.Add(new CountryCode(SharedStrings.Zaire, "ZR"));
            CountryCodes.Add(new CountryCode(SharedStrings.Zambia, "ZM"));
            CountryCodes.Add(new CountryCode(SharedStrings.Zimbabwe, "ZW"));
		}

        public static void InitializeStates()
        {
            // The blank first entry sits at index 0, so an empty state matches it. Entries given a
            // third argument "CA" carry the same code the country lists pair with
            // SharedStrings.Canada; the others use the two-argument constructor.
            States.Add(new StateIdentifier("", "", ""));
            States.Add(new StateIdentifier("AL", SharedStrings.Alabama));
            States.Add(new StateIdentifier("AK", SharedStrings.Alaska));
            States.Add(new StateIdentifier("AB", SharedStrings.Alberta, "CA"));
            States.Add(new StateIdentifier("AZ", SharedStrings.Arizona));
            States.Add(new StateIdentifier("AR", SharedStrings.Arkansas));
            States.Add(new StateIdentifier("BC", SharedStrings.BritishColumbia, "CA"));
            States.Add(new StateIdentifier("CA", SharedStrings.California));
            States.Add(new StateIdentifier("CO", SharedStrings.Colorado));
            States.Add(new StateIdentifier("CT", SharedStrings.Connecticut));
            States.Add(new StateIdentifier("DE", SharedStrings.Delaware));
            States.Add(new StateIdentifier("DC", SharedStrings.DistrictOfColumbia));
            States.Add(new StateIdentifier("FL", SharedStrings.Florida));
            States.Add(new StateIdentifier("GA", SharedStrings.Georgia));
            States.Add(new StateIdentifier("HI", SharedStrings.Hawaii));
            States.Add(new StateIdentifier("ID", SharedStrings.Idaho));
            States.Add(new StateIdentifier("IL", SharedStrings.Illinois));
            States.Add(new StateIdentifier("IN", SharedStrings.Indiana));
            States.Add(new StateIdentifier("IA", SharedStrings.Iowa));
            States.Add(new StateIdentifier("KS", SharedStrings.Kansas));
            States.Add(new StateIdentifier("KY", SharedStrings.Kentucky));
            States.Add(new StateIdentifier("LA", SharedStrings.Louisiana));
            States.Add(new StateIdentifier("ME", SharedStrings.Maine));
            States.Add(new StateIdentifier("MB", SharedStrings.Manitoba, "CA"));
            States.Add(new StateIdentifier("MD", SharedStrings.Maryland));
            States.Add(new StateIdentifier("MA", SharedStrings.Massachusetts));
            States.Add(new StateIdentifier("MI", SharedStrings.Michigan));
            States.Add(new StateIdentifier("MN", SharedStrings.Minnesota));
            States.Add(new StateIdentifier("MS", SharedStrings.Mississippi));
            States.Add(new StateIdentifier("MO", SharedStrings.Missouri));
            States.Add(new StateIdentifier("MT", SharedStrings.Montana));
            States.Add(new StateIdentifier("NE", SharedStrings.Nebraska));
            States.Add(new StateIdentifier("NV", SharedStrings.Nevada));
            States.Add(new StateIdentifier("NB", SharedStrings.NewBrunswick, "CA"));
            States.Add(new StateIdentifier("NH", SharedStrings.NewHampshire));
            States.Add(new StateIdentifier("NJ", SharedStrings.NewJersey));
            States.Add(new StateIdentifier("NM", SharedStrings.NewMexico));
            States.Add(new StateIdentifier("NY", SharedStrings.NewYork));
            States.Add(new StateIdentifier("NL", SharedStrings.Newfoundland, "CA"));
            States.Add(new StateIdentifier("NC", SharedStrings.NorthCarolina));
            States.Add(new StateIdentifier("ND", SharedStrings.NorthDakota));
            States.Add(new StateIdentifier("NT", SharedStrings.NorthwestTerritories, "CA"));
            States.Add(new StateIdentifier("NS", SharedStrings.NovaScotia, "CA"));
            States.Add(new StateIdentifier("NU", SharedStrings.Nunavut, "CA"));
            States.Add(new StateIdentifier("OH", SharedStrings.Ohio));
            States.Add(new StateIdentifier("OK", SharedStrings.Oklahoma));
            States.Add(new StateIdentifier("ON", SharedStrings.Ontario, "CA"));
            States.Add(new StateIdentifier("OR", SharedStrings.Oregon));
            States.Add(new StateIdentifier("PA", SharedStrings.Pennsylvania));
            States.Add(new StateIdentifier("PE", SharedStrings.PrinceEdwardIsland, "CA"));
            States.Add(new StateIdentifier("PR", SharedStrings.PuertoRico));
            States.Add(new StateIdentifier("QC", SharedStrings.Quebec, "CA"));
            States.Add(new StateIdentifier("RI", SharedStrings.RhodeIsland));
            States.Add(new StateIdentifier("SK", SharedStrings.Saskatchewan, "CA"));
            States.Add(new StateIdentifier("SC", SharedStrings.SouthCarolina));
            States.Add(new StateIdentifier("SD", SharedStrings.SouthDakota));
            States.Add(new StateIdentifier("TN", SharedStrings.Tennessee));
            States.Add(new StateIdentifier("TX", SharedStrings.Texas));
            States.Add(new StateIdentifier("UT", SharedStrings.Utah));
            States.Add(new StateIdentifier("VT", SharedStrings.Vermont));
            States.Add(new StateIdentifier("VA", SharedStrings.Virginia));
            States.Add(new StateIdentifier("VI", SharedStrings.VirginIslands));
            States.Add(new StateIdentifier("WA", SharedStrings.Washington));
            States.Add(new StateIdentifier("WV", SharedStrings.WestVirginia));
            States.Add(new StateIdentifier("WI", SharedStrings.Wisconsin));
            States.Add(new StateIdentifier("WY", SharedStrings.Wyoming));
            States.Add(new StateIdentifier("YT", SharedStrings.Yukon, "CA"));
        }

        public static string FormatCurrency(double d, int width)
        {
            // Right-aligns the value in width characters; PadLeft never truncates, so longer text
            // is returned whole. For example, 1234.5 gives "$1234.50" and 0.5 gives "$0.50".
            return d.ToString("$###0.00").PadLeft(width, ' ');
        }

        public static string FormatSigned(double d, int width)
        {
            // The two format sections give an explicit sign: 3.5 gives "+3.50", -3.5 gives
            // "-3.50", and zero takes the first section, giving "+0.00".
            return d.ToString("+####0.00;-####0.00").PadLeft(width, ' ');
        }

        public static string FormatPercent(double d, int width)
        {
            // The % specifier multiplies by 100, so 0.1234 gives "12.34%".
            return d.ToString("#0.00%").PadLeft(width, ' ');
        }

        /// <summary>
        /// Turns a month-day string such as "07-04" or "07/04" into a weekday-and-date string and
        /// picks the year. Dates with a score are placed no later than today, and dates without a
        /// score in an earlier month are placed next year.
        /// </summary>
        public static string ConvertMMDDDateToLongDateString(string dt, bool has_score)
        {
            // pos is the index of whichever separator is present. The month is read from the first
            // two characters, so it must be written with two digits, and the day is everything
            // after the separator.
            int pos = Math.Max(dt.IndexOf("-"), dt.IndexOf("/"));

            DateTime now = DateTime.Today;

            short month = Convert.ToInt16(dt.Substring(0, 2));
            short day = Convert.ToInt16(dt.Substring(pos + 1));
            short year = Convert.ToInt16(now.Year);

            // Traced with today in month 5: month 7 with a score goes to last year, month 7
            // without one stays this year, and month 3 without a score goes to next year. In the
            // current month, only a later day with a score moves to last year.
            if (month > now.Month)
            {
                // box score, but month is greater then today's month, so this has to be the previous year.
                if (has_score)
                {
                    --year;
                }
            }
            else if (month == now.Month)
            {
                if (day > now.Day)
                {
                    // box score, but day is greater then today's day in same month, so this has to be the previous year.
                    if (has_score)
                    {
                        --year;
                    }
                }
            }
            else if (month < now.Month)
            {
                // todays month is greater then the result's month
                if (!has_score)
                {
                    // schedule, so this must be the next year
                    ++year;
                }
            }

            DateTime result = new DateTime(year, month, day);

            return result.ToString("dddd, MM/dd/yy");
        }

        /// <summary>
        /// Parses dt with current culture rules and returns it as a month abbreviation and day;
        /// text that does not parse falls back to DateTime.MinValue, which formats as "Jan 01".
        /// </summary>
        public static string ConvertMMDDYYYYDate(string dt)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                result = DateTime.Parse(dt);
            }
            catch { }
            return result.ToString("MMM dd");
        }


        public static bool IsNumeric(string str)
        {
            // True when no character lies outside ASCII 0-9, so an empty string also counts as
            // numeric; the regex is built again on every call.
            Regex r = new Regex(@"[^0-9]");
            return !r.IsMatch(str);
        }

        public static bool IsAlphaNumeric(string str)
        {
            // True when every character is an ASCII letter or digit; empty input gives true.
            Regex r = new Regex(@"[^a-zA-Z0-9]");
            return !r.IsMatch(str);

        }

        public static bool IsUpper(string str)
        {
            // True when no lowercase ASCII letter occurs, so digits, punctuation or empty input
            // give true; IsLower below mirrors this for uppercase.
            Regex r = new Regex(@"[a-z]");
            return !r.IsMatch(str);

        }

        public static bool IsLower(string str)
        {
            Regex r = new Regex(@"[A-Z]");
            return !r.IsMatch(str);
        }

        /// <summary>
        /// Returns 0 for empty, null, unparseable or out-of-range input instead of throwing; the
        /// parse follows current culture rules.
        /// </summary>
        public static short ParseShort(string s)
        {
            short value = 0;
            try
            {
                if (s != String.Empty)
                {
                    value = short.Parse(s);
                }
            }
            catch { }
            return value;
        }

        /// <summary>
        /// Same lenient rules as ParseShort with Int32 range, so callers cannot tell "0" from bad
        /// input; IsValidIpAddress relies on checking the text itself for that.
        /// </summary>
        public static Int32 ParseInteger(string s)
        {
            Int32 value = 0;
            try
            {
                if (s != String.Empty)
                {
                    value = Int32.Parse(s);
                }
            }
            catch { }
            return value;
        }

        public static float ParseFloat(string s)
        {
            float value = 0.0f;
            try
            {
                if (s != String.Empty)
                {
                    // Uses the invariant culture, so the decimal separator is always '.', whatever
                    // the device's culture; bad input gives 0.
                    value = float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch { }
            return value;
        }

        public static DateTime ParseDateTime(string s)
        {
            DateTime value = DateTime.MinValue;
            try
            {
                if (s != String.Empty)
                {
                    // Current-culture parse; empty or bad input gives DateTime.MinValue.
                    value = DateTime.Parse(s);
                }
            }
            catch { }
            return value;
        }

        public static DateTime ParseDateTime(string s, string format)
        {
            DateTime dt = DateTime.MinValue;

            try
            {
                if (s != String.Empty)
                {
                    // The text must match format exactly, read with invariant culture rules;
                    // otherwise DateTime.MinValue is returned.
                    dt = DateTime.ParseExact(s, format, System.Globalization.CultureInfo.InvariantCulture);
                }

            }
            catch
            {
            }

            return dt;
        }


        /// <summary>
        /// Keeps only the ASCII digits of strStart, in order; "(555) 123-4567" becomes
        /// "5551234567".
        /// </summary>
        protected static string PrepareWorkingString(string strStart)
        {
            StringBuilder sbResult = new StringBuilder();
            char ch;

            for (int i = 0; i < strStart.Length; i++)
            {
                ch = strStart[i];
                if ((ch >= '0') && (ch <= '9'))
                {
                    sbResult.Append(ch);
                }
            }
            return sbResult.ToString();
        }

        /// <summary>
        /// The leading "1" is removed before non-digits are dropped, so only a "1" in the very
        /// first character counts. Ten digits become "555-123-4567", seven become "123-4567", and
        /// any other count is returned as bare digits.
        /// </summary>
        public static string FormatPhoneNumberDisplay(string str)
        {
            // remove the starting 1, if any
            if (str.StartsWith("1"))
            {
                str = str.Substring(1);
            }
            str = PrepareWorkingString(str);

            if (str.Length == 10)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(str.Substring(0, 3));
                sb.Append("-");
                sb.Append(str.Substring(3, 3));
                sb.Append("-");
                sb.Append(str.Substring(6));
                return sb.ToString();
            }
            else if (str.Length == 7)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(str.Substring(0, 3));
                sb.Append("-");
                sb.Append(str.Substring(3));
                return sb.ToString();
            }

            return str;
        }

        /// <summary>
        /// The same cleanup without the dashes: "1 (555) 123-4567" becomes "5551234567".
        /// </summary>
        public static string FormatPhoneNumberRaw(string str)
        {
            if (str.StartsWith("1"))
            {
                str = str.Substring(1);
            }
            return PrepareWorkingString(str);
        }

        #region SMSMessage
        /// <summary>
        /// Sends a text message with a delivery report requested and returns false if Send throws.
        /// </summary>
        public static bool SendSMSMessage(String to, String message)
        {
            SmsMessage sms = new SmsMessage(to, message);
            bool bSuccess = false;
            sms.Body = message;
            sms.RequestDeliveryReport = true;
            try
            {
                sms.Send();
                bSuccess = true;
            }
            catch
            {
            }

            return bSuccess;
        }
        #endregion

        /// <summary>
        /// Letters in number are turned into keypad digits first, then the call is placed through
        /// the platform phone API.
        /// </summary>
        public static void Dial(string number)
        {
            string phnNumber = DecodePhoneNumber(number);
            Phone phn = new Phone();
            phn.Talk(phnNumber);
        }

        /// <summary>
        /// Maps letters to keypad digits after lower-casing, and leaves every other character
        /// unchanged, including q, z, digits and dashes. For example, "1-800-FLOWERS" becomes
        /// "1-800-3569377".
        /// </summary>
        protected static string DecodePhoneNumber(String phnNumber)
        {
            char[] phnNumChars = phnNumber.ToLower().ToCharArray();
            string str = String.Empty;

            foreach (char ch in phnNumChars)
            {
                char c = ch;
                switch (c)
                {
                    case 'a':
                    case 'b':
                    case 'c':
                        {
                            c = '2';
                            break;
                        }
                    case 'd':
                    case 'e':
                    case 'f':
                        {
                            c = '3';
                            break;
                        }
                    case 'g':
                    case 'h':
                    case 'i':
                        {
                            c = '4';
                            break;
                        }
                    case 'j':
                    case 'k':
                    case 'l':
                        {
                            c = '5';
                            break;
                        }
                    case 'm':
                    case 'n':
                    case 'o':
                        {
                            c = '6';
                            break;
                        }
                    case 'p':
                    case 'r':
                    case 's':
                        {
                            c = '7';
                            break;
                        }
                    case 't':
                    case 'u':
                    case 'v':
                        {
                            c = '8';
                            break;
                        }
                    case 'w':
                    case 'x':
                    case 'y':
                        {
                            c = '9';
                            break;
                        }
                }

                str += c;
            }

            return str;
        }

        #region Outlook
        /// <summary>
        /// Copies the name and transport of each mail account in the shared session into a new
        /// list, so callers never hold the session's own account objects.
        /// </summary>
        public static List<OutlookAccount> GetEMailAccounts()
        {
            List<OutlookAccount> accountlist = new List<OutlookAccount>();
            foreach (EmailAccount ea in Utility.session.EmailAccounts)
            {
                OutlookAccount account = new OutlookAccount();
                account.Name = ea.Name;
                account.Transport = ea.Transport;
                accountlist.Add(account);
            }
            return accountlist;
        }

        /// <summary>
        /// Shows the platform contact chooser with the given title and returns the chosen contact,
        /// or null when the user does not press OK.
        /// </summary>
        public static Microsoft.WindowsMobile.PocketOutlook.Contact ChooseContact(string DialogTitle)
        {
            Microsoft.WindowsMobile.PocketOutlook.Contact myContact = null;
            ChooseContactDialog d = new ChooseContactDialog();
            d.Title = DialogTitle;
            if (d.ShowDialog() == DialogResult.OK)
            {
                myContact = d.SelectedContact;
            }
            return myContact;
        }

        public static ContactCollection GetContactsCollection()
        {
            // Returns the live contact collection of the shared session rather than a copy.
            return Utility.session.Contacts.Items;
        }

        public static void InitalizeOutlookContactsForm()
        {
        }

        protected static void init_contacts_form()
        {
            // Refreshes the contacts form's list.
            OutlookContactsForm.RefreshContacts();
        }

        /// <summary>
        /// Sends a mail through the named account. When image is given, it is saved as a BMP in the
        /// root folder under a name built from the current ticks and attached. If saving or
        /// attaching fails, the mail is rebuilt and sent without the attachment; a failure while
        /// sending only shows a message.
        /// </summary>
        public static void EMail(string account, string to, string subject, string body, Image image)
        {
            EmailMessage myEmail = new EmailMessage();
            try
            {
                if (image != null)
                {
                    DateTime now = DateTime.Now;
                    string filename = string.Format(@"\{0}_{1}.bmp", "Express", now.Ticks);

                    Bitmap b = new Bitmap(image);
                    b.Save(filename, ImageFormat.Bmp);
                    myEmail.Attachments.Add(new Microsoft.WindowsMobile.PocketOutlook.Attachment(filename));
                }
            }
            catch
            {
                // A fresh message replaces the half-built one so that a failed attachment is not
                // sent.
                myEmail = new EmailMessage();
            }

            try
            {
                myEmail.Subject = subject;
                myEmail.BodyText = body;
                myEmail.To.Add(new Recipient(to));
                // The account is looked up by name in the session's accounts; an unknown name or a
                // send failure ends in the catch below.
                myEmail.Send(Utility.session.EmailAccounts[account]);
            }
            catch
            {
                MessageBox.Show(SharedStrings.CannotSendEmail);
            }
        }

        /// <summary>
        /// Adds a contact, putting address and phone in the home fields when businessName is empty
        /// and in the business fields otherwise; businessName must not be null.
        /// </summary>
        public static void AddContact(string businessName, string lastName, string firstName,
                                      string address, string city, string state, string zip,
                                      string phone)
        {
            Microsoft.WindowsMobile.PocketOutlook.Contact item = Utility.session.Contacts.Items.AddNew();
            item.CompanyName = businessName;
            item.LastName = lastName;
            item.FirstName = firstName;
            if (businessName.Length == 0)
            {
                item.HomeAddressStreet = address;
                item.HomeAddressCity = city;
                item.HomeAddressState = state;
                item.HomeAddressPostalCode = zip;
                item.HomeTelephoneNumber = phone;
            }
            else
            {
                item.BusinessAddressStreet = address;
                item.BusinessAddressCity = city;
                item.BusinessAddressState = state;
                item.BusinessAddressPostalCode = zip;
                item.BusinessTelephoneNumber = phone;

            }

            // The new item is saved to the contact store only when Update is called.
            item.Update();
        }
        #endregion

        public static int WrapStringWithUrls(Graphics g, string str, Rectangle rc, Font font, Brush brush, Font fontUrl, Brush brushUrl, ref List<UrlInfo> Urls)
        {
            char[] tokens = { ' ', '\r', '\n' };

            int offset = 0;
            int found = str.IndexOf("http://", 0);
            while (found > 0)
            {
                // do everything up to this point
                string localstr = str.Substring(offset, found - offset);
                // The text before the link is drawn with a height multiplier of 1, so no extra gap
                // is added between it and the link.
                rc.Y = WrapString(g, localstr, rc, font, brush, 1);

                // A link ends at the first space, CR or LF, or at the end of the string.
                int end = str.IndexOfAny(tokens, found);
                if (end < 0) end = str.Length;
                UrlInfo ui = new UrlInfo();
                ui.Url = str.Substring(found, end - found);
                ui.rc = new Rectangle(rc.X, rc.Y, rc.Width, 0);

                rc.Y = WrapString(g, ui.Url, rc, fontUrl, brushUrl, 1);
                // The link's band spans from where it started to the Y reached after drawing it.
                ui.rc.Height = rc.Y - ui.rc.Y;

                Urls.Add(ui);

                // Skipping end + 1 drops the delimiter that ended the link.
                offset = end + 1;
                if (offset < str.Length)
                {
                    found = str.IndexOf("http://", offset);
                }
                else
                {
                    found = -1;
                }
            }

            if (offset < str.Length)
            {
                rc.Y = WrapString(g, str.Substring(offset), rc, font, brush, 1);
            }

            return rc.Y;
        }


        /// <summary>
        /// Draws with the default normal font and black brush; the shorter overloads all end in the
        /// six-argument version.
        /// </summary>
        public static int WrapString(Graphics g, string str, Rectangle rc)
        {
            return WrapString(g, str, rc, Constants.FontNormal, Constants.BlackBrush);
        }

        public static int WrapString(Graphics g, string str, Rectangle rc, Font font)
        {
            return WrapString(g, str, rc, font, Constants.BlackBrush);
        }

        public static int WrapString(Graphics g, string str, Rectangle rc, Font font, Brush brush)
        {
            // Uses a height multiplier of 2, which leaves an empty row after each paragraph.
            return WrapString(g, str, rc, font, brush, 2);
        }

        /// <summary>
        /// Draws str word by word inside rc, using rc.Height as the row height and rc.Y as the
        /// current row; it returns the Y below the last paragraph. Paragraphs are split at '\r'
        /// only.
        /// </summary>
        public static int WrapString(Graphics g, string str, Rectangle rc, Font font, Brush brush, int HeightMultiplier)
        {
            string[] crlf = str.Split('\r');

            StringFormat sfFormatLeftTop = new StringFormat();
            sfFormatLeftTop.Alignment = StringAlignment.Near;
            sfFormatLeftTop.LineAlignment = StringAlignment.Center;            

            // GDI+ leaves a trailing space out of a measurement unless asked, which would run the
            // words together.
            StringFormat sfMeasure = new StringFormat();
            sfMeasure.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;

            // A 5-pixel margin is kept at both the left and right edges.
            int space = 5;
            int right = rc.Right - space;
            int left = rc.Left + space;
            
            foreach (string s in crlf)
            {
                string[] words = s.Split(' ');

                foreach (string word in words)
                {
                    string phrase = word + " ";
                    int size = g.MeasureString(phrase, font, PointF.Empty, sfMeasure).ToSize().Width;

                    // A word that does not fit on the current row moves to the next one. A word
                    // wider than the whole row is still drawn there and runs past the right edge.
                    if (size + left > right)
                    {
                        left = rc.Left + space;
                        rc.Y += rc.Height;
                    }                  

                    // Each word is drawn in a rectangle exactly its measured width and one row
                    // high, centred vertically.
                    Rectangle rcItem = rc;                    
                    rcItem.X = left;
                    rcItem.Width = size;

                    g.DrawString(phrase, font, brush, rcItem, sfFormatLeftTop);                    

                    left += size;
                }
                left = rc.Left + space;
                // After each paragraph the row advances by HeightMultiplier rows. With a row
                // height of 16 and multiplier 2, two one-line paragraphs move Y down by 64.
                rc.Y += HeightMultiplier * rc.Height;
            }
            return rc.Y;
        }

        /// <summary>
        /// Writes an Int32 length followed by the bitmap encoded as BMP, or a length of 0 for null;
        /// DeserializeBitmap reads the same layout.
        /// </summary>
        public static void SerializeBitmap(BinaryWriter writer, Bitmap bmp)
        {
            if (bmp == null)
            {
                writer.Write(0);
            }
            else
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                writer.Write((Int32)ms.Length);
                // GetBuffer can be longer than the data written, so only ms.Length bytes are
                // copied.
                writer.Write(ms.GetBuffer(), 0, (Int32)ms.Length);
                ms.Close();
            }
        }

        /// <summary>
        /// Reads the layout written by SerializeBitmap: a zero length gives null, and otherwise
        /// that many bytes are decoded as an image.
        /// </summary>
        public static Bitmap DeserializeBitmap(BinaryReader reader)
        {
            Int32 length = reader.ReadInt32();
            if (length == 0)
            {
                return null;
            }
            byte[] matrix = reader.ReadBytes(length);
            if (matrix == null)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream(matrix);
            Bitmap bmp = new Bitmap(ms);
            ms.Close();
            return bmp;
        }

        /// <summary>
        /// Treats the colour of the top-left pixel as transparent; the image is copied into a
        /// Bitmap only to read that pixel, and the copy is disposed at once.
        /// </summary>
        public static void DrawImageTransparent(Graphics g, Image img, int x, int y)
        {
            Bitmap _img = new Bitmap(img);
            Color colorTransparent = _img.GetPixel(0, 0);
            _img.Dispose();
            DrawImageTransparent(g, img, x, y, colorTransparent);
        }

        public static void DrawImageTransparent(Graphics g, Image img, int startX, int startY, Color colorTransparent)
        {
            ImageAttributes ia = new ImageAttributes();
            // Equal low and high keys make only that exact colour transparent.
            ia.SetColorKey(colorTransparent, colorTransparent);
            g.DrawImage(img,
                        new Rectangle(startX, startY, img.Width, img.Height),
                        0, 0, img.Width, img.Height,
                        GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Builds a path for fileName in the folder of the running module, adding a backslash only
        /// when the folder does not already end in one.
        /// </summary>
        public static string MakeLocalFilename(string fileName)
        {
            string result = string.Empty;

            result = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);

            if (!result.EndsWith(@"\")) result += @"\";

            result += fileName;

            return result;
        }

        /// <summary>
        /// Opens a help file located next to the running module through the shell; the path keeps
        /// everything up to and including the last backslash.
        /// </summary>
        public static void ShowHelp(string helpFileNm)
        {
            Assembly _asm = System.Reflection.Assembly.GetExecutingAssembly();
            string file = _asm.ManifestModule.FullyQualifiedName;
            string path = file.Substring(0, file.LastIndexOf(@"\") + 1);

            Utility.BrowseToURL(string.Format("{0}{1}", path, helpFileNm));

        }

        /// <summary>
        /// Hands the URL or file to the shell's "open" verb; any failure to start is ignored, so
        /// callers get no feedback.
        /// </summary>
        public static void BrowseToURL(string strURL)
        {
            Process browserProcess = new Process();
            browserProcess.StartInfo.UseShellExecute = true;
            browserProcess.StartInfo.Verb = "open";
            browserProcess.StartInfo.FileName = strURL;
            try
            {
                browserProcess.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Picks one of two fixed titles depending on Configuration.UseMotoQLogic and passes it on.
        /// </summary>
        public static void InitializeTitleBarCommandBar(TuxedoTitleBar titleBar, TuxedoCommandBar commandBar, Form form)
        {
            string title = string.Empty;
            if (RalleNix.Miscellaneous.Configuration.UseMotoQLogic)
            {
                title = "Dranerel® Pocket Express®";
            }
            else
            {
                title = "Pocket Express®";
            }

            InitializeTitleBarCommandBar(titleBar, commandBar, form, title);
        }

        /// <summary>
        /// Hides the custom title bar, puts the form in normal window state with the given title,
        /// and sizes the command bar. Each argument may be null and is then skipped.
        /// </summary>
        public static void InitializeTitleBarCommandBar(TuxedoTitleBar titleBar, TuxedoCommandBar commandBar, Form form, string sFormTitle)
        {
            if (titleBar != null)
            {
                titleBar.Visible = false;
            }

            if (form != null)
            {
                form.WindowState = FormWindowState.Normal;
                form.Text = sFormTitle;
            }

            if (commandBar != null)
            {
                int iHeight = 20;

                if (RalleNix.Miscellaneous.Configuration.UseMotoQLogic)
                {
                    iHeight = 18;
                }

                // The bar is 240 by 20 design units, or 18 high when UseMotoQLogic is set, scaled
                // to the screen by Configuration.
                commandBar.Size = new Size(Configuration.ScaleX(240), Configuration.ScaleY(iHeight));
            }
        }

        /// <summary>
        /// Removes the purchase menu item once the channel with this alias is purchased; an unknown
        /// alias leaves the item in place.
        /// </summary>
        public static void ManagePurchaseMenuItem(MenuItem purchaseItem, string alias)
        {
            ChannelItem channel = ChannelManagement.Instance.GetChannel(alias);
            if ((channel != null) && (channel.Purchased))
            {
                purchaseItem.Parent.MenuItems.Remove(purchaseItem);
            }
        }

        /// <summary>
        /// Runs once: it stops and disposes the timer first so the tick cannot repeat, then assigns
        /// MenuHackForm its own menu again, with any error ignored.
        /// </summary>
        protected static void timer_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();

                try
                {
                    MainMenu menu = MenuHackForm.Menu;
                    // Reassigning the same menu makes the form rebuild its menu bar.
                    MenuHackForm.Menu = menu;
                }
                catch { }

            }
        }

        /// <summary>
        /// The form whose menu the pending timer will reset; only the form from the latest
        /// AddMenuHack call is kept.
        /// </summary>
        private static Form MenuHackForm = null;

        public static void AddMenuHack(Form form)
        {
            // menu hack creates an instance of the menu structure, iconizes it, then resets the form's menu.  This allows
            // the device to correctly iconize the menu, because without this, the first time you open the menu, the buttons
            // are not iconized.

            if (Configuration.IsSmartphone) return;
            if (form == null) return;

            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            // A 1 ms Windows Forms timer fires on the UI thread once queued messages are handled,
            // which lets the menu reset run after the form finishes its current setup.
            t.Interval = 1;
            t.Tick += new EventHandler(timer_Tick);
            t.Enabled = true;
            MenuHackForm = form;
        }

        /// <summary>
        /// Examines a server error. A login-invalid text cancels the request, optionally tells the
        /// user and forces account setup again, and returns true. Otherwise any "error:" text is
        /// shown once and stored as the last error, and false is returned.
        /// </summary>
        public static bool HandleInvalidLogin(string sError, ProxyServerBase psBase)
        {
            // Both phrases must occur after the first character of sError.
            if (sError.IndexOf("This login") > 0 && sError.IndexOf("is not a valid") > 0)
            {
                if (!psBase.Silent)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    string message = SharedStrings.SetupAccountMsg;
                    MessageBox.Show(message, "Express", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    ProxyServerBase.LastError = message;
                    // Account setup is rerun with creation forced, which clears caches as
                    // InitializeExpress does.
                    InitializeExpress(true);
                }

                // The request is cancelled even in silent mode, where no message or setup happens.
                psBase.Cancel();
                return true;
            }
            else
            {
                if (sError.IndexOf("error:") >= 0)
                {
                    // The message is the text between "error:" and the first "</"; "<e>error:Bad
                    // input</e>" yields "Bad input".
                    int start = sError.IndexOf("error:") + 6;
                    int end = sError.IndexOf("</");
                    string msg = sError.Substring(start, end - start);
                    // A message equal to the last error is neither shown nor stored again, so
                    // repeated failures do not keep showing the same box.
                    if (msg != ProxyServerBase.LastError)
                    {
                        if (!psBase.Silent)
                        {
                            MessageBox.Show(msg, "Express", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                        }
                        ProxyServerBase.LastError = msg;
                    }
                }
            }

            return false;
        }

        public static void ResetSleepTimer()
        {
            // Only Pocket PC builds reset the idle timer; other platforms do nothing.
            if (RalleNix.Miscellaneous.Configuration.IsPocketPC)
            {
                SystemIdleTimerReset();
            }
        }

        public static void AllowDeviceSleep(bool bAllow)
        {
            if (RalleNix.Miscellaneous.Configuration.IsPocketPC)
            {
                // Pocket PC only: data 1 enters unattended mode when sleep is not allowed, and 0
                // leaves it.
                PowerPolicyNotify(PowerPolicy.PPN_UNATTENDEDMODE, bAllow ? (uint)0 : (uint)1);
            }
        }

        #region Bitmap Loading and Working with Images
        /// <summary>
        /// The images of ImageManager's .resources files, by resource key (e.g. "lg_32").
        /// </summary>
        public static ImageManager ImageMgr = new ImageManager();

        /// <summary>
        /// The threads loading ImageMgr's .resources files, by file ("extras"): each file is loaded
        /// once.
        /// </summary>
        private static Dictionary<string, Thread> imageLoadThreads = new Dictionary<string, Thread>();

        /// <summary>
        /// Starts loading the images of a .resources file (e.g. "extras") into ImageMgr in the
        /// background. A file already loading or loaded is not loaded again.
        /// </summary>
        public static void InitializeImageManager(string file)
        {
            // The check and the Add happen under one lock, so two callers cannot start loads for
            // the same file.
            lock (imageLoadThreads)
            {
                if (imageLoadThreads.ContainsKey(file))
                    return;

                // Each thread locks ImageMgr while loading, so loads of different files run one
                // after another and never touch the manager at the same time.
                Thread thread = new Thread(delegate() { lock (ImageMgr) { ImageMgr.LoadImages(file); } });
                thread.IsBackground = true;
                // The thread is registered before it starts, so WaitForImageLoadThread can always
                // find it.
                imageLoadThreads.Add(file, thread);
                thread.Start();
            }
        }

        /// <summary>
        /// Returns once the file's images are in ImageMgr (at once when they were never asked for).
        /// </summary>
        public static void WaitForImageLoadThread(string file)
        {
            Thread thread;
            lock (imageLoadThreads)
            {
                // Only the lookup is locked; Join runs outside the lock so that other callers can
                // start loads while this one waits.
                imageLoadThreads.TryGetValue(file, out thread);
            }

            if (thread != null)
                thread.Join();
        }

        public static Bitmap LoadImage(string imageName)
        {
            Bitmap bmp = null;

            // The resource assembly is loaded by name on first use and kept for later calls.
            if(_resourceAssembly == null)
                _resourceAssembly = Assembly.Load("ExpressResources");

            try
            {
                // A missing resource name makes the Bitmap constructor throw, and the exception
                // reaches the caller.
                bmp = new Bitmap(_resourceAssembly.GetManifestResourceStream(imageName));
            }
            catch
            {
                throw;
            }

            return bmp;
        }
        #endregion

        /// <summary>
        /// Measures how tall text is when word-wrapped to width pixels, using native DrawText with
        /// DT_CALCRECT on a memory DC; the returned width is simply the width asked for.
        /// </summary>
        public static SizeF MeasureString(Graphics g, string text, Font font,int width)
        {
            // measures the text height with word-wrapping taken into account
            IntPtr pHDC = g.GetHdc();
            // A compatible DC with the font selected lets DrawText measure without drawing
            // anything on screen.
            IntPtr pCompDC = GDIPlus.CreateCompatibleDC(pHDC);
            IntPtr hFont = font.ToHfont();
            IntPtr pHFont = GDIPlus.SelectObject(pCompDC, hFont);
            GDIPlus.RECT rc = new GDIPlus.RECT();
            rc.right = width;
            // The 320-pixel bottom only seeds the rectangle; DT_CALCRECT sets the real height and
            // returns it.
            rc.bottom = 320;

            int h = GDIPlus.DrawText(pCompDC, text, text.Length, ref rc, 
                                  GDIPlus.DT_CALCRECT |
                                  GDIPlus.DT_WORDBREAK);

            // The original font is selected back before the DC and the font handle are deleted and
            // the HDC is released, because a font still selected in a DC should not be deleted.
            GDIPlus.SelectObject(pCompDC, pHFont);
            GDIPlus.DeleteDC(pCompDC);
            DeleteObject(hFont);
            g.ReleaseHdc(pHDC);

            return new SizeF(width, h);
        }

        /// <summary>
        /// Asks the shell to close other programs when less than 5,000,000 bytes of physical memory
        /// are free. It returns false only when that request returns non-zero, and true when memory
        /// was already enough.
        /// </summary>
        public static bool FreeProgramMemory()
        {
            // Close apps if not enough memory to catch OutOfMemoryException
            int iMemSought = 5000000;
            bool retVal = true;
            MemoryStatus ms = Utility.GlobalMemoryStatus();
            if (ms.AvailablePhysical < iMemSought)
            {
                if (SHCloseApps(iMemSought) != 0)
                {
                    retVal = false;
                }
            }
            return retVal;
        }   


        /// <summary>
        /// Builds the 16-byte SYSTEMTIME buffer that CeRunAppAtTime expects. Each field takes the
        /// low 2 bytes of the little-endian Int32, so month 7 becomes bytes 07 00 at offset 2; day
        /// of week and milliseconds are 0.
        /// </summary>
        private static byte[] DateTimeToSystemTime(DateTime dt)
        {
            byte[] pst = new byte[16];

            byte[] val = BitConverter.GetBytes(dt.Year);
            Buffer.BlockCopy(val, 0, pst, wYearOffset, 2);

            val = BitConverter.GetBytes(dt.Month);
            Buffer.BlockCopy(val, 0, pst, wMonthOffset, 2);

            val = BitConverter.GetBytes(0);
            Buffer.BlockCopy(val, 0, pst, wDayOfWeekOffset, 2);

            val = BitConverter.GetBytes(dt.Day);
            Buffer.BlockCopy(val, 0, pst, wDayOffset, 2);

            val = BitConverter.GetBytes(dt.Hour);
            Buffer.BlockCopy(val, 0, pst, wHourOffset, 2);

            val = BitConverter.GetBytes(dt.Minute);
            Buffer.BlockCopy(val, 0, pst, wMinuteOffset, 2);

            val = BitConverter.GetBytes(dt.Second);
            Buffer.BlockCopy(val, 0, pst, wSecondOffset, 2);

            val = BitConverter.GetBytes(0);
            Buffer.BlockCopy(val, 0, pst, wMillisecondsOffset, 2);

            return pst;
        }

        /// <summary>
        /// Schedules appName to run at time; DateTime.MinValue passes a null time instead. A false
        /// result from CeRunAppAtTime becomes an exception.
        /// </summary>
        public static void RunAppAtTime(string appName, DateTime time)
        {
            Byte[] timeBytes;
            if (time == DateTime.MinValue)
            {
                timeBytes = null;
            }
            else
            {
                timeBytes = DateTimeToSystemTime(time);
            }

            if (!CeRunAppAtTime(appName, timeBytes))
            {
                throw (new Exception("Cannot Set Notification Handler"));
            }
        }

        /// <summary>
        /// Backing field for CommonService; the property only stores and returns whatever is
        /// assigned.
        /// </summary>
        private static IProvideCommonService _IProvideCommonService = null;
        public static IProvideCommonService CommonService
        {
            get { return _IProvideCommonService; }
            set { _IProvideCommonService = value; }
        }

        /// <summary>
        /// Sets the input mode for a control, on WM6 devices only; ctl must already have a window
        /// handle.
        /// </summary>
        public static void SetImeMode(Control ctl, SHIME_MODE mode)
        {
            if (Configuration.IsWM6)
            {
                SHIME_MODE oldMode;
                SHGetImeMode(ctl.Handle, out oldMode);
                SHSetImeMode(ctl.Handle, mode);
            }
        }

        public static string EncodeURL(string URL)
        {
            StringBuilder sbURL = new StringBuilder(URL);
            return EncodeURL(sbURL);
        }

        /// <summary>
        /// Edits the passed builder in place and returns its text. Spaces become '+' and ':', '^',
        /// '&amp;' and '?' are percent-encoded, so "a b:c" becomes "a+b%3Ac".
        /// </summary>
        public static string EncodeURL(StringBuilder sbURL)
        {
            sbURL.Replace(" ", "+");
            sbURL.Replace(":", "%3A");
            sbURL.Replace("^", "%5E");
            sbURL.Replace("&", "%26");
            sbURL.Replace("?", "%3F");
            return sbURL.ToString();
        }

        /// <summary>
        /// Brings each of three caches up to date when it reports it needs updating. With
        /// bAutoUpdate the update runs at once on the caller's thread; otherwise it is queued with
        /// TaskManager under a descriptive name.
        /// </summary>
        public static void UpdateBinaryData(bool bAutoUpdate)
        {
            if (RalleNix.Data.CatalogSettings.Instance.NeedsUpdating)
            {
                if (bAutoUpdate)
                {
                    RalleNix.Data.CatalogSettings.Instance.UpdateNow();
                }
                else
                {
                    TaskManager.AddTask(new TaskManager.TaskCallback(RalleNix.Data.CatalogSettings.Instance.UpdateNow),
                                       0, true, "CatalogSettings.UpdateNow");
                }
            }
            if (RalleNix.Data.CallNowCache.Instance.NeedsUpdating)
            {
                if (bAutoUpdate)
                {
                    RalleNix.Data.CallNowCache.Instance.UpdateNow();
                }
                else
                {
                    TaskManager.AddTask(new TaskManager.TaskCallback(RalleNix.Data.CallNowCache.Instance.UpdateNow),
                                       0, true, "CallNowCache.UpdateNow");
                }
            }
            if (RalleNix.Data.AdvertisingCache.Instance.NeedsUpdating)
            {
                if (bAutoUpdate)
                {
                    RalleNix.Data.AdvertisingCache.Instance.UpdateNow();
                }
                else
                {
                    TaskManager.AddTask(new TaskManager.TaskCallback(RalleNix.Data.AdvertisingCache.Instance.UpdateNow), 
                                            0, true, "AdvertisingCache.UpdateNow");
                }
            }
        }
    }
}
