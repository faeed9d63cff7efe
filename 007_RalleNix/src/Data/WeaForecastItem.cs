/*
 * Holds one forecast entry as the display strings the server sent, plus a metric flag and an icon
 * number, and moves it between objects and binary streams. Nothing is parsed or converted.
 * FormattedDesc only joins the stored text, and the metric flag only picks the unit labels. Copy,
 * the copy constructor and the two stream methods all handle the same nineteen fields. A new field
 * must be added to Copy and at the same position in both Serialize and Deserialize, or older
 * streams will read shifted values.
 */
using System;

using System.IO;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
	/// <summary>
	/// One forecast day (seven-day forecast) or day segment (two-day detail), its values kept as
	/// the display strings the server sends, plus a metric flag and the number of its icon.
	/// </summary>
	public class WeaForecastItem : ISerializable
	{
		#region Accessors

		/// <summary>
		/// Changing this does not convert the stored values. It only switches FormattedDesc between
		/// "C"/"kph" and "F"/"mph".
		/// </summary>
		public bool UsesMetric
		{
			get { return uses_metric; }
			set { uses_metric = value; }
		}

		/// <summary>
		/// For example "72/55 deg F. Sunny Wind: 5 mph NW". Empty fields leave gaps.
		/// </summary>
		public string FormattedDesc
		{
			get
			{
				// Example: high "20", low "12", metric on, description "Rain", wind "15",
				// direction "SW" gives "20/12 deg C. Rain Wind: 15 kph SW".
				return string.Format("{0}/{1} deg {2}. {3} Wind: {4} {5} {6}",
					high_temp, low_temp, (uses_metric ? "C" : "F"), description,
					wind_speed, (uses_metric ? "kph" : "mph"), wind_dir_abbr);
			}
		}

		public string Date					{ get { return date; } set { date = value; } }
		public string DayOfWeek				{ get { return day_of_week; } set { day_of_week = value; } }
		public string DaySegment			{ get { return day_segment; } set { day_segment = value; } }
		public string Description			{ get { return description; } set { description = value; } }
		public string HighTemp				{ get { return high_temp; } set { high_temp = value; } }
		public string LowTemp				{ get { return low_temp; } set { low_temp = value; } }
		public string Humidity				{ get { return humidity; } set { humidity = value; } }
		public string Comfort				{ get { return comfort; } set { comfort = value; } }
		public string WindSpeed				{ get { return wind_speed; } set { wind_speed = value; } }
		public string WindDirection			{ get { return wind_dir_abbr; } set { wind_dir_abbr = value; } }
		public string DewPoint				{ get { return dew_point; } set { dew_point = value; } }
		public string Visibility			{ get { return visibility; } set { visibility = value; } }
		public string UV_Index				{ get { return uv_index; } set { uv_index = value; } }
		public string UV_Description		{ get { return uv_desc; } set { uv_desc = value; } }
		public string Rainfall				{ get { return rainfall; } set { rainfall = value; } }
		public string Snowfall				{ get { return snowfall; } set { snowfall = value; } }
		public string Precip_Probability	{ get { return precip_prob; } set { precip_prob = value; } }
		public int Image					{ get { return image; } set { image = value; } }

		#endregion

		#region Data Members

		/// <summary>
		/// Strings start empty rather than null, so a new item serializes. If a setter stores null,
		/// Serialize returns false, because BinaryWriter.Write(string) throws on null.
		/// </summary>
		bool uses_metric			= false;
		string date					= string.Empty;
		string day_of_week			= string.Empty;
		string day_segment			= string.Empty;
		string description			= string.Empty;
		string high_temp			= string.Empty;
		string low_temp				= string.Empty;
		string humidity				= string.Empty;
		string comfort				= string.Empty;
		string wind_speed			= string.Empty;
		string wind_dir_abbr		= string.Empty;
		string dew_point			= string.Empty;
		string visibility			= string.Empty;
		string uv_index				= string.Empty;
		string uv_desc				= string.Empty;
		string rainfall				= string.Empty;
		string snowfall				= string.Empty;
		string precip_prob			= string.Empty;
		/// <summary>
		/// The icon number stays -1 until a value is set or copied in.
		/// </summary>
		int image					= -1;

		#endregion

		public WeaForecastItem():base()
		{
		}
		public WeaForecastItem(WeaForecastItem item):base()
		{
			Copy(item);
		}

		/// <summary>
		/// Strings are immutable, so sharing their references leaves the two items independent. A
		/// null item throws before any field changes.
		/// </summary>
		public void Copy(WeaForecastItem item)
		{
			date = item.date;
			day_of_week = item.day_of_week;
			day_segment = item.day_segment;
			description = item.description;
			high_temp = item.high_temp;
			low_temp = item.low_temp;
			humidity = item.humidity;
			comfort = item.comfort;
			wind_speed = item.wind_speed;
			wind_dir_abbr = item.wind_dir_abbr;
			dew_point = item.dew_point;
			visibility = item.visibility;
			uv_index = item.uv_index;
			uv_desc = item.uv_desc;
			rainfall = item.rainfall;
			snowfall = item.snowfall;
			precip_prob = item.precip_prob;
			uses_metric = item.uses_metric;
			image = item.image;
		}

		/// <summary>
		/// Stream layout: the seventeen strings, then the metric flag and the icon number.
		/// Deserialize must mirror this exactly.
		/// </summary>
		bool ISerializable.Serialize(System.IO.BinaryWriter writer)
		{
			// Any writer exception becomes false. The stream may then already hold part of this
			// record.
			try
			{
				writer.Write(date);
				writer.Write(day_of_week);
				writer.Write(day_segment);
				writer.Write(description);
				writer.Write(high_temp);
				writer.Write(low_temp);
				writer.Write(humidity);
				writer.Write(comfort);
				writer.Write(wind_speed);
				writer.Write(wind_dir_abbr);
				writer.Write(dew_point);
				writer.Write(visibility);
				writer.Write(uv_index);
				writer.Write(uv_desc);
				writer.Write(rainfall);
				writer.Write(snowfall);
				writer.Write(precip_prob);

				writer.Write(uses_metric);
				writer.Write(image);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The version argument is not consulted, so every stream is read with the current layout.
		/// </summary>
		bool ISerializable.Deserialize(System.IO.BinaryReader reader, string version)
		{
			// Fields are assigned as they are read. After a failure, the earlier fields hold new
			// values and the later ones keep their old ones.
			try
			{
				date = reader.ReadString();
				day_of_week = reader.ReadString();
				day_segment = reader.ReadString();
				description = reader.ReadString();
				high_temp = reader.ReadString();
				low_temp = reader.ReadString();
				humidity = reader.ReadString();
				comfort = reader.ReadString();
				wind_speed = reader.ReadString();
				wind_dir_abbr = reader.ReadString();
				dew_point = reader.ReadString();
				visibility = reader.ReadString();
				uv_index = reader.ReadString();
				uv_desc = reader.ReadString();
				rainfall = reader.ReadString();
				snowfall = reader.ReadString();
				precip_prob = reader.ReadString();

				// The flag is one byte and the icon number four, in the same order Serialize wrote
				// them.
				uses_metric = reader.ReadBoolean();
				image = reader.ReadInt32();
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
