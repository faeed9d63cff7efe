using System;

namespace RalleNix.Data
{
	/// <summary>
	/// All fields start as empty strings, not null, so an unfilled account reads as blank.
	/// </summary>
	public class OutlookAccount
	{
		/// <summary>
		/// POP or IMAP
		/// </summary>
		public string Transport = String.Empty;

		/// <summary>
		/// Account Name
		/// </summary>
		public string Name = String.Empty;

		/// <summary>
		/// Outgoing Server
		/// </summary>
		public string OutgoingServer = String.Empty;

		public OutlookAccount()
		{
		}
	}
}
