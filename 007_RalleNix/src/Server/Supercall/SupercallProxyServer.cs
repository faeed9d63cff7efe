using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using RalleNix.Debug;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Interfaces;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// SupercallProxyServer takes a list of Properties and wraps them up in a
	/// super call.  It then parses the response looking for the end of each
	/// call and feeds discrete responses to its ProcessResponse method.
	/// </summary>
	public class SupercallProxyServer : ProxyServerBase
	{
		/// <summary>
		/// Account management calls number each command starting at 1, both in the URL and in the
		/// response end tags.
		/// </summary>
		protected bool isAccountMgmtCall = false;

		public List<ISupportSupercall> Items = new List<ISupportSupercall>();

		/// <summary>
		/// Constructor
		/// </summary>
		public SupercallProxyServer()
		{
			BasePage = "express30_sc.php?";
		}

		/// <summary>
		/// Constructor
		/// </summary>
        public SupercallProxyServer(bool acctmgmt)
		{
			if (acctmgmt)
			{
				BasePage = "express30_am_sc.php?";
				isAccountMgmtCall = acctmgmt;
			}
			else
				BasePage = "express30_sc.php?";
		}

		/// <summary>
		/// Process the response from the server
		/// </summary>
		/// <returns>Boolean indicating success or failure</returns>
		public bool ProcessResponse()
		{
			// Items are split out of one stream in list order; each item's reply must end with its
			// closing tag.
			if (dataStream == null || dataStream.Length == 0)
				return false;

			bool bAllOk = true;

			try
			{
				StreamReader sr = new StreamReader(dataStream);

				int count = 0;
				StringBuilder sb = new StringBuilder();

				for (int i = 0; i < Items.Count; i++)
				{
					ISupportSupercall item = Items[i];
					string endTag;

					// Example: in account mode the second item with command X ends at "</2_X>";
					// otherwise it ends at "</X>".
					if (isAccountMgmtCall)
						endTag = "</" + (i + 1) + "_" + item.GetCommand() + ">";
					else
						endTag = "</" + item.GetCommand() + ">";

					int ofs = 0;
					int startCount = count;
					bool bFound = false;

					sb.Length = 0;

					while (!bFound)
					{
						// The reader advances one character at a time; count tracks how many have
						// been consumed, for rewinding.
						int ch = sr.Read();
						if (ch == -1)
							break;

						count++;
						sb.Append((char)ch);

						// On a mismatch, ofs resets without re-testing the current character
						// against the first character of the tag.
						if (ch == endTag[ofs])
						{
							ofs++;

							// Match
							if (ofs == endTag.Length)
							{
								bFound = true;
								break;
							}
						}
						else
							ofs = 0;
					}

					// Reset to start pos
					if (!bFound)
					{
						// If no end tag is found, the stream is rewound to where this item began,
						// so the next item searches the same text.
						sr.BaseStream.Position = 0;
						sr.DiscardBufferedData();

						for (int j = 0; j < startCount; j++)
							sr.Read();

						bAllOk = false;
						continue;
					}

					if (LogCalls)
						Logging.Log("Processing supercall item " + item.GetDesc() + " - " + sb.Length + " bytes");

					try
					{
						if (!item.ProcessResponse(sb.ToString(), this))
							bAllOk = false;
					}
					catch (OutOfMemoryException)
					{
						bAllOk = false;
						Utility.NotifyOutOfMemoryException();
					}
					catch (AuthorizationException)
					{
						// An authorization failure ends the processing of all remaining items and
						// clears the daily update time.
						if (!AutoUpdate)
							MessageBox.Show(LastError);

						ExpressSettings.DailyLastUpdated = DateTime.MinValue;
						bAllOk = false;
						return bAllOk;
					}
					catch
					{
						bAllOk = false;

						if (!Silent)
						{
							string str = "Encountered an error in " + item.GetDesc() + ": ";
							MessageBox.Show(str);
						}
					}
				}
			}

			catch (OutOfMemoryException)
			{
				bAllOk = false;

				if (!Silent)
					Utility.NotifyOutOfMemoryException();
			}

			catch (FormatException)
			{
				bAllOk = false;
			}

			catch
			{
				bAllOk = false;

				if (!Silent)
					MessageBox.Show("Error encountered while reading data");
			}

			return bAllOk;
		}

		/// <summary>
		/// Create a URL component for an item for account management calls
		/// </summary>
		/// <param name="item"></param>
		public static void AccountMgmtURLElement(int id, string cmd, int iParam, System.Text.StringBuilder sbURL)
		{
			// Produces "&<id+1>_<cmd>_p<iParam>=", so account ids are 1-based, matching the end
			// tags.
			sbURL.Append("&");
			sbURL.Append(id + 1);
			sbURL.Append("_");
			sbURL.Append(cmd);
			sbURL.Append("_p");
			sbURL.Append(iParam);
			sbURL.Append("=");
		}

		/// <summary>
		/// Create a URL component for an item
		/// </summary>
		/// <param name="item"></param>
		public static void SupercallURLElement(string ProdID, int id, int iParam, StringBuilder sbURL)
		{
			// Produces "&<ProdID>_p<iParam>_<id>=", using the 0-based id.
			sbURL.Append("&");
			sbURL.Append(ProdID);
			sbURL.Append("_p");
			sbURL.Append(iParam);
			sbURL.Append("_");
			sbURL.Append(id);
			sbURL.Append("=");
		}

		/// <summary>
		/// Create the URL for the request
		/// </summary>
		/// <returns>String</returns>
		override protected string ConstructURL()
		{
			// With no items, the URL is empty.
			if (Items.Count <= 0)
				return string.Empty;

			System.Text.StringBuilder sb0 = new System.Text.StringBuilder();
			// Builds the comma-separated command list, e.g. "1_A,2_B" in account mode or "A,B"
			// otherwise.
			for (int i = 0; i < Items.Count; i++)
			{
				if (i > 0)
					sb0.Append(",");

				if (isAccountMgmtCall)
				{
					sb0.Append(i+1);
					sb0.Append("_");
				}

				sb0.Append(Items[i].GetCommand());
			}

			System.Text.StringBuilder sbURL = new System.Text.StringBuilder();
			sbURL.Append(base.ConstructURL());
			sbURL.Append(base.ConstructCommonURLComponents(sb0.ToString()));

			// Each item appends its own parameters, using its 0-based position.
			for (int i = 0; i < Items.Count; i++)
				Items[i].ConstructURL(i, sbURL);

			return sbURL.ToString();
		}
	}
}
