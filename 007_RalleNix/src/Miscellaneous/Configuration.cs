/*
 * Holds process-wide device and configuration state in static members: platform flags, DPI scale
 * factors, and values read from the device through native calls to sms.dll, naihelper.dll and
 * coredll.dll. ID, ESN and the scale factors are computed once and kept in static fields, while
 * the phone number, OEM info and platform type are read again on each access. InitializeDPI should
 * run before ScaleX or ScaleY are used, because until then both factors are 1.
 * InitializeProperties stores a key-value dictionary that GetProperty reads, and it copies a few
 * of those keys into Constants and ExpressSettings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.WindowsMobile.Status;
using RalleNix.Data;
using RalleNix.Controls;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace RalleNix.Miscellaneous
{
    public class Configuration
    {
        public Configuration()
        {
        }

        static public bool IsAppActive = true;
        static public bool IsWM6 = false;
        static public bool IsPocketPC = false;



        static public bool IsSmartphone = false;

        static public bool SupportsSmartphoneOrientation = false;
        static public bool SupportsPortraitOrientation = false;
        static public bool SupportsLandscapeOrientation = false;
        static public bool SupportsSquareOrientation = false;
        static public bool UseMultipartUpdateAll = false;
        static public bool SupportsLBS = false;

        /// <summary>
        /// Multipliers from 96 DPI to device pixels, set once by InitializeDPI.
        /// </summary>
        protected static float _ScaleX = 1.0f;
        protected static float _ScaleY = 1.0f;

        /// <summary>
        /// A value of -1 means DPI has not been initialized yet.
        /// </summary>
        public static float DPIx = -1.0f;
        public static float DPIy = -1.0f;

        protected static string _id = string.Empty;
        private static string _ESN = string.Empty;
        protected static Dictionary<string, string> config_properties = null;

        [DllImport("sms.dll")]
        extern static int SmsGetPhoneNumber(byte[] psmsaAddress);


        [DllImport("naihelper.dll")]
        protected extern static void GetESN(System.Text.StringBuilder nai, int size);

        public const uint SPI_GETPLATFORMTYPE = 0x0101;
        public const uint SPI_GETOEMINFO = 0x0102;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SystemParametersInfo(
            uint uiAction,
            uint uiParam,
            System.Text.StringBuilder pvParam,
            int fWinIni
            );


        [DllImport("coredll.dll", EntryPoint = "GetDeviceUniqueID")]
        extern private static Int32 GetDeviceUniqueID(
            [In, Out] byte[] appdata,
            Int32 cbApplictionData,
            Int32 dwDeviceIDVersion,
            [In, Out] byte[] deviceIDOuput,
            out UInt32 pcbDeviceIDOutput
        );

        /// <summary>
        /// Deletes each listed file that exists. The first exception ends the loop, so later files
        /// are not tried; it is logged rather than rethrown.
        /// </summary>
        public static void CleanupExpressCabFile()
        {
            try
            {
                string[] arFileNames = new string[]{
                    @"\My Documents\express_wm5.arm.CAB",
                    @"\My Documents\express_2003.arm.CAB", 
                    @"\My Documents\express_wm5.CAB",
                    @"\My Documents\Express.cab",
                    @"\My Documents\OnDemand.cab",
                    @"\Express.cab",
                    @"\OnDemand.cab"
                };


                foreach (string sFileName in arFileNames)
                {
                    if (System.IO.File.Exists(sFileName))
                    {
                        System.IO.File.Delete(sFileName);
                    }
                }
            }
            catch
            {
                Debug.Logging.Log("Caught exception while CleanupExpressCabFile");
            }
        }

        public static string ID
        {
            get
            {
                // The ID is computed once and reused. If it comes back empty, it is computed again
                // on the next access.
                if (_id.Length == 0)
                {
                    
                    // Devices with a phone radio are identified by their phone number, and others
                    // by the device ID from GetDeviceUniqueID.
                    if (HasPhone)
                    {
                        _id = PhoneNumber;
                    }
                    else
                    {
                        _id = GetDeviceID();
                    }

                }

                return _id;
            }
        }


        public static string PhoneNumber
        {
            get
            {
                string number = string.Empty;

                try
                {


                    // The buffer is filled by SmsGetPhoneNumber. Bytes 4 to 515 are decoded as 256
                    // UTF-16 characters and cut at the first NUL. Any exception or nonzero return
                    // leaves the result empty.
                    byte[] smsa = new byte[518];

                    int n = SmsGetPhoneNumber(smsa);

                    if (n == 0)
                    {
                        string sNumber = System.Text.Encoding.Unicode.GetString(smsa, 4, 512);

                        int nIndex = sNumber.IndexOf('\0');

                        if (nIndex > -1)
                        {
                            sNumber = sNumber.Substring(0, nIndex);
                        }

                        number = Utility.FormatPhoneNumberRaw(sNumber);

                    }
                }
                catch
                {
                }

                return number;
            }
        }

        public static string ESN
        {
            get
            {
                // The value is read once and cached; a failure leaves it empty, so the next access
                // tries again.
                if (_ESN == string.Empty)
                {
                    try
                    {



                        StringBuilder nai = new StringBuilder(256);

                        GetESN(nai, nai.Capacity);
                        _ESN = nai.ToString();


                        // Values longer than 10 characters have every "0x" removed.
                        if (_ESN.Length > 10)
                        {
                            _ESN = _ESN.Replace("0x", "");
                        }

                        // When the native call yields nothing, the value stored in the registry
                        // under the preferences key is used if present.
                        if (_ESN.Equals(string.Empty))
                        {
                            RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;
                            Microsoft.Win32.RegistryKey preferences = localMachine.OpenSubKey(@"Software\Dranerel\Express\Preferences");

                            if (preferences != null)
                            {
                                try
                                {
                                    _ESN = (string)preferences.GetValue("ExpressESN", string.Empty);
                                }
                                catch
                                {
                                }

                                preferences.Close();

                            }
                        }





                    }
                    catch
                    {
                    }
                }


                return _ESN;
            }
        }

        public static string OEMInfo
        {
            get
            {
                StringBuilder sboemInfo = new StringBuilder();

                if (IsPocketPC)
                {
                    sboemInfo.Append("wmppc-");
                }
                else
                {
                    sboemInfo.Append("wmmsp-");
                }


                StringBuilder sb = new StringBuilder(128);

                // The size is passed in bytes, two per UTF-16 character, so 256 for a
                // 128-character buffer. A zero return leaves only the platform prefix.
                int ret = SystemParametersInfo(
                    SPI_GETOEMINFO,
                    (uint)(sb.Capacity * 2),
                    sb,
                    0
                    );


                if (ret != 0)
                {
                    sboemInfo.Append(sb.ToString());
                }



                return sboemInfo.ToString();
            }
        }

        /// <summary>
        /// True only when the primary screen is exactly 320 wide and 240 high; list code uses it to
        /// skip extra row padding.
        /// </summary>
        public static bool UseMotoQLogic
        {
            get
            {
                System.Drawing.Rectangle rc = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

                if (rc.Width == 320)
                {
                    if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height == 240)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public static string PlatformType
        {
            get
            {


                StringBuilder sb = new StringBuilder(128);

                SystemParametersInfo(
                    SPI_GETPLATFORMTYPE,
                    (uint)(sb.Capacity * 2),
                    sb,
                    0
                    );

                return sb.ToString();
            }
        }


        public static bool SupportsPortLand
        {
            get
            {
                return (SupportsLandscapeOrientation && SupportsPortraitOrientation);
            }
        }

        public static bool HasPhone
        {
            get
            {
                return SystemState.PhoneRadioPresent;
            }
        }

        /// <summary>
        /// Scales and truncates: at 131 DPI the factor is about 1.365, so 24 becomes 32.
        /// </summary>
        public static int ScaleX(int val)
        {
            return (int)(val * _ScaleX);
        }

        public static int ScaleY(int val)
        {
            return (int)(val * _ScaleY);
        }

        /// <summary>
        /// Only the first call takes effect, because DPIx stays -1 until then. For 192 by 192 DPI
        /// both factors become 2.
        /// </summary>
        public static void InitializeDPI(float dpiX, float dpiY)
        {
            if (DPIx == -1.0f)
            {
                DPIx = dpiX;
                DPIy = dpiY;
                _ScaleX = DPIx / 96.0f;

                _ScaleY = dpiY / 96.0f;
            }
        }


        /// <summary>
        /// Each byte is written in uppercase hex without zero padding, so bytes 0x0A and 0xFF give
        /// "AFF" and the result's length varies.
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder();

            for (int ndx = 0; ndx < data.Length; ndx++)
            {
                int i = data[ndx];
                sb.Append(i.ToString("X"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The characters of a fixed string are narrowed to bytes and passed as application data,
        /// so the 20-byte ID returned depends on that string as well as the device. Version 1 of
        /// the ID is requested.
        /// </summary>
        public static string GetDeviceID()
        {
            string temp = "Pocket Express";

            int cbApplicationData = temp.Length;

            byte[] ApplicationData = new byte[cbApplicationData];

            for (int i = 0; i < cbApplicationData; i++)
            {
                ApplicationData[i] = (byte)temp[i];
            }

            byte[] DeviceOutput = new byte[20];

            UInt32 cbDeviceOutput = 20;


            GetDeviceUniqueID(
                ApplicationData,
                cbApplicationData,
                1,
                DeviceOutput,
                out cbDeviceOutput);

            return ToHexString(DeviceOutput);
        }

        /// <summary>
        /// Only non-empty values overwrite the Constants fields, so missing keys keep their
        /// defaults. General logging is enabled only when "logexpressgeneral" is exactly "1".
        /// </summary>
        static public void InitializeProperties(Dictionary<string,string> properties)
        {
            config_properties = properties;

            string val = string.Empty;

            val = GetProperty("refid");

            if (val != string.Empty)
            {
                Constants.Ref_Id = val;
            }

            val = GetProperty("sn");

            if (val != string.Empty)
            {
                Constants.SN = val;
            }

            val = GetProperty("displaypremiuminfo");

            if (val != string.Empty)
            {
                Constants.DisplayPremiumInfo = Utility.ParseInteger(val);
            }

            val = GetProperty("test");

            if (val != string.Empty)
            {
                Constants.SupportTestFlag = Utility.ParseInteger(val);
            }

            ExpressSettings.LogGeneral = GetProperty("logexpressgeneral").Equals("1");

        }

        /// <summary>
        /// Returns an empty string when no dictionary has been stored or the key is absent.
        /// </summary>
        static public string GetProperty(string key)
        {
            string val = string.Empty;

            if (config_properties != null)
            {
                if (config_properties.ContainsKey(key))
                {
                    val = config_properties[key];
                }
            }

            return val;
        }

    }
}
