/*
 * Builds the request for one location's weather forecast or ski report and parses the server's
 * delimited reply back into that location's caches. ConstructURL appends four numbered parameters
 * to a shared StringBuilder, and GetCommand names the request by product and location type.
 * ProcessResponse splits the reply on "~". On a "start" marker it fills a fresh copy of the
 * original location through the Unpack methods, which share one running token index passed by ref.
 * The copy replaces the original only if it ends up with cached data.
 */
using System;
using System.Windows.Forms;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;
using RalleNix.Handler_Support;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Wraps one LocationItem. origItem is the caller's object: it is read when building the
	/// request and overwritten on a successful parse. item is the working copy that parsing fills.
	/// </summary>
	public class SupercallWeather : ISupportSupercall
	{
		public string ChannelTitle = "Express Weather";
		/// <summary>
		/// Handed to the proxy's splitter in ProcessResponse; the reply's tokens are separated by
		/// this character.
		/// </summary>
		protected string Delimiter = "~";

		protected string ProductID = "WEA";
		/// <summary>
		/// Null until the first ProcessResponse that sees "start"; it is recreated on every such
		/// reply.
		/// </summary>
		protected LocationItem item;
		protected LocationItem origItem;

		/// <summary>
		/// Only origItem is stored here; item is created later, during parsing.
		/// </summary>
		public SupercallWeather( LocationItem item )
		{
			this.origItem = item;
		}

		public string GetDesc()
		{
			return "Weather Locations";
		}

		/// <summary>
		/// Location types other than the two handled leave sCommand empty, giving "WEA_". For
		/// example, SkiReport gives "WEA_w_ski".
		/// </summary>
		public string GetCommand()
		{
			string sCommand = string.Empty;

			switch( origItem.LocType )
			{
				case LocationItem.LocationTypeEnum.WeatherForecast:
					sCommand = ( "w_wf" );
					break;
				case LocationItem.LocationTypeEnum.SkiReport:
					sCommand = ( "w_ski" );
					break;
			}

			string request = string.Format( "{0}_{1}", ProductID, sCommand );

			return request;
		}

		/// <summary>
		/// Each SupercallURLElement call, made with the parameter number 1 to 4, comes just before
		/// the value for that parameter. ConstructP3 appends nothing, so parameter 3's value stays
		/// empty.
		/// </summary>
		public void ConstructURL( int id, System.Text.StringBuilder sbURL )
		{
			//
			// Format p1 and append to URL array
			//
			SupercallProxyServer.SupercallURLElement( ProductID, id, 1, sbURL );
			ConstructP1( sbURL );

			//
			// Format p2 and append to URL array
			//
			SupercallProxyServer.SupercallURLElement( ProductID, id, 2, sbURL );
			ConstructP2( sbURL );

			//
			// Format p3 and append to URL array
			//
			SupercallProxyServer.SupercallURLElement( ProductID, id, 3, sbURL );
			ConstructP3( sbURL );

			//
			// Format p4 and append to URL array
			//
			SupercallProxyServer.SupercallURLElement( ProductID, id, 4, sbURL );
			ConstructP4( sbURL );
		}

		/// <summary>
		/// Returns false only when the first token contains "error". A reply whose first token
		/// holds neither "error" nor "start" returns true and changes nothing.
		/// </summary>
		public bool ProcessResponse( string data, ProxyServerBase psBase )
		{
			psBase.delimiter = Delimiter;
			string[] items = psBase.SplitOnDelimiter( data );

			// The error check comes first, so a token containing both words is treated as an
			// error.
			if( items[0].IndexOf( "error" ) >= 0 )
			{
				Utility.HandleInvalidLogin( items[0], psBase );
				return false;
			}

			if( items[0].IndexOf( "start" ) >= 0 )
			{
				// Parsing works on a copy, so an exception partway through leaves origItem as it
				// was.
				item = new LocationItem( origItem );
				LocationListHandler.DateLastUpdated = DateTime.Now;

				int cacheMask = 3;
				if( item.LocType == LocationItem.LocationTypeEnum.WeatherForecast )
					cacheMask = 255;
				// The copy's cache is cleared before unpacking so that new items are not added
				// after those copied from origItem.
				item.ClearCache( cacheMask );

				// Starts at 1 because items[0] holds the status marker.
				int ndx = 1;
				switch( item.LocType )
				{
					case LocationItem.LocationTypeEnum.WeatherForecast:
						UnpackWeatherForecast( items, ref ndx );
						break;
					case LocationItem.LocationTypeEnum.SkiReport:
						UnpackSkiReport( items, ref ndx );
						break;
				}

				// origItem is overwritten only when parsing produced cached data; otherwise the
				// previous data is kept.
				if( item.CacheAvailable )
					origItem.Copy( item );
			}

			return true;
		}

		/// <summary>
		/// After four location fields, expects sections in a fixed order. Each section is either a
		/// tag such as "w_cf" followed by its data, or "no-w_cf" with no data. A token matching
		/// neither leaves ndx unchanged, so the next section check sees that same token. Reading
		/// past the end of items throws IndexOutOfRangeException.
		/// </summary>
		protected void UnpackWeatherForecast( string[] items, ref int ndx )
		{
			item.City		= items[ndx++];
			item.State		= items[ndx++];
			item.PostalCode = items[ndx++];
			item.Country	= items[ndx++];

			//////////////////////////////////////////////////////  Seven Day Forecast
			if( items[ndx].Equals( "w_cf" ) )
			{
				ndx++;
				UnpackSevenDayForecast( items, ref ndx );
			}
			else if( items[ndx].Equals( "no-w_cf" ) )
			{
				ndx++;
			}

			//////////////////////////////////////////////////////  Two Day Detailed
			if( items[ndx].Equals( "w_df" ) )
			{
				ndx++;
				UnpactTwoDayDetailed( items, ref ndx );
			}
			else if( items[ndx].Equals( "no-w_df" ) )
			{
				ndx++;
			}

			//////////////////////////////////////////////////////  Weather Alerts
			if( items[ndx].Equals( "w_ww" ) )
			{
				ndx++;
				UnpackWeatherAlerts( items, ref ndx );
			}
			else if( items[ndx].Equals( "no-w_ww" ) )
			{
				ndx++;
			}

			//////////////////////////////////////////////////////  Marine Forecast
			if( items[ndx].Equals( "w_dm" ) )
			{
				ndx++;
				UnpackMarineForecast( items, ref ndx );
			}
			else if( items[ndx].Equals( "no-w_dm" ) )
			{
				ndx++;
			}

			//////////////////////////////////////////////////////  Radar Image
			if( items[ndx].Equals( "w_ria" ) || items[ndx].Equals( "w_radar" ) )
			{
				// Two tags are accepted for radar. The tag and one status token are consumed, and
				// only "image-available" sets the flag.
				ndx++;

				if( items[ndx++].Equals( "image-available" ) )
					item.RadarImageAvailable = true;
				else
					item.RadarImageAvailable = false;
			}
			else if( items[ndx].Equals( "no-w_radar" ) )
			{
				ndx++;
			}
		}

		/// <summary>
		/// "watch" and "warning" blocks are both optional and must come in that order. Each has a
		/// count, then six tokens per entry. Both kinds go into WatchItemsCache. For example, a
		/// watch count of 2 consumes 1 + 1 + 2 × 6 = 14 tokens.
		/// </summary>
		protected void UnpackWeatherAlerts( string[] items, ref int ndx )
		{
			if( items[ndx].Equals( "watch" ) )
			{
				ndx++;
				int watchCount = Utility.ParseInteger( items[ndx++] );

				for( int i = 0; i < watchCount; i++ )
				{
					WeaWatchItem watchItem = new WeaWatchItem();
					// Skips a leading token in each entry whose value is never read.
					ndx++;

					watchItem.Title					= items[ndx++];
					watchItem.IssuingOffice			= items[ndx++];
					watchItem.IssueTime				= items[ndx++];
					watchItem.ExpirationTime		= items[ndx++];
					watchItem.Description			= items[ndx++];

					item.AddItem( watchItem, LocationItem.CacheTypeEnum.WatchItemsCache );
				}
			}

			if( items[ndx].Equals( "warning" ) )
			{
				ndx++;
				int watchCount = Utility.ParseInteger( items[ndx++] );

				for( int i = 0; i < watchCount; i++ )
				{
					WeaWatchItem watchItem = new WeaWatchItem();
					ndx++;

					watchItem.Title				= items[ndx++];
					watchItem.IssuingOffice		= items[ndx++];
					watchItem.IssueTime			= items[ndx++];
					watchItem.ExpirationTime	= items[ndx++];
					watchItem.Description		= items[ndx++];

					item.AddItem( watchItem, LocationItem.CacheTypeEnum.WatchItemsCache );
				}
			}
		}

		/// <summary>
		/// The first token looks like "reports-N". Substring(8) drops the eight characters of
		/// "reports-", so "reports-3" yields "3". Then that token and three more are skipped, and
		/// each report reads 23 tokens. If the first token does not start with "reports-", nothing
		/// is added.
		/// </summary>
		protected void UnpackSkiReport( string[] items, ref int ndx )
		{
			if( items[ndx].IndexOf( "reports-" ) == 0 )
			{
				DateTime now = DateTime.Now;
				item.Timestamp = now.Ticks.ToString();

				string reportCountString = items[ndx].Substring( 8, items[ndx].Length - 8 );
				int reportCount = Utility.ParseInteger( reportCountString );
				ndx++;
				ndx += 3;

				for( int i = 0; i < reportCount; i++ )
				{
					WeaSkiReportItem skiItem = new WeaSkiReportItem();

					// A report that runs past the end of items is dropped silently. Because ndx is
					// incremented before the array access, ndx has already advanced, so the
					// reports after it fail the same way.
					try
					{
						// Base data

						skiItem.ResortCode					= items[ndx++];
						skiItem.Name						= items[ndx++];
						skiItem.State_CC					= items[ndx++];
						skiItem.NewSnowMinimum				= items[ndx++];
						skiItem.NewSnowMaximum				= items[ndx++];
						skiItem.SurfaceCondition			= items[ndx++];
						skiItem.BaseMinimum					= items[ndx++];
						skiItem.BaseMaximum					= items[ndx++];
						skiItem.NumberOfOpenLifts			= items[ndx++];
						skiItem.NumberOfOpenTrails			= items[ndx++];
						skiItem.SnowMaking					= items[ndx++];
						skiItem.NightSkiing					= items[ndx++];
						skiItem.Grooming					= items[ndx++];
						skiItem.SkiableMiles				= items[ndx++];
						skiItem.SkiableAcres				= items[ndx++];
						skiItem.PercentOpen					= items[ndx++];
						skiItem.CrossCountry				= items[ndx++];
						skiItem.SnowBoarding				= items[ndx++];

						// Additional data
						skiItem.Hours					= items[ndx++];
						skiItem.OperatingStatus			= items[ndx++];
						skiItem.ProjectedOperations		= items[ndx++];
						skiItem.SnowComments			= items[ndx++];
						skiItem.Comments				= items[ndx++];

						// Metric is taken from the current setting at parse time, not from the
						// reply.
						skiItem.UsesMetric = ExpressSettings.DefaultUnits.Equals( "Metric" );

						item.AddItem( skiItem, LocationItem.CacheTypeEnum.ForecastItemsCache );
					}
					catch
					{}
				}
			}
		}

		/// <summary>
		/// Reads city and state, skips one token, then exactly 8 segments. Each segment is a
		/// skipped token plus 18 fields. An image or wind token outside the four known values
		/// leaves WaveImage or WindImage unset.
		/// </summary>
		protected void UnpackMarineForecast( string[] items, ref int ndx )
		{
			DateTime now = DateTime.Now;

			item.City		= items[ndx++];
			item.State		= items[ndx++];
			item.Timestamp	= now.Ticks.ToString();
			ndx++;

			for( int i = 0; i < 8; i++ )
			{
				WeaMarineForecastItem forecastItem = new WeaMarineForecastItem();
				ndx++;

				forecastItem.DaySegment			= items[ndx++];
				forecastItem.DayOfWeek			= items[ndx++];

				forecastItem.WindDescription	= items[ndx++];
				forecastItem.SeaState			= items[ndx++];
				forecastItem.WaveDescription	= items[ndx++];
				forecastItem.SurfDescription	= items[ndx++];

				forecastItem.WindSpeed			= items[ndx++];
				forecastItem.WindDirection		= items[ndx++];
				forecastItem.WaveHeight			= items[ndx++];
				forecastItem.MeanWaveDirection	= items[ndx++];
				forecastItem.MeanWavePeriod		= items[ndx++];
				forecastItem.WindWaveDirection	= items[ndx++];
				forecastItem.WindWavePeriod		= items[ndx++];
				forecastItem.PeakWaveDirection	= items[ndx++];
				forecastItem.PeakWavePeriod		= items[ndx++];
				forecastItem.SeaSurfaceTemp		= items[ndx++];

				forecastItem.UsesMetric = ExpressSettings.DefaultUnits.Equals( "Metric" );

				string image = items[ndx++];
				switch( image )
				{
					case "cw_marine_calm":
						forecastItem.WaveImage = "calm";
						break;
					case "cw_marine_med":
						forecastItem.WaveImage = "med";
						break;
					case "cw_marine_large":
						forecastItem.WaveImage = "large";
						break;
					case "cw_marine_huge":
						forecastItem.WaveImage = "huge";
						break;
				}

				string wind = items[ndx++];
				switch( wind )
				{
					case "cw_wind_calm":
						forecastItem.WindImage = "calm";
						break;
					case "cw_wind_med":
						forecastItem.WindImage = "med";
						break;
					case "cw_wind_large":
						forecastItem.WindImage = "large";
						break;
					case "cw_wind_huge":
						forecastItem.WindImage = "huge";
						break;
				}

				item.AddItem( forecastItem, LocationItem.CacheTypeEnum.ForecastItemsCache );
			}
		}

		/// <summary>
		/// Reads city and state, skips a token, then reads a count of current-location entries,
		/// each 13 tokens: a discarded number, 11 fields and an image. Then come exactly 7 days of
		/// 18 tokens each.
		/// </summary>
		protected void UnpackSevenDayForecast( string[] items, ref int ndx )
		{
			DateTime now = DateTime.Now;
			int segmentCount = 0;

			item.City		= items[ndx++];
			item.State		= items[ndx++];
			item.Timestamp	= now.Ticks.ToString();
			ndx++;

			segmentCount = Utility.ParseInteger( items[ndx++] );

			for( ; segmentCount > 0; segmentCount-- )
			{
				WeaCurrentLocation location = new WeaCurrentLocation();

				// The result is discarded; the call only consumes the token.
				Utility.ParseInteger( items[ndx++] );
				location.Name					= items[ndx++];
				location.Description			= items[ndx++];
				location.Temperature			= items[ndx++];
				location.Humidity				= items[ndx++];
				location.ComfortLevel			= items[ndx++];
				location.WindSpeed				= items[ndx++];
				location.WindDirection			= items[ndx++];
				location.BarometricPressure		= items[ndx++];
				location.BarometricTendency		= items[ndx++];
				location.DewPoint				= items[ndx++];
				location.Visibility				= items[ndx++];

				location.UsesMetric = ExpressSettings.DefaultUnits.Equals( "Metric" );

				// An empty image becomes 0. If the parse throws, the catch still advances ndx so
				// later fields stay aligned.
				try
				{
					if( items[ndx] != string.Empty )
						location.Image = Utility.ParseInteger( items[ndx] );
					else
						location.Image = 0;
					ndx++;
				}
				catch
				{
					ndx++;
				}

				item.AddItem( location, LocationItem.CacheTypeEnum.CurrentLocCache );
			}

			for( int i = 0; i < 7; i++ )
			{
				WeaForecastItem forecastItem = new WeaForecastItem();
				Utility.ParseInteger( items[ndx++] );

				// The first six characters are split into pairs, so "041507" becomes "04/15/07". A
				// shorter string makes Substring throw, and nothing here catches it.
				string dateString				= items[ndx++];
				forecastItem.Date				= dateString.Substring( 0, 2 ) + "/" +
												  dateString.Substring( 2, 2 ) + "/" +
												  dateString.Substring( 4, 2 );
				forecastItem.DayOfWeek			= items[ndx++];
				forecastItem.Description		= items[ndx++];
				forecastItem.HighTemp			= items[ndx++];
				forecastItem.LowTemp			= items[ndx++];
				forecastItem.Humidity			= items[ndx++];
				forecastItem.Comfort			= items[ndx++];
				forecastItem.WindSpeed			= items[ndx++];
				forecastItem.WindDirection		= items[ndx++];
				forecastItem.DewPoint			= items[ndx++];
				forecastItem.UV_Index			= items[ndx++];
				forecastItem.UV_Description		= items[ndx++];
				forecastItem.Rainfall			= items[ndx++];
				forecastItem.Snowfall			= items[ndx++];
				forecastItem.Precip_Probability = items[ndx++];

				forecastItem.UsesMetric = ExpressSettings.DefaultUnits.Equals( "Metric" );

				try
				{
					if( items[ndx] != string.Empty )
						forecastItem.Image = Utility.ParseInteger( items[ndx] );
					else
						forecastItem.Image = 0;
					ndx++;
				}
				catch
				{
					ndx++;
				}

				item.AddItem( forecastItem, LocationItem.CacheTypeEnum.ForecastItemsCache );
			}
		}

		/// <summary>
		/// Reads city and state, skips a token, then 8 segments of 15 tokens each: a discarded
		/// number, 13 fields and an image.
		/// </summary>
		protected void UnpactTwoDayDetailed( string[] items, ref int ndx )
		{
			DateTime now	= DateTime.Now;
			DateTime next	= now.AddDays( 1 );

			item.City		= items[ndx++];
			item.State		= items[ndx++];
			item.Timestamp	= now.Ticks.ToString();
			ndx++;

			for( int i = 0; i < 8; i++ )
			{
				WeaForecastItem forecastItem = new WeaForecastItem();
				Utility.ParseInteger( items[ndx++] );

				forecastItem.DaySegment			= items[ndx++];
				forecastItem.DayOfWeek			= items[ndx++];
				forecastItem.Description		= items[ndx++];
				forecastItem.HighTemp			= items[ndx++];
				forecastItem.Humidity			= items[ndx++];
				forecastItem.Comfort			= items[ndx++];
				forecastItem.WindSpeed			= items[ndx++];
				forecastItem.WindDirection		= items[ndx++];
				forecastItem.DewPoint			= items[ndx++];
				forecastItem.Visibility			= items[ndx++];
				forecastItem.Rainfall			= items[ndx++];
				forecastItem.Snowfall			= items[ndx++];
				forecastItem.Precip_Probability = items[ndx++];

				forecastItem.UsesMetric = ExpressSettings.DefaultUnits.Equals( "Metric" );

				// The day name is matched against the English DayOfWeek names of today and
				// tomorrow, such as "Monday". Any other value leaves Date unset.
				if( now.DayOfWeek.ToString().Equals( forecastItem.DayOfWeek ) )
					forecastItem.Date = now.Date.ToString();
				else if( next.DayOfWeek.ToString().Equals( forecastItem.DayOfWeek ) )
					forecastItem.Date = next.Date.ToString();

				try
				{
					// ndx++ sits inside the index expression, so the image token is consumed even
					// when the parse throws.
					forecastItem.Image = Utility.ParseInteger( items[ndx++] );
				}
				catch
				{}

				// Weather forecasts store these segments in DetailItemsCache; other types use
				// ForecastItemsCache.
				LocationItem.CacheTypeEnum cacheType = LocationItem.CacheTypeEnum.ForecastItemsCache;
				if( item.LocType == LocationItem.LocationTypeEnum.WeatherForecast )
					cacheType = LocationItem.CacheTypeEnum.DetailItemsCache;

				item.AddItem( forecastItem, cacheType );
			}
		}

		/// <summary>
		/// Ski reports send "reports". Otherwise the city form is used when UseCityState is set or
		/// the postal code is empty: "City,State,Country" for US and CA, else "City,Country".
		/// Example: Denver, CO, US gives "Denver,CO,US". Only City and PostalCode pass through
		/// EncodeURL.
		/// </summary>
		protected void ConstructP1( System.Text.StringBuilder sbURL )
		{
			if( origItem.LocType == LocationItem.LocationTypeEnum.SkiReport )
			{
				sbURL.Append( "reports" );
			}
			else if( ( origItem.UseCityState ) || ( origItem.PostalCode.Length == 0 ) )
			{
				sbURL.Append( Utility.EncodeURL( origItem.City ) );
				sbURL.Append( "," );

				bool needsRegion = ( ( origItem.Country == "US" ) || ( origItem.Country == "CA" ) );
				if( needsRegion )
				{
					sbURL.Append( origItem.State );
					sbURL.Append( "," );
				}

				sbURL.Append( origItem.Country );
			}
			else 
			{
				sbURL.Append( Utility.EncodeURL( origItem.PostalCode ) );
				sbURL.Append( "," );
				sbURL.Append( origItem.Country );
			}
		}

		/// <summary>
		/// Ski reports send the resort, plus ",State" when a state is set. Other types send
		/// "metric" under metric units and nothing otherwise.
		/// </summary>
		protected void ConstructP2( System.Text.StringBuilder sbURL )
		{
			if( origItem.LocType == LocationItem.LocationTypeEnum.SkiReport )
			{
				sbURL.Append( origItem.Resort );
				if( origItem.State.Length > 0 )
				{
					sbURL.Append( "," );
					sbURL.Append( origItem.State );
				}
			}
			else
			{
				if( ExpressSettings.DefaultUnits == "Metric" )
					sbURL.Append( "metric" );
			}
		}

		protected void ConstructP3( System.Text.StringBuilder sbURL )
		{}

		/// <summary>
		/// Only ski reports get a value for parameter 4; other types leave it empty.
		/// </summary>
		protected void ConstructP4( System.Text.StringBuilder sbURL )
		{
			if( origItem.LocType == LocationItem.LocationTypeEnum.SkiReport )
			{
				sbURL.Append( "surfaceabbr" );
			}
		}
	}
}
