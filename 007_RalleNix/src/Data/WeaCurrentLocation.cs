/*
 * Holds one location's current weather readings as text fields, plus a metric flag and an image
 * index, and builds a one-line summary from them. It can also copy itself or round-trip through a
 * binary stream. Copy and the two ISerializable methods each handle all thirteen fields. Serialize
 * and Deserialize must visit them in the same order, since the stream carries no field names or
 * markers.
 */
using System.IO;
using System.Windows.Forms;
using RalleNix.Interfaces;
using RalleNix.Debug;

namespace RalleNix.Data
{
    /// <summary>
    /// This class represents a single weather location.
    /// </summary>
    public class WeaCurrentLocation : ISerializable
    {
        #region Data Members
        /// <summary>
        /// Selects only the unit labels FormattedDesc prints (C or F, kph or mph); the stored
        /// values are never converted.
        /// </summary>
        private bool uses_metric = false;
        private string location_name = string.Empty;
        private string cur_weather_desc = string.Empty;
        private string temperature = string.Empty;
        private string humidity = string.Empty;
        private string comfort_level = string.Empty;
        private string wind_speed = string.Empty;
        private string wind_dir_abbr = string.Empty;
        private string baro_pressure = string.Empty;
        private string baro_tendency_abbr = string.Empty;
        private string dew_point = string.Empty;
        private string visibility = string.Empty;
        /// <summary>
        /// Starts at -1 until a caller, Copy or Deserialize sets it.
        /// </summary>
        private int image = -1;
        #endregion Data Members

        #region Properties and Accessors
        /// <summary>
        /// This method returns a preformatted string representing a high level representation of the weather condition.
        /// </summary>
        public string FormattedDesc
        {
            get
            {
                // Values are inserted as stored text, so empty fields leave gaps; for example
                // temperature "72", not metric, description "Sunny", wind "10" and direction "NW"
                // give "72 deg F. Sunny Wind: 10 mph NW".
                string strResult = string.Format("{0} deg {1}. {2} Wind: {3} {4} {5}",
                    temperature, (uses_metric ? "C" : "F"), cur_weather_desc, 
                    wind_speed, (uses_metric ? "kph" : "mph"), wind_dir_abbr);

                return strResult;
            }
        }

        public bool UsesMetric { get { return uses_metric; } set { uses_metric = value; } }
        public string Name 		    { get { return location_name; } set { location_name = value; } }
        public string Description 	{ get { return cur_weather_desc; } set { cur_weather_desc = value; } }
        public string Temperature   { get { return temperature; } set { temperature = value; } }
        public string ComfortLevel  { get { return comfort_level; } set { comfort_level = value; } }
        public string Humidity      { get { return humidity; } set { humidity = value; } }
        public string WindSpeed     { get { return wind_speed; } set { wind_speed = value; } }
        public string WindDirection { get { return wind_dir_abbr; } set { wind_dir_abbr = value; } }
        public string BarometricPressure { get { return baro_pressure; } set { baro_pressure = value; } }
        public string BarometricTendency { get { return baro_tendency_abbr; } set { baro_tendency_abbr = value; } }
	    public string DewPoint      { get { return dew_point; } set { dew_point = value; } }
	    public string Visibility    { get { return visibility; } set { visibility = value; } }
        public int Image            { get { return image; } set { image = value; } }
        #endregion Properties and Accessors

        #region Instantiation
        /// <summary>
        /// The constructor.
        /// </summary>
        public WeaCurrentLocation()
        {
        }

        /// <summary>
        /// Copy constructor that delegates to Copy, so loc must not be null.
        /// </summary>
        public WeaCurrentLocation(WeaCurrentLocation loc)
        {
            Copy(loc);
        }

        /// <summary>
        /// This method copies the given source over this object.
        /// </summary>
        /// <param name="loc">Source object.</param>
        public void Copy(WeaCurrentLocation loc)
        {
            // Assigns every field, including uses_metric and image; sharing string references
            // still leaves the two objects independent, since strings cannot be changed in place.
            this.location_name = loc.location_name;
            this.cur_weather_desc = loc.cur_weather_desc;
            this.temperature = loc.temperature;
            this.humidity = loc.humidity;
            this.comfort_level = loc.comfort_level;
            this.wind_speed = loc.wind_speed;
            this.wind_dir_abbr = loc.wind_dir_abbr;
            this.baro_pressure = loc.baro_pressure;
            this.baro_tendency_abbr = loc.baro_tendency_abbr;
            this.dew_point = loc.dew_point;
            this.visibility = loc.visibility;
            this.uses_metric = loc.uses_metric;
            this.image = loc.image;
        }

        #endregion Instantiation

        #region ISerializable Members

        /// <summary>
        /// This method called to serialize a single WeatherLocation instance to the given writer.
        /// </summary>
        /// <param name="writer">Writer to use.</param>
        /// <returns>True on success; False on failure.</returns>
        bool ISerializable.Serialize(BinaryWriter writer)
        {
            try
            {
                // Each string is written with a length prefix, so empty strings round-trip; a null
                // field makes Write throw and the method return false.
                writer.Write(location_name);
                writer.Write(cur_weather_desc);
                writer.Write(temperature);
                writer.Write(humidity);
                writer.Write(comfort_level);
                writer.Write(wind_speed);
                writer.Write(wind_dir_abbr);
                writer.Write(baro_pressure);
                writer.Write(baro_tendency_abbr);
                writer.Write(dew_point);
                writer.Write(visibility);
                // The bool takes one byte and the int four bytes, matching ReadBoolean and
                // ReadInt32 in Deserialize.
                writer.Write(uses_metric);
                writer.Write(image);
            }
            catch
            {
                // Any exception yields false, but the bytes already written before the failure
                // stay in the stream.
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method is called to deserialize a single WeatherLocation instance from the given reader.
        /// </summary>
        /// <param name="reader">Reader to use.</param>
        /// <returns>True on success; False on failure.</returns>
        bool ISerializable.Deserialize(BinaryReader reader, string version)
        {
            try
            {
                // Reads in exactly the order Serialize writes; changing a field in one method
                // without the other misaligns every later read.
                location_name = reader.ReadString();
                cur_weather_desc = reader.ReadString();
                temperature = reader.ReadString();
                humidity = reader.ReadString();
                comfort_level = reader.ReadString();
                wind_speed = reader.ReadString();
                wind_dir_abbr = reader.ReadString();
                baro_pressure = reader.ReadString();
                baro_tendency_abbr = reader.ReadString();
                dew_point = reader.ReadString();
                visibility = reader.ReadString();
                uses_metric = reader.ReadBoolean();
                image = reader.ReadInt32();
            }
            catch
            {
                // Fields assigned before the failing read keep their new values, so on false the
                // object may hold a mix of old and new data.
                return false;
            }
            return true;
        }
        #endregion ISerializable Members

    }
}
