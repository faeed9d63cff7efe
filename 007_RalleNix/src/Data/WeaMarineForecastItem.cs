/*
 * Holds one marine forecast segment as strings plus a metric flag, with properties that read and
 * write private fields directly. A copy constructor and Copy duplicate every field. The explicitly
 * implemented ISerializable methods write all fields to a binary stream and read them back in the
 * same order, ending with the metric flag. Because those methods are explicit, callers reach them
 * only through an ISerializable reference.
 */
using System;

using System.IO;

using RalleNix.Interfaces;

namespace RalleNix.Data
{
	public class WeaMarineForecastItem: ISerializable
	{
		/// <summary>
		/// Declared apart from the string fields, but Copy and both serialization methods handle it
		/// like the rest.
		/// </summary>
		private bool uses_metric = false;
		#region Accessors

		/// <summary>
		/// Every property below is a plain get/set over one private field with no validation, so
		/// null can be stored, and a null string later makes Serialize return false.
		/// </summary>
		public bool UsesMetric
		{
			get { return uses_metric; }
			set { uses_metric = value; }
		}

		public string DaySegment
		{
			get { return day_segment; }
			set { day_segment = value; }
		}

		public string DayOfWeek
		{
			get { return day_of_week; }
			set { day_of_week = value; }
		}

		public string WindDescription
		{
			get { return wind_desc; }
			set { wind_desc = value; }
		}

		public string SeaState
		{
			get { return sea_state; }
			set { sea_state = value; }
		}

		public string WaveDescription
		{
			get { return wave_desc; }
			set { wave_desc = value; }
		}

		public string SurfDescription
		{
			get { return surf_desc; }
			set { surf_desc = value; }
		}

		public string WindSpeed
		{
			get { return wind_speed; }
			set { wind_speed = value; }
		}

		public string WindDirection
		{
			get { return wind_dir_abbr; }
			set { wind_dir_abbr = value; }
		}

		public string WaveHeight
		{
			get { return wave_height; }
			set { wave_height = value; }
		}

		public string MeanWaveDirection
		{
			get { return mean_wave_dir_abbr; }
			set { mean_wave_dir_abbr = value; }
		}

		public string MeanWavePeriod
		{
			get { return mean_wave_period; }
			set { mean_wave_period = value; }
		}

		public string WindWaveDirection
		{
			get { return wind_wave_dir_abbr; }
			set { wind_wave_dir_abbr = value; }
		}

		public string WindWavePeriod
		{
			get { return wind_wave_period; }
			set { wind_wave_period = value; }
		}

		public string PeakWaveDirection
		{
			get { return peak_wave_dir_abbr; }
			set { peak_wave_dir_abbr = value; }
		}

		public string PeakWavePeriod
		{
			get { return peak_wave_period; }
			set { peak_wave_period = value; }
		}

		public string SeaSurfaceTemp
		{
			get { return sea_surface_temp; }
			set { sea_surface_temp = value; }
		}

		public string WaveImage
		{
			get { return wave_icon; }
			set { wave_icon = value; }
		}

		public string WindImage
		{
			get { return wind_icon; }
			set { wind_icon = value; }
		}

		#endregion

		#region Data Members

		string day_segment				= string.Empty;
		string day_of_week				= string.Empty;
		string wind_desc					= string.Empty;
		string sea_state					= string.Empty;
		string wave_desc					= string.Empty;
		string surf_desc					= string.Empty;

		string wind_speed					= string.Empty;
		string wind_dir_abbr				= string.Empty;
		string wave_height				= string.Empty;
		string mean_wave_dir_abbr			= string.Empty;
		string mean_wave_period			= string.Empty;
		string wind_wave_dir_abbr			= string.Empty;
		string wind_wave_period			= string.Empty;
		string peak_wave_dir_abbr			= string.Empty;
		string peak_wave_period			= string.Empty;
		string sea_surface_temp			= string.Empty;

		string wave_icon					= string.Empty;
		string wind_icon					= string.Empty;

