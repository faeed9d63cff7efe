/*
 * Holds one weather alert as five strings, copies it field by field, paints it into a rectangle
 * and reads or writes it through ISerializable. Draw stacks the title, the issue time and the
 * description from top to bottom, and does not draw the issuing office or the expiration time.
 * Serialize and Deserialize use the same fixed field order, so a stream written by one is read
 * back by the other.
 */
using System.IO;
using System.Drawing;

using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Data {
	public class WeaWatchItem : ISerializable {



		#region Public Properties
		public string Title {
			get {
				return title;
			}
			set {
				title = value;
			}
		}

		public string IssuingOffice {
			get {
				return issuing_office;
			}
			set {
				issuing_office = value;
			}
		}

		public string IssueTime {
			get {
				return local_issue_time;
			}
			set {
				local_issue_time = value;
			}
		}

		public string ExpirationTime {
			get {
				return local_expir_time;
			}
			set {
				local_expir_time = value;
			}
		}

		public string Description {
			get {
				return alert_desc;
			}
			set {
				alert_desc = value;
			}
		}
		#endregion Public Properties
		#region Private Fields
		/// <summary>
		/// Every field starts as an empty string, so Draw and Serialize see non-null text unless a
		/// setter is handed null.
		/// </summary>
		private string title = string.Empty;
		private string issuing_office = string.Empty;
		private string local_issue_time = string.Empty;
		private string local_expir_time = string.Empty;
		private string alert_desc = string.Empty;
		#endregion Private Fields
		#region Constructors
		public WeaWatchItem() {
		}

		/// <summary>
		/// Copies all five strings from item, so item must not be null.
		/// </summary>
		public WeaWatchItem(WeaWatchItem item) {
			title = item.title;
			issuing_office = item.issuing_office;
			local_issue_time = item.local_issue_time;
			local_expir_time = item.local_expir_time;
			alert_desc = item.alert_desc;
		}
		#endregion Constructors
		#region Public Methods
		public void Draw(Graphics g, Rectangle rc) {
			// Text area is inset 2 pixels on every side of rc.
			Rectangle rcSciText = new Rectangle(rc.Left + 2, rc.Top + 2, rc.Width - 4, rc.Height - 4);
			Font fnt = Constants.FontBold;
			SizeF szT = g.MeasureString(Title, fnt);
			// The title row is clipped to one measured line height.
			rcSciText.Height = (int) szT.Height;
			g.DrawString(Title, fnt, Constants.RedBrush, rcSciText);

			fnt = Constants.FontNormal;
			// Each row starts 2 pixels below the previous one.
			rcSciText.Y += (int) szT.Height + 2;
			szT = g.MeasureString(IssueTime, fnt);
			rcSciText.Height = (int) szT.Height;
			g.DrawString(IssueTime, fnt, Constants.RedBrush, rcSciText);

			rcSciText.Y += (int) szT.Height + 2;
			szT = g.MeasureString(Description, fnt);
			// First takes all the height left between this row and the bottom of rc.
			rcSciText.Height = rc.Height - (rcSciText.Y - rc.Y);
			// Then rounds it down to whole multiples of the description's measured height, so no
			// row is cut in half: 50 pixels left at a height of 14 gives 50/14 = 3 rows, or 42
			// pixels.
			rcSciText.Height = (int) ((szT.Height) * (int) (rcSciText.Height / szT.Height));
			g.DrawString(Description, fnt, Constants.RedBrush, rcSciText);

			// Separator along the bottom edge of rc, drawn from x 0 rather than from rc.Left.
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		/// <summary>
		/// Writes the fields in the order that Deserialize reads them; changing one order without
		/// the other corrupts every stored item.
		/// </summary>
		bool ISerializable.Serialize(BinaryWriter writer) {
			try {
				writer.Write(title);
				writer.Write(issuing_office);
				writer.Write(local_issue_time);
				writer.Write(local_expir_time);
				writer.Write(alert_desc);
			}
			catch {
				// Returns false on any exception, for example a null field, and fields written
				// before the failure stay in the stream.
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads fields in the order Serialize writes them; on failure, fields already read keep
		/// their new values.
		/// </summary>
		bool ISerializable.Deserialize(BinaryReader reader, string version) {
			try {
				title = reader.ReadString();
				issuing_office = reader.ReadString();
				local_issue_time = reader.ReadString();
				local_expir_time = reader.ReadString();
				alert_desc = reader.ReadString();
			}
			catch {
				return false;
			}
			return true;
		}
		#endregion
	} // class WeaWatchItem
} // namespace RalleNix.Data
