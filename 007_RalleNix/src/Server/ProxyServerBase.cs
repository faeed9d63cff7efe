/*
 * Sends one request per call to a vendor proxy and buffers the whole reply for subclasses to
 * parse. Process first runs the daily and monthly sync when due, which issues nested
 * Process(false) calls. It then builds the address through the virtual ConstructURL, posts
 * everything after ".php" as a form body, and reads the response into buffer, exposed as
 * dataStream. Callers then use SkipToStart to find the start marker and ParseToken to read
 * delimiter-separated fields in order. Cancellation, success and progress are per-instance, while
 * LastError, ConnectionActive and the certificate policy are shared by every instance.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using RalleNix.Debug;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Server.Supercall;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{
    public class ProxyServerBase
    {
        /// <summary>
        /// Each construction replaces the process-wide ServicePointManager certificate policy, so
        /// the setting applies to every web request in the process, not just this object's. The
        /// host pair is fixed here from the usedotnetdomain property; objects created earlier keep
        /// their hosts.
        /// </summary>
        public ProxyServerBase()
        {
            // setup handling of https calls
            ServicePointManager.CertificatePolicy = new AcceptAllCertificatePolicy();

            string dotNetDomain = Configuration.GetProperty("usedotnetdomain");
            bool useDotNetDomain = dotNetDomain.Equals("1");
            ProtocolNormal = useDotNetDomain ? "http://express.vendor-net.example" : "http://express.vendor.example";
            ProtocolSecure = useDotNetDomain ? "https://store.vendor-net.example" : "https://store.vendor.example";
        }

        internal class AcceptAllCertificatePolicy : ICertificatePolicy
        {
            public AcceptAllCertificatePolicy()
            {
            }

            /// <summary>
            /// Accepts a certificate only when the reported problem code is zero; any non-zero
            /// certProb rejects it.
            /// </summary>
            public bool CheckValidationResult(
                ServicePoint sPoint, System.Security.Cryptography.X509Certificates.X509Certificate cert, WebRequest wRequest, int certProb)
            {
                return certProb == 0;
            }
        }

        public bool Silent = false;
        public bool NoErrorMsg = false;
        public bool AutoUpdate = false;
        /// <summary>
        /// Set by Process as a MemoryStream over buffer. It is null when the call failed, was
        /// cancelled or got an empty body, and subclasses parse it with SkipToStart and ParseToken
        /// after Process returns.
        /// </summary>
        public MemoryStream dataStream;
        public ProxyServerProgressControl form = null;
        /// <summary>
        /// Static, so it is shared by all proxy objects: it is cleared at the start of every
        /// Process or DownloadFile on any instance and set by SkipToStart to the lower-cased error
        /// token.
        /// </summary>
        public static string LastError { get { return _error_message; } set { _error_message = value; } }
        public string Protocol
        {
            get
            {
                // serverhost in properties.dat points every call, plain or secure, at another host.
                string serverHost = Configuration.GetProperty("serverhost");
                if (serverHost.Length > 0)
                    return serverHost;
                // The result is a scheme plus host; ConstructURL appends BaseURL and BasePage to
                // it.
                return UseSecureConnection ? ProtocolSecure : ProtocolNormal;
            }
        }
        public bool UseSecureConnection = false;  //some data needs to be transmitted via a secure connection, so the client needs to know which protocol to use
        public string BaseURL = "/proxy30/";
        public string BasePage = "entry.php?";
        public string delimiter = "~";
        /// <summary>
        /// _Cancel is never reset in this class, so once Cancel is called, later Process and
        /// DownloadFile calls on the same object stop early.
        /// </summary>
        public void Cancel() { _Cancel = true; _Success = false; }
        protected bool IsCancelled() { return _Cancel; }
        public bool Success { get { return _Success; } }

        protected string ProtocolNormal = string.Empty;
        protected string ProtocolSecure = string.Empty;
        private bool _Success = true;
        private bool _Cancel = false;
        /// <summary>
        /// Raw response bytes from the last Process call; subclasses index into it at
        /// dataStream.Position to pull binary blocks such as images.
        /// </summary>
        protected byte[] buffer = null;

        protected static string _error_message = string.Empty;
        /// <summary>
        /// Set to true whenever a response is obtained in Process or DownloadFile; nothing in this
        /// class sets it back to false.
        /// </summary>
        public static bool ConnectionActive = false;
        /// <summary>
        /// Read once when the type initializes, so changing logservercalls later has no effect in a
        /// running process.
        /// </summary>
        protected static bool LogCalls = Configuration.GetProperty("logservercalls").Equals("1");
        protected bool SupportsPostMethod = true;  // to support to proxy servers that do not support the post method

        /// <summary>
        /// Reused by every ParseToken call on this object to avoid a new builder per token.
        /// </summary>
        private StringBuilder _sb = new StringBuilder();

        public void SetTotalSize(int size)
        {
            // Invoke runs the delegate on the progress form's UI thread and waits for it, so this
            // is callable from a worker thread.
            if (form != null)
                form.Invoke(form.delegateSetTotalSize, size);
        }

        public void SetSizeDownloaded(int size)
        {
            if ((form != null) && form.ParentVisible)
                form.Invoke(form.delegateSetSizeDownloaded, size);
        }

        private void UpdateTrackingData()
        {
            if (ExpressSettings.DailyLastUpdated != DateTime.MinValue)  //equals DateTime.MinValue before first update
            {
                // Sends a single behavioral-tracking item. Process(false) keeps this call from
                // re-entering the daily update check, and its parsed result is discarded.
                SupercallProxyServer proxyUpdtTrk = new SupercallProxyServer(true);
                proxyUpdtTrk.form = form;
                proxyUpdtTrk.Silent = true;
                proxyUpdtTrk.Items.Add(new SupercallBehavioralTracking());
                proxyUpdtTrk.Process(false); // don't check for daily update

                if (IsCancelled()) return;

                if (proxyUpdtTrk.dataStream != null)
                {
                    proxyUpdtTrk.ProcessResponse(); // ignore results
                }
            }
        }

        private bool PerformDailyUpdate(bool bMonthly)
        {
            // these calls are executed daily, so there is no sense trying to implement them in the background
            if (IsCancelled()) return false;
            UpdateTrackingData();
            // All daily items go out in one batched request.
            SupercallProxyServer proxyDaily = new SupercallProxyServer(true);
            bool bRetCode = true;

            proxyDaily.Items.Add(new SupercallAlerts());
            proxyDaily.Items.Add(new SupercallUpgradeStatus());
            proxyDaily.Items.Add(new SupercallChannelStatus());
            proxyDaily.Items.Add(new SupercallPremiumPurchaseInfo());
            if (ExpressSettings.DailyLastUpdated != DateTime.MinValue)  //equals DateTime.MinValue before first update
                proxyDaily.Items.Add(new SupercallDefaultPreferences("PAGEONE,NEWS,SPORTS,WEATHER,MONEY,MOVIES", true));
            proxyDaily.Items.Add(new SupercallSystemData(bMonthly));

            proxyDaily.form = form;
            proxyDaily.Silent = true;
            // The timestamps are moved before the request is sent, so a failed or cancelled sync
            // still counts as done, and the next attempt waits for the full interval again.
            ExpressSettings.DailyLastUpdated = System.DateTime.Now;
            if (bMonthly)
                ExpressSettings.MonthlyLastUpdated = System.DateTime.Now;

            proxyDaily.Process(false); // don't check for daily update

            if (IsCancelled()) return false;

            if (proxyDaily.dataStream != null)
            {
            // The binary update runs only when the batched response parsed successfully.
            bRetCode = proxyDaily.ProcessResponse();
            if (bRetCode)
            {
                    //Update the phone with any new binaries required
                    Utility.UpdateBinaryData(AutoUpdate);
                }
            }
            return bRetCode;
        }

        public virtual HttpWebResponse Process()
        {
            // Plain Process includes the daily and monthly check; nested calls use Process(false).
            return Process(true);
        }

        public virtual bool DownloadFile(string remoteFile, string localFile)
        {
            // Resets per-call state. A previously cancelled object still sends the request and
            // then returns false at the first cancel check.
            _Success = true;
            LastError = string.Empty;
            HttpWebResponse myResponse = null;
            FileStream fileStream = null;

            // Handle a lingering data stream object
            // Note: This shouldn't ever happen since the data stream should always be
            // consumed and nulled immediately after process returns
            if (dataStream != null)
            {
                dataStream.Close();  // release MemoryStream resources
                dataStream = null;
            }

            // do it
            try
            {
                if(LogCalls) Logging.Log("ProxyServerBase.DownloadFile  " + remoteFile);
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(remoteFile);
                myResponse = (HttpWebResponse)myRequest.GetResponse();

                if (IsCancelled()) return false;

                // Determine name of download file from header
                string[] disp = myResponse.Headers.GetValues("Content-Disposition");
                // Example: a header of attachment; filename="map.cab" gives "\"map.cab\"" after
                // "filename=", then map.cab once the quotes are removed. Path.GetFileName drops
                // any directory part, and "." or ".." are rejected, so the file can only land
                // directly in \My Documents.
                if (disp != null && disp.Length > 0)
                {
                    string str = disp[0];
                    int startIndex = str.IndexOf("filename=");
                    if (startIndex >= 0)
                    {
                        string file = Path.GetFileName(str.Substring(startIndex + 9).Replace("\"", ""));
                        if (file.Length > 0 && file != "." && file != "..")
                            localFile = "\\My Documents\\" + file;
                    }
                }

                Stream responseStream = myResponse.GetResponseStream();
                // FileMode.Create truncates an existing file of the same name.
                fileStream = new FileStream(localFile, System.IO.FileMode.Create);

                // set the progress guage (if any) to total content length
                SetTotalSize((int)myResponse.ContentLength);
                ConnectionActive = true;

                if (IsCancelled()) return false;

                // read response stream into fileStream and update progress guage (if any)
                int bufferSize = 16384;
                byte[] byteBuffer = new byte[bufferSize];
                Utility.ResetSleepTimer();
                // The first chunk is written before the loop. The loop ends on the first zero-byte
                // read, and progress is reported only from the second chunk on.
                int bytesRead = responseStream.Read(byteBuffer, 0, bufferSize);
                fileStream.Write(byteBuffer, 0, bytesRead);
                int totalBytesRead = bytesRead;
                while (bytesRead > 0)
                {
                    if (IsCancelled()) break;
                    Utility.ResetSleepTimer();
                    bytesRead = responseStream.Read(byteBuffer, 0, bufferSize);
                    totalBytesRead += bytesRead;
                    SetSizeDownloaded(totalBytesRead);
                    // After a cancel, a chunk read in the same pass is counted but not written,
                    // the loop breaks at its next check, and the partial file stays on disk.
                    if (!IsCancelled())
                    fileStream.Write(byteBuffer, 0, bytesRead);
                }
                fileStream.Flush();
                fileStream.Close();
                myResponse.Close();
            }
            catch (WebException ex)
            {
                // A message containing "404" is shown as-is, any other web error goes to the
                // generic phone error handler, and Silent suppresses both.
                if (!Silent)
                {
                    if (ex.Message.IndexOf("404") != -1)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    else
                    {
                        Utility.PhoneException();
                    }
                }
                _Success = false;
                return false;
            }
            catch
            {
                _Success = false;
                return false;
            }
            finally
            {
                // The finally block also runs on the early cancel returns inside the try, so the
                // file and response are closed on those paths too.
                if (fileStream != null) fileStream.Close();
                if (myResponse != null) myResponse.Close();
            }

            // A cancel during the copy loop leaves the try normally, so it is rechecked here.
            if (IsCancelled()) return false;
            return true;
        }

        public virtual HttpWebResponse Process(bool checkDailyMonthly)
        {
            // Handle a lingering data stream object
            // Note: This shouldn't ever happen since the data stream should always be
            // consumed and nulled immediately after process returns
            if (dataStream != null)
            {
                dataStream.Close();  // release MemoryStream resources
                dataStream = null;
            }

            // Success is reset but _Cancel is not, so a cancelled object returns null here on
            // every later call.
            _Success = true;
            LastError = string.Empty;

            if (IsCancelled())
                return null;

            if (checkDailyMonthly == true)
            {
                bool bDaily = false, bMonthly = false;

                // See if the daily & monthly sync is needed
                // Note: values of DateTime.MinValue for these times is a flag to do the update now – part of the first upgrade handling
                if (ExpressSettings.DailyLastUpdated.Ticks == 0L)  //more robust against possible corrupted time stamps, so this is preferred over comparison: == DateTime.MinValue
                {
                    // Reset both times to force an update now
                    bDaily = true;
                    bMonthly = true;
                }
                else
                {
                    // The stagger minutes are added to the elapsed time, so the update falls due
                    // that many minutes early.
                    TimeSpan ts = DateTime.Now - ExpressSettings.DailyLastUpdated;
                    // Note: this updates the current Ticks with the stagger ticks
                    ts = ts.Add(TimeSpan.FromMinutes(Constants.AutoUpdateStagger));
                    // Example with AutoUpdate off: a last sync 2 days 23 hours ago plus a stagger
                    // of 60 minutes or more gives ts.Days 3, which meets nDays 3 and triggers the
                    // daily sync.
                    int nDays = AutoUpdate ? 1 : 3;
                    if (ts.Days >= nDays)
                    {
                        bDaily = true;
                        // The monthly interval is tested only when a daily sync is due, and it
                        // uses the raw elapsed time without the stagger.
                        ts = DateTime.Now - ExpressSettings.MonthlyLastUpdated;
                        nDays = AutoUpdate ? 30 : 31;
                        if (ts.Days >= nDays)
                            bMonthly = true;
                    }
                }
                if (bDaily == true)
                {
                    bool bSuccess = PerformDailyUpdate(bMonthly);
                    // ExpressSettings is saved whether or not the sync succeeded, which persists
                    // the timestamps already moved by PerformDailyUpdate.
                    ExpressSettings.SaveToCache();
                    if (bSuccess)
                    {
				        AlertSettings.Instance.SaveToCache();
                        PremiumSettings.Instance.SaveToCache();
                        TravelSettings.Instance.SaveToCache();
                    }
                    else
                    {
                        // just die-exit if never before authorized to prevent accidentally giving away premium subscription account
                        if (!ExpressSettings.AccountAuthorized)
                            return null;

                        // otherwise, continue on to the process
                    }
                }
            }

            string urlFull = string.Empty;
            try
            {
                // If ConstructURL throws, urlFull stays empty and the check below returns null.
                urlFull = ConstructURL();
                if (LogCalls)
                {
                    // Only the part before '?' is logged, so query parameters, including the
                    // authentication component, stay out of the log.
                    int query = urlFull.IndexOf('?');
                    Logging.Log("ProxyServerBase.Process  " + (query >= 0 ? urlFull.Substring(0, query) : urlFull));
                }
            }
            catch
            {
                if (LogCalls) Logging.Log("ProxyServerBase.Process  caught exception during ConstructURL");
            }

            // An empty URL, from a failed ConstructURL or an override returning empty, ends the
            // call with null.
            if (IsCancelled() || urlFull.Length == 0)
                return null;

            // construct url and post string
            int php = urlFull.LastIndexOf(".php");
            string url, postString;
            // Example: for a urlFull ending in "/proxy30/entry.php?&c=all&api_ver=5.1", url ends
            // at ".php", and postString starts one character after it, skipping the '?', giving
            // "&c=all&api_ver=5.1". The last ".php" in the string is the one used.
            if (php != -1)
            {
                url = urlFull.Substring(0, php + 4);
                postString = urlFull.Substring(php + 5);
            }
            else
            {
                // Without ".php" the split falls on the last '?'; a URL with neither gives null.
                php = urlFull.LastIndexOf("?");
                if (php == -1)
                    return null;
                url = urlFull.Substring(0, php);
                postString = urlFull.Substring(php + 1);
            }

            WebRequest myRequest = null;
            StreamWriter myWriter = null;
            // setup the request
            try
            {
                string desktopProxy = Configuration.GetProperty("usedesktopproxy");
                bool useDesktopProxy = desktopProxy.Equals("1");

                if (LogCalls) Logging.Log("\t making request...");
                // When SupportsPostMethod is false, the full URL with its parameters is requested
                // using the request's default method.
                if (SupportsPostMethod)
                {
                    myRequest = WebRequest.Create(url);
                    // The desktop proxy is used only when the usedesktopproxy property is "1" and
                    // Utility.IsInCradle reports true.
                    if (useDesktopProxy && Utility.IsInCradle()) myRequest.Proxy = new WebProxy("PPP_PEER", 8888);

                    myRequest.Method = "POST";
                    myRequest.ContentType = "application/x-www-form-urlencoded";
                    myRequest.ContentLength = postString.Length;
                    // The body is written here, before GetResponse below. The writer is nulled
                    // after closing, so the catch blocks do not close it a second time.
                    myWriter = new StreamWriter(myRequest.GetRequestStream());
                    myWriter.Write(postString);
                    myWriter.Close();
                    myWriter = null;
                }
                else
                {
                    myRequest = WebRequest.Create(urlFull);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // A thread abort ends the call with null, shows nothing and leaves Success as it
                // was.
                if(myWriter != null) myWriter.Close();
                if(myRequest != null) myRequest.Abort();
                return null;
            }
            catch
            {
                if(myWriter != null) myWriter.Close();
                if(myRequest != null) myRequest.Abort();

                // Errors are shown only when the object is not Silent and the app is active;
                // Success becomes false either way.
                if (!Silent && Configuration.IsAppActive)
                    Utility.PhoneException();

                _Success = false;
                return null;
            }

            // attempt response header get
            HttpWebResponse myResponse = null;
            Stream responseStream = null;
            try
            {
                if (IsCancelled()) return null;

                /*
                    possible web exception
                        an error occurred while processing the Request. (This could be from
                            No Internet Connection
                            No Data Plan
                            No store available
                            TimeOut
                */

                myRequest.Timeout = 60000;      //60-second timeout on transmitted queries

                if(LogCalls) Logging.Log("\t getting response...");
                myResponse = (HttpWebResponse)(myRequest.GetResponse());

                if (IsCancelled()) return null;

                ConnectionActive = true;

                // A ContentLength of -1 means the server gave no length, so the body is read in
                // 16384-byte chunks into a list and then joined into one buffer.
                if (myResponse.ContentLength == -1)
                {
                    responseStream = myResponse.GetResponseStream();
                    System.Collections.Generic.List<byte[]> ll = new System.Collections.Generic.List<byte[]>();
                    int buflen = 16384;
                    int bytesread = buflen;
                    int total = 0;
                    // Reading stops at the first read returning fewer than buflen bytes. Example:
                    // 40000 bytes arriving as reads of 16384, 16384 and 7232 give total 40000 and
                    // three list entries.
                    while (bytesread == buflen)
                    {
                        if (IsCancelled()) break;
                        buffer = new byte[buflen];  //this can never exceed buflen, so no need to check loop bounds
                        Utility.ResetSleepTimer();
                        bytesread = responseStream.Read(buffer, 0, buflen);
                        if (bytesread > 0)
                        {
                            total += bytesread;
                            ll.Add(buffer);
                        }
                    }
                    responseStream.Close();
                    responseStream = null;

                    // Total size and progress are reported only while the chunks are copied, after
                    // all network reads have finished.
                    buffer = new byte[total + 1];
                    SetTotalSize(total);
                    int j = 0;
                    foreach(byte[] ba in ll)
                    {
                        for(int i = 0; (i < buflen) && (j < total); i++)
                            buffer[j++] = ba[i];

                        SetSizeDownloaded(j);
                    }
                    // On cancel, dataStream stays null, so callers find nothing to parse.
                    if (!IsCancelled())
                        dataStream = new MemoryStream(buffer);

                    if (LogCalls)
                        Logging.Log("\t returned " + total + " bytes");
                }
                else if (myResponse.ContentLength > 0)
                {
                    // With a known length, the buffer is sized exactly and filled by repeated
                    // reads at offset total until a read returns zero.
                    SetTotalSize((int)myResponse.ContentLength);
                    responseStream = myResponse.GetResponseStream();
                    buffer = new byte[myResponse.ContentLength];
                    Utility.ResetSleepTimer();
                    int rlen = responseStream.Read(buffer, 0, (int)myResponse.ContentLength);
                    int total = rlen;
                    while(rlen > 0)
                    {
                        if (IsCancelled()) break;
                        Utility.ResetSleepTimer();
                        rlen = responseStream.Read(buffer, total, (int)myResponse.ContentLength - total);
                        total += rlen;
                        SetSizeDownloaded(total);
                    }
                    responseStream.Close();
                    responseStream = null;
                    if (!IsCancelled())
                        dataStream = new MemoryStream(buffer);

                    if(LogCalls)
                        Logging.Log("\t returned " + myResponse.ContentLength + " bytes");
                }

                if (LogCalls) Logging.Log("\t closing response...");
                // Callers receive a closed response object; the body is only in dataStream.
                myResponse.Close();

            }
            catch (Exception ex)
            {
                if (responseStream != null) responseStream.Close();
                if (myResponse != null) myResponse.Close();
                myRequest.Abort();

                if (!Silent && Configuration.IsAppActive)
                {
                    bool bPhoneException = true;
		            Type exType = ex.GetType();
                    // Exceptions are matched by exact type name, so a subclass with another name
                    // falls through to the generic phone error. A WebException other than a
                    // timeout also reaches the generic handler.
                    switch (exType.Name)
		            {
                        case "OutOfMemoryException":
                            Utility.NotifyOutOfMemoryException();
                            bPhoneException = false;
                            break;
                        case "WebException":
				            WebException webex = ex as WebException;
				            if (webex != null && webex.Status == WebExceptionStatus.Timeout)
				            {
				                Utility.NotifyTimeOutException();
				                bPhoneException = false;
				                break;
				            }
                            break;
                        case "ObjectDisposedException":
                        case "ThreadAbortException":
                        case "SocketException":
                            bPhoneException = false;
                            break;
                    }       
                    if (bPhoneException)
                        Utility.PhoneException();
                }

                _Success = false;
            }
            // On failure this may still be a non-null, closed response, so callers judge the
            // outcome by Success and dataStream rather than by a null return.
            return myResponse;
        }

        public string ConvertStreamToString(Stream stream, bool freeStream)
        {
            string strresult = string.Empty;
            if (stream != null)
            {
                // Reads from the stream's current position to its end as text; a null stream gives
                // an empty string.
                TextReader trstream = new StreamReader(stream);
                strresult = trstream.ReadToEnd();
                trstream.Close();
                if (freeStream)
                    stream.Close();
            }
            return strresult;
        }
        public string[] SplitOnDelimiter(string data)
        {
            if (data != null)
            {
                // A one-character delimiter uses a plain character split; longer ones go through
                // Regex.Split, where the delimiter is read as a pattern. For "!@~", which holds no
                // pattern characters, "a!@~b" splits into "a" and "b".
                if (delimiter.Length == 1)
                    return data.Split(delimiter[0]);

                return Regex.Split(data, delimiter);
            }
            return null;
        }
        public string ParseToken(Stream stream, string delim)
        {
            // The shared builder is cleared at each call and the returned string is a copy, so
            // earlier tokens are unaffected.
            _sb.Length = 0;
            bool bFoundDelim = false;
            if (stream != null)
            {
                bool bPartialDelim = false;
                int iDelimLen = 0;

                // Each byte becomes one char with no text decoding. End of stream is -1, which
                // casts to char 65535 and ends the loop.
                char ch = (char)stream.ReadByte();
                while(ch != (char)65535)
                {
                    _sb.Append(ch);
                    if (!bPartialDelim)
                    {
                        // delim must be non-empty, since its first character is read
                        // unconditionally.
                        if (delim[0] == ch)
                        {
                            bPartialDelim = true;
                            iDelimLen += 1;
                            if (iDelimLen == delim.Length)
                            {
                                bFoundDelim = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (delim[iDelimLen] == ch)
                        {
                            iDelimLen += 1;
                            if (iDelimLen == delim.Length)
                            {
                                bFoundDelim = true;
                                break;
                            }
                        }
                        else
                        {
                            // On a mismatch, matching restarts only if this char can begin the
                            // delimiter. Example with "!@~" and input "x!!@~": the second '!'
                            // fails against '@' but resets the count to 1, then '@' and '~'
                            // complete the match, giving "x!".
                            if (delim[0] == ch)
                            {
                                iDelimLen = 1;
                            }
                            else
                            {
                                bPartialDelim = false;
                                iDelimLen = 0;
                            }
                        }
                    }
                    ch = (char)stream.ReadByte();                
                }
            }
            if (bFoundDelim == true)
            {
                // The delimiter chars were appended too, so they are cut off here. Example:
                // "ab!@~cd" appends five chars, finds the delimiter, returns "ab" and leaves the
                // stream at 'c'.
                _sb.Length = _sb.Length - delim.Length;
            }
            // Without a delimiter before the end of the stream, the rest is returned whole.
            return _sb.ToString();
        }

        public string ParseToken(Stream stream)
        {
            return ParseToken(stream, delimiter);
        }

        public bool SkipToStart()
        {
            return SkipToStart(dataStream);
        }

        public virtual bool SkipToStart(Stream dataStream)
        {
            bool bRetCode = false;
            bool bFoundError = false;
            bool bContinueLoop = true;
            string str = string.Empty;

            if (dataStream != null)
            {
                // Tokens are lower-cased before matching, and "start" is tested before "error". On
                // a start token the stream is left just after it, ready for the caller's first
                // field.
                str = ParseToken(dataStream).ToLower();
                while(bContinueLoop)
                {
                    if (IsStart(str))
                    {
                        bRetCode = true;
                        bContinueLoop = false;
                    }
                    else if (IsError(str))
                    {
                        bFoundError = true;
                        bContinueLoop = false;
                    }
                    else if (str.Length == 0 && dataStream.CanSeek && dataStream.Position >= dataStream.Length)
                    {
                        // An empty token with the position at the end of a seekable stream means
                        // no marker exists, and the result is false.
                        bContinueLoop = false;
                    }
                    else
                    {
                        str = ParseToken(dataStream).ToLower();
                    }
                }
            }
            // The error text goes to LastError and the message box only when the object is not
            // Silent; NoErrorMsg suppresses just the box.
            if (bFoundError && !Silent)
            {
                if (!NoErrorMsg) MessageBox.Show(str);
                LastError = str;
            }
            return bRetCode;
        }
        protected bool IsStart(string str)
        {
            // Both checks match anywhere in the token, so any token containing the word counts.
            return (str.IndexOf("start") >= 0);
        }

        protected bool IsError(string str)
        {
            return (str.IndexOf("error") >= 0);
        }

        public DateTime ParseDateTime(string strIn)
        {
            DateTime dateTime = DateTime.MinValue;
            try
            {
                // Format "s" is the sortable pattern yyyy-MM-ddTHH:mm:ss; any other input,
                // including null, gives DateTime.MinValue.
                dateTime = DateTime.ParseExact(strIn, "s", CultureInfo.InvariantCulture.DateTimeFormat);
             }
             catch
             {
                // ignore
             }
             return dateTime;
        }

        public void ParseLocalizedDateTime(string strIn, out string strDate, out string strTime)
        {
            strDate = string.Empty;
            strTime = string.Empty;
            // Splits on the capital letter T: the part before the first T becomes strDate, the
            // next part strTime, and any further parts are dropped. Input without a T gives the
            // whole string as the date and an empty time.
            string[] results = Regex.Split(strIn, "T");
            if (results == null || results.Length < 1)
                return;

            strDate = results[0];

            if (results.Length > 1)
            {
                strTime = results[1];
            }
        }

        protected virtual string ConstructURL()
        {
            // BasePage values here end with '?' and the common components start with '&', giving
            // "page.php?&c=..." for Process to split at ".php".
            return Protocol + BaseURL + BasePage;
        }

        protected virtual string ConstructCommonURLComponents(string command)
        {            
            StringBuilder sb = new StringBuilder();
            if (command != null)
            {
                sb.Append("&c=");
                sb.Append(command);
            }

            // Values are appended as given, with no URL encoding.
            sb.Append(Preferences.GetProxyAuthenticationString());

            sb.Append("&api_ver=5.1");

            // The test flag is added only when Constants.SupportTestFlag equals 1.
            if (Constants.SupportTestFlag == 1) sb.Append("&test=y");

            sb.Append("&store=y");

            return sb.ToString();
        }

    }
}