		#endregion

		/// <summary>
		/// Leaves every string empty and UsesMetric false.
		/// </summary>
		public WeaMarineForecastItem():base()
		{
		}
		/// <summary>
		/// Builds a separate object by delegating to Copy; passing null throws
		/// NullReferenceException inside Copy.
		/// </summary>
		public WeaMarineForecastItem(WeaMarineForecastItem item):base()
		{
			Copy(item);
		}

		#region Interface Methods

		/// <summary>
		/// Assigns each field from item. Strings are immutable, so sharing references has the same
		/// effect as copying values. A field added to the class must also be added here and in both
		/// serialization methods, or it will be lost.
		/// </summary>
		public void Copy(WeaMarineForecastItem item)
		{
			day_segment = item.day_segment;
			day_of_week = item.day_of_week;
			wind_desc = item.wind_desc;
			sea_state = item.sea_state;
			wave_desc = item.wave_desc;
			surf_desc = item.surf_desc;

			wind_speed = item.wind_speed;
			wind_dir_abbr = item.wind_dir_abbr;
			wave_height = item.wave_height;
			mean_wave_dir_abbr = item.mean_wave_dir_abbr;
			mean_wave_period = item.mean_wave_period;
			wind_wave_dir_abbr = item.wind_wave_dir_abbr;
			wind_wave_period = item.wind_wave_period;
			peak_wave_dir_abbr = item.peak_wave_dir_abbr;
			peak_wave_period = item.peak_wave_period;
			sea_surface_temp = item.sea_surface_temp;
			uses_metric = item.uses_metric;

			wave_icon = item.wave_icon;
			wind_icon = item.wind_icon;
		}

		#endregion

		/// <summary>
		/// Writes eighteen strings and then the metric flag. Any exception makes it return false,
		/// leaving the bytes already written in the stream.
		/// </summary>
		bool ISerializable.Serialize(System.IO.BinaryWriter writer)
		{
			try
			{
				writer.Write(day_segment);
				writer.Write(day_of_week);
				writer.Write(wind_desc);
				writer.Write(sea_state);
				writer.Write(wave_desc);
				writer.Write(surf_desc);

				writer.Write(wind_speed);
				writer.Write(wind_dir_abbr);
				writer.Write(wave_height);
				writer.Write(mean_wave_dir_abbr);
				writer.Write(mean_wave_period);
				writer.Write(wind_wave_dir_abbr);
				writer.Write(wind_wave_period);
				writer.Write(peak_wave_dir_abbr);
				writer.Write(peak_wave_period);
				writer.Write(sea_surface_temp);

				writer.Write(wave_icon);
				writer.Write(wind_icon);
				// The flag goes last in the stream even though Copy handles it among the strings;
				// only the stream order has to match Deserialize.
				writer.Write(uses_metric);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Mirrors Serialize's order and ignores version. On failure it returns false: fields read
		/// before the error keep their new values, and later ones keep their old values.
		/// </summary>
		bool ISerializable.Deserialize(System.IO.BinaryReader reader, string version)
		{
			try
			{
				day_segment = reader.ReadString();
				day_of_week = reader.ReadString();
				wind_desc = reader.ReadString();
				sea_state = reader.ReadString();
				wave_desc = reader.ReadString();
				surf_desc = reader.ReadString();

				wind_speed = reader.ReadString();
				wind_dir_abbr = reader.ReadString();
				wave_height = reader.ReadString();
				mean_wave_dir_abbr = reader.ReadString();
				mean_wave_period = reader.ReadString();
				wind_wave_dir_abbr = reader.ReadString();
				wind_wave_period = reader.ReadString();
				peak_wave_dir_abbr = reader.ReadString();
				peak_wave_period = reader.ReadString();
				sea_surface_temp = reader.ReadString();

				wave_icon = reader.ReadString();
				wind_icon = reader.ReadString();
				uses_metric = reader.ReadBoolean();
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
