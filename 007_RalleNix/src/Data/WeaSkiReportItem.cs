/*
 * Holds one ski resort's snow report as strings plus a metric flag, exposed through properties
 * that pass straight to private fields. Copy and the copy constructor duplicate every field, and
 * the explicitly implemented ISerializable methods write and read all of them through a binary
 * stream. The stream order differs from the declaration order: the five fields from snow_making
 * through snowboarding come before snow_comments and comments, and the metric flag comes last.
 * Serialize and Deserialize share that order, so any reordering must be made in both.
 */
using RalleNix.Interfaces;
using System.IO;

namespace RalleNix.Data
{
	public class WeaSkiReportItem: ISerializable
	{
		/// <summary>
		/// Each property is an unchecked get/set over its field, and every value, counts and
		/// measures included, is kept as text with no parsing.
		/// </summary>
		public string ResortCode
		{
			get { return resort_code; }
			set { resort_code = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public string State_CC
		{
			get { return state_cc; }
			set { state_cc = value; }
		}
		public string NewSnowMinimum
		{
			get { return new_snow_min; }
			set { new_snow_min = value; }
		}
		public string NewSnowMaximum
		{
			get { return new_snow_max; }
			set { new_snow_max = value; }
		}
		public string SurfaceCondition
		{
			get { return surface_condition; }
			set { surface_condition = value; }
		}
		public string BaseMinimum
		{
			get { return base_min; }
			set { base_min = value; }
		}
		public string BaseMaximum
		{
			get { return base_max; }
			set { base_max = value; }
		}
		public string NumberOfOpenLifts
		{
			get { return nbr_lifts_open; }
			set { nbr_lifts_open = value; }
		}
		public string NumberOfOpenTrails
		{
			get { return nbr_trails_open; }
			set { nbr_trails_open = value; }
		}
		public string SkiableAcres
		{
			get { return skiable_acres; }
			set { skiable_acres = value; }
		}
		public string SkiableMiles
		{
			get { return skiable_miles; }
			set { skiable_miles = value; }
		}
		public string PercentOpen
		{
			get { return percent_open; }
			set { percent_open = value; }
		}
		public string Hours
		{
			get { return hours; }
			set { hours = value; }
		}
		public string OperatingStatus
		{
			get { return operating_status; }
			set { operating_status = value; }
		}
		public string ProjectedOperations
		{
			get { return projected_operations; }
			set { projected_operations = value; }
		}
		public string SnowComments
		{
			get { return snow_comments; }
			set { snow_comments = value; }
		}
		public string Comments
		{
			get { return comments; }
			set { comments = value; }
		}
		public string SnowMaking
		{
			get { return snow_making; }
			set { snow_making = value; }
		}
		public string NightSkiing
		{
			get { return night_skiing; }
			set { night_skiing = value; }
		}
		public string Grooming
		{
			get { return grooming; }
			set { grooming = value; }
		}
		public string CrossCountry
		{
			get { return cross_country; }
			set { cross_country = value; }
		}
		public string SnowBoarding
		{
			get { return snowboarding; }
			set { snowboarding = value; }
		}
		/// <summary>
		/// The only field that is not a string; BinaryWriter stores it as one byte at the end of
		/// the record.
		/// </summary>
		public bool UsesMetric
		{
			get { return uses_metric; }
			set { uses_metric = value; }
		}

		#region Data Members

		string resort_code					= string.Empty;
		string name						= string.Empty;
		string state_cc					= string.Empty;
		string new_snow_min				= string.Empty;
		string new_snow_max				= string.Empty;
		string surface_condition			= string.Empty;
		string base_min					= string.Empty;
		string base_max					= string.Empty;
		string nbr_lifts_open				= string.Empty;
		string nbr_trails_open				= string.Empty;
		string skiable_acres				= string.Empty;
		string skiable_miles				= string.Empty;
		string percent_open				= string.Empty;
		string hours						= string.Empty;
		string operating_status			= string.Empty;
		string projected_operations		= string.Empty;
		string snow_comments				= string.Empty;
		string comments					= string.Empty;
		string snow_making				= string.Empty;
		string night_skiing				= string.Empty;
		string grooming					= string.Empty;
		string cross_country				= string.Empty;
		string snowboarding				= string.Empty;
		private bool uses_metric					= false;

		#endregion

		/// <summary>
		/// Starts with empty strings and UsesMetric false.
		/// </summary>
		public WeaSkiReportItem():base()
		{
		}
		/// <summary>
		/// Delegates to Copy; a null item throws inside Copy.
		/// </summary>
		public WeaSkiReportItem(WeaSkiReportItem item):base()
		{
			Copy(item);
		}

		#region Interface Methods

		/// <summary>
		/// Copies all twenty-four fields by assignment. Strings are immutable, so later
		/// reassignments on the source do not change this object.
		/// </summary>
		public void Copy(WeaSkiReportItem item)
		{
			resort_code = item.resort_code;
			name = item.name;
			state_cc = item.state_cc;
			new_snow_min = item.new_snow_min;
			new_snow_max = item.new_snow_max;
			surface_condition = item.surface_condition;
			base_min = item.base_min;
			base_max = item.base_max;
			nbr_lifts_open = item.nbr_lifts_open;
			nbr_trails_open = item.nbr_trails_open;
			skiable_acres = item.skiable_acres;
			skiable_miles = item.skiable_miles;
			percent_open = item.percent_open;
			hours = item.hours;
			operating_status = item.operating_status;
			projected_operations = item.projected_operations;
			snow_comments = item.snow_comments;
			comments = item.comments;
			snow_making = item.snow_making;
			night_skiing = item.night_skiing;
			grooming = item.grooming;
			cross_country = item.cross_country;
			snowboarding = item.snowboarding;
			uses_metric = item.uses_metric;
		}

		#endregion

		/// <summary>
		/// Any exception, for example from a null field, makes it return false. Bytes already
		/// written remain in the stream, so the stream then holds a partial record.
		/// </summary>
		bool ISerializable.Serialize(System.IO.BinaryWriter writer)
		{
			try
			{
				writer.Write(resort_code);
				writer.Write(name);
				writer.Write(state_cc);
				writer.Write(new_snow_min);
				writer.Write(new_snow_max);
				writer.Write(surface_condition);
				writer.Write(base_min);
				writer.Write(base_max);
				writer.Write(nbr_lifts_open);
				writer.Write(nbr_trails_open);
				writer.Write(skiable_acres);
				writer.Write(skiable_miles);
				writer.Write(percent_open);
				writer.Write(hours);
				writer.Write(operating_status);
				writer.Write(projected_operations);
				// These five fields are written here, ahead of snow_comments and comments,
				// matching the read order in Deserialize.
				writer.Write(snow_making);
				writer.Write(night_skiing);
				writer.Write(grooming);
				writer.Write(cross_country);
				writer.Write(snowboarding);
				writer.Write(snow_comments);
				writer.Write(comments);
				writer.Write(uses_metric);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads in Serialize's order and ignores version. On a short or damaged stream it returns
		/// false, with the fields read so far overwritten and the rest unchanged.
		/// </summary>
		bool ISerializable.Deserialize(System.IO.BinaryReader reader, string version)
		{
			try
			{
				resort_code = reader.ReadString();
				name = reader.ReadString();
				state_cc = reader.ReadString();
				new_snow_min = reader.ReadString();
				new_snow_max = reader.ReadString();
				surface_condition = reader.ReadString();
				base_min = reader.ReadString();
				base_max = reader.ReadString();
				nbr_lifts_open = reader.ReadString();
				nbr_trails_open = reader.ReadString();
				skiable_acres = reader.ReadString();
				skiable_miles = reader.ReadString();
				percent_open = reader.ReadString();
				hours = reader.ReadString();
				operating_status = reader.ReadString();
				projected_operations = reader.ReadString();
				// The read order must stay in step with the writes above. Moving snow_comments
				// back to its declared position here alone would shift every later field by one.
				snow_making = reader.ReadString();
				night_skiing = reader.ReadString();
				grooming = reader.ReadString();
				cross_country = reader.ReadString();
				snowboarding = reader.ReadString();
				snow_comments = reader.ReadString();
				comments = reader.ReadString();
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
