/*
 * Holds one stock quote and moves it between three forms: a run of delimited string fields, a
 * binary stream, and a copy of another item. FromDelimitedString and Deserialize read the same
 * fifteen values in the order Serialize writes them, then recompute PercentChange from Change and
 * Trade. A caller parsing a batch passes one shared offset, and each item advances it past its own
 * fields.
 */
using System;
using System.IO;

using RalleNix.Interfaces;


namespace RalleNix.Data
{
	public class StockItem : ISerializable
	{
		/// <summary>
		/// Equals the count of parts FromDelimitedString consumes per item, so a batch of quotes
		/// can be stepped or sized by it.
		/// </summary>
		public static int NumberFields = 15;

		public string Symbol = string.Empty;
		public double Change;
		/// <summary>
		/// Set by the long constructor and by Copy, but Serialize does not write it and Deserialize
		/// does not read it.
		/// </summary>
		public double PriceChange;
		public double PercentChange;
		public double Trade;
		public string Date = string.Empty;
		public string Time = string.Empty;
		public double DayLow;
		public double DayHigh;
		public double PreviousClose;
		public double Volume;
		public double Bid;
		public double Ask;
		public string YearRange = string.Empty;
		public double Open;
		public string Company = string.Empty;
		public string RiCode = string.Empty;

		public StockItem( BinaryReader reader, string version )
		{
			Deserialize( reader, version );
		}

		/// <summary>
		/// Only Symbol is set, upper-cased; Date stays empty, so HasData reports false until quote
		/// data is loaded.
		/// </summary>
		public StockItem( string Symbl )
		{
			Symbol = Symbl.ToUpper();
		}

		/// <summary>
		/// offset comes back pointing at the first field after this item's fields.
		/// </summary>
		public StockItem( string[] parts, ref int offset )
		{
			FromDelimitedString( parts, ref offset );
		}

		/// <summary>
		/// Ask is not among the parameters and keeps its default of 0.
		/// </summary>
		public StockItem( string symbol, double chg, double priceChange, double trd, string dt, string tm, double dylow, double dyhigh, 
			              double prevcls, double vol, double bid, string yrrng, double open, string cmpy, string ric )
		{
			Symbol = symbol;
			Change = chg;
			PriceChange = priceChange;
			Trade = trd;
			Date = dt;
			Time = tm;
			DayLow = dylow;
			DayHigh = dyhigh;
			PreviousClose = prevcls;
			Volume = vol;
			Bid = bid;
			YearRange = yrrng;
			Open = open;
			Company = cmpy;
			RiCode = ric;
			// Change as a share of the earlier price, Trade - Change. For example, Trade 105 and
			// Change 5 give 5/100 = 0.05. A Change that is effectively zero gives 0.
			PercentChange = Math.Abs( Change - 0.0 ) < double.Epsilon ? 0.0 : Change / ( Trade - Change );
		}

		public void Copy( StockItem item )
		{
			Symbol = item.Symbol;
			Change = item.Change;
			PriceChange = item.PriceChange;
			Trade = item.Trade;
			Date = item.Date;
			Time = item.Time;
			DayLow = item.DayLow;
			DayHigh = item.DayHigh;
			PreviousClose = item.PreviousClose;
			Volume = item.Volume;
			Bid = item.Bid;
			Ask = item.Ask;
			YearRange = item.YearRange;
			Open = item.Open;
			Company = item.Company;
			RiCode = item.RiCode;
			PercentChange = item.PercentChange;
		}

		// Only use this method in the absence of an open/close event
		public bool HasData()
		{
			if ( Date == string.Empty ) return false;
			return true;
		}

		public override string ToString()
		{
			// Trade is shown in the current culture's currency format and Change with an explicit
			// sign and at most two decimals, so 1.5 shows as +1.5 and -2.25 as -2.25.
			return Trade.ToString("c") + "  " + Change.ToString( "+####.##;-####.##" );
		}

		/// <summary>
		/// Fields are taken in a fixed order: symbol, trade, date, time, change, day low, day high,
		/// previous close, volume, bid, ask, year range, open, company and RiCode. parts must hold
		/// at least offset + 15 entries or indexing throws.
		/// </summary>
		public void FromDelimitedString(string[] parts, ref int offset)
		{
			Symbol = parts[offset++];

			Trade = ParseDouble(parts, ref offset);
			Date = parts[offset++];
			Time = parts[offset++];
			Change = ParseDouble(parts, ref offset);

			DayLow = ParseDouble(parts, ref offset);
			DayHigh = ParseDouble(parts, ref offset);
			PreviousClose = ParseDouble(parts, ref offset);
			Volume = ParseDouble(parts, ref offset);
			Bid = ParseDouble(parts, ref offset);
			Ask = ParseDouble(parts, ref offset);
			YearRange = parts[offset++];
			Open = ParseDouble(parts, ref offset);
			Company = parts[offset++];
			RiCode = parts[offset++];
			PercentChange = Math.Abs( Change - 0.0 ) < double.Epsilon ? 0.0 : Change / ( Trade - Change );			
		}

		private double ParseDouble( string[] parts, ref int offset )
		{
			double ret = 0.0;
			// An empty field reads as 0.0; other text is parsed with the invariant culture, so a
			// point is the decimal separator whatever the device locale. offset advances in both
			// cases.
			if ( parts[offset] != string.Empty )
				ret = double.Parse( parts[offset], System.Globalization.CultureInfo.InvariantCulture );
			offset++;

			return ret;
		}

		#region ISerializable Members

		/// <summary>
		/// The write order must stay in step with the read order in Deserialize and
		/// FromDelimitedString, since the binary stream carries no field names.
		/// </summary>
		public bool Serialize( BinaryWriter writer )
		{
			writer.Write( Symbol );
			writer.Write( Trade );
			writer.Write( Date );
			writer.Write( Time );
			writer.Write( Change );
			writer.Write( DayLow );
			writer.Write( DayHigh );
			writer.Write( PreviousClose );
			writer.Write( Volume );
			writer.Write( Bid );
			writer.Write( Ask );
			writer.Write( YearRange );
			writer.Write( Open );
			writer.Write( Company );
			writer.Write( RiCode );

			return true;
		}

		/// <summary>
		/// version is not consulted; every stream is read with the same fifteen-field layout.
		/// </summary>
		public bool Deserialize( BinaryReader reader, string version )
		{
			Symbol = reader.ReadString();
			Trade = reader.ReadDouble();
			Date = reader.ReadString();
			Time = reader.ReadString();
			Change = reader.ReadDouble();
			DayLow = reader.ReadDouble();
			DayHigh = reader.ReadDouble();
			PreviousClose = reader.ReadDouble();
			Volume = reader.ReadDouble();
			Bid = reader.ReadDouble();
			Ask = reader.ReadDouble();
			YearRange = reader.ReadString();
			Open = reader.ReadDouble();
			Company = reader.ReadString();
			RiCode = reader.ReadString();
			PercentChange = Math.Abs( Change - 0.0 ) < double.Epsilon ? 0.0 : Change / ( Trade - Change );			
			return true;
		}

		#endregion
	}
}
