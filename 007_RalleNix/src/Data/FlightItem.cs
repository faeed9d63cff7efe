/*
 * Data holders for airport, flight itinerary and per-leg flight status. Fields start as empty
 * strings, DateTime.MinValue or TimeSpan.MinValue. A FlightItem holds its legs in Legs, and each
 * FlightLeg can reference a FlightStatus. The only logic is FormatDuration, which turns a TimeSpan
 * into hours-and-minutes text.
 */
using System;
using System.Collections.Generic;

namespace RalleNix.Data
{
    public class AirportItem 
    {
        public string Name = string.Empty;
        public string Code = string.Empty;
        
    }
    
    /// <summary>
    /// One itinerary as a whole. It carries overall departure, arrival, duration and carrier values
    /// plus the list of its individual legs.
    /// </summary>
    public class FlightItem
    {
        public string AirportCodes = string.Empty;
        
        /// <summary>
        /// Each time is held both as a DateTime and as separate date and time strings. Nothing in
        /// this class derives one from the other.
        /// </summary>
        public DateTime DepartureDateTime = DateTime.MinValue;
        public string DepartureDateLoc = string.Empty;
        public string DepartureTimeLoc = string.Empty;
        public DateTime ArrivalDateTime = DateTime.MinValue;
        public string ArrivalDateLoc = string.Empty;
        public string ArrivalTimeLoc = string.Empty;
        /// <summary>
        /// TimeSpan.MinValue is negative, so passing an unset Duration to FormatDuration falls
        /// through to the minutes-only branch and gives a negative minute count.
        /// </summary>
        public TimeSpan Duration = TimeSpan.MinValue;
        public string CarrierName = string.Empty;
        public string CarrierCode = string.Empty;
        public string FlightNumber = string.Empty;
        public string StopCount = string.Empty;
        
        /// <summary>
        /// Starts as an empty list, so callers can add legs without a null check.
        /// </summary>
        public List<FlightLeg> Legs = new List<FlightLeg>();

        /// <summary>
        /// Days are folded into the hour count: 1 day 3 h 5 min gives "27h 5 min", 2 h 0 min gives
        /// "2h 0 min", and 45 min gives "45 min". Seconds are dropped rather than rounded, so 59 s
        /// gives "0 min".
        /// </summary>
        public static string FormatDuration(TimeSpan ts)
        {
            if (ts.Days > 0)
            {
                return string.Format("{0}h {1} min", ts.Days * 24 + ts.Hours, ts.Minutes);
            }
            else if (ts.Hours > 0)
            {
                return string.Format("{0}h {1} min", ts.Hours, ts.Minutes);
            }
            else
            {
                return string.Format("{0} min", ts.Minutes);
            }
        }
    }
   
    public class FlightLeg
    {
        /// <summary>
        /// Has no initializer, so it stays null until a status object is assigned.
        /// </summary>
        public FlightStatus Status;

        public DateTime Date = DateTime.MinValue;
        public string DateLoc = string.Empty;
        public string TimeLoc = string.Empty;
        public string CarrierCode = string.Empty;
        public string FlightNumber = string.Empty;
        public string DepartureAirportCode = string.Empty;
        public string ArrivalAirportCode = string.Empty;
        public string CarrierName = string.Empty;
        public DateTime DepartureDateTime = DateTime.MinValue;
        public string DepartureDateLoc = string.Empty;
        public string DepartureTimeLoc = string.Empty;
        public string DepartureCity = string.Empty;
        public DateTime ArrivalDateTime = DateTime.MinValue;
        public string ArrivalDateLoc = string.Empty;
        public string ArrivalTimeLoc = string.Empty;
        public string ArrivalCity = string.Empty;
        public TimeSpan Duration = TimeSpan.MinValue;
        public string EquipmentType = string.Empty;
        

    }

    /// <summary>
    /// Status details for one leg. Departure and arrival each have terminal, gate, scheduled and
    /// actual times, and a pair of code and message fields for the status and for the detail.
    /// </summary>
    public class FlightStatus
    {
        public string Equipment = string.Empty;
        public string DepartTerminal = string.Empty;
        public string DepartGate = string.Empty;
        public DateTime DepartScheduled = DateTime.MinValue;
        public string DepartScheduledDateLoc = string.Empty;
        public string DepartScheduledTimeLoc = string.Empty;
        public DateTime DepartActual = DateTime.MinValue;
        public string DepartActualDateLoc = string.Empty;
        public string DepartActualTimeLoc = string.Empty;
        public string DepartStatusCode = string.Empty;
        public string DepartStatusMsg = string.Empty;
        public string DepartDetailCode = string.Empty;
        public string DepartDetailMsg = string.Empty;
        public string ArrivalTerminal = string.Empty;
        public string ArrivalGate = string.Empty;
        public DateTime ArrivalScheduled = DateTime.MinValue;
        public string ArrivalScheduledDateLoc = string.Empty;
        public string ArrivalScheduledTimeLoc = string.Empty;
        public DateTime ArrivalActual = DateTime.MinValue;
        public string ArrivalActualDateLoc = string.Empty;
        public string ArrivalActualTimeLoc = string.Empty;
        public string ArrivalStatusCode = string.Empty;
        public string ArrivalStatusMsg = string.Empty;
        public string ArrivalDetailCode = string.Empty;
        public string ArrivalDetailMsg = string.Empty;
        public string BaggageClaim = string.Empty;

    }
}
