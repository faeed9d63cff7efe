/*
 * Downloads an installer from a URL into an "upgrades" folder beside the running assembly, starts
 * it as a process, and then clears the stored upgrade information and saves the settings.
 * PerformUpgrade runs the download and then the launch; StartInstallUpgrade and
 * CalcUpgradeFilePathName are also public.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Reflection;

using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace PageOne.Upgrades
{
    public class UpgradeManager
    {
        public static void PerformUpgrade(string Url)
        {
            string localFilePathNm = DownloadUpgrade(Url);
            StartInstallUpgrade(localFilePathNm);
        }

        /// <summary>
        /// The local name is the URL's last segment, so ".../setup.cab" is saved as "setup.cab" in
        /// the upgrades folder, and File.Create overwrites any existing file. The data is read in
        /// 20 KB chunks, each flushed to disk, and the sleep timer is reset before the first read
        /// and after every chunk.
        /// </summary>
        private static string DownloadUpgrade(string Url)
        {
            // Create request to file on server
            string fileNm = Path.GetFileName(Url);
            string localFilePathNm = CalcUpgradeFilePathName(fileNm);

            WebRequest req = WebRequest.Create(Url);   
            WebResponse resp = req.GetResponse(); 
            FileStream fs = File.Create(localFilePathNm); // local file name

            byte[] data = new byte[20 * 1024];
            Utility.ResetSleepTimer();
            int length = resp.GetResponseStream().Read(data, 0, 20 * 1024);
            while (length > 0)
            {
                fs.Write(data, 0, length);
                fs.Flush();
                Utility.ResetSleepTimer();
                length = resp.GetResponseStream().Read(data, 0, 20 * 1024);
            }
            fs.Close();

            return localFilePathNm;
        }

        /// <summary>
        /// The upgrade flags, message and URL are cleared as soon as Process.Start returns, without
        /// waiting for the installer.
        /// </summary>
        public static void StartInstallUpgrade(string localFilePathNm)
        {
            Process.Start(new ProcessStartInfo(localFilePathNm, string.Empty));

            // Always invalidate upgrade information after kicking off download install
            ExpressSettings.UpgradeRequired = false;
            ExpressSettings.UpgradeCritical = false;
            ExpressSettings.UpgradeOptional = false;
            ExpressSettings.UpgradeMessage = string.Empty;
            ExpressSettings.UpgradeURL = string.Empty;
            ExpressSettings.UpgradeLastChecked = DateTime.MinValue;
            ExpressSettings.SaveToCache();
        }

        public static string CalcUpgradeFilePathName(string fileName)
        {
            // Get file name and build path
            string path = string.Empty;
            path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            path += "upgrades\\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path += fileName;

            return path;
        }
    }
}
