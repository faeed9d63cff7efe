/*
 * Holds one box-office entry (movie ID, name and gross) and writes and reads those three strings
 * in a fixed order through BinaryWriter and BinaryReader. Gross stores a short dollar label built
 * from a raw digit string, not the number itself.
 */
using System.IO;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
	public class ShowbizBoxOfficeItem : ISerializable
	{
		public string MovieID = string.Empty;
		public string Name = string.Empty;
		protected string _gross = string.Empty;
		public string Gross
		{
			get
			{
				return _gross;
			}
			set
			{
				// Only the first three digits and the length matter: 123456 gives $123K, 1234567
				// gives $1.23M, 12345678 gives $12.3M, 123456789 gives $123M, and any other length
				// gives ???.
				switch (value.Length)
				{
					case 6:
						_gross = "$" + value.Substring( 0, 3 ) + "K";
						break;
					case 7:
						_gross = "$" + value.Substring( 0, 3 ) + "M";
						_gross = _gross.Insert( 2, "." );
						break;
					case 8:
						_gross = "$" + value.Substring( 0, 3 ) + "M";
						_gross = _gross.Insert( 3, "." );
						break;
					case 9:
						_gross = "$" + value.Substring( 0, 3 ) + "M";
						break;
					default:
						_gross = "???";
						break;
				}
			}
		} 

		#region ISerializable Members

		public bool Serialize( BinaryWriter writer )
		{
			writer.Write( MovieID );
			writer.Write( Name );
			writer.Write( _gross );

			return true;
		}

		public bool Deserialize( BinaryReader reader, string version )
		{
			MovieID = reader.ReadString();
			Name = reader.ReadString();
			// The saved label goes straight into the field without passing through the Gross
			// setter, so it is not formatted a second time.
			_gross = reader.ReadString();

			return true;
		}

		#endregion
	}
}
