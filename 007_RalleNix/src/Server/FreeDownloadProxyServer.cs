/*
 * Requests a free download for one product ID and copies the raw response stream into a file in 16
 * KB chunks, checking for cancellation between chunks. ApplyData always closes the response stream
 * through CleanupRequest once it is done, whatever the outcome.
 */
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Net;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{
    public class FreeDownloadProxyServer : ProxyServerBase
    {
        public string Command = "download";
        public string ProductID = string.Empty;
        
        public FreeDownloadProxyServer(string prodID)
        {
            delimiter = "!@~";
            BasePage = "express30_free.php?";
            ProductID = prodID;
        }

        protected override string ConstructURL()
        {
            StringBuilder sb = new StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents(Command));
            sb.Append("&p1="); sb.Append(ProductID);

            return sb.ToString();
        }
        
        /// <summary>
        /// Closes and clears the response stream. Calling it again is harmless because of the null
        /// check.
        /// </summary>
        public void CleanupRequest()
        {
            if (dataStream != null)
            {
                dataStream.Close();
                dataStream = null;
            }
        }
        /// <summary>
        /// FileMode.Create truncates any existing file. An exception returns false. Cancelling
        /// stops the copy but still returns true, and the bytes written so far stay in the file.
        /// </summary>
        public bool ApplyData(string filename)
        {
            bool result = false;
            FileStream fileStream = null;

            try
            {
                byte[] byteArray = new byte[16384];
                fileStream = new FileStream(filename, FileMode.Create);
                // The first chunk is written before the loop. The loop stops when Read returns 0,
                // and the last pass writes zero bytes, which does nothing.
                int bytesRead = dataStream.Read(byteArray, 0, 16384);
                fileStream.Write(byteArray, 0, bytesRead);
                while (bytesRead > 0)
                {
                    if (IsCancelled())
                        break;

                    bytesRead = dataStream.Read(byteArray, 0, 16384);
                    if(!IsCancelled()) 
                        fileStream.Write(byteArray, 0, bytesRead);
                }
                fileStream.Flush();
                fileStream.Close();
                result = true;

            }
            catch
            {
                // ignore
                result = false;
            }
            finally
            {
                // Closes the file on the exception path as well. Closing a FileStream that is
                // already closed has no effect.
                if (fileStream != null) fileStream.Close();
            }

            // Runs on both success and failure, so dataStream is null afterwards and the response
            // cannot be read a second time.
            CleanupRequest();
            return result;

        }

        public override HttpWebResponse Process()
        {
            return base.Process(false);
        }
    
    }
}
